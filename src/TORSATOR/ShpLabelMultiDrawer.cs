/*
 * Repeats a label along a polyline at a fixed spacing d. Labels go at distances 0, d, 2d and so
 * on, while those stay below the length, and all of them are then grouped with the entity once.
 * For example, length 25 and spacing 10 give labels at 0, 10 and 20. A polyline shorter than d
 * gets one label at the base placement, and non-polylines get none.
 */
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace TORSATOR
{
    class ShpLabelMultiDrawer : ShpLabelDrawer
    {
        public ShpLabelMultiDrawer(ShpEntity item, Transaction tr, GIS.Label_options opts) : base(item, tr, opts) { }
        internal override void Draw()
        {
            Polyline pl = _item.Tr.GetObject(_item.Id, OpenMode.ForRead) as Polyline;
            if (pl == null) return;
            double len = pl.Length;
            if (len < _opts.Linear.MultilabelingDistance) { base.Draw(); return; }
            for (double i = 0; i < len; i += _opts.Linear.MultilabelingDistance)
            {
                Draw(i);
            }
            joinAsGroup();
        }

        internal void Draw(double dist)
        {
            Polyline crv = _item.Tr.GetObject(_item.Id, OpenMode.ForRead) as Polyline;
            Point3d px = crv.GetPointAtDist(dist);
            base.Draw(px);
        }
    }
}
