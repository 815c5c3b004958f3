// Stand-in for Couchbase.Lite (documents): Document/MutableDocument, DictionaryObject/ArrayObject (+ mutable), fragments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Couchbase.Lite
{
    public interface IFragment
    {
        bool Exists { get; }
        object Value { get; }
        string String { get; }
        int Int { get; }
        long Long { get; }
        double Double { get; }
        float Float { get; }
        bool Boolean { get; }
        DateTimeOffset Date { get; }
        Blob Blob { get; }
        ArrayObject Array { get; }
        DictionaryObject Dictionary { get; }
        IFragment this[string key] { get; }
        IFragment this[int index] { get; }
    }

    internal sealed class Fragment : IFragment
    {
        private readonly object _value; // API form (wrapped) or DataOps.Missing

        internal Fragment(object value) { _value = value; }

        public bool Exists => !ReferenceEquals(_value, DataOps.Missing);
        public object Value => Exists ? _value : null;
        public string String => Value as string;
        public int Int => (int)DataOps.ToLong(Value);
        public long Long => DataOps.ToLong(Value);
        public double Double => DataOps.ToDouble(Value);
        public float Float => (float)DataOps.ToDouble(Value);
        public bool Boolean => DataOps.ToBool(Value);
        public DateTimeOffset Date => DataOps.ToDate(Value);
        public Blob Blob => Value as Blob;
        public ArrayObject Array => Value as ArrayObject;
        public DictionaryObject Dictionary => Value as DictionaryObject;
        public IFragment this[string key] => Value is DictionaryObject d ? d[key] : new Fragment(DataOps.Missing);
        public IFragment this[int index] => Value is ArrayObject a ? a[index] : new Fragment(DataOps.Missing);
        public override string ToString() => Value?.ToString() ?? "";
    }

    public class DictionaryObject : IEnumerable<KeyValuePair<string, object>>
    {
        internal Dictionary<string, object> Data;
        internal bool Mutable;

        internal DictionaryObject(Dictionary<string, object> data, bool mutable = false)
        {
            Data = data ?? new Dictionary<string, object>();
            Mutable = mutable;
        }

        internal object Raw(string key) => key != null && Data.TryGetValue(key, out var v) ? v : null;

        public int Count => Data.Count;
        public ICollection<string> Keys => Data.Keys.ToList();
        public bool Contains(string key) => key != null && Data.ContainsKey(key);
        public IFragment this[string key] => new Fragment(Contains(key) ? DataOps.Wrap(Data[key], Mutable) : DataOps.Missing);

        public object GetValue(string key) => DataOps.Wrap(Raw(key), Mutable);
        public string GetString(string key) => DataOps.ToStringValue(Raw(key));
        public int GetInt(string key) => (int)DataOps.ToLong(Raw(key));
        public bool GetBoolean(string key) => DataOps.ToBool(Raw(key));
        public ArrayObject GetArray(string key) => GetValue(key) as ArrayObject;
        public DictionaryObject GetDictionary(string key) => GetValue(key) as DictionaryObject;

        public Dictionary<string, object> ToDictionary() => (Dictionary<string, object>)DataOps.ToPlain(Data);
        public MutableDictionaryObject ToMutable() => new MutableDictionaryObject(DataOps.CopyDict(Data), true);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() =>
            Data.Select(kv => new KeyValuePair<string, object>(kv.Key, DataOps.Wrap(kv.Value, Mutable))).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal void SetRaw(string key, object value) => Data[key] = DataOps.ToStore(value);
    }

    public class MutableDictionaryObject : DictionaryObject
    {
        public MutableDictionaryObject() : base(new Dictionary<string, object>(), true) { }
        public MutableDictionaryObject(IDictionary<string, object> dict) : base(DataOps.CopyDict(dict), true) { }
        internal MutableDictionaryObject(Dictionary<string, object> data, bool shared) : base(data, true) { }

        public new MutableArrayObject GetArray(string key) => GetValue(key) as MutableArrayObject;
        public new MutableDictionaryObject GetDictionary(string key) => GetValue(key) as MutableDictionaryObject;

        public MutableDictionaryObject SetValue(string key, object value) { SetRaw(key, value); return this; }
        public MutableDictionaryObject SetString(string key, string value) { SetRaw(key, value); return this; }
        public MutableDictionaryObject SetBoolean(string key, bool value) { SetRaw(key, value); return this; }
        public MutableDictionaryObject SetArray(string key, ArrayObject value) { SetRaw(key, value); return this; }
        public MutableDictionaryObject SetData(IDictionary<string, object> data) { Data.Clear(); foreach (var kv in data) SetRaw(kv.Key, kv.Value); return this; }
        public MutableDictionaryObject Remove(string key) { Data.Remove(key); return this; }
    }

    public class ArrayObject : IEnumerable<object>
    {
        internal List<object> Data;
        internal bool Mutable;

        internal ArrayObject(List<object> data, bool mutable = false)
        {
            Data = data ?? new List<object>();
            Mutable = mutable;
        }

        internal object Raw(int index) => index >= 0 && index < Data.Count ? Data[index] : null;

        public int Count => Data.Count;
        public IFragment this[int index] => new Fragment(index >= 0 && index < Data.Count ? DataOps.Wrap(Data[index], Mutable) : DataOps.Missing);

        public object GetValue(int index) => DataOps.Wrap(Raw(index), Mutable);
        public string GetString(int index) => DataOps.ToStringValue(Raw(index));
        public int GetInt(int index) => (int)DataOps.ToLong(Raw(index));
        public bool GetBoolean(int index) => DataOps.ToBool(Raw(index));
        public ArrayObject GetArray(int index) => GetValue(index) as ArrayObject;
        public DictionaryObject GetDictionary(int index) => GetValue(index) as DictionaryObject;

        public List<object> ToList() => (List<object>)DataOps.ToPlain(Data);
        public MutableArrayObject ToMutable() => new MutableArrayObject((List<object>)DataOps.ToStore(this), true);

        public IEnumerator<object> GetEnumerator() => Data.Select(v => DataOps.Wrap(v, Mutable)).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class MutableArrayObject : ArrayObject
    {
        public MutableArrayObject() : base(new List<object>(), true) { }
        public MutableArrayObject(IList array) : base(array.Cast<object>().Select(DataOps.ToStore).ToList(), true) { }
        internal MutableArrayObject(List<object> data, bool shared) : base(data, true) { }

        public new MutableArrayObject GetArray(int index) => GetValue(index) as MutableArrayObject;
        public new MutableDictionaryObject GetDictionary(int index) => GetValue(index) as MutableDictionaryObject;

        public MutableArrayObject SetValue(int index, object value) { Data[index] = DataOps.ToStore(value); return this; }
        public MutableArrayObject RemoveAt(int index) { Data.RemoveAt(index); return this; }
    }

    public class Document : DictionaryObject, IDisposable
    {
        internal Document(string id, Dictionary<string, object> data, bool mutable, string revisionId, ulong sequence) : base(data, mutable)
        {
            Id = id;
            RevisionID = revisionId;
            Sequence = sequence;
        }

        public string Id { get; }
        public string RevisionID { get; internal set; }
        public ulong Sequence { get; internal set; }

        public new MutableDocument ToMutable() => new MutableDocument(Id, DataOps.CopyDict(Data), RevisionID, Sequence);
        /// <summary>
        /// Does nothing in this stub, so the Document stays as it was; the library's Document
        /// releases the native document it holds.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class MutableDocument : Document
    {
        public MutableDocument() : this(NewId()) { }
        public MutableDocument(string id) : base(id ?? NewId(), new Dictionary<string, object>(), true, null, 0) { }
        public MutableDocument(IDictionary<string, object> data) : this(NewId(), data) { }
        public MutableDocument(string id, IDictionary<string, object> data) : this(id) { SetData(data); }
        internal MutableDocument(string id, Dictionary<string, object> data, string revisionId, ulong sequence) : base(id, data, true, revisionId, sequence) { }

        private static string NewId() => "-" + Guid.NewGuid().ToString("N");

        public new MutableArrayObject GetArray(string key) => GetValue(key) as MutableArrayObject;
        public new MutableDictionaryObject GetDictionary(string key) => GetValue(key) as MutableDictionaryObject;

        public MutableDocument SetValue(string key, object value) { SetRaw(key, value); return this; }
        public MutableDocument SetString(string key, string value) { SetRaw(key, value); return this; }
        public MutableDocument SetBoolean(string key, bool value) { SetRaw(key, value); return this; }
        public MutableDocument SetArray(string key, ArrayObject value) { SetRaw(key, value); return this; }
        public MutableDocument SetData(IDictionary<string, object> data)
        {
            Data.Clear();
            if (data != null) foreach (var kv in data) SetRaw(kv.Key, kv.Value);
            return this;
        }
        public MutableDocument Remove(string key) { Data.Remove(key); return this; }
    }
}
