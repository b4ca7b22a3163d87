/*
 * Draws GML LineString geometry as polylines. Draw takes each node two levels below the matched
 * element and reads its text as a flat list of numbers. Each list becomes one polyline, with the
 * axes swapped when drawing inverted.
 */
namespace TORSATOR
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using System;
    using GeoAPI.Geometries;
    using ZwSoft.ZwCAD.DatabaseServices;
    using ZwSoft.ZwCAD.Geometry;
    using NetTopologySuite.Geometries;
    using TORSATOR.WFS.Utils;

    class GML_LineString:GML_Drawer
    {
        internal GML_LineString( XmlNode node, bool inverted, Transaction tr) : base(node, inverted, tr) { }
        internal static string xPath { get { return "descendant::gml:LineString"; } }

        protected override string XPath()
        {
            return xPath;
        }
        protected override void Draw( XmlNode gmlCurve )
        {
            var children = gmlCurve.ChildNodes;
            foreach( XmlNode child in children )
            {
                var grandsons =child.ChildNodes;
                foreach( XmlNode node in grandsons )
                {
                    var coords = ReadCoordinates( node.InnerText );
                    var line = new LineString( coords.ToArray() );
                    Draw( line );
                }
            }
        }
        /// <summary>
        /// Splits on whitespace and commas and reads the tokens in x,y pairs with invariant-culture
        /// parsing, so "1.5,2 3 4" gives (1.5,2) and (3,4). A token that fails to parse drops its
        /// point, and a failed x leaves its y token to be read as the next x. With an odd token
        /// count the last value is dropped, because reading past the end throws and the exception
        /// is caught.
        /// </summary>
        protected List<Coordinate> ReadCoordinates(string coords_str)
        {
            var arr     = coords_str.Split( " \t\r\n,".ToArray(), StringSplitOptions.RemoveEmptyEntries );
            var enum1   = arr.GetEnumerator();
            var result  = new List<Coordinate>();
            var nfi     = CultureInfo.InvariantCulture.NumberFormat;
            while( enum1.MoveNext() )
            {
                try
                {
                    var str_1 = enum1.Current.ToString();
                    var x     = double.Parse( str_1, nfi );
                    enum1.MoveNext();
                    var str_2 = enum1.Current.ToString();
                    var y     = double.Parse( str_2, nfi );
                    var pt    = new Coordinate( x, y );
                    result.Add( pt );
                }
                catch( Exception )
                {
                }
            }
            return result;
        }
        void Draw(LineString line)
        {
            var polyline = new Polyline();
            Array.ForEach( line.Coordinates, n =>
            {
                // Inverted drawing swaps the axes, so the coordinate (10,20) is placed at x=20,
                // y=10.
                var x = _drawInverted ? n.Y : n.X;
                var y = _drawInverted ? n.X : n.Y;
                // Each vertex goes at the end with zero bulge and width, which gives straight
                // segments.
                polyline.AddVertexAt( polyline.NumberOfVertices, new Point2d( x, y ), 0, 0, 0 );
            } );
            _entity = polyline;
            Add();
        }
    }
}
