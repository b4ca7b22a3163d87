using System;
using Library;
using ZWLibrary;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR.SHP.Drawers.Components
{
    /// <summary>
    /// Manages fill using claster of objectid's of blocks
    /// </summary>
    class SHP_FillDrawer_ClasterOfBlocks : SHP_FillDrawer_Claster
    {
        BlockTableRecord segment;

        /// <summary>
        /// Using tile defined as BlockTableRecord
        /// Inser tile as anonimous block reference
        /// </summary>
        /// <param name="segment"></param>
        /// <param name="config"></param>
        /// <param name="space"></param>
        /// <param name="tr"></param>
        public SHP_FillDrawer_ClasterOfBlocks(BlockTableRecord segment, Config config, ref BlockTableRecord space, ref Transaction tr) : base(config, ref space, ref tr)
        {
            this.segment = segment;
        }
        /// <summary>
        /// Inserts and returns drawn tile
        /// </summary>
        /// <returns></returns>
        protected override Entity InsertTile()
        {
            // An empty tile name makes this null, which stops the whole fill.
            if (segmentTemplate.IsNull)
                return null;
            // Tiles go into the fill definition, not into the target space.
            BlockReference tile = new BlockReference(NextSegmentPosition, segmentTemplate);
            //tile defined and draw in anonym block
            tile.Insert(fillDefinition.ObjectId, tr);

            return tile;
        }

        /// <summary>
        /// Test and Evaluate oid of block used as tile
        /// </summary>
        ObjectId _segmentTemplate;
        ObjectId segmentTemplate
        {
            get
            {
                // The block is looked up by name once and cached; an empty name is not cached and
                // is rechecked on each call.
                if (_segmentTemplate.IsNull)
                {
                    if (String.IsNullOrEmpty(TileName))
                        return ObjectId.Null;
                    _segmentTemplate = Blocks.ByName(TileName).ObjectId;
                }
                return _segmentTemplate;
            }
        }

        /// <summary>
        /// Requires a non-null segment.
        /// </summary>
        string TileName => segment.Name;

        /// <summary>
        /// The tile's name also prefixes the fill definition's name.
        /// </summary>
        protected override string blockNamePrefix => TileName;
    }
}
