/*
 * Draws every point of a GML MultiPoint as a separate point drawer and gathers what each one drew
 * into this drawer's Drawn collection.
 */
namespace TORSATOR
{
    using System;
    using System.Xml;
    using ZwSoft.ZwCAD.DatabaseServices;
    using ZWLibrary;
    using static ZWLibrary.ZWPrinter;

    class GML_MultiPoint : GML_Point
    {
        internal GML_MultiPoint( XmlNode node, bool inverted, Transaction tr ) : base( node, inverted, tr ) { }
        internal static string xItemsPath { get { return GML_Point.xPath; } }

        protected override void Draw( XmlNode data )
        {
            try
            {
                var pointNodes = node.SelectNodes( xItemsPath, NameSpaceManager );
                if( pointNodes.Count == 0 )
                    return;
                foreach( XmlNode pointNode in pointNodes )
                {
                    // The parent is passed because GML_Point's path uses the descendant axis,
                    // which leaves out the node itself.
                    GML_Point point = new GML_Point( pointNode.ParentNode, _drawInverted, _tr );
                    point.Draw();
                    Drawn.Add( point.Drawn );
                }
            }
            catch( Exception e )
            {
                // A failure stops at that point, and the points already drawn stay in the drawing.
                Print( e.Message );
            }
        }
    }
}
