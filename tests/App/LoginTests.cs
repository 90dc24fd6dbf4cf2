/*
 * Checks logging in and out through Session: the tabs each user type gets, the alert on a wrong
 * password, the tour button, the school-grouped list for a user with several accounts and its home
 * button, and a sign-out confirmation that clears the stored user name from
 * Application.Current.Properties.
 */
using Xamarin.Forms;
using Xunit;

namespace Tests.App
{
    public class LoginTests
    {
        [Fact]
        public void LogIn_OpensTheTabsOfEachUserType()
        {
            var users = new[]
            {
                ("adam", "adam123", "Adam Karim [Student]", "tabs: [Inbox] Cal Agenda Attendance Marks"),
                ("nadia", "nadia123", "Nadia Karim [Parent]", "tabs: [Inbox] Cal Fees"),
                ("sara", "sara123", "Sara Mansour [Staff]", "tabs: [Inbox] Cal Agenda Attendance"),
            };
            // Each user is checked in its own Session.
            foreach (var (user, password, title, tabs) in users)
            {
                using (var session = new Session())
                {
                    var screen = session.LogIn(user, password);
                    Assert.Contains(" > " + title + " > ", screen);
                    // The trailing newline makes the match end at the last tab, so the student's
                    // list, which adds Marks after Attendance, would not pass the staff check.
                    Assert.Contains(tabs + "\n", screen);
                }
            }
        }

        [Fact]
        public void LogIn_WithAWrongPassword_SaysSoAndStays()
        {
            using (var session = new Session())
            {
                var screen = session.LogIn("adam", "wrong");
                Assert.StartsWith("== loginPage ==", screen);
                Assert.Contains("[alert] Invalid UserName/Password [OK]", screen);
            }
        }

        [Fact]
        public void TakeATour_LogsInWithTheTourAccount()
        {
            using (var session = new Session())
            {
                Assert.Contains(" > Tour Guest [Student] > ", session.Do("tap Take a tour"));
            }
        }

        [Fact]
        public void SeveralAccounts_ListedBySchool_TappedOneOpens_HomeLeadsBack()
        {
            using (var session = new Session())
            {
                var screen = session.LogIn("lina", "lina123");
                // Accounts are grouped under their school and numbered across groups, so the
                // second account is 2 under the second school.
                Assert.Contains("-- Riverside School --\n  1. Lina Haddad | Parent", screen);
                Assert.Contains("-- Hillside Academy --\n  2. Lina Haddad | Staff", screen);

                screen = session.Do("item 2");
                Assert.Contains(" > Lina Haddad [Staff] > ", screen);
                Assert.Contains("tabs: [Inbox] Cal Agenda Attendance\n", screen);
                // With several accounts the first toolbar item is the home icon, which leads back
                // to the account list.
                Assert.Contains("toolbar: 1:homeIcon.png", screen);

                Assert.Contains("2. Lina Haddad | Staff", session.Do("toolbar 1"));
                Assert.Contains(" > Lina Haddad [Parent] > ", session.Do("item 1"));
            }
        }

        [Fact]
        public void SignOut_AsksFirst_ThenForgetsTheCredentials()
        {
            using (var session = new Session())
            {
                session.LogIn("adam", "adam123");
                // The user name is kept in Application.Current.Properties after login; Cancel
                // keeps the session, while OK returns to the login page and removes that key.
                Assert.Equal("adam", Application.Current.Properties["UserName"]);

                Assert.Contains("[alert] Sign out: Are you sure you want to sign out? [OK] [Cancel]", session.Do("toolbar 1"));
                Assert.Contains(" > Adam Karim [Student] > ", session.Do("answer Cancel"));

                session.Do("toolbar 1");
                Assert.StartsWith("== loginPage ==", session.Do("answer OK"));
                Assert.False(Application.Current.Properties.ContainsKey("UserName"));
            }
        }
    }
}
