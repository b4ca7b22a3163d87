/*
 * Fills a contour with a grid of symbol blocks, clipped to the contour and drawn inside a block.
 * Draw always sets up the block space and draws the contour, which is then hidden. Next the symbol
 * is tiled row by row into a temporary block until the tiles cover the contour's width and height.
 * That block is inserted at the contour's lower-left extents corner and clipped by a CLIP command
 * that uses the contour polyline. After the command ends, the reference takes the colour of the
 * first entity in the symbol block.
 */
using DotSpatial.Data;
using ZWLibrary;
using ZWLibrary.Decorators;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Drawers.Components
{
    class SHP_PolygonByClip_drawer : SHP_DrawerArea
    {
        public SHP_PolygonByClip_drawer(PartRange part, BlockTableRecord formatAsBlockDef, ref BlockTableRecord space, ref Transaction tr) : base(part, formatAsBlockDef, ref space, ref tr)
        {
        }

        public override void Draw()
        {
            if (drawInBlock()) initSpace();

            drawContour();
            drawFilling();
        }

        protected override bool drawInBlock()
        {
            return true;
        }

        protected override void drawContour()
        {
            base.drawContour();
            // The contour stays in the drawing as the clip boundary but is hidden.
            contourDrawer.Drawn.Visible = false;
        }

        protected override void drawFilling()
        {
            var symbolBlock = Blocks.ByName(SymbolName);

            // Tiles are laid out from (0,0), with nextX checked against the contour's width and
            // rowY against its height. Example: a 10 by 4 contour and a symbol spanning 3 by 2
            // from its insertion point give tiles at x 0, 3, 6 and 9. The fourth tile ends at 12,
            // so nextX goes back to 0 and rowY becomes 2. When the second row ends, rowY reaches 4
            // and the loop stops after 8 tiles.
            var countourGeometricExtents = contourDrawer.Drawn.GeometricExtents;
            var tempBlock = BlockFactory.CreatePseudoAnonymous($"{origin.Name}_", tr);

            BlockReference acBlkRef;
            do
            {
                acBlkRef = new BlockReference(NextSegmentPosition, symbolBlock.ObjectId);
                BlockReferenceExtender.Insert(acBlkRef, tempBlock.ObjectId, tr);

                nextX = acBlkRef.GeometricExtents.MaxPoint.X;
                if (nextX >= ExtentsExtender.Width(countourGeometricExtents))
                {
                    rowY = acBlkRef.GeometricExtents.MaxPoint.Y;
                    nextX = 0;
                    if (rowY >= ExtentsExtender.Height(countourGeometricExtents))
                        break;
                }

            } while (true);

            // The grid was built from the origin, so inserting it at the contour's MinPoint aligns
            // the grid with the contour's lower-left extents corner.
            BlockReference blockRef = new BlockReference(symbolPosition(), tempBlock.ObjectId);
            BlockReferenceExtender.Insert(blockRef, space.ObjectId, tr);

            ResultBuffer rb = new ResultBuffer();
            // CLIP is given the new reference, the answers N and S in that order, and the hidden
            // contour as the boundary.
            rb.Add(new TypedValue((int)(LispDataType.Text), "_CLIP"));
            rb.Add(new TypedValue((int)(LispDataType.ObjectId), blockRef.ObjectId));
            rb.Add(new TypedValue((int)(LispDataType.Text), "N"));
            rb.Add(new TypedValue((int)(LispDataType.Text), "S"));
            rb.Add(new TypedValue((int)(LispDataType.ObjectId), contourDrawer.Drawn.ObjectId));
            ZwSoft.ZwCAD.ApplicationServices.Core.Application
                .DocumentManager.MdiActiveDocument.Editor.Command(rb);

            // The colour is set only after CLIP has finished with the reference.
            Cmd.WaitToTheEnd("CLIP");
            blockRef.Color = boundaryColor;
        }

        private Point3d NextSegmentPosition => new Point3d(nextX, rowY, 0);

        /// <summary>
        /// Reads the colour of the first entity in the symbol block's definition.
        /// </summary>
        public Color boundaryColor
        {
            get
            {
                var enumerator = Blocks.ByName(SymbolName).GetEnumerator();
                enumerator.MoveNext();
                return (tr.GetObject(enumerator.Current, OpenMode.ForWrite) as Entity).Color;
            }
        }

        protected override Point3d symbolPosition()
        {
            return contourDrawer.Drawn.GeometricExtents.MinPoint;
        }

        /// <summary>
        /// Tiling cursor; it starts at 0 and is not reset after drawFilling.
        /// </summary>
        double rowY, nextX;
    }
}
