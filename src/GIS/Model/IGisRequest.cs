/*
 * Declares an empty request interface and one that takes a start index and a count.
 */
namespace GIS.Model
{
    public interface IGisRequest
    {
    }

    public interface IPaginatedGisRequest : IGisRequest
    {
        void SetRange(int startIndex, int count);
    }
}
