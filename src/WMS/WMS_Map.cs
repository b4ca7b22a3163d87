/*
 * Location of a downloaded WMS raster file on disk.
 */
namespace WMS
{
    public class WMS_Map
    {
        public string RasterPath { get; private set; }

        public WMS_Map(string rasterPath)
        {
            RasterPath = rasterPath;
        }
    }
}
