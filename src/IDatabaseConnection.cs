/*
 * Supplies a synchronous SQLite-net connection to the local database.
 */
using SQLite;

namespace ZalmeDex
{
    public interface IDatabaseConnection
    {
        SQLiteConnection DbConnection();
    }
}
