/*
 * Logs the staff account into a fresh Session, opens the Agenda tab and checks how class periods
 * and their agenda entries are shown, reloaded, published, edited and answered. Open does the
 * login and tab switch, then runs any further commands and hands the live session to the caller's
 * using block. Some tests reach past the screen to TeacherAgendaViewModel through
 * AgendaStaffPage.Instance to set the date or run its commands, then wait for the phone to go idle
 * before reading the screen. Day gives a date relative to today in the yyyy-MM-dd form the date
 * command takes.
 */
using elvenex.ViewModels;
using elvenex.Views;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.App
{
    /// <summary>The staff agenda of sara, from the Agenda tab.</summary>
    public class StaffAgendaTests
    {
        static string Day(int offset) => DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd");

        /// <summary>
        /// The session is returned undisposed; each test disposes it through its using statement.
        /// </summary>
        static Session Open(params string[] commands)
        {
            var session = new Session();
            session.LogIn("sara", "sara123");
            session.Do("tab Agenda");
            session.Do(commands);
            return session;
        }

        [Fact]
        public void Agenda_ShowsTheClassPeriods_AndReloadsOnClassAndDay()
        {
            using (var session = Open())
            {
                var screen = session.Screen;
                Assert.Contains("[Grade 5-(A)]", screen);
                // A published period carries its text, Continue Read, a Viewers button and View
                // Assignments.
                Assert.Contains("1. Mathematics | 08:00 08:45 | Sara Mansour | Web: Solve exercises 1 to 10 on the worksheet. | [Continue Read] | [Viewers] | View Assignments", screen);
                Assert.Contains("3. Break | 09:30 | 09:50", screen);
                // This entry shows Edit Assignments and no Viewers; the student tests find the
                // English period empty until it is published.
                Assert.Contains("4. English | 09:50 10:35 | Sara Mansour | Web: Spelling test on Thursday: words 1 to 20. | [Continue Read] | Edit Assignments", screen);
                // The appended newline lets the check require History's line to end right after
                // the teacher, even when it is the screen's last line.
                Assert.Contains("5. History | 10:35 11:20 | Omar Khalil\n", screen + "\n");

                Assert.Contains("[sheet] Select class [Grade 5-(A)] [Grade 5-(B)] [Grade 6-(A)] [Cancel]", session.Do("tap Grade 5-(A)"));
                screen = session.Do("answer Grade 6-(A)");
                Assert.Contains("[Grade 6-(A)]", screen);
                // Grade 6-(A) has its break second, so the period list really came from the new
                // class.
                Assert.Contains("1. Mathematics | 08:00 08:45 | Sara Mansour\n  2. Break | 08:45 | 09:05", screen);

                screen = session.Do("tap Grade 6-(A)", "answer Grade 5-(A)", "date calendar2 " + Day(-1));
                Assert.Contains("4. English | 09:50 10:35 | Sara Mansour | Web: Write a paragraph about your favourite book.", screen);
                // Yesterday's entries replace today's rather than being added to them.
                Assert.DoesNotContain("Solve exercises", screen);

                // Today picked, then yesterday again before today's agenda has come: yesterday's shows.
                var vm = (TeacherAgendaViewModel)AgendaStaffPage.Instance.BindingContext;
                vm.SelectedDate = DateTime.Today;
                vm.SelectedDate = DateTime.Today.AddDays(-1);
                // Both date changes start loads; the wait lets them finish before the screen is
                // read.
                session.Phone.WaitIdle();
                screen = session.Screen;
                Assert.Contains("Date calendar2: " + Day(-1), screen);
                Assert.Contains("Web: Write a paragraph about your favourite book.", screen);
                Assert.DoesNotContain("Solve exercises", screen);
            }
        }

        [Fact]
        public void Viewers_ListTheStudentsAndParentsWhoReadTheEntry()
        {
            using (var session = Open("date calendar2 " + Day(-1)))
            {
                var screen = session.Do("tap Viewers");
                // The count of 2 is the one student plus the one parent listed under the two
                // headings.
                Assert.Contains("Assignment Viewers (2)\nList of students who viewed the agenda\nAdam Sami Karim\nList of parents who viewed the agenda\nNadia Karim", screen);
                Assert.Contains("[Grade 5-(A)]", session.Do("tap ☓"));
            }
        }

        [Fact]
        public void Entry_ListsItsItems_AndPublishAndUnPublishChangeWhatStudentsSee()
        {
            using (var session = Open("item 1"))
            {
                var screen = session.Screen;
                Assert.Contains("1. [List of Studetns' Replies] | Web: Solve exercises 1 to 10 on the worksheet. | [Continue Read] | [Image https://portal.example/images/fileIcons/pdf.png] | [Deadline: " + DateTime.Today.AddDays(3).ToString("dd/MM/yyyy"), screen);
                Assert.Contains("2. Web: Read chapter 3 of the textbook.", screen);
                // While the entry is published, no new items can be added.
                Assert.DoesNotContain("[Add New Assignment]", screen);
                screen = session.Do("tap UnPublish Assignments");
                Assert.Contains("[Add New Assignment]", screen);
                Assert.Contains("[Publish Assignments]", screen);
                // The English entry is published from its own page, then toolbar 1 is answered
                // with OK, after which the student logs in within the same session.
                session.Do("back", "item 4", "tap Publish Assignments", "back", "toolbar 1", "answer OK");

                session.LogIn("adam", "adam123");
                screen = session.Do("tab Agenda");
                Assert.Contains("Spelling test on Thursday", screen);
                // The student now sees the English entry and no longer the unpublished Mathematics
                // one.
                Assert.DoesNotContain("Solve exercises", screen);
            }
        }

        [Fact]
        public void Item_AddedWithAFile_CreatesTheEntry_ThenEditRemoveAndDelete()
        {
            // The same temp path is rewritten on each run; the attach dialog is answered with this
            // path.
            var file = Path.Combine(Path.GetTempPath(), "times-tables.pdf");
            File.WriteAllText(file, "%PDF-1.4 times tables");
            using (var session = Open("date calendar2 " + Day(1), "item 1"))
            {
                // Tomorrow's first period starts with no entries, so the added one becomes item 1.
                Assert.Contains("No Assignments Found", session.Screen);
                session.Do("tap Add New Assignment", "type AssignmentTextEntry <p>Learn the times tables.</p>", "tap Attach File", "answer " + file);
                session.Do("tap Choose Deadline Date", "date DeadLinePicker " + Day(5), "tap Save");
                Assert.Contains("[alert] Assignment Successfully Saved", session.Screen);
                var screen = session.Do("answer Ok");
                Assert.Contains("1. Web: Learn the times tables. | [Continue Read] | [Image https://portal.example/images/fileIcons/pdf.png] | [Deadline: " + DateTime.Today.AddDays(5).ToString("dd/MM/yyyy"), screen);
                Assert.DoesNotContain("No Assignments Found", screen);
                // The new entry reaches the agenda unpublished, as Edit Assignments shows.
                Assert.Contains("1. Mathematics | 08:00 08:45 | Sara Mansour | Web: Learn the times tables. | [Continue Read] | Edit Assignments", session.Do("back"));

                // Remove asks for confirmation; after it, the edited text is saved without the
                // file.
                session.Do("item 1", "tap Edit", "tap Remove", "answer Yes", "type AssignmentTextEntry <p>Learn the times tables to 12.</p>", "tap Save", "answer Ok");
                screen = session.Screen;
                Assert.Contains("1. Web: Learn the times tables to 12. | [Continue Read] | [Deadline:", screen);
                Assert.DoesNotContain("[Image", screen);

                session.Do("tap Edit", "tap Delete Assignment", "answer Yes");
                // Deleting the only entry leaves the Mathematics period with nothing after the
                // teacher.
                Assert.Contains("1. Mathematics | 08:00 08:45 | Sara Mansour\n", session.Do("back") + "\n");
            }
        }

        [Fact]
        public void Item_WithTooShortText_ShowsTheCodesOwnMessage()
        {
            // A bare tag gives no visible text, so Save stops at the alert.
            using (var session = Open("item 4", "tap Add New Assignment", "type AssignmentTextEntry <b/>", "tap Save"))
            {
                Assert.Contains("[alert] Please Add Assignment Text :  [Ok]", session.Screen);
            }
        }

        [Fact]
        public void Replies_ShowEachStudentsReplyTextAndFile()
        {
            using (var session = Open("date calendar2 " + Day(-1), "item 4"))
            {
                var screen = session.Do("tap List of Studetns' Replies");
                // The first reply has no file, so its line ends after Continue Read; the second
                // adds the file's name.
                Assert.Contains("1. Adam Karim | Web: My favourite book is Matilda because she loves reading too. | [Continue Read]\n", screen);
                Assert.Contains("2. Lea Haddad | Web: My essay is attached. | [Continue Read] | [lea-essay.pdf]", screen);
            }
        }

        [Fact]
        public void Editor_OpenedByItsCommands_PostsTheEntry_AndTheAgendaShowsIt()
        {
            using (var session = Open("date calendar2 " + Day(1)))
            {
                var vm = (TeacherAgendaViewModel)AgendaStaffPage.Instance.BindingContext;
                // The command runs on the Mathematics period directly, without a tap, and opens
                // the editor.
                vm.AddEditClickCommand.Execute(vm.SelectedTeacherAgenda.First(a => a.SubjectName == "Mathematics"));
                session.Phone.WaitIdle();
                Assert.Contains("ADD/EDIT AGENDA", session.Screen);
                session.Do("type AssignmentTextEntry <p>Bring a ruler.</p>", "tap Save");
                Assert.Contains("[alert] Assignment Successfully Saved", session.Screen);
                Assert.Contains("1. Mathematics | 08:00 08:45 | Sara Mansour | Web: Bring a ruler.", session.Do("answer Ok"));

                vm = (TeacherAgendaViewModel)AgendaStaffPage.Instance.BindingContext;
                // ViewAgenda opens the editor on the saved entry, and the typed text replaces the
                // old one.
                vm.ViewAgenda.Execute(vm.SelectedTeacherAgenda.First(a => a.SubjectName == "Mathematics"));
                session.Phone.WaitIdle();
                session.Do("type AssignmentTextEntry <p>Bring a ruler and a pencil.</p>", "tap Save");
                Assert.Contains("Web: Bring a ruler and a pencil.", session.Do("answer Ok"));

                // With no day selected the entry cannot be saved, and the editor says so.
                vm = (TeacherAgendaViewModel)AgendaStaffPage.Instance.BindingContext;
                var maths = vm.SelectedTeacherAgenda.First(a => a.SubjectName == "Mathematics");
                // SelectedDate takes null, leaving no day for the save.
                vm.SelectedDate = null;
                vm.ViewAgenda.Execute(maths);
                session.Phone.WaitIdle();
                Assert.Contains("[alert] Sorry Can not add agenda , try again later", session.Do("tap Save"));
            }
        }
    }
}
