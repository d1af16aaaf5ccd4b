/*
 * Creates the SQLite Settings table if it is absent, and the tests reuse the public connection
 * string to open their own connections.
 */
using System.Data;
using Dapper;
using Microsoft.Data.Sqlite;

namespace IxdaZo.Database
{
    public static class DatabaseHelper
    {
        /// <summary>
        /// Because the path is relative, the file is opened, or created, in the working directory.
        /// </summary>
        public const string ConnectionString = "Data Source=IxdaZo.db";

        public static void InitializeDatabase()
        {
            using (IDbConnection conn = new SqliteConnection(ConnectionString))
            {
                // IF NOT EXISTS makes repeated calls harmless, and each test constructor calls
                // this.
                conn.Execute(@"
                    CREATE TABLE IF NOT EXISTS Settings (
                        Id INTEGER PRIMARY KEY AUTOINCREMENT,
                        Server TEXT,
                        [Cache Time] INTEGER,
                        Username TEXT,
                        Password TEXT,
                        Port INTEGER,
                        LastSort TEXT,
                        FilterFromDate TEXT,
                        FilterToDate TEXT)");
            }
        }
    }
}
