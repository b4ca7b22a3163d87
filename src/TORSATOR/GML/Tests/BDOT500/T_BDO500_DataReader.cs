/*
 * Registers one test case that asks the user to select drawing objects and reads the feature data
 * stored with them through Map_DataStoreByXRecord. The suite's Initialize only adds the case type
 * to _tests, and the case makes no assertion on what it reads.
 */
using ZWLibrary;
using ZWTests;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using BDOT500.DataModel;

using ZW_Maps.services;
using ZW_Maps.model;
using System.Collections.Generic;

namespace TORSATOR.GML.Tests.BDOT500
{
    class T_BDO500_DataReader : T_TestSuite
    {
        public override ZwSoft.ZwCAD.Runtime.ErrorStatus Initialize()
        {
            _tests.Add(typeof(t_bdot500_data));
            return ZwSoft.ZwCAD.Runtime.ErrorStatus.OK;
        }
    }

    class t_bdot500_data : T_TestCase
    {
        public override void Evaluate()
        {
            PromptSelectionOptions pso = new PromptSelectionOptions()
            {
                MessageForAdding = @"wybierz"
            };
            Document doc = Application.DocumentManager.MdiActiveDocument;
            PromptSelectionResult res = doc.Editor.GetSelection(pso);
            // A cancelled or failed selection ends the case without opening a transaction.
            if (res.Status != PromptStatus.OK) return;

            TransactionManager tm = doc.Database.TransactionManager;
            ObjectIdCollection ids = new ObjectIdCollection(res.Value.GetObjectIds());

                Dictionary<string, FeatureBase> features;
            using (Transaction tr = tm.StartTransaction())
            {
                // The read runs inside the transaction and is committed, though nothing is
                // written.
                features = Map_DataStoreByXRecord.GetFeatures(ids, tr);
                tr.Commit();
            }
        }
    }
}
