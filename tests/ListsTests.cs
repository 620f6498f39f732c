/*
 * Checks the list screens for activities, news, events, clubs and class photos. It covers
 * filtering by category, paging with Load more, opening an item's details and going back, and
 * showing the list from the device cache after the server is stopped and the app restarted.
 */
using Xunit;

namespace tests
{
    public class ListsTests
    {
        [Fact]
        public void ACategorysActivitiesOpenTheirDetailsAndGoBackToTheCategory()
        {
            using var app = new SchoolApp();
            app.Open("School life", "Sports");
            Assert.Contains("Basketball tournament", app.Screen);
            // "Atelier de peinture" must stay out of this category both before and after the round
            // trip through the details.
            Assert.DoesNotContain("Atelier de peinture", app.Screen);
            app.Tap("Basketball tournament");
            // The screen is passed as the message so a failure prints it. The date line must come
            // before the embedded video.
            Assert.True(app.Screen.IndexOf("Date :") < app.Screen.IndexOf("web: https://www.youtube.com/embed/"), app.Screen);
            // The image view offers only an X button and no Go back; X returns to the details.
            app.Tap("image:");
            Assert.Contains("button: X", app.Screen);
            Assert.DoesNotContain("Go back", app.Screen);
            Assert.Contains("Go back", app.Tap("button: X"));
            app.Tap("Go back");
            Assert.Contains("== School life / Sports ==", app.Screen);
            Assert.DoesNotContain("Atelier de peinture", app.Screen);
        }

        [Fact]
        public void NewsLoadMorePagesRefreshAndComeFromTheCacheWhenTheServerIsDown()
        {
            using var app = new SchoolApp();
            app.Open("School life", "All news");
            Assert.Contains("Second term report cards", app.Screen);
            // Load more replaces the list with page 2 instead of appending to it, as the next
            // check shows.
            Assert.Contains("Page 2 / 3", app.Tap("Load more"));
            Assert.DoesNotContain("Second term report cards", app.Screen);
            // A refresh starts the list over at page 1.
            Assert.Contains("Page 1 / 3", app.Run("refresh"));
            app.StopServer();
            app.Restart();
            // Open returns the screen of its last tap, so the cached news list is checked
            // directly.
            Assert.Contains("Second term report cards", app.Open("School life", "All news"));
        }

        [Fact]
        public void AnEventsCategoryListsOnlyItsEventsAndOpensTheirDetails()
        {
            using var app = new SchoolApp();
            app.Open("School life", "Cultural outings");
            Assert.Contains("Trip to the cedars", app.Screen);
            Assert.DoesNotContain("Christmas concert", app.Screen);
            Assert.Contains("Departure at 8:00 from the school gate", app.Tap("Trip to the cedars"));
            Assert.Contains("web: https://www.youtube.com/embed/Ce6rTr1pX0a\n", app.Screen);
            // Going back lands on the category's own list, which holds one event on a single page.
            Assert.Contains("Total: 1 Page 1 / 1", app.Tap("Go back"));
            // The category list left out "Christmas concert", but All events includes it.
            Assert.Contains("Christmas concert", app.Open("School life", "All events"));
        }

        [Fact]
        public void ClubsLoadTheirNextPageAndOpenItsDetails()
        {
            using var app = new SchoolApp();
            app.Open("School life", "Clubs and committees");
            Assert.Contains("Robotics club", app.Screen);
            // The clubs fit on two pages, and "Alumni committee" is opened from the second.
            Assert.Contains("Page 2 / 2", app.Tap("Load more"));
            Assert.DoesNotContain("Robotics club", app.Screen);
            Assert.Contains("Former pupils of all generations are welcome.", app.Tap("Alumni committee"));
        }

        [Fact]
        public void ClassPhotosOpenTheirDetailsAndComeFromTheCacheWhenTheServerIsDown()
        {
            using var app = new SchoolApp();
            app.Open("School life", "Class photos");
            Assert.Contains("Class photo of EB1A, school year 2026-2027.", app.Tap("EB1A class photo"));
            // After the restart, only the class photos stored in DataFolder can fill the list.
            app.StopServer();
            app.Restart();
            Assert.Contains("Photo de classe EB1B", app.Open("School life", "Class photos"));
        }
    }
}
