using System;
using System.Linq;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Draw SHP_Part as a line in block, format it as dynamic block line
    /// </summary>
    class SHP_Linear_AsDynamicBlock : SHP_PolylinePartDrawer
    {

        protected BlockTableRecord shpformat;

        internal SHP_Linear_AsDynamicBlock(DotSpatial.Data.PartRange part, BlockTableRecord format, ref BlockTableRecord space, ref Transaction tr) : base(part, ref space, ref tr)
        {
            shpformat = format;
        }

        /// <summary>
        /// Insert format block
        /// Evaluate dynamic props, save it as Xdata using model
        /// Makes finally marking
        /// </summary>
        public override void Draw()
        {

            // The block is inserted at the first vertex and rotated toward the last. Intermediate
            // vertices are ignored.
            BlockReference br = new BlockReference(sp, shpformat.ObjectId);
            br.Rotation = Rotation;
            br.Insert(space.ObjectId, tr);
            Drawn = br;

            // Without a config, the block is inserted but neither marked nor given a length.
            if (config == null)
                return;
            //mark it
            model.ShpLineAsBlock.Mark(br, tr);

            //set length
            model.ShpLineAsDynamicBlock linear = new model.ShpLineAsDynamicBlock(br, tr);
            // The parameter name comes from the config key LengthParameter and is saved before the
            // length is evaluated.
            string lengthParameter = config.AsString("LengthParameter");
            linear.SaveLengthParameterName(lengthParameter);
            linear.EvaluateLength(Length);

            
        }

        /// <summary>
        /// Evaluate from SHP_Part
        /// </summary>
        double Length
        {
            get
            {
                // Straight distance from the first to the last vertex. For example, (0,0) to (3,4)
                // gives 5.
                return sp.DistanceTo(ep);
            }
        }

        /// <summary>
        /// Evalute from SHP_Part as rotation angle of azimute
        /// </summary>
        double Rotation
        {
            get
            {
                var dif = ep - sp;
                double angle = dif.GetAngleTo(Vector3d.XAxis);
                double azimute = dif.Azimuth();
                // Counterclockwise angle from the X axis in radians. For example, a difference of
                // (0,1) gives π/2 and (-1,0) gives π.
                return Math.Atan2(dif.Y, dif.X);
            }
        }

        Point3d sp
        {
            get
            {
                var first = _part.First();
                // Z is always dropped to 0.
                return new Point3d(first.X, first.Y, 0);
            }
        }

        Point3d ep
        {
            get
            {
                var last = _part.Last();
                return new Point3d(last.X, last.Y, 0);
            }
        }
    }
}
