/*
 * Turns a hatch's outer boundary into a point sequence and then into a geometry. Only the first
 * loop is read, and only when its type includes Outermost or External or equals Default. Its
 * polyline vertices and each curve's start and end points are collected with duplicates skipped.
 * The ring is closed by repeating the first point when the ends differ by more than 1E-06.
 */
using GeoAPI.Geometries;
using System.Collections;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.Model.Geometry.services
{
    internal class HatchGeomeryReader : IZWGeometryReader
    {
        private Hatch hatch;

        public HatchGeomeryReader(Hatch hatch)
        {
            this.hatch = hatch;
        }

        public IGeometry Geometry()
        {
            return Points3D().asGeometry();
        }

        public IZWGeometry Points3D()
        {
            Points3d result = new Points3d();
            if (hatch.NumberOfLoops > 0) {
                HatchLoop frame = hatch.GetLoopAt(0);
                // Example: a loop typed External | Polyline passes the mask test, while a loop
                // typed only Polyline has neither bit set and is not Default, so it is skipped.
                if ((frame.LoopType & (HatchLoopTypes.Outermost | HatchLoopTypes.External)) != 0 || frame.LoopType == HatchLoopTypes.Default) {
                    if (frame.IsPolyline)
                        foreach (BulgeVertex vertex in frame.Polyline)
                            AddIfNotAlreadyAdded(ref result, vertex.Vertex);
                    // Curve endpoints are read in addition to any polyline vertices. Points that
                    // appear in both sources are kept once.
                    Curve2dCollection contour = frame.Curves;
                    IEnumerator enumerator = contour.GetEnumerator();
                    while (enumerator.MoveNext()) {
                        Curve2d curve = enumerator.Current as Curve2d;
                        if (curve != null) {
                            AddIfNotAlreadyAdded(ref result, curve.StartPoint);
                            AddIfNotAlreadyAdded(ref result, curve.EndPoint);
                        }
                    }
                }
            }
            if (result.First.DistanceTo(result.Last) > 1E-06)
                result.Add(result.First);
            return result;
        }

        private void AddIfNotAlreadyAdded(ref Points3d points, ZwSoft.ZwCAD.Geometry.Point2d px)
        {
            // A point already present keeps its first position in the order, so the sequence
            // follows first appearance.
            if (!points.Containst(px))
                points.Add(px);
        }
    }
}
