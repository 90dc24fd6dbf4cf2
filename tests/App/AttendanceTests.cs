/*
 * Runs the Attendance tab end to end through a Session whose LogIn and Do calls replay text
 * commands (tab, switch, tap, answer, date picks) and return the screen as text for substring
 * checks. A student sees past absences with day and reason. Staff toggle each student's switch,
 * and picking another date and then today reloads the list, which shows what was stored. Other
 * cases cover an unreachable server address, a non-Gregorian culture, a locked class and a class
 * without students.
 */
using elvenex.Helpers;
using Phone;
using System;
using System.Globalization;
using Xunit;

namespace Tests.App
{
    public class AttendanceTests
    {
        /// <summary>
        /// Builds the label the absence list should show for today plus days, in the form "Weekday,
        /// Month D"; the weekday is the English enum name, while the month name follows the current
        /// culture.
        /// </summary>
        static string Day(int days)
        {
            var day = DateTime.Today.AddDays(days);
            return day.DayOfWeek + ", " + CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(day.Month) + " " + day.Day;
        }

        /// <summary>
        /// Builds the command that picks a date on calendar2, e.g. -1 gives "date calendar2 " plus
        /// yesterday as yyyy-MM-dd; the format follows the current culture's calendar, and only
        /// tests that keep the default culture use it.
        /// </summary>
        static string Date(int days) => "date calendar2 " + DateTime.Today.AddDays(days).ToString("yyyy-MM-dd");

        [Fact]
        public void Student_SeesAbsencesWithDayAndReason()
        {
            using (var session = new Session())
            {
                session.LogIn("adam", "adam123");
                var screen = session.Do("tab Attendance");
                // Absences are numbered newest first: three days ago comes before ten days ago,
                // and an absence without a reason reads Reason Not Set.
                Assert.Contains("1. " + Day(-3) + " | Sick", screen);
                Assert.Contains("2. " + Day(-10) + " | Reason Not Set", screen);
            }
        }

        [Fact]
        public void Staff_MarksAndUnmarksAbsence_ShownOnLaterReadAndToTheStudent()
        {
            using (var session = new Session())
            {
                session.LogIn("sara", "sara123");
                var screen = session.Do("tab Attendance");
                Assert.Contains("[Grade 5-(A)]", screen);
                Assert.Contains("1. Adam Karim | Switch Switch_btn: off", screen);
                Assert.Contains("3. Tom Nasser | Switch Switch_btn: on", screen);
                Assert.Null(new PhoneScreen(PhoneHost.Chain(false)).Named("NFLabel"));
                // On and off again: the off deletes by the id that the on got back.
                session.Do("switch Switch_btn 1", "switch Switch_btn 1", "switch Switch_btn 3", Date(-1));
                // Picking yesterday and then today reloads what was stored: Adam went on and then
                // off, and Tom, on at the start, went off, so both read off.
                screen = session.Do(Date(0));
                Assert.Contains("1. Adam Karim | Switch Switch_btn: off", screen);
                Assert.Contains("3. Tom Nasser | Switch Switch_btn: off", screen);
                session.Do("switch Switch_btn 1", Date(-1));
                Assert.Contains("1. Adam Karim | Switch Switch_btn: on", session.Do(Date(0)));
                // Signs out through the first toolbar item and its confirmation, so the student
                // can log in and see today's new absence, which has no reason yet.
                session.Do("toolbar 1", "answer OK");
                session.LogIn("adam", "adam123");
                Assert.Contains("1. " + Day(0) + " | Reason Not Set", session.Do("tab Attendance"));
            }
        }

        [Fact]
        public void Staff_MarkingWhileOffline_ThenOnline_StoresTheAbsence()
        {
            using (var session = new Session())
            {
                session.LogIn("sara", "sara123");
                session.Do("tab Attendance");
                string server = Static.BaseUrl;
                // Points the server address at a local port where no service is expected, so the
                // first toggle cannot reach the server; the address is restored before the second
                // toggle.
                Static.BaseUrl = "http://127.0.0.1:9/";
                session.Do("switch Switch_btn 1");
                Static.BaseUrl = server;
                session.Do("switch Switch_btn 1", Date(-1));
                // After the reload Adam reads on, which is the expected stored result of the
                // toggles made around the outage.
                Assert.Contains("1. Adam Karim | Switch Switch_btn: on", session.Do(Date(0)));
            }
        }

        [Fact]
        public void Staff_OnAPhoneWithAnotherCalendar_ListsTheDaysAbsences()
        {
            var culture = CultureInfo.CurrentCulture;
            // th-TH defaults to the Thai Buddhist calendar, whose years differ from Gregorian
            // ones; the finally restores the culture so later tests on this thread are not
            // affected.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                using (var session = new Session())
                {
                    session.LogIn("sara", "sara123");
                    Assert.Contains("3. Tom Nasser | Switch Switch_btn: on", session.Do("tab Attendance"));
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Staff_LockedClass_ShowsDisabledSwitches()
        {
            using (var session = new Session())
            {
                session.LogIn("sara", "sara123");
                // ChangeClasssBtn opens a class choice, and the next answer command picks from it.
                session.Do("tab Attendance", "tap ChangeClasssBtn");
                var screen = session.Do("answer Grade 5-(B)");
                Assert.Contains("[Grade 5-(B)]", screen);
                Assert.Contains("1. Rami Aziz | Switch Switch_btn: off (disabled)", screen);
                Assert.Contains("2. Yara Karim | Switch Switch_btn: off (disabled)", screen);
            }
        }

        [Fact]
        public void Staff_ClassWithoutStudents_ShowsNoData()
        {
            using (var session = new Session())
            {
                session.LogIn("sara", "sara123");
                session.Do("tab Attendance", "tap ChangeClasssBtn");
                var screen = session.Do("answer Grade 6-(A)");
                Assert.Contains("[Grade 6-(A)]", screen);
                Assert.Contains("No data found", screen);
                // When the class has no students, no switch row is drawn at all.
                Assert.DoesNotContain("Switch_btn", screen);
            }
        }
    }
}
