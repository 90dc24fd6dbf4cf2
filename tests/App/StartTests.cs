/*
 * Starts a fresh Session and checks the login page, then that logging in with a username but no
 * password raises an alert and leaves the login page in place.
 */
using Xunit;

namespace Tests.App
{
    public class StartTests
    {
        [Fact]
        public void Start_ShowsTheLoginPage()
        {
            using (var session = new Session())
            {
                var screen = session.Screen;
                Assert.StartsWith("== loginPage ==", screen);
                // The username entry shows its placeholder in parentheses.
                Assert.Contains("Entry username: (Mobile number)", screen);
                Assert.Contains("[Login]", screen);
                Assert.Contains("[Take a tour]", screen);
            }
        }

        [Fact]
        public void Login_WithoutPassword_ShowsTheErrorAndStays()
        {
            using (var session = new Session())
            {
                var screen = session.Do("type username adam", "tap Login");
                Assert.Contains("[alert] Please enter your mobile number and password [OK]", screen);
                Assert.StartsWith("== loginPage ==", session.Do("answer OK"));
            }
        }
    }
}
