/*
 * Reader giving geometry both as IZWGeometry points and as a GeoAPI IGeometry.
 */
using GeoAPI.Geometries;
using TORSATOR.Model.Geometry;

namespace TORSATOR.Model.Geometry.services
{
    interface IZWGeometryReader
    {
        IZWGeometry Points3D();
        IGeometry Geometry();
    }
}
