/*
 * Edits the options of a shapefile import. Subclasses supply the message output, the drawing's
 * layer names, the attachment and text-style lists, and the two option dialogs. OnLoad creates
 * default options if needed and fills the libraries, target projections and layers, then
 * showOptions copies the options into the controls. Each new .shp path in the file box triggers
 * readShape. It loads the field names and source CRS, which feed the symbol-field list, the
 * layer-by-field list and the label attributes. onOK checks the file and writes the controls back
 * into the same SHP_Import_options object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DotSpatial.Data;
using DotSpatial.Projections;
using GIS.Controls;
using GIS.Shp;
using GIS.ViewModel;
using static GIS.SHP_Import_LayerOptions;

namespace GIS
{
    // Options of a shapefile import: the file, the symbol library, the CRS, layers, labels and hatches
    public abstract class SHP_Import_dlg : Form
    {
        protected Library.ITextProvider _txts;
        protected Projections _projections;
        protected string _prjFolder;
        protected ILibrariesRepo _libraries;

        protected GroupBox file_group, symbols_group, CRC_group, general_group, label_group, polygon_group;
        protected TextBox file_edit, sourceCRC_text;
        protected Button file_btn, library_btn, label_options, hatch_advanced_button, OK_button, cancel_button;
        protected Label library_symbols_label, formatColumn_label, sourceCRC, targetCRC, layer_label;
        protected ComboBox library_list, formatColumn_list, targetCRC_list;
        protected NewItemCombo layers_list;
        protected CheckBox useFieldValuesForLayer_check, aplyRandomColors_check, label_check, fillByHatch_check;
        protected FolderBrowserDialog openLibraryDialog = new FolderBrowserDialog();

        /// <summary>
        /// This object is edited in place. The label and hatch dialogs store their results here as
        /// soon as they return OK, even if this dialog is cancelled later.
        /// </summary>
        SHP_Import_options _options;
        /// <summary>
        /// The drawing's layer names come from setLayers. _fields holds the current shapefile's
        /// column names.
        /// </summary>
        List<string> _layers = new List<string>();
        List<string> _fields = new List<string>();
        /// <summary>
        /// This is the last path readShape tried, so the same file is not opened again on every
        /// keystroke or call.
        /// </summary>
        string _readPath;

        protected abstract void Print(string msg);
        protected abstract void initLayers();
        protected abstract List<string> Attachements { get; }
        protected abstract List<string> TextStyles { get; }
        protected abstract SHP_Import_Labeling_dlg newlabelingDlg();
        protected abstract Hatch_Advanced_dlg newHatchOptionsSelector();

        protected SHP_Import_dlg(Projections projections, Library.ITextProvider txts, string prjFolder, ILibrariesRepo libraries)
        {
            _projections = projections;
            _txts = txts;
            _prjFolder = prjFolder;
            _libraries = libraries;
            InitializeComponent();
        }

        void InitializeComponent()
        {
            file_group = newGroup("file_group", "&File", 8, 52);
            file_edit = new TextBox { Name = "file_edit", Location = new Point(10, 20), Size = new Size(380, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            file_btn = new Button { Name = "file_btn", Text = "...", Location = new Point(398, 18), Size = new Size(32, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            file_group.Controls.AddRange(new Control[] { file_edit, file_btn });

            symbols_group = newGroup("symbols_group", "&Symbols", 64, 80);
            library_symbols_label = newLabel("library_symbols_label", "Library:", 23);
            library_list = new ComboBox { Name = "library_list", DropDownStyle = ComboBoxStyle.DropDown, Location = new Point(150, 20), Size = new Size(240, 21), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            library_btn = new Button { Name = "library_btn", Text = "...", Location = new Point(398, 18), Size = new Size(32, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            formatColumn_label = newLabel("formatColumn_label", "Symbol field:", 51);
            formatColumn_list = new ComboBox { Name = "formatColumn_list", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(150, 48), Size = new Size(240, 21) };
            symbols_group.Controls.AddRange(new Control[] { library_symbols_label, library_list, library_btn, formatColumn_label, formatColumn_list });

            CRC_group = newGroup("CRC_group", "&Coordinate system", 148, 76);
            sourceCRC = newLabel("sourceCRC", "Source:", 23);
            sourceCRC_text = new TextBox { Name = "sourceCRC_text", ReadOnly = true, TabStop = false, Location = new Point(150, 20), Size = new Size(280, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            targetCRC = newLabel("targetCRC", "Target:", 51);
            targetCRC_list = new ComboBox { Name = "targetCRC_list", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(150, 48), Size = new Size(280, 21), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            CRC_group.Controls.AddRange(new Control[] { sourceCRC, sourceCRC_text, targetCRC, targetCRC_list });

            general_group = newGroup("general_group", "&General", 228, 100);
            layer_label = newLabel("layer_label", "Layer:", 23);
            layers_list = new NewItemCombo { Name = "layers_list", Location = new Point(150, 20), Size = new Size(240, 21) };
            useFieldValuesForLayer_check = new CheckBox { Name = "useFieldValuesForLayer_check", Text = "Layer by field value", Location = new Point(10, 48), AutoSize = true };
            aplyRandomColors_check = new CheckBox { Name = "aplyRandomColors_check", Text = "Random layer colors", Location = new Point(10, 72), AutoSize = true };
            general_group.Controls.AddRange(new Control[] { layer_label, layers_list, useFieldValuesForLayer_check, aplyRandomColors_check });

            label_group = newGroup("label_group", "&Labels", 332, 52);
            label_check = new CheckBox { Name = "label_check", Text = "Draw labels", Location = new Point(10, 22), AutoSize = true };
            label_options = new Button { Name = "label_options", Text = "Options...", Location = new Point(310, 18), Size = new Size(120, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            label_group.Controls.AddRange(new Control[] { label_check, label_options });

            polygon_group = newGroup("polygon_group", "&Polygons", 388, 52);
            fillByHatch_check = new CheckBox { Name = "fillByHatch_check", Text = "Fill by hatch", Location = new Point(10, 22), AutoSize = true };
            hatch_advanced_button = new Button { Name = "hatch_advanced_button", Text = "Hatch...", Location = new Point(310, 18), Size = new Size(120, 24), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            polygon_group.Controls.AddRange(new Control[] { fillByHatch_check, hatch_advanced_button });

            OK_button = new Button { Name = "OK_button", Text = "Import", Location = new Point(360, 452), Size = new Size(88, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            cancel_button = new Button { Name = "cancel_button", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(8, 452), Size = new Size(88, 24), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };

            Controls.AddRange(new Control[] { file_group, symbols_group, CRC_group, general_group, label_group, polygon_group, OK_button, cancel_button });
            AcceptButton = OK_button;
            CancelButton = cancel_button;
            ClientSize = new Size(456, 486);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SHP_Import_dlg";
            Text = "SHP Import";

            file_btn.Click += onFileButton;
            file_edit.TextChanged += (s, e) => readShape();
            library_btn.Click += onLibraryButton;
            useFieldValuesForLayer_check.CheckedChanged += (s, e) => fillLayersList();
            label_check.CheckedChanged += (s, e) => label_options.Enabled = label_check.Checked;
            fillByHatch_check.CheckedChanged += (s, e) => hatch_advanced_button.Enabled = fillByHatch_check.Checked;
            label_options.Click += onLabelOptions;
            hatch_advanced_button.Click += onHatchOptions;
            OK_button.Click += onOK;
        }

        GroupBox newGroup(string name, string text, int y, int height)
        {
            return new GroupBox { Name = name, Text = text, Location = new Point(8, y), Size = new Size(440, height), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        }

        Label newLabel(string name, string text, int y)
        {
            return new Label { Name = name, Text = text, Location = new Point(10, y), AutoSize = true };
        }

        public SHP_Import_options Options
        {
            get { return _options; }
            set { _options = value; }
        }

        protected virtual void initLabels() { }

        protected void setControlLabel(string name, string text)
        {
            // Every control with this name, at any depth, gets the text. When there is no match,
            // nothing changes.
            foreach (Control c in Controls.Find(name, true)) c.Text = text;
        }

        protected void setControlLabel(string group, string name, string text)
        {
            // Only controls inside a group with the given name are searched.
            foreach (Control g in Controls.Find(group, true))
                foreach (Control c in g.Controls.Find(name, true)) c.Text = text;
        }

        protected virtual void InitializeLayersList()
        {
            initLayers();
        }

        protected void setLayers(List<string> layers)
        {
            // A null list becomes empty. The combo is refilled at once.
            _layers = layers ?? new List<string>();
            fillLayersList();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The options must exist before showOptions and readShape use them. Projections and
            // libraries are loaded before showOptions, because it selects among their entries.
            if (_options == null) _options = new SHP_Import_options();
            initLabels();
            InitializeLayersList();
            initLibraries();
            initProjections();
            showOptions();
        }

        void initLibraries()
        {
            library_list.Items.Clear();
            if (_libraries == null) return;
            // A missing map is created so that onLibraryButton can add folders to it.
            if (_libraries.Maps == null) _libraries.Maps = new Dictionary<string, string>();
            foreach (var name in _libraries.Maps.Keys) library_list.Items.Add(name);
        }

        // the named projections, then the .prj files of the projections folder; the empty item: no conversion
        Dictionary<string, ProjectionInfo> _targets = new Dictionary<string, ProjectionInfo>();

        void initProjections()
        {
            _targets.Clear();
            if (_projections != null)
                foreach (var name in _projections.Names) if (!_targets.ContainsKey(name)) _targets[name] = _projections[name];
            if (!string.IsNullOrEmpty(_prjFolder) && Directory.Exists(_prjFolder))
                foreach (var prj in Directory.GetFiles(_prjFolder, "*.prj").OrderBy(f => f))
                {
                    string name = Path.GetFileNameWithoutExtension(prj);
                    if (!_targets.ContainsKey(name)) _targets[name] = ProjectionInfo.Open(prj);
                }
            targetCRC_list.Items.Clear();
            // The empty first item means no conversion; onOK turns it into a null Projection.
            targetCRC_list.Items.Add("");
            foreach (var name in _targets.Keys) targetCRC_list.Items.Add(name);
        }

        void showOptions()
        {
            var o = _options;
            file_edit.Text = o.SelectedPath ?? "";
            // The file is read before the layer list is filled, so the field names exist when
            // layering by field.
            readShape();
            var lo = o.LayerOptions ?? new SHP_Import_LayerOptions();
            useFieldValuesForLayer_check.Checked = lo.Mode == LayeringMode.LayerByField;
            aplyRandomColors_check.Checked = lo.RandomColors;
            fillLayersList();
            // In NONE mode the layer box is shown empty, even though Layer keeps a value.
            layers_list.Text = lo.Mode == LayeringMode.NONE ? "" : lo.Layer;
            label_check.Checked = o.DrawLabels;
            label_options.Enabled = o.DrawLabels;
            fillByHatch_check.Checked = o.FillByHatches;
            hatch_advanced_button.Enabled = o.FillByHatches;

            string library = o.FormatsPath ?? "";
            if (_libraries?.Maps != null)
                foreach (var pair in _libraries.Maps) if (string.Equals(pair.Value, library, StringComparison.OrdinalIgnoreCase)) library = pair.Key;
            library_list.Text = library;

            // The empty item stays selected unless a target projection Equals the stored one.
            targetCRC_list.SelectedIndex = 0;
            foreach (var pair in _targets)
                if (o.Projection != null && o.Projection.Equals(pair.Value)) { targetCRC_list.SelectedItem = pair.Key; break; }
        }

        void onFileButton(object sender, EventArgs e)
        {
            using (var d = new OpenFileDialog { Filter = "Shapefile (*.shp)|*.shp", CheckFileExists = true })
            {
                // The file dialog opens in the folder of the current file, if that file exists.
                if (File.Exists(file_edit.Text)) d.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(file_edit.Text));
                if (d.ShowDialog(this) == DialogResult.OK) file_edit.Text = d.FileName;
            }
        }

        // the chosen shapefile gives the fields (symbol field, layer by field, label attribute) and the source CRS
        void readShape()
        {
            string path = file_edit.Text.Trim();
            // The read is skipped for an unchanged path, a missing file or a name not ending in
            // .shp. The path is recorded before the read, so a file that fails to open is not
            // retried until the path changes.
            if (path == _readPath || !File.Exists(path) || !path.EndsWith(".shp", StringComparison.OrdinalIgnoreCase)) return;
            _readPath = path;
            _fields = new List<string>();
            sourceCRC_text.Text = "";
            try
            {
                Shapefile sf = Shapefile.OpenFile(path);
                foreach (DataColumn c in sf.DataTable.Columns) _fields.Add(c.ColumnName);
                if (sf.Projection != null) sourceCRC_text.Text = sf.Projection.Name;
            }
            catch (Exception ex)
            {
                Print(ex.Message);
            }
            // The current symbol-field choice is kept, or on first read the stored FormatColumn.
            // If that field is not in the new file, the empty item is chosen.
            string column = formatColumn_list.SelectedItem as string ?? _options.FormatColumn;
            formatColumn_list.Items.Clear();
            formatColumn_list.Items.Add("");
            formatColumn_list.Items.AddRange(_fields.ToArray());
            formatColumn_list.SelectedItem = _fields.Contains(column) ? column : "";

            if (_options.Labeling == null) _options.Labeling = new Label_options();
            // The label attributes become the new field list. The chosen attribute is kept if
            // present, otherwise the first field is taken, or null when there are no fields.
            _options.Labeling.Attributes = new List<string>(_fields);
            if (!_fields.Contains(_options.Labeling.SelectedAttribute)) _options.Labeling.SelectedAttribute = _fields.FirstOrDefault();
            fillLayersList();
        }

        void fillLayersList()
        {
            // Random colours can be chosen only when layering by field.
            bool byField = useFieldValuesForLayer_check.Checked;
            aplyRandomColors_check.Enabled = byField;
            string text = layers_list.Text;
            layers_list.Items.Clear();
            // When layering by field, the list holds the shapefile fields and allows no free text.
            // Otherwise it holds the drawing's layers and accepts a new name.
            layers_list.DropDownStyle = byField ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            layers_list.Items.AddRange((byField ? _fields : _layers).ToArray());
            // The previous text is kept when it is an item. In free-text mode it is kept even when
            // it is not, but in field mode such text is dropped.
            if (layers_list.Items.Contains(text)) layers_list.SelectedItem = text;
            else if (!byField) layers_list.Text = text;
        }

        void onLibraryButton(object sender, EventArgs e)
        {
            string current = libraryPath();
            if (Directory.Exists(current)) openLibraryDialog.SelectedPath = current;
            if (openLibraryDialog.ShowDialog(this) != DialogResult.OK) return;
            string path = openLibraryDialog.SelectedPath;
            // Trailing separators are trimmed, so a folder path ending in "\symbols\" gives the
            // name "symbols". A drive root gives an empty name, so the whole path is used instead.
            string name = Path.GetFileName(path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            if (string.IsNullOrEmpty(name)) name = path;
            if (_libraries != null)
            {
                // The map is keyed by folder name, so a second folder with the same name replaces
                // the first one's path.
                _libraries.Maps[name] = path;
                if (!library_list.Items.Contains(name)) library_list.Items.Add(name);
                library_list.SelectedItem = name;
            }
            else library_list.Text = path;
        }

        // a library name of the repository, or a folder typed in
        string libraryPath()
        {
            string text = library_list.Text.Trim();
            string path;
            // A library name found in the map gives its folder. Any other text is taken as a
            // folder path itself.
            if (_libraries?.Maps != null && _libraries.Maps.TryGetValue(text, out path)) return path;
            return text;
        }

        void onLabelOptions(object sender, EventArgs e)
        {
            // The file is read first, so the label attributes match the file now in the box.
            readShape();
            using (var d = newlabelingDlg())
            {
                d.Attachements = Attachements;
                d.TextStyles = TextStyles;
                d.Options = _options.Labeling ?? new Label_options();
                // The new labeling options are kept only on OK.
                if (d.ShowDialog(this) == DialogResult.OK) _options.Labeling = d.Options;
            }
        }

        void onHatchOptions(object sender, EventArgs e)
        {
            using (var d = newHatchOptionsSelector())
            {
                d.Options = _options.Hatching ?? new Hatch_Options();
                if (d.ShowDialog(this) == DialogResult.OK) _options.Hatching = d.Options;
            }
        }

        void onOK(object sender, EventArgs e)
        {
            string path = file_edit.Text.Trim();
            // A missing file stops the import with a message such as "File: C:\a.shp ?".
            if (!File.Exists(path))
            {
                Print(file_group.Text.Replace("&", "") + ": " + path + " ?");
                file_edit.Focus();
                return;
            }
            // This catches a path that was typed but not yet read; it does nothing when the path
            // is unchanged.
            readShape();
            layers_list.Commit();

            var o = _options;
            o.SelectedPath = path;
            o.FormatsPath = libraryPath();
            o.FormatColumn = formatColumn_list.SelectedItem as string ?? "";
            string target = targetCRC_list.SelectedItem as string ?? "";
            // The empty item gives null (no conversion). Any other item is looked up in the
            // targets built by initProjections.
            o.Projection = target.Length > 0 ? _targets[target] : null;

            string layer = layers_list.Text.Trim();
            var lo = o.LayerOptions ?? new SHP_Import_LayerOptions();
            // The box ticked with text gives LayerByField, unticked with text gives OneLayer, and
            // empty text gives NONE either way.
            lo.Mode = useFieldValuesForLayer_check.Checked ? (layer.Length > 0 ? LayeringMode.LayerByField : LayeringMode.NONE)
                : (layer.Length > 0 ? LayeringMode.OneLayer : LayeringMode.NONE);
            // Empty text keeps the previous Layer value, which is "0" for new options.
            if (layer.Length > 0) lo.Layer = layer;
            lo.RandomColors = aplyRandomColors_check.Checked;
            o.LayerOptions = lo;

            o.DrawLabels = label_check.Checked;
            o.FillByHatches = fillByHatch_check.Checked;
            // Options that were never edited are filled with defaults, so later code receives
            // objects that are not null.
            if (o.Labeling == null) o.Labeling = new Label_options();
            if (o.Hatching == null) o.Hatching = new Hatch_Options();
            DialogResult = DialogResult.OK;
        }
    }
}
