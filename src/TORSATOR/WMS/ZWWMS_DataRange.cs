/*
 * Downloads WMS maps and places them in the active ZWCAD drawing. ZWWMS_Importer runs the base
 * download in Evaluate, then validates the map and inserts its raster over the request range in a
 * transaction. It also attaches a hyperlink and marker xdata and sets Result. ZWWMS_ImporterInArea
 * needs Initialize first, to let the user pick a boundary curve; without it Evaluate does nothing,
 * and after insertion it clips the image to that curve, while Select turns the curve's extents
 * into a box. The test classes build request parameters by hand or from configuration files and
 * run an importer, two of them as drawing commands.
 */
namespace TORSATOR.WMS;

using System;
using System.Collections.Generic;

using global::WMS;
using global::WMS.Utils;
using GIS.Model;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;

using ArgumentException = System.ArgumentException;

using Entity = ZwSoft.ZwCAD.DatabaseServices.Entity;
using Polyline = ZwSoft.ZwCAD.DatabaseServices.Polyline;

/// <summary>
/// Builds request parameters with the server, layer, projection and range written in, then runs a
/// full download and insert; these methods are not registered as commands.
/// </summary>
public class Test_ZWWMS_Import {
  public static void WMS_Test() {
    var wmsparams = new WMS_SelectedParams();
    var capabilities = new WMSCapabilities();
    capabilities.Server = new WMSServer("http://rudaslaska.geoportal2.pl/map/geoportal/wms.php");
    capabilities.Version = new WMS_Ver1_3_0();
    wmsparams.Capabilities = capabilities;
    wmsparams.Image = new WMSPng(4096, 4096);
    wmsparams.Layers = new GIS.Model.GisLayers(new GIS.Model.GisLayer("dzialki", ""));
    wmsparams.CRS = new WMSEPSG_fixed(capabilities.Version, DotSpatial.Projections.ProjectionInfo.FromEpsgCode(2177));
    // Arguments are min X, min Y, max X, max Y, so this range is 803.8341 wide (6561465.5126 -
    // 6560661.6785) and 534.242 high.
    wmsparams.Range = new Library.BBox(6560661.6785, 5568968.3259, 6561465.5126, 5569502.5679);
    wmsparams.Styles = new global::WMS.WMSStyles();

    string localization = "c:\\Brametix\\NORTAVEL\\2024\\Maps";
    // Image sizes handed to the importer, in descending order.
    var sizes = new List<int> { 4096,2048,1024 };
    var importer = new ZWWMS_Importer(wmsparams, localization, sizes, new GIS.Utils.TestDebug_GisImport_Log("WMS_Test_Ruda"));

    importer.Evaluate();
  }
  public static void WMS_Test_Zawoja() {
    var wmsparams = new WMS_SelectedParams();
    var capabilities = new WMSCapabilities();
    capabilities.Server = new WMSServer("https://integracja01.gugik.gov.pl/cgi-bin/KrajowaIntegracjaEwidencjiGruntow");
    capabilities.Version = new WMS_Ver1_3_0();
    wmsparams.Capabilities = capabilities;
    wmsparams.Image = new WMSPng();
    wmsparams.Layers = new GIS.Model.GisLayers(new GIS.Model.GisLayer("dzialki", ""));
    wmsparams.CRS = new WMSEPSG_fixed(capabilities.Version, DotSpatial.Projections.ProjectionInfo.FromEpsgCode(2180));
    wmsparams.Range = new Library.BBox(540040.5349, 199043.9096, 540538.4084, 199479.5489);
    wmsparams.Styles = new global::WMS.WMSStyles();

    string localization = "c:\\Brametix\\NORTAVEL\\2024\\Maps";
    var sizes = new List<int> { 2048 };
    var importer = new ZWWMS_Importer(wmsparams, localization, sizes, new GIS.Utils.TestDebug_GisImport_Log("WMS_Test_Ruda"));

    importer.Evaluate();
  }
}

/// <summary>
/// Command-registered tests that read server settings from configuration files; both share one
/// static log that writes through the command logger.
/// </summary>
class WMS_Test_BDOT10k {
  private static GIS.Utils.GisImport_Log log = new GIS.Utils.GisImport_Log(new ZWLibrary.Logger_Command(), "");

  [ZwSoft.ZwCAD.Runtime.CommandMethod("WMS_Test_BDOT10k")]
  public static void WMS_Test() {
    var gisServers = servers();
  
    // The as cast gives null when the configuration for this address is not a WMSCapabilities.
    var config= gisServers.GetConfig(address());

    var capabilities = config as WMSCapabilities;

    var rangeReader = new WMS_RangeReader(log);
    // Asks the range reader for the service's data range in EPSG 2180, based on the capabilities
    // just read.
    var range = rangeReader.Range(capabilities, DotSpatial.Projections.ProjectionInfo.FromEpsgCode(2180));
  }

