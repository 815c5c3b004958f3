using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZalmeDex.Helpers;

namespace ZalmeDex.ConsoleHead
{
    // The app's version: the head's assembly version, as the Android head reads its package version.
    public class AppVersionProvider : IAppVersionProvider, IAppVersion
    {
        public string GetVersion() => Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
        public string GetAppStoreAppVersion() => GetVersion();
    }

    // The Android background service: checks the connection and restarts replication while it runs.
    public class ServiceStartStop : IServiceStartStop
    {
        bool running;

        public void StartBackgroundService()
        {
            if (running) return;
            running = true;
            Device.StartTimer(TimeSpan.FromSeconds(5), () => running && CheckConnectionAndCouchbase.CheckContinuouslyConnectionAndCouchbase());
        }

        public void StopBackgroundService() => running = false;
    }

    // The gallery: asks the screen for a picture's path and hands the app its own copy in the data folder, as the Android gallery does.
    public class MediaService : IMediaService
    {
        // The Android gallery starts its activity and returns at once; the picture comes later, with "ImagesSelected".
        public Task OpenGallery() { Pick(); return Task.CompletedTask; }

        async void Pick()
        {
            string path = await TextScreen.Ask("gallery", "Gallery", "Path of a picture");
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
                MessagingCenter.Send((App)Application.Current, "ImagesSelected", new List<string> { Copy(path) });
        }

        // A copy under "gallery" with a name not taken yet (name_1.jpg, name_2.jpg, ...).
        static string Copy(string path)
        {
            string folder = Directory.CreateDirectory(Path.Combine(Head.DataFolder, "gallery")).FullName;
            string copy = Path.Combine(folder, Path.GetFileName(path));
            for (int i = 1; File.Exists(copy); i++)
                copy = Path.Combine(folder, Path.GetFileNameWithoutExtension(path) + "_" + i + Path.GetExtension(path));
            File.Copy(path, copy);
            return copy;
        }
    }

    // Pictures kept in the app's data folder, as the iOS head keeps them in its documents.
    public class ImageStore : IImageIos
    {
        static string Folder => Directory.CreateDirectory(Path.Combine(Head.DataFolder, "images")).FullName;

        public string SaveImages(Stream imageStream, string fileName)
        {
            string path = Path.Combine(Folder, Path.GetFileName(fileName));
            using (var file = File.Create(path))
                imageStream.CopyTo(file);
            return path;
        }

        public string GetImage(string fileName) => Path.Combine(Folder, Path.GetFileName(fileName));

        public void DeleteImage(string filePath)
        {
            if (File.Exists(filePath)) File.Delete(filePath);
        }
    }

    // Toasts, messages and the keyboard of the phone, on the text screen.
    public class ScreenMessages : IMessage, CrudInterface, IKeyboardHelper
    {
        public void ShortAlert(string message) => TextScreen.Notify(message);
        public void show_custom_message(string title, string message, string okText, string cancelText) => TextScreen.Notify(title + ": " + message);
        public void HideLoader() { }
        public void HideKeyboard() { }
    }

    // The style sheet the Android head reads from its assets for the HTML the pages show.
    public class CssStyle : GetCssStyle
    {
        public string GetCSS() => "<style>body{font-family:sans-serif;font-size:14px}table{border-collapse:collapse;width:100%}td,th{border:1px solid #ccc;padding:4px}</style>";
    }
}
