/*
 * Base drawer for linear features taken from shapefile parts. It builds a fresh block definition,
 * fills it with the feature's axis and end markers, and inserts one reference to it at the part's
 * first vertex. Draw runs define, whose default order is axis first, then start and end markers,
 * because the markers read the drawn axis. Template blocks are found by names derived from the
 * symbol block: _l for the axis format, and _e or the configured Ending name for markers.
 * Subclasses replace define, the axis drawer, axis hiding and Offset.
 */
using DotSpatial.Data;
using System.Data;
using System;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

using TORSATOR.SHP.Drawers.Components;
using TORSATOR.SHP.model;
using ZWLibrary;

namespace TORSATOR.SHP.Drawers.BDOT10k
{ 
    class SHP_BDOT10k_linear_drawer : SHP_LineAsBlockDrawer
    {
        protected SHP_PolylinePartDrawer _polylineDrawer;
        protected DataTable DataTable;
        protected Polyline axis;

        ISHP_Symbol_linear_ending Ending;
        ISHP_Symbol_linear_ending Starting;

        public SHP_BDOT10k_linear_drawer(PartRange part, Shape shape, DataTable dataTable, BlockTableRecord def, ref BlockTableRecord space, ref Transaction tr) 
            : base(part, shape, def, ref space, ref tr)
        {
            DataTable = dataTable;
          
        }


        public override void Draw()
        {
            // Without a symbol block definition nothing is created.
            if (null == origin) return;

            drawn = BlockFactory.CreatePseudoAnonymous(origin.Name + " ", tr);

            // The definition is filled before the reference to it is created and added.
            define();

            // The contents were shifted by -p0, so inserting at p0 restores world positions. For
            // example, a first vertex at (500,300) lies at (0,0) inside the block.
            BlockReference Drawn = new BlockReference(p0, drawn.ObjectId);
            base.Drawn = Drawn;
            Add(Drawn);

        }
        protected virtual void define()
        {
            drawLinear();
            drawStarting();
            drawEnding();
        }

        protected virtual void drawLinear()
        {

            initLinearDrawer();

            _polylineDrawer.Draw();

            Matrix3d displacement = Matrix3d.Displacement(-p0.GetAsVector());
            // Moves the axis so the part's first vertex becomes the block origin.
            _polylineDrawer.Drawn.TransformBy(displacement);
            axis = _polylineDrawer.Drawn as Polyline;
            ShpLineAsBlock.MarkAxis(axis, tr);

            if (needToHideAxis) axis.Visible = false;


        }

        protected virtual void initLinearDrawer()
        {
            var axisTemplate = findBlock(axisTemplateName);
            _polylineDrawer = new SHP_FormatedPolyLineDrawer(_part, axisTemplate, ref drawn, ref tr);
        }

        /// <summary>
        /// Only the exact value "+" of HideAxis hides the axis; subclasses can force hiding.
        /// </summary>
        protected virtual bool needToHideAxis => string.Compare(config.AsString("HideAxis"), "+") == 0;
        protected string axisTemplateName => origin.Name+"_l";

        protected Point3d p0
        {
            get
            {
                // Vertices holds interleaved X,Y values, so the first two values are the first
                // vertex. Z is set to 0.
                return new Point3d(_part.Vertices[0], _part.Vertices[1], 0);
            }
        }

        protected BlockTableRecord findBlock(string name)
        {
            var database = ZwSoft.ZwCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            // Returns null when the name is not a block in the working database.
            if(!Blocks.Has(name, database, tr)) return null;
            return Blocks.ByName(name, tr);
        }

        /// <summary>
        /// There are three outcomes. No marker is drawn when the ending template block does not
        /// exist. The configured Ending block is inserted at the axis end point when Ending is set.
        /// Otherwise a perpendicular line is drawn across the end. The null marker lets Draw be
        /// called in every case.
        /// </summary>
        void drawEnding()
        {
            var endingName = config.AsString("Ending");
            if(!needToDrawEndings())
            {
                Ending = new SHP_Symbol_linear_ending_Null();
            }
            else if (!String.IsNullOrEmpty(endingName)) 
            {

                Ending = new SHP_Symbol_linear_ending_BySymbol((_polylineDrawer.Drawn as Polyline), ax.EndPoint, tr, findBlock(endingTemplateName), drawn);
            }
            else
            {
                Ending = new SHP_Symbol_linear_ending_ByExtendedLine((_polylineDrawer.Drawn as Polyline), ax.EndPoint, Offset, tr, findBlock(endingTemplateName), drawn);
            }
            Ending.Draw();

        }
        /// <summary>
        /// Makes the same choice as drawEnding, applied at the axis start point.
        /// </summary>
        void drawStarting()
        {
            var endingName = config.AsString("Ending");
            if(!needToDrawEndings())
            {
                Starting = new SHP_Symbol_linear_ending_Null();

            }
            else if (!String.IsNullOrEmpty(endingName)) 
            {

                Starting = new SHP_Symbol_linear_ending_BySymbol((_polylineDrawer.Drawn as Polyline), 
                    ax.StartPoint, tr, findBlock(endingTemplateName), drawn);
            }
            else
            {
                Starting = new SHP_Symbol_linear_ending_ByExtendedLine((_polylineDrawer.Drawn as Polyline), 
                    ax.StartPoint, Offset, tr, findBlock(endingTemplateName), drawn);
            }

            Starting.Draw();
        }

        Polyline ax => _polylineDrawer.Drawn as Polyline;

        private bool needToDrawEndings()
        {
            return Blocks.Has( endingTemplateName);
        }
        /// <summary>
        /// A configured Ending name replaces the default name, which is the symbol block name plus
        /// _e. The existence check in needToDrawEndings therefore tests the same block that gets
        /// inserted.
        /// </summary>
        protected virtual string endingTemplateName
        {
            get
            {
                var endingName = config.AsString("Ending");
                if(!String.IsNullOrEmpty(endingName)) return endingName;
                return origin.Name + "_e";
            }
        }

        /// <summary>
        /// Returns -1 for a column not in the table.
        /// </summary>
        protected virtual int IndexOf(string column)
        {
            DataColumnCollection columns = DataTable.Columns;
            return columns.IndexOf(column);
        }

        protected double AttributeAsDouble(string attributeName)
        {
            if (String.IsNullOrEmpty(attributeName)) return 0;

            var shapeAttribute = shape.Attributes[IndexOf(attributeName)];
            if (null == shapeAttribute) return 0;
            return (double)shapeAttribute;
        }

        /// <summary>
        /// This value is passed to the extended-line markers. Here it is 0, so those lines reach
        /// just the template length to each side.
        /// </summary>
        protected virtual double Offset
        {
            get { return 0; }
        }
    }
}
