/*
 * Implements the TorsaTor_Select_ByArea command, which takes one reference entity and passes it to
 * Shp_SelectorByArea to evaluate the selection. The entity comes from the active selection when
 * exactly one object is selected, and otherwise from an entity prompt. Any non-OK status from the
 * base init or the prompt stops the command before evaluate.
 */
using System.Runtime.CompilerServices;

using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Runtime;


using NortaVel;
using ZWLibrary;
using Library.Import_SHP;

namespace TORSATOR
{
    class Shp_SelectByArea_cmd : Gis_cmd
    {
        const string commandName = "TorsaTor_Select_ByArea";

        public ObjectId Item { get; private set; }
        public ObjectIdCollection ToSelect { get; private set; }


        public override string cmdname()
        {
            return commandName;
        }
        /// <summary>
        /// UsePickSet makes objects selected before the command available to the pick-first check
        /// in askForItem.
        /// </summary>
        [CommandMethod("TorsaTor_Select_ByArea", CommandFlags.UsePickSet)]
        public static void Select()
        {
            using Shp_SelectByArea_cmd c = new Shp_SelectByArea_cmd();
            if (c.initialize() != ErrorStatus.OK)
                return;

            c.evaluate();
        }

        protected override ErrorStatus initialize()
        {
            ErrorStatus es = base.initialize();
            if (es != ErrorStatus.OK)
                return es;

            es = askForItem();
            if (es != ErrorStatus.OK)
                return es;

            // ToSelect is created empty, and only once an item has been obtained.
            ToSelect = new ObjectIdCollection();
            return ErrorStatus.OK;
        }
        private ErrorStatus askForItem()
        {
            // if any element is selected, we take it before querying
            ObjectIdCollection selected = SSGet.GetActive();
            // A selection of two or more objects is ignored, and the user is prompted for one
            // entity instead.
            if ( selected != null && selected.Count == 1 )
            {
                if (selected.Count == 1)
                    Item = selected[0];
                return ErrorStatus.OK; 
            }

            // prepare selection dialog
            EntitySelector selector = new EntitySelector(
                TorsaTor_Text.Get("IDS_SelectByArea_prompt"),
                "");

            ErrorStatus es = selector.AskForEntity();
            if (es != ErrorStatus.OK)
                return es;

            Item = selector.Selected;
            return ErrorStatus.OK;
        }
        private void evaluate()
        { 
            Shp_SelectorByArea selector = new Shp_SelectorByArea( Item );
            selector.Evaluate();
        }
    }
}
