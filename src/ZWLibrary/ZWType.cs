namespace ZWLibrary
{
    // Kinds of drawn entities: Point - DBPoint, Polygon - Polyline.
    public enum ZWType
    {
        Point,
        Polygon
    }
}
