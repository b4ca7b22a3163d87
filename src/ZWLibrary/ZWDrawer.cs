/*
 * Each add method opens the target space for write through writable, appends the entity and
 * registers it with the caller's transaction. That transaction must be active, and the entities
 * stay only if the caller commits it. The polyline and line helpers can reuse an existing entity
 * and append only one that is not yet in a database.
 */
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary
{
    // Adds entities to a space (the current space of the working drawing when none is given).
    public static class ZWDrawer
    {
        /// <summary>
        /// A null space means the working database's current space, opened for write in tr. A given
        /// record is upgraded in place, so it must have been opened in a transaction that is still
        /// running.
        /// </summary>
        static BlockTableRecord writable(BlockTableRecord space, Transaction tr)
        {
            if (space == null) return tr.GetObject(ZWTransaction.Db.CurrentSpaceId, OpenMode.ForWrite) as BlockTableRecord;
            if (!space.IsWriteEnabled) space.UpgradeOpen();
            return space;
        }

        /// <summary>
        /// Returns the new ObjectId; the entity must not already belong to a database.
        /// </summary>
        public static ObjectId Add(Entity ent, Transaction tr, BlockTableRecord space = null)
        {
            space = writable(space, tr);
            ObjectId id = space.AppendEntity(ent);
            tr.AddNewlyCreatedDBObject(ent, true);
            return id;
        }

        /// <summary>
        /// Builds a two-vertex polyline on the plane of the start point; the Z of ep is ignored and
        /// the result is always OK.
        /// </summary>
        public static ErrorStatus AddPolyline(Point3d sp, Point3d ep, Transaction tr, out Polyline polyline, BlockTableRecord space = null)
        {
            polyline = new Polyline();
            polyline.SetDatabaseDefaults();
            polyline.AddVertexAt(0, new Point2d(sp.X, sp.Y), 0, 0, 0);
            polyline.AddVertexAt(1, new Point2d(ep.X, ep.Y), 0, 0, 0);
            polyline.Elevation = sp.Z;
            Add(polyline, tr, space);
            return ErrorStatus.OK;
        }

        // vertices are added to the given polyline (a new one when null)
        public static ErrorStatus AddPolyline(List<Point2d> points, Transaction tr, ref Polyline polyline, BlockTableRecord space = null)
        {
            // For null or empty input nothing is created or changed, and a null polyline stays
            // null.
            if (points == null || points.Count == 0) return ErrorStatus.InvalidInput;
            if (polyline == null)
            {
                polyline = new Polyline();
                polyline.SetDatabaseDefaults();
            }
            // Points go after any existing vertices, so a polyline passed in is extended rather
            // than replaced.
            foreach (Point2d px in points) polyline.AddVertexAt(polyline.NumberOfVertices, px, 0, 0, 0);
            // Only a polyline not yet in a database is appended; an existing one is just extended
            // and must already be open for write.
            if (polyline.ObjectId.IsNull) Add(polyline, tr, space);
            return ErrorStatus.OK;
        }

        public static ErrorStatus AddLine(Point3d sp, Point3d ep, Transaction tr, ref Line line, BlockTableRecord space = null)
        {
            if (line == null)
            {
                line = new Line(sp, ep);
                line.SetDatabaseDefaults();
            }
            else
            {
                // An existing line is reshaped in place and must be open for write; only a new
                // line goes through Add.
                line.StartPoint = sp;
                line.EndPoint = ep;
            }
            if (line.ObjectId.IsNull) Add(line, tr, space);
            return ErrorStatus.OK;
        }
    }
}
