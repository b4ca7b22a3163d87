/*
 * Draws a GML Polygon as closed polylines: one for the exterior ring and one more for each
 * interior ring, each added as its own entity. Each ring is rebuilt as a stand-alone polygon and
 * drawn with the same optional axis swap as the other drawers.
 */
namespace TORSATOR
{
    using System.Xml;
    using System.Linq;
    using System;
    using ZwSoft.ZwCAD.DatabaseServices;
    using ZwSoft.ZwCAD.Geometry;
    using NetTopologySuite.Geometries;
    using GeoAPI.Geometries;
    using static ZWLibrary.ZWPrinter;

    class GML_Polygon : GML_Drawer
    {

        internal GML_Polygon( XmlNode node, bool inverted, Transaction tr ) : base( node, inverted, tr ) { }
        internal static string xPath { get { return "descendant::gml:Polygon"; } }

        protected override string XPath()
        {
            return xPath;
        }
        protected override void Draw( XmlNode gmlPolygon )
        {
            // A null or non-polygon result fails only inside the try below, where the error is
            // printed.
            Polygon polygon = Geometry( gmlPolygon ) as Polygon;
            try
            {
                var exterior_coords = polygon.ExteriorRing.Coordinates.ToList();
                Polygon geompolygon = new Polygon( new LinearRing( exterior_coords.ToArray() ) );
                Draw( geompolygon );
                // Interior rings are drawn after the exterior ring, so a failure on one ring
                // leaves the rings before it drawn.
                foreach( var interior_ring in polygon.InteriorRings )
                {
                    var interior_coords = interior_ring.Coordinates.ToList();
                    Polygon geompolygon_2 = new Polygon( new LinearRing( interior_coords.ToArray() ) );
                    Draw( geompolygon_2 );
                }
            }
            catch( Exception e )
            {
                Print( e.Message );
            }
            return;
        }
        private void Draw(Polygon geompolygon)
        {
            var polyline = new Polyline();
            // Ring coordinates end with a copy of the first point, which is also added as a
            // vertex; setting Closed then adds the segment back to the start.
            Array.ForEach( geompolygon.Coordinates, n =>
            {
                var x = _drawInverted ? n.Y : n.X;
                var y = _drawInverted ? n.X : n.Y;
                polyline.AddVertexAt( polyline.NumberOfVertices, new Point2d( x, y ), 0, 0, 0 );
            } );
            polyline.Closed = true;
            _entity = polyline;
            Add();
        }
    }
}
