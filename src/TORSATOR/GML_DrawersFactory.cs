/*
 * Builds one multi drawer for a feature node, adding a drawer for each geometry kind whose XPath
 * matches under the node's first child. A node without children yields null, and one whose first
 * child matches nothing yields an empty multi drawer.
 */
using TORSATOR.GML;

using System.Xml;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR
{
	class GML_DrawersFactory
	{
		private Transaction _tr;
		
		public GML_DrawersFactory(XmlNamespaceManager nsman,Transaction tr)
		{
			nsMgr = nsman;
			_tr = tr;
		}

		public GML_Drawer Create(XmlNode item, bool inverted)
		{

            
			if (!(item.HasChildNodes))
				return null;
			var mgd = new GML_MultiDrawer(item, inverted , _tr);
			

            XmlNode firstItem = item.FirstChild;


            // Matching is tested on the first child only, but each drawer is built on the whole
            // item and searches it again with its own XPath.
            var xpMS = firstItem.SelectNodes(TORSATOR.GML.GML_MultiSurface.xPath, nsMgr);
			if (xpMS.Count > 0)
				mgd.Add(new TORSATOR.GML.GML_MultiSurface(item, inverted, _tr));

			var xpPG = firstItem.SelectNodes(GML_Polygon.xPath, nsMgr);
			if (xpPG.Count > 0)
				mgd.Add(new GML_Polygon(item, inverted, _tr));
			var xpP = firstItem.SelectNodes(GML_Point.xPath, nsMgr);
			if (xpP.Count > 0)
				mgd.Add(new GML_Point(item, inverted, _tr));
			var xpC = firstItem.SelectNodes(GML_Curve.xPath, nsMgr);
			if (xpC.Count > 0)
				mgd.Add(new GML_Curve(item, inverted , _tr));
			var xpLS = firstItem.SelectNodes(GML_LineString.xPath, nsMgr);
			if (xpLS.Count > 0)
				mgd.Add(new GML_LineString(item, inverted, _tr));
			var xpMP = firstItem.SelectNodes(TORSATOR.GML.GML_MultiPolygon.xPath, nsMgr);
			if (xpMP.Count > 0)
				mgd.Add(new TORSATOR.GML.GML_MultiPolygon(item, inverted, _tr));

			return mgd;
		}

		public XmlNamespaceManager nsMgr { get; private set; }

	}
}
