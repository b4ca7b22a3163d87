/*
 * Reacts to raster images being erased from drawings. EraseMaps_Reactor subscribes to ObjectErased
 * on the active drawing at load and on each new drawing, and builds a ZWMS_Map_Eraser for every
 * erased raster image. The eraser checks that the image carries the marker and removes its image
 * definition when no other image uses it. It then asks whether to delete the image file on disk.
 * RasterDef_Extender performs the definition purge.
 */
using System;
using System.IO;
using ZwSoft.ZwCAD.ApplicationServices;
using Core = ZwSoft.ZwCAD.ApplicationServices.Core;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using System.Windows.Forms;
using Library;

namespace ZWMS
{
	public class EraseMaps_Reactor
	{
        /// <summary>
        /// Set by Initialize and shared by every handler call, so Initialize must run before any
        /// erase event.
        /// </summary>
        static ITextProvider texts;
        static GIS.Utils.GisImport_Log _log;
        public static void Initialize(ITextProvider txts, GIS.Utils.GisImport_Log log)
		{
            texts = txts;
            _log = log;
            // The drawing active at load is hooked directly, since DocumentCreated covers only
            // drawings that appear afterwards.
            InitEraseMapReactor(Core.Application.DocumentManager.MdiActiveDocument);
			DocumentCollection dm = Core.Application.DocumentManager;
			dm.DocumentCreated += new DocumentCollectionEventHandler(OnOpenDocument);
		}		

		private static void OnOpenDocument(object sender, DocumentCollectionEventArgs e)
		{
			InitEraseMapReactor(e.Document);
		}

		public static void Terminate()
		{
			// Unhooks only the drawing active at unload; other drawings keep their handlers.
			Document doc = Core.Application.DocumentManager.MdiActiveDocument;
			if (doc == null) return;
			Database database = doc.Database;
			database.ObjectErased -= OnObjectErased;
		}

		private static void InitEraseMapReactor(Document doc)
		{
			if (doc == null) return;
			Database thisDrawing = doc.Database;
			thisDrawing.ObjectErased += OnObjectErased;
		}

        private static void OnObjectErased(object sender, ObjectErasedEventArgs e)
        {
            try
            {
                DBObject obj = e.DBObject;
                // ObjectErased also fires on unerase with Erased false; those events and
                // non-raster objects are ignored.
                if (!e.Erased || !(obj is RasterImage)) return;  //фильтруем и удаляем только RasterImage
                ZWMS_Map_Eraser map_Eraser = new ZWMS_Map_Eraser(obj, texts, ref _log);
                map_Eraser.Erase();
            } catch (System.SystemException x)
            {
                // Exceptions are logged and swallowed so the erase itself is not interrupted.
                _log.Exception(x);
            }
        }
    }

    public class ZWMS_Map_Eraser : ZWMS_Map
	{
        Library.ITextProvider texts;
		public ZWMS_Map_Eraser(DBObject obj, Library.ITextProvider txts, ref GIS.Utils.GisImport_Log log) : base(obj, ref log) { texts = txts; }
		string rasterImagePath;

		public ErrorStatus Erase() {
            // Images that fail IsInitialized (not raster or not marked) are left alone; the
            // reactor does not use the returned status.
            if (!IsInitialized()) return ErrorStatus.OperationInProgress;
            try
            {
                RasterImage img = _map as RasterImage;
                if (img == null) return ErrorStatus.InvalidInput;

                // Uses the active drawing's database, not necessarily the one the image belongs
                // to.
                Database dwg = Core.Application.DocumentManager.MdiActiveDocument.Database;
                using (var tr = dwg.TransactionManager.StartTransaction())
                {
                    RasterImageDef rasterImageDef = tr.GetObject(img.ImageDefId, OpenMode.ForRead) as RasterImageDef;
                    // The path is read before the purge because the definition is erased next.
                    if (rasterImageDef != null) rasterImagePath = rasterImageDef.ActiveFileName;

                    // When other images still use the definition, the purge returns NotApplicable.
                    // Erase then returns OK without committing or offering file deletion, so the
                    // definition and file stay.
                    if (img.PurgeDefinition(tr) != ErrorStatus.OK) return ErrorStatus.OK;       //Удалить все определения растровой привязки

                    tr.Commit();
                }

                // The prompt comes after the commit, so the definition removal stands even if the
                // user answers No.
                bool b = askIfEraseFile();
                if (!b) return ErrorStatus.OK;
                return EraseFile();
            }catch (System.SystemException x)
            {
                _log.Exception(x);
                // Any system exception is logged and reported with this status.
                return ErrorStatus.XrefFileLockViolation;
            }
        }

