/*
 * Reads and writes one row of the SQLite Settings table through Dapper, opening a new connection
 * from DatabaseHelper.ConnectionString on each call. GetSettings fills in fallbacks for absent or
 * non-positive values. UpdateSettings and UpdateUiPreferences each read the first row and either
 * insert a row or update that row by Id, so connection fields and UI preferences share the same
 * row.
 */
using System;
using System.Data;
using Dapper;
using Microsoft.Data.Sqlite;
using IxdaZo.Models;

namespace IxdaZo.Database
{
    public static class SettingsRepository
    {
        public static Settings GetSettings()
        {
            using (IDbConnection conn = new SqliteConnection(DatabaseHelper.ConnectionString))
            {
                // The [Cache Time] column name contains a space, so it is aliased to CacheTime for
                // Dapper to map onto the property; LIMIT 1 without ORDER BY takes whichever row
                // SQLite returns first.
                var settings = conn.QueryFirstOrDefault<Settings>(
                    "SELECT Server, [Cache Time] as CacheTime, Username, Password, Port, LastSort, FilterFromDate, FilterToDate FROM Settings LIMIT 1");

                // When the table is empty, a default object is returned without being saved, and
                // its LastSort and filter dates stay unset.
                if (settings == null)
                    return new Settings { Server = "localhost", CacheTime = 180, Username = "Username", Password = "Password", Port = 7080 };

                settings.Server ??= "localhost";
                // A stored CacheTime of 0 or -5 becomes 180, and Port is treated the same way with
                // 7080.
                if (settings.CacheTime < 1) settings.CacheTime = 180;
                settings.Username ??= "Username";
                settings.Password ??= "Password";
                if (settings.Port < 1) settings.Port = 7080;
                return settings;
            }
        }

        public static void UpdateSettings(string server, int cacheTime, string username, string password, int port)
        {
            using (IDbConnection conn = new SqliteConnection(DatabaseHelper.ConnectionString))
            {
                conn.Open();
                // SELECT * loads Id so that the update below can target exactly this row.
                var existingSettings = conn.QueryFirstOrDefault<Settings>("SELECT * FROM Settings LIMIT 1");
                if (existingSettings == null)
                {
                    string insertQuery = "INSERT INTO Settings (Server, [Cache Time], Username, Password, Port) " +
                                         "VALUES (@Server, @CacheTime, @Username, @Password, @Port)";
                    // The new row gets only the connection columns; LastSort and the filter dates
                    // are left out.
                    conn.Execute(insertQuery, new { Server = server, CacheTime = cacheTime, Username = username, Password = password, Port = port });
                }
                else
                {
                    string updateQuery = "UPDATE Settings SET Server = @Server, [Cache Time] = @CacheTime, Username = @Username, Password = @Password, Port = @Port WHERE Id = @Id";
                    conn.Execute(updateQuery, new { Server = server, CacheTime = cacheTime, Username = username, Password = password, Port = port, Id = existingSettings.Id });
                }
            }
        }

        /// <summary>
        /// Persist UI preferences to the single Settings row (creates if missing).
        /// Dates are stored as ISO "YYYY-MM-DD" strings.
        /// </summary>
        public static void UpdateUiPreferences(string? lastSort, DateTime? fromDate, DateTime? toDate)
        {
            using (IDbConnection conn = new SqliteConnection(DatabaseHelper.ConnectionString))
            {
                conn.Open();
                var existing = conn.QueryFirstOrDefault<Settings>("SELECT * FROM Settings LIMIT 1");
                // A null date gives a null string, so on update any stored filter date is cleared.
                string? fromIso = fromDate?.ToString("yyyy-MM-dd");
                string? toIso = toDate?.ToString("yyyy-MM-dd");

                if (existing == null)
                {
                    string insert = @"
                    INSERT INTO Settings (LastSort, FilterFromDate, FilterToDate)
                    VALUES (@LastSort, @FromIso, @ToIso)";
                    // Only the UI columns are written here, and GetSettings later supplies
                    // fallbacks for the connection fields it reads as null or below 1.
                    conn.Execute(insert, new { LastSort = lastSort, FromIso = fromIso, ToIso = toIso });
                }
                else
                {
                    string update = @"
                    UPDATE Settings
                    SET LastSort = @LastSort,
                        FilterFromDate = @FromIso,
                        FilterToDate = @ToIso
                    WHERE Id = @Id";
                    conn.Execute(update, new { LastSort = lastSort, FromIso = fromIso, ToIso = toIso, Id = existing.Id });
                }
            }
        }
    }
}
