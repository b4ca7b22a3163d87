using System;
using Library;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using System.IO;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Manages fill using claster of rasters images
    /// </summary>
    class SHP_FillDrawer_ClasterOfRasters : SHP_FillDrawer_Claster
    {
        string tilePath;
        /// <summary>
        /// Width and Height both read "Size", so tiles are always square, 100 by default.
        /// </summary>
        double Width => config.AsDouble("Size", 100);
        double Height => config.AsDouble("Size", 100);

        /// <summary>
        /// Constructor
        /// Contour should be drawn before creating references
        /// config settings:
        /// "Size" - Size of tile
        /// </summary>
        /// <param name="tilePath">Path of image used as tile</param>
        /// <param name="config">Tile's parameters</param>
        /// <param name="space"></param>
        /// <param name="tr"></param>
        public SHP_FillDrawer_ClasterOfRasters(string tilePath, Config config, ref BlockTableRecord space, ref Transaction tr) : base(config,ref space, ref tr)
        {
            this.tilePath = tilePath;
        }

        /// <summary>
        /// Loads and insert raster file as tile
        /// </summary>
        /// <returns>Image</returns>
        protected override Entity InsertTile()
        {
            // A missing file stops the fill at the first tile, so the message prints once.
            if (!File.Exists(tilePath))
            {
                ZWPrinter.Print("Could not find file: " + tilePath);
                return null;
            }
            // A new raster is loaded for every tile.
            Raster raster = new Raster(tilePath);
            raster.Insert(NextSegmentPosition.As2D(), new Vector2d(Width, Height), tr, fillDefinition);
            // ByBlock, so the fill reference's color applies.
            raster.Image.ColorIndex = 0;
            return raster.Image;
        }


        /// <summary>
        /// Prefix is fileName
        /// </summary>
        string _prefix;
        protected override string blockNamePrefix
        {
            get
            {
                // Computed once, e.g. "grass.png" gives "grass_".
                if (String.IsNullOrEmpty(_prefix))
                    _prefix = Path.GetFileNameWithoutExtension(tilePath) + "_";
                return _prefix;
            }
               
        }

        public override void Draw()
        {
            base.Draw();
            // IMAGEFRAME is drawing-wide, so this hides the frames of every image, not just these
            // tiles.
            new ZWVariable("IMAGEFRAME").Set(0);
        }


    }
}
