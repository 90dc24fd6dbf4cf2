/*
 * Logs a student into a fresh Session, opens the Marks tab and checks the screen text: which terms
 * and marks are listed, the detail page of a tapped term, and that the report button opens exactly
 * one PDF link on the test server.
 */
using Phone;
using Xunit;

namespace Tests.App
{
    public class MarksTests
    {
        [Fact]
        public void Marks_ShowsThePublishedTermsAndThePublishedChildrenOfAnUnpublishedOne()
        {
            using (var session = new Session())
            {
                session.LogIn("adam", "adam123");
                var screen = session.Do("tab Marks");
                // Each term lists its average first and then its children, each with its own mark
                // out of 100.
                Assert.Contains("First Semester\n71.6/100\nMidterm exam\n74.3/100\n[〉]\nFinal exam\n68.8/100", screen);
                Assert.Contains("Midterm exam 2\n44.3/100 (red)", screen);
                // The unpublished term's own heading and its hidden child stay off the screen,
                // while its published child, checked just above, still shows.
                Assert.DoesNotContain("Second Semester", screen);
                Assert.DoesNotContain("Final exam 2", screen);
                Assert.DoesNotContain("No marks published", screen);
            }
        }

        [Fact]
        public void TappingATerm_ShowsItsSubjectsAndSubSubjects()
        {
            using (var session = new Session())
            {
                session.LogIn("adam", "adam123");
                session.Do("tab Marks");
                var screen = session.Do("tap Final exam");
                Assert.Contains("Final exam\nMathematics\n85/100\nScience\n42/100 (red)\nLanguages\n79.5/100\nEnglish\n91/100\nFrench\n68/100", screen);
                Assert.Contains("[Generate grades report]", session.Do("tap ☓"));
            }
        }

        [Fact]
        public void ReportCard_OpensTheUrlOfThePdfTheServerWrote()
        {
            using (var session = new Session())
            {
                session.LogIn("adam", "adam123");
                session.Do("tab Marks");
                // Opened is static and outlives sessions, so it is emptied first and Assert.Single
                // sees only the link this tap opens.
                PhonePlatform.Opened.Clear();
                session.Do("tap Generate grades report");
                var url = Assert.Single(PhonePlatform.Opened);
                Assert.Matches("^" + elvenex.Helpers.Static.BaseUrl + "files/.*report-card-101\\.pdf$", url);
            }
        }
    }
}
