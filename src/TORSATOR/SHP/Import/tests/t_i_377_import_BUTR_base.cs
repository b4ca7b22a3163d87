/*
 * Adds no members of its own; it only groups the BUTR tests under one base class.
 */
namespace TORSATOR.SHP.Import.tests
{
    abstract class t_i_377_import_BUTR_base : t_i_431_import_base
    {
    }
}
