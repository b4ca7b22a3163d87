/*
 * Turns a shapefile part into a polyline. SHP_LinearDrawer copies properties from a sample
 * polyline. SHP_LineDrawer.Draw builds a polyline from the part's vertices, adds it, and formats
 * it from the first polyline in the format block. It then stores the result as Drawn. Formatting
 * is skipped if the format block is null or holds no polyline.
 */
using DotSpatial.Data;
using System.Linq;
using ZWLibrary.Decorators;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP
{
    public abstract class SHP_LinearDrawer : SHP_Drawer
    {
        public SHP_LinearDrawer(PartRange part, ref BlockTableRecord space, ref Transaction tr)
            : base(part, ref space, ref tr) { }

        protected virtual void format(Polyline polyline, Polyline org)
        {
            PropertiesClone.Format(polyline, org);
        }
    }

    class SHP_LineDrawer : SHP_LinearDrawer
    {
        /// <summary>
        /// Block definition searched for a sample polyline; it may be null.
        /// </summary>
        protected BlockTableRecord shpformat;

        public SHP_LineDrawer(PartRange part, BlockTableRecord format, ref BlockTableRecord space, ref Transaction tr) : base(part, ref space, ref tr)
        {
            shpformat = format;
        }

        public override void Draw()
        {
            var polyline = sketch();
            format(polyline);
            this.Drawn = polyline;
        }

        protected virtual Polyline sketch()
        {
            var polyline = new Polyline();
            for (int i = 0; i < _part.NumVertices; i++)
            {
                Vertex v = _part.ElementAt(i);
                // A bulge of 0 and widths of 0 give straight, thin segments, and the vertex Z
                // value is dropped.
                polyline.AddVertexAt(i, new Point2d(v.X, v.Y), 0.0, 0.0, 0.0);
            }
            // The polyline is added before formatting, so it exists even when no format is
            // applied.
            this.Add(polyline);
            return polyline;
        }

        private void format(Polyline polyline)
        {
            if (shpformat == null) return;
            if (polyline == null) return;

            var org = origin;
            if (org == null) return;

            format(polyline, org);
        }

        private Polyline origin
        {
            get
            {
                // Returns the first entity, in the block record's enumeration order, whose class
                // derives from Polyline, or null if there is none.
                var enumarator = shpformat.GetEnumerator();
                while (enumarator.MoveNext())
                {
                    if (enumarator.Current.ObjectClass
                        .IsDerivedFrom(ZwSoft.ZwCAD.Runtime.RXObject.GetClass(typeof(Polyline))))
                    {
                        return tr.GetObject(enumarator.Current, OpenMode.ForRead) as Polyline;
                    }
                }
                return null;
            }
        }
    }
}