		ErrorStatus EraseFile()
		{
			// The path is empty when the definition could not be read.
			if (string.IsNullOrEmpty(rasterImagePath)) return ErrorStatus.InvalidInput;
			if (!File.Exists(rasterImagePath)) return ErrorStatus.FileNotFoundError;
			File.Delete(rasterImagePath);
			return ErrorStatus.OK;
		}

        bool askIfEraseFile()
        {
            // The default button is No, so pressing Enter keeps the file.
            DialogResult r = MessageBox.Show(texts.get("IDS_MapEraseReactor_prompt"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            //delete map file ?
            return (r == DialogResult.Yes);
        }
    }

    class ZWMS_MapDef_Eraser : ZWMS_Map
	{
		private ZWMS_MapDef_Eraser(DBObject obj, ref GIS.Utils.GisImport_Log log) : base(obj, ref log) {}
		string ImagePath {
			get {
				Database acCurDb = Core.Application.DocumentManager.MdiActiveDocument.Database;
				using (Transaction myT = acCurDb.TransactionManager.StartTransaction())
				{
					RasterImage rasterImg = _map as RasterImage;
					if (rasterImg == null)
					{
						myT.Dispose();
						return "";
					}
					RasterImageDef ViewPic = myT.GetObject(rasterImg.ImageDefId, OpenMode.ForRead) as RasterImageDef;
					string t = ViewPic.ActiveFileName;  // Путь к картинке
					myT.Commit();
					return t;
				}
			}
		}

		/// <summary>
		/// Deletes the image file directly, with no prompt and no definition purge.
		/// </summary>
		public ErrorStatus Erase()
		{
			if (!IsInitialized()) return ErrorStatus.OperationInProgress;
            string sPath = ImagePath;
			if (string.IsNullOrEmpty(sPath)) return ErrorStatus.InvalidInput;
			if (!File.Exists(sPath)) return ErrorStatus.FileNotFoundError;
			File.Delete(sPath);
			return ErrorStatus.OK;
		}

		/// <summary>
		/// Applies the same test as the base class.
		/// </summary>
		public override bool IsInitialized() {
			try {
				RasterImage img = _map as RasterImage;
				if (img == null) return false;
				if (!ZWMS_Map_Marker.IsMarked(img)) return false;
				return true;
			} catch (System.InvalidCastException) {
				return false;
			} catch (System.SystemException x) {
				_log.Exception(x);
			}
			return false;
		}
	}

    public class ZWMS_Map
    {
        protected DBObject _map;
        protected GIS.Utils.GisImport_Log _log;
        public ZWMS_Map(DBObject obj, ref GIS.Utils.GisImport_Log log) { _map = obj; _log = log; }
        /// <summary>
        /// True only for a raster image that ZWMS_Map_Marker reports as marked. Cast errors give
        /// false; other system exceptions are logged and also give false.
        /// </summary>
        public virtual bool IsInitialized() {
            try {
                RasterImage img = _map as RasterImage;
                if (img == null) return false;
                if (!ZWMS_Map_Marker.IsMarked(img)) return false;
                return true;
            } catch (System.InvalidCastException) {
                return false;
            } catch (System.SystemException x) {
                _log.Exception(x);
            }
            return false;
        }
    }

    public static class RasterDef_Extender
    {
        /// <summary>
        /// Scans every entity in every block table record for another raster image with the same
        /// definition, and the first match returns NotApplicable. If none is found, the definition
        /// is opened for write, unloaded and erased inside the caller's transaction, which the
        /// caller must commit.
        /// </summary>
        public static ErrorStatus PurgeDefinition(this RasterImage img, Transaction tr)
        {
            foreach (ObjectId btrId in tr.GetObject(img.Database.BlockTableId, OpenMode.ForRead) as BlockTable)
                foreach (ObjectId id in tr.GetObject(btrId, OpenMode.ForRead) as BlockTableRecord)
                    if (id != img.ObjectId && tr.GetObject(id, OpenMode.ForRead) is RasterImage other && other.ImageDefId == img.ImageDefId)
                        return ErrorStatus.NotApplicable;   //the definition serves other images
            RasterImageDef img_def = tr.GetObject(img.ImageDefId, OpenMode.ForWrite) as RasterImageDef;

            img_def.Unload(true);
            img_def.Erase();
            return ErrorStatus.OK;
        }
    }
}
