using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary.Readers
{
    // Gives the elevation of entities (read from their data).
    public interface IElevationProvider
    {
    }
}
