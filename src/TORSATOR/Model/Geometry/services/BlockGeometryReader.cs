/*
 * Reads every entity of a block reference's definition through the any-entity reader, so nested
 * blocks are read recursively. Each result is placed in the reference's coordinate system using
 * its block transform. Entities that cannot be read are skipped, and the pieces are collected in
 * Loops, where nested outlines later become holes.
 */
using GeoAPI.Geometries;
using NetTopologySuite.Geometries;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZWLibrary;
using ZWLibrary.Decorators;

namespace TORSATOR.Model.Geometry.services
{
    /// <summary>
    /// znajduje podstawowe obiekty zawarte w obiekcie strukturalnym
    /// </summary>
    class BlockGeometryReader : IZWGeometryReader
    {
        BlockReference block;
        Transaction tr;
        public BlockGeometryReader(BlockReference block, Transaction tr)
        {
            this.block = block;
            this.tr = tr;
        }

        public IZWGeometry Points3D()
        {

            Matrix3d blockTransformation = block.BlockTransform;

            BlockTableRecord originBlock = tr.GetObject(block.BlockTableRecord, OpenMode.ForRead) as BlockTableRecord;
            BlockTableRecordEnumerator i = originBlock.GetEnumerator();

            Loops loops = new Loops();
            while (i.MoveNext())
            {
                IZWGeometry zPolyline = new AnyEntityCoordinatesReader(i.Current, tr).Points3D();
                if (null == zPolyline) continue;
                // Definition coordinates are local to the block. For example, with no rotation or
                // scaling, a reference inserted at (10,5) moves a definition point (1,1) to
                // (11,6).
                IZWGeometry transformed = zPolyline.TransformBy(blockTransformation);
                loops.Add(transformed);
            }

            return loops;
        }

        public IGeometry Geometry()
        {
            return Points3D().asGeometry();
        }
    }
}
