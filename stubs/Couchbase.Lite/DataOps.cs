// Stand-in for Couchbase.Lite (value model): turns .NET values into the stored JSON-like values and back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace Couchbase.Lite
{
    // Stored values are: null, string, bool, long, double, Dictionary<string,object>, List<object>, Blob.
    internal static class DataOps
    {
        internal static readonly object Missing = new object();

        internal static object ToStore(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return s;
                case bool b: return b;
                case sbyte or byte or short or ushort or int or uint or long: return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case ulong u: return u <= long.MaxValue ? (object)(long)u : (double)u;
                case float or double or decimal: return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case DateTimeOffset dto: return dto.ToString("o", CultureInfo.InvariantCulture);
                case DateTime dt: return dt.ToString("o", CultureInfo.InvariantCulture);
                case Blob blob: return blob;
                case DictionaryObject d: return CopyDict(d.Data);
                case ArrayObject a: return a.Data.Select(ToStore).ToList();
                case JToken token: return FromJToken(token);
                case IDictionary<string, object> dict: return CopyDict(dict);
                case IDictionary dict:
                    {
                        var result = new Dictionary<string, object>();
                        foreach (DictionaryEntry e in dict) result[e.Key.ToString()] = ToStore(e.Value);
                        return result;
                    }
                case IEnumerable list: return list.Cast<object>().Select(ToStore).ToList();
                // Any other object type is stored here as its Newtonsoft JSON form, while
                // Couchbase Lite rejects values of unsupported types with an ArgumentException.
                default: return FromJToken(JToken.FromObject(value));
            }
        }

        internal static Dictionary<string, object> CopyDict(IEnumerable<KeyValuePair<string, object>> dict)
        {
            var result = new Dictionary<string, object>();
            foreach (var kv in dict) result[kv.Key] = ToStore(kv.Value);
            return result;
        }

        internal static object FromJToken(JToken token)
        {
            switch (token)
            {
                case null: return null;
                case JObject obj:
                    {
                        if ((string)obj["@type"] == "blob" && obj["data"] != null) return Blob.FromJson(obj);
                        var result = new Dictionary<string, object>();
                        foreach (var p in obj.Properties()) result[p.Name] = FromJToken(p.Value);
                        return result;
                    }
                case JArray arr: return arr.Select(FromJToken).ToList();
                case JValue v:
                    switch (v.Type)
                    {
                        case JTokenType.Null: case JTokenType.Undefined: return null;
                        case JTokenType.Integer: return v.Value is System.Numerics.BigInteger big ? (object)(double)big : Convert.ToInt64(v.Value, CultureInfo.InvariantCulture);
                        case JTokenType.Float: return Convert.ToDouble(v.Value, CultureInfo.InvariantCulture);
                        case JTokenType.Boolean: return (bool)v.Value;
                        case JTokenType.Date:
                            return v.Value is DateTimeOffset dto ? dto.ToString("o", CultureInfo.InvariantCulture) : ((DateTime)v.Value).ToString("o", CultureInfo.InvariantCulture);
                        case JTokenType.Bytes: return Convert.ToBase64String((byte[])v.Value);
                        default: return Convert.ToString(v.Value, CultureInfo.InvariantCulture);
                    }
                default: return token.ToString();
            }
        }

        internal static JToken ToJToken(object value)
        {
            switch (value)
            {
                case null: return JValue.CreateNull();
                case Blob blob: return blob.ToJson(true);
                case IDictionary<string, object> dict:
                    {
                        var obj = new JObject();
                        foreach (var kv in dict) obj[kv.Key] = ToJToken(kv.Value);
                        return obj;
                    }
                case IList<object> list: return new JArray(list.Select(ToJToken));
                default: return new JValue(value);
            }
        }

        // Plain .NET form of a stored value (what ToDictionary/ToList hand out).
        internal static object ToPlain(object value)
        {
            switch (value)
            {
                case Dictionary<string, object> d: return d.ToDictionary(kv => kv.Key, kv => ToPlain(kv.Value));
                case List<object> l: return l.Select(ToPlain).ToList();
                default: return value;
            }
        }

        // Value as seen through the API: containers wrapped, mutable ones over the same storage.
        internal static object Wrap(object value, bool mutable)
        {
            switch (value)
            {
                case Dictionary<string, object> d: return mutable ? new MutableDictionaryObject(d, true) : new DictionaryObject(d);
                case List<object> l: return mutable ? new MutableArrayObject(l, true) : new ArrayObject(l);
                default: return value;
            }
        }

        internal static string ToStringValue(object value) => value as string;

        internal static long ToLong(object value)
        {
            switch (value)
            {
                case long l: return l;
                case double d: return (long)d;
                case bool b: return b ? 1 : 0;
                default: return 0;
            }
        }

        internal static double ToDouble(object value)
        {
            switch (value)
            {
                case long l: return l;
                case double d: return d;
                case bool b: return b ? 1 : 0;
                default: return 0;
            }
        }

        internal static bool ToBool(object value)
        {
            switch (value)
            {
                case bool b: return b;
                case long l: return l != 0;
                case double d: return d != 0;
                case string s: return string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
                default: return false;
            }
        }

        internal static DateTimeOffset ToDate(object value)
        {
            if (value is string s && DateTimeOffset.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var d)) return d;
            return DateTimeOffset.MinValue;
        }

        // N1QL-like collation: missing < null < false < true < numbers < strings < arrays < objects < blobs.
        internal static int Rank(object v)
        {
            if (ReferenceEquals(v, Missing)) return 0;
            switch (v)
            {
                case null: return 1;
                case bool: return 2;
                case long or double: return 3;
                case string: return 4;
                case List<object>: return 5;
                case Dictionary<string, object>: return 6;
                default: return 7;
            }
        }

        internal static int Compare(object a, object b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb) return ra.CompareTo(rb);
            switch (a)
            {
                case bool ba: return ba.CompareTo((bool)b);
                case long la when b is long lb: return la.CompareTo(lb);
                case long or double: return ToDouble(a).CompareTo(ToDouble(b));
                case string sa: return string.CompareOrdinal(sa, (string)b);
                case List<object> xa:
                    {
                        var xb = (List<object>)b;
                        for (int i = 0; i < Math.Min(xa.Count, xb.Count); i++)
                        {
                            int c = Compare(xa[i], xb[i]);
                            if (c != 0) return c;
                        }
                        return xa.Count.CompareTo(xb.Count);
                    }
                case Dictionary<string, object> da:
                    {
                        var db = (Dictionary<string, object>)b;
                        if (da.Count != db.Count) return da.Count.CompareTo(db.Count);
                        foreach (var key in da.Keys.OrderBy(k => k, StringComparer.Ordinal))
                        {
                            if (!db.TryGetValue(key, out var vb)) return 1;
                            int c = Compare(da[key], vb);
                            if (c != 0) return c;
                        }
                        return 0;
                    }
                case Blob blob: return string.CompareOrdinal(blob.Digest, ((Blob)b).Digest);
                default: return 0;
            }
        }

        internal static bool LikeMatch(string text, string pattern)
        {
            var regex = "^" + string.Concat(pattern.Select(c => c == '%' ? ".*" : c == '_' ? "." : Regex.Escape(c.ToString()))) + "$";
            return Regex.IsMatch(text, regex, RegexOptions.Singleline);
        }
    }
}
