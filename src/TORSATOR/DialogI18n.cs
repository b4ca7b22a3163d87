/*
 * Adapts shared GIS dialogs to the ZWCAD drawing and gives them localized captions. The import
 * dialog labels its controls by string ID and takes layer and text style names from the drawing.
 * When the user types a new layer name, it creates that layer in the drawing. The select dialog
 * lists shape tables; when a table is chosen it filters drawing entities by that table, keeps them
 * per table name and shows their table in the grid. TorsaTor_Text looks up each ID first in a
 * resource assembly beside this one, then in the GIS texts.
 */
namespace TORSATOR;

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using GIS;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.Utils;
using TORSATOR.WMS;

/// <summary>
/// Passes a new TorsaTor_Text to the base, so captions come from the resource assembly and fall
/// back to the GIS texts.
/// </summary>
public class TorsaTor_Import_dlg : SHP_Import_dlg {
  public TorsaTor_Import_dlg(Projections projections, string projectionsPath, GIS.ViewModel.ILibrariesRepo libraries)
    : base(projections, new TorsaTor_Text(), projectionsPath, libraries) {
  }
  /// <summary>
  /// Each call pairs a control name with a string ID. When _txts is the TorsaTor_Text given to the
  /// base, an ID missing from the resources falls back to the GIS texts, and a load failure gives a
  /// "failed to load resource" text instead of an exception.
  /// </summary>
  protected override void initLabels() {
    Text = _txts.get("IDS_SHP_Import_Header");
    base.setControlLabel("file_group", _txts.get("IDS_Import_File_Group"));

    base.setControlLabel("label_group", _txts.get("IDS_Import_Label_Group"));
    base.setControlLabel("label_group", "label_check", _txts.get("IDS_Import_Label_Check"));
    base.setControlLabel("label_group", "label_options", _txts.get("IDS_Import_Label_Options"));

    base.setControlLabel("polygon_group", _txts.get("IDS_Import_Polygon_Group"));
    base.setControlLabel("polygon_group", "fillByHatch_check", _txts.get("IDS_Import_PolygonByHatch_Check"));
    base.setControlLabel("polygon_group", "hatch_advanced_button", _txts.get("IDS_Import_Hatch_Advanced_Button"));

    base.setControlLabel("general_group", _txts.get("IDS_Import_General_Group"));
    base.setControlLabel("general_group", "layer_label", _txts.get("IDS_Import_Layer_Label"));
    base.setControlLabel("general_group", "useFieldValuesForLayer_check", _txts.get("IDS_Import_UseFieldsForLayer_Check"));
    base.setControlLabel("general_group", "aplyRandomColors_check", _txts.get("IDS_Import_UseLayerRandomColors_Check"));

    base.setControlLabel("OK_button", _txts.get("IDS_Import_Import_Button"));
    base.setControlLabel("cancel_button", _txts.get("IDS_Import_Cancel_Button"));

    base.setControlLabel("CRC_group", _txts.get("IDS_Import_CRC_Group"));
    base.setControlLabel("CRC_group", "sourceCRC", _txts.get("IDS_Import_CRC_Source_Label"));
    base.setControlLabel("CRC_group", "targetCRC", _txts.get("IDS_Import_CRC_Target_Label"));

    base.setControlLabel("symbols_group", _txts.get("IDS_Import_Symbols_Group"));
    base.setControlLabel("symbols_group", "library_symbols_label", _txts.get("IDS_Import_Symbols_Label"));

    openLibraryDialog.Description = _txts.get("IDS_Import_Symbols_Prompt");
    return;
  }
  protected override void InitializeLayersList() {
    base.InitializeLayersList();

    // Hooked after the base setup. Each new name entered in the layer list becomes a drawing layer
    // at once; GetOrCreate reuses an existing layer of that name.
    layers_list.NewItemNameSelected += onNewLayerNameCreated;
  }
  private void onNewLayerNameCreated(GIS.Controls.ComboItemCreatedEventArgs eventInfo) {
    ZWLibrary.Layer.GetOrCreate(eventInfo.Name);
  }
  protected override void Print(string msg) {
    ZWLibrary.ZWPrinter.Print(msg);
    return;
  }
  protected override void initLayers() {
    // Offers every layer name of the current drawing as an import target.
    var layers = ZWLibrary.Layers.AllNames;
    setLayers(layers);
  }
  protected override List<string> Attachements {
    get {
      // A new list is built on each read: nine localized anchor names, rows top, middle, bottom,
      // each row left to right. Index 0 is top-left, 4 is middle-center and 8 is bottom-right.
      List<string> attachements = new();
      attachements.Add(_txts.get("IDS_TopLeft"));
      attachements.Add(_txts.get("IDS_TopCenter"));
      attachements.Add(_txts.get("IDS_TopRight"));
      attachements.Add(_txts.get("IDS_MiddleLeft"));
      attachements.Add(_txts.get("IDS_MiddleCenter"));
      attachements.Add(_txts.get("IDS_MiddleRight"));
      attachements.Add(_txts.get("IDS_BottomLeft"));
      attachements.Add(_txts.get("IDS_BottomCenter"));
      attachements.Add(_txts.get("IDS_BottomRight"));
      return attachements;
    }
  }
  protected override List<string> TextStyles {
    get {
      return ZWLibrary.TextStyles.Names;
    }
  }
  protected override SHP_Import_Labeling_dlg newlabelingDlg() {
    // Factory overrides so the base dialog opens the ZWCAD variants of its sub-dialogs.
    return new ZWShp_Import_Labeling_dlg();
  }
  protected override Hatch_Advanced_dlg newHatchOptionsSelector() {
    return new ZWHatch_Advanced_dlg();
  }
}

