/*
 * Geometry that a matrix can transform and that converts to a GeoAPI IGeometry.
 */
using GeoAPI.Geometries;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.Model.Geometry
{
    interface IZWGeometry
    {
        IZWGeometry TransformBy(Matrix3d matrix);
        IGeometry asGeometry();
    }
}
