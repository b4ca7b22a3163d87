using ZwSoft.ZwCAD.DatabaseServices;

namespace ZWLibrary
{
    // Picks from a set of entities those of one kind.
    public interface IFilterable
    {
    }
}
