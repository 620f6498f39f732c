/*
 * Checks the homepage sections built from the test server, the prompt raised when the server's
 * update file names a newer version, and the side menu's groups. When only one group stays open,
 * it checks that the menu is still served from the device cache after the server stops and the app
 * restarts. CopyDir gives the update test a private copy of the server data to edit, so the data
 * beside the test binaries stays as it is.
 */
using System.IO;
using Xunit;

namespace tests
{
    public class HomeAndMenuTests
    {
        [Fact]
        public void HomeShowsTheServersSectionsAndOpensDetailsAndLists()
        {
            using var app = new SchoolApp();
            Assert.Contains("== Homepage ==", app.Screen);
            Assert.Contains("Christmas concert", app.Screen);
            Assert.Contains("Second term report cards", app.Screen);
            Assert.Contains("Clubs and committees", app.Screen);
            app.Tap("Second term report cards");
            Assert.Contains("Report cards", app.Screen);
            Assert.Contains("button: Go back", app.Screen);
            app.Open("Our school", "Home");
            // On Home, "See more" opens a paged list at the first of its three pages.
            Assert.Contains("Page 1 / 3", app.Tap("See more"));
        }

        [Fact]
        public void NewerVersionOnTheServerBringsTheUpdatePrompt()
        {
            // A fresh Guid in the folder name keeps this edited copy apart from any other run's
            // copy.
            string data = Path.Combine(Path.GetTempPath(), "torderex-data-" + System.Guid.NewGuid().ToString("N"));
            CopyDir(Path.Combine(System.AppContext.BaseDirectory, "data"), data);
            // Only the quoted "1.0" in the copy becomes "1.2". The "yes" answer handed to the app
            // below is read when the start-up confirm prompt appears.
            File.WriteAllText(Path.Combine(data, "update.json"), File.ReadAllText(Path.Combine(data, "update.json")).Replace("\"1.0\"", "\"1.2\""));
            using var app = new SchoolApp(data, "yes\n");
            Assert.Contains("[confirm]", app.Screen);
            Assert.Contains("1.2", app.Screen);
            Assert.Contains("[open]", app.Screen);
        }

        [Fact]
        public void MenuOpensOneGroupAtATimeAndComesFromTheCacheWhenTheServerIsDown()
        {
            using var app = new SchoolApp();
            app.Run("menu");
            app.Tap("School life");
            Assert.Contains("All news", app.Screen);
            app.Tap("Our school");
            Assert.Contains("Contact us", app.Screen);
            Assert.DoesNotContain("All news", app.Screen);
            // Reopening the group closed by the other one takes one tap.
            Assert.Contains("All news", app.Tap("School life"));
            // Restart keeps the same DataFolder, so the new start can only show the menu from what
            // the first start stored there.
            app.StopServer();
            app.Restart();
            app.Run("menu");
            Assert.Contains("All news", app.Tap("School life"));
        }

        static void CopyDir(string from, string to)
        {
            // AllDirectories with GetRelativePath keeps the subfolder layout. CreateDirectory does
            // nothing when the parent already exists, and File.Copy without overwrite relies on
            // the target folder being new.
            foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                var dest = Path.Combine(to, Path.GetRelativePath(from, f));
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(f, dest);
            }
        }
    }
}
