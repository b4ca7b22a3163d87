// Stand-in for GeoAPI (the NetTopologySuite 1.x interface package, not served by NuGet for net48 here):
// its names are aliases onto NetTopologySuite 2.6.0, which holds the same types.
global using IGeometry = NetTopologySuite.Geometries.Geometry;
global using IPoint = NetTopologySuite.Geometries.Point;
global using ILineString = NetTopologySuite.Geometries.LineString;
global using Coordinate = NetTopologySuite.Geometries.Coordinate;
global using CoordinateZ = NetTopologySuite.Geometries.CoordinateZ;

namespace GeoAPI.Geometries { internal static class GeoApiNamespacePlaceholder { } }
namespace GeoAPI.Operation { internal static class GeoApiOperationNamespacePlaceholder { } }
