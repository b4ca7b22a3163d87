/*
 * Strategies for marking one end of a drawn axis inside a block definition. Each gets the axis,
 * the end point, the transaction, a template block definition and the target block. Draw adds the
 * marker: nothing, a reference to the template block at the point, or a line across the axis at
 * the point.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;
using ZWLibrary.Decorators;

namespace TORSATOR.SHP.Drawers.BDOT10k
{
    abstract class ISHP_Symbol_linear_ending
    {
        protected Polyline ax;
        protected Transaction tr;
        protected BlockTableRecord origin;
        protected BlockTableRecord space;
        protected Point3d ending;

        internal abstract void Draw();

        protected ISHP_Symbol_linear_ending(Polyline ax, Point3d ending, Transaction tr, BlockTableRecord origin, BlockTableRecord space)
        {
            this.tr = tr;
            this.ax = ax;
            this.origin = origin;
            this.space = space;
            this.ending = ending;
        }
    }

    class SHP_Symbol_linear_ending_Null : ISHP_Symbol_linear_ending
    {
        /// <summary>
        /// All fields are null, and Draw never reads them.
        /// </summary>
        internal SHP_Symbol_linear_ending_Null():base(null,Point3d.Origin,null,null,null) { }
        internal override void Draw(){}

    }

    class SHP_Symbol_linear_ending_ByExtendedLine : ISHP_Symbol_linear_ending
    {
        double offset;
        internal SHP_Symbol_linear_ending_ByExtendedLine
            (Polyline ax, Point3d ending, double offset, Transaction tr, BlockTableRecord origin, BlockTableRecord space) : base(ax, ending, tr, origin, space) 
        {
            this.offset = offset;
        }

        /// <summary>
        /// The line runs from one side of the axis to the other, centred on the end point.
        /// </summary>
        internal override void Draw()
        {
            var diff = EndingDirection(ending);

            Polyline endingEntity;
            ZWDrawer.AddPolyline(ending - diff, ending + diff, tr, out endingEntity, space);

            endingEntity.Format(EndingOrigin);
        }

        private Vector3d EndingDirection(Point3d ending)
        {
            // Takes the tangent of the axis at the end point. The perpendicular is normalised and
            // then scaled to EndingLength.
            var Vector = ax.GetFirstDerivative(ending);
            var PerpendicularVector = Vector.GetPerpendicularVector();
            var unitvector = PerpendicularVector.DivideBy(PerpendicularVector.Length);
            return unitvector.MultiplyBy(EndingLength);
        }

        /// <summary>
        /// Half-length of the marker: offset plus the length of the template polyline. For example,
        /// offset 3 and a template 1 long give 4 on each side, so the line is 8 long.
        /// </summary>
        private double EndingLength
        {
            get
            {
                double length = EndingOrigin.Length;
                return offset + length;
            }
        }

        /// <summary>
        /// The first entity of the template definition, read as a polyline; null when that entity
        /// is another type.
        /// </summary>
        private Polyline EndingOrigin
        {
            get
            {
                var i = origin.GetEnumerator();
                i.MoveNext();
                return tr.GetObject(i.Current, OpenMode.ForRead) as Polyline;
            }
        }
    }

    class SHP_Symbol_linear_ending_BySymbol : ISHP_Symbol_linear_ending
    {

        BlockReference symbol;


        internal SHP_Symbol_linear_ending_BySymbol(Polyline ax, Point3d ending, Transaction tr, BlockTableRecord origin, BlockTableRecord space) 
            : base(ax, ending, tr, origin, space) { }

        internal override void Draw()
        {
            // The symbol is not rotated to follow the axis.
            symbol = new BlockReference(ending, origin.ObjectId);
            symbol.SetDatabaseDefaults();
            ZWDrawer.Add(symbol, tr, space);
        }
    }



}
