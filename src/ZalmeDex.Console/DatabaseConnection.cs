using System;
using System.IO;
using SQLite;
using Xamarin.Forms;
using ZalmeDex.ConsoleHead;

[assembly: Dependency(typeof(DatabaseConnection))]
namespace ZalmeDex.ConsoleHead
{
    // The app's SQLite file in its data folder, as the Android head keeps it in the app's personal folder.
    public class DatabaseConnection : IDatabaseConnection
    {
        public SQLiteConnection DbConnection()
        {
            return new SQLiteConnection(Path.Combine(Head.DataFolder, "ZalmeDex.db3"));
        }
    }
}
