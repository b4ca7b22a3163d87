/*
 * Builds a WFS area from two drawing points and a projection, keeping X, Y and Z.
 */
using DotSpatial.Projections;
using NetTopologySuite.Geometries;
using ZwSoft.ZwCAD.Geometry;
using WFS;
namespace TORSATOR.WFS
{
	internal class WFS_Area_Factory
	{
		public static WFS_Area Create(Point3d p1, Point3d p2, ProjectionInfo crs)
		{
			return new WFS_Area(new Point(p1.X, p1.Y, p1.Z), new Point(p2.X, p2.Y, p2.Z), crs);
		}
		public static WFS_Area Create(Point2d p1, Point2d p2, ProjectionInfo crs)
		{
			// The 2D overload sets Z to 0 on both corners.
			return new WFS_Area(new Point(p1.X, p1.Y, 0), new Point(p2.X, p2.Y, 0), crs);
		}
	}
}
