// Stand-in for AutoCAD: the part of its DatabaseServices API that the plug-in uses. A drawing holds
// text styles and TEXT and MTEXT entities; a transaction edits them in place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode
    {
        ForRead,
        ForWrite,
    }

    /// <summary>
    /// A default ObjectId is Null: it refers to no object.
    /// </summary>
    public struct ObjectId
    {
        internal readonly DBObject Object;

        internal ObjectId(DBObject obj)
        {
            Object = obj;
        }
    }

    public class ObjectIdCollection : IEnumerable
    {
        private readonly List<ObjectId> ids = new List<ObjectId>();

        public int Count => ids.Count;
        public ObjectId this[int index] => ids[index];
        public void Add(ObjectId value) => ids.Add(value);
        public void Clear() => ids.Clear();
        public bool Contains(ObjectId value) => ids.Contains(value);
        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }

    public class TypedValue
    {
        internal readonly int TypeCode;
        internal readonly object Value;

        public TypedValue(int typeCode, object value)
        {
            TypeCode = typeCode;
            Value = value;
        }
    }

    public class DBObject
    {
    }

    /// <summary>
    /// What TEXT and MTEXT share, as the host lists and selects them.
    /// </summary>
    public class Entity : DBObject
    {
        internal string DxfName;
        internal string Text;
        internal ObjectId Style;
    }

    public class DBText : Entity
    {
        public DBText()
        {
            DxfName = "TEXT";
        }

        public string TextString { get => Text; set => Text = value; }
        public ObjectId TextStyleId { get => Style; set => Style = value; }
    }

    public class MText : Entity
    {
        public MText()
        {
            DxfName = "MTEXT";
        }

        public string Contents { get => Text; set => Text = value; }
        public ObjectId TextStyleId { get => Style; set => Style = value; }
    }

    public class TextStyleTableRecord : DBObject
    {
        public string Name { get; internal set; }
    }

    public class TextStyleTable : DBObject, IEnumerable
    {
        internal readonly List<TextStyleTableRecord> Records = new List<TextStyleTableRecord>();

        public bool Has(string key) => Records.Any(r => r.Name.Equals(key, StringComparison.OrdinalIgnoreCase));
        public ObjectId this[string key] => new ObjectId(Records.First(r => r.Name.Equals(key, StringComparison.OrdinalIgnoreCase)));
        public IEnumerator GetEnumerator() => Records.Select(r => new ObjectId(r)).GetEnumerator();
    }

    /// <summary>
    /// Opens a drawing file: UTF-8 text, one "STYLE|name" line per text style (the first is current),
    /// then one "TEXT|style|contents" or "MTEXT|style|contents" line per entity.
    /// </summary>
    public class Database
    {
        internal readonly List<Entity> Entities = new List<Entity>();
        private readonly TextStyleTable styles = new TextStyleTable();

        internal Database(string fileName)
        {
            foreach (string[] field in File.ReadAllLines(fileName).Select(l => l.Split(new[] { '|' }, 3)))
            {
                if (field[0] == "STYLE")
                    styles.Records.Add(new TextStyleTableRecord { Name = field[1] });
                else if (field[0] == "TEXT")
                    Entities.Add(new DBText { TextString = field[2], TextStyleId = styles[field[1]] });
                else if (field[0] == "MTEXT")
                    Entities.Add(new MText { Contents = field[2], TextStyleId = styles[field[1]] });
            }
        }

        public TransactionManager TransactionManager { get; } = new TransactionManager();
        public ObjectId TextStyleTableId => new ObjectId(styles);
        public ObjectId Textstyle => new ObjectId(styles.Records[0]);
    }

    public class TransactionManager
    {
        public Transaction StartTransaction() => new Transaction();
    }

    /// <summary>
    /// Objects are edited in place, so Commit has nothing left to do.
    /// </summary>
    public class Transaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode) => id.Object;
        public void Commit() { }
        public void Dispose() { }
    }
}
