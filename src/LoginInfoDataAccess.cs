/*
 * Stores one LoginInfo record with Id 1 and keeps its password out of SQLite. UpdateLoginInfo
 * writes the password to SecureStorage under "loginPassword" and the rest of the record to the
 * table, and GetLoginInfo puts the two back together. A static lock shared by all instances guards
 * the table access.
 */
using SQLite;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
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
            this.LoginInfo = new ObservableCollection<LoginInfo>(database.Table<LoginInfo>());
        }

        public void UpdateLoginInfo(LoginInfo loginInfo)
        {
            LoginInfo loginInfoExist = GetLoginInfo();
            string password = loginInfo.password;
            SecureStorage.SetAsync("loginPassword", password).Wait();
            // Cleared so the row written below carries no password, then restored after the write
            // so the caller's object keeps its value.
            loginInfo.password = null;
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
            loginInfo.password = password;
        }

        public void RemoveLoginInfo()
        {
            LoginInfo loginInfo = GetLoginInfo();
            lock (collisionLock)
            {
                if (loginInfo != null)
                {
                    // Only the table row is deleted here, not the "loginPassword" entry.
                    database.Delete(loginInfo);
                }
            }
        }

        public LoginInfo GetLoginInfo()
        {
            lock (collisionLock)
            {
                LoginInfo loginInfo = database.Table<LoginInfo>().FirstOrDefault(linfo => linfo.Id == 1);
                if (loginInfo != null)
                    loginInfo.password = SecureStorage.GetAsync("loginPassword").Result;
                return loginInfo;
            }

        }
        static object collisionLock = new object();
    }
}
