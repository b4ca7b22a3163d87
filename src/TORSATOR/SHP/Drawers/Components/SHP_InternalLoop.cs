/*
 * Clips a copy of an earlier drawn entity to the outline of a shapefile part. Draw first draws the
 * part's contour polyline through the base drawer, then lets the wrapper deep-clone the earlier
 * entity into a new block and insert a reference to it, then clips that reference by the contour's
 * vertices, and finally erases the contour. The order is required: the contour id and the wrapper
 * reference exist only after their own draws, and the contour must still be readable when its
 * coordinates are taken. Drawn reports the wrapper's block reference, not the contour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORSATOR.SHP.Drawers;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.DatabaseServices.Filters;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Draw SHP_Part as first as contour, wrap previous entity as block,
    /// clips it by the drawn polyline and auto-erases drawn contour
    /// </summary>
    class SHP_InternalLoop : SHP_DrawerArea
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="part">SHP_Part as vertices</param>
        /// <param name="space">Block to render in</param>
        /// <param name="tr">Transaction of WorkDB as database</param>
        public SHP_InternalLoop(DotSpatial.Data.PartRange part, Entity previous, ref BlockTableRecord space, ref Transaction tr) : base(part, null, ref space, ref tr)
        {
            // Built here but draws nothing until its own Draw; it gets the same space and
            // transaction, so its reference lands in the same block.
            _wrapper = new SHP_BlockWrapper(previous, ref space, ref tr);
        }

        SHP_BlockWrapper _wrapper;

        /// <summary>
        /// Draw and clip
        /// </summary>
        public override void Draw()
        {
            // Must come first: Contour reads contourDrawer.Drawn, which is only set once the
            // contour has been drawn.
            DrawContour();
            // This creates WrapperReference, which DBClip uses next.
            _wrapper.Draw();

            // The clip reads the contour's vertices, so it has to run before EraseContour removes
            // the polyline.
            DBClip();
            EraseContour();
        }

        private void DBClip()
        {
            Polyline pl = tr.GetObject(Contour, OpenMode.ForRead) as Polyline;
            // The polyline's vertices become the clip boundary. The second argument matches the
            // Inverted flag of the public overload.
            Point3dCollection collection = pl.Coordinates3d();

            BlockClip clip = new BlockClip(_wrapper.WrapperReference, tr);
            ErrorStatus result = clip.Clip(collection, true);
        }
        public ErrorStatus Clip(BlockReference block, Transaction tr, Polyline boundary, bool Inverted = false)
        {
            var collection = boundary.Coordinates3d();

            Document doc = Application.DocumentManager.MdiActiveDocument;
            // Keeps the active document locked while the clip is written.
            using (doc.LockDocument())
            {
                BlockClip clip = new BlockClip(block, tr);
                return clip.Clip(collection, Inverted);
            }
        }

        public ErrorStatus Clip(BlockReference block, Transaction tr, Point2dCollection boundary, bool Inverted)
        {
            using (SpatialFilter filter = new SpatialFilter())
            {
                // The boundary lies in the XY plane with a Z-axis normal, elevation 0 and zero
                // front and back clip distances, and the filter is created enabled.
                SpatialFilterDefinition definition = new SpatialFilterDefinition(boundary, Vector3d.ZAxis, 0.0, 0.0, 0.0, true);
                filter.Definition = definition;
                filter.Inverted = Inverted;

                String subDictName = "ACAD_FILTER";
                String filterName = "SPATIAL";

                // The filter is stored in the reference's extension dictionary, so that dictionary
                // is created if it is missing.
                if (block.ExtensionDictionary.IsNull)
                    block.CreateExtensionDictionary();

                DBDictionary blockExtDict = tr.GetObject(block.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;

                if (blockExtDict.Contains(subDictName))
                {
                    DBDictionary subDict = tr.GetObject(blockExtDict.GetAt(subDictName), OpenMode.ForWrite) as DBDictionary;

                    // Any existing SPATIAL entry is removed first, so the new filter replaces it
                    // and only one stays.
                    if (subDict.Contains(filterName))
                        subDict.Remove(filterName);

                    subDict.SetAt(filterName, filter);
                }

                else
                {
                    using (DBDictionary subDict = new DBDictionary())
                    {
                        blockExtDict.SetAt(subDictName, subDict);
                        // The new sub-dictionary is registered with the transaction only after
                        // SetAt has given it an owner.
                        tr.AddNewlyCreatedDBObject(subDict, true);

                        subDict.SetAt(filterName, filter);
                    }

                }
                // The filter is registered here, after one of the two branches has given it an
                // owner.
                tr.AddNewlyCreatedDBObject(filter, true);
            }

            return ErrorStatus.OK;
        }


        /// <summary>
        /// Auto-erase draw
        /// </summary>
        private void EraseContour()
        {
            // Only the helper contour goes; the clipped wrapper reference stays as the result.
            contourDrawer.Drawn.Erase();
        }


        private void Clip()
        {
            ZWVariable echo = new ZWVariable("CMDECHO");
            int store = echo.GetAsInt();
            echo.Set(0);


            try
            {
                ResultBuffer buffer = new ResultBuffer(
                                    new TypedValue((int)LispDataType.Text, "_CLIP"),
                                   new TypedValue((int)LispDataType.ObjectId, _wrapper.Drawn.ObjectId),
                                   new TypedValue((int)LispDataType.Text, "_N"),
                                   new TypedValue((int)LispDataType.Text, "_I"),
                                   new TypedValue((int)LispDataType.Text, "_S"),
                                   new TypedValue((int)LispDataType.ObjectId, this.Contour)
                                   );

                Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                ed.Command(buffer);
                Cmd.WaitToTheEnd("CLIP");
            }
            catch (System.Exception ex)
            {
                ZWPrinter.NewLine();
                ZWPrinter.Print("XCLIP error catched");
                ZWPrinter.Print(ex);
            }



            echo.Set(store);
        }

        /// <summary>
        /// Using contour drawer of SHP_Part parent
        /// </summary>
        ObjectId Contour => contourDrawer.Drawn.ObjectId;

        /// <summary>
        /// Draw contour of SHP_Part over DXF as Polyline
        /// </summary>
        private void DrawContour()
        {
            drawContour();
        }

        /// <summary>
        /// Returs wrapper
        /// </summary>
        public override Entity Drawn => _wrapper.Drawn;
    }
}
