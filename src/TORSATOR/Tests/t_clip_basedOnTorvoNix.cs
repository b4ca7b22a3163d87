/*
 * Exercises a spatial clip on a block reference. Initialize builds a block holding a raster,
 * inserts a reference to it in the current space and commits. Evaluate then reopens that reference
 * under a document lock and attaches an inverted spatial filter cut by a fixed triangle, stored in
 * the reference's extension dictionary under ACAD_FILTER and its SPATIAL entry. Both steps use the
 * transaction that startTransaction puts in tr, and Initialize must run first because Evaluate
 * relies on reference already having an ObjectId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices.Filters;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.Tests
{
	class t_clip_basedOnTorvoNix : T_TestCase
    {

        string rasterPath = @"f:\Projects\ZW_OSM\ZW_OSM\bin\Debug\OSM_Maps\12\2263_1391.png";
        string path => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\BDOT 10k\Symbols" + @"\0010_705.tif";

        BlockTableRecord def;
        BlockReference reference;
        const string FILTER_DICT_NAME = "ACAD_FILTER";
        const string SPATIAL_DICT_NAME = "SPATIAL";
        /// <summary>
        /// One filter instance is created with the test object and filled in by Clip before
        /// createFilter stores it.
        /// </summary>
        SpatialFilter spatialFilter = new SpatialFilter();
        DBDictionary extDict = null;

        public override ErrorStatus Initialize()
        {
            startTransaction();

            def = BlockFactory.CreatePseudoAnonymous("", tr);
            var raster = new Raster(rasterPath);
            raster.Insert(Point2d.Origin, new Vector2d(1000, 1000), tr, def);

            reference = new BlockReference(Point3d.Origin, def.Id);
            var db = HostApplicationServices.WorkingDatabase;
            BlockTableRecord ms = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
            ms.AppendEntity(reference);
            tr.AddNewlyCreatedDBObject(reference, true);
            tr.Commit();
            return ErrorStatus.OK;
        }
        public override void Evaluate()
        {
            try
            {
                var doc = Application.DocumentManager.MdiActiveDocument;
                using (doc.LockDocument())
                {
                    Database db = doc.Database;
                    var ed = doc.Editor;

                    startTransaction();
                    // Reopening for write is needed because Clip may create the extension
                    // dictionary on the reference.
                    reference = tr.GetObject(reference.ObjectId, OpenMode.ForWrite) as BlockReference;
                    Clip(reference,Boundary,true);
                    tr.Commit();
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }        
        private void Clip(BlockReference reference, Point2dCollection boundary, bool invert)
        {
            if (reference.ExtensionDictionary == ObjectId.Null)
                reference.CreateExtensionDictionary();
            try
            {
                var doc = Application.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;
                var ed = doc.Editor;
                Point3d pnt = Point3d.Origin;

                // The boundary is given in the reference's outer coordinates, so it is mapped into
                // block space through the inverse block transform before it becomes the filter
                // definition.
                Point2dCollection coords = transformToClippingBoundary(boundary, reference.BlockTransform);
                // Normal along Z, elevation 0, and infinite front and back clip distances, so only
                // the XY outline limits what is shown; the last argument enables the filter.
                spatialFilter.Definition = new SpatialFilterDefinition(coords, Vector3d.ZAxis, 0.0, double.PositiveInfinity, double.NegativeInfinity, true);
                extDict = tr.GetObject(reference.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;
                createFilter(invert);
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Four points whose last repeats the first, closing the triangle (150,150), (250,50),
        /// (350,250).
        /// </summary>
        Point2dCollection Boundary
        {
            get
            {
                Point2dCollection pnts = new Point2dCollection();
                pnts.Add(new Point2d(150, 150));
                pnts.Add(new Point2d(250, 50));
                pnts.Add(new Point2d(350, 250));
                pnts.Add(new Point2d(150, 150));
                return pnts;
            }
        }
        private Point2dCollection transformToClippingBoundary(Point2dCollection coords, Matrix3d matrix)
        {
            // Example: the reference is inserted at the origin with default scale and rotation, so
            // its transform and inverse are identity and (250,50) stays (250,50).
            Matrix3d inverse = matrix.Inverse();
            Point2dCollection ret = new Point2dCollection(coords.Count);
            Point2dCollectionEnumerator enumerator = coords.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Point2d curPoint = enumerator.Current;
                Point3d point = new Point3d(curPoint.X, curPoint.Y, 0);
                point = point.TransformBy(inverse);
                ret.Add(new Point2d(point.X, point.Y));
            }
            return ret;
        }
        private void createFilter(bool invert)
        {
            spatialFilter.Inverted = invert;
            // Any existing SPATIAL entry is removed first so the key holds only this filter.
            if (extDict.Contains(FILTER_DICT_NAME))
            {
                DBDictionary filterDict = (DBDictionary)tr.GetObject(extDict.GetAt(FILTER_DICT_NAME), OpenMode.ForWrite);
                if (filterDict.Contains(SPATIAL_DICT_NAME))
                {
                    filterDict.Remove(SPATIAL_DICT_NAME);
                }
                filterDict.SetAt(SPATIAL_DICT_NAME, spatialFilter);
            }
            else
            {
                DBDictionary filterDict = new DBDictionary();
                // A new filter dictionary is added to the extension dictionary first and then
                // registered with the transaction, so it has an owner when committed.
                extDict.SetAt(FILTER_DICT_NAME, filterDict);
                tr.AddNewlyCreatedDBObject(filterDict, true);
                filterDict.SetAt(SPATIAL_DICT_NAME, spatialFilter);
            }
            // The filter is registered with the transaction only after it has been placed in a
            // dictionary in either branch.
            tr.AddNewlyCreatedDBObject(spatialFilter, true);
        }

    }
}
