/*
 * A feature whose link target id can be read and replaced.
 */
namespace BDOT500.DataModel
{
    public interface IReferencable
    {
        string Referenced { get; set; }
    }
}
