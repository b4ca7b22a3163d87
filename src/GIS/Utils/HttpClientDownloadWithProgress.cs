/*
 * Downloads a URL to a file and reports progress through events. StartDownload creates an
 * HttpClient and waits only for the headers, then ProcessContentStream copies the body into the
 * destination file in 8 KB chunks. TriggerProgressChanged raises ProgressChanged every 100 chunks
 * and once at the end. Cancellation through the token raises DownloadCanceled instead of
 * DownloadCompleted, and other errors, such as a failing status code, reach the caller. Dispose
 * releases the client that StartDownload created.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GIS.Utils
{
    public class HttpClientDownloadWithProgress : IDisposable
    {
        public delegate void ProgressChangedHandler(long? totalFileSize, long totalBytesDownloaded, double? progressPercentage);
        public delegate void DownloadCanceledHandler();
        public delegate void DownloadCompletedHandler();

        public event ProgressChangedHandler ProgressChanged;
        public event DownloadCanceledHandler DownloadCanceled;
        public event DownloadCompletedHandler DownloadCompleted;

        private readonly string _downloadUrl;
        private readonly string _destinationFilePath;
        private readonly CancellationToken _token;
        /// <summary>
        /// Created by StartDownload, not the constructor, so it is null until a download starts and
        /// Dispose has to check for that.
        /// </summary>
        private HttpClient _httpClient;

        public HttpClientDownloadWithProgress(string downloadUrl, string destinationFilePath, CancellationToken token)
        {
            _downloadUrl = downloadUrl;
            _destinationFilePath = destinationFilePath;
            _token = token;
        }

        public async Task StartDownload()
        {
            // The default HttpClient timeout is 100 seconds, which would abort large downloads.
            _httpClient = new HttpClient { Timeout = TimeSpan.FromHours(1) };
            try
            {
                // ResponseHeadersRead returns once the headers arrive, so the body is streamed to
                // disk instead of being buffered in memory first.
                using (HttpResponseMessage response = await _httpClient.GetAsync(_downloadUrl, HttpCompletionOption.ResponseHeadersRead, _token).ConfigureAwait(false))
                {
                    response.EnsureSuccessStatusCode();
                    // This is null when the server sends no Content-Length, and then every
                    // reported percentage is null.
                    long? totalBytes = response.Content.Headers.ContentLength;
                    using (Stream contentStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        await ProcessContentStream(totalBytes, contentStream).ConfigureAwait(false);
                }
                DownloadCompleted?.Invoke();
            }
            catch (OperationCanceledException)
            {
                DownloadCanceled?.Invoke();
            }
        }

        private async Task ProcessContentStream(long? totalDownloadSize, Stream contentStream)
        {
            long totalBytesRead = 0L;
            long readCount = 0L;
            byte[] buffer = new byte[8192];
            // Creates the target folder. GetFullPath gives a bare file name a real directory, the
            // current one, instead of an empty one.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_destinationFilePath)));

            // FileMode.Create overwrites any existing file. The last argument opens the file for
            // asynchronous writes.
            using (FileStream fileStream = new FileStream(_destinationFilePath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true))
            {
                int bytesRead;
                while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length, _token).ConfigureAwait(false)) > 0)
                {
                    await fileStream.WriteAsync(buffer, 0, bytesRead, _token).ConfigureAwait(false);
                    totalBytesRead += bytesRead;
                    readCount += 1;
                    // Reports once per 100 reads, at most about 800 KB apart when reads fill the
                    // buffer.
                    if (readCount % 100 == 0)
                        TriggerProgressChanged(totalDownloadSize, totalBytesRead);
                }
            }
            // The final report comes after the file is closed, so listeners always get the full
            // byte count.
            TriggerProgressChanged(totalDownloadSize, totalBytesRead);
        }

        private void TriggerProgressChanged(long? totalDownloadSize, long totalBytesRead)
        {
            double? progressPercentage = null;
            // For example, 4096 of 16384 bytes gives 25. An unknown or zero size leaves the
            // percentage null, which avoids dividing by zero.
            if (totalDownloadSize.HasValue && totalDownloadSize.Value > 0)
                progressPercentage = Math.Round((double)totalBytesRead / totalDownloadSize.Value * 100, 2);
            ProgressChanged?.Invoke(totalDownloadSize, totalBytesRead, progressPercentage);
        }

        public void Dispose()
        {
            _httpClient?.Dispose();
        }
    }
}
