// Stand-in for Xamarin.Essentials: the data folder (env ZALMEDEX_DATA, default ./data), file picker and launcher
// through the text screen, connectivity following `network on|off`, preferences and secure storage in JSON files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("ZALMEDEX_DATA");
                dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public FileBase(string fullPath, string contentType) : this(fullPath) { contentTypeSet = contentType; }

        readonly string contentTypeSet;
        public string FullPath { get; }
        public string FileName { get; set; }
        public string ContentType => contentTypeSet ?? ContentTypeOf(FullPath);

        static string ContentTypeOf(string path)
        {
            switch (Path.GetExtension(path ?? "").ToLowerInvariant())
            {
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".png": return "image/png";
                case ".gif": return "image/gif";
                case ".pdf": return "application/pdf";
                case ".txt": return "text/plain";
                case ".doc": return "application/msword";
                case ".docx": return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                case ".xls": return "application/vnd.ms-excel";
                case ".xlsx": return "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                default: return "application/octet-stream";
            }
        }
    }

    public class ReadOnlyFile : FileBase
    {
        public ReadOnlyFile(string fullPath) : base(fullPath) { }
        public ReadOnlyFile(string fullPath, string contentType) : base(fullPath, contentType) { }
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath) { }
    }

    public class PickOptions
    {
        public string PickerTitle { get; set; }
    }

    public static class FilePicker
    {
        public static async Task<FileResult> PickAsync(PickOptions options = null)
        {
            var path = await DevicePicker.AskForFileAsync("file", options?.PickerTitle ?? "Pick a file", "Answer the path of a file");
            return path == null ? null : new FileResult(path);
        }
    }

    public class OpenFileRequest
    {
        public OpenFileRequest() { }
        public OpenFileRequest(string title, ReadOnlyFile file) { Title = title; File = file; }
        public string Title { get; set; }
        public ReadOnlyFile File { get; set; }
    }

    public static class Launcher
    {
        public static Task OpenAsync(OpenFileRequest request)
        {
            // The request's Title is ignored here, unlike the library, which uses it as the title
            // of the app chooser on Android.
            Xamarin.Forms.Device.OpenUri(new Uri(request.File.FullPath));
            return Task.CompletedTask;
        }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => Xamarin.Forms.TextScreen.NetworkOn ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class Preferences
    {
        static readonly JsonStore store = new JsonStore("preferences.json");
        public static bool ContainsKey(string key) => store.Get(key) != null;
        /// <summary>
        /// Only string values are supported here, unlike the library, which also has overloads for
        /// other value types and for a named preferences store.
        /// </summary>
        public static string Get(string key, string defaultValue) => store.Get(key) ?? defaultValue;
        public static void Set(string key, string value) => store.Set(key, value);
        public static void Remove(string key) => store.Set(key, null);
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values are written as plain text into a JSON file in the data folder, unlike the
        /// library, which protects them with the platform's Keychain or KeyStore.
        /// </summary>
        static readonly JsonStore store = new JsonStore("secure_storage.json");
        public static Task<string> GetAsync(string key) => Task.FromResult(store.Get(key));
        public static Task SetAsync(string key, string value) { store.Set(key, value); return Task.CompletedTask; }
        public static bool Remove(string key) { var had = store.Get(key) != null; store.Set(key, null); return had; }
    }

    // Only here so that `using static Xamarin.Essentials.Permissions;` compiles; nothing of it is called.
    public static class Permissions { }

    // Key/value strings kept in one JSON file of the data folder.
    class JsonStore
    {
        readonly string fileName;
        public JsonStore(string fileName) { this.fileName = fileName; }
        string FilePath => Path.Combine(FileSystem.AppDataDirectory, fileName);

        Dictionary<string, string> Load() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
            : new Dictionary<string, string>();

        public string Get(string key)
        {
            lock (this) return Load().TryGetValue(key, out var v) ? v : null;
        }

        public void Set(string key, string value)
        {
            lock (this)
            {
                var all = Load();
                if (value == null) all.Remove(key); else all[key] = value;
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(all, Formatting.Indented));
            }
        }
    }

    // The question the camera and the file picker put on the text screen: a path to an existing file, or null on cancel.
    static class DevicePicker
    {
        public static async Task<string> AskForFileAsync(string kind, string title, string message)
        {
            var answer = await Xamarin.Forms.TextScreen.Ask(kind, title, message);
            while (!string.IsNullOrWhiteSpace(answer))
            {
                var path = Path.GetFullPath(answer.Trim().Trim('"'));
                if (File.Exists(path))
                    return path;
                answer = await Xamarin.Forms.TextScreen.Ask(kind, title, "No file at " + path + ". " + message);
            }
            return null;
        }
    }
}
