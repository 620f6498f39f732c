/*
 * Holds one category as an SQLite table row, per language.
 */
using SQLite;

namespace torderex.edu.lb
{
    public class CategoryLocal
    {
        /// <summary>
        /// Local row key assigned by SQLite, kept apart from CategoryId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int AutoId { get; set; }

        public int CategoryId { get; set; }

        public string CategoryTitle { get; set; }

        public string IconSource { get; set; }

        public int LangId { get; set; }
    }
}
