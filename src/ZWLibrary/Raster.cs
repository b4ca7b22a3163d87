/*
 * Inserts a raster file as an image. It finds or creates the image dictionary, then reuses a
 * definition whose key is the file name and whose source path matches. Otherwise it adds a new
 * loaded definition under a free key. It then appends an image to the given or current space, and
 * the last inserted image is also kept in Image.
 */
using System.IO;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;

namespace ZWLibrary
{
    // A raster file inserted as an image: its definition in the image dictionary, the image in a space.
    public class Raster
    {
        string _path;

        public Raster(string path)
        {
            _path = path;
        }

        public RasterImage Image { get; private set; }

        // origin: lower left corner, size: width and height in drawing units; the current space when space is null
        public RasterImage Insert(Point2d origin, Vector2d size, Transaction tr, BlockTableRecord space = null)
        {
            Database db = ZWTransaction.Db;
            ObjectId dictId = RasterImageDef.GetImageDictionary(db);
            if (dictId.IsNull) dictId = RasterImageDef.CreateImageDictionary(db);
            DBDictionary images = tr.GetObject(dictId, OpenMode.ForRead) as DBDictionary;

            string name = Path.GetFileNameWithoutExtension(_path);
            RasterImageDef def = null;
            if (images.Contains(name))
            {
                def = tr.GetObject(images.GetAt(name), OpenMode.ForWrite) as RasterImageDef;
                // A definition under the same name that points to another file is not reused. The
                // path comparison ignores case.
                if (def != null && string.Compare(def.SourceFileName, _path, true) != 0) def = null;
            }
            if (def == null)
            {
                // Free keys are tried as name, name_1, name_2 and so on. With "plan" and "plan_1"
                // taken, the key becomes "plan_2".
                int n = 1;
                string unique = name;
                while (images.Contains(unique)) unique = name + "_" + (n++);
                def = new RasterImageDef();
                def.SourceFileName = _path;
                def.Load();
                // The dictionary is upgraded only here, because the reuse path only reads it.
                images.UpgradeOpen();
                images.SetAt(unique, def);
                tr.AddNewlyCreatedDBObject(def, true);
            }

            // A space passed in while opened for read is upgraded so the image can be appended.
            if (space == null) space = tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
            else if (!space.IsWriteEnabled) space.UpgradeOpen();

            RasterImage image = new RasterImage();
            image.SetDatabaseDefaults();
            image.ImageDefId = def.ObjectId;
            // The axes of the orientation carry the size. Origin (10,20) with size (4,3) gives an
            // image 4 units wide and 3 high starting at (10,20).
            image.Orientation = new CoordinateSystem3d(new Point3d(origin.X, origin.Y, 0),
                new Vector3d(size.X, 0, 0), new Vector3d(0, size.Y, 0));
            image.ShowImage = true;
            space.AppendEntity(image);
            tr.AddNewlyCreatedDBObject(image, true);
            // The raster definition is associated only after the image has been added to the space
            // and the transaction.
            image.AssociateRasterDef(def);
            Image = image;
            return image;
        }
    }
}
