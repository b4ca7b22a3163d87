// Stand-in for DotSpatial.Projections.Reproject: point arrays transformed by ProjNET.
using System;
using System.Collections.Generic;
using ProjNet.CoordinateSystems.Transformations;

namespace DotSpatial.Projections
{
    public static class Reproject
    {
        static readonly Dictionary<(ProjectionInfo, ProjectionInfo), MathTransform> Transforms = new Dictionary<(ProjectionInfo, ProjectionInfo), MathTransform>();

        // xy: interleaved x,y (geographic: longitude, latitude in degrees); z is left as it is.
        public static void ReprojectPoints(double[] xy, double[] z, ProjectionInfo source, ProjectionInfo dest, int startIndex, int numPoints)
        {
            var transform = Transform(source, dest);
            for (int i = startIndex; i < startIndex + numPoints; i++)
                transform.Transform(ref xy[2 * i], ref xy[2 * i + 1]);   // not the ValueTuple overload: the test host's netstandard.dll maps ValueTuple elsewhere (MissingMethodException)
        }

        static MathTransform Transform(ProjectionInfo source, ProjectionInfo dest)
        {
            lock (Transforms)
            {
                if (Transforms.TryGetValue((source, dest), out var t)) return t;
                foreach (var p in new[] { source, dest })
                    if (p.CoordinateSystem == null) throw new NotSupportedException("Cannot reproject: " + p.Name);
                t = new CoordinateTransformationFactory().CreateFromCoordinateSystems(source.CoordinateSystem, dest.CoordinateSystem).MathTransform;
                Transforms[(source, dest)] = t;
                return t;
            }
        }
    }
}
