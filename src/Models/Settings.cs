/*
 * Holds one Settings table row: the connection fields plus the last sort and the date filters,
 * kept as text.
 */
namespace IxdaZo.Models
{
    public class Settings
    {
        public int Id { get; set; }
        public string? Server { get; set; }
        public int CacheTime { get; set; }
        public string? Username { get; set; }
        public string? Password { get; set; }
        public int Port { get; set; }
        public string? LastSort { get; set; }
        /// <summary>
        /// Tests expect date-only text such as 2026-01-05.
        /// </summary>
        public string? FilterFromDate { get; set; }
        public string? FilterToDate { get; set; }
    }
}
