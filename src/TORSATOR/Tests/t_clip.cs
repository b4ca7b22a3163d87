/*
 * Test case that builds a block holding a raster image, inserts a reference to it in the current
 * space, then clips that reference with a polygonal spatial filter. The filter is stored in the
 * reference's extension dictionary, under ACAD_FILTER and then SPATIAL. Any earlier filter there
 * is removed and erased first. Evaluate commits the transaction opened in Initialize.
 */
using ZWLibrary;
using ZWTests;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.DatabaseServices.Filters;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.Tests
{
	internal class t_clip : T_TestCase
	{
		public override ZwSoft.ZwCAD.Runtime.ErrorStatus Initialize()
		{
			startTransaction();

			def = ZWLibrary.BlockFactory.CreatePseudoAnonymous("", tr);
			ZWLibrary.Raster r = new ZWLibrary.Raster(path);
			r.Insert(Point2d.Origin, new Vector2d(1000, 1000), tr, def);

			reference = new BlockReference(Point3d.Origin, def.Id);
			ZwSoft.ZwCAD.DatabaseServices.Database curDb = HostApplicationServices.WorkingDatabase;
			BlockTableRecord curSpace = tr.GetObject(curDb.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
			curSpace.AppendEntity(reference);
			tr.AddNewlyCreatedDBObject(reference, createIt: true);
			return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
		}

		private string path
		{
			get => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\BDOT 10k\Symbols\0010_705.tif";
		}

		private BlockTableRecord def;
		private BlockReference reference;

		private const string FILTER_DICT_NAME = "ACAD_FILTER";
		private const string SPATIAL_DICT_NAME = "SPATIAL";

		public override void Evaluate()
		{
			BlockReference refe = (BlockReference)tr.GetObject(reference.ObjectId, OpenMode.ForRead);
			// A reference without an extension dictionary is upgraded to write so that one can be
			// created.
			if (refe.ExtensionDictionary.IsNull)
			{
				refe.UpgradeOpen();
				refe.CreateExtensionDictionary();
			}
			DBDictionary extDict = (DBDictionary)tr.GetObject(refe.ExtensionDictionary, OpenMode.ForWrite);
			DBDictionary filterDict;

			if (!extDict.Contains(FILTER_DICT_NAME))
			{
				filterDict = new DBDictionary();
				extDict.SetAt(FILTER_DICT_NAME, filterDict);
				tr.AddNewlyCreatedDBObject(filterDict, createIt: true);
			}
			else filterDict = (DBDictionary)tr.GetObject(extDict.GetAt(FILTER_DICT_NAME), OpenMode.ForWrite);

			// An existing SPATIAL entry is removed from the dictionary and its object erased, so
			// that only the new filter remains.
			if (filterDict.Contains(SPATIAL_DICT_NAME))
			{
				var typeId = filterDict.GetAt(SPATIAL_DICT_NAME);
				filterDict.Remove(SPATIAL_DICT_NAME);
				var spatFilter = tr.GetObject(typeId, OpenMode.ForWrite);
				spatFilter.Erase();
			}
			var polyPoints = new List<Point3d> {
				new Point3d(   30, 20, 0),
				new Point3d(  130, 35, 0),
				new Point3d(  135, 150, 0),
				new Point3d(   20, 125, 0),
			};
			// The boundary points are world coordinates and are mapped into the block's
			// coordinates.
			Point2dCollection poly = GetPolygonBoundary(polyPoints, refe.BlockTransform);
			// Clip normal is Z with elevation 0, the front clip at positive infinity and the back
			// clip at negative infinity, and the filter is enabled.
			var spatFilterDef = new SpatialFilterDefinition(poly, Vector3d.ZAxis, 0.0, double.PositiveInfinity, double.NegativeInfinity, true);

			var spatFil = new SpatialFilter();
			spatFil.Definition = spatFilterDef;
			filterDict.SetAt(SPATIAL_DICT_NAME, spatFil);
			tr.AddNewlyCreatedDBObject(spatFil, createIt: true);
			tr.Commit();
		}

		private static Point2dCollection GetPolygonBoundary(IEnumerable<Point3d> points, Matrix3d blkTransform)
		{
			// Each point goes through the inverse block transform and loses Z; for this test's
			// origin-placed reference the points pass through unchanged.
			IEnumerable<Point2d> pts2d = points.Select(pt => pt.TransformBy(blkTransform.Inverse())).Select(pt => new Point2d(pt.X, pt.Y));
			return new Point2dCollection(pts2d.ToArray());
		}
	}
}
