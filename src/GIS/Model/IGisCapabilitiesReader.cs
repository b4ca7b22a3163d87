/*
 * Declares an empty interface with no members.
 */
namespace GIS.Model
{
    public interface IGisCapabilitiesReader
    {
    }
}
