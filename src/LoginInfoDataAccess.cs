/*
 * Reads, saves and deletes the stored login details row with Id 1 in the local SQLite database,
 * following the same pattern as CredentialsDataAccess but with its own static lock.
 */
using SQLite;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace ZalmeDex
{
    class LoginInfoDataAccess
    {
        private SQLiteConnection database;
        public ObservableCollection<LoginInfo> LoginInfo { get; set; }

        public LoginInfoDataAccess()
        {
            database = DependencyService.Get<IDatabaseConnection>().DbConnection();
            database.CreateTable<LoginInfo>();
            // Filled once at construction; UpdateLoginInfo and RemoveLoginInfo do not change it.
            this.LoginInfo = new ObservableCollection<LoginInfo>(database.Table<LoginInfo>());
        }

        public void UpdateLoginInfo(LoginInfo loginInfo)
        {
            // The existence check looks only at Id 1, while Update and Insert use the Id of the
            // passed object, so the two match only when that object has Id 1.
            LoginInfo loginInfoExist = GetLoginInfo();
            lock (collisionLock)
            {
                if (loginInfoExist != null)
                {
                    database.Update(loginInfo);
                }
                else
                {
                    database.Insert(loginInfo);
                }
            }
        }

        public void RemoveLoginInfo()
        {
            LoginInfo loginInfo = GetLoginInfo();
            lock (collisionLock)
            {
                if (loginInfo != null)
                {
                    database.Delete(loginInfo);
                }
            }
        }

        public LoginInfo GetLoginInfo()
        {
            lock (collisionLock)
            {
                return database.Table<LoginInfo>().FirstOrDefault(linfo => linfo.Id == 1);
            }

        }
        static object collisionLock = new object();
    }
}
