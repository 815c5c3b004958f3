// Stand-in for the Couchbase.Lite.Mapping package: objects to documents and documents/results to objects, with Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using Couchbase.Lite.Mapping;
using Couchbase.Lite.Query;
using Newtonsoft.Json.Linq;

namespace Couchbase.Lite.Mapping
{
    public interface IPropertyNameConverter
    {
        string Convert(string val);
    }
}

namespace Couchbase.Lite
{
    public static class ObjectExtensions
    {
        // Property names as the object's JSON has them (Newtonsoft defaults), or as the converter turns them.
        public static MutableDocument ToMutableDocument<T>(this T obj, string id, IPropertyNameConverter propertyNameConverter = null)
        {
            JToken token = JObject.FromObject(obj);
            if (propertyNameConverter != null) token = Rename(token, propertyNameConverter);
            return new MutableDocument(id, (Dictionary<string, object>)DataOps.FromJToken(token));
        }

        private static JToken Rename(JToken token, IPropertyNameConverter converter)
        {
            switch (token)
            {
                case JObject obj: return new JObject(obj.Properties().Select(p => new JProperty(converter.Convert(p.Name), Rename(p.Value, converter))));
                case JArray arr: return new JArray(arr.Select(t => Rename(t, converter)));
                default: return token;
            }
        }
    }

    public static class DocumentExtensions
    {
        public static T ToObject<T>(this Document document) =>
            document == null ? default : DataOps.ToJToken(DataOps.CopyDict(document.Data)).ToObject<T>();
    }

    public static class ResultSetExtensions
    {
        // The properties of the columns made by SelectResult.All(), plus every other column under its name.
        public static T ToObject<T>(this Result result)
        {
            if (result == null) return default;
            var merged = new Dictionary<string, object>();
            var columns = result.ToDictionary();
            var keys = result.Keys.ToList();
            for (int i = 0; i < keys.Count; i++)
                if (result.IsAll[i] && columns.TryGetValue(keys[i], out var all) && all is Dictionary<string, object> props)
                    foreach (var kv in props) merged[kv.Key] = kv.Value;
            for (int i = 0; i < keys.Count; i++)
                if (!result.IsAll[i] && columns.TryGetValue(keys[i], out var value)) merged[keys[i]] = value;
            return DataOps.ToJToken(DataOps.CopyDict(merged)).ToObject<T>();
        }
    }
}
