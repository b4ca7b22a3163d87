/*
 * Turns import events into text lines and sends each one through Print to the wrapped
 * Library.Logger. The events are the command run, caught exceptions, download start, progress and
 * completion, and an empty range selection.
 */
using System;

namespace GIS.Utils
{
    public class GisImport_Log
    {
        public Library.Logger Log;

        public GisImport_Log(Library.Logger log, string cmd)
        {
            Log = log;
            // A null or empty command logs nothing.
            if (!string.IsNullOrEmpty(cmd))
                Print("Command run: " + cmd);
        }

        public void Print(string message)
        {
            Log.Print(message);
        }

        public void Exception(Exception ex)
        {
            Print("Error catched: " + ex.Message);
            // ToString adds the exception type and stack trace to the message already printed.
            Print(ex.ToString());
        }

        public void Downloading(string url)
        {
            Print("Downloading: " + url);
        }

        public void DownloadComplete()
        {
            Print("Download complete.");
        }

        /// <summary>
        /// The parameters match HttpClientDownloadWithProgress.ProgressChangedHandler, so this can
        /// subscribe to that event. For example, 500 of 2000 bytes at 25.0 prints "Downloaded 500
        /// of 2000 bytes (25%)". A null percentage with a known size prints 0.
        /// </summary>
        public void ProgressChanged(long? totalFileSize, long totalBytesDownloaded, double? progressPercentage)
        {
            if (totalFileSize.HasValue)
                Print("Downloaded " + totalBytesDownloaded + " of " + totalFileSize + " bytes (" + Math.Round(progressPercentage ?? 0, 1) + "%)");
            else
                Print("Downloaded " + totalBytesDownloaded + " bytes");
        }

        public void NullRangeSelected()
        {
            Print("No range selected!");
        }
    }
}
