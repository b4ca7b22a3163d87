/*
 * Draws a GML MultiCurve by wrapping each curve member in its own GML_Curve drawer and letting the
 * multi-drawer base draw them all.
 */
namespace TORSATOR
{
    using System;
    using System.Xml;
    using ZwSoft.ZwCAD.DatabaseServices;
    using TORSATOR.GML;
    using static ZWLibrary.ZWPrinter;

    class GML_MultiCurve : GML_MultiDrawer
    {
        internal GML_MultiCurve( XmlNode node, bool inverted, Transaction tr ) : base( node, inverted, tr ) { }
        internal static string xPath { get { return "descendant::gml:MultiCurve"; } }

        protected override string XPath()
        {
            return xPath;
        }
        protected override void Draw( XmlNode data )
        {
            try
            {
                // Searches the stored node, not the data argument, using the base class's path,
                // and wraps the parent node of each match.
                var curveNodes = node.SelectNodes( base.XPath(), NameSpaceManager );
                if( curveNodes.Count == 0 )
                    return;
                foreach( XmlNode curveNode in curveNodes )
                {
                    GML_Curve curve = new GML_Curve( curveNode.ParentNode, _drawInverted, _tr );
                    _drawers.Add( curve );
                }
                base.Draw();
            }
            catch( Exception e )
            {
                // Any failure is only printed; the curves after it are not drawn.
                Print( e.Message );
            }
        }
    }
}
