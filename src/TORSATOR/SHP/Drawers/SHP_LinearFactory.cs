/*
 * Chooses the drawer for one part of a line shape. With no symbol folder, no code column or no
 * block definition, it draws a plain polyline. Otherwise the code's config flags are tested in
 * this order, with the first '+' winning: IsBridge, IsRoad, IsLane, IsLinear, IsPowerLine,
 * IsEmbankment. The winning flag selects a specialised drawer that also receives the attribute
 * table. A code with none of these flags is drawn from the block itself: as a dynamic block, as a
 * single-entity block, or as a multi-entity block first rebuilt through ShpSpaceFactory.
 */
using System;
using System.Linq;
using DotSpatial.Data;
using Library;
using TORSATOR.SHP.Drawers.BDOT10k;
using TORSATOR.SHP.Drawers.Components;
using TORSATOR.SHP.Import;
using TORSATOR.SHP.services;
using ZWLibrary;
using TORSATOR.SHP;
using ZwSoft.ZwCAD.DatabaseServices;
using TORSATOR.SHP.model;

namespace TORSATOR.SHP.Drawers
{
    class SHP_LinearFactory : DrawersFactory
    {
        /// <summary>
        /// The constructor sets this to the same Configs the base receives. It can be replaced
        /// later, as the line tests do with config.ini, to supply the OT_SKDR_L entry read for road
        /// lanes.
        /// </summary>
        public Configs TypesConfigs;

        public SHP_LinearFactory(string symbolsPath, Configs config, System.Data.DataTable dt, string column, ref BlockTableRecord space, Transaction tr, SHP_ImportLog log)
            : base(symbolsPath, config,  dt, column, ref space, tr, log)
        {
            TypesConfigs = config;
        }

        public override SHP_Drawer CreateDrawer(PartRange part, Shape shape)
        {
            this.shape = shape;
            if (string.IsNullOrEmpty(SymbolsPath))
                return new SHP_PolylinePartDrawer(part, ref Space, ref tr);
            if (string.IsNullOrEmpty(Column))
                return new SHP_PolylinePartDrawer(part, ref Space, ref tr);
            BlockTableRecord definition = this.definition;
            if (definition == null)
                return new SHP_PolylinePartDrawer(part, ref Space, ref tr);

            Config config = _configs.Get(Kod);
            if (config != null)
            {
                // A missing or empty flag never compares equal to '+', so the code falls through
                // to the next test. IsRoad and IsLane use the default comparison, while the others
                // ignore case.
                if (string.Compare(config.AsString("IsBridge"), "+", StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    return new SHP_BDOT10k_bridge_drawer(part, shape, DataTable, definition, ref Space, ref tr);
                }
                if (string.Compare(config.AsString("IsRoad"), "+") == 0)
                {
                    // The lane count is always read from the entry named OT_SKDR_L, whatever the
                    // current code is. When TypesConfigs is null or has no such entry, an empty
                    // string is passed instead.
                    if (TypesConfigs == null)
                        return new SHP_BDOT10k_road_drawer(part, shape, "", DataTable, definition, ref Space, ref tr);
                    Config SKDR = TypesConfigs.Find(c => string.Compare(c.Name, "OT_SKDR_L") == 0);
                    if (SKDR != null)
                        return new SHP_BDOT10k_road_drawer(part, shape, SKDR.AsString("NumberOfLanes"), DataTable, definition, ref Space, ref tr);
                    return new SHP_BDOT10k_road_drawer(part, shape, "", DataTable, definition, ref Space, ref tr);
                }
                if (string.Compare(config.AsString("IsLane"), "+") == 0)
                {
                    return new SHP_BDOT10k_lane_drawer(part, shape, "", DataTable, definition, ref Space, ref tr);
                }
                if (string.Compare(config.AsString("IsLinear"), "+", StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    return new SHP_BDOT10k_linear_drawer(part, shape, DataTable, definition, ref Space, ref tr);
                }
                if (string.Compare(config.AsString("IsPowerLine"), "+", StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    return new SHP_BDOT10k_PowerLine_drawer(part, shape, DataTable, definition, ref Space, ref tr);
                }
                if (string.Compare(config.AsString("IsEmbankment"), "+", StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    return new SHP_BDOT10k_Embankment_drawer(part, shape, DataTable, definition, ref Space, ref tr);
                }
            }

            // The block's structure decides the fallback: a dynamic block comes first, then a
            // block holding exactly one entity. Count enumerates every ObjectId in the definition.
            if (definition.IsDynamicBlock)
                return new SHP_Linear_AsDynamicBlock(part, definition, ref Space, ref tr);
            if (definition.Cast<ObjectId>().Count() == 1)
                return new SHP_Contour_AsInBlock(part, definition, ref Space, ref tr);
            // A block with several entities is rebuilt as a new definition, passing the source
            // name plus '_'. Its reference is marked through ShpLineAsBlock, and the drawer
            // receives the new definition where other drawers receive Space.
            ShpSpaceFactory spaceFactory = new ShpSpaceFactory(definition, Space, tr, definition.Name + "_");
            spaceFactory.Create();
            BlockTableRecord blockDefinition = spaceFactory.Definition;
            ShpLineAsBlock.Mark(spaceFactory.Reference, tr);
            return new SHP_Contours_AsInBlock(part, definition, ref blockDefinition, spaceFactory.Reference, ref tr);
        }
    }
}
