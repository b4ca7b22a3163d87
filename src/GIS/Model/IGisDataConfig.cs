/*
 * Describes a configuration that only reports whether it is valid.
 */
namespace GIS.Model
{
    public interface IGisDataConfig
    {
        bool IsValid { get; }
    }
}
