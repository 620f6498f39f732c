/*
 * Holds one calendar's display summary, its type, its identifier and the cycle and section it
 * belongs to, set either through the five-argument constructor or property by property.
 */
using System;

namespace torderex.edu.lb
{
  public  class googleCalendar
    {

        public string ID { get; set; }
        public string Summary { get; set; }
        public Cycles Cycle { get; set; }
        public Section Section { get; set; }
        public CalendarType Type { get; set; }

        /// <summary>
        /// Neither constructor sets this, so it stays 0 unless assigned directly.
        /// </summary>
        public int ClassSectionId { get; set; }
        public googleCalendar() { }
           
        public googleCalendar(string summary, CalendarType type, string id, Cycles cycle, Section section)
        {
            ID = id;
            Summary = summary;
            Cycle = cycle;
            Section = section;
            Type = type;
        }
    }
}
