/*
 * Writes a clip boundary for one block reference inside the caller's transaction, which must be
 * committed for the change to stay. The world-space polygon is flattened to 2D, mapped into the
 * block's own coordinates and stored as a spatial filter under the reference's extension
 * dictionary. The dictionaries are created on first use, and any earlier filter is replaced.
 */
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.DatabaseServices.Filters;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    // Clips a block reference by a boundary (XCLIP): a spatial filter in its extension dictionary.
    public class BlockClip
    {
        const string FILTER_DICT_NAME = "ACAD_FILTER";
        const string SPATIAL_DICT_NAME = "SPATIAL";

        BlockReference _block;
        Transaction _tr;

        public BlockClip(BlockReference block, Transaction tr)
        {
            _block = block;
            _tr = tr;
        }

        public ErrorStatus Clip(Point3dCollection boundary, bool inverted)
        {
            Point2dCollection pts = new Point2dCollection();
            // Z is dropped, so the boundary is taken as lying in the world XY plane.
            foreach (Point3d px in boundary) pts.Add(new Point2d(px.X, px.Y));
            return Clip(pts, inverted);
        }

        // boundary in world coordinates; inverted hides the inside
        public ErrorStatus Clip(Point2dCollection boundary, bool inverted)
        {
            if (_block == null || boundary == null || boundary.Count < 2) return ErrorStatus.InvalidInput;
            // The reference is opened again for write through the transaction, so the object
            // passed to the constructor may be read-only.
            BlockReference block = _tr.GetObject(_block.ObjectId, OpenMode.ForWrite) as BlockReference;
            // The filter is stored in block coordinates, so each world point goes through the
            // inverse of the insertion transform; for example, with a reference at (100,50) and
            // scale 2, the world point (110,60) becomes (5,5).
            Matrix3d toBlock = block.BlockTransform.Inverse();
            Point2dCollection pts = new Point2dCollection();
            foreach (Point2d px in boundary)
            {
                Point3d p = new Point3d(px.X, px.Y, 0).TransformBy(toBlock);
                pts.Add(new Point2d(p.X, p.Y));
            }

            // Creating the extension dictionary requires the reference to be open for write, as it
            // is here.
            if (block.ExtensionDictionary.IsNull) block.CreateExtensionDictionary();
            DBDictionary extDict = _tr.GetObject(block.ExtensionDictionary, OpenMode.ForWrite) as DBDictionary;
            DBDictionary filterDict;
            if (extDict.Contains(FILTER_DICT_NAME))
            {
                filterDict = _tr.GetObject(extDict.GetAt(FILTER_DICT_NAME), OpenMode.ForWrite) as DBDictionary;
            }
            else
            {
                filterDict = new DBDictionary();
                extDict.SetAt(FILTER_DICT_NAME, filterDict);
                _tr.AddNewlyCreatedDBObject(filterDict, true);
            }
            // An existing filter is detached and erased, so only one clip remains per reference.
            if (filterDict.Contains(SPATIAL_DICT_NAME))
            {
                ObjectId old = filterDict.GetAt(SPATIAL_DICT_NAME);
                filterDict.Remove(SPATIAL_DICT_NAME);
                _tr.GetObject(old, OpenMode.ForWrite).Erase();
            }

            SpatialFilter filter = new SpatialFilter();
            // Normal along Z, elevation 0, infinite front and back clip distances so depth cuts
            // nothing, and the filter enabled.
            filter.Definition = new SpatialFilterDefinition(pts, Vector3d.ZAxis, 0.0, double.PositiveInfinity, double.NegativeInfinity, true);
            filter.Inverted = inverted;
            filterDict.SetAt(SPATIAL_DICT_NAME, filter);
            // Registering the new filter lets the transaction commit or abort it together with the
            // dictionary changes.
            _tr.AddNewlyCreatedDBObject(filter, true);
            return ErrorStatus.OK;
        }
    }
}
