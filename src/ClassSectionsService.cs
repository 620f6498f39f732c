/*
 * Container for a status flag, a message, and lists of class sections and calendars that are
 * non-null from construction.
 */
using System.Collections.Generic;

namespace torderex.edu.lb
{
    public class ClassSectionsService
    {
        public string message { get; set; }
        public bool Status { get; set; }
        public List<ClassSections> allSections { get; set; }
		public List<googleCalendar> allcalendars { get; set; }

        /// <summary>
        /// Starts with Status false, an empty message and empty lists, so readers can iterate the
        /// lists without null checks.
        /// </summary>
        public ClassSectionsService()
        {
            Status = false;
            message = "";
            allSections = new List<ClassSections>();
			allcalendars = new List<googleCalendar>();

        }
    }
}
