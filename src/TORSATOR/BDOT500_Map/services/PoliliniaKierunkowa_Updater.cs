/*
 * Event handler for a feature event. It asks the user to pick a polyline, copies that polyline's
 * vertices into the event's feature as its direction, and then raises the feature-updated
 * notification. If the pick is cancelled or fails, the feature is left unchanged and nothing is
 * raised.
 */
using System;
using BDOT500.GUI.Views;
using System.Collections.Generic;
using ZW_Maps.services;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;

namespace TORSATOR.BDOT500_Map.services
{
    // sets the direction polyline (poliliniaKierunkowa) of a feature from a polyline picked in the drawing
    public class PoliliniaKierunkowa_Updater
    {
        public static void Update(object sender, FeatureEventArgs e)
        {
            var txts = new ZWMapsTexts();
            var doc = ZwSoft.ZwCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            // The prompt and reject texts come from ZWMapsTexts, which returns the id itself for
            // any text it does not know.
            var options = new PromptEntityOptions(txts.get("IDS_Direction_prompt"));
            options.SetRejectMessage(txts.get("IDS_Direction_reject"));
            options.AddAllowedClass(typeof(Polyline), false);
            var result = doc.Editor.GetEntity(options);
            if (result.Status != PromptStatus.OK) return;
            using (doc.LockDocument())
            {
                using (var tr = doc.TransactionManager.StartTransaction())
                {
                    var polyline = tr.GetObject(result.ObjectId, OpenMode.ForRead) as Polyline;
                    var points = new List<Tuple<double, double>>();
                    // Vertices are taken in polyline order as plain X,Y pairs, so bulges, widths
                    // and elevation are not carried over.
                    for (int i = 0; i < polyline.NumberOfVertices; i++)
                        points.Add(Tuple.Create(polyline.GetPoint2dAt(i).X, polyline.GetPoint2dAt(i).Y));
                    e.Feature.SetDirection(points);
                    tr.Commit();
                }
            }
            // This runs after the transaction is committed and the document lock is released, and
            // the sender passed on is null.
            FeatureUpdater.FeatureUpdated(null, e);
        }
    }
}
