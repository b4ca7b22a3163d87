/*
 * A WMS import dialog built on the shared GIS import dialog lets the user pick a server, layers, a
 * coordinate system, an image format and a folder for the maps, then insert the map. When a valid
 * server config is found, its WMSCapabilities are stored on the WMS_Import_Model and shown in the
 * layer tree and the format list. Insert validates each control and logs every failed check. It
 * then gathers the selections into WMS_SelectedParams, hands them to a WMS_Importer and reports
 * success or failure through the drawn and failedToImport events. The model, the child controls
 * and the importer are kept in fields and shared across these steps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using Library;
using Point = System.Drawing.Point;
using Library.Controls;
using GIS;
using GIS.Controls;
using GIS.Dialog;
using GIS.Model;
using GIS.Utils;
using DotSpatial.Projections;
using WMS.Dialogs.Controls;
using WMS.Model;
using WMS.Utils;
using WMS.View;
using System.Linq;


namespace WMS.Dialogs
{
	public class WMS_Import_dlg : Gis_Import_dlg
    {
        private ImageFormat imageFormat;

        private FileLocalizator mapLocalizator;

        protected List<Int32> _imageSizes;

        private WMS_Importer importer;

        private Button Insert_btn;

        private Button InsertArea_btn;

        private IContainer components = null;

        public WMS_Import_dlg(ITextProvider texts, GisServers servers, String maps, Projections projections,
            ProjectionInfo activeProjection, List<Int32> sizes, GisImport_Log log, Gis_Import_dlg_state mem): 
            base(texts, projections, activeProjection, log, mem)
		{
			InitializeComponent();
            // Initialize runs after InitializeComponent because SetTooltips, which it calls, sets
            // tooltips on Insert_btn and InsertArea_btn, and those buttons exist only after
            // InitializeComponent.
            Initialize();
            gisServers.SetServers(servers);
			// Setting MapsLocalization writes through to mapLocalizator, so this must follow
			// Initialize, which creates that control.
			MapsLocalization = maps;
            _imageSizes = sizes;
            // wms_model views this model as WMS_Import_Model through an as-cast, so SetConfig and
            // the parameter builders rely on it being this type.
            model = new WMS_Import_Model(activeProjection);
        }
        public override void Initialize()
        {
            base.Initialize();
            // Order matters: InitMapsLocalizator places its control below the bottom of
            // imageFormat, so InitFormat must run first, and InitFormat reads crc.Bottom, so the
            // base controls must already exist.
            InitFormat();
            InitMapsLocalizator();
            InitIcon();
            InitLayerSelectedEvent();
            SetTooltips();
            drawn += onDrawComplete;
            failedToImport += onFailedToImport;
        }
        protected override Int32 PredefinedHeight => 700;

        private void InitFormat()
        {
            imageFormat = new ImageFormat(_txts, log);
            imageFormat.Top = crc.Bottom;
            imageFormat.Width = calCtrlWidt_Without_UnoifficialDataField();
            this.Controls.Add(imageFormat);
        }
        private void InitMapsLocalizator()
        {
            mapLocalizator = new FileLocalizator(_txts, FileLocalizator.Mode.FOLDER_MODE);
            mapLocalizator.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mapLocalizator.Top = imageFormat.Bottom;
            mapLocalizator.Left = DefaultMargin.Left;
            mapLocalizator.Width = calCtrlWidt_Without_UnoifficialDataField();
            mapLocalizator.Height = 50;
            mapLocalizator.GroupText = _txts.get("IDS_WMS_MapsLocalization_Group");
            mapLocalizator.CUE = _txts.get("IDS_WMS_MapsLocalization_CUE");
            this.Controls.Add(mapLocalizator);
        }
        private void InitIcon()
        {
            Bitmap bm = WMS.Properties.Resources.wms_32;
            // GetHicon creates a native icon handle from the bitmap resource, and Icon.FromHandle
            // wraps that handle as the form's icon.
            IntPtr Hicon = bm.GetHicon();
            this.Icon = System.Drawing.Icon.FromHandle(Hicon);
        }
        private void InitLayerSelectedEvent()
        {
            datas.NodeChecked += OnLayerSelected;
            datas.NodeClicked += OnDataNodeClicked;
        }
        private void OnLayerSelected(object sender, DataEventArgs e)
        {
            log.LayersSelected(e.LayerNames);
        }
        protected virtual void OnDataNodeClicked(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only a right click opens the menu for marking child nodes, and other buttons do
            // nothing here.
            if (e.Button != MouseButtons.Right)
                return;
            datas.ShowMarkChildrenMenu(e);
        }
        /// <summary>
        /// Backed directly by the folder picker's SelectedPath, and the importer receives this
        /// folder as the place for the maps.
        /// </summary>
        public String MapsLocalization
        {
            get => mapLocalizator.SelectedPath;
            set => mapLocalizator.SelectedPath = value;
        }
        protected override void InitLabels()
        {
            base.InitLabels();
            Insert_btn.Text = _txts.get("IDS_Button_Insert");
            InsertArea_btn.Text = _txts.get("IDS_WMS_InsertArea_btn_label");
        }
        protected override void SetTooltips()
        {
            base.SetTooltips();
            String message = _txts.get("IDS_WMS_Insert_btn_Tooltip");
            String message2 = _txts.get("IDS_WMS_InsertArea_btn_Tooltip");

            _tooltip.SetToolTip(this.Insert_btn, _txts.get("IDS_WMS_Insert_btn_Tooltip"));
            _tooltip.SetToolTip(this.InsertArea_btn, _txts.get("IDS_WMS_InsertArea_btn_Tooltip"));
        }
        private IServersRepository ConfigServersRepo => gisServers.GetServers();

        protected override IGisDataConfig GetConfig(String address)
        {
            return ConfigServersRepo.GetConfig(address);
        }
        private WMS_Import_Model wms_model => model as WMS_Import_Model;  

        protected override void SetConfig(String adress, IGisDataConfig cfg)
        {
            // The config is cast to WMSCapabilities and tagged with a WMSServer for the given
            // address, so later requests know which server the capabilities came from.
            wms_model.Response = cfg as WMSCapabilities;
            wms_model.Response.Server = new WMSServer(adress);
        }
        protected override void OnValidConfigFound(object sender, ConfigFoundEventArgs e)
        {
            base.OnValidConfigFound(sender, e);
            // Shows the stored capabilities' layers in the tree and their image formats in the
            // format list.
            Display(Server, wms_model.Response);
        }
        private void Display(String Adress, WMSCapabilities capabilities)
        {
            datas.Display(Adress, capabilities.Layers); 
            imageFormat.Display(capabilities);
        }
        protected override List<ProjectionInfo> Projections => model.Projections;

        protected override ProjectionInfo DefaultProjection => model.CRC;

        protected override BBox DataRange()
        {
            List<String> layers = this.layers().Names;
            // Range of the checked layers in the current CRC, read from the stored capabilities by
            // WMS_RangeReader.
            return new WMS_RangeReader(log).Range(wms_model.Response, layers, CRC); 
        }
        protected virtual void Insert_Click(object sender, EventArgs e)
        {
            if (validateForInsertMap())
                this.Insert();
        }
        /// <summary>
        /// Virtual so a derived dialog can supply a different importer, and SelectedParams is built
        /// fresh on each call.
        /// </summary>
        protected virtual WMS_Importer NewImporter() => new WMS_Importer(SelectedParams(), MapsLocalization, _imageSizes, log);
        protected virtual Boolean Insert()
        {
            // Without a selected area nothing is imported, and the method returns false with no
            // log entry and no event.
            if (_areaSelector.Selected() == null)
                return false;

            importer = NewImporter();
            log.Importer(importer);
            // Evaluate runs the import, and Result is then OK or another WMS_Importer.Status,
            // which decides between the failure path and the success path.
            importer.Evaluate();
            Print(importer.Result.ToString());

            if (importer.Result != WMS_Importer.Status.OK)
            {
                // onFailedToImport reads importer.Result, so importer has to be assigned before
                // this event fires.
                failedToImport?.Invoke();
                return false;
            }
            log.ImportSuccessed();
            drawn?.Invoke();

            return true;
        }
        protected virtual Boolean validateForInsertMap()
        {
            // Each check runs even after an earlier one fails, so every invalid control is logged
            // in one pass.
            Boolean r = true;

            if (!gisServers.IsValidServer())
            {
                r = false;
                log.ServerInValidated(gisServers.Server);
            }
            if (!datas.IsValidData())
            {
                r = false;
                log.LayersInvalidated(datas.Data());
            }
            if (!crc.IsValidCRS())
            {
                r = false;
                log.CRCInValidated(crc.CRC);
            }
            if (!imageFormat.IsValidFormat())
            {
                r = false;
                log.ImageInValidated(imageFormat.Image.ToString());
            }
            if(!mapLocalizator.IsValidLocalization())
            {
                r = false;
                log.LocalizationInValidated(mapLocalizator.SelectedPath);
            }

            return r;
        }
        private GisLayers layers()
        {
            List<String> data = datas.Data();
            // Picks from the model's layers those named by the tree's checked data.
            return wms_model.Layers.Select(data);
        }
        private WMSStyles styles()
        {
            List<String> data = datas.Data();
            GisLayers _layers = wms_model.Layers.Select(data);

            WMSStyles result = new WMSStyles();

            // A single WMSLayer and a WMSLayers group both add their styles, and layers of any
            // other type add none.
            _layers.Layers.ForEach(l => 
            {
                if (l is WMSLayer)
                {
                    WMSLayer wl = l as WMSLayer;
                    result.Add(wl.Styles);
                }
                else if (l is WMSLayers)
                {
                    WMSLayers wl = l as WMSLayers;
                    result.Add(wl.Styles);
                }
            });
            return result;
        }
        private WMSCoordinates crs()
        {
            // The coordinate object depends on both the server's WMS version and the chosen CRC.
            return new WMSEPSG_fixed(wms_model.Version, CRC);
        }
        private WMSImage image()
        {
            WMSImage r = imageFormat.Image;
            if (r == null)
                log.Print("no Image");
            return r;
        }
        protected WMS_SelectedParams SelectedParams()
        {
            // Any SystemException while collecting the selections is logged and yields an empty
            // WMS_SelectedParams instead of reaching the click handler.
            try
            {
                WMS_SelectedParams wms = new WMS_SelectedParams();
                wms.Layers = layers();
                wms.Styles = styles();
                wms.Image = image();
                wms.CRS = crs();
                wms.Range = SelectedRange();
                wms.Capabilities = wms_model.Response;
                return wms;
            }
            catch (SystemException e)
            {
                log.Print("error trapped while SelectedParams");
                log.Exception(e);
                return new WMS_SelectedParams();
            }
        }
        private void InsertArea_btn_Click(object sender, EventArgs e)
        {
            if (validateForInsertMap())
                this.InsertInRange();
        }
        /// <summary>
        /// Empty in this class, so a derived dialog can override it to insert within the chosen
        /// area.
        /// </summary>
        protected virtual void InsertInRange() { }
        protected override void DisableDrawButtons()
        {
            // Disables both insert buttons together, and EnableDrawButtons below turns both back
            // on.
            Insert_btn.Enabled = false;
            InsertArea_btn.Enabled = false;
        }
        protected override void EnableDrawButtons()
        {
            Insert_btn.Enabled = true;
            InsertArea_btn.Enabled = true;
        }
        private void onDrawComplete()
        {
            MessageBox.Show(_txts.get("IDS_WMS_Import_Complete"));
        }
        private void onFailedToImport()
        {
            Print(importer.Result.ToString());
            WMS.Utils.WMS_Log_Extender.ImportFailed(log, importer.Result);
            MessageBox.Show(_txts.get("IDS_WMS_Import_Failed"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.Insert_btn = new Button();
            this.InsertArea_btn = new Button();
            this.SuspendLayout();
            // 
            // Insert_btn
            // 
            this.Insert_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Insert_btn.Location = new Point(12, 621);
            this.Insert_btn.Name = "Insert_btn";
            this.Insert_btn.Size = new Size(113, 23);
            this.Insert_btn.TabIndex = 9;
            this.Insert_btn.Text = "IDS_WMS_Insert_btn";
            this.Insert_btn.UseVisualStyleBackColor = true;
            this.Insert_btn.Click += new EventHandler(this.Insert_Click);
            // 
            // InsertArea_btn
            // 
            this.InsertArea_btn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.InsertArea_btn.Location = new Point(131, 621);
            this.InsertArea_btn.Name = "InsertArea_btn";
            this.InsertArea_btn.Size = new Size(113, 23);
            this.InsertArea_btn.TabIndex = 11;
            this.InsertArea_btn.Text = "IDS_WMS_InsertArea_btn";
            this.InsertArea_btn.UseVisualStyleBackColor = true;
            this.InsertArea_btn.Click += new EventHandler(this.InsertArea_btn_Click);
            // 
            // WMS_Import_dlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(654, 651);
            this.Controls.Add(this.InsertArea_btn);
            this.Controls.Add(this.Insert_btn);
            this.Name = "WMS_Import_dlg";
            this.Text = "WMS_Import_dlg";
            this.ResumeLayout(false);
        }
    }
}
