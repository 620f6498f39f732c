/*
 * Checks the "Our school" pages: a content page with text and video, the special support
 * departments, a PDF document, and its cached copy once the server is stopped. It also checks the
 * contact form's name and email checks and what the server receives from it, plus staff lists
 * filtered by the menu item's categories.
 */
using System.Linq;
using Xunit;

namespace tests
{
    public class PagesTests
    {
        [Fact]
        public void ContentPagesDepartmentsAndPdfShowTheServersDocuments()
        {
            using var app = new SchoolApp();
            app.Open("Our school", "At a glance");
            Assert.Contains("== Our school / At a glance ==", app.Screen);
            Assert.Contains("about 1,200 pupils", app.Screen);
            Assert.Contains("web: https://www.youtube.com/embed/", app.Screen);
            app.Open("Our school", "Special support");
            Assert.Contains("Speech therapy", app.Screen);
            Assert.Contains("Psychologist", app.Screen);
            app.Open("Our school", "School calendar");
            // The PDF page count is the check that the document was loaded.
            Assert.Contains("PDF document: 1 pages", app.Screen);
            // The cached copy stands in for the server.
            app.StopServer();
            // No restart happens here: the running app falls back to its stored copy as soon as
            // the server stops.
            app.Open("Our school", "At a glance");
            Assert.Contains("about 1,200 pupils", app.Screen);
        }

        [Fact]
        public void ContactFormRefusesABadNameOrEmailAndSendsAGoodOne()
        {
            using var app = new SchoolApp();
            app.Open("Our school", "Contact us");
            // Fields 1 and 3 reach the server as Name and Message, as the checks at the end show.
            app.Run("type 1 Bob!!");
            app.Run("type 2 bob@school.example");
            app.Run("type 3 Hello & bye");
            // "!!" makes the name fail. The "&" in the message does not stop sending, and it
            // arrives at the server unchanged.
            Assert.Contains("[alert] Warning: Please enter a valid name", app.Tap("button: Send"));
            app.Run("type 1 Bob Khoury");
            // An address with no dot after the @ is refused.
            app.Run("type 2 bob@school");
            Assert.Contains("[alert] Warning: Please enter a valid email", app.Tap("button: Send"));
            app.Run("type 2 bob@school.example");
            app.Tap("button: Send");
            Assert.Contains("[alert] Info:", app.Screen);
            // Single throws unless exactly one message reached the server, so the two refused
            // sends must have posted nothing.
            var message = app.Server.Messages.Single();
            Assert.Equal("Bob Khoury", message["Name"]);
            Assert.Equal("Hello & bye", message["Message"]);
        }

        [Fact]
        public void StaffListsShowTheMenusCategoriesAndComeFromTheCacheWhenTheServerIsDown()
        {
            using var app = new SchoolApp();
            app.Open("Our school", "Teachers");
            Assert.Contains("== Our school / Teachers ==", app.Screen);
            Assert.Contains("Rita Haddad", app.Screen);
            Assert.Contains("Mathematics teacher", app.Screen);
            // Each menu item shows only its own staff categories: teachers here, administration
            // below.
            Assert.DoesNotContain("Nadia Saade", app.Screen);
            app.Open("Our school", "Administration");
            Assert.Contains("Secretary", app.Screen);
            Assert.Contains("secretariat@college.example", app.Screen);
            Assert.DoesNotContain("Rita Haddad", app.Screen);
            app.StopServer();
            // Without a restart, Teachers comes from the cache once the server is stopped.
            Assert.Contains("Rita Haddad", app.Open("Our school", "Teachers"));
        }
    }
}
