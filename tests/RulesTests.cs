/*
 * Calls the app's code directly instead of going through the screen. It covers the form
 * validators, the rewrite of a schedule's recurrence rule, the parsers for menu parameters, and
 * the version comparison behind the update prompt. It also covers Core's error reporting, first
 * against a bare TCP listener that answers every request with an empty JSON object, then against
 * the port once the listener has stopped.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Phone;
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
            // An empty name is refused, as is a name holding & or =, and 31 characters is over the
            // limit of 30 passed in.
            Assert.True(Validator.IsGoodName("Rita Haddad", 30));
            Assert.False(Validator.IsGoodName("", 30));
            Assert.False(Validator.IsGoodName("Rita&Id=3", 30));
            Assert.False(Validator.IsGoodName(new string('a', 31), 30));
            // An email needs a dotted domain and no spaces.
            Assert.True(Validator.IsEmailValid("rita@school.example"));
            Assert.False(Validator.IsEmailValid("rita@school"));
            Assert.False(Validator.IsEmailValid("rita school.example"));
            Assert.True(Validator.IsValidPhone("+9613100201"));
            Assert.False(Validator.IsValidPhone("31-00"));
            // IsValidPhoneInt accepts the number with its + country prefix but refuses the bare
            // local digits.
            Assert.True(Validator.IsValidPhoneInt("+9613100201"));
            Assert.False(Validator.IsValidPhoneInt("3100201"));
        }

        [Fact]
        public void ScheduleRuleDropsItsUntilAndCountsTheWeeks()
        {
            var start = new DateTime(2026, 9, 7, 8, 0, 0);
            // The rule starts Monday 2026-09-07, so weekly until 2026-10-05 gives Sep 7, 14, 21
            // and 28 and Oct 5, which is COUNT=5. The RRULE: prefix and UNTIL are dropped,
            // INTERVAL=1 and COUNT are appended, and the string ends with a semicolon.
            Assert.Equal("FREQ=WEEKLY;BYDAY=MO;INTERVAL=1;COUNT=5;", ScheduleHelp.HelpRecurense(start, "RRULE:FREQ=WEEKLY;UNTIL=20261005;BYDAY=MO"));
            // An UNTIL with a time still counts five weeks, and WKST keeps its place after FREQ.
            Assert.Equal("FREQ=WEEKLY;WKST=SU;BYDAY=MO;INTERVAL=1;COUNT=5;", ScheduleHelp.HelpRecurense(start, "RRULE:FREQ=WEEKLY;WKST=SU;BYDAY=MO;UNTIL=20261005T060000Z"));
            Assert.Equal("", ScheduleHelp.HelpRecurense(start, ""));
            // An empty rule and a null rule both give an empty string.
            Assert.Equal("", ScheduleHelp.HelpRecurense(start, null));
        }

        [Fact]
        public void MenuParamsGiveTheStaffCategoriesPagesAndCycle()
        {
            // The key is read as "SaffCat", and the non-number "x" is skipped, leaving 1 and 3.
            Assert.Equal(new[] { 1, 3 }, Utils.GetStafCat("SaffCat=1,x,3", 1));
            // GetPageIds reads PageIds and GetPageIdsfr reads PageIdsfr, even with both keys in
            // one string.
            Assert.Equal(new[] { 7, 8 }, Utils.GetPageIds("PageIdsfr=9,10;PageIds=7,8", 1));
            Assert.Equal(new[] { 9, 10 }, Utils.GetPageIdsfr("PageIdsfr=9,10;PageIds=7,8", 2));
            Assert.Equal(Cycles.CycleComplémentaire, Utils.GetCycles("Cycle=2", 1));
            // A Cycle that does not parse gives CycleMaternelle, just as an unparsable
            // subcategoryid below gives 0 and a missing param gives "".
            Assert.Equal(Cycles.CycleMaternelle, Utils.GetCycles("Cycle=x", 1));
            Assert.Equal(2, Utils.GetSubCategoryId("subcategoryid=2", 1));
            Assert.Equal(0, Utils.GetSubCategoryId("subcategoryid=x", 1));
            Assert.Equal("news", Utils.Getparam("Cycle=1;param=news", 1));
            Assert.Equal("", Utils.Getparam("Cycle=1", 1));
            Assert.Equal(Section.C, ClassSections.getSection("C"));
            Assert.Equal(Cycles.CycleSecondaire, ClassSections.getCycle("3"));
        }

        [Fact]
        public void OnlyANewerVersionForThisPlatformBringsTheUpdatePrompt()
        {
            Xamarin.Forms.Device.PlatformServices = new PhonePlatformServices();
            var home = new HomepageService();
            // A fresh HomepageService compares true. Changing versionIOS leaves it true, so only
            // versionDroid counts here: "1.0.1" makes it false, while "0.9" and "" make it true
            // again.
            Assert.True(Constants.compareVersion(home));
            home.versionIOS = "2.0";
            Assert.True(Constants.compareVersion(home));
            home.versionDroid = "1.0.1";
            Assert.False(Constants.compareVersion(home));
            home.versionDroid = "0.9";
            Assert.True(Constants.compareVersion(home));
            home.versionDroid = "";
            Assert.True(Constants.compareVersion(home));
        }

        [Fact]
        public async Task CoreReportsAnAnswerWithoutItsRootAndAFailedRequestForEveryKind()
        {
            // Port 0 lets the OS choose a free loopback port, and BaseAddress points Core at it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Constants.BaseAddress = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    using var client = await listener.AcceptTcpClientAsync();
                    var stream = client.GetStream();
                    var request = new StreamReader(stream);
                    // Header lines are read up to the blank line that ends them, or until the
                    // stream ends and ReadLineAsync returns null, before the reply is sent.
                    while (!string.IsNullOrEmpty(await request.ReadLineAsync())) { }
                    // Content-Length 2 matches "{}", and "Connection: close" plus the using on the
                    // client end each connection after one reply. Every Core call therefore gets
                    // an object without the root it expects.
                    var reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\n{}");
                    await stream.WriteAsync(reply, 0, reply.Length);
                }
            });
            Assert.Equal("no news found:", (await Core.GetNews(1, 0, 0, "1")).Error);
            Assert.Equal("no events found:", (await Core.GetEvents(1, 0, 0, "1")).Error);
            Assert.Equal("no activities found:", (await Core.GetActivities(1, 0, 0, "1")).Error);
            Assert.Equal("no classphotos found:", (await Core.GetClassPhotos(1, 0, 0, "1")).Error);
            Assert.Equal("no clubs found:", (await Core.GetClubs(1, 0, 0, "1")).Error);
            Assert.Equal("no staff data found:", (await Core.GetStaff())[0].Error);
            Assert.Equal("no page data found:", (await Core.GetPage(1))[0].Error);
            Assert.Equal("no notifications found:", (await Core.GetNotifications())[0].Error);
            // Member and staff notifications report the same error as the general notifications.
            Assert.Equal("no notifications found:", (await Core.GetMemberNotifications("1", "Family"))[0].Error);
            Assert.Equal("no notifications found:", (await Core.GetStaffNotifications("503", "Staff"))[0].Error);
            Assert.Equal("no menu data found:", (await Core.GetMenu(1)).error);
            // Once the listener stops, requests fail at the connection. Status turns false and
            // Error no longer holds the empty-answer text. List results carry this on their first
            // element, and GetMenu uses lowercase status and error.
            listener.Stop();
            var news = await Core.GetNews(1, 0, 0, "1");
            Assert.False(news.Status);
            Assert.NotEqual("no news found:", news.Error);
            Assert.False((await Core.GetStaff())[0].Status);
            Assert.False((await Core.GetNotifications())[0].Status);
            Assert.False((await Core.GetMenu(1)).status);
        }
    }
}
