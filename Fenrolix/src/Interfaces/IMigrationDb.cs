/*
 * Contract for one migration step run asynchronously on an SQLite connection.
 */
using System.Threading.Tasks;
using SQLite;

namespace Fenrolix.Interfaces
{
    public interface IMigrationDb
    {
        Task Run(SQLiteAsyncConnection db);
	}
}
