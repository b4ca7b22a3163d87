namespace Library.UserInput
{
    // an area given up front: nothing to ask
    public class FixedAreaSelector : IAreaSelector
    {
        private readonly BBox _area;

        public FixedAreaSelector(BBox area)
        {
            _area = area;
        }

        public void Select() { }

        public BBox Selected() { return _area; }
    }
}
