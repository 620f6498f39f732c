using System;

namespace torderex.edu.lb
{
    /// <summary>
    /// A class section of a cycle, as the agenda reply and the local cache give it.
    /// </summary>
    public class ClassSections : ClassSectionsLocal
    {
        public ClassSections(int SectionId, string SectionName, Cycles cycle, Section section)
        {
            this.SectionId = SectionId;
            this.SectionName = SectionName;
            this.cycle = cycle;
            this.section = section;
        }

        /// <summary>
        /// The cycle id counts the cycles in their menu order from 0, as Utils.GetCycles does.
        /// </summary>
        public static Cycles getCycle(string cycleid)
        {
            return (Cycles)int.Parse(cycleid);
        }

        /// <summary>
        /// The section code is the section's letter, A to F.
        /// </summary>
        public static Section getSection(string sectioncode)
        {
            return (Section)Enum.Parse(typeof(Section), sectioncode.Trim(), true);
        }
    }
}