  [ZwSoft.ZwCAD.Runtime.CommandMethod("Test_WMS_BDOT10k")]
  public static void Test_WMS_BDOT10k() {
    var wmsparams = new WMS_SelectedParams();

    var gisServers= servers();
    var config= gisServers.GetConfig(address());

    var capabilities = config as WMSCapabilities;
    // The server is set again from the same address on the capabilities taken from configuration.
    capabilities.Server = new WMSServer(address());
    wmsparams.Capabilities = capabilities;
    wmsparams.Image = new WMSPng(4096, 4096);
    var layers = new GIS.Model.GisLayers();
    // Both layers are requested together in one image.
    layers.Add(new GIS.Model.GisLayer("BudMJ", ""));
    layers.Add(new GIS.Model.GisLayer("BudMW", ""));
    wmsparams.Layers = layers;


    wmsparams.CRS = new WMSEPSG_fixed(capabilities.Version, DotSpatial.Projections.ProjectionInfo.FromEpsgCode(2180));
    wmsparams.Range = new Library.BBox(222806.439, 541964.4154, 223138.428, 542250.258);
    wmsparams.Styles = new global::WMS.WMSStyles();

    string localization = "c:\\Brametix\\NORTAVEL\\2024\\Maps";
    var sizes = new List<int> { 4096,2048,1024 };
    var importer = new ZWWMS_Importer(wmsparams, localization, sizes, new GIS.Utils.TestDebug_GisImport_Log("WMS_Test_Ruda"));

    importer.Evaluate();
  }



  private static string address() {
    return "https://mapy.geoportal.gov.pl/wss/service/pub/guest/kompozycja_BDOT10k_WMS/MapServer/WMSServer";
  }


  private static GIS.GisServers servers() {
    // The server list is built from a servers file, a configurations file and the configuration
    // folder, all under AppPath, and the shared log is attached.
    GIS.GisServers result = new WMSServers(AppPath() + @"Configuration\WMSServers.cfg",
                                           AppPath() + @"Configuration\Configurations.cfg",
                                           AppPath() + @"Configuration\");
    result.Log = log;
    return result;
  }
  private static string AppPath() {
    return "f:\\Projects\\NortaVel\\NortaVel\\bin\\Debug\\";
  }
}

/// <summary>
/// After the base download it places the map raster in the drawing. _img keeps the inserted image
/// so derived classes can clip it.
/// </summary>
public class ZWWMS_Importer : WMS_Importer {
  protected RasterImage? _img;

  public ZWWMS_Importer(WMS_SelectedParams wmsparams, string mapsLocalization, List<int> sizes, GIS.Utils.GisImport_Log log)
    : base(wmsparams, mapsLocalization, sizes, log) {
  }

  /// <summary>
  /// Constructor without request parameters; the caller sets Range, Request and the map before
  /// Evaluate, as ZWWMS_Import_Form does.
  /// </summary>
  public ZWWMS_Importer(List<int> sizes, GIS.Utils.GisImport_Log log)
    : base(sizes, log) {
  }

  /// <summary>
  /// Empty hook; ZWWMS_ImporterInArea overrides it to ask for a boundary.
  /// </summary>
  virtual public void Initialize() {
  }

  public override void Evaluate() {
    base.Evaluate();
    // Runs after the base step whatever it reported; insert checks the map itself with the
    // validator.
    insert();
  }

  private void insert() {
    var map_validator = new WMS_Map_Validator(map, ref _log);
    // An invalid map stops here with Status.Failed, and nothing is added to the drawing.
    if (!map_validator.IsValid()) {
      _log.NoMapToInsert();
      Result = Status.Failed;
      return;
    }

    string path = map.RasterPath;
    var raster = new ZWLibrary.Raster(path);
    bool inserted = true;

    var currentDatabase = Application.DocumentManager.MdiActiveDocument.Database;
    using (var tr = currentDatabase.TransactionManager.StartTransaction()) {
      try {
        // The raster's lower-left corner goes to Range.Min and it is stretched to the range's
        // width and height. For example, a range from (100, 200) to (400, 350) gives corner (100,
        // 200) and size 300 by 150.
        var size = new Vector2d(Range.Width, Range.Height);
        _img = raster.Insert(new Point2d(Range.Min.X, Range.Min.Y), size, tr);
        _log.MapInserted(Range);

        // The hyperlink carries the request URI as its name and the local raster path as its
        // sub-location.
        var hyperlink = new HyperLink();
        hyperlink.Name = Request.URI().ToString();
        hyperlink.SubLocation = path;
        raster.Image.Hyperlinks.Add(hyperlink);

        // The same request marker is written under one tag on both the image entity and its image
        // definition.
        ZWLibrary.XData.Save(_img.ObjectId, ZWMS.ZWMS_Map_Marker.CreateMarker(Request.ToString()), ZWMS.ZWMS_Map_Marker.TAG);
        ZWLibrary.XData.Save(_img.ImageDefId, ZWMS.ZWMS_Map_Marker.CreateMarker(Request.ToString()), ZWMS.ZWMS_Map_Marker.TAG);
      }
      catch (SystemException ex) {
        _log.FailedToInsert(ex, path);
        Result = Status.FailedToInsert;
        inserted = false;
      }
      finally {
        // Commits on both paths, so anything written before a failure is kept.
        tr.Commit();
      }
    }
    // The screen is refreshed even after a failed insert.
    ZWLibrary.Regen.UpdateScreen();
    if (inserted) Result = Status.Inserted;
  }
}

/// <summary>
/// Importer limited to a user-picked curve. The curve id in selCurve is the state that Initialize
/// sets and that Evaluate, trimTheMap and Select read.
/// </summary>
public class ZWWMS_ImporterInArea : ZWWMS_Importer, Library.UserInput.IAreaSelector {
  private ObjectId selCurve;
  /// <summary>
  /// Box of the curve's extents set by Select; null until Select succeeds.
  /// </summary>
  private Library.BBox? _result;

