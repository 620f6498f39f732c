/*
 * Maps one cached content page to a SQLite table through sqlite-net attributes. ShowPage.LoadPage
 * deletes a page's old row by its AutoId before it saves the newly fetched copy.
 */
using System;
using SQLite;

namespace torderex.edu.lb
{
    /// <summary>
    /// Local SQLite row for a content page.
    /// </summary>
    public class PagesLocal
    {
        /// <summary>
        /// SQLite assigns this key on insert, which keeps it separate from the server's Pageid.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int AutoId { get; set; }

        public int Pageid { get; set; }
        public string Pagetitle { get; set; }
        public string Pagedescription { get; set; }
        public string Pagelongdescription { get; set; }
        public string Youtubevideo { get; set; }
        public string Image { get; set; }
        public string Imagelink { get; set; }
        public string Pagecode { get; set; }
        public int Languageid { get; set; }
        public DateTime Datecreated { get; set; }
    }
}
