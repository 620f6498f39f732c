/*
 * Drives the app through SchoolApp to check the primary-cycle agenda: which classes it lists, a
 * class's homework calendar, one day's homework, and the weekly schedule moving back and forth by
 * weeks.
 */
using System;
using Xunit;

namespace tests
{
    public class AgendaTests
    {
        [Fact]
        public void SectionCalendarListsADaysHomeworkAndTheScheduleMovesByWeeks()
        {
            using var app = new SchoolApp();
            app.Open("School life", "Agenda: primary cycle");
            Assert.Contains("EB1B", app.Screen);
            Assert.DoesNotContain("S1GA", app.Screen);
            app.Tap("EB1A");
            Assert.Contains("== EB1A Homework ==", app.Screen);
            Assert.Contains("(holiday)", app.Screen);
            // The date is typed in ISO form, yyyy-MM-dd, but read back below in the culture's
            // short "d" form, so the check follows the culture the tests run under.
            app.Run("tap 1 " + DateTime.Today.ToString("yyyy-MM-dd"));
            Assert.Contains("Date: " + DateTime.Today.ToString("d"), app.Screen);
            Assert.Contains("Science | Bring a leaf from the garden", app.Screen);
            Assert.Contains("calendar", app.Tap("Back to calendar"));
            // This finds the Monday of the current week. DayOfWeek counts Sunday as 0, so (d+6)%7
            // gives the days since Monday: Wednesday (3) gives 2, and Sunday (0) gives 6, so a
            // Sunday falls in the week that began six days earlier.
            var monday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
            app.Tap("Show Schedule");
            Assert.Contains("Week of " + monday.ToString("yyyy-MM-dd"), app.Screen);
            Assert.Contains(monday.ToString("yyyy-MM-dd") + " 08:00-08:50 Mathematics", app.Screen);
            // Next and Previous shift the header by exactly seven days, to the following Monday
            // and back.
            Assert.Contains("Week of " + monday.AddDays(7).ToString("yyyy-MM-dd"), app.Tap("Next"));
            Assert.Contains("Week of " + monday.ToString("yyyy-MM-dd"), app.Tap("Previous"));
            Assert.Contains("== EB1A Homework ==", app.Tap("Show Calendar"));
        }
    }
}
