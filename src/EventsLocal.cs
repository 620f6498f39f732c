/*
 * Defines the row shape of a sqlite-net table of event entries, one column per public property.
 * Dates, image lists and video lists are each held as a single text value.
 */
namespace torderex.edu.lb
{
    public class EventsLocal
    {
        /// <summary>
        /// SQLite assigns this key on insert. EventId is a separate string with no unique
        /// constraint, so one EventId may appear on several rows.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int AutoId { get; set; }
        public string EventId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Longdescription { get; set; }
        public string Eventdate { get; set; }
        public int Categoryid { get; set; }

        public int Language { get; set; }

        public string Path { get; set; }

        public string imageslist { get; set; }

        public string YoutubeVideolist { get; set; }

        public string Category { get; set; }

        public string Categoryfr { get; set; }

        public string Categoryar { get; set; }

        public string HomeImage { get; set; }

    }
}
