/*
 * Sets one attribute to one value across a batch of drawing objects in a single transaction.
 * Evaluate builds each entity through the factory, skips unrecognized types and writes through
 * Update. It commits once and returns OK whenever no exception escapes.
 */
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.DatabaseServices;

namespace TORSATOR
{
    public class ShpEntity_Modificator
    {
        private ObjectIdCollection _entities;
        public string Tag;
        public string NewValue;
        public ShpEntity_Modificator(ObjectIdCollection items, string tag, string newval)
        {
            _entities = items;
            Tag = tag;
            NewValue = newval;
            
        }
        public ErrorStatus Evaluate()
        {
            Document doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            TransactionManager tm = doc.Database.TransactionManager;
            Transaction tr = tm.StartTransaction();
            using (tr)
            {
                foreach (ObjectId id in _entities)
                {
                    ShpEntity entity = ShpEntityFactory.Create(id, tr);
                    if (entity == null) continue;
                    entity.Update(Tag, NewValue);
                }
                // A single commit covers all objects. If an exception occurs earlier, the
                // transaction is disposed uncommitted and none of the edits are kept.
                tr.Commit();
            }
            return ErrorStatus.OK;    
        }
    }
}
