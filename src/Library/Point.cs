/*
 * Immutable three-coordinate point; changing a coordinate means building a new one.
 */
namespace Library
{
    public class Point
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public Point(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }
    }
}
