/*
 * Combines several GML drawers into one. Children are queued with Add, and Draw runs each child
 * with its _disableGroup flag set, then calls finalize once. Drawn merges the children's object
 * ids. The base hooks are overridden: XPath matches any element and Draw(XmlNode) does nothing, so
 * all drawing comes from the child list.
 */
using System.Collections.Generic;
using System.Xml;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.GML
{
    internal class GML_MultiDrawer : GML_Drawer
    {
        internal List<GML_Drawer> _drawers = new List<GML_Drawer>();

        internal GML_MultiDrawer(XmlNode node, bool inverted, Transaction tr)
            : base(node, inverted, tr)
        {
        }

        protected override string XPath() => "*";

        protected override void Draw(XmlNode data) { }

        internal void Add(GML_Drawer drawer)
        {
            _drawers.Add(drawer);
        }

        internal override void Draw()
        {
            _drawers.ForEach(n => {
                // The flag is set on every child before it draws, and finalize is called once
                // after the whole loop.
                n._disableGroup = true;
                n.Draw();
            });

            finalize();
        }

        internal override ObjectIdCollection Drawn
        {
            get {
                var result = new ObjectIdCollection();
                _drawers.ForEach(n => result.Add(n.Drawn));
                return result;
            }
        }
    }
}
