/*
 * Implements a shared base dialog for importing GIS data from a server list into the open drawing.
 * Initialize must be called after construction, because it builds every control that OnLoad and
 * the event handlers use. Picking a server runs LoadConfig, which fetches a config through
 * GetConfig, passes it to the subclass's SetConfig and, if it is valid, runs OnValidConfigFound.
 * That step fills the CRS selector from the model, may convert the drawing, updates the range and
 * enables drawing. A remembered Gis_Import_dlg_state held in _mem is re-applied on load or after a
 * settings file is read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DotSpatial.Projections;
using GIS.CRC;
using GIS.Model;
using GIS.Utils;
using Library;
using Point = System.Drawing.Point;

namespace GIS.Dialog
{
    /// <summary>
    /// Subclasses must assign model, zoomer, cRCConverter, _areaSelector and cts themselves, since
    /// this class only reads them.
    /// </summary>
    public abstract class Gis_Import_dlg : Form
    {
        /// <summary>
        /// Hooks for subclasses; this class itself only invokes canceled, from the Cancel button.
        /// </summary>
        public delegate Task OnStartImporting(EventArgs eventInfo);
        public delegate void ImportStep(EventArgs eventInfo);
        public delegate void ImportDone();

        protected OnStartImporting started;
        protected ImportStep canceled, downloaded, downloadCanceled, progressChanged;
        protected ImportDone drawn, failedToImport;

        /// <summary>
        /// Layout in pixels: margin from the form edge, gap between controls, and the width of the
        /// right-hand column of groups.
        /// </summary>
        private const int margin = 12, gap = 6, sideWidth = 150;

        protected ITextProvider _txts;
        protected GisImport_Log log;
        protected Gis_Import_Model model;
        protected Library.UserInput.IAreaSelector _areaSelector;
        protected IZoom zoomer;
        protected ICRCConverter cRCConverter;
        protected CancellationTokenSource cts;
        protected ToolTip _tooltip = new ToolTip();

        protected GisServers_Selector gisServers;
        protected Gis_DataTree datas;
        protected CRCSelector crc;
        protected Button Cancel, Close_btn;
        private GroupBox range_group, unofficial_group, settings_group;
        private Label range_lbl;
        private Button visibleArea_btn, load_btn, save_btn;
        private CheckBox unofficial_check;

        private Projections _namedProjections;
        private ProjectionInfo _fixedProjection;
        private Gis_Import_dlg_state _mem;

        public Gis_Import_dlg(ITextProvider txts, Projections projections, ProjectionInfo activeProjection, GisImport_Log log, Gis_Import_dlg_state mem)
        {
            _txts = txts;
            _namedProjections = projections;
            _fixedProjection = activeProjection;
            this.log = log;
            _mem = mem;
        }

        public virtual void Initialize()
        {
            // Height is fixed before InitControls because FooterY, and so the footer buttons,
            // derive from ClientSize.Height.
            ClientSize = new Size(ClientSize.Width, PredefinedHeight);
            InitControls();
            InitLabels();
            SetTooltips();
            // Drawing stays off until a valid config has been found.
            DisableDrawButtons();
        }

        /// <summary>
        /// Defaults to the current height, so the form keeps its size unless a subclass overrides
        /// this.
        /// </summary>
        protected virtual int PredefinedHeight => ClientSize.Height;

        /// <summary>
        /// Top of the footer buttons, which are 23 high; a client height of 500 gives 500 - 12 - 23
        /// = 465.
        /// </summary>
        protected int FooterY => ClientSize.Height - margin - 23;

        /// <summary>
        /// Width of the left column once the side column is taken out; a client width of 600 gives
        /// 600 - 24 - 6 - 150 = 420.
        /// </summary>
        protected int calCtrlWidt_Without_UnoifficialDataField() => ClientSize.Width - 2 * margin - gap - sideWidth;

        protected virtual void InitControls()
        {
            int width = ClientSize.Width - 2 * margin;
            int left = calCtrlWidt_Without_UnoifficialDataField();
            AnchorStyles top = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            gisServers = new GisServers_Selector(_txts) { Location = new Point(margin, margin), Width = width, Anchor = top };
            gisServers.Log = log;
            // Choosing a server loads its config synchronously on the UI thread.
            gisServers.ServerSelected += (s, e) => LoadConfig(gisServers.Server);

            datas = new Gis_DataTree(_txts) { Location = new Point(margin, gisServers.Bottom + gap), Size = new Size(width, 240), Anchor = top };
            datas.NodeChecked += (s, e) => UpdateRange();
            datas.InvertedChanged += (s, e) => UpdateRange();

            range_group = new GroupBox { Location = new Point(margin, datas.Bottom + gap), Size = new Size(left, 52), Anchor = top };
            // Right-aligned inside the group with 8 px padding; it stays disabled until
            // UpdateRange finds a valid range and a zoomer.
            visibleArea_btn = new Button { Size = new Size(113, 23), Location = new Point(left - 8 - 113, 18), Anchor = AnchorStyles.Top | AnchorStyles.Right, Enabled = false };
            visibleArea_btn.Click += (s, e) => zoomer.Zoom(DataRange());
            range_lbl = new Label { Location = new Point(8, 23), Size = new Size(visibleArea_btn.Left - 14, 18), Anchor = top };
            range_group.Controls.AddRange(new Control[] { range_lbl, visibleArea_btn });

            crc = new CRCSelector_ByList(_txts, _namedProjections, _fixedProjection) { Location = new Point(margin, range_group.Bottom + gap), Width = left, Anchor = top };
            crc.CRCChanged += (s, e) => UpdateRange();

            // X of the side column; with the 420 px left column this is 12 + 420 + 6 = 438, so the
            // 150 px groups end at 588, one margin from a 600 px edge.
            int side = margin + left + gap;
            unofficial_group = new GroupBox { Location = new Point(side, range_group.Top), Size = new Size(sideWidth, 52), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            unofficial_check = new CheckBox { Location = new Point(8, 20), Size = new Size(sideWidth - 16, 24) };
            unofficial_group.Controls.Add(unofficial_check);

            settings_group = new GroupBox { Location = new Point(side, crc.Top), Size = new Size(sideWidth, 52), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            load_btn = new Button { Location = new Point(8, 18), Size = new Size(64, 23) };
            load_btn.Click += (s, e) => LoadSettings();
            save_btn = new Button { Location = new Point(78, 18), Size = new Size(64, 23) };
            save_btn.Click += (s, e) => SaveSettings();
            settings_group.Controls.AddRange(new Control[] { load_btn, save_btn });

            AnchorStyles bottom = AnchorStyles.Bottom | AnchorStyles.Right;
            Close_btn = new Button { Name = "Close_btn", Size = new Size(75, 23), Location = new Point(ClientSize.Width - margin - 75, FooterY), Anchor = bottom };
            Close_btn.Click += (s, e) => Close();
            Cancel = new Button { Size = new Size(75, 23), Location = new Point(Close_btn.Left - gap - 75, FooterY), Anchor = bottom };
            // Cancel forwards to canceled only while cts is non-null; otherwise the click does
            // nothing.
            Cancel.Click += (s, e) => { if (cts != null) canceled?.Invoke(e); };
            // Escape closes the dialog instead of cancelling.
            CancelButton = Close_btn;

            Controls.AddRange(new Control[] { gisServers, datas, range_group, crc, unofficial_group, settings_group, Cancel, Close_btn });
        }

        protected virtual void InitLabels()
        {
            Text = _txts.get("IDS_Import_Header");
            range_group.Text = _txts.get("IDS_RangeGroup_label");
            visibleArea_btn.Text = _txts.get("IDS_Button_VisibleArea");
            unofficial_group.Text = _txts.get("IDS_Import_GisData_Unofficial_group");
            unofficial_check.Text = _txts.get("IDS_Import_GisData_isUnofficial");
            settings_group.Text = _txts.get("IDS_Import_Settings_group");
            load_btn.Text = _txts.get("IDS_Import_Settings_Load_btn_label");
            save_btn.Text = _txts.get("IDS_Import_Settings_Save_btn_label");
            Cancel.Text = _txts.get("IDS_Button_Cancel");
            Close_btn.Text = _txts.get("IDS_Button_Close");
        }

        protected virtual void SetTooltips()
        {
            gisServers.SetTooltips(_tooltip);
            datas.SetTooltips(_tooltip);
            _tooltip.SetToolTip(visibleArea_btn, _txts.get("IDS_Button_VisibleArea_tooltip"));
            _tooltip.SetToolTip(unofficial_check, _txts.get("IDS_Import_GisData_isUnofficial_Tooltip"));
        }

        public CRCSelector CRCSelector
        {
            get => crc;
            // Swaps in another selector in place: it keeps the old bounds and anchor, hooks range
            // updates and carries over the current CRS only if it is valid. It then disposes the
            // old control, whose own handlers go with it.
            set
            {
                value.Bounds = crc.Bounds;
                value.Anchor = crc.Anchor;
                value.CRCChanged += (s, e) => UpdateRange();
                if (crc.IsValidCRS())
                    value.CRC = crc.CRC;
                Controls.Remove(crc);
                crc.Dispose();
                crc = value;
                Controls.Add(crc);
            }
        }

        public ProjectionInfo CRC => crc.CRC;

        public string Server => gisServers.Server;

        public bool Inverted => datas.Inverted;

        /// <summary>
        /// Builds a new snapshot on each access; this is what SaveSettings writes.
        /// </summary>
        public Gis_Import_dlg_state State => new Gis_Import_dlg_state
        {
            Server = Server,
            Data = datas.Data(),
            CRC = CRC,
            Inverted = Inverted,
            Unofficial = unofficial_check.Checked
        };

        /// <summary>
        /// Null when no area selector has been assigned.
        /// </summary>
        protected BBox SelectedRange() => _areaSelector?.Selected();

        /// <summary>
        /// These defaults read model, so model must be assigned before a config is loaded.
        /// </summary>
        protected virtual List<ProjectionInfo> Projections => model.Projections;

        protected virtual ProjectionInfo DefaultProjection => model.CRC;

        protected virtual bool ResponseContainsFixedProjection() => model.ResponseContainsFixedProjection();

        protected virtual IGisDataConfig GetConfig(string address) => gisServers.GetConfig(address);

        protected abstract void SetConfig(string adress, IGisDataConfig cfg);

        protected abstract BBox DataRange();

        protected abstract void DisableDrawButtons();

        protected abstract void EnableDrawButtons();

        protected virtual void Print(string msg)
        {
            log.Print(msg);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Restoring waits until the form loads, when the controls exist and the server can be
            // selected.
            if (_mem != null)
                Restore(_mem);
        }

        /// <summary>
        /// The CRS list is shown first so that ConvertDrawing's choice, set on crc, is not
        /// overwritten. Conversion is offered only when the server lacks the drawing's projection.
        /// </summary>
        protected virtual void OnValidConfigFound(object sender, ConfigFoundEventArgs e)
        {
            crc.Display(Projections, DefaultProjection);
            if (!ResponseContainsFixedProjection())
                ConvertDrawing();
            UpdateRange();
            EnableDrawButtons();
        }

        private void LoadConfig(string address)
        {
            DisableDrawButtons();
            IGisDataConfig cfg = null;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Exceptions from either GetConfig or the subclass's SetConfig are logged and
                // treated like a missing config.
                cfg = GetConfig(address);
                if (cfg != null)
                    SetConfig(address, cfg);
            }
            catch (Exception ex)
            {
                log.Exception(ex);
                cfg = null;
            }
            Cursor = Cursors.Default;
            // A null config and an invalid one get the same log line and warning box, and the draw
            // buttons stay disabled.
            if (cfg == null || !cfg.IsValid)
            {
                Print(_txts.get("IDS_FailedToLoadConfig") + ": " + address);
                MessageBox.Show(this, _txts.get("IDS_FailedToLoadConfig") + "\n" + address, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            OnValidConfigFound(this, new ConfigFoundEventArgs(address, cfg));
            // Remembered data and CRS are applied only when the loaded server is the remembered
            // one.
            if (_mem == null || _mem.Server != address)
                return;
            datas.Check(_mem.Data);
            // The remembered CRS is looked up among the offered projections with
            // GIS.Projections.Same; if none matches, the selector keeps the default.
            ProjectionInfo memCRC = Projections.FirstOrDefault(p => GIS.Projections.Same(p, _mem.CRC));
            if (memCRC != null)
                crc.CRC = memCRC;
        }

        /// <summary>
        /// Asks the user to pick one of the server's CRSs and converts the drawing from the fixed
        /// projection to it. It does nothing without a converter or a fixed projection, or when the
        /// user cancels or picks nothing.
        /// </summary>
        private void ConvertDrawing()
        {
            if (cRCConverter == null || _fixedProjection == null)
                return;
            string header = _txts.get("IDS_GIS_DataNotAvaliableInFixedCRC_Header");
            string message = _txts.get("IDS_GIS_DataNotAvaliableInFixedCRC_AvaliableCRCs");
            string label = _txts.get("IDS_GIS_DataNotAvaliableInFixedCRC_CRCLabel");
            using (CRC_Select_dlg dlg = new CRC_Select_dlg(_txts, header, message, label, Projections, _namedProjections, DefaultProjection))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK || dlg.Selected == null)
                    return;
                cRCConverter.Source = _fixedProjection;
                cRCConverter.Target = dlg.Selected;
                cRCConverter.Convert();
                Print("Drawing converted from " + _namedProjections.NameOf(_fixedProjection) + " to " + _namedProjections.NameOf(dlg.Selected));
                // Later conversions start from the newly chosen CRS.
                _fixedProjection = dlg.Selected;
                crc.CRC = dlg.Selected;
            }
        }

        /// <summary>
        /// Recomputes the data range only when a model exists and the CRS is valid; any exception
        /// is logged and clears the label.
        /// </summary>
        private void UpdateRange()
        {
            BBox r = null;
            try
            {
                if (model != null && crc.IsValidCRS())
                    r = DataRange();
            }
            catch (Exception ex)
            {
                log.Exception(ex);
            }
            bool valid = BBox.IsValid(r);
            // Invariant culture with at most three decimals; min (12.5, 48) and max (13.25,
            // 49.1234) show as "12.5, 48 - 13.25, 49.123".
            range_lbl.Text = valid ? string.Format(CultureInfo.InvariantCulture, "{0:0.###}, {1:0.###} - {2:0.###}, {3:0.###}", r.Min.X, r.Min.Y, r.Max.X, r.Max.Y) : "";
            visibleArea_btn.Enabled = valid && zoomer != null;
        }

        /// <summary>
        /// LoadConfig reads the data and CRS from _mem rather than from this argument, so callers
        /// pass _mem; both OnLoad and LoadSettings do.
        /// </summary>
        private void Restore(Gis_Import_dlg_state state)
        {
            datas.Inverted = state.Inverted;
            unofficial_check.Checked = state.Unofficial;
            // The config is loaded only if the selector knows the saved server; Inverted and
            // Unofficial are applied either way.
            if (gisServers.SelectServer(state.Server))
                LoadConfig(state.Server);
        }

        private void LoadSettings()
        {
            using (OpenFileDialog ofd = new OpenFileDialog { Filter = "*.cfg|*.cfg" })
            {
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // _mem is replaced only on a successful read, so a failed read leaves the
                    // previous state and the form unchanged.
                    _mem = Gis_Import_dlg_state.Read(ofd.FileName);
                }
                catch (Exception ex)
                {
                    log.Exception(ex);
                    return;
                }
                Restore(_mem);
            }
        }

        private void SaveSettings()
        {
            using (SaveFileDialog sfd = new SaveFileDialog { Filter = "*.cfg|*.cfg", DefaultExt = "cfg" })
            {
                if (sfd.ShowDialog(this) == DialogResult.OK)
                    State.Save(sfd.FileName);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The tooltip is not in Controls, so it is disposed here explicitly.
            if (disposing)
                _tooltip.Dispose();
            base.Dispose(disposing);
        }
    }
}
