/*
 * Stores one calendar as an SQLite row with its ID, summary, cycle, section, type and class
 * section id.
 */
using SQLite;
using System;

namespace torderex.edu.lb
{
    public class googleCalendarLocal
    {
        [PrimaryKey,AutoIncrement]
        public int AutoId { get; set; }
        /// <summary>
        /// String identifier, kept apart from the integer AutoId key.
        /// </summary>
        public string ID { get; set; }

        public string Summary { get; set; }

        public Cycles Cycle { get; set; }

        public Section Section { get; set; }

        public CalendarType Type { get; set; }

        public int ClassSectionId { get; set; }
    }
}
