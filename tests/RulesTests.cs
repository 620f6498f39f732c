using System;
using torderex.edu.lb;
using torderex.edu.lb.extra;
using Xunit;

namespace tests
{
    /// <summary>
    /// The rules the jobs rest on, through the app's own code.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void FormChecksRefuseWhatTheServerCannotTake()
        {
            Assert.True(Validator.IsGoodName("Rita Haddad", 30));
            Assert.False(Validator.IsGoodName("", 30));
            Assert.False(Validator.IsGoodName("Rita&Id=3", 30));
            Assert.False(Validator.IsGoodName(new string('a', 31), 30));
            Assert.True(Validator.IsEmailValid("rita@school.example"));
            Assert.False(Validator.IsEmailValid("rita@school"));
            Assert.False(Validator.IsEmailValid("rita school.example"));
            Assert.True(Validator.IsValidPhone("+9613100201"));
            Assert.False(Validator.IsValidPhone("31-00"));
            Assert.True(Validator.IsValidPhoneInt("+9613100201"));
            Assert.False(Validator.IsValidPhoneInt("3100201"));
        }

        [Fact]
        public void ScheduleRuleDropsItsUntilAndCountsTheWeeks()
        {
            var start = new DateTime(2026, 9, 7, 8, 0, 0);
            Assert.Equal("FREQ=WEEKLY;BYDAY=MO;INTERVAL=1;COUNT=5;", ScheduleHelp.HelpRecurense(start, "RRULE:FREQ=WEEKLY;UNTIL=20261005;BYDAY=MO"));
            Assert.Equal("", ScheduleHelp.HelpRecurense(start, ""));
            Assert.Equal("", ScheduleHelp.HelpRecurense(start, null));
        }

        [Fact]
        public void MenuParamsGiveTheStaffCategoriesPagesAndCycle()
        {
            Assert.Equal(new[] { 1, 3 }, Utils.GetStafCat("SaffCat=1,x,3", 1));
            Assert.Equal(new[] { 7, 8 }, Utils.GetPageIds("PageIdsfr=9,10;PageIds=7,8", 1));
            Assert.Equal(new[] { 9, 10 }, Utils.GetPageIdsfr("PageIdsfr=9,10;PageIds=7,8", 2));
            Assert.Equal(Cycles.CycleComplémentaire, Utils.GetCycles("Cycle=2", 1));
            Assert.Equal(Section.C, ClassSections.getSection("C"));
            Assert.Equal(Cycles.CycleSecondaire, ClassSections.getCycle("3"));
        }
    }
}
