/*
 * Clipped area part drawer for one polygon part, filled with a cluster of the segment block,
 * drawing into the shared space and transaction.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using Library;
using ZWLibrary;
using _BlockTableRecord = ZwSoft.ZwCAD.DatabaseServices.BlockTableRecord;

namespace TORSATOR.SHP.Drawers.Components
{    
    class SHP_ClippedMultiBlockPartDrawer : SHP_Clipped_Area_Part_drawer 
    {
        public SHP_ClippedMultiBlockPartDrawer(PartRange part, Config cfg, _BlockTableRecord segment,  ref _BlockTableRecord space, ref Transaction tr) : base(part, new SHP_FillDrawer_ClasterOfBlocks(segment, cfg, ref space, ref tr), null, ref space, ref tr)
        {

        }       
    }
}
