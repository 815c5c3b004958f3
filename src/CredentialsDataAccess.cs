/*
 * Keeps one remembered login in the row with Id 1, split between SQLite and SecureStorage. The
 * user name goes in the Credentials table and the password goes under the "rememberedPassword"
 * key. RememberCredential inserts or updates that row depending on whether GetCredentials finds
 * it, RemoveCredential deletes both parts, and GetCredentials joins them back together. A static
 * lock shared by every instance guards the table calls.
 */
using SQLite;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZalmeDex
{
    public class CredentialsDataAccess
    {
        private SQLiteConnection database;
        public ObservableCollection<Credentials> Credentials { get; set; }

        public CredentialsDataAccess()
        {
            database = DependencyService.Get<IDatabaseConnection>().DbConnection();
            database.CreateTable<Credentials>();
            this.Credentials = new ObservableCollection<Credentials>(database.Table<Credentials>());
        }

        public void RememberCredential(string un, string pass)
        {
            // The fixed Id 1 makes this a single-slot store, and the row is built without a
            // password.
            Credentials credentials = new Credentials { Id = 1, UserName = un };
            Credentials credentialsExist = GetCredentials();
            // Blocks until the secure write finishes, and a null password is saved as an empty
            // string.
            SecureStorage.SetAsync("rememberedPassword", pass ?? "").Wait();
            lock (collisionLock)
            {
                if (credentialsExist != null)
                {
                    database.Update(credentials);
                }
                else
                {
                    database.Insert(credentials);
                }
            }
        }

        public void RemoveCredential()
        {
            Credentials credentials = GetCredentials();
            lock (collisionLock)
            {
                if (credentials != null)
                {
                    database.Delete(credentials);
                    SecureStorage.Remove("rememberedPassword");
                }
            }
        }

        public Credentials GetCredentials()
        {
            lock (collisionLock)
            {
                // The password is read back only when the row exists, so a null result means
                // nothing is remembered.
                Credentials credentials = database.Table<Credentials>().FirstOrDefault(creds => creds.Id == 1);
                if (credentials != null)
                    credentials.Password = SecureStorage.GetAsync("rememberedPassword").Result;
                return credentials;
            }

        }
        static object collisionLock = new object();
    }
}
