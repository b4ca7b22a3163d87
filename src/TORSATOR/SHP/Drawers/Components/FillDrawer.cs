using ZWLibrary;
using System.Collections.Generic;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using Library;
using ZwSoft.ZwCAD.Colors;
using DotSpatial.Data;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Base class for fill drawing
    /// </summary>
    abstract class SHP_FillDrawer_Claster : SHP_FillDrawer
    {
        //Fill formatting definition
        protected BlockTableRecord fillDefinition;
        //Fill as reference
        protected BlockReference fillReference;
        //Y of the current tile row, top of the previous row
        double rowY = 0;

        /// <summary>
        /// Fill drawer takes contour and cosntruct into in it
        /// filling it with tiles from left to right
        /// up-to-down, rows after rows
        /// until contour be fully filled
        /// </summary>
        /// <param name="config">Contains tile's parameters</param>
        /// <param name="space">where to draw</param>
        /// <param name="tr">Transaction</param>
        public SHP_FillDrawer_Claster(Config config, ref BlockTableRecord space, ref Transaction tr) : base(config, null, ref space, ref tr)
        {
        }

        public override void Draw()
        {
            // Without a contour nothing is created and Drawn stays null.
            if (Contour == null)
                return;

            // The definition must exist before the background, which is appended into it.
            fillDefinition = BlockFactory.CreatePseudoAnonymous(blockNamePrefix, tr);
            
            drawBackGroundColor();
            
            // Tiles are laid in block-local coordinates from the origin and compared against the
            // contour's width and height, not its absolute position.
            Extents3d ex = Contour.GeometricExtents;
            do
            {
                Entity entity;
                //draw line by form left to right
                do
                {
                    // A null tile aborts the whole draw: the definition already exists but no
                    // reference is inserted.
                    entity = InsertTile();

                    if (entity == null)
                        return;

                    // Tiles must have a positive width and height, otherwise nextX or rowY never
                    // advances and the loops never end.
                    nextX = entity.GeometricExtents.MaxPoint.X;
                } while (nextX < ex.Width());
                //goto next line
                rowY = entity.GeometricExtents.MaxPoint.Y;
                nextX = 0;
            } while (rowY < ex.Height());

            // Inserted only once the definition holds every tile.
            Insert();
        }

        /// <summary>
        /// Draws background color if presetn
        /// </summary>
        protected virtual void drawBackGroundColor()
        {
            if (!this.config.Has("BackgroundColor"))
                return;

            Polyline pl = new Polyline();
            
            //add coords
            List<Point2d> pattern = new List<Point2d>();
            Extents3d ex = Contour.GeometricExtents;
            // A rectangle the size of the contour extents in the same local frame as the tiles,
            // e.g. 40x25 gives (0,0),(40,0),(40,25),(0,25).
            pattern.Add(Point2d.Origin);
            pattern.Add(new Point2d(ex.Width(), 0));
            pattern.Add(new Point2d(ex.Width(),ex.Height()));
            pattern.Add(new Point2d(0, ex.Height()));

            ZWDrawer.AddPolyline(pattern, tr, ref pl, fillDefinition);
            pl.Closed = true;

            //setup hatch in form
            Hatch hatch = new Hatch();
            // The hatch is added to the definition and transaction before its loop is built from
            // the polyline's ObjectId.
            fillDefinition.AppendEntity(hatch);
            tr.AddNewlyCreatedDBObject(hatch, true);

            //get all plines and add to hatch
            ObjectIdCollection oids = new ObjectIdCollection() { pl.ObjectId };

            hatch.AppendLoop(HatchLoopTypes.External, oids);
            hatch.SetHatchPattern(HatchPatternType.PreDefined, "SOLID");
            // Evaluated after the pattern is set so the SOLID fill is computed.
            hatch.EvaluateHatch(true);
            hatch.Color = this.config.AsColor("BackgroundColor");
            pl.Color = this.config.AsColor("BackgroundColor");

        }

        /// <summary>
        /// Define, draw, scale, insert tile
        /// </summary>
        /// <returns>Entity for evaluating extent and test loop coinitions </returns>
        protected abstract Entity InsertTile();

        /// <summary>
        /// insert defined and formatted fill
        /// </summary>
        protected virtual void Insert()
        {
            //draw and auto insert orphaned blockreference
            fillReference = new BlockReference(Point3d.Origin, fillDefinition.ObjectId);
            fillReference.Insert(space.ObjectId, tr);
            // Index 0 is ByBlock; the configured "Color" below overrides it.
            fillReference.ColorIndex = 0; //draw by block


            if (config.Has("Color"))
                fillReference.Color = config.AsColor("Color");
        }
        //X of last inserted tile right side to use in total tile row length calculation
        double nextX = 0;
        /// <summary>
        /// Evaluate next tile position by RowY and NextX of last
        /// </summary>
        protected Point3d NextSegmentPosition
        {
            get
            {

                // Position is in fill-definition coordinates, not in the target space.
                return new Point3d(nextX, rowY, 0);
            }

        }

        /// <summary>
        /// Prefix for pseudanonimous blocks using as tiles
        /// </summary>
        protected abstract string blockNamePrefix { get; }
        public override Entity Drawn
        {
            get
            {
                // Null until Draw reaches Insert.
                return fillReference;
            }
        }
    }
}