  protected Library.ITextProvider _txts { get; } = new global::WMS.WMS_Text();

  public ZWWMS_ImporterInArea(WMS_SelectedParams wmsparams, string mapsLocalization, List<int> sizes, GIS.Utils.GisImport_Log log)
    : base(wmsparams, mapsLocalization, sizes, log) {
  }

  public ZWWMS_ImporterInArea(List<int> sizes, GIS.Utils.GisImport_Log log)
    : base(sizes, log) {
  }

  override public void Initialize() {
    // If the pick fails, selCurve keeps its old value, which is the null id in a new instance, so
    // Evaluate later returns without downloading.
    var ret = askForBoundary();
    if (ret != ErrorStatus.OK) {
      return;
    }
  }

  public override void Evaluate() {
    if (!IsInitialized()) return;

    base.Evaluate();

    trimTheMap();
  }

  private bool IsInitialized() {
    if (selCurve.IsNull) return false;

    return true;
  }

  private ErrorStatus trimTheMap() {
    // Clipping is skipped when no image was inserted.
    if (_img == null) return ErrorStatus.OK;

    if (_img.ObjectId.IsNull) return ErrorStatus.OK;

    var currentDatabase = Application.DocumentManager.MdiActiveDocument.Database;
    using (Transaction tr = currentDatabase.TransactionManager.StartTransaction()) {
      var image = tr.GetObject(_img.ObjectId, OpenMode.ForWrite) as RasterImage;

      var coords = trimCoords(image, tr);
      try {
        // Clip points must be in image pixel space, which trimCoords supplies. A clipping error is
        // logged and the transaction still commits.
        image.SetClipBoundary(ClipBoundaryType.Poly, coords);

        image.IsClipped = true;
      }
      catch(System.Exception ex) {
        _log.Exception(ex);
      }
      tr.Commit();
    }
    return ErrorStatus.OK;
  }

  /// <summary>
  /// Maps each curve vertex from model to pixel coordinates with the inverse of the image's
  /// pixel-to-model transform, then drops Z by converting onto a default Plane.
  /// </summary>
  Point2dCollection trimCoords(RasterImage mapa, Transaction tr) {
    var inv_mat = mapa.PixelToModelTransform.Inverse();

    var polyline = tr.GetObject(selCurve, OpenMode.ForRead) as Polyline;
    Point3dCollection curve = ZWLibrary.PolylineExtender.Coordinates3d(polyline);

    Point2dCollection coords = new Point2dCollection();
    var p = new Plane();
    foreach (Point3d t in curve) {
      var pixel = t.TransformBy(inv_mat).Convert2d(p);
      coords.Add(pixel);
    }
    return coords;
  }

  /// <summary>
  /// Runs a curve pick with localized prompts. A cancelled or invalid pick returns its status
  /// without touching selCurve; exceptions are logged and reported as ExceptionError.
  /// </summary>
  ErrorStatus askForBoundary() {
    try {
      var selector = new ZWLibrary.CurveSelector(_txts.get("IDS_Area_cmd_askForBoundary_promp"),
                                                     _txts.get("IDS_Area_cmd_askForBoundary_invalidSelection")
                                                    );
      var result = selector.Evaluate();
      if (result != ErrorStatus.OK) return result;

      selCurve = selector.Selected;
    }
    catch (SystemException ex) {
      _log.Exception(ex);
      return ErrorStatus.ExceptionError;
    }
    return ErrorStatus.OK;
  }
  /// <summary>
  /// Builds the box from the curve's geometric extents: a curve spanning x 10 to 50 and y 5 to 25
  /// gives BBox(10, 5, 50, 25). Without a curve, or when the object is not an Entity, _result is
  /// left unchanged.
  /// </summary>
  public void Select() {
    if (selCurve.IsNull) return;

    var currentDatabase = Application.DocumentManager.MdiActiveDocument.Database;
    Extents3d _extents;
    using (Transaction tr = currentDatabase.TransactionManager.StartTransaction()) {
      Entity curve = tr.GetObject(selCurve, OpenMode.ForRead) as Entity;
      if (curve == null) {
        tr.Dispose();
        return;
      }

      _extents = curve.GeomExtents;

      tr.Commit();
    }
    _result = new Library.BBox(_extents.MinPoint.X, _extents.MinPoint.Y, _extents.MaxPoint.X, _extents.MaxPoint.Y);
  }
  /// <summary>
  /// Null until Select has computed a box.
  /// </summary>
  public Library.BBox Selected() { return _result; }
}
