/*
 * Drives a signed-in Session through the side menu, the inbox and the calendar, checking the
 * rendered screen text and the links the phone opened or shared. Screens are matched with regular
 * expressions where image URLs carry the server's port and where text runs on. Opened and Shared
 * are read from their last entry, since earlier steps may already have added to them.
 */
using Phone;
using System;
using Xunit;

namespace Tests.App
{
    /// <summary>The side menu's school profile and topics, the inbox and the calendar.</summary>
    public class SchoolInfoTests
    {
        [Fact]
        public void SideMenu_ShowsTheProfile_AndATopicOpensItsTextAndImages()
        {
            using (var session = new Session())
            {
                session.LogIn("sara", "sara123");
                var screen = session.Do("menu");
                Assert.Contains("== Eye School > Eye Schools ==", screen);
                // Hosts are left open in the pattern because the server listens on a free port
                // picked at start.
                Assert.Matches("Image http://[^\n]*/files/cover.png\nImage http://[^\n]*/files/logo.png\nRiverside School\n", screen);
                Assert.Contains("-- About us --\n  1. Our history\n  2. Our vision\n  -- Admissions --\n  3. How to apply", screen);

                session.Do("tap social-video.png");
                Assert.Equal("https://video.example/riverside-school", PhonePlatform.Opened[PhonePlatform.Opened.Count - 1]);

                // Topics are numbered across sections, so item 1 is the first topic under the
                // first heading.
                screen = session.Do("item 1");
                Assert.StartsWith("== TopicDataDetails ==", screen);
                Assert.Matches("Riverside School opened in 1987 [^\n]*\nImage http://[^\n]*/files/campus.png", screen);
                Assert.Contains("== Eye School > Eye Schools ==", session.Do("tap ☓"));
                // Closing the topic returns to the menu, and back leaves it for the tabbed home,
                // where Inbox is the selected tab.
                Assert.Contains("tabs: [Inbox] Cal Agenda Attendance\n", session.Do("back"));
            }
        }

        [Fact]
        public void Inbox_ShowsEachKindNewestFirst_OpensThem_AndPagesToTheLast()
        {
            using (var session = new Session())
            {
                var screen = session.LogIn("adam", "adam123");
                // The first page holds a web message with Continue Read, a message with two
                // images, a plain text one and one with a file icon; each .* skips that message's
                // other line.
                Assert.Matches("Web: The science week ends on Friday [^\n]*\n\\[Continue Read\\]\n.*\n"
                    + "\\[Image [^\n]*trip-1.png\\]\n\\[Image [^\n]*trip-2.png\\]\nPhotos from the Grade 5 museum trip\n.*\n"
                    + "School buses leave at 14:30 today.\n.*\n\\[Image [^\n]*file-icon.png\\]\nThe monthly newsletter\n", screen);
                Assert.EndsWith("Notice 10: the library is open until 16:00 this week.\n[Image nextpage.png]\n1 of 3", screen);

                // Continue Read opens a page with an empty title holding the message's full text.
                Assert.Equal("==  ==\nWeb: The science week ends on Friday with a prize-giving in the main hall.", session.Do("tap Continue Read"));
                session.Do("back", "tap file-icon.png");
                Assert.EndsWith("/files/newsletter.pdf", PhonePlatform.Opened[PhonePlatform.Opened.Count - 1]);

                // Tapping the second image opens the viewer on trip-1.png, the message's first
                // image, as the pattern requires.
                screen = session.Do("tap trip-2.png");
                Assert.Matches("== Eye School > Image Viewer ==\ntoolbar: 1:logout.png 2:Share\nImage http://[^\n]*/files/trip-1.png$", screen);
                session.Do("toolbar 2");
                Assert.EndsWith("/files/trip-1.png", session.Phone.Shared[session.Phone.Shared.Count - 1]);

                // Two taps on the next-page image reach page 3 of 3, where a previous-page image
                // follows the notices.
                session.Do("back", "tap nextpage.png");
                screen = session.Do("tap nextpage.png");
                Assert.Contains("Notice 26:", screen);
                Assert.EndsWith("Notice 28: the library is open until 16:00 this week.\n[Image prevpage.png]\n3 of 3", screen);
                // One step back shows the middle page, whose notices start after page 1's last
                // one, Notice 10.
                Assert.Contains("Notice 11:", session.Do("tap prevpage.png"));
            }
        }

        [Fact]
        public void Calendar_ListsTheEventsOfTheDay_OpensTheirDetails_AndAnEmptyDayHasNone()
        {
            using (var session = new Session())
            {
                session.LogIn("sara", "sara123");
                var today = DateTime.Today;
                var screen = session.Do("tab Cal");
                Assert.Contains("Calendar calendar: " + today.ToString("yyyy-MM-dd") + " events: ", screen);
                // The day heading is in capitals and each event is listed with its start and end
                // time.
                Assert.Matches("\n[A-Z]+, [A-Z]+ \\d+\n  1. Parents' meeting \\| 16:00 \\| 18:00\n  2. Science week \\| 08:00 \\| 14:00$", screen);

                screen = session.Do("item 1");
                Assert.Matches("== Eye School > Parents' meeting ==\n.*\nMeet the class teachers [^\n]*\n\\[Image [^\n]*meeting.png\\]\nThe main hall$", screen);
                session.Do("tap meeting.png", "toolbar 2");
                Assert.EndsWith("/files/meeting.png", session.Phone.Shared[session.Phone.Shared.Count - 1]);
                // Two backs leave the image viewer and the event page, returning to the calendar.
                session.Do("back", "back");

                screen = session.Do("date calendar " + today.AddDays(4).ToString("yyyy-MM-dd"));
                Assert.EndsWith("\n  1. Sports day | All day", screen);

                screen = session.Do("date calendar " + today.AddDays(12).ToString("yyyy-MM-dd"));
                // Twelve days ahead has no events, so the screen ends right after the day heading.
                Assert.Matches("events: [^\n]*\n[A-Z]+, [A-Z]+ \\d+$", screen);
            }
        }
    }
}
