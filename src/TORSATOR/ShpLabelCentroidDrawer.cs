/*
 * Places a label at the centroid of the entity's feature geometry, with no rotation. A NaN
 * elevation, as in 2D geometry, is replaced by zero so the text gets a valid insertion point.
 */
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace TORSATOR
{
    class ShpLabelCentroidDrawer : ShpLabelDrawer
    {
        public ShpLabelCentroidDrawer(ShpEntity item, Transaction tr, GIS.Label_options opts) : base(item, tr, opts) { }
        protected override Point3d Location()
        {
            IPoint g = _item.feature.Centroid;
            double alt = g.Z;
            if (double.IsNaN(alt))
            {
                alt = 0d;
            }

            return new Point3d(g.X, g.Y, alt);
        }
        public override double Rotation(Point3d px)
        {
            return 0d;
        }
    }
}
