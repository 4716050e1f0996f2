using Fenrolix.Interfaces;
using SQLite;
using System;
using System.IO;

namespace Fenrolix.Droid.Helpers
{
    /// <summary>
    /// Both connection kinds open the same fenrolix.db3 file in the app's personal folder; each
    /// call creates a new connection owned by the caller.
    /// </summary>
    public class SqLite : ISqLite
    {
        public SQLiteConnection GetConnection()
        {
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string path = Path.Combine(documentsPath, "fenrolix.db3");
            return new SQLiteConnection(path, false);
        }

        public SQLiteAsyncConnection GetAsyncConnection()
        {
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string path = Path.Combine(documentsPath, "fenrolix.db3");
            return new SQLiteAsyncConnection(path, false);
        }
    }
}
