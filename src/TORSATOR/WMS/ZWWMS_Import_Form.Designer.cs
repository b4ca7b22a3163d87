namespace TORSATOR.WMS;

using System;
using System.Collections.Generic;

using global::WMS;
using global::WMS.Dialogs;
using Library;
using Library.Dialog;
using TORSATOR.Utils;
using ZwSoft.ZwCAD.Runtime;

public class ZWWMS_Import_Form : WMS_Import_dlg {
  private System.ComponentModel.IContainer components = null;

  public ZWWMS_Import_Form(Library.ITextProvider texts,
                           global::GIS.GisServers servers,
                           string mapsPath,
                           global::GIS.Projections projections,
                           DotSpatial.Projections.ProjectionInfo fixedProjection,
                           List<int> sizes,
                           global::GIS.Utils.GisImport_Log log,
                           global::GIS.Dialog.Gis_Import_dlg_state mem)
    : base(texts, servers, mapsPath, projections, fixedProjection, sizes, log, mem) {
    gisServers.Log = log;

    zoomer = new ZWLibrary.ByZWCommandZoom();
    cRCConverter = new DrawingProjectionConverter();
  }

  protected override void Print(string msg) {
    log.Print(msg);
  }

  protected void Print(ErrorStatus es) {
    log.Error(es);

    string log_msg = "";
    if (es == ErrorStatus.CannotBeErased) log_msg = _txts.get("IDS_falied_to_connect");
    if (es == ErrorStatus.FatalError) log_msg = _txts.get("IDS_falied_to_download_map");

    Print(log_msg);
  }

  protected override WMS_Importer NewImporter() {
    return new ZWWMS_Importer(SelectedParams(), MapsLocalization, _imageSizes, log);
  }

  protected override void InsertInRange() {
    try
    {
        var importer = new ZWWMS_ImporterInArea(_imageSizes, log);
        importer.Initialize();
        _areaSelector = importer;
        _areaSelector.Select();

        var wmsparams = SelectedParams();
        importer.Range = wmsparams.Range;
        importer.Request = new global::WMS.WMSRequest(wmsparams);
        importer.SetMap(MapsLocalization);
        importer.Evaluate();
        base.InsertInRange();
    }
    catch(SystemException ex) {
      log.Exception(ex);
    }
  }

  protected override bool Insert() {
    _areaSelector = new Utils.ByUserWithRangeAreaSelect(
         _txts.get("IDS_AreaSelector_Prompt1"),
         _txts.get("IDS_AreaSelector_Prompt2"),
         ref log.Log,
         UnifiedDataRange()
    );

    _areaSelector.Select();
    return base.Insert();
  }

  BBox? UnifiedDataRange() {
    var r = DataRange();
    if (Inverted) return r;

    var inverted = new BBox();

    inverted.Add(new Library.Point(r.Min.Y, r.Min.X, 0));
    inverted.Add(new Library.Point(r.Max.Y, r.Max.X, 0));
    return inverted;
  }

  protected override void Dispose(bool disposing) {
    if (disposing && (components != null)) {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  #region Windows Form Designer generated code

  private void InitializeComponent() {
        components = new System.ComponentModel.Container();
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(800, 450);
        this.Text = "ZWWMS_Import_Form";
    }

  #endregion
}
