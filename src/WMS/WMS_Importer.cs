/*
 * Each Evaluate run first settles a request and a target file, built from the selected parameters
 * unless they were set beforehand. It then tries the candidate sizes in order, scaling the range's
 * aspect ratio into a pixel width and height, until one download comes back with an image content
 * type. Result reports the outcome. On failure the downloaded file is deleted, so only a
 * successful run leaves a raster behind.
 */
using GIS.Utils;
using BBox = Library.BBox;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace WMS
{
    // Builds the GetMap request of the selected parameters and downloads the map image into the maps folder.
    public class WMS_Importer
    {
        /// <summary>
        /// Inserted is an alias of OK, so the two compare equal.
        /// </summary>
        public enum Status { OK, Failed, FailedToInsert, Inserted = OK }

        protected GisImport_Log _log;
        protected WMS_Map map;
        private WMS_SelectedParams _params;
        private string _mapsLocalization;
        /// <summary>
        /// Candidate pixel lengths of the longer image side, tried in list order; an empty list
        /// means no download is made and Result stays Failed.
        /// </summary>
        private List<int> _sizes;

        public BBox Range { get; set; }

        public WMSRequest Request { get; set; }

        public Status Result { get; set; } = Status.Failed;

        public WMS_Importer(WMS_SelectedParams parameters, string mapsLocalization, List<int> sizes, GisImport_Log log)
            : this(sizes, log)
        {
            _params = parameters;
            _mapsLocalization = mapsLocalization;
            Range = parameters.Range;
        }

        /// <summary>
        /// This constructor leaves the parameters and the maps folder unset, so the caller must set
        /// Request and Range and call SetMap before Evaluate.
        /// </summary>
        public WMS_Importer(List<int> sizes, GisImport_Log log)
        {
            _sizes = sizes;
            _log = log;
        }

        public void SetMap(string mapsLocalization)
        {
            Directory.CreateDirectory(mapsLocalization);
            // The random name keeps successive imports apart, and its extension is replaced by the
            // format's own.
            string file = Path.ChangeExtension(Path.GetRandomFileName(), Request.ImageExtension());
            map = new WMS_Map(Path.Combine(mapsLocalization, file));
        }

        public virtual void Evaluate()
        {
            // Reset first, so a repeated call never reports an earlier success.
            Result = Status.Failed;
            try
            {
                if (Request == null)
                    Request = new WMSRequest(_params);
                if (map == null)
                    SetMap(_mapsLocalization);
                // the first of the sizes (longer side, in pixels) the server answers with an image
                foreach (int size in _sizes)
                {
                    // Worked example: a range 200 wide and 100 high with size 1000 gives 1000 by
                    // 500; a range 50 wide and 200 high with size 800 gives 200 by 800. The
                    // shorter side never drops below 1 pixel.
                    double w = Range.Max.X - Range.Min.X, h = Range.Max.Y - Range.Min.Y;
                    int W = w >= h ? size : (int)Math.Max(1, Math.Round(size * w / h));
                    int H = w >= h ? (int)Math.Max(1, Math.Round(size * h / w)) : size;
                    Request.SetImageSize(W, H);
                    _log.Downloading(Request.ToString());
                    using (WebClient client = new WebClient())
                    {
                        try
                        {
                            // Every size downloads to the same file, overwriting the previous
                            // attempt.
                            client.DownloadFile(Request.URI(), map.RasterPath);
                        }
                        catch (WebException ex) when (ex.Status == WebExceptionStatus.ProtocolError)
                        {
                            // An HTTP error status is logged and the next size is tried; any other
                            // failure falls to the outer catch and ends the whole run.
                            _log.Exception(ex);
                            continue;
                        }
                        // A missing Content-Type counts as not an image. A non-image answer moves
                        // on to the next size without being logged.
                        string type = client.ResponseHeaders?[HttpResponseHeader.ContentType] ?? "";
                        if (type.StartsWith("image/"))
                        {
                            Result = Status.OK;
                            break;
                        }
                    }
                }
                // This is logged even when no size produced an image.
                _log.DownloadComplete();
            }
            catch (Exception ex)
            {
                _log.Exception(ex);
                Result = Status.Failed;
            }
            // File.Delete does nothing for a file that does not exist, so this also covers a run
            // that failed before downloading.
            if (Result != Status.OK && map != null)
                File.Delete(map.RasterPath);
        }
    }
}
