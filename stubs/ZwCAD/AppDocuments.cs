// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.ApplicationServices (application, documents, document events, system variables).
using System;
using System.Collections;
using System.Collections.Generic;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.ZwCAD.Geometry;

namespace ZwSoft.ZwCAD.ApplicationServices.Core
{
    public static partial class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        /// <summary>
        /// System variables come from one preset table shared by every document; in ZWCAD many of
        /// them, such as CLAYER, belong to each drawing and reflect its real state.
        /// </summary>
        static readonly Dictionary<string, object> sysvars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            ["CMDECHO"] = (short)1, ["CMDACTIVE"] = 0, ["CMDNAMES"] = "", ["FILEDIA"] = (short)1, ["CMDDIA"] = (short)1,
            ["PICKFIRST"] = (short)1, ["OSMODE"] = (short)4133, ["ORTHOMODE"] = (short)0, ["CLAYER"] = "0", ["CECOLOR"] = "BYLAYER",
            ["TILEMODE"] = (short)1, ["CVPORT"] = (short)2, ["VIEWTWIST"] = 0.0, ["UCSORG"] = Point3d.Origin,
            ["UCSXDIR"] = Vector3d.XAxis, ["UCSYDIR"] = Vector3d.YAxis, ["WORLDUCS"] = (short)1, ["INSUNITS"] = (short)6,
            ["LUNITS"] = (short)2, ["LUPREC"] = (short)4, ["AUNITS"] = (short)0, ["ANGBASE"] = 0.0, ["ANGDIR"] = (short)0,
            ["LTSCALE"] = 1.0, ["DIMSCALE"] = 1.0, ["TEXTSIZE"] = 2.5, ["TEXTSTYLE"] = "Standard", ["PDMODE"] = (short)0,
            ["PDSIZE"] = 0.0, ["IMAGEFRAME"] = (short)1, ["HPNAME"] = "ANSI31", ["HPSCALE"] = 1.0, ["UNDOCTL"] = (short)5, ["QAFLAGS"] = (short)0,
            ["DBMOD"] = (short)0, ["ACADVER"] = "stand-in", ["PROXYNOTICE"] = (short)0, ["NOMUTT"] = (short)0, ["EXPERT"] = (short)0,
            ["DWGPREFIX"] = Environment.CurrentDirectory + System.IO.Path.DirectorySeparatorChar,
        };

        public static object GetSystemVariable(string name)
        {
            var doc = DocumentManager.MdiActiveDocument;
            switch (name.ToUpperInvariant())
            {
                case "DWGNAME": return doc?.Name ?? "";
                case "VIEWSIZE": return doc?.Editor.view.Height ?? 0.0;
                case "VIEWCTR": return doc == null ? Point3d.Origin : new Point3d(doc.Editor.view.CenterPoint.X, doc.Editor.view.CenterPoint.Y, 0);
                case "VIEWDIR": return doc?.Editor.view.ViewDirection ?? Vector3d.ZAxis;
            }
            lock (sysvars)
                if (sysvars.TryGetValue(name, out var v)) return v;
            throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Unknown system variable " + name);
        }

        public static void SetSystemVariable(string name, object value)
        {
            lock (sysvars)
            {
                if (!sysvars.TryGetValue(name, out var old)) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Unknown system variable " + name);
                sysvars[name] = old == null || value == null || old.GetType() == value.GetType() ? value : Convert.ChangeType(value, old.GetType(), System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        internal static void SetInternal(string name, object value) { lock (sysvars) sysvars[name] = value; }
    }
}

namespace ZwSoft.ZwCAD.ApplicationServices
{
    public static partial class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;
    }

    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);
    public delegate void DocumentDestroyedEventHandler(object sender, DocumentDestroyedEventArgs e);

    public partial class DocumentCollectionEventArgs : EventArgs
    {
        internal DocumentCollectionEventArgs(Document doc) { Document = doc; }
        public Document Document { get; }
    }

    public partial class DocumentDestroyedEventArgs : EventArgs
    {
        internal DocumentDestroyedEventArgs(string fileName) { FileName = fileName; }
        public string FileName { get; }
    }

    public partial class DocumentCollection : IEnumerable
    {
        readonly List<Document> docs = new List<Document>();
        Document active;
        int counter;

        public event DocumentCollectionEventHandler DocumentCreated;
        public event DocumentCollectionEventHandler DocumentActivated;
        public event DocumentCollectionEventHandler DocumentToBeDestroyed;
        public event DocumentDestroyedEventHandler DocumentDestroyed;

        public int Count => docs.Count;
        public IEnumerator GetEnumerator() => docs.ToArray().GetEnumerator();

        public Document MdiActiveDocument
        {
            get => active;
            set
            {
                if (value == active) return;
                active = value;
                if (value != null) HostApplicationServices.WorkingDatabase = value.Database;
                if (value != null) DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(value));
            }
        }

        // Opens a new empty drawing (a new Database with model space) and makes it the active document.
        public Document Add(string templateFileName)
        {
            // The template name is ignored and the drawing starts empty, whereas ZWCAD builds the
            // new drawing from that template file.
            var doc = new Document(new Database(true, true), "Drawing" + (++counter) + ".dwg");
            docs.Add(doc);
            active = doc;
            HostApplicationServices.WorkingDatabase = doc.Database;
            DocumentCreated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(doc));
            return doc;
        }

        internal void Close(Document doc)
        {
            if (!docs.Contains(doc)) return;
            DocumentToBeDestroyed?.Invoke(this, new DocumentCollectionEventArgs(doc));
            docs.Remove(doc);
            if (active == doc) active = null;
            DocumentDestroyed?.Invoke(this, new DocumentDestroyedEventArgs(doc.Name));
            if (active == null && docs.Count > 0) MdiActiveDocument = docs[docs.Count - 1];
        }
    }

    public partial class Document
    {
        internal Document(Database db, string name)
        {
            Database = db;
            Name = name;
            Editor = new Editor(this);
        }

        public Database Database { get; }
        public Editor Editor { get; }
        public string Name { get; }
        public TransactionManager TransactionManager => Database.TransactionManager;
        public event EventHandler ImpliedSelectionChanged;

        public DocumentLock LockDocument() => new DocumentLock(this);
        public void CloseAndDiscard() => Application.DocumentManager.Close(this);

        internal void OnImpliedSelectionChanged() => ImpliedSelectionChanged?.Invoke(this, EventArgs.Empty);
        public override string ToString() => Name;
    }

    public partial class DocumentLock : IDisposable
    {
        internal DocumentLock(Document doc) { Document = doc; }
        internal Document Document { get; }
        /// <summary>
        /// Disposing does nothing and no lock is ever held; in ZWCAD the document stays locked for
        /// the lock's lifetime and Dispose releases it.
        /// </summary>
        public void Dispose() { }
    }
}
