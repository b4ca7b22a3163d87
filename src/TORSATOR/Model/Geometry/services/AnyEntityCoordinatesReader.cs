/*
 * Opens an entity by id in the caller's open transaction and passes it to the reader for its type.
 * Polylines go to the polyline reader. Block references go to the block reader, which comes back
 * here for each entity in the block. Other entity types yield null.
 */
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;

namespace TORSATOR.Model.Geometry.services
{
    class AnyEntityCoordinatesReader : IZWGeometryReader
    {

        ObjectId ID;
        Transaction tr;

        public AnyEntityCoordinatesReader(ObjectId id, Transaction tr)
        {
            ID = id;
            this.tr = tr;
        }

        public IGeometry Geometry()
        {
            return Points3D().asGeometry();
        }

        public IZWGeometry Points3D()
        {
            Entity entity = tr.GetObject(ID, OpenMode.ForRead) as Entity;

            if (entity is Polyline) return new PolylineGeometryReader(entity as Polyline).Points3D();
            else if (entity is BlockReference) return new BlockGeometryReader(entity as BlockReference, tr).Points3D();
            return null;
        }


    }
}
