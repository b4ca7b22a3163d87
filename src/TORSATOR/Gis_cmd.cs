/*
 * Common base for the GIS drawing commands: initialize runs the base Init and passes on its
 * status. askForItems gathers a selection, and SetItems reduces it to the entities the shapefile
 * entity factory recognises, storing them in items for derived commands.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Library.Import_SHP;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;

using NortaVel;
using ZWLibrary;

namespace TORSATOR
{
    public abstract class Gis_cmd : NortaVel_cmd
    {
        protected virtual ErrorStatus initialize()
        {
            ErrorStatus es = Init();
            if (es != ErrorStatus.OK)
            {
                return es;
            }

            return ErrorStatus.OK;
        }

        protected ErrorStatus askForItems(string prompt)
        {
            Editor ed = Core.Application.DocumentManager.MdiActiveDocument.Editor;

            // A selection made before the command started is used directly, so the prompt below
            // appears only when no selection is implied.
            PromptSelectionResult psr = ed.SelectImplied();
            if (psr.Status == PromptStatus.OK)
            {
                SetItems(psr.Value);
                return ErrorStatus.OK;
            }

            // user needs to select items
            PromptSelectionOptions psro = new PromptSelectionOptions();
            psro.MessageForAdding = prompt;
            psr = ed.GetSelection(psro);
            if (psr.Status != PromptStatus.OK)
            {
                return ErrorStatus.UserExit;
            }
            SetItems(psr.Value);
            return ErrorStatus.OK;
        }
        protected virtual void SetItems(SelectionSet ss)
        {
            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            TransactionManager tmMain = doc.Database.TransactionManager;

            using (Transaction tr = tmMain.StartTransaction())
            {
                // Items is replaced on each call, so any earlier selection is dropped.
                items = new ObjectIdCollection();
                ObjectIdCollection oids = new ObjectIdCollection(ss.GetObjectIds());
                foreach (ObjectId oid in oids)
                {
                    ShpEntity pe = ShpEntityFactory.Create(oid, tr);
                    // Objects for which the factory returns null are not shapefile entities and
                    // are left out of items.
                    if (pe == null)
                        continue;
                    items.Add(oid);
                }

                // Committed once every id has been checked.
                tr.Commit();
            }
        }
        protected virtual ObjectIdCollection items { get; private set; }
    }
}
