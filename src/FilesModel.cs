/*
 * Four small shapes for file data. FilesModel and FileInfo carry the same five strings as separate
 * types with no conversion between them, FileAttachments pairs a name and path with base64
 * content, and Imageupload pairs an id with a file string.
 */
namespace ZalmeDex
{
    public class FilesModel
    {
        public string attachmenttype { get; set; }
        public string fileid { get; set; }
        public string filename { get; set; }
        public string filetitle { get; set; }
        public string filetype { get; set; }
    }

    /// <summary>
    /// Inside ZalmeDex this name is found before System.IO.FileInfo even where System.IO is
    /// imported, because the enclosing namespace is searched before using directives.
    /// </summary>
    public class FileInfo
    {
        public string attachmenttype { get; set; }
        public string fileid { get; set; }
        public string filename { get; set; }
        public string filetitle { get; set; }
        public string filetype { get; set; }
    }

    public class FileAttachments
    {
        public string shortFileName { get; set; }
        public string fullFilePath { get; set; }
        public string fileBase64 { get; set; }
    }

    public class Imageupload
    {
        public string id { get; set; }
        public string file { get; set; }
    }

}
