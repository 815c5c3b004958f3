/*
 * Contract for saving images from a stream, finding them by file name, and deleting them.
 */
using System.IO;

namespace ZalmeDex.Helpers
{
    public interface IImageIos
    {
        string SaveImages(Stream imageStream, string fileName);
        string GetImage(string fileName);
        void DeleteImage(string filePath);
    }
}
