using System.Text.RegularExpressions;
using Xunit;

namespace tests
{
    public class AccountTests
    {
        [Fact]
        public void ActivationTakesOnlyThePhonesCodeAndKeepsTheStaffMembersNotifications()
        {
            using var app = new SchoolApp();
            app.Open("School life", "Register / my profile");
            app.Run("type 6 +9613100203");
            Assert.Contains("code was sent", app.Tap("Request Code"));
            string code = Regex.Match(app.ServerLog.ToString(), @"SMS to \+9613100203: code (\d+)").Groups[1].Value;
            app.Run("type 1 Nadia Saade");
            app.Run("type 2 secretariat@college.example");
            app.Run("type 3 +9613100203");
            // The wrong code is chosen so that it always differs from the real one, even when the
            // real code happens to be 1234.
            app.Run("type 4 " + (code == "1234" ? "4321" : "1234"));
            app.Tap("button: Register");
            // A refused code leaves the form on screen, so the same code can be retyped and tried
            // again.
            Assert.Contains("[alert]", app.Screen);
            Assert.Contains("button: Register", app.Screen);
            app.Run("type 4 " + code);
            app.Tap("button: Register");
            Assert.Contains("503", app.Screen);
            Assert.Contains("Staff meeting", app.Screen);
            // A refresh asks again for the staff member's notifications, not a family's.
            app.Run("refresh");
            Assert.Contains("Staff meeting", app.Screen);
            Assert.DoesNotContain("Parents' meeting", app.Screen);
            app.Restart();
            app.Open("School life", "Register / my profile");
            Assert.Contains("Nadia Saade", app.Screen);
            app.Tap("Sign");
            Assert.Contains("button: Register", app.Open("School life", "Register / my profile"));
        }

        [Fact]
        public void ANewPhoneBecomesAFamilyAndGetsTheFamiliesNotifications()
        {
            using var app = new SchoolApp();
            app.Open("School life", "Register / my profile");
            app.Run("type 6 +9613100299");
            app.Tap("Request Code");
            app.Run("type 1 Maya Nassar");
            app.Run("type 2 maya@home.example");
            app.Run("type 3 +9613100299");
            // This phone is not in members.json, so Activate creates a member numbered from
            // firstNewMemberid with Membertype 0, which MemberTypeName maps to Family.
            app.Run("type 4 " + Regex.Match(app.ServerLog.ToString(), @"SMS to \+9613100299: code (\d+)").Groups[1].Value);
            app.Tap("button: Register");
            Assert.Contains("1001", app.Screen);
            Assert.Contains("Parents' meeting", app.Screen);
            Assert.DoesNotContain("Staff meeting", app.Screen);
        }
    }
}
