/*
 * Connects feature-editing events to GML handlers. Initialize subscribes three handlers to
 * FeatureEditService events, and CleanUp removes the same three, so the two should be called in
 * pairs to avoid duplicate subscriptions. The linked-feature handler runs a ReferencedSelector and
 * copies its GML id into the edited feature when that feature is referencable. It then commits and
 * calls the feature-updated handler.
 */
using BDOT500.GUI;
using BDOT500.GUI.Views;
using System.Windows.Forms;
using Library;
using ZW_Maps.services;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using Application = ZwSoft.ZwCAD.ApplicationServices.Core.Application;
using ZWLibrary;
using BDOT500.DataModel;
using TORSATOR.BDOT500_Map.services;

namespace TORSATOR.GML.View
{
    public static class GML_Feature_PropertyGrid_Behaviour
    {
        static ITextProvider txts = new ZWMapsTexts();

        public static void Initialize()
        {
            FeatureEditService.AskForLinked += onSelectReferenced;
            FeatureEditService.FeatureUpdated += FeatureUpdater.FeatureUpdated;
            FeatureEditService.AskForDirection += PoliliniaKierunkowa_Updater.Update;
        }

        public static void CleanUp()
        {
            FeatureEditService.AskForLinked -= onSelectReferenced;
            FeatureEditService.FeatureUpdated -= FeatureUpdater.FeatureUpdated;
            FeatureEditService.AskForDirection -= PoliliniaKierunkowa_Updater.Update;
        }

        public static void onSelectReferenced(object sender, FeatureEventArgs e)
        {

            ReferencedSelector rs = new ReferencedSelector(txts);

            var status = rs.Initialize();
            // If the selector's Initialize returns anything other than OK, the handler leaves
            // without touching the drawing.
            if (status != ErrorStatus.OK) return;

            Document doc = Application.DocumentManager.MdiActiveDocument;
            // The document lock is held for the whole transaction, because the database is changed
            // from an event handler rather than from a command.
            using (doc.LockDocument()) {
                Database db = Application.DocumentManager.MdiActiveDocument.Database;
                using (Transaction tr = db.TransactionManager.StartTransaction()) {
                    // The selector receives the open transaction before Referenced_gml_ID is read
                    // from it.
                    rs.OnTransactionStarted(null, new ZWLibrary.TransactionEventArgs(tr));
                    string idToAssign = rs.Referenced_gml_ID;
                    FeatureBase thisFeature = e.Feature;
                    if (thisFeature is IReferencable dest) {
                        dest.Referenced = idToAssign;
                    }
                    tr.Commit();
                    // FeatureUpdated runs after the commit, still inside the lock, with the
                    // original event arguments.
                    FeatureUpdater.FeatureUpdated(null, e);
                }
            }
        }
    }
}
