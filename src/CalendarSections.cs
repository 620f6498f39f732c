/*
 * Gives a school section its list of calendars, each carrying a display name, a type, an
 * identifier and the caller's cycle and section. GetCalenders matches a section name against a
 * fixed table of about fifty names and always finishes with one shared holiday entry.
 * GetCalendersLocal first asks the local database for rows stored under a numeric section id,
 * converts them, and falls back to the fixed table only when that conversion yields nothing. The
 * database and converter are fields set up when an instance is created, so constructing the class
 * already opens the local store even if only the fixed table is used.
 */
using System;
using System.Collections.Generic;

namespace torderex.edu.lb
{
   /// <summary>
   /// Instances carry their own database wrapper and converter, while the connection manager behind
   /// them is one object shared by every instance.
   /// </summary>
   public class CalendarSections
    {
        /// <summary>
        /// Static, so it is created once for the whole type; static initializers run before
        /// instance field initializers, which is why it is already set when db below asks it for a
        /// connection.
        /// </summary>
        public static ConnectionManager c = new ConnectionManager();
        /// <summary>
        /// Built for each new CalendarSections, so getConnection is called at construction time.
        /// Only GetCalendersLocal reads this field; GetCalenders works from the fixed table and
        /// never reaches the database.
        /// </summary>
        public LocalDatabase db = new LocalDatabase(c.getConnection());
        /// <summary>
        /// Only GetCalendersLocal uses this converter. Instance initializers run in textual order,
        /// so db exists before this one is built.
        /// </summary>
        public Converter convo = new Converter();
        /// <summary>
        /// Builds the built-in calendar list for one section. The section name must match exactly
        /// and is case-sensitive: "eb1a" or "EB1A " matches no block. A known section gets its
        /// Schedule and Homework calendars, and then the shared holiday calendar is always appended
        /// last. An unknown, null or empty name gets only the holiday calendar, so the result is
        /// never empty unless an exception is thrown.
        /// </summary>
        public List<googleCalendar> GetCalenders(string sectionName, Cycles cycle,Section section)
        {
            // Created before the try so the return at the end still has a list to hand back if
            // anything inside the try throws part way through.
            List<googleCalendar> myGoogleCalendars = new List<googleCalendar>();
            // The try covers every section block and also the holiday entry, so an exception
            // anywhere here skips the remaining adds, including the holiday calendar.
            try
            {
                // These are separate if statements, not an else-if chain, so every comparison is
                // evaluated on each call. Because all the name literals are different, at most one
                // block can match, and a match adds exactly two entries. The == operator on
                // strings compares ordinally, and a null name fails each test without throwing.
                if (sectionName == "EB1A")
                {
                    // Within a block the two entries are not added in one fixed order: here
                    // Homework comes first, while EB1B just below adds Schedule first. Callers
                    // that need a particular calendar should select by Type rather than by
                    // position; only the holiday entry has a fixed place, at the end.
                    myGoogleCalendars.Add(new googleCalendar("EB1A Homework", CalendarType.Homework, "school.example_2d33313739393538342d363234@resource.calendar.google.com",cycle,section));
                    myGoogleCalendars.Add(new googleCalendar("EB1A", CalendarType.Schedule, "school.example_3833353832362d3831@resource.calendar.google.com", cycle, section));
                }
                // Schedule first, Homework second, the reverse of EB1A above.
                if (sectionName == "EB1B")
                {

                    myGoogleCalendars.Add(new googleCalendar("EB1B", CalendarType.Schedule, "school.example_2d33353036323232332d333736@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB1B Homework", CalendarType.Homework, "school.example_2d32353035393737332d363133@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB1C")
                {

                    myGoogleCalendars.Add(new googleCalendar("EB1C", CalendarType.Schedule, "school.example_3538383938303737393937@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB1C Homework", CalendarType.Homework, "school.example_2d3730383533372d3536@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB1D")
                {
                    // Another Homework-first block; the same mixed order recurs across the EB, S
                    // and PS names.
                    myGoogleCalendars.Add(new googleCalendar("EB1D Homework", CalendarType.Homework, "school.example_3130303639353839363333@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB1D", CalendarType.Schedule, "school.example_3535383335363537313038@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB1E")
                {

                    // Unlike most blocks, these two identifiers end in the group.calendar domain
                    // rather than the resource.calendar one; the method passes them into
                    // googleCalendar exactly like the others.
                    myGoogleCalendars.Add(new googleCalendar("EB1E", CalendarType.Schedule, "school.example_j75vi91h20ha5l6o27atpu5pe0@group.calendar.google.com",cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB1E Homework", CalendarType.Homework, "school.example_dmqbvuoq55fq7ssu9n6ivon5jg@group.calendar.google.com", cycle, section));
 
                }
                // The EB names run from EB1 to EB9 with two to five letters per number; a name
                // such as "EB2D" or "EB10A" has no block and skips straight to the holiday entry.
                if (sectionName == "EB2A")
                {
             
                    myGoogleCalendars.Add(new googleCalendar("EB2A", CalendarType.Schedule, "school.example_2d32313035393434332d333533@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB2A Homework", CalendarType.Homework, "school.example_2d353838323033322d363131@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB2B")
                {

                    myGoogleCalendars.Add(new googleCalendar("EB2B", CalendarType.Schedule, "school.example_2d36303039313438322d333533@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB2B Homework", CalendarType.Homework, "school.example_2d35393837353731302d333038@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB2C")
                {
      
                    myGoogleCalendars.Add(new googleCalendar("EB2C Homework", CalendarType.Homework, "school.example_2d36303832383535372d343234@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB2C", CalendarType.Schedule, "school.example_2d3633303139343333343633@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB3A")
                {

                    myGoogleCalendars.Add(new googleCalendar("EB3A", CalendarType.Schedule, "school.example_35303834363231362d363139@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB3A Homework", CalendarType.Homework, "school.example_3939303732373339333232@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB3B")
                {

                    myGoogleCalendars.Add(new googleCalendar("EB3B Homework", CalendarType.Homework, "school.example_2d323031313438352d363833@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB3B", CalendarType.Schedule, "school.example_2d38353037323030352d353034@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB3C")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB3C", CalendarType.Schedule, "school.example_383831343230392d363535@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB3C Homework", CalendarType.Homework, "school.example_2d3832303531303237343532@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB4A")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB4A Homework", CalendarType.Homework, "school.example_37373839343538382d313630@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB4A", CalendarType.Schedule, "school.example_3235383435323336393833@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB4B")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB4B Homework", CalendarType.Homework, "school.example_3535383639333732393332@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB4B", CalendarType.Schedule, "school.example_2d33353137303938352d373337@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB4C")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB4C", CalendarType.Schedule, "school.example_383338313031342d343837@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB4C Homework", CalendarType.Homework, "school.example_37353838303030343438@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB5A")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB5A", CalendarType.Schedule, "school.example_3832393138362d353831@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB5A Homework", CalendarType.Homework, "school.example_3335363437303231343034@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB5B")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB5B Homework", CalendarType.Homework, "school.example_33343638323239372d353235@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB5B", CalendarType.Schedule, "school.example_2d33353035373836322d323434@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB5C")
                {
      
                    // EB5C is the second section, besides EB1E, whose identifiers use the
                    // group.calendar form.
                    myGoogleCalendars.Add(new googleCalendar("EB5C", CalendarType.Schedule, "school.example_91uspg5hr35g606jv82gm2kdig@group.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB5C Homework", CalendarType.Homework, "school.example_mb4qhr4ekdj52f9ua1pj377l0k@group.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB6A")
                {

                    myGoogleCalendars.Add(new googleCalendar("EB6A", CalendarType.Schedule, "school.example_2d33303136343234322d333838@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB6A Homework", CalendarType.Homework, "school.example_363938302d313731@resource.calendar.google.com", cycle, section));
                }

                if (sectionName == "EB6B")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB6B", CalendarType.Schedule, "school.example_3338313236373934323530@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB6B Homework", CalendarType.Homework, "school.example_39323436383939392d3338@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB7A")
                {

                    myGoogleCalendars.Add(new googleCalendar("EB7A", CalendarType.Schedule, "school.example_3635333539393838@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB7A Homework", CalendarType.Homework, "school.example_2d37383433313833312d343930@resource.calendar.google.com", cycle, section));

                }
                if (sectionName == "EB7B")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB7B", CalendarType.Schedule, "school.example_3734373834363737383132@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB7B Homework", CalendarType.Homework, "school.example_2d37393431383238342d383938@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB8A")
                {

                    myGoogleCalendars.Add(new googleCalendar("EB8A", CalendarType.Schedule, "school.example_2d3836353634333937363930@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB8A Homework", CalendarType.Homework, "school.example_2d32303631373430342d313631@resource.calendar.google.com", cycle, section));
                }

                if (sectionName == "EB8B")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB8B", CalendarType.Schedule, "school.example_36323535303137312d3839@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB8B Homework", CalendarType.Homework, "school.example_2d32313638323638332d333437@resource.calendar.google.com", cycle, section));

                }
                if (sectionName == "EB9A")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB9A", CalendarType.Schedule, "school.example_2d34333732373932342d343433@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB9A Homework", CalendarType.Homework, "school.example_39303831303633373437@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "EB9B")
                {
                    myGoogleCalendars.Add(new googleCalendar("EB9B", CalendarType.Schedule, "school.example_2d32393131323731362d373133@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("EB9B Homework", CalendarType.Homework, "school.example_2d3836303339353039373431@resource.calendar.google.com", cycle, section));
                }
                // Section names in this group use different letter patterns (S1GA, S2SB, S2H, S3SV
                // and so on), so they must be passed exactly as written here for a match.
                if (sectionName == "S1GA")
                {
                    myGoogleCalendars.Add(new googleCalendar("S1GA", CalendarType.Schedule, "school.example_3136333536333239373230@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("S1GA Homework", CalendarType.Homework, "school.example_3633303332393933323339@resource.calendar.google.com", cycle, section));

                }
                if (sectionName == "S1GB")
                {
                    myGoogleCalendars.Add(new googleCalendar("S1GB Homework", CalendarType.Homework, "school.example_37323631343831372d313632@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("S1GB", CalendarType.Schedule, "school.example_373135393936332d353034@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "S1GC")
                {
                    myGoogleCalendars.Add(new googleCalendar("S1GC", CalendarType.Schedule, "school.example_2d3839393432363138363630@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("S1GC Homework", CalendarType.Homework, "school.example_36323236313535322d393537@resource.calendar.google.com", cycle, section));

                }
                if (sectionName == "S2SA")
                {

                    myGoogleCalendars.Add(new googleCalendar("S2SA Homework", CalendarType.Homework, "school.example_2d37363233383437382d363439@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("S2SA", CalendarType.Schedule, "school.example_343735303034372d363031@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "S2SB")
                {
                    myGoogleCalendars.Add(new googleCalendar("S2SB", CalendarType.Schedule, "school.example_39383333353437362d333533@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("S2SB Homework", CalendarType.Homework, "school.example_2d3236363731333032333431@resource.calendar.google.com", cycle, section));

                }
                // S2H is one of the few names of only three characters; "S2HA" or "S2" would not
                // match it.
                if (sectionName == "S2H")
                {
                    myGoogleCalendars.Add(new googleCalendar("S2H", CalendarType.Schedule, "school.example_3338333838303937393634@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("S2H Homework", CalendarType.Homework, "school.example_373032353731343331@resource.calendar.google.com", cycle, section));

                }
                if (sectionName == "S3SG")
                {
                    myGoogleCalendars.Add(new googleCalendar("S3SG", CalendarType.Schedule, "school.example_3639323338373533393735@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("S3SG Homework", CalendarType.Homework, "school.example_3333343434373532363136@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "S3SV")
                {
                    myGoogleCalendars.Add(new googleCalendar("S3SV", CalendarType.Schedule, "school.example_2d3235343833323537373037@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("S3SV Homework", CalendarType.Homework, "school.example_2d3233343134383930353939@resource.calendar.google.com", cycle, section));

                }
                if (sectionName == "S3SE")
                {
                    myGoogleCalendars.Add(new googleCalendar("S3SE", CalendarType.Schedule, "school.example_2d323632313335322d353037@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("S3SE Homework", CalendarType.Homework, "school.example_3333343434373532363136@resource.calendar.google.com", cycle, section));

                }
                if (sectionName == "S3LH")
                {
                    myGoogleCalendars.Add(new googleCalendar("S3LH", CalendarType.Schedule, "school.example_3338333838303937393634@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("S3LH Homework", CalendarType.Homework, "school.example_3333343434373532363136@resource.calendar.google.com", cycle, section));
                }
                // The PS names cover PS1, PS2 and PS3, each with letters A to E, which gives
                // fifteen blocks.
                if (sectionName == "PS1A")
                {

                    myGoogleCalendars.Add(new googleCalendar("PS1A", CalendarType.Schedule, "school.example_373434323431392d393132@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS1A Homework", CalendarType.Homework, "school.example_2d32333337383130342d393332@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "PS1B")
                {
                    myGoogleCalendars.Add(new googleCalendar("PS1B Homework", CalendarType.Homework, "school.example_2d32343336303632393333@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS1B", CalendarType.Schedule, "school.example_2d35343039303737382d353933@resource.calendar.google.com", cycle, section));

                }
                if (sectionName == "PS1C")
                {
                    myGoogleCalendars.Add(new googleCalendar("PS1C Homework", CalendarType.Homework, "school.example_2d3235333234363436373530@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS1C", CalendarType.Schedule, "school.example_2d38353838373333303333@resource.calendar.google.com", cycle, section));

                }
                if (sectionName == "PS1D")
                {
       
                    myGoogleCalendars.Add(new googleCalendar("PS1D Homework", CalendarType.Homework, "school.example_2d32363338393532372d343131@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS1D", CalendarType.Schedule, "school.example_2d3137363532373539383332@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "PS1E")
                {

                    myGoogleCalendars.Add(new googleCalendar("PS1E Homework", CalendarType.Homework, "school.example_2d3237333531313938393535@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS1E", CalendarType.Schedule, "school.example_35303631383039382d313336@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "PS2A")
                {
                    myGoogleCalendars.Add(new googleCalendar("PS2A Homework", CalendarType.Homework, "school.example_33343532353739323539@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS2A", CalendarType.Schedule, "school.example_2d38353636383632362d353832@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "PS2B")
                {
               
                    myGoogleCalendars.Add(new googleCalendar("PS2B", CalendarType.Schedule, "school.example_2d31373433313936372d3933@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS2B Homework", CalendarType.Homework, "school.example_33333537393039342d3133@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "PS2C")
                {

                   
                    // Worked example: for "PS2C" every earlier test fails, this block adds "PS2C"
                    // (Schedule) and then "PS2C Homework", and the holiday line below adds a third
                    // entry, so the result is those three in that order.
                    myGoogleCalendars.Add(new googleCalendar("PS2C", CalendarType.Schedule, "school.example_33373835363736322d343930@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS2C Homework", CalendarType.Homework, "school.example_2d3637353838323736373839@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "PS2D")
                {

                    myGoogleCalendars.Add(new googleCalendar("PS2D", CalendarType.Schedule, "school.example_31393031383030362d323534@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS2D Homework", CalendarType.Homework, "school.example_2d3638353438313238363638@resource.calendar.google.com", cycle, section));
                }

                if (sectionName == "PS2E")
                {
                    myGoogleCalendars.Add(new googleCalendar("PS2E", CalendarType.Schedule, "school.example_2d3432343737393838353333@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS2E Homework", CalendarType.Homework, "school.example_2d3639353137383830363037@resource.calendar.google.com", cycle, section));


                }
                // PS3E after this is the last name in the table; "PS4A" or "ps3a" matches nothing
                // and yields only the holiday entry.
                if (sectionName == "PS3A")
                {
                    myGoogleCalendars.Add(new googleCalendar("PS3A", CalendarType.Schedule, "school.example_35313038373733302d3235@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS3A Homework", CalendarType.Homework, "school.example_39323333363838313630@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "PS3B")
                {
         
                    myGoogleCalendars.Add(new googleCalendar("PS3B Homework", CalendarType.Homework, "school.example_39313336373139353739@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS3B", CalendarType.Schedule, "school.example_3139323137313937333036@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "PS3C")
                {
     
                    myGoogleCalendars.Add(new googleCalendar("PS3C", CalendarType.Schedule, "school.example_2d34323235323437372d323138@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS3C Homework", CalendarType.Homework, "school.example_39303331313233373339@resource.calendar.google.com", cycle, section));
                }
                if (sectionName == "PS3D")
                {

                    myGoogleCalendars.Add(new googleCalendar("PS3D Homework", CalendarType.Homework, "school.example_38393334363538312d353638@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS3D", CalendarType.Schedule, "school.example_2d3734303832363830333033@resource.calendar.google.com", cycle, section));
             
                }
                if (sectionName == "PS3E")
                {
                    myGoogleCalendars.Add(new googleCalendar("PS3E", CalendarType.Schedule, "school.example_2d3538383133322d373839@resource.calendar.google.com", cycle, section));
                    myGoogleCalendars.Add(new googleCalendar("PS3E Homework", CalendarType.Homework, "school.example_2d31313732383330343930@resource.calendar.google.com", cycle, section));

                }

                // Placed outside every if, so it runs for each call that gets this far: a matched
                // name gives three entries and any other name gives one. The shared holiday
                // calendar still receives the caller's cycle and section, just like the
                // section-specific entries.
                myGoogleCalendars.Add(new googleCalendar("School Holidays", CalendarType.Holiday, "school.example_2d3334343238353432363433@resource.calendar.google.com", cycle, section));
            }

            catch (Exception ex)
            {
               // Any exception thrown inside the try lands here, and execution then continues to
               // the return with whatever entries were added before the failure.
               ex.Message.ToString();
            }

            // The same list instance that was filled above; nothing copies or filters it on the
            // way out.
            return myGoogleCalendars;
        }

        /// <summary>
        /// Prefers the calendars stored locally for sectionid and uses the fixed table in
        /// GetCalenders only when none come back. sectionid drives the database lookup, while
        /// sectionName matters only in the fallback. The local path adds nothing of its own, so a
        /// holiday calendar appears there only if the stored rows contain one.
        /// </summary>
        public List<googleCalendar> GetCalendersLocal(int sectionid, string sectionName, Cycles cycle, Section section)
        {

            // Starts as a new empty list that gets filled from the converted array; in the
            // fallback branch it is replaced outright by the list GetCalenders returns.
            List <googleCalendar> myGoogleCalendars = new List<googleCalendar>();
            // The lookup is keyed only by the numeric id; the name passed alongside it plays no
            // part here.
            List <googleCalendarLocal> localCals = db.GetGoogleCalendars(sectionid);
            // The local rows are turned into googleCalendar objects here. The cycle and section arguments
            // are only passed on in the fallback branch below.
            googleCalendar[] gCals = convo.ConvertTogoogleCalendar(localCals);
            // An empty conversion result is the only thing that triggers the fallback. Any stored
            // rows, however few, replace the fixed table entirely: one stored Schedule row gives a
            // one-entry list, with no Homework or holiday entry added.
            if (gCals.Length > 0)
            {
                // Copies the converted entries one by one in array order, so the returned list
                // keeps the order the converter produced.
                foreach(googleCalendar gc in gCals)
                {
                    myGoogleCalendars.Add(gc);
                }
            }
            else
                myGoogleCalendars = GetCalenders(sectionName, cycle, section);

            // Returns either the converted local entries or the fixed-table list, never a mix of
            // the two.
            return myGoogleCalendars;
        }
    }
}
