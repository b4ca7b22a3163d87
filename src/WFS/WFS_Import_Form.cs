/*
 * Runs a WFS import dialog on the shared Gis_Import_dlg. Once a server's capabilities load, it
 * lists the feature types, offers the advertised projections and shows the data extent in the
 * selected projection. Insert runs Import and then the base started event, whose handler builds a
 * WFS_Client for the selected types and area and downloads on a worker thread. Client events come
 * back as the base downloaded, downloadCanceled and progressChanged events. Import and draw are
 * empty here and left to subclasses.
 */
using GIS.Model;
using System;
using System.Threading.Tasks;
using Library;
using NetTopologySuite.Geometries;
using System.Windows.Forms;
using System.Threading;
using GIS.Utils;
using DotSpatial.Projections;
using GIS.Dialog;
using System.Collections.Generic;
using Point = NetTopologySuite.Geometries.Point;

namespace WFS
{
    public partial class WFS_Import_Form : Gis_Import_dlg
    {
        /// <summary>
        /// Set by Import; Insert_btn_Click starts nothing while it is false.
        /// </summary>
        protected bool _importReady;

        protected WFS_Client client;

        public WFS_Import_Form(Library.ITextProvider txts, GIS.GisServers servers, GIS.Projections projections, DotSpatial.Projections.ProjectionInfo activeProjection, GisImport_Log log, Gis_Import_dlg_state mem, string mapsPath)
     : base(txts, projections, activeProjection, log, mem)
        {
            InitializeComponent();
            ClientSize = new System.Drawing.Size(654, 700);
            Initialize();

            gisServers.SetServers(servers);
            gisServers.Log = log;
            model = new WFS_Import_Model(activeProjection,mapsPath);
        }


        public override void Initialize()
        {
            base.Initialize();
            InitTxts();
            InitIcon();
            Insert.Location = new System.Drawing.Point(12, FooterY);
            // Binds this form's handlers to the base dialog's events, so start, cancel, completion
            // and progress all pass through them.
            started += startHandler;
            canceled += cancelHandler;
            downloaded += onDownloaded;
            downloadCanceled += onDownloadCanceled;
            progressChanged += onProgressChanged;

        }

        protected override void InitControls()
        {
            base.InitControls();
        }

        private WFS_Import_Model wfs_model => model as WFS_Import_Model;

        private void InitIcon()
        {
            System.Drawing.Bitmap bitmap = Properties.Resources.wfs_import_large;
            IntPtr icon = bitmap.GetHicon();
            Icon = System.Drawing.Icon.FromHandle(icon);
        }

        private void InitTxts()
        {
            Insert.Text = _txts.get("IDS_Button_Insert");
        }

        /// <summary>
        /// Import runs first so a subclass can set _importReady. The task from the started handler
        /// is then awaited.
        /// </summary>
        protected virtual async void Insert_btn_Click(object sender, EventArgs e)
        {
            Import();
            if (!_importReady) return;
            var task = started?.Invoke(e);
            await task;
        }


        private string Typenames
        {
            get
            {
                return Typename;
            }
        }

        /// <summary>
        /// Joins the selected data names with commas, so a and b give "a,b"; Typenames returns the
        /// same string.
        /// </summary>
        private string Typename
        {
            get
            {
                List<string> typenames = datas.Data();
                return string.Join(",", typenames);
            }
        }


        /// <summary>
        /// Builds a new request on every access from the current CRS, selection and types.
        /// SelectedArea may give null, which the request rejects when it is turned into a string.
        /// </summary>
        private IGisRequest DataRequest
        {
            get
            {
                return new WFS_Data_Request()
                {
                    CRC = crc.CRC,
                    Area = SelectedArea(),
                    Typenames = Typenames,
                    Typename = Typename
                };
            }
        }


        protected virtual void Import()
        {
        }


        protected override void OnValidConfigFound(object sender, ConfigFoundEventArgs e)
        {
            base.OnValidConfigFound(sender, e);
            DisplayTypes();
        }

        protected override bool ResponseContainsFixedProjection()
        {
            return model.ResponseContainsFixedProjection();
        }

        protected override IGisDataConfig GetConfig(string address)
        {
            return gisServers.GetConfig(address);
        }

        protected override BBox DataRange()
        {
            return DataRangeInSelectedProjection();
        }

