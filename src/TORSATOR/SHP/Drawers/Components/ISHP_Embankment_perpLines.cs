/*
 * Draws short tick lines along an embankment, spaced along an axis polyline. Draw walks the axis
 * from its start in steps of `step`, calls DrawAt at each station and once more at the end point.
 * Subclasses decide where each line goes: either centred on the axis, or starting at the closest
 * point of each edge polyline and pointing outward, inward or to one side of the edge. Colour,
 * width and, in the edge variants, the length are taken from the first polyline in the perpLines
 * block. The FlexLength variants flip a LongDrawn flag so that long and short lines alternate.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using Library;
using System;
using _RXObject = ZwSoft.ZwCAD.Runtime.RXObject;


namespace TORSATOR.SHP.Drawers.Components
{
    internal abstract class ISHP_Embankment_perpLines
    {
        protected Polyline Axis;
        protected Transaction Tr;
        protected BlockTableRecord Space;
        protected Config Config;
        /// <summary>
        /// Template polyline. It stays null when no perpLines block is given or the block holds no
        /// polyline, and then lines get no copied colour or width.
        /// </summary>
        protected Polyline PerpLinesFormat;

        protected ISHP_Embankment_perpLines(Polyline ax, BlockTableRecord perpLines, Transaction tr, BlockTableRecord space, Config config)
        {
            Axis = ax;
            Tr = tr;
            Space = space;
            Config = config;

            if (perpLines == null) return;

            // Only the first entity whose class is Polyline or derives from it is kept; any later
            // ones are ignored.
            var it = perpLines.GetEnumerator();
            var linesClassName = _RXObject.GetClass(typeof(Polyline));
            for (; it.MoveNext();)
            {
                if (it.Current.ObjectClass.IsDerivedFrom(linesClassName))
                {
                    PerpLinesFormat = Tr.GetObject(it.Current, OpenMode.ForRead) as Polyline;
                    return;
                }
            }
        }

        /// <summary>
        /// Stations fall at 0, step, 2·step… while below the axis length, and the end point is then
        /// added. With length 25 and step 10 the stations are 0, 10, 20 and 25. With length 20 they
        /// are 0, 10 and 20, because the loop stops before 20, so no station is drawn twice.
        /// </summary>
        public virtual void Draw()
        {
            var dd = 0.0;
            if (Axis == null) return;
            var axlength = Axis.Length;
            while (dd < axlength)
            {
                var px = Axis.GetPointAtDist( dd);
                DrawAt(px);
                dd += step;
            }
            DrawAt(Axis.EndPoint);
        }

        /// <summary>
        /// Unit tangent of the axis at px, turned 90° counterclockwise about Z, which is the left
        /// normal with respect to the axis direction.
        /// </summary>
        protected Vector3d perpDirection(Point3d px)
        {
            var dir = Axis.GetFirstDerivative(px);
            dir /= dir.Length;
            dir = dir.RotateBy(System.Math.PI / 2, Vector3d.ZAxis);
            return dir;
        }

        protected abstract void DrawAt(Point3d px);

        /// <summary>
        /// Adds one two-point polyline to Space within Tr, then copies colour and constant width
        /// from the template when there is one.
        /// </summary>
        protected virtual void DrawLine(Point3d sp, Point3d ep)
        {
            Polyline pline;
            ZWDrawer.AddPolyline(sp, ep, Tr, out pline, Space);
            if (PerpLinesFormat == null) return;
            pline.Color = PerpLinesFormat.Color;
            pline.ConstantWidth = PerpLinesFormat.ConstantWidth;
        }

        /// <summary>
        /// Read from the config key "Step" on every access, so Draw picks it up each time round the
        /// loop. Without a config it falls back to 10.
        /// </summary>
        protected double step
        {
            get
            {
                if (Config == null) return defaultstep;
                var value = Config.AsDouble("Step");
                // A zero or negative step would never move the station forward in Draw, so any
                // value below 0.00001 is replaced by the default.
                if (value < 0.00001) return defaultstep;
                return value;
            }
        }
        private double defaultstep { get => 10.0; } 

        protected abstract double perplength { get;}
    }

    class SHP_Embankment_perpLines_BothSides : ISHP_Embankment_perpLines
    {
        public SHP_Embankment_perpLines_BothSides(Polyline axis, BlockTableRecord perpLines, Transaction tr, BlockTableRecord space, Config config) : base(axis, perpLines, tr, space, config) { }
        protected override void DrawAt(Point3d px)
        {
            var dir = perpDirection(px) * perplength;
            DrawLine(px + dir, px - dir);
        }
        protected override double perplength { get => 0.5; }
    }

    abstract class SHP_Embankment_perpLines_EachSide : ISHP_Embankment_perpLines
    {
        protected ObjectIdCollection Edges;

        public SHP_Embankment_perpLines_EachSide(Polyline axis, BlockTableRecord perpLines, ObjectIdCollection edges, Transaction tr, BlockTableRecord space, Config config) : base(axis, perpLines, tr, space, config)
        {
            Edges = edges;
        }
        /// <summary>
        /// Each station draws one line per edge, in the order of the collection. Each edge is
        /// opened for read through the shared transaction.
        /// </summary>
        protected override void DrawAt(Point3d px)
        {
            foreach (ObjectId e in Edges)
            {
                var edge = Tr.GetObject(e, OpenMode.ForRead) as Polyline;
                DrawBy(edge, px);
            }
        }
        /// <summary>
        /// The line starts at the closest point on the edge, found without extending the edge, and
        /// runs along perpVector from there.
        /// </summary>
        protected virtual void DrawBy(Polyline edge, Point3d px)
        {
            var closestpx = edge.GetClosestPointTo(px, false);
            var dir = perpVector(edge, px);
            var oppositePx = closestpx + dir;
            DrawLine(closestpx, oppositePx);
        }

        protected abstract Vector3d perpVector(Polyline edge, Point3d px);

        /// <summary>
        /// Cached on first use, taken from the template polyline's length or set to 0.7 when there
        /// is none. A value of 0 or less is recomputed on each read.
        /// </summary>
        private double _perplength = -1;
        protected override double perplength
        {
            get
            {
                if (_perplength > 0) return _perplength;

                if (PerpLinesFormat != null)
                    _perplength = PerpLinesFormat.Length;
                else _perplength = 0.7;
                return _perplength;
            }
        }
    }

    class SHP_Embankment_perpLines_BothExternals : SHP_Embankment_perpLines_EachSide    // both sides are external
    {
        public SHP_Embankment_perpLines_BothExternals(Polyline axis, BlockTableRecord perpLines, ObjectIdCollection edges, Transaction tr, BlockTableRecord space, Config config) : base(axis, perpLines, edges, tr, space, config)
        {

        }
        /// <summary>
        /// The unit vector from the axis point to its closest point on the edge, so the line
        /// continues beyond the edge, away from the axis.
        /// </summary>
        protected override Vector3d perpVector(Polyline edge, Point3d px)
        {
            var closestpx = edge.GetClosestPointTo(px, false);
            var dir = closestpx - px;           // skierowany na zewnątrz
            dir /= dir.Length;
            return dir * perplength;
        }
    }

    class SHP_Embankment_perpLines_BothExternalFlexLength : SHP_Embankment_perpLines_BothExternals
    {
        double CrestWidth;
        double BaseWidth;
        Point3d lastPx = Point3d.Origin;
        bool LongDrawn = false;

        /// <summary>
        /// The config is passed as null, so the step is always the default 10.
        /// </summary>
        public SHP_Embankment_perpLines_BothExternalFlexLength(Polyline axis, double crestWidth, double baseWidth, BlockTableRecord perpLines, ObjectIdCollection edges, Transaction tr, BlockTableRecord space) : base(axis, perpLines, edges, tr, space, null)
        {
            CrestWidth = crestWidth;
            BaseWidth = baseWidth;
        }

        /// <summary>
        /// The flag flips only when the station moves by more than 0.001. Every edge drawn at the
        /// same station therefore gets the same length.
        /// </summary>
        protected override void DrawAt(Point3d px)
        {
            if (lastPx.DistanceTo(px) > 0.001)
            {
                LongDrawn = !LongDrawn;
                lastPx = px;
            }

            base.DrawAt(px);
        }

        protected override double perplength
        {
            get
            {
                var h = slopewidth;
                if (!LongDrawn) return h;
                return h * 0.5;
            }
        }

        double _slopewidth = 0;
        double slopewidth
        {
            get
            {
                // Half the difference between base and crest. It is cached once it reaches 0.001;
                // a smaller result is recomputed on each read.
                if (_slopewidth < 0.001) _slopewidth = (BaseWidth - CrestWidth) / 2;
                return _slopewidth;
            }
        }

    }

    class SHP_Embankment_perpLines_BothInternals : SHP_Embankment_perpLines_EachSide // both sides are internal
    {
        public SHP_Embankment_perpLines_BothInternals(Polyline axis, BlockTableRecord perpLines, ObjectIdCollection edges, Transaction tr, BlockTableRecord space, Config config) : base(axis, perpLines, edges, tr, space, config)
        {
        }

        /// <summary>
        /// The unit vector from the closest edge point back toward the axis point, so the line lies
        /// between the edge and the axis.
        /// </summary>
        protected override Vector3d perpVector(Polyline edge, Point3d px)
        {
            var closestpx = edge.GetClosestPointTo(px, false);
            var dir = px - closestpx;           // skierowany do wewnątrz
            dir /= dir.Length;
            return dir * perplength;
        }
    }

    // jedna strona zewnętrzna druga wewnętrzna

    class SHP_Embankment_perpLines_OneSideExternal : SHP_Embankment_perpLines_EachSide
    {
        public SHP_Embankment_perpLines_OneSideExternal(Polyline axis, BlockTableRecord perpLines, ObjectIdCollection edges, Transaction tr, BlockTableRecord space, Config config) : base(axis, perpLines, edges, tr, space, config)
        {

        }
        /// <summary>
        /// Edge tangent turned +90°, which is the left of the edge's drawing direction. Which side
        /// that is on the ground depends on how the edge runs.
        /// </summary>
        protected override Vector3d perpVector(Polyline edge, Point3d px)
        {
            var closestpx = edge.GetClosestPointTo(px, false);
            var v = edge.GetFirstDerivative(closestpx);
            v = v.RotateBy(System.Math.PI / 2, Vector3d.ZAxis);
            v /= v.Length;                  // skierowany na zewnątrz
            return v * perplength;
        }
    }
    class SHP_Embankment_perpLines_OneSideExternalFlexLength : SHP_Embankment_perpLines_OneSideExternal
    {
        bool LongDrawn = false;
        public SHP_Embankment_perpLines_OneSideExternalFlexLength(Polyline axis, BlockTableRecord perpLines, ObjectIdCollection edges, Transaction tr, BlockTableRecord space, Config config) : base(axis, perpLines, edges, tr, space, config)
        {

        }
        /// <summary>
        /// Flips after every line rather than every station, so with two edges the long and short
        /// lines alternate across edges as well as stations.
        /// </summary>
        protected override void DrawLine(Point3d sp, Point3d ep)
        {
            base.DrawLine(sp, ep);
            LongDrawn = !LongDrawn;
        }
        protected override double perplength
        {
            get
            {
                var pl = base.perplength;
                if (!LongDrawn) return pl;
                // perpVector reads the length before DrawLine flips the flag. The first line is
                // full length and the next is half, but never below 0.5. For example, 0.7 gives
                // 0.5 and a template 3 long gives 1.5.
                return pl * 0.5 > 0.5 ? pl * 0.5 : 0.5;
            }
        }
    }
    class SHP_Embankment_perpLines_OneSideInternalFlexLength : SHP_Embankment_perpLines_OneSideInternal
    {
        bool LongDrawn = false;
        public SHP_Embankment_perpLines_OneSideInternalFlexLength(Polyline axis, BlockTableRecord perpLines, ObjectIdCollection edges, Transaction tr, BlockTableRecord space, Config config) : base(axis, perpLines, edges, tr, space, config)
        {

        }
        /// <summary>
        /// Same alternation as the external variant, applied per line.
        /// </summary>
        protected override void DrawLine(Point3d sp, Point3d ep)
        {
            base.DrawLine(sp, ep);
            LongDrawn = !LongDrawn;
        }
        protected override double perplength
        {
            get
            {
                var pl = base.perplength;
                if (!LongDrawn) return pl;
                return pl * 0.5 > 0.5 ? pl * 0.5 : 0.5;
            }
        }
    }
    class SHP_Embankment_perpLines_OneSideInternal : SHP_Embankment_perpLines_EachSide
    {
        public SHP_Embankment_perpLines_OneSideInternal(Polyline axis, BlockTableRecord perpLines, ObjectIdCollection edges, Transaction tr, BlockTableRecord space, Config config) : base(axis, perpLines, edges, tr, space, config)
        {
        }

        /// <summary>
        /// Edge tangent turned −90°, which is the right of the edge's drawing direction.
        /// </summary>
        protected override Vector3d perpVector(Polyline edge, Point3d px)
        {
            var closestpx = edge.GetClosestPointTo(px, false);
            var v = edge.GetFirstDerivative(closestpx);
            v = v.RotateBy(-System.Math.PI / 2, Vector3d.ZAxis);
            v /= v.Length;                  // skierowany do środka
            return v * perplength;
        }
    }


    class SHP_Embankment_perpLines_BothSidesFlexLength : SHP_Embankment_perpLines_BothSides
    {
        double BaseWidth;
        bool LongDrawn = false;

        /// <summary>
        /// No config is passed, so the step is always 10.
        /// </summary>
        public SHP_Embankment_perpLines_BothSidesFlexLength(Polyline ax, double baseWidth, BlockTableRecord perpLines, Transaction tr, BlockTableRecord space) : base(ax, perpLines, tr, space, null)
        {
            BaseWidth = baseWidth;
        }
        protected override void DrawAt(Point3d px)
        {
            var dir = perpDirection(px) * perplength;
            DrawLine(px + dir, px - dir);

            LongDrawn = !LongDrawn;
        }

        /// <summary>
        /// Applied to both sides of the axis. With base width 6 the first line is 12 long, the next
        /// 6, and so on, because DrawAt flips the flag after drawing.
        /// </summary>
        protected override double perplength
        {
            get
            {
                return LongDrawn ? BaseWidth * 0.5 : BaseWidth;
            }
        }
    }
}
