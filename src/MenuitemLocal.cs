/*
 * Stores one menu item as an SQLite row, with a CategoryIdlocal value, page and target fields,
 * parameter strings, a cycle and a language id.
 */
using SQLite;

namespace torderex.edu.lb
{
    public class MenuitemLocal
    {
        /// <summary>
        /// Local row key assigned by SQLite, kept apart from ItemId.
        /// </summary>
        [AutoIncrement, PrimaryKey]
        public int AutoId { get; set; }

        public int ItemId { get; set; }

        public string ItemTitle { get; set; }

        public int CategoryIdlocal { get; set; }


        public string IconSource { get; set; }

        public string TargetType { get; set; }

        public int PageType { get; set; }

        public Cycles cycle { get; set; }

        public int PageId { get; set; }

        public int SubCategoryId { get; set; }


        public string param { get; set; }
        public string Allparam { get; set; }

        public int LangId { get; set; }
    }
}
