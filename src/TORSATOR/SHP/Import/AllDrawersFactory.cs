/*
 * Dispatches drawer creation for a shapefile import to one of three sub-factories, for points,
 * lines or areas, chosen by the fixed feature type in Mode. All three are built from the same
 * symbols path, configs, table, key column, target space, transaction and log, and the area
 * factory is also handed the points factory. Each CreateDrawer overload delegates to the chosen
 * sub-factory and then attaches the config looked up by the current shape's key value, because the
 * sub-factories return drawers without one.
 */
using DotSpatial.Data;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary = ZWLibrary;
using Dr = TORSATOR.SHP.Drawers;
using DrawersFactories = TORSATOR.SHP.Drawers.DrawersFactories;

namespace TORSATOR.SHP.Import {
    public class AllDrawersFactory : DrawersFactory {
        public DrawersFactory pointsFactory;
        public DrawersFactory linearFactory;
        public DrawersFactory arealFactory;
        /// <summary>
        /// Forwards to the line factory's TypesConfigs; the cast means both accessors depend on
        /// linearFactory holding an SHP_LinearFactory.
        /// </summary>
        public Library.Configs TypesConfigs {
            get { return (linearFactory as Dr.SHP_LinearFactory).TypesConfigs;
            } set {
                (linearFactory as Dr.SHP_LinearFactory).TypesConfigs = value;
            } }
        /// <summary>
        /// Forwards to the points factory's TextsFactory, so labels are configured on the points
        /// sub-factory.
        /// </summary>
        public DrawersFactory TextsFactory {
            get => (pointsFactory as Dr.SHP_PointsFactory).TextsFactory;
            set {
                (pointsFactory as Dr.SHP_PointsFactory).TextsFactory = value;
            }
        }
        /// <summary>
        /// While left at Unspecified, every CreateDrawer call returns null.
        /// </summary>
        public FeatureType Mode = FeatureType.Unspecified;
        public AllDrawersFactory(string symbolsPath, System.Data.DataTable dt, string column, Library.Configs cfgs, 
            ref BlockTableRecord space, Transaction tr, FeatureType mode, SHP_ImportLog log
            ) : base(symbolsPath, cfgs, dt, column, ref space, tr, log) {
            Mode = mode;
            pointsFactory = new Dr.SHP_PointsFactory(symbolsPath, cfgs, dt, column, ref space, tr, log);
            linearFactory = new Dr.SHP_LinearFactory(symbolsPath, cfgs, dt, column, ref space, tr, log);
            arealFactory = new Dr.SHP_ArealFactory(symbolsPath, cfgs, dt, column, ref space, tr, log) {_pointsFactory = pointsFactory };
        }
        /// <summary>
        /// Kod reads this.shape, which this overload does not set, so the config comes from the
        /// shape stored by the last CreateDrawer(Shape) call on this factory.
        /// </summary>
        public override SHP_Drawer CreateDrawer(PartRange part, Shape shape) {
            SHP_Drawer drawer;
            switch(Mode) {
                case FeatureType.Unspecified: return null;
                case FeatureType.Point:
                    drawer = pointsFactory.CreateDrawer(part, shape);
                    break;
                case FeatureType.Line:
                    drawer = linearFactory.CreateDrawer(part, shape);
                    break;
                case FeatureType.Polygon:
                    drawer = arealFactory.CreateDrawer(part, shape);
                    break;
                default: return null;
            }
            drawer.config = _configs.Get(Kod);
            return drawer;
        }
        public override SHP_Drawer CreateDrawer(Shape shape) {
            // The sub-factory keeps its own shape; without this assignment Kod below would read
            // the previous shape's key.
            this.shape = shape;
            SHP_Drawer drawer;
            switch(Mode) {
                case FeatureType.Unspecified: return null;
                case FeatureType.Point:
                    drawer = pointsFactory.CreateDrawer(shape);
                    break;
                case FeatureType.Line:
                    drawer = linearFactory.CreateDrawer(shape);
                    break;
                case FeatureType.Polygon:
                    drawer = arealFactory.CreateDrawer(shape);
                    break;
                default: return null;
            }
            drawer.config = _configs.Get(Kod);
            return drawer;
        }
    }
}
