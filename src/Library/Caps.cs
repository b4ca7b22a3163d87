namespace Library
{
    // imported with "using static Library.Caps" by t_clip_byTorvoNix; none of its members is used there
    public static class Caps
    {
    }
}
