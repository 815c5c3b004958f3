// Stand-in for Plugin.Media (James Montemagno): the camera asks the text screen for the path of a picture
// (`answer PATH`) and files a copy of it under the app's data folder, as the phone's camera would; cancel gives null.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public bool SaveToAlbum { get; set; }
    }

    // Only named by a using alias of the app (ExecuteSteps.Layout.cs).
    public class CameraMediaStorageOptions : StoreMediaOptions { }

    public sealed class MediaFile : IDisposable
    {
        readonly Func<Stream> streamGetter;
        bool disposed;

        public MediaFile(string path, Func<Stream> streamGetter, string albumPath = null)
        {
            Path = path;
            AlbumPath = albumPath;
            this.streamGetter = streamGetter;
        }

        public string Path { get; }
        public string AlbumPath { get; }

        public Stream GetStream()
        {
            if (disposed) throw new ObjectDisposedException(nameof(MediaFile));
            return streamGetter();
        }

        public void Dispose() { disposed = true; }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsTakeVideoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        static readonly Lazy<IMedia> implementation = new Lazy<IMedia>(() => new MediaImplementation());
        public static IMedia Current => implementation.Value;
    }

    class MediaImplementation : IMedia
    {
        public Task<bool> Initialize() => Task.FromResult(true);
        /// <summary>
        /// The camera and the photo and video support are all fixed at true in this stub, while
        /// Plugin.Media reports what the device actually has.
        /// </summary>
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsTakeVideoSupported => true;

        public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default)
        {
            options = options ?? new StoreCameraMediaOptions();
            var source = await Xamarin.Essentials.DevicePicker.AskForFileAsync("camera", "Camera", "Take a photo: answer the path of a picture");
            if (source == null)
                return null;
            var folder = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Pictures", options.Directory ?? "");
            var path = PictureFolder.CopyUnique(source, folder, string.IsNullOrWhiteSpace(options.Name)
                ? "IMG_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg" : options.Name);
            string album = null;
            if (options.SaveToAlbum)
                album = PictureFolder.CopyUnique(source, Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "DCIM"), Path.GetFileName(path));
            return new MediaFile(path, () => File.OpenRead(path), album);
        }
    }

    // Files a copy under a folder of the data folder with a name not taken yet (name_1.jpg, name_2.jpg, ...).
    static class PictureFolder
    {
        public static string CopyUnique(string source, string folder, string name)
        {
            Directory.CreateDirectory(folder);
            var baseName = Path.GetFileNameWithoutExtension(name);
            var ext = Path.GetExtension(name);
            var path = Path.Combine(folder, name);
            for (var i = 1; File.Exists(path); i++)
                path = Path.Combine(folder, baseName + "_" + i + ext);
            File.Copy(source, path);
            return path;
        }
    }
}
