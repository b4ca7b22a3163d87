/*
 * Holds an ordered list of CAD points that can become a single NetTopologySuite polygon, with Z
 * kept, or be moved by a CAD matrix into a new list. Points can be appended from 2D or 3D input
 * and read or replaced by index.
 */
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace TORSATOR.Model.Geometry
{
    class Points3d : IZWGeometry
    {
        List<Point3d> points;

        public Points3d(List<Point3d> points)
        {
            // The list is stored by reference, so later changes made by the caller show up here,
            // and the reverse.
            this.points = points;
        }

        public Points3d()
        {
            points = new List<Point3d>();
        }

        public void Add(Point3d px)
        {
            points.Add(px);
        }
        public void Add(Point2d px)
        {
            Add(px.As3D());
        }

        public int Count => points.Count;
        public Point3d this[int index]
        {
            get => points[index];
            set => points[index] = value;
        }

        /// <summary>
        /// First and Last throw on an empty list.
        /// </summary>
        public Point3d First => points.First(); 

        public Point3d Last => points.Last();



        public IGeometry asGeometry()
        {

            List<Coordinate> coordinates = new List<Coordinate>();
            foreach (Point3d point in points)
            {
                coordinates.Add(new CoordinateZ(point.X, point.Y, point.Z));
            }
            LinearRing ring = new LinearRing(coordinates.ToArray());
            return new Polygon(ring);
        }

        public IZWGeometry TransformBy(Matrix3d matrix)
        {
            Points3d newPoints = new Points3d();
            foreach(Point3d point in points)
            {
                newPoints.Add(point.TransformBy(matrix));
            }

            return newPoints;
        }

        internal bool Containst(Point2d px)
        {
            foreach(Point3d point in points)
            {
                // Points match in the XY plane only, within 0.00001 drawing units, so a point that
                // differs only in Z counts as present.
                if (px.GetDistanceTo(point.As2D()) < 0.00001) return true;
            }
            return false;
        }
    }

}
