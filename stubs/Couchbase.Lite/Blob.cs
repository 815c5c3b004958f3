// Stand-in for Couchbase.Lite.Blob: binary content kept inline (base64) in the database's JSON file.
using System;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace Couchbase.Lite
{
    public sealed class Blob
    {
        public Blob(string contentType, byte[] content)
        {
            ContentType = contentType;
            // A null content gives an empty blob in this stub, while Couchbase Lite's Blob
            // constructor throws on null content.
            Content = content ?? new byte[0];
        }

        public Blob(string contentType, Stream stream)
        {
            ContentType = contentType;
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                Content = ms.ToArray();
            }
        }

        public byte[] Content { get; }
        public string ContentType { get; }
        public int Length => Content.Length;
        public string Digest => "sha1-" + Convert.ToBase64String(SHA1.HashData(Content));

        internal JObject ToJson(bool withData)
        {
            var obj = new JObject { ["@type"] = "blob", ["content_type"] = ContentType, ["digest"] = Digest, ["length"] = Length };
            if (withData) obj["data"] = Convert.ToBase64String(Content);
            return obj;
        }

        internal static Blob FromJson(JObject obj) => new Blob((string)obj["content_type"], Convert.FromBase64String((string)obj["data"]));

        public override string ToString() => $"Blob[{ContentType}; {(Length + 512) / 1024} KB]";
    }
}
