/*
 * Keeps one saved user name and password in a local SQLite table under the key Id 1, using a
 * connection obtained through the Xamarin.Forms dependency service. RememberCredential writes that
 * row by update or insert, RemoveCredential deletes it, and GetCredentials reads it; each database
 * step runs under a static lock shared by all instances.
 */
using SQLite;
using System.Collections.ObjectModel;
using System.Linq;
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
            // Filled once here; the methods below change the table but not this collection.
            this.Credentials = new ObservableCollection<Credentials>(database.Table<Credentials>());
        }

        public void RememberCredential(string un, string pass)
        {
            Credentials credentials = new Credentials { Id = 1, UserName = un, Password = pass };
            // Update is chosen when row 1 already exists, since inserting a second row with the
            // same primary key would fail.
            Credentials credentialsExist = GetCredentials();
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
                }
            }
        }

        public Credentials GetCredentials()
        {
            lock (collisionLock)
            {
                return database.Table<Credentials>().FirstOrDefault(creds => creds.Id == 1);
            }

        }
        static object collisionLock = new object();
    }
}
