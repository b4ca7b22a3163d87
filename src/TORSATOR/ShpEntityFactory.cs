/*
 * Chooses the ShpEntity subclass for a drawing object by its runtime type, opening the object
 * read-only through the given transaction. Closed polylines become polygons. Open polylines, lines
 * and arcs become polylines. Block references are sorted by marker checks into line, dynamic-line,
 * area or point blocks. ValidateType performs a lighter check using only the id's class, without
 * opening the object.
 */
using GeoAPI.Operation;

using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;

namespace TORSATOR
{
    public class ShpEntityFactory
    {
        static public ShpEntity Create(ObjectId id, Transaction tr)
        {
            Entity ent = tr.GetObject(id, OpenMode.ForRead) as Entity;
            if (ent is DBPoint) return new SHP.model.ShpPoint(id, tr);
            if (ent is Polyline)
            {
                Polyline pl = ent as Polyline;
                // The Closed flag alone separates polygons from open polylines, whatever the
                // shape.
                if (pl.Closed) return new SHP.model.ShpPolygon(id, tr);
                return new SHP.model.ShpPolyLine(id, tr);
            }
            if (ent is Hatch) return new SHP.model.ShpHatch(id, tr);
            if (ent is Circle) return new SHP.model.ShpCircle(id, tr);
            if (ent is Line) return new SHP.model.ShpPolyLine(id, tr);
            if (ent is Arc) return new SHP.model.ShpPolyLine(id, tr);
            if (ent is BlockReference) return checkBlock(ent as BlockReference, tr);
            // Any other object type yields null, and every caller in the document skips it.
            return null;
        }
        static private ShpEntity checkBlock(BlockReference block, Transaction tr)
        {
            if (block == null) return null;
            // The line marker is checked before the area marker, so a block carrying both is
            // treated as a line. Unmarked blocks fall back to point blocks.
            if (SHP.model.ShpLineAsBlock.IsMarked(block, tr))
            {
                if (block.IsDynamicBlock) return new SHP.model.ShpLineAsDynamicBlock(block, tr);
                return new SHP.model.ShpLineAsBlock(block.Id, tr);
            }

            if (SHP.model.ShpAreaAsBlock.IsMarked(block, tr)) return new SHP.model.ShpAreaAsBlock(block.Id, tr);
            return new SHP.model.ShpPointAsBlock(block.Id, tr);
            
        }

        /// <summary>
        /// Accepts the same class families that Create recognizes, including their subclasses. A
        /// true result means Create will return an entity of some kind.
        /// </summary>
        static public bool ValidateType(ObjectId id)
        {
            if (id.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(DBPoint)))) return true;
            if (id.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Polyline)))) return true;
            if (id.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Circle)))) return true;
            if (id.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Line)))) return true;
            if (id.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Arc)))) return true;
            if (id.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(Hatch)))) return true;
            if (id.ObjectClass.IsDerivedFrom(RXObject.GetClass(typeof(BlockReference))))
            {
                return true;
            }
            return false;
        }
    }
}
