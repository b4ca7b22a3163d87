/*
 * Handles a feature-changed event by writing the event's feature data back onto the drawing entity
 * it belongs to. Inside a document lock and one transaction, it opens that entity for write, wraps
 * it in ZW_Feature, applies Update and commits.
 */
using BDOT500.GUI.Views;
using System;
using System.Linq;
using ZW_Maps.model;
using ZWCommand.Command;
using ZWLibrary;

namespace TORSATOR.BDOT500_Map.services
{
    public class FeatureUpdater
    {
        public static void FeatureUpdated(object sender, EventArgs e) 
        {
            FeatureEventArgs f = e as FeatureEventArgs;
            var doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            using (doc.LockDocument())
            {
                using (var tr = doc.TransactionManager.StartTransaction())
                {
                    // Keeps only the text before the first underscore as the object id; for
                    // example a Handle of "2A3F_7" gives "2A3F", and a Handle with no underscore
                    // is used whole.
                    string id = f.Handle.Split("_".ToArray()).First();
                    var o_id = new ZWObjectId(id);
                    var ent = tr.GetObject(o_id.Id, ZwSoft.ZwCAD.DatabaseServices.OpenMode.ForWrite) as ZwSoft.ZwCAD.DatabaseServices.Entity;
                    ZW_Feature zw_feature = new ZW_Feature(ent, tr);
                    zw_feature.Update(f.Feature);
                    tr.Commit();
                }
            }
        }
    }
}
