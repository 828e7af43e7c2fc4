// Stand-in for AutoCAD's managed API (DatabaseServices): only what the plug-in uses.
// Its drawing is a text file, one layout name a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum DwgVersion
    {
        Current
    }

    public enum OpenMode
    {
        ForRead
    }

    public class DBObject
    {
    }

    public struct ObjectId
    {
        internal DBObject m_object;
    }

    public struct DBDictionaryEntry
    {
        public ObjectId Value { get; internal set; }
    }

    public class Layout : DBObject
    {
        public string LayoutName { get; internal set; }
    }

    public class DBDictionary : DBObject, IEnumerable<DBDictionaryEntry>
    {
        internal List<DBDictionaryEntry> m_entries = new List<DBDictionaryEntry>();

        public IEnumerator<DBDictionaryEntry> GetEnumerator()
        {
            return m_entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Database : IDisposable
    {
        readonly DBDictionary m_layouts = new DBDictionary();

        internal Database(IEnumerable<string> layoutNames)
        {
            foreach (string name in layoutNames)
            {
                ObjectId id = new ObjectId { m_object = new Layout { LayoutName = name } };
                m_layouts.m_entries.Add(new DBDictionaryEntry { Value = id });
            }
        }

        public ObjectId LayoutDictionaryId
        {
            get { return new ObjectId { m_object = m_layouts }; }
        }

        public TransactionManager TransactionManager { get; } = new TransactionManager();

        // The file the drawing is saved to; SaveAs points it at the new file.
        public string Filename { get; internal set; }

        IEnumerable<string> LayoutNames
        {
            get { return m_layouts.Select(entry => ((Layout)entry.Value.m_object).LayoutName); }
        }

        // A copy of the whole drawing, in memory and not yet saved.
        public Database Wblock()
        {
            return new Database(LayoutNames);
        }

        public void SaveAs(string fileName, DwgVersion version)
        {
            File.WriteAllLines(fileName, LayoutNames);
            Filename = fileName;
        }

        public void Dispose()
        {
        }
    }

    public class TransactionManager
    {
        public Transaction StartTransaction()
        {
            return new Transaction();
        }
    }

    public class Transaction : IDisposable
    {
        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            return id.m_object;
        }

        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }
}
