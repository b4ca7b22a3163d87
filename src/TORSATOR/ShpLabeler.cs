/*
 * Labels every object in Items within one transaction, which Run stores in tr. Label and
 * ActiveSpace rely on that field, so they work only while Run's transaction is open. Each
 * recognized object gets a drawer chosen by type: centroid placement for polygons and points,
 * repeated labels along polylines when multilabeling is on, and the base drawer otherwise. Any
 * exception is printed, and the uncommitted transaction then discards every label drawn so far.
 */
using System;

using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZWLibrary;

namespace TORSATOR
{
    public class ShpLabeler
    {
        private GIS.Label_options _opts;
        public Transaction tr;
        private BlockTableRecord _space;
        public ShpLabeler(GIS.Label_options opts)
        {
            _opts = opts;
            
        }
        public ObjectIdCollection Items
        {
            set;
            get;
        }
        public void Run()
        {
            try
            {
                Document doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                TransactionManager tm = doc.Database.TransactionManager;
                tr = tm.StartTransaction();
                using (tr)
                {
                    foreach (ObjectId id in Items)
                    {
                        ShpEntity ent = ShpEntityFactory.Create(id, tr);
                        if (ent == null) continue;
                        Label(ent);                        
                    }
                    tr.Commit();
                }
            }
            catch (System.Exception ex)
            {
                ZWLibrary.ZWPrinter.Print(ex);
            }
        }
        public BlockTableRecord ActiveSpace
        {
            get
            {
                // The current space is opened for write once and shared by all drawers, so every
                // label goes into the same space.
                if (_space == null)
                {
                    Database db = HostApplicationServices.WorkingDatabase;
                    _space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                }
                return _space;
            }
            set
            {
                _space = value;
            }
        }
        public void Label(ShpEntity item)
        {
            ShpLabelDrawer drawer;
            // Polygons and points are tested first, so they get centroid placement even if they
            // are also polylines. A polyline gets repeated labels only when multilabeling is
            // enabled.
            if (item is SHP.model.ShpPolygon || item is SHP.model.ShpPoint) drawer = new ShpLabelCentroidDrawer(item, tr, _opts);
            else if (item is SHP.model.ShpPolyLine && _opts.Linear.Multilabeling) drawer = new ShpLabelMultiDrawer(item, tr, _opts);
            else
                drawer = new ShpLabelDrawer(item, tr, _opts);
            drawer.Space = ActiveSpace;
            drawer.Draw();

        }
    }
}
