using DotSpatial.Data;

namespace TORSATOR.SHP.Import.tests
{
    // the #377 tests' base: t_i_431_import_base over the #377 symbol library, with no feature type of its own
    internal abstract class t_i_377_import_base : t_i_431_import_base
    {
        protected override string LibraryPath => @"b:\NortaVel\2025\2.00\development\#377 SHP Import  punktów jako bloki\BDOT 10k\";
        /// <summary>
        /// Unspecified is the default here. The OIOR tests pass an explicit type to their own
        /// factories instead.
        /// </summary>
        protected override FeatureType FeatureType => FeatureType.Unspecified;
    }
}
