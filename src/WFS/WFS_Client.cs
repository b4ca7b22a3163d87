/*
 * Downloads WFS data from a server into a local file. Evaluate either fetches a single response
 * straight into the target path, or pages through a paginated request in batches. In the paged
 * case it raises BatchDownloaded for each batch, merges them into the target path and raises
 * DownloadCompleted. The request is shared and mutated: SetRange changes it before each batch, and
 * docUrl rereads it each time. Downloader progress goes to the log and to ProgressChanged.
 */
using GIS;
using GIS.Model;
using GIS.Utils;
using System.Threading;
using System.Threading.Tasks;
using DotSpatial.Projections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.IO;
using System;

namespace WFS
{
    public class WFS_Client
    {
        public delegate void DownloadCanceledHandler();
        public event DownloadCanceledHandler DownloadCanceled;
        public event DownloadCompletedHandler DownloadCompleted;
        public delegate void DownloadCompletedHandler();
        public event ProgressHandler ProgressChanged;
        public event BatchDownloadedHandler BatchDownloaded;
        public delegate void ProgressHandler();
        public delegate void BatchDownloadedHandler(string batchPath);

        private GisImport_Log _log;

        private string address;

        /// <summary>
        /// Must be set before Evaluate; it is handed to every downloader and checked between
        /// batches.
        /// </summary>
        public CancellationToken Token;

        public IGisRequest Request;

        private string _path;

        public WFS_Client(string path, string server, IGisRequest request, ref GisImport_Log log)
        {
            Request = request;
            _log = log;
            _path = path;
            address = server;
        }

        public void Evaluate()
        {
            if (Request is IPaginatedGisRequest paginatedRequest)
            {
                DownloadPaginatedData(paginatedRequest);
            }
            else
            {
                // Wait blocks until the download ends. Any failure, including a faulted task, is
                // logged and ends Evaluate without DownloadComplete. Only the paginated path
                // raises DownloadCompleted.
                _log.Downloading(docUrl);
                try
                {
                    using (var downloader = new HttpClientDownloadWithProgress(docUrl, _path, Token))
                    {
                        downloader.ProgressChanged += onDownloadingStep;
                        downloader.DownloadCanceled += onCancel;
                        Task task = downloader.StartDownload();
                        task.Wait();
                    }
                }
                catch (Exception ex)
                {
                    _log.Exception(ex);
                    return;
                }

                _log.DownloadComplete();
            }
        }

        private void DownloadPaginatedData(IPaginatedGisRequest paginatedRequest)
        {
            // totalFeatures stays at int.MaxValue until the server reports numberMatched; count is
            // the page size sent as COUNT.
            int startIndex = 0;
            int count = 1000; // WFS-Serververhalten beachten
            int totalFeatures = int.MaxValue;
            List<string> batchFiles = new List<string>();

            while (startIndex < totalFeatures)
            {
                paginatedRequest.SetRange(startIndex, count);

                // Each batch lands next to the target file with its start index appended, e.g.
                // data.xml.batch_1000.
                string batchFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(_path), System.IO.Path.GetFileName(_path) + $".batch_{startIndex}");
                batchFiles.Add(batchFile);

                _log.Downloading(docUrl);

                try
                {
                    using (var downloader = new HttpClientDownloadWithProgress(docUrl, batchFile, Token))
                    {
                        downloader.ProgressChanged += onDownloadingStep;
                        downloader.DownloadCanceled += onCancel;
                        Task task = downloader.StartDownload();
                        task.Wait();
                    }
                }
                catch (Exception ex)
                {
                    _log.Exception(ex);
                    return;
                }

                // On cancellation the method returns without merging, deleting batch files or
                // raising DownloadCompleted.
                if (Token.IsCancellationRequested)
                    return;

                // Prüfen, wie viele Features in der letzten Antwort zurückkamen
                XDocument batchDoc = XDocument.Load(batchFile);
                XNamespace wfs = "http://www.opengis.net/wfs/2.0";
                // numberMatched on the root gives the total. A value that fails to parse sets
                // totalFeatures to 0, which ends the loop after this batch.
                XAttribute numberMatched = batchDoc.Root?.Attribute("numberMatched");

                if (numberMatched != null && numberMatched.Value != "unknown")
                    int.TryParse(numberMatched.Value, out totalFeatures);
                else
                    totalFeatures = int.MaxValue;

                // Counts wfs 2.0 member elements but skips those that wrap a nested
                // FeatureCollection, so only feature members advance the start index.
                int featuresInBatch = batchDoc.Descendants(wfs + "member").Where(m => m.Element(wfs + "FeatureCollection") == null).Count();

                // Stops on an empty batch, or on a short one when no total is known. With
                // numberMatched 2500 and count 1000, batches start at 0, 1000 and 2000, and
                // reaching 2500 ends the loop. With no total, batches of 1000, 1000 and 300 stop
                // at the third.
                if (featuresInBatch == 0 || (featuresInBatch < count && totalFeatures == int.MaxValue))
                {
                    BatchDownloaded?.Invoke(batchFile); // Letzten Batch bereitstellen
                    break;
                }

                BatchDownloaded?.Invoke(batchFile); // Batch bereitstellen
                startIndex += featuresInBatch;
            }

            // Alle Batches zusammenführen
            MergeBatches(batchFiles, _path);

            // Batch-Dateien löschen
            foreach (var batch in batchFiles)
            {
                if (File.Exists(batch))
                    File.Delete(batch);
            }

            _log.DownloadComplete();
            DownloadCompleted?.Invoke(); // Nach Merge ausführen
        }

        /// <summary>
        /// Takes the first batch as the template and collects feature members from every batch in
        /// order. It then replaces the root's direct member children with them and writes the
        /// result over outputPath. Members still attached to another document are copied when
        /// added.
        /// </summary>
        private void MergeBatches(List<string> batchFiles, string outputPath)
        {
            XNamespace wfs = "http://www.opengis.net/wfs/2.0";

            // Ersten Batch laden als Basis
            XDocument baseDoc = XDocument.Load(batchFiles[0]);
            List<XElement> allMembers = new List<XElement>(baseDoc.Descendants(wfs + "member").Where(m => m.Element(wfs + "FeatureCollection") == null));

            // Restliche Batches durchgehen und deren Features hinzufügen
            for (int i = 1; i < batchFiles.Count; i++)
            {
                XDocument batchDoc = XDocument.Load(batchFiles[i]);
                allMembers.AddRange(batchDoc.Descendants(wfs + "member").Where(m => m.Element(wfs + "FeatureCollection") == null));
            }

            // Entferne alle vorhandenen <member> aus der Basis-Datei
            baseDoc.Root.Elements(wfs + "member").Remove();

            // Füge alle gesammelten Features zurück ein
            foreach (var member in allMembers)
                baseDoc.Root.Add(member);

            baseDoc.Save(outputPath);
        }

        public string Path => _path;

        private void onCancel()
        {
            DownloadCanceled?.Invoke();
        }

        private void onDownloaded()
        {
            DownloadCompleted?.Invoke();
        }

        /// <summary>
        /// Rebuilt on every use, so each batch URL carries the range from the latest SetRange.
        /// </summary>
        private string docUrl => address + Request.ToString();

        private void onDownloadingStep(long? totalFileSize, long totalBytesDownloaded, double? progressPercentage)
        {
            _log.ProgressChanged(totalFileSize, totalBytesDownloaded, progressPercentage);
            ProgressChanged?.Invoke();
        }
    }
}
