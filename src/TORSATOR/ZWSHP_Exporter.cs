/*
 * Exports selected drawing entities to a shapefile. The constructor keeps only points, block
 * references, polylines, lines, arcs, circles and hatches, grouped in that order. Run calls
 * initialize, which picks a point, polygon or line shapefile from what is selected, then evaluate,
 * which copies each entity's geometry and attributes into the shapefile and saves it with its
 * projection. Exceptions from any step reach Run and become ErrorStatus.Default.
 */
using DotSpatial.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using TORSATOR.SHP.model;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using GIS;
using Library;
using TORSATOR.SHP;
using Point = System.Drawing.Point;
using Point3d = ZwSoft.ZwCAD.Geometry.Point3d;
using Polyline = ZwSoft.ZwCAD.DatabaseServices.Polyline;
using System.Windows.Forms;

namespace TORSATOR
{
    /// <summary>
    /// CAD to SHP 
    /// </summary>
    public class ZWSHP_Exporter
    {
        
        /// <summary>
        /// Holds the selection after type filtering; initialize requires it to be non-empty.
        /// </summary>
        public ObjectIdCollection Selected;
        public Shapefile _shapefile;

        public Transaction _tr;
        DataTable _data;
        public Gis_Export_options Options;

        /// <summary>
        /// The transaction is stored before Filter runs, because filtering opens each entity
        /// through it.
        /// </summary>
        public ZWSHP_Exporter(ObjectIdCollection selected, Gis_Export_options options, Transaction tr)
        {
            Options = options;
            _tr = tr;
            Filter(selected);
        }

        private void Filter(ObjectIdCollection selected)
        {
            Selected = new ObjectIdCollection();
            var entities = new ZWLibrary.Entities(selected);
            var points = entities.Filter(typeof(DBPoint), _tr);
            if (points.Count > 0) Selected = points;
            var blocks = entities.Filter(typeof(BlockReference), _tr);
            if (blocks.Count > 0) Selected.Add(blocks);
            var polylines = entities.Filter(typeof(Polyline), _tr);
            if (polylines.Count > 0) Selected.Add(polylines);
            var lines = entities.Filter(typeof(Line), _tr);
            if (lines.Count > 0) Selected.Add(lines);
            var arcs = entities.Filter(typeof(Arc), _tr);
            if (arcs.Count > 0) Selected.Add(arcs);
            var circles = entities.Filter(typeof(Circle), _tr);
            if (circles.Count > 0) Selected.Add(circles);
            var hatches = entities.Filter(typeof(Hatch), _tr);
            Selected.Add(hatches);
        }
        public virtual ErrorStatus initialize()
        {
            // A missing or empty selection ends the export before any shapefile is created.
            if (Selected == null) return ErrorStatus.Unimplemented;
            if (Selected.Count == 0) return ErrorStatus.Unimplemented;
            initFile();
            // No shapefile means initFile found no geometry kind that covers every selected
            // entity.
            if (_shapefile == null) return ErrorStatus.NoFileName;
            return ErrorStatus.OK;
        }
      
        public ErrorStatus Run()
        {
            try
            {
                var result = initialize();
                if (result == ErrorStatus.OK) result = evaluate();
                return result;
            }
            catch (System.Exception)
            {
                return ErrorStatus.Default;
            }
        }
        public virtual ErrorStatus evaluate()
        {
            PrepareData();
            Save();
            return ErrorStatus.OK;
        }