/// <summary>
/// Attribute query dialog. The transaction given here, which may be null, is used when entities are
/// read in tableSelected.
/// </summary>
public class TorsaTor_Select_dlg : Gis_Select_dlg {
  private Transaction? _tr;

  /// <summary>
  /// Entities loaded for each table chosen in this dialog; choosing the same table again replaces
  /// its entry.
  /// </summary>
  public ShpEntitiesByTableName ItemsByTable { get; } = new ShpEntitiesByTableName();

  public TorsaTor_Select_dlg(Transaction? tr) {
    _tr = tr;
  }
  public override void initLabels() {
    SetPrinter(new TorsaTorPrinter());
    setColumnHeader(Gis_Select_grid.COLUMN_PROPERTY_NAME, TorsaTor_Text.Get("IDS_Property_Header_Label"));
    setColumnHeader(Gis_Select_grid.COLUMN_COMPARE_NAME, TorsaTor_Text.Get("IDS_Compare_Header_Label"));
    setColumnHeader(Gis_Select_grid.COLUMN_VALUE_NAME, TorsaTor_Text.Get("IDS_Value_Header_Label"));
    setColumnHeader(Gis_Select_grid.COLUMN_SEL_NAME, TorsaTor_Text.Get("IDS_Select_Header_Label"));
    setColumnHeader(Gis_Select_grid.COLUMN_OPERATOR_NAME, TorsaTor_Text.Get("IDS_Operator_Header_Label"));
    setControlLabel("select_btn", TorsaTor_Text.Get("IDS_Select_Button_Label"));
    setControlLabel("cancel_btn", TorsaTor_Text.Get("IDS_Cancel_Button_Label"));
    setControlLabel("Table_label", TorsaTor_Text.Get("IDS_Table_Label"));
    setDialogLabel(TorsaTor_Text.Get("IDS_Select_Dialog_Label"));
    SetUniqueOKLabel(TorsaTor_Text.Get("IDS_Use_Button_Label"));
  }
  public override void Print(string msg) {
    ZWLibrary.ZWPrinter.Print(msg);
  }
  public override void initTablesList() {
    var names = new ShpTables().Names;
    setTablesItems(names);
  }
  /// <summary>
  /// Filters drawing entities by the table name, wraps them with _tr, stores them under that name
  /// and shows their table in the grid. It then prints the current query and runs it through a
  /// selector over the same table.
  /// </summary>
  protected override void tableSelected(string tableName) {
    base.tableSelected(tableName);

    var ids = ShpFilterByTableName.Filter(tableName);
    var entities = ShpEntities.Create(ids, _tr);
    ItemsByTable[tableName] = entities;
    var table = entities.Table;
    SetTable(table);

    var selector = new ZwShp_Selector(table);
    ZWLibrary.ZWPrinter.Print(Query());
    var selected_ids = selector.Select(Query());
  }
}

/// <summary>
/// All state is static, so every instance shares one GIS text source and one resource manager,
/// including the throwaway instances made by Get.
/// </summary>
public class TorsaTor_Text : Library.ITextProvider {
  private static GIS.Gis_Texts gis_Texts = new GIS.Gis_Texts();
  private static System.Resources.ResourceManager resourceManager;
  public static string Get(string ID) {
    var t = new TorsaTor_Text();
    return t.get(ID);
  }
  public string get(string ID) {
    // Lazy load on first use. If loading failed, the manager stays null, so loading is retried on
    // each call and GetString below throws inside the try, which lands in the catch.
    if (resourceManager == null) initResources();
    try {
      string l = resourceManager.GetString(ID);
      // A null or empty resource text, such as for an ID absent from the resource assembly, falls
      // back to the GIS texts.
      if (string.IsNullOrEmpty(l)) return gis_Texts.get(ID);
      return l;
    }
    catch(Exception Ex) {
      MessageBox.Show(Ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
    }
    // Reached only after an exception, once the message box has been shown; the ID is appended to
    // a fixed text so the caller still gets a string.
    return "failed to load resource" + ID;
  }
  private void initResources() {
    try {
      // The resource assembly is found by a fixed file name in the folder of the executing
      // assembly, and its strings are read under a fixed base name. Any failure shows the message
      // and leaves resourceManager null.
      string assemblyPath = Assembly.GetExecutingAssembly().Location;
      string folder = Path.GetDirectoryName(assemblyPath);
      Assembly asm = Assembly.UnsafeLoadFrom(folder + "/TorsaTor_LP.dll");
      resourceManager = new ResourceManager("LP.Properties.Resources", asm);
    }
    catch (Exception Ex) {
      MessageBox.Show(Ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
    }
  }
}
