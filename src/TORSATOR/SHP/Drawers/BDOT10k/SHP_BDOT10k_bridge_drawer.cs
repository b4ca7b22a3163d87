/*
 * Draws a bridge feature as two parallel lines on either side of its axis instead of the axis
 * itself. The base class draws the axis and hides it. This class then takes either a copy of that
 * axis or, when the configuration gives a LENGTH, a fixed-length line. It formats that line from
 * the _l template block and offsets the formatted line by Offset to both sides. Offset comes from
 * the WIDTH setting, either as a number or as a column of the shape's attributes.
 */
using System;
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using TORSATOR.SHP.Drawers.Components;


namespace TORSATOR.SHP.Drawers.BDOT10k
{
    class SHP_BDOT10k_bridge_drawer : SHP_BDOT10k_linear_drawer
    {


        public SHP_BDOT10k_bridge_drawer(PartRange part, Shape shape,
            System.Data.DataTable dataTable, BlockTableRecord def, ref BlockTableRecord space, ref Transaction tr)
            : base(part, shape, dataTable, def, ref space, ref tr)
        {

        }



        /// <summary>
        /// Without configuration, or with LENGTH under 0.1, the drawn axis is copied. Otherwise a
        /// line of that fixed length is drawn and shifted by -p0 so it lies in the same block-local
        /// coordinates as the base axis.
        /// </summary>
        private Polyline createAxisToOffset()
        {
            if (null == config) return clone(_polylineDrawer.Drawn);

            double length = config.AsDouble("LENGTH", 0);
            if (length < 0.1) return clone(_polylineDrawer.Drawn);

            var template = findBlock(axisTemplateName);
            var drawer = new SHP_FixedLengthLineDrawer(_part,length, template, ref drawn, ref tr);
            drawer.config = config;
            drawer.Draw();
            var displacement = Matrix3d.Displacement(-p0.GetAsVector());
            drawer.Drawn.TransformBy(displacement);


            return drawer.Drawn as Polyline;
        }

        private Polyline clone(Entity drawn)
        {
            var clone = drawn.Clone() as Entity;
            Add(clone);
            return clone as Polyline;
        }

        protected override void drawLinear()
        {
            base.drawLinear();
            double offset = Offset;
            // A zero Offset, for example from a missing WIDTH column or an empty attribute, leaves
            // only the hidden base axis.
            if (offset < 0.00001) return;

            // This local variable shadows the axis field, which still refers to the hidden base
            // axis.
            Polyline axis = createAxisToOffset();
            axis.ColorIndex = 2;
            var sample = findBlock(axisTemplateName);

            var formatter = new SHP_Format_Polyline_AsInBlock(
                axis, _part, sample, ref drawn, ref tr);

            formatter.Draw();
            axis.Visible = true;
            var formattedAxis = formatter.Drawn as Polyline;
            var upOffset = formattedAxis.GetOffsetCurves(offset);
            foreach (Entity parallel in upOffset)
            {
                drawn.AppendEntity(parallel);
                tr.AddNewlyCreatedDBObject(parallel, true);
            }

            // A negative distance gives the parallel on the other side of the axis.
            var downOffset = formattedAxis.GetOffsetCurves(-offset);
            foreach (Entity parallel in downOffset)
            {
                drawn.AppendEntity(parallel);
                tr.AddNewlyCreatedDBObject(parallel, true);

            }

            // Both the formatted and the unformatted working axes are erased. The block is left
            // with the parallels and the hidden base axis.
            formattedAxis.ColorIndex = 1;
            formattedAxis.Erase();

            axis.Erase();
            return;
        }

        protected override bool needToHideAxis => true;

        protected override double Offset
        {
            get
            {
                if (null == config) return 0;
                double val = 0;
                var edoffset = config.AsString("WIDTH");
                var invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
                var formatInfo = invariantCulture.NumberFormat.Clone() as System.Globalization.NumberFormatInfo;
                formatInfo.NumberDecimalSeparator = ".";
                // A numeric WIDTH such as "2.5" is parsed with a dot separator and used as the
                // offset directly, with no halving and no edge offset.
                if (double.TryParse(edoffset,
                    System.Globalization.NumberStyles.Number,
                    formatInfo,
                    out val)) return val;

               // Otherwise WIDTH names an attribute column. A value of 6 with an edge offset of
               // 0.4 gives 6*0.5+0.4 = 3.4.
               int index=
                    IndexOf(edoffset);
                if(index<0)
                    return 0;

                var attributeValue = shape.Attributes[index];
                if (null == attributeValue || attributeValue is DBNull) return 0;
                val = Convert.ToDouble(attributeValue);

                return val * 0.5 + Edgeoffset;

            }

        }

        protected virtual double Edgeoffset
        {
            get
            {
                // Finds the first nested reference to the _l template inside the symbol block,
                // comparing names case-insensitively. Its insertion Y is added to the half-width;
                // the result is 0 when there is no such reference.
                BlockTableRecordEnumerator i = origin.GetEnumerator();

                while (i.MoveNext())
                {

                    // The class is checked before opening, so other entity types are never opened.
                    if (!i.Current.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(BlockReference)))) continue;

                    BlockReference originEntity = tr.GetObject(i.Current, OpenMode.ForRead) as BlockReference;
                    BlockTableRecord defin = tr.GetObject(originEntity.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;


                    if (0 == string.Compare(defin.Name, axisTemplateName, StringComparison.CurrentCultureIgnoreCase))
                        return originEntity.Position.Y;

                }

                return 0;
            }
        }
    }
}
