/*
 * Selects the drawing entities that lie around one shapefile entity. Its geometry is buffered
 * slightly and the buffer's outline is used as a crossing polygon. Any hits become ToSelect and
 * also the editor's current selection.
 */
using GeoAPI.Geometries;
using System;
using System.Linq;
using ZWLibrary;
using ZwSoft.ZwCAD.ApplicationServices;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace TORSATOR
{
    /// <summary>
    /// Selects entities of  shps shp loayer in geographic area
    /// </summary>
    public class Shp_SelectorByArea
    {
        ObjectId Item;
        public Shp_SelectorByArea( ObjectId item) {
            Item = item;
        }
        public ObjectIdCollection ToSelect { get; private set; }
        public void Evaluate() {
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            TransactionManager tm = doc.Database.TransactionManager;
            using Transaction tr = tm.StartTransaction();
            ShpEntity en = ShpEntityFactory.Create(Item,tr); ;
            var g =  en.feature;
            var env = g.Envelope;
            // Measures from corner 0 to the middle ring coordinate, which is the opposite corner
            // in a five-point rectangular envelope. A 300 by 400 envelope gives 500 * 0.001 = 0.5.
            double bufferDistance = env.Coordinates[0].Distance(env.Coordinates[env.Coordinates.Length / 2])  * 0.001;
            g = g.Buffer(bufferDistance);
            ObjectIdCollection res = SSGet.ByCrossingPoligon(Coordinates(g));
            // When the search returns null, ToSelect keeps its previous value and the selection is
            // left unchanged.
            if (res == null)
            {
                tr.Commit(); return; 
            }
            ToSelect = res;
            tr.Commit();
            SSGet.SetSelected(ToSelect);
        }
        internal Point3dCollection Coordinates(IGeometry geometry)
        {
            Point3dCollection res = new Point3dCollection();
            geometry.Coordinates.ToList().ForEach(px => res.Add(new Point3d(px.X,px.Y,0)));
            return res;
        }
        
    }
}
