/*
 * Random.Next excludes its upper bound, so results run from 1 to 255, and one shared generator
 * serves every call.
 */
using System;

namespace ZWLibrary
{
    // A random ACI colour (1..255).
    public static class LayerColorRandomizer
    {
        static Random _random = new Random();

        public static short Get()
        {
            return (short)_random.Next(1, 256);
        }
    }
}
