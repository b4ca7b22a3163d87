namespace Library
{
    // zooms the view to a range
    public interface IZoom
    {
        /// <summary>
        /// Fits the current view to the given bounding box.
        /// </summary>
        void Zoom(BBox range);
    }
}
