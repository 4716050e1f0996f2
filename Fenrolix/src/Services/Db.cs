using Fenrolix.Helpers;
using Fenrolix.Interfaces;
using SQLite;

namespace Fenrolix.Services
{
    /// <summary>
    /// The shared async database connection, taken from the platform's ISqLite on first use.
    /// </summary>
    public static class Db
    {
        private static SQLiteAsyncConnection _connection;

        public static SQLiteAsyncConnection Connection =>
            _connection ?? (_connection = SafeServiceContainer.Resolve<ISqLite>().GetAsyncConnection());

        public static bool ConnectionIsSet()
        {
            return _connection != null;
        }

        public static void SetConnection(SQLiteAsyncConnection connection)
        {
            _connection = connection;
        }
    }
}
