/*
 * Adds raster images to a drawing and clips block references by storing a spatial filter in each
 * reference's extension dictionary, under the ACAD_FILTER sub-dictionary with the key SPATIAL.
 * Initialize builds a pseudo-anonymous block holding a raster and inserts one reference to it.
 * Evaluate then prompts for an INSERT and passes the first pick to the single-id Xclip, which
 * clips it with a fixed triangle through Clip and createFilter; those two share the spatialFilter
 * and extDict fields. The array overload of Xclip clips in batches. It samples each user-picked
 * boundary curve into a polygon (GetFencePoints), finds references crossing it, deep-clones and
 * clips each one (IsCommitNewSpatial), and regroups clones whose originals were grouped. It then
 * erases the originals that were copied, along with the boundaries. The remaining members are
 * geometry helpers for bulge arcs, angles, distances, rectangle detection and zooming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Strings = Microsoft.VisualBasic.Strings;
using Microsoft.VisualBasic.CompilerServices;
using RECT = ZwSoft.ZwCAD.DatabaseServices.Extents2d;
using POINT = ZwSoft.ZwCAD.Geometry.Point2d;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.DatabaseServices.Filters;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Geometry;
using IQ = ZwSoft.ZwCAD.Geometry.Point3d;
using LN = ZwSoft.ZwCAD.DatabaseServices.Line;
using PL = ZwSoft.ZwCAD.DatabaseServices.Polyline;
using PL2 = ZwSoft.ZwCAD.DatabaseServices.Polyline2d;
using PL3 = ZwSoft.ZwCAD.DatabaseServices.Polyline3d;
using CIR = ZwSoft.ZwCAD.DatabaseServices.Circle;
using ARC = ZwSoft.ZwCAD.DatabaseServices.Arc;
using EL = ZwSoft.ZwCAD.DatabaseServices.Ellipse;
using SP = ZwSoft.ZwCAD.DatabaseServices.Spline;
using POLY2 = ZwSoft.ZwCAD.DatabaseServices.PolylineVertex2d;
using POLY3 = ZwSoft.ZwCAD.DatabaseServices.PolylineVertex3d;
using _filter = ZwSoft.ZwCAD.DatabaseServices.TypedValue;
using _app = ZwSoft.ZwCAD.ApplicationServices.Core.Application;
using System.Runtime.Versioning;
using System.Xml.Linq;
using static Library.Caps;
using static Library.GIS;
using ZwSoft.ZwCAD.LayerManager;

namespace TORSATOR.Tests
{
    /// <summary>
    /// class t_clip_byTorvoNix
    /// </summary>
    class t_clip_byTorvoNix : ZWTests.T_TestCase
    {

        #region Initialize test
        /// <summary>
        /// Builds the test drawing content inside the transaction held in tr: a block definition
        /// with a raster in it, plus one reference to it at the origin of the current space. It
        /// returns OK once the commit is reached; an exception thrown along the way leaves this
        /// method without a commit.
        /// </summary>
        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Initialize()
        {
            // Opens the transaction that every later call here reaches through tr; the Commit at
            // the end of the method ends it.
            startTransaction();

            // add anonymous block with raster
            def = ZWLibrary.BlockFactory.CreatePseudoAnonymous("", tr);
            // The raster is loaded from the file named by the path property.
            ZWLibrary.Raster rast = new ZWLibrary.Raster(path);
            // Places the image at the block's own origin, with 1000,1000 as its size vector,
            // inside the new definition def.
            rast.Insert(Point2d.Origin, new Vector2d(1000, 1000), tr, def);

            // Create block reference of raster
            reference = new BlockReference(Point3d.Origin, def.Id);
            // Add the block reference to the open
            Database db = HostApplicationServices.WorkingDatabase;
            // The current space is opened for write because AppendEntity needs a write-open owner.
            BlockTableRecord blockTableRecord = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
            // The reference is created at Point3d.Origin with no scale or rotation given, so its
            // BlockTransform starts out as the identity.
            blockTableRecord.AppendEntity(reference);
            // A new database-resident object must be handed to the transaction with
            // AddNewlyCreatedDBObject, so that the commit keeps it and the transaction closes it.
            tr.AddNewlyCreatedDBObject(reference, true);

            // Committing here makes the block and its reference exist before Evaluate runs its own
            // transaction.
            tr.Commit();
            return ErrorStatus.OK;
        }
        /// <summary>
        /// The block definition made in Initialize; its Id is what the new reference points to.
        /// </summary>
        private BlockTableRecord def;
        BlockReference reference;


        /// <summary>
        /// Absolute location of the raster file that Initialize inserts.
        /// </summary>
        string path => @"b:\NortaVel\2026\Official\development\#431 import SHP symboli BDOT10k\BDOT 10k\Symbols\0010_705.tif";
        #endregion

        #region Private support methods for test
        #endregion

        #region Evaluate test
        /// <summary>
        /// Locks the active document, opens a transaction, asks the user for block references,
        /// clips the first one with a fixed triangle and commits. Any exception is caught by the
        /// empty catch, so a failure here produces no message.
        /// </summary>
        public override void Evaluate()
        {
            try
            { // Document
                // MdiActiveDocument is the drawing that has focus; the lock and the transaction
                // both apply to it.
                var doc = _app.DocumentManager.MdiActiveDocument;
                // The document lock is held for the whole edit and is released when the using
                // block ends, after the Commit.
                using (doc.LockDocument())
                {
                    // Database
                    Database db = doc.Database;
                    // Editor
                    Editor ed = doc.Editor;

                    // Opens the transaction used by Xclip through tr; it is committed at the end
                    // of the using block.
                    startTransaction();

                    ////////////////////

                    var opts = new PromptSelectionOptions();
                    // The leading \n puts the prompt text on a fresh command line.
                    opts.MessageForAdding = "\nSelect raster images";
                    // References on locked layers cannot be picked; the clip writes to the
                    // reference's extension dictionary.
                    opts.RejectObjectsOnLockedLayers = true;

                    // The loop runs at most one pass: it either returns on a cancelled prompt or
                    // breaks after clipping.
                    while (true)
                    {
                        // DxfCode.Start with INSERT limits the pick to block references, which is
                        // how the raster block appears in the drawing.
                        var filter = new SelectionFilter(new TypedValue[] { new TypedValue((int)DxfCode.Start, "INSERT") });

                        // Prompts with the options above while keeping only objects that pass the
                        // filter.
                        var res = ed.GetSelection(opts, filter);
                        // On cancel or an empty pick the method returns before Commit, so nothing
                        // is written.
                        if (res.Status != PromptStatus.OK)
                            return;

                        // Only the first selected id is clipped; any further picks are ignored.
                        Xclip(res.Value.GetObjectIds()[0]);
                        break;
                    }

                    // Commit persists the extension dictionary, the ACAD_FILTER sub-dictionary and
                    // the spatial filter that Clip created.
                    tr.Commit();
                }
            }
            catch { }
            finally { }
        }
        #endregion

        #region Support of Xclip
        ///<summary>
        ///Clip the image by input points
        ///</summary>
        private void Xclip(ObjectId id)
        {
            // Document
            var doc = _app.DocumentManager.MdiActiveDocument;
            // Database
            Database db = doc.Database;
            // Editor
            Editor ed = doc.Editor;

            // The selection filter admits only INSERT entities, so the cast yields a
            // BlockReference; it is opened for write because its extension dictionary may be
            // created next.
            var img = tr.GetObject(id, OpenMode.ForWrite) as BlockReference;

            // Determines if a specified image has an extension dictionary.
            // If not, then an extension dictionary is created.
            if (img.ExtensionDictionary == ObjectId.Null)
            {
                // CreateExtensionDictionary requires write access, hence the upgrade guard for a
                // reference opened read-only.
                if (!img.IsWriteEnabled)
                    img.UpgradeOpen();

                // Clip reads img.ExtensionDictionary and opens it as a DBDictionary, which cannot
                // work while it is still ObjectId.Null.
                img.CreateExtensionDictionary();
            }

            // Gets the clipping point collection and returns the definition of a clipping boundary.
            ObjectId nid = ObjectId.Null;
            // Boundary in world coordinates; Clip converts it into the reference's block
            // coordinates.
            Point2dCollection points = new Point2dCollection();
            // First corner of the fixed triangle; it is repeated as the fourth entry.
            points.Add(new Point2d(150, 50));
            points.Add(new Point2d(250, -50));
            points.Add(new Point2d(350, 150));
            // Repeating (150,50) closes the outline explicitly, so the collection holds four
            // entries for three corners.
            points.Add(new Point2d(150, 50));

            // Vector3d.ZAxis is passed as the normal of the clip plane; nid is handed over by
            // reference, but Clip does not assign it.
            Clip(tr, img, points, Vector3d.ZAxis, ref nid);
        }
        // Defines a local variable for an instance of a SpatialFilterDefinition.
        private SpatialFilter spatialFilter = new SpatialFilter();

        // Defines a local variable for an instance of a DBDictionary.
        private DBDictionary extDict = null;

        /// <summary>
        /// Support of Xclip
        /// </summary>
        private bool Clip(Transaction tr, BlockReference img, Point2dCollection pt2dCollect, Vector3d yDir, ref ObjectId objectId)
        {
            // Stays false unless every step reaches the end of the try; the empty catch turns any
            // failure into false.
            var result = false;

            // Everything up to createFilter runs inside this try, so a failed step leaves the
            // dictionary part unwritten.
            try
            {
                // Gets the clipping object.
                var doc = _app.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;
                Editor ed = doc.Editor;

                // Converts all the points to the clipping boundary coordinate system.
                var pt = Point3d.Origin;
                // Applies the inverse of BlockTransform to take the points from world space into
                // the block's own space. For the reference made in Initialize, the transform is
                // the identity, so (150,50) stays (150,50). Had the reference been inserted at
                // (100,0), the same point would become (50,50).
                Point2dCollection dwfPts = transformToClippingBoundary(pt2dCollect, img.BlockTransform);

                // Defines a new filter to clip an image.
                spatialFilter.Definition = new SpatialFilterDefinition(dwfPts, yDir, 0, double.PositiveInfinity, double.NegativeInfinity, true);

                // Creates a spatial filter.
                extDict = tr.GetObject(img.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;

                // Adds a filter to a database.
                createFilter();

                // Reached only after createFilter returns without throwing.
                result = true;
            }
            catch { }
            finally
            {
                // Runs on success and on failure alike, returning the reference to read mode after
                // the write open made in Xclip.
                img.DowngradeOpen();
            }

            // Neither caller inside this document reads the returned flag.
            return result;
        }

        /// <summary>
        /// Determines the coordinates of clipping boundary points.
        /// </summary>
        private Point2dCollection transformToClippingBoundary(Point2dCollection coords, Matrix3d matrix)
        {
            // Inverting the insert transform gives the world-to-block mapping that the clipping
            // definition needs.
            Matrix3d mat = matrix.Inverse();
            // The capacity is preset to the input count; the output holds one point per input
            // point, in the same order.
            Point2dCollection cbpts = new Point2dCollection(coords.Count);

            foreach (Point2d pt2d in coords)
            {
                // Lifts each 2D point to Z = 0, so the transform also sees the block's translation
                // along Z.
                Point3d pt = new Point3d(pt2d.X, pt2d.Y, 0);
                pt = pt.TransformBy(mat);
                // Drops the transformed Z and keeps only the in-plane coordinates of the
                // definition.
                cbpts.Add(new Point2d(pt.X, pt.Y));
            }

            // An empty input gives an empty collection.
            return cbpts;
        }

        /// <summary>
        /// Creates a spatial filter.
        /// </summary>
        private void createFilter()
        {
            // The extension dictionary key under which the clip filter is kept.
            var name = "ACAD_FILTER";
            // The key of the filter object inside that sub-dictionary.
            var filterName = "SPATIAL";
            // Inverted is set to true on the shared filter before it is stored, so the saved clip
            // carries that setting.
            spatialFilter.Inverted = true;

            //Opens or creates a filter dictionary.
            if (extDict.Contains(name))
            {
                // Query the dictionary from the main dictionary if it exists
                var filterDic = (DBDictionary)tr.GetObject(extDict.GetAt(name), OpenMode.ForWrite);
                // Remove prior filter if it exists.
                if (filterDic.Contains(filterName))
                    filterDic.Remove(filterName);

                // Add a filter object to the dictionary.
                filterDic.SetAt(filterName, spatialFilter);
            }
            else
            {
                // Create a filter dictionary as a subdictionary
                var filterDic = new DBDictionary();
                // The new sub-dictionary is attached to the extension dictionary before filters
                // are added to it, so it is database-resident by then.
                extDict.SetAt(name, filterDic);
                // Registers the new sub-dictionary with the transaction so that the commit keeps
                // it.
                tr.AddNewlyCreatedDBObject(filterDic, true);
                // Add our filter object to the ACAD_FILTER dictionary
                filterDic.SetAt(filterName, spatialFilter);
            }

            // The filter is registered only after SetAt has given it an owner; this call is made
            // in both branches.
            tr.AddNewlyCreatedDBObject(spatialFilter, true);
        }

        // Creates a closed polyline as the clipping boundary
        // and adds it to the current space.
        private Entity CreateClippingObject()
        {
            // Builds an in-memory lightweight polyline with the same three corners as the triangle
            // in Xclip.
            var p = new PL();
            // Each AddVertexAt inserts at index 0, so the earlier vertices shift back and the
            // final order is reversed: (350,150), (250,-50), (150,50).
            p.AddVertexAt(0, new Point2d(150, 50), 0, 0, 0);
            p.AddVertexAt(0, new Point2d(250, -50), 0, 0, 0);
            p.AddVertexAt(0, new Point2d(350, 150), 0, 0, 0);
            // Closed adds the segment from the last vertex back to the first, so no repeated point
            // is needed, unlike the point list in Xclip.
            p.Closed = true;

            // Add the new object to the block table record and the transaction.
            var doc = _app.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            // The current space is opened for write so the new polyline can be appended.
            BlockTableRecord blockTableRecord = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
            // The polyline becomes part of the current space and gets an ObjectId.
            blockTableRecord.AppendEntity(p);
            // Handing it to tr makes the commit keep it.
            tr.AddNewlyCreatedDBObject(p, true);
            // The returned entity stays open in tr.
            return p;
        }

        /// <summary>
        /// Result of selection by user.
        /// </summary>
        private ObjectIdCollection ClippingObjects
        {
            // Every read of this property prompts the user again; it returns null when the prompt
            // is cancelled.
            get
            {
                // The prompt runs in the active document's editor.
                var doc = _app.DocumentManager.MdiActiveDocument;
                Database db = doc.Database;
                Editor ed = doc.Editor;

                // Only boundaries on unlocked layers can be picked; the batch Xclip erases the
                // boundaries it used.
                PromptSelectionOptions opts = new PromptSelectionOptions()
                {
                    MessageForAdding = "\nSelect boundary objects",
                    RejectObjectsOnLockedLayers = true
                };

                // The <or … or> pair makes the filter accept any one of the listed types. POLYLINE
                // covers both the 2D and the 3D heavyweight polylines, while LWPOLYLINE is the
                // lightweight kind.
                var filter = new SelectionFilter(new TypedValue[] {
                        new TypedValue((int)DxfCode.Operator, "<or"),
                        new TypedValue((int)DxfCode.Start, "LWPOLYLINE"),
                        new TypedValue((int)DxfCode.Start, "POLYLINE"),
                        new TypedValue((int)DxfCode.Start, "CIRCLE"),
                        new TypedValue((int)DxfCode.Start, "ELLIPSE"),
                        new TypedValue((int)DxfCode.Operator, "or>")
                    });

                // The selection is filtered to the curve types above.
                var res = ed.GetSelection(opts, filter);
                // A cancelled or failed prompt returns null to the caller.
                if (res.Status != PromptStatus.OK)
                    return null;

                // The picked ids are copied into an ObjectIdCollection, keeping the selection
                // order.
                ObjectIdCollection boundaries = new ObjectIdCollection(res.Value.GetObjectIds());
                return boundaries;
            }
        }
        #endregion

        #region Accessories
        /// <summary>
        /// Clips the given blocks by the boundary objects selected by the user
        /// </summary>
        private void Xclip(Database database, Editor editor, Transaction transaction, ObjectId[] objIdArray)
        {
            // The whole batch runs inside one try. An exception that escapes the inner catches
            // skips everything after it, including erasing boundaries and restoring the view.
            try
            {

            // Maps each candidate reference id to whether a clipped copy of it was made; only
            // entries set to true are erased afterwards.
            Dictionary<ObjectId, bool> dcObjIdBool = new Dictionary<ObjectId, bool>();

            // A repeated id in objIdArray makes Add throw, which ends the method through the outer
            // catch before anything is changed.
            for (int i = 0; i < objIdArray.Length; i++)
            {
                // 選取物件中的點狀符號
                ObjectId mObjectId = objIdArray[i];
                // Starts at false; it is switched to true only when IsCommitNewSpatial succeeds
                // for that reference.
                dcObjIdBool.Add(mObjectId, false);
            }

            // 變換 UCS 到 WCS 使用
            double elevation = 0.0;
            // World axes and zero elevation are the defaults; the branch below replaces them with
            // the active UCS values.
            Vector3d xUcs = Vector3d.XAxis, yUcs = Vector3d.YAxis;

            // TileMode true means model space, which takes the model-space UCS variables;
            // otherwise the paper-space P-variables are read.
            if (database.TileMode)
            {
                // UCS X direction in model space.
                xUcs = database.Ucsxdir;
                // X crossed with the UCS Y direction gives the UCS Z axis, so yUcs holds the UCS
                // normal; it is passed on as the clip plane's normal.
                yUcs = xUcs.CrossProduct(database.Ucsydir);
                // The model-space elevation becomes the clip plane's elevation in
                // IsCommitNewSpatial.
                elevation = database.Elevation;
            }
            else
            {
                // UCS X direction in paper space.
                xUcs = database.Pucsxdir;
                // The same cross product as above, giving the paper-space UCS normal.
                yUcs = xUcs.CrossProduct(database.Pucsydir);
                // The paper-space elevation is used the same way.
                elevation = database.Pelevation;
            }

            // Holds the member lists of groups met so far, so that later members of a group
            // already seen can reuse its list.
            List<List<ObjectId>> objectIdListList = new List<List<ObjectId>>();

            // 保存目前檢視畫面
            ViewTableRecord view = editor.GetCurrentView();
            // Maps UCS points to WCS; the fence points come back in UCS when the UCS is not world.
            Matrix3d mtxUcs2Wcs = editor.CurrentUserCoordinateSystem;

            // 取得群組工具
            DBDictionary groupDictionary =
            (DBDictionary)transaction.GetObject(database.GroupDictionaryId, OpenMode.ForWrite);

            // 選取邊界物件
            ObjectIdCollection mObjIdCollection = ClippingObjects;

            foreach (var value in mObjIdCollection)
            {
                // The collection enumerates as object, so each element is unboxed to an ObjectId.
                ObjectId boundaryID = value != null ? (ObjectId)value : ObjectId.Null;

                // A failure with one boundary skips only that boundary.
                try
                {
                    // Boundaries are only read here; they are reopened for write when erased.
                    var echeck = transaction.GetObject(boundaryID, OpenMode.ForRead);
                    using (Entity entity = echeck is Entity ? (Entity)echeck : null)
                    {
                        // The (Curve) cast throws for an entity that is not a curve, and the inner
                        // catch then skips it. Any boundary shorter than 0.00001, including one
                        // whose length query failed and returned 0, is also skipped.
                        if (entity == null || CurveLengths((Curve)entity) < 0.00001) // 1cm = 0.00001 km
                            continue;

                        // 以編輯器選取多線區域中落入的物件
                        Point3dCollection fencePoints = GetFencePoints(boundaryID);

                        // 框選區域
                        try
                        {
                            // The bounding box of the boundary is used to frame the zoom.
                            Point3d ptMin = entity.GeometricExtents.MinPoint;
                            Point3d ptMax = entity.GeometricExtents.MaxPoint;

                            // An origin center makes Zoom2 frame the min/max box instead of
                            // keeping the current view size.
                            Point3d ptCenter = Point3d.Origin;
                            // Factor 2 makes the view twice the boundary's box, so the whole
                            // boundary is on screen for the crossing selection below.
                            Zoom2(ptMin, ptMax, ptCenter, 2);

                        }
                        catch { }

                        // The crossing selection is limited to block references.
                        SelectionFilter selFilter = new SelectionFilter(new TypedValue[1]
                        {
                            new TypedValue((int)DxfCode.Start, "INSERT")
                        });

                        // 選取框選區域內的 Block - INSERT
                        PromptSelectionResult result = editor.SelectCrossingPolygon(fencePoints, selFilter);

                        // A null Value means no reference crossed this boundary, so the next
                        // boundary is tried.
                        if (result.Value == null)
                            continue;

                        // The clip boundary is built separately in WCS with Z dropped;
                        // IsCommitNewSpatial maps it into each reference's block space.
                        Point2dCollection fencePoint2ds = new Point2dCollection();
                        foreach (Point3d pt3d in fencePoints)
                        {
                            // Each UCS fence point is taken to WCS before being flattened.
                            fencePoint2ds.Add(Conv2d(pt3d.TransformBy(mtxUcs2Wcs)));
                        }

                        // 若邊界數量小於 6 則為矩形
                        if (fencePoint2ds.Count < 6)
                        {
                            // For boundaries with fewer than six sampled points, a rectangle whose
                            // sides lie along the axes is reduced to two corners. IsRectangle
                            // rewrites fencePoints with its sorted corners.
                            if (IsRectangle(entity, ref fencePoints, 0.00001, true, false))
                            {
                                // Corners 0 and 2 of the rewritten list are used as the boundary;
                                // a two-point spatial filter boundary describes a rectangle by its
                                // opposite corners.
                                fencePoint2ds = new Point2dCollection()
                                {
                                    new Point2d(fencePoints[0].X, fencePoints[0].Y),
                                    new Point2d(fencePoints[2].X, fencePoints[2].Y)
                                };
                            }
                        }

                        // Records references already clipped for this boundary, so a group member
                        // reached twice is not cloned twice.
                        Dictionary<ObjectId, bool> dcTemp = new Dictionary<ObjectId, bool>();
                        // The ids found by the crossing selection for this boundary.
                        ObjectId[] oidArr = result.Value.GetObjectIds();
                        for (int a = 0; a < oidArr.Length; a++)
                        {
                            // A failure with one reference skips only that reference.
                            try
                            {
                                ObjectId mOid = oidArr[a];

                                // Skips references that were not passed in as candidates and ones
                                // already handled for this boundary.
                                if (!dcObjIdBool.ContainsKey(mOid) || dcTemp.ContainsKey(mOid))
                                    continue;


                                // 是否有群組
                                List<ObjectId> innerList = new List<ObjectId>() { mOid };

                                // When the reference is in a non-empty group, innerList is
                                // replaced with all entity ids of that group, or with an earlier
                                // recorded list that contains the reference.
                                bool iscontainList = IsContainGroup(transaction, mOid, ref objectIdListList, ref innerList);

                                // Erases the groups that hold those members, so the clipped copies
                                // can be put into a fresh group below.
                                if (iscontainList)
                                    RemoveInnerGroup(transaction, innerList);

                                // Collects the ids of the clipped copies, which become the new
                                // group's members.
                                List<ObjectId> selSet = new List<ObjectId>();

                                // Every member of the group is cloned and clipped with this
                                // boundary, even a member that the crossing selection did not
                                // include. Only members listed in dcObjIdBool are later erased.
                                for (int g = 0; g <= (innerList.Count - 1); g++)
                                {
                                    try
                                    {
                                        // Opened for write because an extension dictionary may be
                                        // created on it.
                                        var block = transaction.GetObject(innerList[g], OpenMode.ForWrite);
                                        // A member that is not a block reference gives null here;
                                        // the property access below then throws, and the catch
                                        // skips that member.
                                        using (BlockReference bcheck = block is BlockReference ? (BlockReference)block : null)
                                        {
                                            // The dictionary is created on the original, which is
                                            // what IsCommitNewSpatial clones; the clone's
                                            // ExtensionDictionary is then read there.
                                            if (bcheck.ExtensionDictionary == ObjectId.Null)
                                            {
                                                if (!bcheck.IsWriteEnabled)
                                                    bcheck.UpgradeOpen();

                                                // Creates the extension dictionary on the original
                                                // before cloning.
                                                bcheck.CreateExtensionDictionary();
                                            }

                                            // Receives the clone's id from IsCommitNewSpatial.
                                            ObjectId objectID = ObjectId.Null;
                                            // flag true means clone first and clip the clone. The
                                            // fence is in WCS, yUcs is the UCS normal and
                                            // elevation is the UCS elevation.
                                            if (IsCommitNewSpatial(database, editor, transaction, bcheck, fencePoint2ds, yUcs, elevation, true, ref objectID))
                                            {
                                                // The id stays Null only if the method returned
                                                // before the clone was made, so this normally adds
                                                // the clone.
                                                if (objectID != ObjectId.Null)
                                                    selSet.Add(objectID);

                                                // Marks the original for erasure now that a clipped
                                                // copy exists.
                                                if (dcObjIdBool.ContainsKey(innerList[g]))
                                                    dcObjIdBool[innerList[g]] = true;

                                                // Prevents the same reference being cloned again
                                                // through another group list for this boundary.
                                                if (!dcTemp.ContainsKey(innerList[g]))
                                                    dcTemp.Add(innerList[g], false);
                                            }

                                        }
                                    }
                                    catch { }
                                }

                                // 新群組處理
                                if (iscontainList && selSet.Count > 1)
                                {
                                    // 建立群組
                                    try
                                    {
                                        // A new group for the clipped copies, made only when the
                                        // original was grouped and more than one copy was
                                        // produced.
                                        using (Group mGroup = new Group())
                                        {
                                            // Starts with ZGroup.
                                            string groupName = "ZGroup";
                                            // Probes ZGroup, then ZGroup1, ZGroup2 and so on,
                                            // until a name is free in the group dictionary.
                                            for (int n = 1; groupDictionary.Contains(groupName); n++)
                                                groupName = "ZGroup" + n;
                                            // The group is put into the dictionary before members
                                            // are appended; Group.Append needs a group that is
                                            // already in the database.
                                            groupDictionary.SetAt(groupName, mGroup);
                                            foreach (ObjectId oid in selSet)
                                            {
                                                // Each clipped copy becomes a member.
                                                mGroup.Append(oid);
                                            }

                                            // Hands the new group to the transaction so the commit
                                            // keeps it.
                                            transaction.AddNewlyCreatedDBObject(mGroup, true);
                                        }
                                    }
                                    catch { }
                                }

                            }
                            catch { }
                        }
                    }
                }
                catch { }
            }

            // The recorded group lists are not needed after the boundary loop.
            objectIdListList = null;

            // 刪除已建立剪裁副本的原物件
            foreach (var data in dcObjIdBool)
            {
                // References without a clipped copy are kept.
                if (data.Value == false)
                    continue;

                try
                {
                    // Opened for write because Erase requires it.
                    var echeck = transaction.GetObject(data.Key, OpenMode.ForWrite);
                    using (BlockReference bcheck = echeck is BlockReference ? (BlockReference)echeck : null)
                    {
                        // The original is erased because its clipped copy replaces it in the
                        // current space.
                        bcheck.Erase();
                    }
                }
                catch { }
            }


            foreach (var data in dcObjIdBool)
            {
                if (data.Value == false)
                    continue;

                try
                {
                    var echeck = transaction.GetObject(data.Key, OpenMode.ForWrite);
                    using (BlockReference bcheck = echeck is BlockReference ? (BlockReference)echeck : null)
                    {
                        bcheck.Erase();
                    }
                }
                catch { }
            }

            // 刪除邊界
            for (int j = 0; j <= mObjIdCollection.Count - 1; j++)
            {
                try
                {
                    // Each selected boundary is reopened for write so it can be erased.
                    var echeck = transaction.GetObject(mObjIdCollection[j], OpenMode.ForWrite);
                    using (Entity bcheck = echeck is Entity ? (Entity)echeck : null)
                    {
                        // The null-conditional call skips an object that is not an entity.
                        bcheck?.Erase();
                    }
                }
                catch { }
            }

            // 將檢視畫面恢復成剪裁前
            editor.SetCurrentView(view);
            }
            catch { }
        }

        /// <summary>
        /// 判斷此巢狀裏是否有群組
        /// </summary>
        private bool IsContainGroup(Transaction transaction, ObjectId objectId, ref List<List<ObjectId>> objectIdListList, ref List<ObjectId> objectIdList)
        {
            // Gets the group list for a reference and reports whether it belongs to one. When
            // IsNotZeroEntity finds a non-empty group, that group's member list is appended to
            // objectIdListList and returned. Otherwise the recorded lists are searched for the id.
            try
            {
                // On success, IsNotZeroEntity has already set objectIdList to the group's members.
                if (!IsNotZeroEntity(transaction, objectId, ref objectIdList))
                {
                    // Scans the member lists recorded for earlier references.
                    for (int i = 0; i <= (objectIdListList.Count - 1); i++)
                    {
                        // The first recorded list that contains the id is taken.
                        if (objectIdListList[i].Contains(objectId))
                        {
                            // The caller receives the whole recorded list in place of its
                            // one-element list.
                            objectIdList = objectIdListList[i];
                            // Reports the reference as grouped through an earlier record.
                            return true;
                        }
                    }
                }
                else
                {
                    // Each call that finds a group appends its member list, even when the same
                    // group was recorded earlier.
                    objectIdListList.Add(objectIdList);
                    // Reports the reference as grouped.
                    return true;
                }

                // An ungrouped reference that appears in no recorded list returns false, and the
                // caller keeps its one-element list.
                return false;
            }
            catch
            {
                // Any exception also reports the reference as ungrouped.
                return false;
            }
        }
        /// <summary>
        /// 是空群組或群組
        /// </summary>
        private bool IsNotZeroEntity(Transaction transaction, ObjectId objectId, ref List<ObjectId> objectIdList)
        {
            try
            {
                // Read-only access is enough, since only reactors are inspected.
                var echeck = transaction.GetObject(objectId, OpenMode.ForRead);
                using (Entity tempBlock = echeck is Entity ? (Entity)echeck : null)
                {
                    // A non-entity object gives null here and ends with false.
                    if (tempBlock != null)
                    {
                        // A group is attached to each of its members as a persistent reactor, so
                        // membership is found through the reactor ids.
                        using (var reactor = tempBlock.GetPersistentReactorIds())
                        {
                            // An entity without reactors returns false.
                            if (reactor != null)
                            {
                                foreach (ObjectId eId in reactor)
                                {
                                    // Each reactor object is opened read-only so its type can be
                                    // checked.
                                    using (var obj = transaction.GetObject(eId, OpenMode.ForRead))
                                    {
                                        // Reactors of other kinds are skipped.
                                        if (!(obj is Group))
                                            continue;

                                        // Copies all entity ids of the group into a list.
                                        List<ObjectId> ids = ((Group)obj).GetAllEntityIds().ToList();

                                        // An empty group is passed over and the remaining reactors
                                        // are still checked.
                                        if (ids.Count > 0)
                                        {
                                            // The first non-empty group wins; the caller receives
                                            // its member list.
                                            objectIdList = ids;
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Not in any non-empty group.
                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 移除巢狀群組
        /// </summary>
        private void RemoveInnerGroup(Transaction transaction, List<ObjectId> objectIdList)
        {
            // A one-element list comes from an ungrouped reference, so there is nothing to remove.
            if (objectIdList.Count == 1)
                return;

            // Every member's groups are handled, so a member that also belongs to another group
            // loses that group too.
            foreach (ObjectId eId in objectIdList)
            {
                try
                {
                    // The member is read first; a group found among its reactors is upgraded to
                    // write later.
                    var echeck = transaction.GetObject(eId, OpenMode.ForRead);
                    using (Entity tempBlock = echeck is Entity ? (Entity)echeck : null)
                    {
                        // Groups are found among the member's persistent reactors.
                        using (var reactor = tempBlock.GetPersistentReactorIds())
                        {
                            foreach (ObjectId tId in reactor)
                            {
                                using (var obj = transaction.GetObject(tId, OpenMode.ForRead))
                                {
                                    // Reactors that are not groups are skipped.
                                    if (!(obj is Group))
                                        continue;

                                    using (var mGroup = obj is Group ? (Group)obj : null)
                                    {
                                        if (mGroup != null)
                                        {
                                            // The group was opened for read, and Erase needs write
                                            // access.
                                            mGroup.UpgradeOpen();

                                            // Erasing the group leaves its member entities in the
                                            // drawing.
                                            mGroup.Erase();
                                            // Returns the group to read mode after the erase.
                                            mGroup.DowngradeOpen();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 設定坐標系
        /// </summary>
        private bool IsCommitNewSpatial(Database database, Editor editor, Transaction transaction, BlockReference img, Point2dCollection pt2dCollect, Vector3d yDir, double elevation, bool flag, ref ObjectId objectId)
        {
            // Writes a spatial filter for one reference and reports success. When flag is true,
            // the reference is first deep-cloned into the current space and the clone is clipped,
            // with its id returned through objectId. Otherwise the reference itself is clipped.
            try
            {
                var pt = Point3d.Origin;

                // 建立 Clip
                SpatialFilter spatialFilter = new SpatialFilter();

                DBDictionary dict;
                // Chooses between clip-a-copy and clip-in-place.
                if (flag)
                {
                    // 複製出新物件區域 - 橢圓處理
                    ObjectIdCollection objectIds = new ObjectIdCollection()
                    {
                        img.ObjectId
                    };

                    // Receives the pairing between original and cloned ids.
                    IdMapping mapping = new IdMapping();
                    // Deep-clones into the current space rather than the reference's original
                    // owner; false means the ids are copied, not moved.
                    database.DeepCloneObjects(objectIds, database.CurrentSpaceId, mapping, false);
                    // Looks up the pair for the original id; its Value is the id of the clone.
                    IdPair pair = mapping[img.ObjectId];

                    // The clone is opened for write because its extension dictionary is written
                    // below.
                    DBObject clonedObj = transaction.GetObject(pair.Value, OpenMode.ForWrite);
                    BlockReference imgBlock = clonedObj is BlockReference ? (BlockReference)clonedObj : null;

                    // The finally block still downgrades img before false is returned.
                    if (imgBlock == null)
                        return false;

                    // One transformed point per boundary point.
                    Point2dCollection new_pt2dCollect = new Point2dCollection(pt2dCollect.Count);

                    foreach (Point2d pt2d in pt2dCollect)
                    {
                        Point3d pt3d = new Point3d(pt2d.X, pt2d.Y, 0);
                        // Uses the clone's inverse BlockTransform, which matches the original's,
                        // to take the WCS boundary into block space.
                        pt3d = pt3d.TransformBy(imgBlock.BlockTransform.Inverse());

                        // Add each point to the clip collection
                        new_pt2dCollect.Add(new Point2d(pt3d.X, pt3d.Y));
                    }

                    // The UCS elevation is passed as the clip plane's elevation, together with the
                    // normal passed in as yDir.
                    spatialFilter.Definition = new SpatialFilterDefinition(new_pt2dCollect, yDir, elevation, double.PositiveInfinity, double.NegativeInfinity, true);
                    // Set before the dictionary writes, so if they throw the id is filled in but
                    // false is returned, and the caller ignores it.
                    objectId = pair.Value;

                    // The clone's extension dictionary comes from the original, on which the
                    // caller created it before cloning.
                    dict = transaction.GetObject(imgBlock.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;
                }
                else
                {
                    // The in-place branch maps the boundary with the original reference's own
                    // transform.
                    Point2dCollection new_pt2dCollect = new Point2dCollection(pt2dCollect.Count);

                    foreach (Point2d pt2d in pt2dCollect)
                    {
                        Point3d pt3d = new Point3d(pt2d.X, pt2d.Y, 0);
                        // World space to the block space of this reference.
                        pt3d = pt3d.TransformBy(img.BlockTransform.Inverse());

                        // Add each point to the clip collection
                        new_pt2dCollect.Add(new Point2d(pt3d.X, pt3d.Y));
                    }

                    // The same plane settings as the clone branch.
                    spatialFilter.Definition = new SpatialFilterDefinition(new_pt2dCollect, yDir, elevation, double.PositiveInfinity, double.NegativeInfinity, true);
                    // The reference's own extension dictionary; it must already exist.
                    dict = transaction.GetObject(img.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;
                }

                // define the sub-dictionary
                string name = "ACAD_FILTER";
                // The filter's key inside the ACAD_FILTER sub-dictionary.
                string filter = "SPATIAL";
                // this sets the boundary to invert or clip outside or inside
                spatialFilter.Inverted = true;

                // eliminate duplicate dictionaries (replace)
                if (dict.Contains(name))
                {
                    // query the dictionary from the main dictionary if it exists
                    DBDictionary dct = (DBDictionary)transaction.GetObject(dict.GetAt(name), OpenMode.ForWrite);
                    // remove prior filter if it exists (you can't have two filters with the same name)
                    if (dct.Contains(filter))
                        dct.Remove(filter);

                    // set our spatial filter to the dictionary
                    dct.SetAt(filter, spatialFilter);
                }
                else
                {
                    // create a filter dictionary as a subdictionary
                    DBDictionary dct = new DBDictionary();
                    // The new sub-dictionary is attached before the filter is set into it.
                    dict.SetAt(name, dct);
                    // Registers the sub-dictionary so the commit keeps it.
                    transaction.AddNewlyCreatedDBObject(dct, true);
                    // add our filter object to the ACAD_FILTER dictionary
                    dct.SetAt(filter, spatialFilter);
                }

                // A new SpatialFilter is created per call, so each registration here is for a
                // fresh object.
                transaction.AddNewlyCreatedDBObject(spatialFilter, true);

                // Success only after the filter is stored and registered.
                return true;
            }
            catch
            {
                // Any failure in cloning, transforming or writing the dictionary returns false.
                return false;
            }
            finally
            {
                // Downgrades the original passed in, not the clone, in every outcome.
                img.DowngradeOpen();
            }
        }

        #region 取得物件上的點座標
        /// <summary>
        /// 取得物件上的點座標
        /// </summary>
        /// <param name="id">物件識別碼</param>
        /// <param name="divMax">split great then zero number</param>
        /// <returns>Point3DCollection</returns>
        private Point3dCollection GetFencePoints(ObjectId id, int divMax = 50, int chkDupNum = 4)
        {
            // Returns points sampled along a curve: Line, lightweight or 2D polyline, 3D polyline,
            // Arc, Circle, Ellipse or Spline. The points are in UCS when the UCS is not world.
            // Arcs get divMax pieces and splines twice that. Any failure returns null.
            try
            {
                var doc = _app.DocumentManager.MdiActiveDocument;
                // A separate transaction is started for reading; the vertex objects opened below
                // through GetObject use it as the top transaction.
                using (var tr = doc.Database.TransactionManager.StartTransaction())
                {
                    // The UCS-to-WCS matrix of the editor; its inverse converts the sampled world
                    // points.
                    Matrix3d mtxUcs2Wcs = doc.Editor.CurrentUserCoordinateSystem;

                    // 取得 WCS 及 UCS 轉換
                    // WCS 轉成 UCS mtxWcs2Ucs
                    Matrix3d mtxWcs2Ucs = mtxUcs2Wcs.Inverse();

                    // 是否為 WCS
                    bool isConvert = !IsWcs();

                    // A non-entity id makes this cast throw, which returns null.
                    Entity ent = (Entity)tr.GetObject(id, OpenMode.ForRead);
                    // Stays empty for a curve type not handled below.
                    Point3dCollection retPoints = new Point3dCollection();

                    // Polyline2d 轉成 Polyline
                    if (ent is PL2)
                        ent = Poly2dToPoly(id);

                    // Seven decimal places; for example, 1.23456789 formats as 1.2345679.
                    string format = "0." + "0000000";
                    // 由於 format 格式對 double 轉字串會強制四捨五入，因此無法找出猶如小數點多位數的點
                    // 故使用判斷小數點只先算到 5位數來判斷，格式可為 0.###, 0.#########
                    Dictionary<string, string> chkDic = new Dictionary<string, string>();

                    // A line contributes only its two endpoints.
                    if (ent is LN)
                    {
                        // Line 線物件
                        LN line = (LN)(ent is LN ? ent : null);
                        if (line != null)
                        {
                            // World endpoints of the line.
                            Point3d ptS = line.StartPoint, ptE = line.EndPoint;
                            if (isConvert)
                            {
                                // Endpoints are converted to UCS when the UCS is not world.
                                retPoints.Add(ptS.TransformBy(mtxWcs2Ucs));
                                retPoints.Add(ptE.TransformBy(mtxWcs2Ucs));
                            }
                            else
                            {
                                // Kept in world coordinates when the UCS is world.
                                retPoints.Add(ptS);
                                retPoints.Add(ptE);
                            }
                        }

                    }
                    else if (ent is PL)
                    {
                        // Polyline2d 與 Polyline 物件都採用 PL
                        PL pl = (PL)(ent is PL ? ent : null);
                        if (pl != null)
                        {
                            var mPl = pl;
                            // max is the index of the last vertex.
                            int max = mPl.NumberOfVertices - 1;

                            // Visits each vertex; arcs are expanded into extra points after their
                            // start vertex.
                            for (int i = 0, loopTo = max; i <= loopTo; i++)
                            {
                                // GetPoint3dAt gives the vertex in world coordinates; its Z is
                                // replaced with 0 next.
                                var mPt2d = mPl.GetPoint3dAt(i);
                                Point3d tempPoint = new Point3d(mPt2d.X, mPt2d.Y, 0);

                                if (isConvert)
                                    tempPoint = tempPoint.TransformBy(mtxWcs2Ucs);

                                // The X and Y text are joined into one key, so two points that
                                // agree to seven decimals count as the same point.
                                string str = Strings.Format(tempPoint.X, format) + Strings.Format(tempPoint.Y, format);

                                // A duplicate vertex is skipped together with the arc sampling
                                // that would follow it.
                                if (chkDic.ContainsKey(str))
                                    continue;

                                // The vertex is kept and its key remembered.
                                retPoints.Add(tempPoint);
                                chkDic.Add(str, "");

                                // 計算端點上的座標
                                double bulge = mPl.GetBulgeAt(i);

                                // A straight segment needs no interior points.
                                if (bulge == 0)
                                    continue;

                                // 容錯
                                if (i == max && !mPl.Closed)
                                    break;

                                // On a closed polyline, the last segment runs from the last vertex
                                // back to vertex 0.
                                Point3d stPoint = mPl.GetPoint3dAt(i), edPoint = i == max ? mPl.GetPoint3dAt(0) : mPl.GetPoint3dAt(i + 1);

                                // 計算中心
                                double radius = GetRadiusFromBulge(bulge, stPoint, edPoint);
                                // Center of the arc defined by the bulge and the two segment ends.
                                Point3d centerWcs = GetBulgeCenterPnt(bulge, stPoint, edPoint);
                                // The center is flattened to Z = 0.
                                Point3d center = new Point3d(centerWcs.X, centerWcs.Y, 0);
                                // 計算 stPoint 對 X 軸的角度
                                double beginAngle = AngleFromXAxis(center, stPoint);

                                // 算出 Line 間的夾角角度
                                double lineAngle = Math.Atan(Math.Abs(bulge)) * 4.0 / divMax;

                                // 由於計算完後，起點已在上一筆新增過，故由 1 起跳
                                int endLoop = divMax - 1;
                                // k runs from 1 to divMax-1, giving divMax-1 interior points; the
                                // end vertex is added by the next pass of the loop. For bulge 1 (a
                                // half circle) the included angle is 4·atan(1) = π; with divMax 50
                                // the step is π/50 and 49 points are added.
                                for (int k = 1, endLoop1 = endLoop; k <= endLoop1; k++)
                                {
                                    // A positive bulge sweeps counterclockwise from the start
                                    // angle and a negative one clockwise.
                                    double endAngle = beginAngle + Math.Sign(bulge) * (k * lineAngle);
                                    // The point lies at the arc radius from the center, in world
                                    // coordinates.
                                    Point3d endPtWcs = PolarPoint(center, endAngle, radius);

                                    // Interior arc points are converted like the vertices.
                                    if (isConvert)
                                        endPtWcs = endPtWcs.TransformBy(mtxWcs2Ucs);

                                    // 判斷是否有重複
                                    str = Strings.Format(endPtWcs.X, format) + Strings.Format(endPtWcs.Y, format);

                                    // Arc points that match an earlier key are dropped.
                                    if (!chkDic.ContainsKey(str))
                                    {
                                        chkDic.Add(str, "");
                                        // Stored with Z = 0.
                                        retPoints.Add(new Point3d(endPtWcs.X, endPtWcs.Y, 0));
                                    }
                                }
                            }

                            // When start and end lie within 5e-9 of each other, the start is
                            // appended again so the ring ends where it began; this point skips the
                            // duplicate check.
                            if (IsEqualPoints(pl.StartPoint, pl.EndPoint))
                            {
                                var pt3d = pl.StartPoint;
                                Point3d tempPoint = new Point3d(pt3d.X, pt3d.Y, 0);

                                // The closing point is converted like the others.
                                if (isConvert)
                                    tempPoint = tempPoint.TransformBy(mtxWcs2Ucs);

                                // Appended as the last point of the ring.
                                retPoints.Add(tempPoint);
                            }

                            // Releases the local reference only; the entity is not closed here.
                            pl = null;
                        }

                    }
                    else if (ent is PL3)
                    {
                        // PolylinePoint3d
                        PL3 pl3 = (PL3)(ent is PL3 ? ent : null);
                        // Reached only for a 3D polyline entity.
                        if (pl3 != null)
                        {
                            var mPl = pl3;

                            // A simple 3D polyline contributes its vertex positions; fitted types
                            // are sampled by parameter instead.
                            if ((mPl.PolyType == Poly3dType.SimplePoly))
                            {
                                // Iterates the vertex ids of the polyline.
                                foreach (var vId in mPl)
                                {
                                    // The vertex id is unboxed, with ObjectId.Null for a null
                                    // entry.
                                    ObjectId vId2 = vId != null ? (ObjectId)vId : ObjectId.Null;
                                    // Opened through the top transaction started above.
                                    Point3d temPoint = ((POLY3)vId2.GetObject(OpenMode.ForRead)).Position;

                                    // Converted to UCS when the UCS is not world.
                                    if (isConvert)
                                        temPoint = temPoint.TransformBy(mtxWcs2Ucs);

                                    // The same seven-decimal X and Y key as the 2D case.
                                    string str = Strings.Format(temPoint.X, format) + Strings.Format(temPoint.Y, format);

                                    if (!chkDic.ContainsKey(str))
                                    {
                                        chkDic.Add(str, "");
                                        // Stored with Z = 0 even though the polyline is 3D.
                                        retPoints.Add(new Point3d(temPoint.X, temPoint.Y, 0));
                                    }
                                }
                            }
                            else
                            {
                                // Integer parameter steps are sampled from the start parameter to
                                // the end parameter.
                                double stPara = mPl.StartParam;
                                double edPara = mPl.EndParam;

                                // The step is one parameter unit, so the number of points depends
                                // on the polyline's parameter range.
                                for (double k = stPara; k <= edPara; k++)
                                {
                                    // Point on the fitted curve at this parameter.
                                    Point3d temPoint = mPl.GetPointAtParameter(k);

                                    // Converted to UCS when the UCS is not world.
                                    if (isConvert)
                                        temPoint = temPoint.TransformBy(mtxWcs2Ucs);

                                    // Seven-decimal key, as above.
                                    string str = Strings.Format(temPoint.X, format) + Strings.Format(temPoint.Y, format);

                                    if (!chkDic.ContainsKey(str))
                                    {
                                        chkDic.Add(str, "");
                                        // Stored with Z = 0.
                                        retPoints.Add(new Point3d(temPoint.X, temPoint.Y, 0));
                                    }
                                }
                            }

                            // Closes the ring as in the 2D case, again without a duplicate check.
                            if (IsEqualPoints(mPl.StartPoint, mPl.EndPoint))
                            {
                                Point3d temPoint = new Point3d(mPl.StartPoint.X, mPl.StartPoint.Y, 0);

                                if (isConvert)
                                    temPoint = temPoint.TransformBy(mtxWcs2Ucs);

                                // The closing point repeats the start.
                                retPoints.Add(temPoint);
                            }

                            // Releases the local reference only.
                            mPl = null;
                        }

                    }
                    else if (ent is ARC)
                    {
                        // Arc
                        ARC arc = (ARC)(ent is ARC ? ent : null);
                        // Reached only for an arc.
                        if (arc != null)
                        {
                            var mArc = arc;

                            // The arc's start point leads the list.
                            Point3d stPt = mArc.StartPoint;
                            Point3d stWcs = new Point3d(stPt.X, stPt.Y, 0);

                            if (isConvert)
                                stWcs = stWcs.TransformBy(mtxWcs2Ucs);

                            // Start point, flattened and converted.
                            retPoints.Add(stWcs);

                            // Center of the arc, used by PolarPoint for the interior points.
                            Point3d center = mArc.Center;
                            // Sweep from StartAngle to EndAngle, wrapped into 0..2π.
                            double totalAngle = TotalAngle(arc);
                            double stAngle = mArc.StartAngle;
                            double radius = mArc.Radius;
                            // For StartAngle 0, EndAngle π/2 and divMax 50, the step is π/100,
                            // giving 49 interior points and 51 points in all.
                            double lineAngle = totalAngle / divMax;
                            var loopTo5 = divMax - 1;

                            // Interior points only; the start and end points are added separately.
                            for (int j = 1, endLoop = loopTo5; j <= endLoop; j++)
                            {
                                // Angles grow counterclockwise from StartAngle, which is the
                                // direction an arc runs in its plane.
                                double endAngle = stAngle + j * lineAngle;
                                // PolarPoint keeps the center's Z; the next line flattens it.
                                Point3d endPtWcs = PolarPoint(center, endAngle, radius);
                                endPtWcs = new Point3d(endPtWcs.X, endPtWcs.Y, 0);

                                if (isConvert)
                                    endPtWcs = endPtWcs.TransformBy(mtxWcs2Ucs);

                                // Interior points are added without a duplicate check.
                                retPoints.Add(endPtWcs);
                            }

                            Point3d edPt = mArc.EndPoint;
                            Point3d edWcs = new Point3d(edPt.X, edPt.Y, 0);

                            if (isConvert)
                                edWcs = edWcs.TransformBy(mtxWcs2Ucs);

                            // The arc's end point closes the sampled list.
                            retPoints.Add(edWcs);

                            // Releases the local reference only.
                            mArc = null;
                        }

                    }
                    else if (ent is CIR)
                    {
                        // Circle
                        CIR cir = (CIR)(ent is CIR ? ent : null);
                        // Reached only for a circle.
                        if (cir != null)
                        {
                            Point3d center = cir.Center;
                            double radius = cir.Radius;

                            // 由90度開始逆時針方向
                            double dividedAngle = Math.PI * 2 / divMax;

                            // k runs from 0 to divMax inclusive, giving divMax+1 points. The last
                            // one, at π/2 + 2π, lands on the first, so the ring is closed.
                            var loopTo6 = divMax;
                            for (int k = 0; k <= loopTo6; k++)
                            {
                                // Sampling starts at the top of the circle (π/2) and runs
                                // counterclockwise.
                                double endAngle = Math.PI / 2 + k * dividedAngle;
                                Point3d endPtWcs = PolarPoint(center, endAngle, radius);
                                endPtWcs = new Point3d(endPtWcs.X, endPtWcs.Y, 0);

                                if (isConvert)
                                    endPtWcs = endPtWcs.TransformBy(mtxWcs2Ucs);

                                retPoints.Add(endPtWcs);
                            }

                        }

                    }
                    else if (ent is EL)
                    {
                        EL ellipse = (EL)(ent is EL ? ent : null);
                        if (ellipse != null)
                        {
                            Point3d center = ellipse.Center;
                            // a and b are the half-axis lengths, since MajorAxis and MinorAxis
                            // span from the center to the curve.
                            double a = ellipse.MajorAxis.Length;
                            double b = ellipse.MinorAxis.Length;
                            double startAngle = 0;
                            // The ellipse is sampled with 60 steps whatever divMax is; the whole
                            // outline is covered, and the ellipse's start and end parameters are
                            // not read.
                            int loopCount = 60;
                            // 分成 60 等分
                            double dividedAngle = Math.PI * 2 / loopCount;
                            // Scales the sine term so that a·sin becomes b·sin.
                            double ratio = b / a;
                            // The vector runs from the major-axis point to the origin, so the
                            // angle is π away from the major axis direction. For a major axis of
                            // (2,0) it gives π. The sampled outline is symmetric about the center,
                            // so rotating by that angle yields the same points, starting on the
                            // opposite side.
                            double majorAxisAngle = AngleFromXAxis(new Point2d(ellipse.MajorAxis.X, ellipse.MajorAxis.Y), new Point2d(0, 0));

                            double[] convPars = new double[2];
                            // Runs from 0 to 60 inclusive, giving 61 points.
                            for (int k = 0, loopTo7 = loopCount; k <= loopTo7; k++)
                            {
                                // The last point uses exactly angle 0 and 2π, instead of the
                                // accumulated sum, so it lands on the first point.
                                if (k == loopCount)
                                {
                                    convPars[0] = center.X + a * Math.Cos(0);
                                    convPars[1] = center.Y + a * Math.Sin(Math.PI * 2) * ratio;
                                }
                                else
                                {
                                    // Parametric point before rotation: center + (a·cos t, b·sin
                                    // t).
                                    convPars[0] = center.X + a * Math.Cos(startAngle);
                                    convPars[1] = center.Y + a * Math.Sin(startAngle) * ratio;
                                }

                                Point3d dtTemp = new Point3d(convPars[0], convPars[1], 0);

                                // Turns the point about the center to the ellipse's orientation.
                                if (majorAxisAngle != 0)
                                    dtTemp = dtTemp.RotateBy(majorAxisAngle, Vector3d.ZAxis, center);

                                // Converted to UCS when the UCS is not world.
                                if (isConvert)
                                    dtTemp = dtTemp.TransformBy(mtxWcs2Ucs);

                                retPoints.Add(dtTemp);

                                // Advances by one sixtieth of a turn.
                                startAngle += dividedAngle;
                            }

                        }

                    }
                    else if (ent is SP)
                    {
                        // Spline
                        SP spline = (SP)(ent is SP ? ent : null);
                        // Reached only for a spline.
                        if (spline != null)
                        {
                            // Splines get twice as many pieces: 100 with the default divMax.
                            divMax *= 2;
                            // The total length sets the distance between samples.
                            double beforeDist = CurveLengths(spline);
                            // The first interior sample lies one step from the start. For a length
                            // of 200 and divMax 100 the step is 2, giving interior points at 2, 4,
                            // …, 198.
                            double dividedDist = beforeDist / divMax, startDist = dividedDist;

                            // divMax+1 points: the exact start, divMax-1 points at equal
                            // distances, and the exact end.
                            for (int k = 0, loopTo8 = divMax; k <= loopTo8; k++)
                            {
                                Point3d endPt;

                                // The spline's start point is used directly, with Z set to 0.
                                if (k == 0)
                                {
                                    var pt2d = spline.StartPoint;
                                    endPt = new Point3d(pt2d.X, pt2d.Y, 0);
                                }
                                else if (k == divMax)
                                {
                                    // The end point is used directly, so rounding in the running
                                    // distance cannot make it fall short.
                                    var pt2d = spline.EndPoint;
                                    endPt = new Point3d(pt2d.X, pt2d.Y, 0);
                                }
                                else
                                {
                                    // Interior points keep the spline's Z, while the two ends are
                                    // set to 0.
                                    endPt = spline.GetPointAtDist(startDist);
                                    // Moves on to the next sample distance.
                                    startDist += dividedDist;
                                }

                                if (isConvert)
                                    endPt = endPt.TransformBy(mtxWcs2Ucs);

                                // Spline samples are added without a duplicate check.
                                retPoints.Add(endPt);
                            }

                        }
                    }

                    // 取得線物件中 - 檢查是否有連接起始點
                    return GetClosedPt3ds(retPoints);
                }
            }
            catch
            {
                // Any failure, including a bad entity cast, gives null.
                return null;
            }
        }

        /// <summary>
        /// 取得物件上的點座標 - 判斷兩點式多點坐標是否閉合
        /// </summary>
        private Point3dCollection GetClosedPt3ds(Point3dCollection pt3dCollect)
        {
            // Closes an open sampled outline by moving its two end points to the point where the
            // first and last segments cross.
            try
            {
                Point3dCollection result;
                // Fewer than four points are returned unchanged.
                if (pt3dCollect.Count >= 4)
                {
                    // The first segment runs from point 0 to point 1.
                    Point3d ptSpnt = pt3dCollect[0];
                    Point3d ptSnxt = pt3dCollect[1];
                    // The last segment runs from the second-to-last point to the last.
                    Point3d ptEprv = pt3dCollect[pt3dCollect.Count - 2];
                    Point3d ptEpnt = pt3dCollect[pt3dCollect.Count - 1];

                    // Outlines whose ends already coincide are returned as they are.
                    if (!IsEqualPoints(ptEpnt, ptSpnt))
                    {
                        // Temporary lines that are never added to the database, used only for the
                        // intersection test.
                        Line lnTemp1 = new Line(ptSpnt, ptSnxt);
                        Line lnTemp2 = new Line(ptEprv, ptEpnt);

                        Point3dCollection retPnt3d = new Point3dCollection();
                        // The intersection is projected onto the world XY plane.
                        Plane plane = new Plane(new Point3d(0, 0, 0), new Vector3d(0, 0, 1));

                        // OnBothOperands counts only a crossing that lies within both segments.
                        lnTemp1.IntersectWith(lnTemp2, Intersect.OnBothOperands, plane, retPnt3d, IntPtr.Zero, IntPtr.Zero);

                        // Example: with a first segment from (0,0) to (10,0) and a last segment
                        // from (2,5) to (2,-5), both the first and last points become (2,0).
                        if (retPnt3d.Count != 0)
                        {
                            Point3d temp = retPnt3d[0];
                            // The same point is written to both ends, closing the outline.
                            pt3dCollect[0] = temp; pt3dCollect[pt3dCollect.Count - 1] = temp;

                            return pt3dCollect;
                        }
                        else
                            return pt3dCollect;
                    }
                    else
                        return pt3dCollect;
                }
                else
                    return pt3dCollect;
            }
            catch (System.Exception exception)
            {
                // On any error the input is returned unchanged.
                return pt3dCollect;
            }
        }

        /// <summary>
        /// 判斷由座標檢查是否相等 3d 或 2d
        /// </summary>
        /// <param name="is2d">是否判斷平面坐標</param>
        private bool IsEqualPoints(Point3d point1, Point3d point2, double tol = 0.000000005, bool is2d = false)
        {
            // With is2d set, Z is ignored and only the XY distance is compared.
            if (is2d)
            {
                Point2d tempPnt = new Point2d(point1.X, point1.Y);
                // Distance in the XY plane against the tolerance, 5e-9 by default.
                return tempPnt.GetDistanceTo(new Point2d(point2.X, point2.Y)) <= tol;
            }
            else
                return point1.DistanceTo(point2) <= tol;
        }

        /// <summary>
        /// 取得線物件總長
        /// </summary>
        private double CurveLengths(Curve curv)
        {
            try
            {
                // The distance at the end parameter is the full curve length.
                return curv.GetDistanceAtParameter(curv.EndParam);
            }
            catch
            {
                // A failed length query returns 0, so the caller treats the curve as too short to
                // use.
                return 0;
            }
        }

        /// <summary>
        /// 是世界坐標系
        /// </summary>
        private bool IsWcs()
        {
            // Reference origin and unit axis points of the world system.
            Point3d pt1 = new Point3d(0, 0, 0), ptx1 = new Point3d(1, 0, 0), pty1 = new Point3d(0, 1, 0);
            // UCSORG gives the origin of the current UCS.
            object ucsOrg = _app.GetSystemVariable("UCSORG");
            // A missing value falls back to the origin.
            Point3d ptUcs1 = ucsOrg != null ? (Point3d)ucsOrg : Point3d.Origin;
            object ucsXDir = _app.GetSystemVariable("UCSXDIR");
            // The X direction is read as a point and passed through ToWcs before comparison.
            Point3d ptxUcs1 = ToWcs(ucsXDir != null ? (Point3d)ucsXDir : Point3d.Origin);
            object ucsYDir = _app.GetSystemVariable("UCSYDIR");
            // The Y direction is handled the same way.
            Point3d ptyUcs1 = ToWcs(ucsYDir != null ? (Point3d)ucsYDir : Point3d.Origin);

            // Each coordinate is compared exactly, with no tolerance, so any difference reports a
            // non-world UCS.
            if (pt1.X != ptUcs1.X)
                return false;
            else if (pt1.Y != ptUcs1.Y)
                return false;
            else if (pt1.Z != ptUcs1.Z)
                return false;
            else if (ptx1.X != ptxUcs1.X)
                return false;
            else if (ptx1.Y != ptxUcs1.Y)
                return false;
            else if (ptx1.Z != ptxUcs1.Z)
                return false;
            else if (pty1.X != ptyUcs1.X)
                return false;
            else if (pty1.Y != ptyUcs1.Y)
                return false;
            else if (pty1.Z != ptyUcs1.Z)
                return false;
            else
                return true;
        }

        /// <summary>
        /// 轉成 WCS 世界坐標系
        /// </summary>
        private Point3d ToWcs(Point3d pointUcs)
        {
            // Uses the active document's editor.
            var doc = _app.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            // The current UCS as a matrix from UCS to WCS.
            Matrix3d mtxUcs2Wcs = ed.CurrentUserCoordinateSystem;
            // The point is transformed as a position, including the UCS origin.
            return pointUcs.TransformBy(mtxUcs2Wcs);
        }

        /// <summary>
        /// 將二維 Polyline 轉成輕量 Polyline
        /// </summary>
        /// <param name="isZvalue">若為假則 Z 值則設為相同平面</param>
        private Curve Poly2dToPoly(ObjectId id, bool isZvalue = true)
        {
            // Builds an in-memory lightweight polyline equivalent to a 2D polyline; null on
            // failure.
            try
            {
                // Opened through the current top transaction; false excludes erased objects.
                Polyline2d poly2D = (Polyline2d)id.GetObject(OpenMode.ForRead, false);

                // Never added to the database; the caller only reads its geometry.
                Polyline newPoly = new Polyline();

                // Spline-fitted types are sampled; every other type is converted directly.
                switch (poly2D.PolyType)
                {
                    // 曲線直接用取線座標方式 - 寫法
                    case (Poly2dType.QuadSplinePoly):
                    // Quadratic and cubic fitted polylines are both sampled the same way.
                    case (Poly2dType.CubicSplinePoly):
                        {
                            // Integer parameter steps run from the start parameter to the end
                            // parameter.
                            double stPara = poly2D.StartParam;
                            double edPara = poly2D.EndParam;

                            int Pn = 0;
                            // One vertex per parameter unit, joined by straight segments, so the
                            // fitted curve is approximated.
                            for (double i = stPara; i <= edPara; i++)
                            {
                                Point3d temPoint = poly2D.GetPointAtParameter(i);
                                // Pn grows by one each pass, so every vertex is appended at the
                                // end.
                                newPoly.AddVertexAt(Pn, new Point2d(temPoint.X, temPoint.Y), 0, 0, 0);
                                Pn += 1;
                            }

                            // Copies entity properties such as layer and color from the source.
                            newPoly.SetPropertiesFrom(poly2D);

                            // isZvalue keeps the source elevation; otherwise the result is placed
                            // at 0.
                            if (isZvalue)
                                newPoly.Elevation = poly2D.Elevation;
                            else
                                newPoly.Elevation = 0;

                            break;
                        }

                    // Simple and fit types are converted vertex by vertex, keeping bulges.
                    default:
                        {
                            // false means the new polyline does not take over the source's
                            // ObjectId, so the source stays untouched.
                            newPoly.ConvertFrom(poly2D, false);
                            // The elevation is forced to 0 only when isZvalue is false.
                            if (!isZvalue)
                                newPoly.Elevation = 0;
                            break;
                        }
                }

                // The caller uses the result in place of the source entity.
                return newPoly;

            }
            catch
            {
                // Any failure gives null.
                return null;
            }
        }

        /// <summary>
        /// 取得半徑
        /// </summary>
        private double GetRadiusFromBulge(double bulge, Point3d ptS, Point3d ptE)
        {
            // Radius = (chord/2) / sin(θ/2), where the included angle θ is 4·atan(bulge). For
            // bulge 1 and a chord of 10, sin(π/2) = 1, so the radius is 5.
            return Math.Abs(0.5 * Length2D(ptS, ptE) / Math.Sin(Math.Atan(bulge) * 2));
        }

        /// <summary>
        /// 取得圓心座標
        /// </summary>
        private Point3d GetBulgeCenterPnt(double bulge, Point3d ptS, Point3d ptE)
        {
            // Half the included angle minus π/2 gives the turn from the chord direction to the
            // center. For bulge 1 it is 0.
            double angleSE = Math.Atan(Math.Abs(bulge)) * 4.0 / 2 - Math.Atan(1) * 4.0 / 2;
            // Distance from the start point to the center, which equals the radius. With bulge
            // tan(π/8) and a chord from (0,0) to (10,0), angleSE is -π/4, so the distance is
            // 5/cos(π/4) ≈ 7.071.
            double length = Length2D(ptS, ptE) / 2 / Math.Cos(angleSE);

            // Direction of the chord from start to end.
            double angle = AngleFromXAxis(ptS, ptE);

            // In that example the positive bulge gives angle 0 - (-π/4) = π/4, so the center is
            // (5,5), to the left of the chord; a negative bulge mirrors it to the right.
            if (bulge > 0)
                return PolarPoint(ptS, angle - angleSE, length);
            else
                return PolarPoint(ptS, angle + angleSE, length);
        }

        /// <summary>
        /// 由 point 畫向量取得角度取得角度
        /// </summary>
        private double AngleFromXAxis(Point3d startPoint, Point3d endPoint)
        {
            // Only X and Y are used.
            Vector2d ve = new Vector2d(endPoint.X - startPoint.X, endPoint.Y - startPoint.Y);
            // Vector2d.Angle is measured counterclockwise from +X and lies in 0..2π.
            return ve.Angle;
        }

        /// <summary>
        /// 由 point 畫向量作平面率取得角度取得角度
        /// </summary>
        private double AngleFromXAxis(Point2d ptS, Point2d ptE)
        {
            // The same as the Point3d overload, for 2D points.
            Vector2d ve = new Vector2d(ptE.X - ptS.X, ptE.Y - ptS.Y);
            // A zero vector gives whatever Vector2d.Angle returns for it.
            return ve.Angle;
        }

        /// <summary>
        /// 求得兩點平面距離
        /// </summary>
        private double Length2D(Point3d startPoint, Point3d endPoint)
        {
            // Distance in the XY plane; Z is ignored.
            return Math.Sqrt(Math.Pow(endPoint.X - startPoint.X, 2) + Math.Pow(endPoint.Y - startPoint.Y, 2));
        }

        /// <summary>
        /// 角度與長度畫新座標
        /// </summary>
        private Point3d PolarPoint(Point3d point, double angle, double dist)
        {
            // Offsets X and Y along the angle and keeps the input point's Z.
            return new Point3d(point.X + dist * Math.Cos(angle), point.Y + dist * Math.Sin(angle), point.Z);
        }

        /// <summary>
        /// 求弧線角度
        /// </summary>
        private double TotalAngle(ARC arc)
        {
            // Sweep of the arc. For StartAngle 3π/2 and EndAngle π/2 the difference is -π, which
            // wraps to π.
            double ang2Ang = arc.EndAngle - arc.StartAngle;

            // A negative difference means the arc crosses angle 0, so a full turn is added.
            if (ang2Ang < 0)
                ang2Ang += Math.PI * 2;

            // The result lies in 0..2π.
            return ang2Ang;
        }

        /// <summary>
        /// 縮放顯示第二種方法 支援版
        /// </summary>
        /// <param name="ptMin">顯示區域開始點</param>
        /// <param name="ptMax">顯示區域結束點</param>
        /// <param name="ptCenter">座標中心點</param>
        /// <param name="factor">等比放大倍數</param>
        private void Zoom2(Point3d ptMin, Point3d ptMax, Point3d ptCenter, double factor)
        {
            // Zooms the active view to a box, to the drawing extents or around a center,
            // optionally scaled by factor. All errors are swallowed.
            try
            {
                // Works on the active document.
                var doc = _app.DocumentManager.MdiActiveDocument;
                Editor ed = doc.Editor;

                // The view record is a copy; changes take effect only through SetCurrentView.
                using (ViewTableRecord view = doc.Editor.GetCurrentView())
                {
                    // Supplies the extents when both corners are the origin.
                    Database db = doc.Database;
                    // CVPORT 1 is the paper space viewport, which uses the paper-space extents.
                    int cvport = Convert.ToInt32(_app.GetSystemVariable("CVPORT"));

                    // Determine the display range.
                    if (ptMin.Equals(Point3d.Origin))
                    {
                        // Both corners at the origin select the drawing extents instead of a box.
                        if (ptMax.Equals(Point3d.Origin))
                        {
                            // Model space uses the model extents.
                            if (db.TileMode == true)
                            {
                                // Lower corner of the model extents.
                                ptMin = db.Extmin;
                                ptMax = db.Extmax;
                            }
                            else if (cvport == 1)
                            {
                                // Paper space extents.
                                ptMin = db.Pextmin;
                                ptMax = db.Pextmax;
                            }
                            else
                            {
                                // A model space viewport seen from a layout uses the model
                                // extents.
                                ptMin = db.Extmin;
                                ptMax = db.Extmax;
                            }
                        }
                    }

                    // Get transformation matrix to transform WCS to DCS.
                    Matrix3d matWorldToDcs;
                    // The matrix is built as view-plane to world: plane, then shift to the target,
                    // then twist. It is inverted before use.
                    matWorldToDcs = Matrix3d.PlaneToWorld(view.ViewDirection);
                    // Moves the view plane to the view target.
                    matWorldToDcs = Matrix3d.Displacement(view.Target - Point3d.Origin) * matWorldToDcs;
                    // Applies the view twist about the view direction.
                    matWorldToDcs = Matrix3d.Rotation(-view.ViewTwist, view.ViewDirection, view.Target) * matWorldToDcs;

                    // Get point in DCS to zoom to the area.
                    if (!(ptCenter.DistanceTo(Point3d.Origin) == 0))
                    {
                        // The ptCenter point is specified - calculate point in DCS.
                        ptMin = new Point3d(ptCenter.X - (view.Width / 2), ptCenter.Y - (view.Height / 2), 0);
                        // With a center given, the box is the current view's size around that
                        // center.
                        ptMax = new Point3d((view.Width / 2) + ptCenter.X, (view.Height / 2) + ptCenter.Y, 0);
                    }

                    // Placeholder, replaced just below.
                    var minMax = new Extents3d(ptMin, ptMax);

                    // A temporary line's extents put each corner's coordinates in min/max order:
                    // corners (10,5) and (2,8) become (2,5) and (10,8).
                    using (var tmpLine = new Line(ptMin, ptMax))
                    {
                        // The normalized box is used from here on.
                        minMax = new Extents3d(tmpLine.GeometricExtents.MinPoint, tmpLine.GeometricExtents.MaxPoint);
                    }

                    // Width to height ratio of the current view, kept when the height is adjusted.
                    var ratio = view.Width / view.Height;

                    // Convert the extents from WCS to DCS.
                    matWorldToDcs = matWorldToDcs.Inverse();
                    // The box is now in display coordinates.
                    minMax.TransformBy(matWorldToDcs);

                    double width, height;
                    Point2d lastCenter;

                    // With a center given, the current view size is kept and only the center
                    // moves.
                    if (!(ptCenter.DistanceTo(Point3d.Origin) == 0))
                    {
                        // Calculate the width and height.
                        width = view.Width;
                        // Height of the current view.
                        height = view.Height;

                        // Convert the ptCenter point to DCS.
                        // Specified by the user - convert the specified point.
                        if (factor == 0)
                            ptCenter = ptCenter.TransformBy(matWorldToDcs);

                        // The given center becomes the new view center.
                        lastCenter = new Point2d(ptCenter.X, ptCenter.Y);
                    }
                    else
                    {
                        // Calculate the width and height.
                        width = Math.Abs(minMax.MaxPoint.X - minMax.MinPoint.X);
                        // Box height in display coordinates.
                        height = Math.Abs(minMax.MaxPoint.Y - minMax.MinPoint.Y);

                        // Convert the global center point to DCS.
                        lastCenter = new Point2d((minMax.MaxPoint.X + minMax.MinPoint.X) * 0.5, (minMax.MaxPoint.Y + minMax.MinPoint.Y) * 0.5);
                    }

                    // Adjust the height or width of the view.
                    if (width > (height * ratio))
                        height = width / ratio;

                    // Example: a 100 by 50 box with ratio 1.6 has width 100 above 80, so the
                    // height becomes 62.5; factor 2 then gives a 200 by 125 view. When the width
                    // is not above height times ratio, the width is left as it is.
                    if (!(factor == 0))
                    {
                        // Height scaled by factor.
                        view.Height = height * factor;
                        // Width scaled by the same factor.
                        view.Width = width * factor;
                    }

                    // Zoom to specified view.
                    view.CenterPoint = lastCenter;
                    // Applying the modified copy is what changes the screen.
                    doc.Editor.SetCurrentView(view);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Point3d 轉 Point2d
        /// </summary>
        private Point2d Conv2d(Point3d pt)
        {
            // Drops Z.
            return new Point2d(pt.X, pt.Y);
        }

        /// <summary>
        /// 是否為數值 float
        /// </summary>
        private bool IsNumeric(string s)
        {
            // Parses with the current culture; the parsed value is discarded.
            return float.TryParse(s, out var val);
        }

        /// <summary>
        /// 取得兩端點夾角
        /// </summary>
        private double GetEncloseAng(Point3d vSpnt, Point3d vIpnt, Point3d vEpnt)
        {
            // Side lengths of the triangle formed by the three points; the angle is taken at
            // vIpnt.
            double sm = vSpnt.DistanceTo(vIpnt), mj = vIpnt.DistanceTo(vEpnt), sj = vSpnt.DistanceTo(vEpnt);
            // Law of cosines. For (1,0), (0,0), (0,1) the sides are 1, 1 and √2, the cosine is 0
            // and the angle is π/2. A point equal to vIpnt divides by zero.
            return Math.Acos((Math.Pow(sm, 2.0) + Math.Pow(mj, 2.0) - Math.Pow(sj, 2.0)) / (2.0 * sm * mj));
        }

        /// <summary>
        /// 轉動角度
        /// </summary>
        private double GetTWAng()
        {
            // ang 是在座標以逆時針計算旋轉角度 -> 因為想順時針讀取方向：轉旋轉方向
            // 故 ang 照逆時針計算後要將結果為順時針計算
            double ang = (double)_app.GetSystemVariable("VIEWTWIST");

            // A nonzero twist is turned into its clockwise equivalent; π/6 becomes 11π/6.
            if (!(ang == 0d))
            {
                // 2π minus the counterclockwise twist.
                ang = Math.PI * 2d - ang;
            }
            // 0 stays 0.
            return ang;
        }
        #endregion

        #region 格式化數字字串 - 轉字串表示

        /// <summary>
        /// 格式化數字字串 - 轉字串表示
        /// </summary>
        /// <param name="isThousand">是否要數字千字號分隔</param>
        /// <returns>Format string to show value</returns>
        private string GetFormat(short dec, bool isThousand = false)
        {
            // Builds a format string from a count of decimals. A positive dec gives "0." followed
            // by that many zeros, and 6 gives "0.000000". Zero or a negative count gives "#,##0"
            // with isThousand set, else an empty string.
            if (!(dec == 0) && !(dec < 0))
            {
                // One '0' per required decimal.
                string decStr = new string('0', dec);
                if (isThousand)
                {
                    // Thousands separators plus fixed decimals.
                    return "#,##0." + decStr;
                }
                else
                    return "0." + decStr;
            }
            else if (isThousand)
            {
                // An integer with thousands separators.
                return "#,##0";
            }
            else
                return "";
        }
        #endregion

        #region 取得物件上的點座標 - 線物件型態轉换正規劃多邊形
        /// <summary>
        /// 取得物件上的點座標 - 線物件型態轉换正規劃多邊形
        /// </summary>
        /// <param name="ent">線物件類型</param>
        /// <param name="dupTol">字串重複處理，專門針對座標小數點後位數配合是否重複使用</param>
        /// <returns>Point3DCollection</returns>
        private Point3dCollection GetPolyCoords(Entity ent, int dupTol = 6)
        {
            // Returns the distinct vertices of a lightweight, 2D or 3D polyline, including Z. Any
            // other entity type gives an empty collection, and a failure gives null.
            try
            {
                // With the default dupTol of 6, coordinates are compared to six decimals.
                string strFormat = GetFormat((short)dupTol);
                // Keys are the X, Y and Z text joined together; a vertex whose key was seen before
                // is dropped.
                Dictionary<string, string> chkDic = new Dictionary<string, string>();
                // Filled in vertex order.
                Point3dCollection retPoints = new Point3dCollection();

                if (ent is Polyline)
                {
                    // Reached only for a lightweight polyline.
                    Polyline pl = ent is Polyline ? (Polyline)ent : null;
                    if (pl != null)
                    {
                        // The elevation becomes Z for every vertex, since lightweight vertices are
                        // 2D.
                        double elev = pl.Elevation;

                        for (int j = 0; j <= pl.NumberOfVertices - 1; j++)
                        {
                            // Vertex coordinates, without bulge information.
                            var pt2d = pl.GetPoint2dAt(j);
                            Point3d pt3d = new Point3d(pt2d.X, pt2d.Y, elev);
                            // Six-decimal key for X, Y and Z.
                            string str = Strings.Format(pt3d.X, strFormat) + Strings.Format(pt3d.Y, strFormat) + Strings.Format(pt3d.Z, strFormat);
                            if (!chkDic.ContainsKey(str))
                            {
                                // Only the first occurrence of a position is kept.
                                retPoints.Add(pt3d);
                                chkDic.Add(str, "");
                            }
                        }
                    }

                }
                else if (ent is Polyline2d)
                {
                    // Reached only for a 2D heavyweight polyline.
                    Polyline2d pl2 = ent is Polyline2d ? (Polyline2d)ent : null;
                    if (pl2 != null)
                    {
                        // Enumerates the vertex ids of the polyline.
                        foreach (var aId in pl2)
                        {
                            ObjectId aId2 = aId != null ? (ObjectId)aId : ObjectId.Null;
                            // Vertices are opened for write through the current top transaction;
                            // only Position is read.
                            Point3d pt3d = ((Vertex2d)aId2.GetObject(OpenMode.ForWrite)).Position;
                            // Six-decimal key, as for lightweight polylines.
                            string str = Strings.Format(pt3d.X, strFormat) + Strings.Format(pt3d.Y, strFormat) + Strings.Format(pt3d.Z, strFormat);
                            if (!chkDic.ContainsKey(str))
                            {
                                retPoints.Add(pt3d);
                                chkDic.Add(str, "");
                            }
                        }
                    }

                }
                else if (ent is Polyline3d)
                {
                    // Reached only for a 3D polyline.
                    Polyline3d pl3 = ent is Polyline3d ? (Polyline3d)ent : null;
                    if (pl3 != null)
                    {
                        foreach (var k in pl3)
                        {
                            ObjectId aId = k != null ? (ObjectId)k : ObjectId.Null;
                            // Opened for write and read the same way as 2D vertices.
                            Point3d pt3d = ((PolylineVertex3d)aId.GetObject(OpenMode.ForWrite)).Position;
                            // Six-decimal key for X, Y and Z.
                            string str = Strings.Format(pt3d.X, strFormat) + Strings.Format(pt3d.Y, strFormat) + Strings.Format(pt3d.Z, strFormat);
                            if (!chkDic.ContainsKey(str))
                            {
                                retPoints.Add(pt3d);
                                chkDic.Add(str, "");
                            }
                        }
                    }
                }

                // Vertices in order, each position once.
                return retPoints;
            }
            catch
            {
                // Any exception gives null; IsRectangle then fails through its own catch.
                return null;
            }

        }
        #endregion

        #region IsEqual

        /// <summary>
        /// 比較兩值較小容錯值
        /// </summary>
        private bool IsEqual(object val1, object val2, object tol)
        {
            // Late-bound |val1 - val2| <= tol through the Visual Basic runtime, so it accepts any
            // numeric boxed values.
            return Operators.ConditionalCompareObjectLessEqual(NewLateBinding.LateGet(null, typeof(Math), "Abs", new object[]
                        {
                    Operators.SubtractObject(val1, val2)
                        }, null, null, null), tol, true);
        }

        #endregion

        #region IsRectangle

        /// <summary>
        /// 是否為矩形
        /// </summary>
        private bool IsRectangle(Entity ent, ref Point3dCollection ptList, double angleTol = 0.00018, bool isLowerLeft = false, bool checkRotated = true)
        {
            // Reports whether the entity's distinct vertices contain exactly four right-angled
            // corners. On success ptList is replaced with those corners in sorted order. With
            // checkRotated false, a rectangle turned away from the axes is rejected.
            try
            {
                if (ent is Polyline && ent is Polyline3d && ent is Polyline2d)
                    return false;

                // Repeated vertices are removed first, so a closing vertex does not count as a
                // corner.
                Point3dCollection points = GetPolyCoords(ent);
                // Collects the vertices whose corner angle is within tolerance of π/2.
                Point3dCollection allPoints = new Point3dCollection();

                // Tests the corner at each vertex from index 1 onward; the last vertex wraps round
                // to vertex 0 as its next neighbour.
                for (int i = 1, loopTo = points.Count - 1; i <= loopTo; i++)
                {
                    // Previous, current and next vertex, wrapping at the end of the list.
                    Point3d ptPrev = points[i - 1], ptNext = points[i], ptNext2 = i != points.Count - 1 ? points[i + 1] : points[0];
                    // The angle at the middle point comes from the law of cosines and is compared
                    // with π/2 within angleTol.
                    if (IsEqual(GetEncloseAng(ptPrev, ptNext, ptNext2), Math.PI / 2, angleTol))
                        allPoints.Add(ptNext);
                }

                // The corner at vertex 0 is not tested in the loop; it is checked only when the
                // other corners already gave three right angles.
                if (allPoints.Count == 3)
                {
                    // The neighbours of vertex 0 are the last vertex and vertex 1.
                    Point3d ptPrev = points[points.Count - 1], ptNext = points[0], ptNext2 = points[1];
                    // The same tolerance test for the corner at vertex 0.
                    if (IsEqual(GetEncloseAng(ptPrev, ptNext, ptNext2), Math.PI / 2, angleTol))
                        allPoints.Add(ptNext);
                }

                // Exactly four right-angled corners are needed; any other count returns false.
                if (allPoints.Count == 4)
                {
                    // The negated twist angle is handed to the sorter.
                    double TWAng = 0 - GetTWAng();
                    Point3d[] sortPoints = new Point3d[allPoints.Count];
                    // Copied into an array for sorting.
                    allPoints.CopyTo(sortPoints, 0);

                    // The corners are sorted twice with ZPointSort3d: first with a tolerance of
                    // 1e-9, then with one tenth of the distance between the first two sorted
                    // corners.
                    Array.Sort(sortPoints, new ZPointSort3d(ZSort.SortType.SortZ, false, TWAng, false, 0.000000001));
                    // For example, first two corners 10 apart give a tolerance of 1 for the second
                    // sort.
                    double dupTemp = Length2D(sortPoints[0], sortPoints[1]) * 0.1;
                    // Second sort with the distance-based tolerance.
                    Array.Sort(sortPoints, new ZPointSort3d(ZSort.SortType.SortZ, false, TWAng, false, dupTemp));

                    // 不允許旋轉
                    if (!checkRotated)
                    {
                        // The edge from corner 0 to corner 1 must point along +X within angleTol;
                        // an edge at π fails too, since Vector2d angles run 0..2π.
                        if (!IsEqual(AngleFromXAxis(sortPoints[0], sortPoints[1]), 0, angleTol))
                            return false;
                    }

                    if (isLowerLeft)
                    {
                        // Lower-left order: sorted corners 2, 3, 1, 0.
                        ptList = new Point3dCollection(new Point3d[] {
                                    sortPoints[2],
                                    sortPoints[3],
                                    sortPoints[1],
                                    sortPoints[0]
                                    });
                    }
                    else
                    {
                        // Default order: sorted corners 0, 1, 3, 2.
                        ptList = new Point3dCollection(new Point3d[] {
                                    sortPoints[0],
                                    sortPoints[1],
                                    sortPoints[3],
                                    sortPoints[2]
                                    });
                    }

                    // ptList now holds the four corners in the chosen order.
                    return true;
                }

                else
                    return false;
            }
            catch
            {
                // Any exception, including a null vertex list, reports the shape as not a
                // rectangle.
                return false;
            }

        }
        #endregion
        #endregion
    }
}
