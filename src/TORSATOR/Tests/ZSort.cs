/*
 * Groups two enums, SortType with seven members and SortAlign with six, and holds no logic that
 * uses them.
 */
namespace TORSATOR.Tests
{
    static class  ZSort
    {
        public enum SortType
        {
            SortX,
            SortY,
            SortZ,
            SortN,
            SortRZ,
            SortIN,
            SortIZ
        }
        public enum SortAlign
        {
            SortLL,
            SortLU,
            SortRL,
            SortRU,
            SortNum,
            SortIns
        }
    }
}
