/*
 * Configures the inherited shape-import test with a fixed source path and a line feature type.
 */
using DotSpatial.Data;
using GIS;
using GIS.SHP.Import.Tests;
using Library;
using Library.Transactions;
using ZWTests;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;
using GIS.Utils;
using TORSATOR.SHP.Import.tests;

namespace TORSATOR.Tests
{
	class t_SHP_Learn_QIX : t_i_431_import_ByShapes_base
    {

        /// <summary>
        /// The path is two concatenated literals and ends in the .shx extension; changing it
        /// changes which file the inherited test imports.
        /// </summary>
        public override string SHPPath =>
        @"b:\NortaVel\2026\Official\development\#627 Import SHP Meldanex Dystrybucja" +
			@"\Odcinek_nN.shx";
		protected override FeatureType FeatureType => FeatureType.Line;

	}
}
