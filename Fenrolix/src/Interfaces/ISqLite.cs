/*
 * Contract supplying a synchronous and an asynchronous SQLite connection.
 */
using SQLite;

namespace Fenrolix.Interfaces
{
    public interface ISqLite
    {
        SQLiteConnection GetConnection();

        SQLiteAsyncConnection GetAsyncConnection();
    }
}
