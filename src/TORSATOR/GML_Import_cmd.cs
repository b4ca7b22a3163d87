/*
 * Implements the GML_Import drawing command: it asks the user for a GML file through a file dialog
 * and for a normal or inverted drawing mode through keywords, then hands the path to a
 * GML_Importer and zooms to the drawing extents. The command must run initialize, evaluate and
 * finalize in that order. Initialize stops the sequence on any status other than OK, so a
 * cancelled dialog or prompt draws nothing.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using GIS.Gml;
using GIS.Utils;

using Library;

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
    public class GML_Import_cmd : Gis_cmd
    {
        GML_Importer importer;
        Library.ITextProvider _texts;

        const string commandName = "GML_Import";

        public override string cmdname()
        {
            return commandName;
        }
        [CommandMethod("GML_Import")]
        public static void GML_Import()
        {
            using GML_Import_cmd c = new GML_Import_cmd();
            // A failed base init, a cancelled file dialog or a cancelled keyword prompt ends the
            // command here, before the importer runs.
            if (c.initialize() != ErrorStatus.OK)
                return;

            c.evaluate();
            c.finalize();
        }

        private GML_Import_cmd()
        { 
            GisImport_Log log = new GisImport_Log(newLog(), commandName);
            // The importer receives the log by reference, built around a command-line logger
            // tagged with the command name.
            importer = new GML_Importer(ref log, true);
            _texts = new TorsaTor_Text();
        }
        private Library.Logger newLog()
        {
            return new ZWLibrary.Logger_Command();
        }
        private string logPath
        {
            get { return NortaVelApp.AppData + @"\GMLImport.log"; }
        }
        protected override ErrorStatus initialize()
        {
            ErrorStatus es = base.initialize();
            if (es != ErrorStatus.OK)
                return es;

            OpenFileDialog ofd = new OpenFileDialog();
            ofd.DefaultExt = "GML";
            DialogResult dr = ofd.ShowDialog();
            if (dr != DialogResult.OK)
                return ErrorStatus.UserExit;
            Path = ofd.FileName;


            es = askForInverted();
            if (es != ErrorStatus.OK)
                return es;
            return ErrorStatus.OK;
        }
        private ErrorStatus askForInverted()
        {
            PromptKeywordOptions pko;
            pko = new PromptKeywordOptions(_texts.get("IDS_GML_AskForInverted"));
            pko.AllowNone = false;
            pko.Keywords.Add(_texts.get("IDS_GML_AskForInverted_NormalKWord"));
            pko.Keywords.Add(_texts.get("IDS_GML_AskForInverted_InvertedKWord"));
            pko.Keywords.Default = _texts.get("IDS_GML_AskForInverted_NormalKWord");
            // Arbitrary input is accepted, so anything typed other than the inverted keyword later
            // counts as normal mode.
            pko.AllowArbitraryInput = true;

            Document doc = Core.Application.DocumentManager.MdiActiveDocument;
            PromptResult pr = doc.Editor.GetKeywords(pko);
            // Keyword status is accepted alongside OK because picking a keyword returns that
            // status.
            if (pr.Status != PromptStatus.OK && pr.Status != PromptStatus.Keyword)
                return ErrorStatus.UserExit;

            DrawInverted = (pr.StringResult == _texts.get("IDS_GML_AskForInverted_InvertedKWord"));
            return ErrorStatus.OK;
        }

        string Path { get; set; }
        public bool DrawInverted { get; private set; }

        void evaluate()
        {
            importer.Inverted = DrawInverted;
            // The drawer is a static field on GML_Importer, created from the type that
            // WFS_Import_cmd holds, and it must be set before Evaluate draws.
            GML_Importer.drawer = (IWFSDrawer)System.Activator.CreateInstance(WFS_Import_cmd.drawerType);
            importer.Evaluate(Path);
        }

        void finalize()
        {
            Zoom.Extends();
        }
    }
}
