/*
 * Draws a polygon shape with holes as a block. The outer ring is drawn first by a
 * subclass-supplied drawer. Each other part is then cut from the latest result, the result is
 * wrapped in a block, and the outer ring is added inside that block as a hidden axis. _partDrawers
 * keeps the drawers in order, and the last one holds the current result.
 */
using System.Collections.Generic;
using System.Linq;
using DotSpatial.Data;
using Library;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.model;
using TORSATOR.SHP.services;

namespace TORSATOR.SHP.Drawers.Components
{
    internal abstract class SHP_ClippedShapeDrawer : SHP_ShapeDrawer
    {
        private PartRange _externalLoop;
        private List<SHP_Drawer> _partDrawers = new List<SHP_Drawer>();

        public SHP_ClippedShapeDrawer(Shape shape, Config cfg, ref BlockTableRecord Space, ref Transaction tr) :
            base(shape, cfg, ref Space, ref tr)
        {
        }

        protected abstract SHP_Drawer createExternalDrawer();

        public override void Draw()
        {
            var externalLoop = ExternalLoop;
            var externalDrawer = createExternalDrawer();
            _partDrawers.Add(externalDrawer);
            externalDrawer.config = config;
            externalDrawer.Draw();
            // When the outer ring yields no entity, no holes, wrapper or axis are made.
            if (externalDrawer.Drawn == null) return;

            foreach (PartRange part in _shape.Range.Parts)
            {
                // Compares by reference, so only the part chosen as the external loop is skipped;
                // another part with the same coordinates is still cut.
                if (ReferenceEquals(part, externalLoop)) continue;

                SHP_Drawer loopDrawer = new SHP_InternalLoop(part, LastPartDrawer.Drawn, ref space, ref tr);
                loopDrawer.config = config;
                loopDrawer.Draw();
                // LastPartDrawer still refers to the previous drawer at this point, so the
                // superseded entity is erased. Adding loopDrawer first would erase the new result.
                LastPartDrawer.Drawn.Erase();
                _partDrawers.Add(loopDrawer);
            }

            var wrapper = new SHP_BlockWrapper(LastPartDrawer.Drawn, ref space, ref tr);
            wrapper.Draw();
            LastPartDrawer.Drawn.Erase();
            _partDrawers.Add(wrapper);
            AddAxis(wrapper.WrapperDef, externalDrawer.Drawn);
        }

        /// <summary>
        /// Marks the outer entity, then draws the outer ring as a polyline inside the wrapper's
        /// block definition and formats it as a hidden axis.
        /// </summary>
        private void AddAxis(BlockTableRecord wrapperDef, Entity drawn)
        {
            ShpAreaAsBlock.Mark(drawn, tr);
            var axisDrawer = new SHP_PolylinePartDrawer(ExternalLoop, ref wrapperDef, ref tr);
            axisDrawer.Draw();
            var hiddenAxis = new SHP_HiddenAxis(axisDrawer.Drawn, tr);
            hiddenAxis.Format();
        }

        /// <summary>
        /// Before Draw the list is empty and Last() throws; after a full Draw this is the wrapper's
        /// entity.
        /// </summary>
        public override Entity Drawn => LastPartDrawer.Drawn;

        private SHP_Drawer LastPartDrawer => _partDrawers.Last();

        protected PartRange ExternalLoop
        {
            get
            {
                // Found once and cached; a null result is looked up again on the next read.
                if (_externalLoop == null) _externalLoop = new SHP_ExternalLoopFinder(_shape.Range.Parts).Find();
                return _externalLoop;
            }
        }
    }
}
