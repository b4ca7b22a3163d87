/*
 * Area source: Select obtains the area, and Selected then returns it as a box.
 */
namespace Library.UserInput
{
    public interface IAreaSelector
    {
        void Select();
        BBox Selected();
    }
}
