/*
 * Runs a WFS download and drawing test from the Test_WFS command. It builds a model on a Maps
 * folder beside the assembly, creates a client for a fixed service with a request over a fixed
 * area, downloads on a worker task, waits for it, then imports the downloaded GML into the active
 * drawing. The started, downloaded and drawn delegates carry the flow between steps, and Run must
 * attach them before invoking started.
 */
using DotSpatial.Projections;
using GIS.Model;
using GIS.Utils;
using Library;
using NetTopologySuite.Geometries;
using Point = NetTopologySuite.Geometries.Point;
using System;
using System.Threading;
using System.IO;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;
using System.Reflection;
using WFS;
using System.Threading.Tasks;

namespace TORSATOR.WFS
{
    public class Test_ZWWFS_Import {

        protected static WFS_Import_Model model;

        public delegate Task OnStartImporting(EventArgs eventInfo);
        public OnStartImporting started;

        public delegate void DownloadCompleted(EventArgs eventInfo);
        public DownloadCompleted downloaded;

        public delegate void DrawCompleted();
        public DrawCompleted drawn;

        private WFS_Client client;

		[CommandMethod("Test_WFS")]
        public static void Test_WFS()
        { 
			
			string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/Maps/";
            model = new WFS_Import_Model(null, path);
            var test = new Test_ZWWFS_Import();
            test.Run();
        }
		private void Run()
		{
			started += startHandler;
			downloaded += onDownloadComplete;
			drawn += onDrawComplete;
			string url = @"https://powiatgorzowski.geoportal2.pl/map/geoportal/wfs.php"; 
			// The model is static and is set by Test_WFS before Run, which reads its RandomPath as
			// the client's target path.
			string path = model.RandomPath;
			// DataRequest is a property, so each read builds a new request and calls SelectedArea
			// again; log is an instance field whose initializer has already run.
			client =new WFS_Client(path,url,DataRequest,ref log);
			// A default CancellationToken can never be cancelled, so the download cannot be
			// stopped through it.
			client.Token = new System.Threading.CancellationToken();
			client.ProgressChanged += Client_ProgressChanged;
			// started returns the task from startHandler, and Wait blocks until the worker
			// finishes so draw sees a completed download; if no handler were attached, import is
			// null and draw runs at once.
			Task import = started?.Invoke(new EventArgs());
			import?.Wait();
			draw();
		}
		private void draw()
		{
			try
			{
				Document doc = Application.DocumentManager.MdiActiveDocument;
				using (doc.LockDocument())
				{
					log.Print(nameof(Test_ZWWFS_Import) + "::" + "onDownloadComplete");
					GML_Importer importer = new GML_Importer(false, ref log);
					importer.Evaluate(client.Path);
				}
			}
			catch (System.Exception ex)
			{
				log.Exception(ex);
			}
		}
		public Task startHandler(EventArgs e)
		{
			return Task.Run(() => Import(client));
		}
		protected virtual void Import(WFS_Client client)
		{
			try
			{
				client.DownloadCanceled += Client_DownloadCanceled;
				client.DownloadCompleted += Client_DownloadCompleted;
				client.Evaluate();
			}
			catch (System.SystemException ex)
			{
				log.Exception(ex);
			}
		}
		private void Client_DownloadCanceled()
		{
		}
		private void Client_DownloadCompleted()
		{
			downloaded?.Invoke(new EventArgs());
		}
		private void Client_ProgressChanged()
		{

		}
		private void onDownloadComplete(EventArgs e) {
		}
		private void onDrawComplete()
		{
			log.Print(nameof(Test_ZWWFS_Import) + "::" + "onDrawComplete");
		}
		private ProjectionInfo CRC() => ProjectionInfo.FromEpsgCode(2180);
		private IGisRequest DataRequest =>

			new WFS_Data_Request
			{
				CRC = CRC(),
				Area = SelectedArea(),
				Typenames = "ewns:budynki,ewns:dzialki",
				Typename = "ewns:budynki,ewns:dzialki",
			};
		Library.UserInput.IAreaSelector _areaSelector = new Library.UserInput.FixedAreaSelector(new BBox(540852.414851, 220572.487841, 544342.872344, 226246.865459));

		private WFS_Area SelectedArea()
		{
			_areaSelector.Select();
			BBox area = (_areaSelector.Selected());
			// An invalid box is logged and yields a null area in the request.
			if (!BBox.IsValid(area))
			{
				log.NullRangeSelected();
				return null;
			}
			return new WFS_Area(new Point(area.Min.X, area.Min.Y), new Point(area.Max.X, area.Max.Y), CRC());
		}
		GisImport_Log log = new GisImport_Log(new ZWLibrary.Logger_Command(), "Test_WFS");

	}
}