        void initFile()
        {
            // The checks run in the order points, polygons, lines, so the first kind that covers
            // every entity wins. If none does, _shapefile stays null.
            if (onlyPointsSelected()) _shapefile = new PointShapefile();
            else if (onlyPolygonsSelected()) _shapefile = new PolygonShapefile();
            else if (onlyPolylinesSelected()) _shapefile = new LineShapefile();
        }
        /// <summary>
        /// Iterates all the selected items to find out if only points are there
        /// </summary>
        /// <returns></returns>
        bool onlyPointsSelected()
        {
            // Points may be plain points or blocks wrapped as points; any other entity ends the
            // check.
            foreach (ObjectId id in Selected)
            {
                var sh = ShpEntityFactory.Create(id, _tr);
                if (sh is SHP.model.ShpPoint) continue;
                if (sh is ShpPointAsBlock) continue;
                return false;
            }
            return true;
        }
        bool onlyPolygonsSelected()
        {
            try
            {
                foreach (ObjectId id in Selected)
                {
                    var sh = ShpEntityFactory.Create(id, _tr);
                    // Polygons, hatches, circles and area blocks all count as areas.
                    if (sh is SHP.model.ShpPolygon) continue;
                    if (sh is ShpHatch) continue; 
                    if (sh is ShpCircle) continue;
                    if (sh is ShpAreaAsBlock)continue ;
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                ZWPrinter.Print(ex);
                return true;
            }
        }
        bool onlyPolylinesSelected()
        {
            try
            {
                foreach (ObjectId id in Selected)
                {
                    // Unlike the other checks, this one tests the drawing entity types directly
                    // rather than their shapefile wrappers.
                    var entity = _tr.GetObject(id, OpenMode.ForRead) as Entity;
                    if (entity is Polyline) continue;
                    if (entity is Line) continue;
                    if (entity is Arc) continue;
                    if (entity is Circle) continue;
                    if (entity is BlockReference) continue;
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                ZWPrinter.Print(ex);
                return true;
            }
        }
        internal virtual void Save()
        {
            try
            {
                // The attribute file takes the export path with a .dbf extension, e.g. roads.shp
                // gives roads.dbf. The shape file uses .shp whatever extension Path had.
                string altpath = Path.ChangeExtension(Options.Path, ".dbf");
                _shapefile.Attributes.Filename = altpath;
                _shapefile.AttributesPopulated = true;

                // The current projection is assigned first, so Reproject has a source when a
                // target projection is given.
                _shapefile.Projection = Options.CurentProjection;
                if (Options.TargetProjection != null) _shapefile.Reproject(Options.TargetProjection);
                // SaveAs is called with overwrite set, so existing files are replaced.
                _shapefile.SaveAs(Path.ChangeExtension(Options.Path, ".shp"), true);
            }
            catch (System.Exception ex)
            {
                ZWPrinter.Print(ex);
                throw;
            }
        }



        private void PrepareData()
        {
            try
            {
                // Columns are added straight to the shapefile's own table, so each new feature's
                // row carries them.
                _data = _shapefile.DataTable;
                Document doc = Core.Application.DocumentManager.MdiActiveDocument;
                Editor ed = doc.Editor;

                foreach (ObjectId id in Selected)
                {
                    ShpEntity sh = ShpEntityFactory.Create(id, _tr);
                    Dictionary<string, object> data = sh.Data;
                    // Entities with no attribute data get no feature at all.
                    if (data == null){}
                    else
                    {
                        foreach (var pair in data)
                        {
                            var f = new DotSpatial.Data.Field(pair.Key);
                            // A column is added the first time its key appears, typed from that
                            // entity's value. For example, LEN first seen as 12.5 becomes a double
                            // column, and earlier rows hold no value for it.
                            if (!_data.Columns.Contains(pair.Key))
                            {
                                DataColumn dc = new DataColumn(f.ToString(), pair.Value.GetType());
                                _data.Columns.Add(dc);
                            }
                        }
                        // The feature is added only after its columns exist, so its row can take
                        // every key.
                        IFeature fe  = _shapefile.AddFeature(sh.feature);
                        fe.DataRow.BeginEdit();
                        foreach (var pair in data)
                        {
                            // Values are assigned as their ToString text.
                            fe.DataRow[pair.Key] = pair.Value.ToString();
                        }
                        fe.DataRow.EndEdit();
                    }
                }
            }
            catch (System.Exception ex)
            {
                ZWPrinter.Print(ex);
                throw;
            }
        }
    }

     /// <summary>
    /// Export to shp with all defaults.
    /// To use in test cases/development
    /// </summary>
    class ZWSHP_Exporter_test : ZWSHP_Exporter
        {
        /// <summary>
        /// Passes a null selection because initialize below fills Selected itself. It also
        /// overwrites the path on the options object passed in.
        /// </summary>
        public  ZWSHP_Exporter_test(Gis_Export_options opts ,  Transaction tr) :base(null,opts,tr)
        {
            Options.Path = @"c:\Szansa\TorsaTor\exporttest.shp";
        }

        /// <summary>
        /// Selects fixed handles from the active drawing, then runs the base checks and file
        /// choice. It returns their status when that status is not OK.
        /// </summary>
        public override ErrorStatus initialize()
            {
                string[] handles = new[] { "938B", "938A" };
                Document doc = Core.Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;
                try
                {
                    Selected = new ObjectIdCollection();
                    foreach (var h in handles)
                    {
                        Selected.Add(new ZWObjectId(h, _tr).Id);
                    }
                    var result = base.initialize();
                    if (result != ErrorStatus.OK) return result;
                    
                }
                catch (System.Exception ex)
                {
                    ZWPrinter.Print(ex);
                }
                return ErrorStatus.OK;
            }
        }
}
