/*
 * Line-layer tests for a set of codes that share one Evaluate. The abstract base filters features
 * by KOD10K, draws the first part of the first match, appends the attributes, and asserts that
 * ShpEntityFactory gives an initialised entity with data. Each subclass contributes only the code
 * to select. The factory getter loads config.ini into TypesConfigs, as the other line tests do.
 */
using DotSpatial.Data;
using TORSATOR.SHP;
using TORSATOR.SHP.Drawers;
using TORSATOR.SHP.model;
using ZWTests;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR.SHP.Import.tests
{
    abstract class t_i_431_import_SKJZ_base : t_i_431_import_base
    {
        public override string SHPPath
        {
            get { return "b:\\NortaVel\\2026\\Official\\development\\#431 import SHP symboli BDOT10k\\OT_SKJZ\\PL.PZGiK.283.BDOT10k.1261__OT_SKJZ_L.shx"; }
        }
        public override void Evaluate()
        {
            // The code is inserted between single quotes with no escaping, so a code must not
            // contain a quote. features[0] throws when nothing matches.
            var features = sf.SelectByAttribute("[KOD10K] IN('" + symbol + "')");
            IFeature target = features[0];
            Shape shape = target.ToShape();
            PartRange part = shape.Range.Parts[0];
            // No null check follows, so the factory must return a drawer for every code tested
            // here.
            SHP_Drawer drawer = drawersFactory.CreateDrawer(part, shape);

            drawer.Draw();
            ShpDataAppender appender = new ShpDataAppender(drawer.Drawn, tr);

            appender.AppendData(sf.Name, sf.DataTable.Columns, shape.Attributes);
            ShpEntity newEntity = ShpEntityFactory.Create(drawer.Drawn.ObjectId, tr);
            ZWAssert.True(newEntity.IsInitialized());
            ZWAssert.NotNull(newEntity.Data);
        }

        protected override AllDrawersFactory drawersFactory
        {
            get
            {
                // On each access, TypesConfigs is replaced with the entries read from config.ini
                // under LibraryPath.
                var f = base.drawersFactory;
                var cr = new Library.Config_Reader(LibraryPath + "config.ini", "=");
                f.TypesConfigs = cr.Configs;
                return f;
            }
        }

        protected override FeatureType FeatureType
        {
            get { return FeatureType.Line; }
        }

        /// <summary>
        /// Abstract, so each concrete test must supply one code.
        /// </summary>
        protected abstract string symbol
        {
            get;
        }
    }

    /// <summary>
    /// Each subclass below varies only the code. Codes with _1 or _2 suffixes are passed whole into
    /// the IN filter.
    /// </summary>
    class t_i_431_import_SKJZ_0010_102 : t_i_431_import_SKJZ_base
    {
        protected override string symbol
        {
            get { return "0010_102"; }
        }

    }

    class t_i_431_import_SKJZ_0010_116_1 : t_i_431_import_SKJZ_base
    {
        protected override string symbol
        {
            get { return "0010_116_1"; }
        }

    }

    class t_i_431_import_SKJZ_0010_116_2 : t_i_431_import_SKJZ_base
    {
        protected override string symbol
        {
            get { return "0010_116_2"; }
        }

    }

    class t_i_431_import_SKJZ_0010_120_1 : t_i_431_import_SKJZ_base
    {
        protected override string symbol
        {
            get { return "0010_120_1"; }
        }

    }
    
     class t_i_431_import_SKJZ_0010_120_2 : t_i_431_import_SKJZ_base
    {
        protected override string symbol
        {
            get { return "0010_120_2"; }
        }

    }
    class t_i_431_import_SKJZ_0010_122_1 : t_i_431_import_SKJZ_base
    {
        protected override string symbol
        {
            get { return "0010_122_1"; }
        }

    }
    class t_i_431_import_SKJZ_0010_122_2 : t_i_431_import_SKJZ_base
    {
        protected override string symbol
        {
            get { return "0010_122_2"; }
        }

    }
    class t_i_431_import_SKJZ_0010_124 : t_i_431_import_SKJZ_base
    {
        protected override string symbol
        {
            get { return "0010_124"; }
        }

    }
    class t_i_431_import_SKJZ_0010_126 : t_i_431_import_SKJZ_base
    {
        protected override string symbol
        {
            get { return "0010_126"; }
        }

    }

     class t_i_431_import_SKJZ_0010_127 : t_i_431_import_SKJZ_base
    {
        protected override string symbol
        {
            get { return "0010_127"; }
        }

    }



}
