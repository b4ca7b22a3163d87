using System.IO;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using System.CodeDom;
using GIS.Shp;

namespace TORSATOR
{
    /// <summary>
    /// Bazowa klasa importera danych GIS.
    /// </summary>
    public abstract class Gis_Importer
    {
        /// <summary>
        /// Parameterless construction leaves Path null until set.
        /// </summary>
        public virtual string Path { get; set; }

        public Gis_Importer() { }

        public Gis_Importer(string path)
        {
            Path = path;
        }

        /// <summary>
        /// To co ma być narysowane na obszarze roboczym.
        /// </summary>
        public ShpEntities Entities { get; internal set; }
    }
}
