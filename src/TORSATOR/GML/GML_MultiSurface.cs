/*
 * Draws a GML MultiSurface the same way as a multipolygon. It matches its own element through
 * xPath but uses the polygon item path to find members. Each member polygon becomes a GML_Polygon
 * child, and the multi-drawer draws the children. An exception stops the loop and only its message
 * is printed.
 */
using System;
using System.Xml;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.GML
{
    internal class GML_MultiSurface : GML_MultiDrawer
    {
        internal GML_MultiSurface(XmlNode node, bool inverted, Transaction tr) : base(node, inverted, tr)
        {
        }

        internal static string xPath
        {
            get => "descendant::gml:MultiSurface";
        }

        internal static string xItemsPath => GML_Polygon.xPath;

        protected override string XPath()
        {
            return xPath;
        }

        protected override void Draw(XmlNode data)
        {
            try {
                XmlNodeList polygonsData = node.SelectNodes(xItemsPath, NameSpaceManager);
                // An empty surface returns here, so base.Draw and its finalize step never run.
                if (polygonsData.Count == 0) return;
                foreach (XmlNode polygonData in polygonsData) {
                    GML_Polygon drawer = new GML_Polygon(polygonData.ParentNode, _drawInverted, _tr);
                    _drawers.Add(drawer);
                }
                base.Draw();
            } catch (Exception e) {
                ZWPrinter.Print(e.Message);
            }
        }
    }
}
