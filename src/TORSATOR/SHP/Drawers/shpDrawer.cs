/*
 * Draws shapefile shapes into a ZwCAD drawing inside one transaction, styled after a template
 * block definition. The areal drawer can first redirect drawing into a newly created block. It
 * then draws one contour per part and adds hatches and symbols through a SHP_Drawers composite.
 * Last, it erases the contours when the template holds no polylines. SHP_Drawers runs its child
 * drawers in the order they were added, and the multipart variant then moves everything they drew
 * into one block. The remaining classes draw a centred fixed-length line, a hatch rebuilt from a
 * template hatch over given boundaries, and lock symbol geometry measured from a contour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.ApplicationServices;
using DotSpatial.Data;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Colors;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using Library;
using System.Data;
using TORSATOR.SHP.Drawers;
using TORSATOR.SHP.Drawers.Components;
using System.Collections;

namespace TORSATOR.SHP.Drawers
{
    internal class SHP_ArealShapeDrawer : SHP_ShapeDrawer
    {
        /// <summary>
        /// Template block definition whose polylines and hatches set the style of the drawn
        /// contours and fillings; null means plain contours with no fillings.
        /// </summary>
        protected BlockTableRecord origin;
        /// <summary>
        /// Set only by initSpace; when non-null it becomes the result reported by Drawn and Items.
        /// </summary>
        private BlockReference spaceReference;
        /// <summary>
        /// Hatch and symbol drawers are collected here during drawFilling and drawn together at its
        /// end.
        /// </summary>
        public SHP_Drawers Fillings;
        protected List<SHP_PolylinePartDrawer> ContoursDrawers = new List<SHP_PolylinePartDrawer>();
        private List<Polyline> _formatPolylines = new List<Polyline>();

        public SHP_ArealShapeDrawer(Shape shape, Library.Config cfg, BlockTableRecord origin, 
            ref BlockTableRecord Space, 
            ref Transaction tr) : base(shape, cfg, ref Space, ref tr)
        {
            this.origin = origin;
            Fillings = new SHP_Drawers(config, ref space, ref tr);
        }
        
        /// <summary>
        /// The order matters: initSpace swaps space for the new block definition before anything is
        /// drawn, and the fillings need the contour ids that drawContours produces.
        /// </summary>
        public override void Draw()
        {
            if (drawInBlock())
                initSpace();

            drawAxis();
            initContours();
            drawContours();
            drawFilling();
            onDrawingComplete();
        }

        /// <summary>
        /// Runs only when the template exists and has more than one entity; the outer loop is drawn
        /// on its own and passed to SHP_HiddenAxis to format.
        /// </summary>
        private void drawAxis()
        {
            if (origin == null)
                return;

            if (origin.Cast<ObjectId>().Count() == 1)
                return;

            PartRange outerLoop = new TORSATOR.SHP.services.SHP_ExternalLoopFinder(_shape.Range.Parts).Find();
            SHP_PolylinePartDrawer outerDrawer = new SHP_PolylinePartDrawer(outerLoop, ref space, ref tr);
            outerDrawer.Draw();
            SHP_HiddenAxis axis = new SHP_HiddenAxis(outerDrawer.Drawn, tr);
            axis.Format();
        }

        /// <summary>
        /// When the template contains polylines, each part is drawn as those selected polylines;
        /// otherwise the part is drawn through the template block as a whole.
        /// </summary>
        private void initContours()
        {
            List<Polyline> source = FormatPolylines();
            foreach (PartRange part in _shape.Range.Parts)
            {
                SHP_PolylinePartDrawer drawer;
                if (origin == null)
                    drawer = new SHP_PolylinePartDrawer(part, ref space, ref tr);

                if (source.Count > 0)
                    drawer = new SHP_Polygons_AsSelectedPolylines(part, source, ref space, ref tr);
                else
                    drawer = new SHP_Polygons_AsInBlock(part, origin, ref space,spaceReference, ref tr);
                
                ContoursDrawers.Add(drawer);
            }
        }

        /// <summary>
        /// Caches the template's polylines, opened for read in the current transaction. If the
        /// template has none, the empty cache causes a fresh scan on each call.
        /// </summary>
        private List<Polyline> FormatPolylines()
        {
            if (_formatPolylines.Count > 0)
                return _formatPolylines;

            if (origin == null)
                return _formatPolylines;

            BlockTableRecordEnumerator enumerator = origin.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if(enumerator.Current.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Polyline))))
                    _formatPolylines.Add(tr.GetObject(enumerator.Current, OpenMode.ForRead) as Polyline);
            }
            return _formatPolylines;
        }

        private void drawContours()
        {
            // The loop casts every contour drawer to SHP_FormatedPolyLineDrawer, so each one added
            // by initContours must be of that type.
            foreach (SHP_FormatedPolyLineDrawer drawer in ContoursDrawers)
            {
                drawer.Draw();
            }
        }

        /// <summary>
        /// Adds one hatch drawer per template hatch, then a symbol drawer if the config names a
        /// "Symbol", and draws all of them in that order.
        /// </summary>
        private void drawFilling()
        {
            if(origin == null)
                return;

            BlockTableRecordEnumerator enumerator = origin.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Hatch))))
                    addHatchDrawer(tr.GetObject(enumerator.Current, OpenMode.ForRead) as Hatch);
            }

            if (config.Has("Symbol"))
                addSymbolDrawer();
            Fillings.Draw();
        }

        /// <summary>
        /// The drawer receives ref space at this point, which is after initSpace, so the hatch goes
        /// into the block definition when one was created.
        /// </summary>
        private void addHatchDrawer(Hatch org)
        {
            if (org == null)
                return;
            var drawer = new SHP_Hatch_ShapeDrawer(org, Contours, config, ref space, ref tr);
            Fillings.Add(drawer);
        }

        /// <summary>
        /// A fresh collection is built on every access, joining the Items of all contour drawers in
        /// the order they were added; these ids become the hatch boundaries.
        /// </summary>
        private ObjectIdCollection Contours
        {
            get
            {
                ObjectIdCollection result = new ObjectIdCollection();
                ContoursDrawers.ForEach(d => result.Add(d.Items));
                return result;
            }
        }

        /// <summary>
        /// The symbol block is looked up by name and placed using the largest contour by area.
        /// </summary>
        private void addSymbolDrawer()
        {
            BlockTableRecord symbol = Blocks.ByName(SymbolName);
            SHP_Symbol_Drawer drawer = new SHP_Symbol_Drawer(BiggestContour, symbol, config, ref space, ref tr);
            Fillings.Add(drawer);
        }

        virtual protected string SymbolName
        {
            get
            {
                if (config == null)
                    return "";
                else
                    return config.AsString("Symbol");
            }
        }

        /// <summary>
        /// Erasure clears each Drawn, so Drawn falls back to fillings or null afterward.
        /// </summary>
        private void onDrawingComplete()
        {
            if (needToEraseContour())
            {
                ContoursDrawers.ForEach(c => { c.Drawn.Erase(); c.Drawn = null; });
            }
        }

        /// <summary>
        /// Contours are erased only when a template exists and contains no polyline. In that case
        /// they served only as hatch boundaries and have no style of their own to show.
        /// </summary>
        virtual protected bool needToEraseContour()
        {
            if (origin == null)
                return false;

            BlockTableRecordEnumerator enumerator = origin.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Polyline))))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A block is used for multi-part shapes, when the JoinAsBlock config value is "+", or when
        /// the template has more than one entity.
        /// </summary>
        virtual protected bool drawInBlock()
        {
            if (_shape.Range.NumParts > 1)
                return true;
            else if (configRequiresJoinAsBlock())
                return true;
            else if(originHasManyEntities())
                return true;

            return false;
        }

        private bool configRequiresJoinAsBlock()
        {
            return string.Compare(config.AsString("JoinAsBlock"), "+") == 0;
        }

        /// <summary>
        /// Precedence is the wrapping block reference, then the first filling, then the first
        /// contour, and otherwise null.
        /// </summary>
        public override Entity Drawn
        {
            get
            {
                if (spaceReference != null)
                    return spaceReference;
                else if(Fillings.Count > 0)
                    return Fillings[0].Drawn;
                else if (ContoursDrawers != null && ContoursDrawers.Count > 0)
                    return ContoursDrawers[0].Drawn;
                else
                    return null;
            }
        }

        /// <summary>
        /// This follows the same precedence as Drawn. With a block the base items are returned;
        /// otherwise the ids come from the fillings or else from all contours.
        /// </summary>
        public override ObjectIdCollection Items
        {
            get
            {
                if (spaceReference != null)
                    return base.Items;
                else if(Fillings.Count > 0)
                {
                    ObjectIdCollection odc = new ObjectIdCollection();
                    odc.Add(Fillings.Items);
                    return odc;
                }
                else if(ContoursDrawers != null && ContoursDrawers.Count > 0)
                {
                    ObjectIdCollection result = new ObjectIdCollection();
                    ContoursDrawers.ForEach(d => result.Add(d.Items));
                    return result;
                }
                else
                    return null;
            }
        }

        private bool originHasManyEntities()
        {
            if (origin == null)
                return false;

            IEnumerable<ObjectId> elements = origin.Cast<ObjectId>();
            int total = elements.Count();
            return total > 1;
        }

        /// <summary>
        /// The factory builds a block definition and a reference to it. From here on space points
        /// to the definition, so later drawing lands inside the block. The reference is marked as
        /// an area drawn as a block.
        /// </summary>
        protected void initSpace()
        {
            TORSATOR.SHP.services.ShpSpaceFactory factory = new TORSATOR.SHP.services.ShpSpaceFactory(origin, space, tr, symbolnameprefix);
            factory.Create();
            space = factory.Definition;
            spaceReference = factory.Reference;
            TORSATOR.SHP.model.ShpAreaAsBlock.Mark(spaceReference, tr);
        }

        /// <summary>
        /// Contours drawn as selected polylines contribute every polyline they produced; other
        /// drawers contribute their Drawn when it is a polyline. The largest by area is then
        /// chosen.
        /// </summary>
        private Polyline BiggestContour
        {
            get
            {
                if (ContoursDrawers == null)
                    return null;

                if (ContoursDrawers.Count == 0)
                    return null;

                Polyline result = null;
                List<Polyline> contours = new List<Polyline>();
                foreach (var drawer in ContoursDrawers)
                {
                    if(drawer is TORSATOR.SHP.Drawers.Components.SHP_Polygons_AsSelectedPolylines)
                    {
                        ObjectIdCollection items = (drawer as TORSATOR.SHP.Drawers.Components.SHP_Polygons_AsSelectedPolylines).AllDrawns;
                        foreach (ObjectId id in items)
                        {
                            contours.Add(tr.GetObject(id, OpenMode.ForRead) as Polyline);
                        }
                        continue;
                    }
                    Polyline c = drawer.Drawn as Polyline;
                    if (c == null)
                        continue;

                    contours.Add(c);
                    if(result == null)
                        result = c;
                    if(c.Area > result.Area)
                        result = c;
                }
                return selectBiggest(contours);
            }
        }

        /// <summary>
        /// Returns the first polyline with the largest area, or null for a null or empty list; on
        /// equal areas the earlier one wins because the comparison is strict.
        /// </summary>
        private Polyline selectBiggest(List<Polyline> polylines)
        {
            if (polylines == null)
                return null;
            else if (polylines.Count == 0)
                return null;

            Polyline result = polylines.First();
            polylines.ForEach(p => { if (p.Area > result.Area) result = p; });
            return result;
        }

        /// <summary>
        /// Prefix for symbol block names: with a template named "LAKE" it gives "LAKE_"; without a
        /// template it uses the config name, and with neither it gives "".
        /// </summary>
        protected string symbolnameprefix
        {
            get
            {
                if (origin != null)
                    return origin.Name + "_";
                else if (config != null)
                    return config.Name + "_";
                else
                    return "";
            }
        }
    }

    /// <summary>
    /// Composite drawer: Draw runs the children in insertion order, and Drawn, Items and config are
    /// all derived from those children.
    /// </summary>
    class SHP_Drawers : SHP_Drawer
    {
        public SHP_Drawers(Library.Config config, ref BlockTableRecord space, ref Transaction tr) : base(config, ref space, ref tr)
        {

        }

        protected List<SHP_Drawer> _drawers = new List<SHP_Drawer>();

        public override void Draw()
        {
            _drawers.ForEach(d => d.Draw());
        }

        public void Add(SHP_Drawer drawer)
        {
            _drawers.Add(drawer);
        }

        /// <summary>
        /// The getter reports the first child's config, or null when there are no children. The
        /// setter pushes the value to every current child, so children added later do not receive
        /// it.
        /// </summary>
        override public Library.Config config
        {
            get
            {
                return _drawers.Count == 0 ? null : _drawers.First().config;
            }
            set
            {
                _drawers.ForEach(d => d.config = value);
            }
        }

        /// <summary>
        /// Each child contributes one id, that of its Drawn entity, so every child must have drawn
        /// something before this is read.
        /// </summary>
        public override ObjectIdCollection Items
        {
            get
            {
                ObjectIdCollection result = new ObjectIdCollection();
                _drawers.ForEach(d => result.Add(d.Drawn.ObjectId));
                return result;
            }
        }

        public int Count
        {
            get => _drawers.Count;
        }

        public SHP_Drawer this[int i]
        {
            get => _drawers[i];
        }

        /// <summary>
        /// Returns the first child's Drawn for any non-empty list, and null when the list is empty.
        /// </summary>
        public override Entity Drawn
        {
            get
            {
                if (_drawers.Count == 1)
                    return _drawers.First().Drawn;
                else if (_drawers.Count == 0)
                    return null;
                else
                    return _drawers.First().Drawn;

            }
        }

    }

    /// <summary>
    /// Draws all its parts and then moves everything they drew into one block, which is inserted
    /// into the current space.
    /// </summary>
    class SHP_MultiPartDrawer : SHP_Drawers
    {
        private Shape Shape;
        private DataColumnCollection DataColumns;
        BlockReference batchBlock;
        public SHP_MultiPartDrawer(Shape shape, DataColumnCollection data, ref BlockTableRecord space, ref Transaction tr) : base(null, ref space, ref tr)
        {
            Shape = shape;
            DataColumns = data;
        }

        public override void Draw()
        {
            base.Draw();

            joinAsBlock();
        }

        /// <summary>
        /// Reads the shape attribute in the KOD10K column; a missing column or a null value gives
        /// "".
        /// </summary>
        public string spaceBlockName
        {
            get
            {
                int i = DataColumns.IndexOf("KOD10K");
                object data = i < 0 ? null : Shape.Attributes[i];
                if (data == null)
                    return "";
                else
                    return (string)data;
            }
        }

        /// <summary>
        /// The new block is created under spaceBlockName and the drawn items are deep-cloned into
        /// it; only after that are the originals erased. The block is inserted at the origin in the
        /// current space with colour index 1, and space then points at the new block.
        /// </summary>
        private void joinAsBlock()
        {
            Document doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            {
                BlockTableRecord blockThis = BlockFactory.CreatePseudoAnonymous(spaceBlockName, tr);
                IdMapping mapping = new IdMapping();
                db.DeepCloneObjects(Items, blockThis.ObjectId, mapping, true);
                foreach (ObjectId id in Items) tr.GetObject(id, OpenMode.ForWrite).Erase();

                // Create and insert new block reference
                batchBlock = new BlockReference(Point3d.Origin, blockThis.ObjectId);
                batchBlock.Insert(space.ObjectId, tr);

                batchBlock.ColorIndex = 1;
                space = blockThis;
            }
        }

        public override Entity Drawn => batchBlock;
    }
    
    /// <summary>
    /// Replaces a part with a straight segment of fixed length, centred on the midpoint between the
    /// part's first and last vertex.
    /// </summary>
    class SHP_FixedLengthLineDrawer : SHP_FormatedPolyLineDrawer
    {
        private double length;
        public SHP_FixedLengthLineDrawer(PartRange part, double length, BlockTableRecord format, ref BlockTableRecord space, ref Transaction tr) : base(part,  format, ref space, ref tr)
        {
            this.length = length;
        }

        /// <summary>
        /// Example: first vertex (0,0), last (10,0) and length 4 give centre (5,0) and shift (2,0),
        /// so the segment runs from (3,0) to (7,0). Vertices between the ends do not matter.
        /// </summary>
        override protected Polyline sketch()
        {
            var result = new Polyline();
            Vertex vs = _part.ElementAt(0);
            Vertex ve = _part.ElementAt(_part.NumVertices - 1);
            Point2d p = new Point2d(vs.X, vs.Y);
            Point2d p1 = new Point2d(ve.X, ve.Y);
            Vector2d v = p1 - p;
            Point2d center = p + v * 0.5;
            Vector2d shiftVector = v / v.Length * (length * 0.5);
            Point2d start = center - shiftVector;
            Point2d end = center + shiftVector;
            result.AddVertexAt(0, start, 0, 0, 0);
            result.AddVertexAt(1, end, 0, 0, 0);
            Add(result);
            return result;
        }
    }

    /// <summary>
    /// Rebuilds a template hatch over the given boundary ids, copying its pattern and properties
    /// onto the new hatch.
    /// </summary>
    class SHP_Hatch_ShapeDrawer : SHP_ShapeDrawer
    {
        private Hatch origin;
        private Hatch Fill;
        private ObjectIdCollection contours;
        public SHP_Hatch_ShapeDrawer(Hatch org, ObjectIdCollection contours, Library.Config cfg, ref BlockTableRecord Space, ref Transaction tr) : base(null, cfg, ref Space, ref tr)
        {
            origin = org;
            this.contours = contours;
        }

        /// <summary>
        /// Each boundary id becomes its own loop. The pattern is set to SOLID first and then to the
        /// template's pattern. Any exception is printed and drawing goes on, so origin and
        /// properties are still applied.
        /// </summary>
        public override void Draw()
        {
            Fill = new Hatch();
            Add(Fill);
            try
            {
                foreach (ObjectId id in contours)
                    Fill.AppendLoop(HatchLoopTypes.Default, new ObjectIdCollection { id });

                Fill.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
                Fill.Associative = true;

                Fill.SetHatchPattern(origin.PatternType, origin.PatternName);

                Fill.EvaluateHatch(true);
            }
            catch (System.Exception e)
            {
                ZWLibrary.ZWPrinter.Print(e);
            }

            Fill.Origin = CalculateOrigin();
            format(Fill, origin);
            if (!needToExplodeHatch())
                return;
            formatFillLines();
        }

        /// <summary>
        /// The hatch origin is the start point of the first boundary that opens as a polyline; if
        /// none does, it is the world origin.
        /// </summary>
        private Point2d CalculateOrigin()
        {
            foreach (ObjectId id in contours)
            {
                Polyline p = tr.GetObject(id, OpenMode.ForRead) as Polyline;
                if (p != null)
                    return p.StartPoint.As2D();
            }
            return Point2d.Origin;
        }

        private void format(Hatch hatch, Hatch origin)
        {
            ZWLibrary.Decorators.PropertiesClone.Format(hatch, origin);
        }

        /// <summary>
        /// The patterned hatch is exploded into lines. Each line becomes a polyline in space with
        /// the hatch's properties, and each gets FillWidth as constant width when it is above
        /// 0.0001.
        /// </summary>
        private void formatFillLines()
        {
            DBObjectCollection dbCollection = new DBObjectCollection();
            Fill.Explode(dbCollection);
            IEnumerator e = dbCollection.GetEnumerator();
            List<Polyline> result = new List<Polyline>();
            while (e.MoveNext())
            {
                Line l = e.Current as Line;
                Polyline p = default;
                ZWLibrary.ZWDrawer.AddPolyline(l.StartPoint,l.EndPoint,tr,out p, space);
                ZWLibrary.Decorators.PropertiesClone.Format(p, Fill);
                result.Add(p);
            }
            double width = config.AsDouble("FillWidth", 0);
            if (width > 0.0001)
                result.ForEach(l => l.ConstantWidth = width);
        }

        /// <summary>
        /// Exploding happens only for a non-SOLID pattern with a config whose FillWidth is above
        /// 0.0001.
        /// </summary>
        private bool needToExplodeHatch()
        {                       
            if(string.Compare(Fill.PatternName, "SOLID") == 0)
                return false;

            if (config == null)
                return false;

            if (config.AsDouble("FillWidth", 0) > 0.0001)
                return true;

            return false;
        }
        
        public override Entity Drawn => Fill;
    }

    class SHP_LockDrawer : SHP_DrawerArea
    {
        public SHP_LockDrawer(PartRange part, BlockTableRecord formatAsBlockDef
            , ref BlockTableRecord space, ref Transaction tr) : base(part,
            formatAsBlockDef, ref space, ref tr)
        {
        }

        /// <summary>
        /// The contour copy is rotated by the negative symbol rotation around EdgeCenter, so a
        /// vertical line through EdgeCenter cuts across the contour. The distance between the two
        /// crossings is the size; any other number of crossings gives 1. The temporary line is
        /// erased again.
        /// </summary>
        protected double calSymbolSize()
        {
            Point3d axis = EdgeCenter;
            Polyline contour = contourDrawer.Drawn.Clone() as Polyline;
            contour.TransformBy(Matrix3d.Rotation(-calSymbolRotation(), Vector3d.ZAxis, axis));
            Line axisline = default;
            ZWLibrary.ZWDrawer.AddLine(axis, axis + Vector3d.YAxis, tr, ref axisline);
            Point3dCollection intersects = new Point3dCollection();
            contour.IntersectWith(axisline, Intersect.ExtendArgument, intersects, System.IntPtr.Zero, System.IntPtr.Zero);
            axisline.Erase();
            if (intersects.Count != 2)
                return 1;

            var p1 = intersects[0];
            var p2 = intersects[1];
            return p1.DistanceTo(p2);
        }

        protected double calSymbolRotation()
        {
            return new LockRotationCalculator(contourDrawer.Drawn as Polyline, tr).CalRotation();
        }

        /// <summary>
        /// The point is moved from the contour point nearest EdgeCenter toward EdgeCenter by half
        /// the symbol size. Example: nearest point (0,0), EdgeCenter (0,3) and size 4 give (0,2).
        /// </summary>
        protected Point3d symbolPosition()
        {
            Polyline contour = contourDrawer.Drawn as Polyline;
            Point3d axis = contour.GetClosestPointTo(EdgeCenter, false);
            Vector3d normal = EdgeCenter - axis;
            normal = normal / normal.Length * (calSymbolSize() * 0.5);
            return axis + normal;
        }
    }
}
