/*
 * Draws a GML Point as a DBPoint at z 0. It converts the node to a geometry first and swaps X and
 * Y when drawing inverted.
 */
namespace TORSATOR
{
    using NetTopologySuite.Geometries;
    using System.Xml;
    using ZwSoft.ZwCAD.DatabaseServices;
    using ZwSoft.ZwCAD.Geometry;


    class GML_Point : GML_Drawer
    {
        public GML_Point( XmlNode node, bool inverted, Transaction tr ) : base( node, inverted, tr ) { }

        internal static string xPath { get { return "descendant::gml:Point"; } }
        protected override string XPath()
        {
            return xPath;
        }
        protected override void Draw( XmlNode gmlPoint )
        {
            var geometry = Geometry( gmlPoint );
            Point pt = geometry as Point;
            Draw( pt );
        }

        private void Draw( Point pt )
        {

            // Inverted drawing puts the coordinate (10,20) at x=20, y=10.
            var x = _drawInverted ? pt.Y : pt.X;
            var y = _drawInverted ? pt.X : pt.Y;
            var dbPt = new DBPoint( new Point3d( x, y, 0 ) );
            _entity = dbPt;
            Add();
        }
    }
}
