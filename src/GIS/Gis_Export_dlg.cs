/*
 * Implements a shared base wizard for exporting entities to an ESRI shapefile. Pages run path,
 * entities, advanced (only when chosen) and CRS, and each page's CanLeave check has to pass before
 * the next page opens. Subclasses supply the layer names and the entity selection. On Finish the
 * choices are written back into Options, which OnLoad also uses to preset the pages.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Projections;
using GIS.Controls;
using SelectionMode = GIS.Gis_Export_options.SelectionMode;

namespace GIS
{
    // Export wizard: the file and its type, the entities, (the layers), the coordinate systems
    public abstract class Gis_Export_dlg : Form
    {
        protected Library.ITextProvider _texts;
        protected Projections _projections;
        protected Wizard exportWizard;
        protected WizardPage path_page, entities_page, advanced_page, crc_page;
        protected Label path_label, export_type_label, baseCRC_label, targetCRC_label;
        protected TextBox path_edit;
        protected Button path_btn, selectEntites_btn, selectAdvanced_btn;
        protected ComboBox export_type_list, layers_list, baseCRC_list, targetCRC_list;
        protected RadioButton selectAll, selectOnLayer, selectChoose, selectAdvanced;
        protected CheckedListBox advancedLayers_list;

        /// <summary>
        /// Maps display names to projections; both CRS combo boxes list these keys, and onFinish
        /// maps them back.
        /// </summary>
        readonly Dictionary<string, ProjectionInfo> _crs = new Dictionary<string, ProjectionInfo>();

        public Gis_Export_options Options { get; set; }

        protected abstract List<string> Layers { get; }
        public abstract void askForEntities();
        protected abstract void selectByLayer(string layer);
        protected abstract bool nothingSelected();

        protected Gis_Export_dlg(Gis_Export_options opts, Projections projections, Library.ITextProvider texts, Icon icon)
        {
            // A null options object is replaced by defaults.
            Options = opts ?? new Gis_Export_options();
            _projections = projections;
            _texts = texts;
            if (icon != null) Icon = icon;
            // Only the controls are built here; layers, projections and texts are filled in during
            // OnLoad.
            InitializeComponent();
        }

        void InitializeComponent()
        {
            path_page = new WizardPage { Name = "path_page" };
            path_label = new Label { Name = "path_label", Text = "File:", Location = new Point(4, 12), AutoSize = true };
            path_edit = new TextBox { Name = "path_edit", Location = new Point(120, 8), Size = new Size(290, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            path_btn = new Button { Name = "path_btn", Text = "...", Location = new Point(416, 6), Size = new Size(32, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            export_type_label = new Label { Name = "export_type_label", Text = "Type:", Location = new Point(4, 46), AutoSize = true };
            export_type_list = new ComboBox { Name = "export_type_list", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 42), Size = new Size(290, 21) };
            export_type_list.Items.Add("ESRI Shapefile (*.shp)");
            export_type_list.SelectedIndex = 0;
            path_page.Controls.AddRange(new Control[] { path_label, path_edit, path_btn, export_type_label, export_type_list });
            path_btn.Click += onPathButton;

            entities_page = new WizardPage { Name = "entities_page" };
            selectAll = new RadioButton { Name = "selectAll", Text = "All", Location = new Point(4, 8), AutoSize = true, Checked = true };
            selectOnLayer = new RadioButton { Name = "selectOnLayer", Text = "Layer", Location = new Point(4, 38), AutoSize = true };
            layers_list = new ComboBox { Name = "layers_list", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(180, 36), Size = new Size(230, 21) };
            selectChoose = new RadioButton { Name = "selectChoose", Text = "Choose", Location = new Point(4, 68), AutoSize = true };
            selectEntites_btn = new Button { Name = "selectEntites_btn", Text = "Select entities", Location = new Point(180, 64), Size = new Size(150, 24) };
            selectAdvanced = new RadioButton { Name = "selectAdvanced", Text = "Advanced", Location = new Point(4, 98), AutoSize = true };
            selectAdvanced_btn = new Button { Name = "selectAdvanced_btn", Text = "Advanced", Location = new Point(180, 94), Size = new Size(150, 24) };
            entities_page.Controls.AddRange(new Control[] { selectAll, selectOnLayer, layers_list, selectChoose, selectEntites_btn, selectAdvanced, selectAdvanced_btn });
            foreach (var r in new[] { selectAll, selectOnLayer, selectChoose, selectAdvanced }) r.CheckedChanged += (s, e) => enableSelection();
            selectEntites_btn.Click += (s, e) => askForEntities();
            selectAdvanced_btn.Click += (s, e) => { selectAdvanced.Checked = true; exportWizard.GoNext(); };
            entities_page.NextPage = () => selectAdvanced.Checked ? advanced_page : crc_page;
            entities_page.CanLeave = leaveEntities;

            advanced_page = new WizardPage { Name = "advanced_page" };
            advancedLayers_list = new CheckedListBox { Name = "advancedLayers_list", Dock = DockStyle.Fill, CheckOnClick = true };
            advanced_page.Controls.Add(advancedLayers_list);
            advanced_page.NextPage = () => crc_page;
            advanced_page.CanLeave = leaveAdvanced;

            path_page.NextPage = () => entities_page;
            path_page.CanLeave = leavePath;

            crc_page = new WizardPage { Name = "crc_page" };
            baseCRC_label = new Label { Name = "baseCRC_label", Text = "Base CRS:", Location = new Point(4, 12), AutoSize = true };
            baseCRC_list = new ComboBox { Name = "baseCRC_list", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(180, 8), Size = new Size(268, 21) };
            targetCRC_label = new Label { Name = "targetCRC_label", Text = "Target CRS:", Location = new Point(4, 46), AutoSize = true };
            targetCRC_list = new ComboBox { Name = "targetCRC_list", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(180, 42), Size = new Size(268, 21) };
            crc_page.Controls.AddRange(new Control[] { baseCRC_label, baseCRC_list, targetCRC_label, targetCRC_list });

            exportWizard = new Wizard { Name = "exportWizard", Dock = DockStyle.Fill };
            exportWizard.Finish += onFinish;
            exportWizard.Cancel += (s, e) => { DialogResult = DialogResult.Cancel; if (!Modal) Close(); };
            Controls.Add(exportWizard);
            ClientSize = new Size(492, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "Gis_Export_dlg";
            Text = "Export";
        }

        /// <summary>
        /// Runs from OnLoad after the wizard starts, then ShowTitles refreshes the current page's
        /// titles.
        /// </summary>
        protected virtual void initLabels()
        {
            Text = _texts.get("IDS_Export_Header");
            path_page.Header = _texts.get("IDS_Export_PathPage_Header");
            path_page.SubTitle = _texts.get("IDS_Export_PathPage_SubTitle");
            entities_page.Header = _texts.get("IDS_Export_EntitiesPage_Header");
            entities_page.SubTitle = _texts.get("IDS_Export_EntitiesPage_SubTitle");
            advanced_page.Header = _texts.get("IDS_Export_AdvancedPage_Header");
            advanced_page.SubTitle = _texts.get("IDS_Export_AdvancedPage_SubTitle");
            crc_page.Header = _texts.get("IDS_Export_CRCPage_Header");
            crc_page.SubTitle = _texts.get("IDS_Export_CRCPage_SubTitle");
            baseCRC_label.Text = _texts.get("IDS_Export_BaseCRC");
            targetCRC_label.Text = _texts.get("IDS_Export_TargetCRC");
            export_type_label.Text = _texts.get("IDS_Export_Type_Label");
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // A null layer list is treated as empty; the first layer is preselected when there is
            // one.
            var layers = Layers ?? new List<string>();
            layers_list.Items.AddRange(layers.ToArray());
            if (layers_list.Items.Count > 0) layers_list.SelectedIndex = 0;
            advancedLayers_list.Items.AddRange(layers.ToArray());
            initProjections();
            path_edit.Text = Options.Path ?? "";
            // Maps the stored mode to a radio button; any other value selects All.
            switch (Options.Mode)
            {
                case SelectionMode.Layer: selectOnLayer.Checked = true; break;
                case SelectionMode.Chain: selectChoose.Checked = true; break;
                case SelectionMode.Advanced: selectAdvanced.Checked = true; break;
                default: selectAll.Checked = true; break;
            }
            enableSelection();
            // The wizard starts only after the radio state and enabled controls match Options.
            exportWizard.Start(path_page, entities_page, advanced_page, crc_page);
            initLabels();
            exportWizard.ShowTitles(exportWizard.Current);
        }

        void initProjections()
        {
            _crs.Clear();
            // Named projections come first; a name already present is not added again.
            if (_projections != null) foreach (var name in _projections.Names) if (!_crs.ContainsKey(name)) _crs[name] = _projections[name];
            foreach (var p in new[] { Options.CurentProjection, Options.TargetProjection })
                if (p != null && !_crs.Values.Any(v => p.Equals(v))) _crs[p.Name ?? p.ToString()] = p;
            baseCRC_list.Items.AddRange(_crs.Keys.ToArray());
            // The empty first target entry stands for "no target projection".
            targetCRC_list.Items.Add("");
            targetCRC_list.Items.AddRange(_crs.Keys.ToArray());
            baseCRC_list.SelectedItem = nameOf(Options.CurentProjection);
            // When the current projection has no entry, the base list falls back to its first
            // item.
            if (baseCRC_list.SelectedIndex < 0 && baseCRC_list.Items.Count > 0) baseCRC_list.SelectedIndex = 0;
            targetCRC_list.SelectedItem = nameOf(Options.TargetProjection) ?? "";
        }

        /// <summary>
        /// Returns the first key whose projection Equals p, or null for a null or unknown
        /// projection.
        /// </summary>
        string nameOf(ProjectionInfo p)
        {
            if (p == null) return null;
            return _crs.Where(c => p.Equals(c.Value)).Select(c => c.Key).FirstOrDefault();
        }

        void enableSelection()
        {
            layers_list.Enabled = selectOnLayer.Checked;
            selectEntites_btn.Enabled = selectChoose.Checked;
        }

        void onPathButton(object sender, EventArgs e)
        {
            using (var d = new SaveFileDialog { Filter = "Shapefile (*.shp)|*.shp", DefaultExt = "shp", OverwritePrompt = true })
            {
                if (path_edit.Text.Length > 0) d.FileName = path_edit.Text;
                if (d.ShowDialog(this) == DialogResult.OK) path_edit.Text = d.FileName;
            }
        }

        /// <summary>
        /// The page is left only when the text resolves to an existing folder; the file itself need
        /// not exist. An empty or malformed path keeps the page and focuses the box.
        /// </summary>
        bool leavePath()
        {
            string path = path_edit.Text.Trim();
            string folder = null;
            try { folder = path.Length > 0 ? Path.GetDirectoryName(Path.GetFullPath(path)) : null; }
            catch (Exception) { }
            if (folder != null && Directory.Exists(folder)) return true;
            path_edit.Focus();
            return false;
        }

        bool leaveEntities()
        {
            // All needs no check, and Advanced is checked on its own page; Choose relies on
            // entities picked earlier through askForEntities.
            if (selectAll.Checked || selectAdvanced.Checked) return true;
            if (selectOnLayer.Checked) selectByLayer(layers_list.Text);
            return selected();
        }

        // several layers as one layer filter: "A,B"
        bool leaveAdvanced()
        {
            var layers = advancedLayers_list.CheckedItems.Cast<object>().Select(o => o.ToString()).ToList();
            // With no layer checked the page cannot be left and no warning is shown.
            if (layers.Count == 0) return false;
            selectByLayer(string.Join(",", layers));
            return selected();
        }

        bool selected()
        {
            // Warns and blocks leaving when the subclass reports an empty selection.
            if (!nothingSelected()) return true;
            MessageBox.Show(this, _texts.get("IDS_Export_NoEntitiesSelected_Warning"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        void onFinish(object sender, EventArgs e)
        {
            // Forces the .shp extension: "C:\out\roads" and "C:\out\roads.txt" both become
            // "C:\out\roads.shp".
            Options.Path = Path.ChangeExtension(path_edit.Text.Trim(), ".shp");
            Options.Mode = selectOnLayer.Checked ? SelectionMode.Layer : selectChoose.Checked ? SelectionMode.Chain
                : selectAdvanced.Checked ? SelectionMode.Advanced : SelectionMode.All_objectsGIS;
            string b = baseCRC_list.SelectedItem as string, t = targetCRC_list.SelectedItem as string;
            Options.CurentProjection = !string.IsNullOrEmpty(b) ? _crs[b] : null;
            // An empty selection, including the blank target entry, stores null.
            Options.TargetProjection = !string.IsNullOrEmpty(t) ? _crs[t] : null;
            DialogResult = DialogResult.OK;
            // A modal dialog closes on its own once DialogResult is set.
            if (!Modal) Close();
        }
    }
}
