/*
 * Exercises the settings repository against the shared SQLite file. The tests check the defaults
 * for missing or non-positive values, that updates keep a single row, and that saving UI
 * preferences leaves the connection fields alone.
 */
using System;
using Dapper;
using IxdaZo.Database;
using Microsoft.Data.Sqlite;
using Xunit;

namespace IxdaZo.Tests
{
    public class SettingsRepositoryTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this empties the table before every test,
        /// and without it rows from earlier tests would leak into later ones.
        /// </summary>
        public SettingsRepositoryTests()
        {
            DatabaseHelper.InitializeDatabase();
            using (var conn = new SqliteConnection(DatabaseHelper.ConnectionString))
                conn.Execute("DELETE FROM Settings");
        }

        private static string Read()
        {
            var s = SettingsRepository.GetSettings();
            // Null strings interpolate as empty, so trailing bars mean no sort or filter dates are
            // stored.
            return $"{s.Server}|{s.CacheTime}|{s.Username}|{s.Password}|{s.Port}|{s.LastSort}|{s.FilterFromDate}|{s.FilterToDate}";
        }

        [Fact]
        public void GetSettings_NoRow_ReturnsDefaults()
        {
            Assert.Equal("localhost|180|Username|Password|7080|||", Read());
        }

        [Fact]
        public void UpdateSettings_SecondCall_UpdatesTheOneRow()
        {
            SettingsRepository.UpdateSettings("a", 10, "u1", "p1", 1);
            SettingsRepository.UpdateSettings("srv", 60, "alice", "s3cret", 9000);
            Assert.Equal("srv|60|alice|s3cret|9000|||", Read());
            using (var conn = new SqliteConnection(DatabaseHelper.ConnectionString))
                Assert.Equal(1L, conn.ExecuteScalar<long>("SELECT COUNT(*) FROM Settings"));
        }

        [Fact]
        public void GetSettings_CacheTimeAndPortBelowOne_ReadBackAsDefaults()
        {
            // A cache time of 0 and a port of -1 are expected to come back as 180 and 7080.
            SettingsRepository.UpdateSettings("srv", 0, "alice", "s3cret", -1);
            Assert.Equal("srv|180|alice|s3cret|7080|||", Read());
        }

        [Fact]
        public void UpdateUiPreferences_EmptyTable_ConnectionFieldsReadAsDefaults()
        {
            SettingsRepository.UpdateUiPreferences("Name", new DateTime(2026, 1, 5), null);
            Assert.Equal("localhost|180|Username|Password|7080|Name|2026-01-05|", Read());
        }

        [Fact]
        public void UpdateUiPreferences_StoredRow_KeepsConnectionFields()
        {
            SettingsRepository.UpdateSettings("srv", 60, "alice", "s3cret", 9000);
            // The 13:45 time part is expected to be dropped, leaving 2026-01-05.
            SettingsRepository.UpdateUiPreferences("Date", new DateTime(2026, 1, 5, 13, 45, 0), new DateTime(2026, 2, 1));
            Assert.Equal("srv|60|alice|s3cret|9000|Date|2026-01-05|2026-02-01", Read());
        }
    }
}
