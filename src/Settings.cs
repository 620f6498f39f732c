/*
 * Maps one sqlite-net row of device settings. AutoId is filled by SQLite on insert, and both
 * string ids carry an 80-character MaxLength.
 */
using System;

namespace torderex.edu.lb
{
    public class Settings
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int AutoId { get; set; }
        [SQLite.MaxLength(80)]
        public string DeviceId { get; set; } 
        [SQLite.MaxLength(80)]
        public string PlayerId { get; set; } 
        public int LanguageId { get; set; } 
        public int CodeRequest { get; set; }

        public DateTime DateCreated { get; set; } 
    }
}
