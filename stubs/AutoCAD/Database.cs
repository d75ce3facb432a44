// Part of the AutoCAD stand-in: the in-memory drawing database, transactions, symbol tables and dictionaries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.GraphicsInterface;
using AcadException = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Id of a database object; ToString gives its handle in hex.</summary>
    public struct ObjectId : IEquatable<ObjectId>
    {
        internal readonly Database Db;
        internal readonly long Handle;
        internal ObjectId(Database db, long handle) { Db = db; Handle = handle; }
        public static ObjectId Null => default(ObjectId);
        public bool IsNull => Db == null;
        internal DBObject Object => Db?.Find(Handle);
        public static bool operator ==(ObjectId a, ObjectId b) => a.Equals(b);
        public static bool operator !=(ObjectId a, ObjectId b) => !a.Equals(b);
        public bool Equals(ObjectId o) => Db == o.Db && Handle == o.Handle;
        public override bool Equals(object o) => o is ObjectId id && Equals(id);
        public override int GetHashCode() => Handle.GetHashCode();
        /// <summary>
        /// AutoCAD prints an ObjectId as its internal number in parentheses; here the hex handle is
        /// printed, for example "1A" for handle 26.
        /// </summary>
        public override string ToString() => Handle.ToString("X");
    }

    public enum OpenMode { ForRead, ForWrite }

    public sealed class Database
    {
        private readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        private long nextHandle = 1;

        internal Database()
        {
            TransactionManager = new TransactionManager();
            var blocks = new BlockTable();
            BlockTableId = Add(blocks, null);
            // Only model space is created, so BlockTable.Has("*Paper_Space") is false here, while
            // a new AutoCAD database also holds paper space.
            CurrentSpaceId = blocks.Add(new BlockTableRecord { Name = "*Model_Space" });
            var layers = new LayerTable();
            LayerTableId = Add(layers, null);
            layers.Add(new LayerTableRecord { Name = "0" });
            Textstyle = Add(new TextStyleTableRecord(), null);
            var tableStyles = new DBDictionary();
            TableStyleDictionaryId = Add(tableStyles, null);
            Tablestyle = tableStyles.SetAt("Standard", new TableStyle());
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId CurrentSpaceId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId TableStyleDictionaryId { get; }
        public ObjectId Tablestyle { get; }
        public ObjectId Textstyle { get; }
        /// <summary>Drawing units (INSUNITS); a new drawing is in metres.</summary>
        public UnitsValue Insunits { get; set; } = UnitsValue.Meters;

        internal DBObject Find(long handle) => objects.TryGetValue(handle, out DBObject o) ? o : null;

        internal ObjectId Add(DBObject obj, DBObject owner)
        {
            if (!obj.Id.IsNull) throw new AcadException("eAlreadyInDb");
            obj.Id = new ObjectId(this, nextHandle++);
            obj.Owner = owner;
            objects.Add(obj.Id.Handle, obj);
            TransactionManager.Top?.Created.Add(obj);
            return obj.Id;
        }

        internal void Remove(DBObject obj)
        {
            if (obj.Id.IsNull) return;
            objects.Remove(obj.Id.Handle);
            obj.Owner?.Unlink(obj.Id);
            obj.Id = ObjectId.Null;
        }

        internal bool IsLayerLocked(string name)
        {
            var layers = (LayerTable)Find(LayerTableId.Handle);
            return layers.Has(name) && ((LayerTableRecord)layers[name].Object).IsLocked;
        }
    }

    public static class HostApplicationServices
    {
        /// <summary>
        /// Read-only here, so it is always the active document's database; AutoCAD also lets it be
        /// set to another database.
        /// </summary>
        public static Database WorkingDatabase => Application.DocumentManager.MdiActiveDocument.Database;
    }

    public sealed class TransactionManager
    {
        internal readonly List<Transaction> Open = new List<Transaction>();
        internal Transaction Top => Open.LastOrDefault();
        internal TransactionManager() { }

        public Transaction StartTransaction()
        {
            var tr = new Transaction(this);
            Open.Add(tr);
            return tr;
        }
    }

    /// <summary>Changes are made on the stored objects; ending without Commit removes the objects it added.</summary>
    public sealed class Transaction : IDisposable
    {
        private readonly TransactionManager manager;
        internal readonly List<DBObject> Created = new List<DBObject>();
        internal Transaction(TransactionManager manager) { this.manager = manager; }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false, false);

        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer)
        {
            DBObject obj = id.Object;
            if (obj == null) throw new AcadException(id.IsNull ? "eNullObjectId" : "eUnknownHandle");
            if (mode == OpenMode.ForWrite && !forceOpenOnLockedLayer && obj is Entity e && id.Db.IsLayerLocked(e.Layer))
                throw new AcadException("eOnLockedLayer");
            return obj;
        }

        /// <summary>
        /// This stub only checks that the object already has an id and ignores the add flag.
        /// Database.Add has already recorded the object with the innermost open transaction, which
        /// an Abort then undoes. In AutoCAD, this call is what makes the transaction manage the new
        /// object.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (obj.Id.IsNull) throw new AcadException("eNoDatabase");
        }

        public void Commit()
        {
            int i = manager.Open.IndexOf(this);
            if (i > 0) manager.Open[i - 1].Created.AddRange(Created);
            Created.Clear();
            manager.Open.Remove(this);
        }

        public void Abort()
        {
            for (int i = Created.Count - 1; i >= 0; i--) Created[i].Id.Db?.Remove(Created[i]);
            Created.Clear();
            manager.Open.Remove(this);
        }

        public void Dispose() { if (manager.Open.Contains(this)) Abort(); }
    }

    public abstract class DBObject : Drawable, IDisposable
    {
        internal DBObject Owner;
        public ObjectId Id { get; internal set; }
        public ObjectId ObjectId => Id;
        public ObjectId ExtensionDictionary { get; private set; }

        public void CreateExtensionDictionary()
        {
            if (Id.IsNull) throw new AcadException("eNoDatabase");
            if (ExtensionDictionary.IsNull) ExtensionDictionary = Id.Db.Add(new DBDictionary(), this);
        }

        /// <summary>
        /// Does nothing here, because every object can be changed however it was opened; in AutoCAD
        /// it turns an object opened for read into one opened for write.
        /// </summary>
        public void UpgradeOpen() { }
        public void Dispose() { }
        internal virtual void Unlink(ObjectId id) { if (id == ExtensionDictionary) ExtensionDictionary = ObjectId.Null; }
    }

    /// <summary>Records of a symbol table, found by name regardless of case.</summary>
    internal sealed class Symbols : IEnumerable<ObjectId>
    {
        private readonly List<ObjectId> ids = new List<ObjectId>();
        private readonly Func<DBObject, string> nameOf;
        internal Symbols(Func<DBObject, string> nameOf) { this.nameOf = nameOf; }
        internal ObjectId Find(string name) => ids.FirstOrDefault(id => string.Equals(nameOf(id.Object), name, StringComparison.OrdinalIgnoreCase));
        internal ObjectId Get(string name) { ObjectId id = Find(name); return id.IsNull ? throw new AcadException("eKeyNotFound") : id; }

        internal ObjectId Add(DBObject table, DBObject record)
        {
            if (table.Id.IsNull) throw new AcadException("eNoDatabase");
            if (!Find(nameOf(record)).IsNull) throw new AcadException("eDuplicateRecordName");
            ObjectId id = table.Id.Db.Add(record, table);
            ids.Add(id);
            return id;
        }

        internal void Unlink(ObjectId id) => ids.Remove(id);
        public IEnumerator<ObjectId> GetEnumerator() => ids.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => ids.GetEnumerator();
    }

    public sealed class BlockTable : DBObject
    {
        private readonly Symbols records = new Symbols(o => ((BlockTableRecord)o).Name);
        internal BlockTable() { }
        public bool Has(string name) => !records.Find(name).IsNull;
        public ObjectId this[string name] => records.Get(name);
        public ObjectId Add(BlockTableRecord value) => records.Add(this, value);
        internal override void Unlink(ObjectId id) { records.Unlink(id); base.Unlink(id); }
    }

    /// <summary>A block definition (or model space): its entities in the order they were appended.</summary>
    public sealed class BlockTableRecord : DBObject, IEnumerable<ObjectId>
    {
        private readonly List<ObjectId> entities = new List<ObjectId>();
        public string Name { get; set; } = "";
        public Geometry.Point3d Origin { get; set; }

        public ObjectId AppendEntity(Entity entity)
        {
            if (Id.IsNull) throw new AcadException("eNoDatabase");
            ObjectId id = Id.Db.Add(entity, this);
            entities.Add(id);
            return id;
        }

        internal override void Unlink(ObjectId id) { entities.Remove(id); base.Unlink(id); }
        public IEnumerator<ObjectId> GetEnumerator() => entities.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => entities.GetEnumerator();
    }

    public sealed class LayerTable : DBObject, IEnumerable<ObjectId>
    {
        private readonly Symbols records = new Symbols(o => ((LayerTableRecord)o).Name);
        internal LayerTable() { }
        internal bool Has(string name) => !records.Find(name).IsNull;
        internal ObjectId this[string name] => records.Get(name);
        internal ObjectId Add(LayerTableRecord value) => records.Add(this, value);
        internal override void Unlink(ObjectId id) { records.Unlink(id); base.Unlink(id); }
        public IEnumerator<ObjectId> GetEnumerator() => records.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => records.GetEnumerator();
    }

    public sealed class LayerTableRecord : DBObject
    {
        internal LayerTableRecord() { }
        public string Name { get; set; } = "";
        public bool IsLocked { get; set; }
    }

    /// <summary>Named entries (case-insensitive), each owning its object.</summary>
    public sealed class DBDictionary : DBObject
    {
        private readonly Dictionary<string, ObjectId> entries = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);
        internal DBDictionary() { }
        public bool Contains(string key) => entries.ContainsKey(key);
        public ObjectId GetAt(string key) => entries.TryGetValue(key, out ObjectId id) ? id : throw new AcadException("eKeyNotFound");

        public ObjectId SetAt(string key, DBObject value)
        {
            if (Id.IsNull) throw new AcadException("eNoDatabase");
            if (entries.TryGetValue(key, out ObjectId old) && old != value.Id && old.Object != null) Id.Db.Remove(old.Object);
            return entries[key] = value.Id.IsNull ? Id.Db.Add(value, this) : value.Id;
        }

        public ObjectId Remove(string key)
        {
            ObjectId id = GetAt(key);
            entries.Remove(key);
            return id;
        }

        internal override void Unlink(ObjectId id)
        {
            foreach (string key in entries.Where(e => e.Value == id).Select(e => e.Key).ToList()) entries.Remove(key);
            base.Unlink(id);
        }
    }

    public sealed class Xrecord : DBObject
    {
        public ResultBuffer Data { get; set; }
    }

    public sealed class ResultBuffer
    {
        private readonly TypedValue[] values;
        public ResultBuffer(params TypedValue[] values) { this.values = (TypedValue[])values.Clone(); }
        public TypedValue[] AsArray() => (TypedValue[])values.Clone();
    }

    public struct TypedValue
    {
        internal readonly short TypeCode;
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public object Value { get; }
    }

    /// <summary>
    /// AutoCAD's DxfCode has many more group codes than these three, such as the layer name.
    /// </summary>
    public enum DxfCode { Operator = -4, Start = 0, Text = 1 }

    /// <summary>INSUNITS values.</summary>
    public enum UnitsValue { Undefined = 0, Inches = 1, Feet = 2, Miles = 3, Millimeters = 4, Centimeters = 5, Meters = 6, Kilometers = 7 }

    public static class UnitsConverter
    {
        /// <summary>
        /// The table is indexed by the enum value, so only units 0 to 7 are covered; AutoCAD's
        /// UnitsValue also has others, such as yards.
        /// </summary>
        private static readonly double[] metres = { 1, 0.0254, 0.3048, 1609.344, 0.001, 0.01, 1, 1000 };

        /// <summary>Length of one "from" unit in "to" units; Undefined counts as one metre.</summary>
        public static double GetConversionFactor(UnitsValue from, UnitsValue to) => metres[(int)from] / metres[(int)to];
    }
}
