/*
 * Reprojects every object that SSGet.All() returns in the active drawing from Source to Target.
 * The base converter does the per-entity work, and this class only replaces the object set and
 * records the result.
 */
using DotSpatial.Projections;
using GIS.CRC;
using NetTopologySuite.Geometries;
using System.Linq;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using Point = NetTopologySuite.Geometries.Point;

using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;

namespace TORSATOR
{
    public class DrawingProjectionConverter : FixedValuesObjectsCRCConverter
    {
        /// <summary>
        /// With this constructor Source and Target start as null, so both must be set before
        /// Convert runs.
        /// </summary>
        public DrawingProjectionConverter() : base(null, null, null)
        {
        }

        public DrawingProjectionConverter(ProjectionInfo source, ProjectionInfo target) : base(null, source, target)
        {
        }

        public override ObjectIdCollection ObjectsToConvert { get =>  SSGet.All();  }

        // the drawing is in Target now: its record (ZW_CRS.ActiveCRS) says so
        public override void Convert()
        {
            base.Convert();
            // This line is reached only after base.Convert returns. If a transform throws, the
            // drawing's recorded coordinate system is left unchanged.
            ZW_CRS.ActiveCRS.CRS = Target;
        }
    }
}
