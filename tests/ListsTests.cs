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
            Assert.DoesNotContain("Atelier de peinture", app.Screen);
            app.Tap("Basketball tournament");
            Assert.True(app.Screen.IndexOf("Date :") < app.Screen.IndexOf("web: https://www.youtube.com/embed/"), app.Screen);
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
            Assert.Contains("Page 2 / 3", app.Tap("Load more"));
            Assert.DoesNotContain("Second term report cards", app.Screen);
            Assert.Contains("Page 1 / 3", app.Run("refresh"));
            app.StopServer();
            app.Restart();
            Assert.Contains("Second term report cards", app.Open("School life", "All news"));
        }
    }
}
