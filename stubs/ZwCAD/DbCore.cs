// Part of the ZWCAD stand-in: ZwSoft.ZwCAD.DatabaseServices core (handles, ids, the in-memory database, transactions, DBObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using RtException = ZwSoft.ZwCAD.Runtime.Exception;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    [Serializable]
    public partial struct Handle : IComparable<Handle>
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public int CompareTo(Handle other) => Value.CompareTo(other.Value);
        public override bool Equals(object o) => o is Handle h && h.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString("X");
    }

    [Serializable]
    public partial struct ObjectId : IComparable<ObjectId>
    {
        internal readonly Database db;
        internal readonly long h;
        internal ObjectId(Database database, long handle) { db = database; h = handle; }
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => db == null;
        internal DBObject Obj => db?.Find(h);
        public bool IsValid => Obj != null;
        public bool IsErased => Obj?.IsErased ?? false;
        public Handle Handle => new Handle(h);
        public Database Database => db;
        public RXClass ObjectClass => Obj == null ? null : RXObject.GetClass(Obj.GetType());
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false, false);
        public DBObject GetObject(OpenMode mode, bool openErased) => GetObject(mode, openErased, false);
        /// <summary>
        /// forceOpenOnLockedLayer is ignored, so entities on locked layers still open for write,
        /// whereas the real call refuses that unless forced.
        /// </summary>
        public DBObject GetObject(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (db == null) throw new RtException(ErrorStatus.NullObjectId);
            var t = db.Top;
            // With no active transaction this stub opens the object directly, whereas the real
            // ObjectId.GetObject works through the top transaction and throws when there is none.
            return t != null ? t.GetObject(this, mode, openErased) : db.Open(this, mode, openErased, null);
        }
        public int CompareTo(ObjectId other) => h.CompareTo(other.h);
        public static bool operator ==(ObjectId a, ObjectId b) => a.db == b.db && a.h == b.h;
        public static bool operator !=(ObjectId a, ObjectId b) => !(a == b);
        public override bool Equals(object o) => o is ObjectId i && i == this;
        public override int GetHashCode() => h.GetHashCode();
        public override string ToString() => "(" + h + ")";
    }

    public partial class ObjectIdCollection : System.Collections.ObjectModel.Collection<ObjectId>, IDisposable
    {
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) { if (ids != null) foreach (var i in ids) Add(i); }
        public new ObjectIdCollectionEnumerator GetEnumerator() => new ObjectIdCollectionEnumerator(this);
        public void Dispose() { }
    }

    public sealed partial class ObjectIdCollectionEnumerator : IEnumerator<ObjectId>
    {
        readonly IList<ObjectId> l; int i = -1;
        internal ObjectIdCollectionEnumerator(IList<ObjectId> list) { l = list; }
        public ObjectId Current => l[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < l.Count;
        public void Reset() { i = -1; }
        public void Dispose() { }
    }

    public partial class DBObjectCollection : System.Collections.ObjectModel.Collection<DBObject>, IDisposable
    {
        public DBObjectCollection() { }
        public new DBObjectCollectionEnumerator GetEnumerator() => new DBObjectCollectionEnumerator(this);
        public void Dispose() { }
    }

    public sealed partial class DBObjectCollectionEnumerator : IEnumerator<DBObject>
    {
        readonly IList<DBObject> l; int i = -1;
        internal DBObjectCollectionEnumerator(IList<DBObject> list) { l = list; }
        public DBObject Current => l[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < l.Count;
        public void Reset() { i = -1; }
        public void Dispose() { }
    }

    public partial class ObjectErasedEventArgs : EventArgs
    {
        public ObjectErasedEventArgs(DBObject obj, bool erased) { DBObject = obj; Erased = erased; }
        public DBObject DBObject { get; }
        public bool Erased { get; }
    }
    public delegate void ObjectErasedEventHandler(object sender, ObjectErasedEventArgs e);

    public static partial class HostApplicationServices
    {
        public static Database WorkingDatabase { get; set; }
    }

    public partial class TransactionManager : RXObject
    {
        protected internal TransactionManager(Database database) { Db = database; }
        internal Database Db { get; }
        public virtual Transaction StartTransaction() => Db.Begin();
        public Transaction TopTransaction => Db.Top;
    }

    // Records what a transaction did so that Abort (or Dispose without Commit) can undo it.
    public partial class Transaction : RXObject
    {
        readonly Database db;
        internal readonly Transaction parent;
        readonly List<DBObject> order = new List<DBObject>();
        readonly Dictionary<DBObject, DBObject> snaps = new Dictionary<DBObject, DBObject>();
        readonly Dictionary<DBObject, bool> erases = new Dictionary<DBObject, bool>();
        readonly List<DBObject> created = new List<DBObject>();
        readonly HashSet<DBObject> createdSet = new HashSet<DBObject>();
        readonly HashSet<DBObject> opened = new HashSet<DBObject>();
        bool done;
        internal Transaction(Database database, Transaction parentTransaction) { db = database; parent = parentTransaction; }
        public TransactionManager TransactionManager => db.TransactionManager;
        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => GetObject(id, mode, openErased, false);
        /// <summary>
        /// The locked-layer flag is ignored here as well, unlike the real call.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            if (done) throw new RtException(ErrorStatus.InvalidOpenState, "transaction has ended");
            if (id.IsNull) throw new RtException(ErrorStatus.NullObjectId);
            return id.db.Open(id, mode, openErased, this);
        }
        public DBObject[] GetAllObjects() => opened.ToArray();
        /// <summary>
        /// When createIt is false this stub does nothing, whereas the real call takes the object
        /// out of the transaction.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool createIt)
        {
            if (obj == null) throw new RtException(ErrorStatus.NullObjectPointer);
            if (createIt) { if (obj.db != null) NoteCreated(obj); opened.Add(obj); obj.writeEnabled = true; }
        }
        internal void NoteOpened(DBObject o, bool write)
        {
            opened.Add(o);
            if (write && !snaps.ContainsKey(o) && !createdSet.Contains(o)) { snaps[o] = o.Snapshot(); order.Add(o); }
            if (write) o.writeEnabled = true;
        }
        internal void NoteCreated(DBObject o) { if (createdSet.Add(o)) created.Add(o); opened.Add(o); }
        internal void NoteErase(DBObject o, bool wasErased) { if (!erases.ContainsKey(o)) erases[o] = wasErased; }
        public void Commit()
        {
            if (done) throw new RtException(ErrorStatus.InvalidOpenState, "transaction has ended");
            while (db.Top != null && db.Top != this) db.Top.Abort();
            done = true; db.transactions.Remove(this);
            if (parent != null)
            {
                foreach (var o in order) if (!parent.snaps.ContainsKey(o) && !parent.createdSet.Contains(o)) { parent.snaps[o] = snaps[o]; parent.order.Add(o); }
                foreach (var e in erases) if (!parent.erases.ContainsKey(e.Key)) parent.erases[e.Key] = e.Value;
                foreach (var c in created) parent.NoteCreated(c);
                foreach (var o in opened) parent.opened.Add(o);
            }
            else foreach (var o in opened) o.writeEnabled = false;
        }
        public virtual void Abort()
        {
            if (done) return;
            while (db.Top != null && db.Top != this) db.Top.Abort();
            done = true; db.transactions.Remove(this);
            for (int i = order.Count - 1; i >= 0; i--) Reflect.CopyFields(snaps[order[i]], order[i]);
            foreach (var e in erases)
                if (!snaps.ContainsKey(e.Key)) e.Key.erased = e.Value;
            for (int i = created.Count - 1; i >= 0; i--) created[i].db?.Forget(created[i]);
            foreach (var o in opened) if (!snaps.ContainsKey(o)) o.writeEnabled = parent != null && parent.opened.Contains(o) && o.writeEnabled;
        }
        protected override void DeleteUnmanagedObject() { if (!done) Abort(); }
    }

    public abstract partial class DBObject : RXObject
    {
        internal Database db;
        internal long handle, owner, extDict;
        internal bool erased, writeEnabled;
        internal List<TypedValue> xdata = new List<TypedValue>();
        internal List<ObjectId> reactors = new List<ObjectId>();

        public ObjectId ObjectId => db == null ? ObjectId.Null : new ObjectId(db, handle);
        public ObjectId Id => ObjectId;
        public Handle Handle => new Handle(handle);
        public ObjectId OwnerId => db == null || owner == 0 ? ObjectId.Null : new ObjectId(db, owner);
        public Database Database => db;
        public bool IsErased => erased;
        public bool IsWriteEnabled => writeEnabled;
        public ObjectId ExtensionDictionary => db == null || extDict == 0 || db.Find(extDict) == null ? ObjectId.Null : new ObjectId(db, extDict);

        public void CreateExtensionDictionary()
        {
            if (!ExtensionDictionary.IsNull) return;
            if (db == null) throw new RtException(ErrorStatus.NotInDatabase);
            extDict = db.AddObject(new DBDictionary(), this).h;
        }

        public void UpgradeOpen() { if (!writeEnabled) { if (db?.Top != null) db.Top.NoteOpened(this, true); writeEnabled = true; } }
        public void DowngradeOpen() { writeEnabled = false; }

        public void Erase() => Erase(true);
        /// <summary>
        /// No write-open check is made, so an object opened for read can be erased here, whereas
        /// the real call throws when the object is not open for write.
        /// </summary>
        public void Erase(bool erasing)
        {
            if (erased == erasing) return;
            db?.Top?.NoteErase(this, erased);
            erased = erasing;
            db?.RaiseErased(this, erasing);
        }

        public ResultBuffer XData
        {
            get => xdata.Count == 0 ? null : new ResultBuffer(xdata.ToArray());
            // Neither the write-open state nor whether each application name is registered in the
            // RegApp table is checked here, whereas the real property rejects both.
            set
            {
                if (value == null) return;
                foreach (var g in XDataGroups(value.AsArray()))
                {
                    var app = (string)g[0].Value;
                    int at = XDataRemove(app);
                    if (g.Count > 1) xdata.InsertRange(at < 0 ? xdata.Count : at, g);
                }
            }
        }
        public ResultBuffer GetXDataForApplication(string applicationName)
        {
            var g = XDataGroups(xdata).FirstOrDefault(x => string.Equals((string)x[0].Value, applicationName, StringComparison.OrdinalIgnoreCase));
            return g == null ? null : new ResultBuffer(g.ToArray());
        }
        static List<List<TypedValue>> XDataGroups(IEnumerable<TypedValue> values)
        {
            var r = new List<List<TypedValue>>();
            foreach (var v in values)
            {
                if (v.TypeCode == (short)DxfCode.ExtendedDataRegAppName) r.Add(new List<TypedValue> { v });
                else if (r.Count > 0) r[r.Count - 1].Add(v);
            }
            return r;
        }
        int XDataRemove(string app)
        {
            for (int i = 0; i < xdata.Count; i++)
                if (xdata[i].TypeCode == (short)DxfCode.ExtendedDataRegAppName && string.Equals((string)xdata[i].Value, app, StringComparison.OrdinalIgnoreCase))
                {
                    int j = i + 1;
                    while (j < xdata.Count && xdata[j].TypeCode != (short)DxfCode.ExtendedDataRegAppName) j++;
                    xdata.RemoveRange(i, j - i);
                    return i;
                }
            return -1;
        }

        public ObjectIdCollection GetPersistentReactorIds() => new ObjectIdCollection(reactors.Where(r => r.IsValid).ToArray());
        public void AddPersistentReactor(ObjectId id) { if (!reactors.Contains(id)) reactors.Add(id); }

        // A member-wise copy that belongs to no database (lists copied, extension dictionary and reactors dropped).
        public override object Clone()
        {
            var c = Snapshot();
            c.db = null; c.handle = c.owner = c.extDict = 0; c.erased = false; c.writeEnabled = true; c.reactors = new List<ObjectId>();
            c.OnCloned(this);
            return c;
        }
        internal DBObject Snapshot() { var c = (DBObject)MemberwiseClone(); Reflect.DeepenCollections(c); c.OnSnapshot(); return c; }
        internal virtual void OnSnapshot() { }
        internal virtual void OnCloned(DBObject source) { }
        internal virtual void OnAdded() { }
        internal virtual void OnForgotten() { }
        public override string ToString() => GetType().FullName;
    }

    static partial class Reflect
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] Fields(Type t)
        {
            lock (cache)
            {
                if (cache.TryGetValue(t, out var f)) return f;
                var l = new List<FieldInfo>();
                for (var x = t; x != null && x != typeof(RXObject); x = x.BaseType)
                    l.AddRange(x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                return cache[t] = l.ToArray();
            }
        }
        internal static void CopyFields(object from, object to) { foreach (var f in Fields(to.GetType())) f.SetValue(to, f.GetValue(from)); }
        // Per type, a compiled action replacing each collection field by a copy (lists, collections, dictionaries, arrays).
        static readonly Dictionary<Type, Action<object>> deepeners = new Dictionary<Type, Action<object>>();
        internal static void DeepenCollections(object o)
        {
            Action<object> a;
            lock (deepeners) if (!deepeners.TryGetValue(o.GetType(), out a)) deepeners[o.GetType()] = a = Deepener(o.GetType());
            a(o);
        }
        static Action<object> Deepener(Type t)
        {
            var p = Expression.Parameter(typeof(object)); var x = Expression.Variable(t);
            var body = new List<Expression> { Expression.Assign(x, Expression.Convert(p, t)) };
            foreach (var f in Fields(t))
            {
                var m = CopyMethod(f.FieldType);
                if (m == null || f.IsInitOnly) continue;
                var fe = Expression.Field(x, f);
                body.Add(Expression.IfThen(Expression.NotEqual(fe, Expression.Constant(null, f.FieldType)), Expression.Assign(fe, Expression.Call(m, fe))));
            }
            body.Add(Expression.Empty());
            return Expression.Lambda<Action<object>>(Expression.Block(new[] { x }, body), p).Compile();
        }
        static MethodInfo CopyMethod(Type t)
        {
            MethodInfo M(string n, params Type[] a) => typeof(Reflect).GetMethod(n, BindingFlags.Static | BindingFlags.NonPublic).MakeGenericMethod(a);
            if (t.IsArray) return M(nameof(CopyArr), t.GetElementType());
            var g = t.IsGenericType ? t.GetGenericTypeDefinition() : null;
            if (g == typeof(List<>)) return M(nameof(CopyList), t.GetGenericArguments());
            if (g == typeof(Dictionary<,>)) return M(nameof(CopyDict), t.GetGenericArguments());
            if (g == typeof(SortedDictionary<,>)) return M(nameof(CopySorted), t.GetGenericArguments());
            for (var b = t; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(System.Collections.ObjectModel.Collection<>) && t.GetConstructor(Type.EmptyTypes) != null)
                    return M(nameof(CopyColl), t, b.GetGenericArguments()[0]);
            return null;
        }
        static T[] CopyArr<T>(T[] a) => (T[])a.Clone();
        static List<T> CopyList<T>(List<T> l) => new List<T>(l);
        static Dictionary<K, V> CopyDict<K, V>(Dictionary<K, V> d) => new Dictionary<K, V>(d, d.Comparer);
        static SortedDictionary<K, V> CopySorted<K, V>(SortedDictionary<K, V> d) => new SortedDictionary<K, V>(d, d.Comparer);
        static C CopyColl<C, T>(C c) where C : System.Collections.ObjectModel.Collection<T>, new() { var n = new C(); foreach (var i in c) n.Add(i); return n; }
        // Rewrites every ObjectId kept in the object's fields (single ids and lists of ids).
        internal static void Xlate(object o, Func<ObjectId, ObjectId> map)
        {
            foreach (var f in Fields(o.GetType()))
            {
                if (f.Name == nameof(DBObject.reactors)) continue;
                if (f.FieldType == typeof(ObjectId)) f.SetValue(o, map((ObjectId)f.GetValue(o)));
                else if (f.FieldType == typeof(List<ObjectId>) && f.GetValue(o) is List<ObjectId> l) for (int i = 0; i < l.Count; i++) l[i] = map(l[i]);
            }
        }
    }

    public enum FileOpenMode { OpenForReadAndReadShare = 1, OpenForReadAndWriteNoShare = 2, OpenForReadAndAllShare = 3, OpenTryForReadShare = 4 }
    public enum DuplicateRecordCloning { NotApplicable = 0, Ignore = 1, Replace = 2, XrefMangleName = 3, MangleName = 4, Merge = 5 }

    public partial class Database : DisposableWrapper
    {
        readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        internal readonly List<Transaction> transactions = new List<Transaction>();
        long nextHandle = 1;
        internal long blockTable, layerTable, textStyleTable, linetypeTable, regAppTable, namedDict;

        /// <summary>
        /// Both flags are ignored and a default drawing is always built, whereas the real
        /// constructor with buildDefaultDrawing false gives an empty database for ReadDwgFile to
        /// fill.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            BuildDefault();
        }

        public TransactionManager TransactionManager { get; }
        public event ObjectErasedEventHandler ObjectErased;
        public string Filename { get; internal set; } = "";

        internal Transaction Top => transactions.Count == 0 ? null : transactions[transactions.Count - 1];
        internal Transaction Begin() { var t = new Transaction(this, Top); transactions.Add(t); return t; }
        internal DBObject Find(long h) => objects.TryGetValue(h, out var o) ? o : null;
        internal void RaiseErased(DBObject o, bool erased) => ObjectErased?.Invoke(this, new ObjectErasedEventArgs(o, erased));

        internal ObjectId AddObject(DBObject o, DBObject ownerObject)
        {
            if (o.db != null) throw new RtException(ErrorStatus.AlreadyInDb);
            o.db = this; o.handle = nextHandle++; o.owner = ownerObject?.handle ?? 0; o.writeEnabled = true;
            objects[o.handle] = o;
            Top?.NoteCreated(o);
            o.OnAdded();
            return o.ObjectId;
        }
        internal void Forget(DBObject o)
        {
            if (o.db != this) return;
            (Find(o.owner) as IOwner)?.RemoveChild(o.handle);
            objects.Remove(o.handle);
            o.OnForgotten();
            o.db = null; o.handle = 0; o.owner = 0;
        }
        internal DBObject Open(ObjectId id, OpenMode mode, bool openErased, Transaction t)
        {
            var o = Find(id.h) ?? throw new RtException(id.h == 0 ? ErrorStatus.NullObjectId : ErrorStatus.UnknownHandle);
            if (o.erased && !openErased) throw new RtException(ErrorStatus.WasErased);
            if (t != null) t.NoteOpened(o, mode == OpenMode.ForWrite);
            else if (mode == OpenMode.ForWrite) o.writeEnabled = true;
            return o;
        }

        /// <summary>
        /// createIfNotFound and identifier are ignored, so an unknown handle always throws, whereas
        /// the real call can make an id for it when createIfNotFound is true.
        /// </summary>
        public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int identifier)
        {
            if (Find(objHandle.Value) != null) return new ObjectId(this, objHandle.Value);
            throw new RtException(ErrorStatus.UnknownHandle);
        }

        void BuildDefault()
        {
            var bt = new BlockTable(); blockTable = AddObject(bt, null).h;
            layerTable = AddObject(new LayerTable(), null).h;
            textStyleTable = AddObject(new TextStyleTable(), null).h;
            linetypeTable = AddObject(new LinetypeTable(), null).h;
            regAppTable = AddObject(new RegAppTable(), null).h;
            var nod = new DBDictionary(); namedDict = AddObject(nod, null).h;
            bt.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            bt.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
            ((LayerTable)Find(layerTable)).Add(new LayerTableRecord { Name = "0" });
            Clayer = LayerZero;
            var lt = (LinetypeTable)Find(linetypeTable);
            foreach (var n in new[] { "ByBlock", "ByLayer", "Continuous" }) lt.Add(new LinetypeTableRecord { Name = n });
            Textstyle = ((TextStyleTable)Find(textStyleTable)).Add(new TextStyleTableRecord { Name = "Standard", FileName = "txt" });
            ((RegAppTable)Find(regAppTable)).Add(new RegAppTableRecord { Name = "ACAD" });
            nod.SetAt("ACAD_GROUP", new DBDictionary());
            var ts = new DBDictionary(); nod.SetAt("ACAD_TABLESTYLE", ts);
            Tablestyle = ts.SetAt("Standard", new TableStyle { Name = "Standard" });
            foreach (var o in objects.Values) o.writeEnabled = false;
        }

        public ObjectId BlockTableId => new ObjectId(this, blockTable);
        public ObjectId LayerTableId => new ObjectId(this, layerTable);
        public ObjectId TextStyleTableId => new ObjectId(this, textStyleTable);
        public ObjectId LinetypeTableId => new ObjectId(this, linetypeTable);
        public ObjectId RegAppTableId => new ObjectId(this, regAppTable);
        public ObjectId NamedObjectsDictionaryId => new ObjectId(this, namedDict);
        public ObjectId GroupDictionaryId => ((DBDictionary)Find(namedDict)).GetAt("ACAD_GROUP");
        internal BlockTable BlockTableObj => (BlockTable)Find(blockTable);
        internal ObjectId ModelSpaceId => BlockTableObj[BlockTableRecord.ModelSpace];
        internal ObjectId PaperSpaceId => BlockTableObj[BlockTableRecord.PaperSpace];
        public ObjectId CurrentSpaceId => TileMode ? ModelSpaceId : PaperSpaceId;
        public ObjectId LayerZero => ((LayerTable)Find(layerTable))["0"];
        public ObjectId Clayer { get; set; }
        public ObjectId Textstyle { get; set; }
        public ObjectId Tablestyle { get; set; }
        public Colors.Color Cecolor { get; set; } = Colors.Color.FromColorIndex(Colors.ColorMethod.ByLayer, 256);
        public bool TileMode { get; set; } = true;
        public double Elevation { get; set; }
        public double Pelevation { get; set; }
        public Vector3d Ucsxdir { get; set; } = Vector3d.XAxis;
        public Vector3d Ucsydir { get; set; } = Vector3d.YAxis;
        public Vector3d Pucsxdir { get; set; } = Vector3d.XAxis;
        public Vector3d Pucsydir { get; set; } = Vector3d.YAxis;
        /// <summary>
        /// These extents are recomputed from the entities on every read, whereas the real
        /// properties return stored header values.
        /// </summary>
        public Point3d Extmin => SpaceExtents(ModelSpaceId).MinPoint;
        public Point3d Extmax => SpaceExtents(ModelSpaceId).MaxPoint;
        public Point3d Pextmin => SpaceExtents(PaperSpaceId).MinPoint;
        public Point3d Pextmax => SpaceExtents(PaperSpaceId).MaxPoint;
        /// <summary>
        /// The body is empty because the extents above are always computed on read, whereas the
        /// real call recomputes the stored extents.
        /// </summary>
        public void UpdateExt(bool bBestFit) { }

        Extents3d SpaceExtents(ObjectId space)
        {
            var ext = new Extents3d(); bool any = false;
            foreach (ObjectId id in (BlockTableRecord)space.Obj)
                if (id.Obj is Entity e)
                    try { ext.AddExtents(e.GeometricExtents); any = true; } catch (RtException) { }
            return any ? ext : new Extents3d(new Point3d(1e20, 1e20, 1e20), new Point3d(-1e20, -1e20, -1e20));
        }
    }

    // Containers that keep their children's handles (block records, tables, dictionaries, polylines with vertices).
    internal partial interface IOwner { void RemoveChild(long handle); }
}
