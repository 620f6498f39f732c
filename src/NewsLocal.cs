/*
 * Defines the row shape of a sqlite-net table of news entries, one column per public property.
 * Dates, image lists and video lists are each held as one text value.
 */
namespace torderex.edu.lb
{
    public class NewsLocal
    {
        /// <summary>
        /// SQLite assigns this key on insert. NewsId is a separate string with no unique
        /// constraint, so one NewsId may repeat across rows.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int AutoId { get; set; }
        public string NewsId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Longdescription { get; set; }
        public string Newsdate { get; set; }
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
