/*
 * Logs the student account into a fresh Session, opens the Agenda tab and checks the day's
 * periods, an entry's assignment list and the student's reply to an item. Agenda returns the
 * session on today's agenda; tests move to yesterday with the date command and the static
 * Yesterday string. Replies attach files written to the temp folder under unique names, which a
 * finally block deletes even when an assertion fails. Files the app opens are found by counting
 * PhonePlatform.Opened before a step and taking only what the step added.
 */
using Phone;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace Tests.App
{
    /// <summary>The student's agenda by day, an entry's assignment items, and the student's reply.</summary>
    public class StudentAgendaTests
    {
        /// <summary>
        /// Computed once when the class is first used, in the yyyy-MM-dd form the date command
        /// takes.
        /// </summary>
        static readonly string Yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");

        static Session Agenda()
        {
            var session = new Session();
            session.LogIn("adam", "adam123");
            session.Do("tab Agenda");
            return session;
        }

        [Fact]
        public void Agenda_ShowsTheDaysPeriods_AndReloadsForThePickedDate()
        {
            using (var session = Agenda())
            {
                var screen = session.Screen;
                // In the student's view the start and end times are split by two spaces, and an
                // entry adds View Full Assignments.
                Assert.Contains("\n  1. Mathematics | 08:00  08:45 | Sara Mansour | Web: Solve exercises 1 to 10 on the worksheet. | [Continue Read] | [View Full Assignments]\n", screen);
                Assert.Contains("\n  3. Break | 09:30  09:50\n", screen);
                // English shows no text here, as today's entry for it is not published.
                Assert.Contains("\n  4. English | 09:50  10:35 | Sara Mansour\n", screen);
                Assert.EndsWith("\n  5. History | 10:35  11:20 | Omar Khalil", screen);

                var opened = PhonePlatform.Opened.Count;
                session.Do("item 1");
                // Skip drops earlier openings and Single requires exactly one new one: the
                // worksheet file.
                Assert.EndsWith("/files/worksheet.pdf", PhonePlatform.Opened.Skip(opened).Single());

                screen = session.Do("date calendar2 " + Yesterday);
                Assert.Contains("\n  1. Mathematics | 08:00  08:45 | Sara Mansour\n", screen);
                Assert.Contains("\n  4. English | 09:50  10:35 | Sara Mansour | Web: Write a paragraph about your favourite book. | [Continue Read] | [View Full Assignments]\n", screen);
                Assert.EndsWith("\n  5. History | 10:35  11:20 | Omar Khalil", screen);
            }
        }

        [Fact]
        public void AssignmentList_ShowsItemsWithDeadlineAndReply_AndAddReplyOnlyWhileOpen()
        {
            using (var session = Agenda())
            {
                // Opens the assignments of the first entry shown, Mathematics.
                var screen = session.Do("tap View Full Assignments");
                Assert.Contains("[Subject: Mathematics]\n[Teacher: Sara Mansour]\n", screen);
                // Deadlines use InvariantCulture so the slashes match whatever culture the test
                // machine has.
                Assert.Contains("\n  1. Web: Solve exercises 1 to 10 on the worksheet. | [Continue Read] | [Image https://portal.example/images/fileIcons/pdf.png] | [Deadline: "
                    + DateTime.Today.AddDays(3).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "] | [Add Reply]\n", screen);
                Assert.EndsWith("\n  2. Web: Read chapter 3 of the textbook. | [Continue Read] | [Deadline: " + DateTime.Today.AddDays(2).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "]", screen);

                session.Do("back", "date calendar2 " + Yesterday);
                screen = session.Do("tap View Full Assignments");
                // An item already answered shows both comments instead of Add Reply.
                Assert.Contains("\n  1. Web: Write a paragraph about your favourite book. | [Continue Read] | [Deadline: " + DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)
                    + "] | Student Comment: | My favourite book is Matilda because she loves reading too. | Teacher Comment: | Good work, Adam!\n", screen);
                Assert.EndsWith("\n  2. Web: Learn the ten new words on page 18. | [Continue Read] | [Deadline: " + DateTime.Today.AddDays(1).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "] | [Add Reply]", screen);
            }
        }

        [Fact]
        public void Reply_TextThenFile_IsSavedAndReadBack_AndRemovingTheFileRemovesItOnTheServer()
        {
            // A GUID in the name keeps each run's file apart.
            var file = Path.Combine(Path.GetTempPath(), "reply-answer-" + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllText(file, "my answer");
            try
            {
                using (var session = Agenda())
                {
                    session.Do("tap View Full Assignments", "tap Add Reply", "type AssignmentTextEntry First try", "tap Save");
                    Assert.Contains("[alert] Reply Successfully Saved :  [Ok]", session.Screen);
                    // Once saved, the item shows the reply text, and Edit Reply takes the place of
                    // Add Reply.
                    Assert.Contains("| [Deadline: " + DateTime.Today.AddDays(3).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "] | Student Comment: | First try | [Edit Reply]\n", session.Do("answer Ok"));

                    var screen = session.Do("tap Edit Reply", "tap Attach File", "answer " + file);
                    Assert.Contains("Editor AssignmentTextEntry: First try\n[Image https://portal.example/images/fileIcons/pdf.png]\n[Remove Attachment]\n", screen);
                    session.Do("tap Save", "answer Ok", "back");

                    screen = session.Do("tap View Full Assignments");
                    // After reopening the list, the reply carries a Student File link with the
                    // file icon.
                    Assert.Contains("| [Student File] | [Image https://portal.example/images/fileIcons/pdf.png] | Student Comment: | First try | [Edit Reply]\n", screen);
                    var opened = PhonePlatform.Opened.Count;
                    session.Do("tap FileImagePreviewStudent");
                    // Downloads the URL the preview tap opened and compares its bytes with what
                    // was written, so the server must hold the file itself.
                    using (var http = new HttpClient())
                    using (var response = http.Send(new HttpRequestMessage(HttpMethod.Get, PhonePlatform.Opened.Skip(opened).Single())))
                        Assert.Equal("my answer", new StreamReader(response.Content.ReadAsStream()).ReadToEnd());

                    session.Do("tap Edit Reply", "tap Remove Attachment");
                    // Confirming the removal puts Attach File back in the editor.
                    Assert.Contains("[Attach File ]", session.Do("answer Yes"));
                    session.Do("back", "back");
                    screen = session.Do("tap View Full Assignments");
                    Assert.Contains("| Student Comment: | First try | [Edit Reply]\n", screen);
                    // The reloaded list has no file link, so the removal reached the server.
                    Assert.DoesNotContain("[Student File]", screen);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Reply_WithNeitherTextNorFile_OrWithAFileTheServerRefused_ShowsTheMessageAndStays()
        {
            var file = Path.Combine(Path.GetTempPath(), "reply-big-" + Guid.NewGuid().ToString("N") + ".pdf");
            // SetLength gives the file its size without writing any content.
            using (var stream = File.Create(file))
                stream.SetLength(31 * 1000 * 1000); // over the server's request size limit
            try
            {
                using (var session = Agenda())
                {
                    var screen = session.Do("tap View Full Assignments", "tap Add Reply", "tap Save");
                    Assert.Contains("[alert] Please  Add File or Comment :  [Ok]", screen);
                    // Dismissing the alert leaves the editor empty, showing its placeholder, with
                    // Attach File and Save.
                    Assert.Contains("Editor AssignmentTextEntry: (Student Comment)\n[Attach File ]\n[Save]", session.Do("answer Ok"));

                    session.Do("tap Attach File", "answer " + file, "answer Ok");
                    // The refused file does not count as an attachment, so Save shows the same
                    // alert again.
                    Assert.Contains("[alert] Please  Add File or Comment :  [Ok]", session.Do("tap Save"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
