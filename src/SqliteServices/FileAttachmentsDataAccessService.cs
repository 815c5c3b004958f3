/*
 * Stores file attachment records in a local SQLite table, one row per file id and source. The
 * constructor opens the table through the Xamarin DependencyService and loads its rows into
 * fileattch once. SaveFileDBModel maps an incoming attachment to a row, looks for a stored row
 * with the same file id and FileFrom, then updates or inserts under the class-wide lock.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZalmeDex.DBModels;
using Xamarin.Forms;

namespace ZalmeDex.SqliteServices
{
    public class FileAttachmentsDataAccessService
    {
        private SQLite.SQLiteConnection database;
        public ObservableCollection<FileAttachmentsDBModel> fileattch { get; set; }

        static object collisionLock = new object();

        public FileAttachmentsDataAccessService()
        {
            database = DependencyService.Get<IDatabaseConnection>().DbConnection();
            database.CreateTable<FileAttachmentsDBModel>();
            fileattch = new ObservableCollection<FileAttachmentsDBModel>(database.Table<FileAttachmentsDBModel>());
        }
        public void SaveFileDBModel(FileAttachmentsModel fileAttachments)
        {
            FileAttachmentsDBModel filedb = new FileAttachmentsDBModel();
            filedb.Attachmenttype = fileAttachments.attachmenttype;
            filedb.FileFrom = fileAttachments.FileFrom;
            filedb.Fileid = fileAttachments.fileid;
            filedb.Filename = fileAttachments.filename;
            filedb.Filetype = fileAttachments.filetype;
            filedb.Filetitle = fileAttachments.filetitle;
            filedb.Filepath = fileAttachments.Filepath;
           // The key pairs file id with FileFrom: file 42 from two different sources is stored as
           // two rows, while saving file 42 from the same source again overwrites the first.
           var oldModel =  GetSavedFileAttachments(filedb.Fileid, filedb.FileFrom);
            lock (collisionLock)
            {
                if(oldModel != null)
                {
                    // The stored AutoId is carried over so Update writes to the existing row.
                    filedb.AutoId = oldModel.AutoId;
                    database.Update(filedb);
                }

                else
                {
                    database.Insert(filedb);
                }
            }

        }
        public FileAttachmentsDBModel GetSavedFileAttachments(string fileid, string fileFrom)
        {

            lock (collisionLock)
            {
                return database.Table<FileAttachmentsDBModel>().Where(x => x.Fileid == fileid && x.FileFrom == fileFrom).FirstOrDefault();

            }

        }
        public List<FileAttachmentsDBModel> GetAllAttachements()
        {

            lock (collisionLock)
            {
                return database.Table<FileAttachmentsDBModel>().ToList();

            }

        }

    }
}
