// Part of the ZWCAD stand-in: ReadDwgFile (cannot read DWG: an existing file gives an empty drawing) and object copying between databases.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZwSoft.ZwCAD.Geometry;
using ZwSoft.ZwCAD.Runtime;
using RtException = ZwSoft.ZwCAD.Runtime.Exception;

namespace ZwSoft.ZwCAD.DatabaseServices
{
    public partial class Database
    {
        /// <summary>
        /// The open mode, code-page flag and password are ignored here, whereas the real call opens
        /// the drawing with them and reads its contents into the database.
        /// </summary>
        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password) => ReadDwg(fileName);
        void ReadDwg(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName)) throw new RtException(ErrorStatus.FileNotFound, fileName);
            Filename = Path.GetFullPath(fileName);
        }

        // Moves 'nu' into the place (handle, owner) of 'old', which leaves the database.
        internal void Swap(DBObject old, DBObject nu)
        {
            nu.db = this; nu.handle = old.handle; nu.owner = old.owner; nu.extDict = old.extDict; nu.reactors = old.reactors.ToList(); nu.writeEnabled = true;
            objects[old.handle] = nu;
            if (nu is VertexOwningCurve<Vertex2d> || nu is VertexOwningCurve<PolylineVertex3d>) nu.OnAdded();
            if (old is Polyline2d p2) foreach (var v in p2.verts) Forget(v);
            old.db = null; old.handle = 0;
        }

        /// <summary>
        /// deferXlation is ignored and ids are always translated before the call returns, whereas
        /// the real call postpones translation when it is true.
        /// </summary>
        public void DeepCloneObjects(ObjectIdCollection objectIds, ObjectId owner, IdMapping idMap, bool deferXlation)
        {
            idMap.OriginalDatabase = this; idMap.DestinationDatabase = this;
            new Cloner(this, idMap, DuplicateRecordCloning.Ignore).CloneAll(objectIds, owner);
        }
        /// <summary>
        /// deferTranslation is ignored here, whereas the real call postpones id translation when it
        /// is true.
        /// </summary>
        public void WblockCloneObjects(ObjectIdCollection identifiers, ObjectId id, IdMapping mapping, DuplicateRecordCloning cloning, bool deferTranslation)
        {
            if (identifiers.Count == 0) return;
            mapping.OriginalDatabase = identifiers[0].Database; mapping.DestinationDatabase = this; mapping.DuplicateRecordCloning = cloning;
            new Cloner(this, mapping, cloning).CloneAll(identifiers, id);
        }
        // A new block definition holding copies of the model space of dataBase.
        public ObjectId Insert(string blockName, Database dataBase, bool preserveSourceDatabase)
        {
            var bt = BlockTableObj;
            BlockTableRecord btr;
            if (bt.Has(blockName)) { btr = (BlockTableRecord)bt[blockName].Obj; foreach (var e in btr.LiveEntities.ToList()) e.Erase(); }
            else { btr = new BlockTableRecord { Name = blockName }; bt.Add(btr); }
            var ids = new ObjectIdCollection(((BlockTableRecord)dataBase.ModelSpaceId.Obj).LiveEntities.Select(e => e.ObjectId).ToArray());
            WblockCloneObjects(ids, btr.ObjectId, new IdMapping(), DuplicateRecordCloning.Ignore, false);
            return btr.ObjectId;
        }
    }

    // Copies objects (with what they own) into an owner; references to objects of another database are carried over
    // by name (layers, text styles, block definitions) or by copying the referenced object (image definitions).
    partial class Cloner
    {
        readonly Database dest; readonly IdMapping map; readonly DuplicateRecordCloning dup;
        public Cloner(Database destination, IdMapping mapping, DuplicateRecordCloning cloning) { dest = destination; map = mapping; dup = cloning; }

        public void CloneAll(ObjectIdCollection ids, ObjectId owner)
        {
            var made = new List<DBObject>();
            foreach (ObjectId id in ids) if (!map.Contains(id)) made.Add(CloneInto(id.Obj ?? throw new RtException(ErrorStatus.NullObjectId), owner.Obj, true));
            foreach (var o in made) Translate(o);
        }
        DBObject CloneInto(DBObject src, DBObject owner, bool primary)
        {
            if (src is SymbolTableRecord rec && owner is SymbolTable table && table.Has(rec.Name))
            {
                var existing = table[rec.Name];
                map.Add(new IdPair(src.ObjectId, existing, false, primary, true));
                if (dup != DuplicateRecordCloning.Replace || !(src is BlockTableRecord sb)) return existing.Obj;
                var db2 = (BlockTableRecord)existing.Obj;
                foreach (var e in db2.LiveEntities.ToList()) e.Erase();
                CopyEntities(sb, db2);
                return db2;
            }
            var c = (DBObject)src.Clone();
            if (c is BlockTableRecord nb) nb.entities = new List<long>();
            if (c is SymbolTable st) st.records = new List<long>();
            if (c is DBDictionary nd) nd.entries.Clear();
            if (c is BlockTableRecord b2) b2.drawOrder = 0;
            switch (owner)
            {
                case BlockTableRecord btr when c is Entity e: btr.AppendEntity(e); break;
                case SymbolTable t when c is SymbolTableRecord r: t.Add(r); break;
                case DBDictionary d: d.SetAt(((DBDictionary)src.OwnerId.Obj)?.NameAt(src.ObjectId) ?? ("*" + src.Handle), c); break;
                default: dest.AddObject(c, owner); break;
            }
            map.Add(new IdPair(src.ObjectId, c.ObjectId, true, primary, true));
            if (!src.ExtensionDictionary.IsNull) { c.CreateExtensionDictionary(); CopyDict((DBDictionary)src.ExtensionDictionary.Obj, (DBDictionary)c.ExtensionDictionary.Obj); }
            if (src is BlockTableRecord sbr) CopyEntities(sbr, (BlockTableRecord)c);
            if (src is DBDictionary sd) CopyDict(sd, (DBDictionary)c);
            return c;
        }
        void CopyEntities(BlockTableRecord from, BlockTableRecord to) { foreach (var e in from.LiveEntities.ToList()) Translate(CloneInto(e, to, false)); }
        void CopyDict(DBDictionary from, DBDictionary to)
        {
            foreach (var kv in from.entries.ToList())
            {
                var o = from.db.Find(kv.Value);
                if (o == null || o.IsErased || o.owner != from.handle) continue;
                var c = (DBObject)o.Clone();
                to.SetAt(kv.Key, c);
                map.Add(new IdPair(o.ObjectId, c.ObjectId, true, false, true));
                if (o is DBDictionary od) CopyDict(od, (DBDictionary)c);
                Translate(c);
            }
        }
        void Translate(DBObject o)
        {
            if (o.db != dest) return;
            Reflect.Xlate(o, Map);
            if (o is Entity e && dest.LayerTableId.Obj is LayerTable lt && !lt.Has(e.layer))
            {
                var src = map.OriginalDatabase?.LayerTableId.Obj as LayerTable;
                if (src != null && src.Has(e.layer)) CloneInto(src[e.layer].Obj, lt, false); else lt.Add(new LayerTableRecord { Name = e.layer });
            }
        }
        ObjectId Map(ObjectId id)
        {
            if (id.IsNull) return id;
            if (map.Contains(id)) return map[id].Value;
            if (id.db == dest) return id;
            var o = id.Obj;
            switch (o)
            {
                case SymbolTableRecord r:
                    var table = (SymbolTable)(r is BlockTableRecord ? dest.BlockTableId : r is LayerTableRecord ? dest.LayerTableId : r is TextStyleTableRecord ? dest.TextStyleTableId : r is LinetypeTableRecord ? dest.LinetypeTableId : dest.RegAppTableId).Obj;
                    var c = CloneInto(r, table, false); if (c.db == dest && c.ObjectId != id) Translate(c);
                    return map[id].Value;
                case RasterImageDef def:
                    var dict = (DBDictionary)RasterImageDef.CreateImageDictionary(dest).Obj;
                    var name = ((DBDictionary)def.OwnerId.Obj)?.NameAt(def.ObjectId) ?? System.IO.Path.GetFileNameWithoutExtension(def.SourceFileName);
                    var copy = (DBObject)def.Clone(); var nid = dict.SetAt(name, copy);
                    map.Add(new IdPair(id, nid, true, false, true));
                    return nid;
                case TableStyle _: return dest.Tablestyle;
                default: return ObjectId.Null;
            }
        }
    }
}
