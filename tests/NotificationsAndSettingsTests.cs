/*
 * Checks the notifications list and one item's details, and the error shown when the server is
 * down. It also checks that choosing French in Settings reloads the home and menu in French and
 * keeps that choice across a restart.
 */
using Xunit;

namespace tests
{
    public class NotificationsAndSettingsTests
    {
        [Fact]
        public void NotificationsListAndOpenTheirItem()
        {
            using var app = new SchoolApp();
            app.Open("School life", "Notifications");
            Assert.Contains("Christmas concert", app.Screen);
            Assert.Contains("The school is closed on November 22", app.Screen);
            Assert.Contains("2026-11-19", app.Screen);
            app.Tap("Report cards");
            Assert.Contains("Report cards of the first term", app.Screen);
            Assert.Contains("web: https://www.youtube.com/embed/Rc4rDs2t3rM\n", app.Screen);
            Assert.Contains("button: Go back", app.Screen);
        }

        [Fact]
        public void NotificationsShowTheErrorWhenTheServerIsDown()
        {
            using var app = new SchoolApp();
            // The server stops before notifications are ever opened, so no cached copy exists and
            // the connection error text is expected on screen.
            app.StopServer();
            app.Open("School life", "Notifications");
            Assert.Contains("refused", app.Screen);
        }

        [Fact]
        public void AnotherLanguageReloadsMenuAndHomeAndStaysForTheNextStart()
        {
            using var app = new SchoolApp();
            app.Open("School life", "Settings");
            app.Tap("Français");
            Assert.Contains("== Page Principale ==", app.Screen);
            app.Run("menu");
            Assert.Contains("Vie scolaire", app.Screen);
            // Restart reuses the same DataFolder, so the language choice stored on the device
            // carries over to the new start.
            Assert.Contains("== Page Principale ==", app.Restart());
            app.Run("menu");
            Assert.Contains("Vie scolaire", app.Screen);
        }
    }
}
