/*
 * Row shape for a local SQLite table that records one stored file per row.
 */
using SQLite;

namespace ZalmeDex.DBModels
{
    [Table("FileAttachments")]
    public class FileAttachmentsDBModel
    {
        /// <summary>
        /// This is a local key generated by SQLite on insert. Fileid is a plain column with no
        /// uniqueness rule.
        /// </summary>
        [NotNull] [PrimaryKey] [AutoIncrement]
        public int AutoId { get; set; }
        public string Attachmenttype { get; set; }
        public string FileFrom { get; set; }
        public string Fileid { get; set; }
        public string Filename { get; set; }
        public string Filetype { get; set; }
        public string Filetitle { get; set; }
        public string Filepath { get; set; }
    }
}
