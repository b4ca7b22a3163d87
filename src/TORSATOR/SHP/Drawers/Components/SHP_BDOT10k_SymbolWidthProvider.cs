/*
 * Single-method contract supplying a symbol width as a double.
 */
namespace TORSATOR.SHP.Drawers.Components
{
    public interface SHP_BDOT10k_SymbolWidthProvider
    {
        double Get();
    }
}
