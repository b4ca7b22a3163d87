/*
 * Converts between a settable source and target coordinate system.
 */
using DotSpatial.Projections;

namespace GIS.CRC
{
    public interface ICRCConverter
    {
        ProjectionInfo Source { get; set; }
        ProjectionInfo Target { get; set; }
        void Convert();
    }
}