        /// <summary>
        /// Projects the EPSG 4326 capabilities extent into the selected CRS. Returns null when no
        /// capabilities are loaded, no CRS is selected or the result is not a valid area.
        /// </summary>
        protected virtual BBox DataRangeInSelectedProjection()
        {
            if (wfs_model.Response == null) return null;
            WFS_Area area = wfs_model.Response.Area;
            WFS_Area rect = WFS_Import_Model.Transform(area, CRC);
            if (rect == null || !rect.IsValid()) return null;
            return rect.BBox;
        }


        /// <summary>
        /// Wraps the selected range in the current CRS and swaps axes when Inverted is set; an
        /// invalid selection is logged and yields null.
        /// </summary>
        private WFS_Area SelectedArea()
        {
            BBox selected = SelectedRange();
            if (!BBox.IsValid(selected))
            {
                log.NullRangeSelected();
                return null;
            }
            WFS_Area result = new WFS_Area(new Point(selected.Min.X, selected.Min.Y),
                new Point(selected.Max.X, selected.Max.Y), CRC);
            if (Inverted)
                result = result.Inverted();
            return result;
        }

        private void DisplayTypes()
        {
            datas.Display(wfs_model.Response.Typenames);
        }

        protected override void SetConfig(string adress, IGisDataConfig cfg)
        {
            // A config of another type leaves Response null, which DataRangeInSelectedProjection
            // treats as no data.
            wfs_model.Response = cfg as WFS_Capabilities_Response;
        }

        protected override List<DotSpatial.Projections.ProjectionInfo> Projections
        {
            get { return model.Projections; }
        }

        protected override ProjectionInfo DefaultProjection
        {
            get
            {
                return model.CRC;
            }
        }

        protected override void DisableDrawButtons()
        {
            Insert.Enabled = false;
            Cancel.Enabled = false;
        }

        protected override void EnableDrawButtons()
        {
            Insert.Enabled = true;
            Cancel.Enabled = true;
        }

        /// <summary>
        /// Each start gets a fresh CancellationTokenSource, which cancelHandler and
        /// Client_DownloadCompleted use. Logging the URL calls ToString, which throws
        /// WFS_Error_NotInitializedRequest before the task starts when the area, CRS or types are
        /// missing.
        /// </summary>
        public Task startHandler(EventArgs e)
        {
            cts = new CancellationTokenSource();
            client = CreateClient();
            client.Token = cts.Token;
            client.ProgressChanged += Client_ProgressChanged;
            log.Print(client.Request.ToString());

            return Task.Run(() => Import(client));
        }

        protected virtual void draw()
        {
        }

        private void Client_ProgressChanged()
        {
            progressChanged?.Invoke(new EventArgs());
        }

        public void cancelHandler(EventArgs e)
        {
            cts.Cancel();
        }

        public void onDownloaded(EventArgs e)
        {
        }

        public void onDownloadCanceled(EventArgs e)
        {
        }

        public virtual void onProgressChanged(EventArgs e)
        {
        }

        protected virtual WFS_Client CreateClient()
        {
            return new WFS_Client(wfs_model.RandomPath, Server, DataRequest, ref log);
        }

        /// <summary>
        /// Runs on the Task.Run worker; SystemExceptions from Evaluate,
        /// WFS_Error_NotInitializedRequest among them, are shown and logged.
        /// </summary>
        protected virtual void Import(WFS_Client client)
        {
            try
            {
                client.DownloadCanceled += Client_DownloadCanceled;
                client.DownloadCompleted += Client_DownloadCompleted;
                client.Evaluate();
            }
            catch (SystemException ex)
            {
                MessageBox.Show(ex.Message);
                log.Exception(ex);
            }
        }


        private void Client_DownloadCanceled()
        {
            downloadCanceled?.Invoke(new EventArgs());
        }

        /// <summary>
        /// Raised from inside Evaluate, so it runs on the worker thread. downloaded fires first,
        /// and draw and drawn follow only when cancellation was not requested.
        /// </summary>
        private void Client_DownloadCompleted()
        {
            downloaded?.Invoke(new EventArgs());
            if (!cts.IsCancellationRequested)
            {
                draw();
                drawn?.Invoke();
            }
            else
            {
                log.Print("nothing to draw");
            }
        }

    }
}
