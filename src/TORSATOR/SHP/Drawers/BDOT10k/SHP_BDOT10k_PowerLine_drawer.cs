/*
 * Draws a power-line feature as the base linear axis followed by direction symbols taken from the
 * block named after the feature's symbol block plus _s. Each segment gets one symbol at its start
 * pointing forward and one at its end pointing back. No start or end markers are drawn for this
 * feature.
 */
using DotSpatial.Data;
using System;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;


namespace TORSATOR.SHP.Drawers.BDOT10k
{
    class SHP_BDOT10k_PowerLine_drawer : SHP_BDOT10k_linear_drawer
    {

        public SHP_BDOT10k_PowerLine_drawer(PartRange part, Shape shape,
            System.Data.DataTable dataTable, BlockTableRecord def, ref BlockTableRecord space, ref Transaction tr) :
            base(part, shape, dataTable, def, ref space, ref tr) 
        {

        }

        protected override void define()
        {
            drawLinear();
            drawArrows();
        }

        private void drawArrows()
        {

            // The clone is only read for its vertices. The symbols land in the same block-local
            // coordinates as the axis. Nothing is drawn when the _s block is missing.
            Polyline copy = (_polylineDrawer.Drawn.Clone() as Polyline);
            BlockTableRecord symbol = findBlock(symbolTemplateName);
            if (null == symbol) return;
            for (int i = 0; i < copy.NumberOfVertices - 1; i++)
            {
                Point3d curr = copy.GetPoint3dAt(i);
                BlockReference reference = new BlockReference(curr, symbol.ObjectId);

                var nextcopy = copy.GetPoint3dAt(i + 1);
                var diff = nextcopy - curr;
                reference.Rotation = Math.Atan2(diff.Y, diff.X);
                ZWDrawer.Add(reference, tr, drawn);
            }

            // Worked case for vertices (0,0), (10,0), (10,10): the first loop puts rotation 0 at
            // (0,0) and π/2 at (10,0). This loop puts π at (10,0) and -π/2 at (10,10), so inner
            // vertices carry two symbols.
            for (int i = 1; i < copy.NumberOfVertices; i++)
            {
                Point3d curr = copy.GetPoint3dAt(i);
                BlockReference reference = new BlockReference(curr, symbol.ObjectId);

                var previuoscopy = copy.GetPoint3dAt(i - 1);
                var diff = previuoscopy - curr;
                reference.Rotation = Math.Atan2(diff.Y, diff.X);
                ZWDrawer.Add(reference, tr, drawn);
            }


        }

        string symbolTemplateName=>origin.Name+"_s";

    }
}
