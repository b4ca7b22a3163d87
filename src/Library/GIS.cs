namespace Library
{
    // imported with "using static Library.GIS" by t_clip_byTorvoNix; none of its members is used there
    public static class GIS
    {
    }
}
