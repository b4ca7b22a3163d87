/*
 * Adapts the shared WFS import form to the drawing host. It supplies host zoom, projection
 * conversion and CRC selection, asks the user for an area inside the data range before an import,
 * and draws each downloaded GML batch into the active drawing as soon as the client reports it.
 */
using DotSpatial.Projections;
using Library;
using System.Windows.Forms;
using ZwSoft.ZwCAD.ApplicationServices;
using zwapp = ZwSoft.ZwCAD.ApplicationServices.Core.Application;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.DatabaseServices.Filters;
using ZWLibrary;

namespace TORSATOR.WFS
{
	public class ZWWFS_Import_Form : global::WFS.WFS_Import_Form
	{
		IWFSDrawer _drawer;
		public ZWWFS_Import_Form(ITextProvider txts
			, GIS.GisServers servers
			, GIS.Projections projections
			, ProjectionInfo fixedProjection
			, GIS.Utils.GisImport_Log log
			, GIS.Dialog.Gis_Import_dlg_state mem
			, string mapsPath
			, IWFSDrawer drawer)
			: base(txts, servers, projections, fixedProjection, log, mem, mapsPath)
		{
			_drawer = drawer;
			// These replace the form's helpers after the base constructor has run.
			zoomer = new ZWLibrary.ByZWCommandZoom();
			cRCConverter = new DrawingProjectionConverter();
			CRCSelector = new GIS.CRC.CRCSelector_ByDlg(_txts, projections, fixedProjection, _txts.get("IDS_CRC_Select_button"));
		}
		public override void Initialize()
		{
			base.Initialize();
			drawn += onDrawComplete;
		}
		protected override void draw()
		{
		}
		public override void onProgressChanged(System.EventArgs e)
		{
		}
		private void onDrawComplete()
		{
			Cursor.Current = Cursors.Default;
			log.Print(_txts.get("IDS_WFS_Import_Complete"));
		}
		protected override void Print(string msg)
		{
			log.Print(msg);
			ZWPrinter.Print(msg);
		}
		protected override void Import()
		{
			// The flag is cleared first so a cancelled pick leaves the import not ready.
			_importReady = false;
			_areaSelector = new TORSATOR.Utils.ByUserWithRangeAreaSelect(_txts.get("IDS_AreaSelector_Prompt1"), _txts.get("IDS_AreaSelector_Prompt2"), ref log.Log,DataRange());
			_areaSelector.Select();
			if (_areaSelector.Selected() == null)
				return;
			_importReady = true;
			Cursor.Current = Cursors.WaitCursor;
		}
        protected override global::WFS.WFS_Client CreateClient()
        {
			var q = base.CreateClient();
			q.BatchDownloaded += OnBatchDownloaded;
			return q;
        }
        private void OnBatchDownloaded(string batchPath)
        {
			Document doc = zwapp.DocumentManager.MdiActiveDocument;
			// Batches arriving with no active document are skipped.
			if (doc == null)
				return;

            using (doc.LockDocument())
            {

				// The drawer is stored in a static field before each importer is built, so every
				// batch is drawn through the form's drawer.
				GML_Importer.drawer = _drawer;
				GML_Importer importer = new GML_Importer(Inverted, ref log);
				importer.Evaluate(batchPath);

			}
		}
    }
}
