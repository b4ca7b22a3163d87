/*
 * Converts the given ids between two projections supplied as integer EPSG codes, which DotSpatial
 * turns into ProjectionInfo objects.
 */
using DotSpatial.Projections;
using GIS.CRC;
using NetTopologySuite.Geometries;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR
{
	public class TestCRCConverter : FixedValuesObjectsCRCConverter
	{
		public TestCRCConverter(ObjectIdCollection items, int sourceCode, int targetCode) : base(items, ProjectionInfo.FromEpsgCode(sourceCode), ProjectionInfo.FromEpsgCode(targetCode))
		{
		}
	}
}
