/*
 * Holds one class section as an SQLite row, tagged with a cycle and a section.
 */
using SQLite;

namespace torderex.edu.lb
{
    public class ClassSectionsLocal
    {
        /// <summary>
        /// Local row key assigned by SQLite.
        /// </summary>
        [AutoIncrement, PrimaryKey]
        public int AutoId { get; set; }

        public int SectionId { get; set; }

        public string SectionName { get; set; }

        public Cycles cycle { get; set; }

        public Section section { get; set; }

    }
}
