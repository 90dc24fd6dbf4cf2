// Stands in for the school's server database: the data read from seed.json at start, kept in memory for one server instance.
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    public class School
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string WebSite { get; set; }
        public string Cover { get; set; }
        public string Logo { get; set; }
        public List<Topic> Topics { get; set; } = new List<Topic>();
        public List<SocialLink> Social { get; set; } = new List<SocialLink>();
    }

    public class Topic
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<TopicItem> Items { get; set; } = new List<TopicItem>();
    }

    public class TopicItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Icon { get; set; }
        public List<Block> Data { get; set; } = new List<Block>();
    }

    // One text or image block of a topic item or a calendar event.
    public class Block
    {
        public string Text { get; set; }
        public string Image { get; set; }
        public string Caption { get; set; }
    }

    public class SocialLink
    {
        public string Icon { get; set; }
        public string Link { get; set; }
    }

    public class ClassRoom
    {
        public int Id { get; set; }
        public int School { get; set; }
        public string Name { get; set; }
        public string Cycle { get; set; }
        public List<string> Sections { get; set; } = new List<string>();
    }

    public class Subject
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    // A student, a parent or a staff member; Type is "Student", "Parent" or "Staff".
    public class Person
    {
        public int Id { get; set; }
        public int School { get; set; }
        public string Type { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string FatherName { get; set; }
        public string LastName { get; set; }
        public string Role { get; set; } = "0";
        public int Class { get; set; }
        public string Section { get; set; }
        public List<int> Children { get; set; } = new List<int>();
        public List<StaffClassRights> Classes { get; set; } = new List<StaffClassRights>();

        public string FullName => FirstName + " " + LastName;
        public bool Is(string type) => string.Equals(Type, type, StringComparison.OrdinalIgnoreCase);
    }

    // What a staff member may do in one class section.
    public class StaffClassRights
    {
        public int Class { get; set; }
        public string Section { get; set; }
        public bool CanAdd { get; set; }
        public bool CanEdit { get; set; }
        public bool CanPublish { get; set; }
        public bool CanChangeAttendance { get; set; }
    }

    // The link of a staff member to a class section and a subject (the app's StaffGradeID).
    public class StaffGrade
    {
        public int Id { get; set; }
        public int Staff { get; set; }
        public int Class { get; set; }
        public string Section { get; set; }
        public int Subject { get; set; }
    }

    public class ClassTimetable
    {
        public int Class { get; set; }
        public string Section { get; set; }
        public List<Period> Periods { get; set; } = new List<Period>();
    }

    // One period of a class's day; the same periods run on every day of the week.
    public class Period
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public bool Break { get; set; }
        public int? StaffGrade { get; set; }
    }

    public class NoticeSeed
    {
        public List<int> To { get; set; } = new List<int>();
        public string Type { get; set; }
        public double HoursAgo { get; set; }
        public string Body { get; set; }
        public List<string> Images { get; set; }
        public string File { get; set; }
        public string Description { get; set; }
    }

    public class FillerSeed
    {
        public List<int> To { get; set; } = new List<int>();
        public int Count { get; set; }
        public string Text { get; set; }
    }

    public class Notice
    {
        public int Id { get; set; }
        public int UserId { get; set; }
        public string Type { get; set; }
        public DateTime Date { get; set; }
        public string Body { get; set; }
        public List<string> Images { get; set; }
        public string File { get; set; }
        public string Description { get; set; }
    }

    public class CalEvent
    {
        public int Id { get; set; }
        public int School { get; set; }
        public string Title { get; set; }
        public int Day { get; set; }
        public int? EndDay { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public bool AllDay { get; set; }
        public string Color { get; set; }
        public List<Block> Blocks { get; set; }
    }

    // An agenda entry: what one staff-class link gives on one date; its assignments are the items.
    public class Agenda
    {
        public int Id { get; set; }
        public int StaffGrade { get; set; }
        public int Day { get; set; }
        public DateTime Date { get; set; }
        public bool Published { get; set; }
        public string Text { get; set; }
        public string File { get; set; }
        public List<AgendaItem> Items { get; set; } = new List<AgendaItem>();
        public List<int> Views { get; set; } = new List<int>();
        public DateTime Created { get; set; }
    }

    public class AgendaItem
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public string File { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public double? FileSize { get; set; }
        public int? Deadline { get; set; }
        public DateTime? DeadlineDate { get; set; }
        public bool AllowReply { get; set; }
        public DateTime Created { get; set; }
        public DateTime? Updated { get; set; }
    }

    public class Reply
    {
        public int Id { get; set; }
        public int Item { get; set; }
        public int Student { get; set; }
        public string Text { get; set; }
        public string File { get; set; }
        public string FileName { get; set; }
        public string FileExtension { get; set; }
        public double? FileSize { get; set; }
        public string TeacherComment { get; set; }
        public int Day { get; set; }
        public DateTime Created { get; set; }
        public DateTime? Updated { get; set; }
    }

    public class Absence
    {
        public int Id { get; set; }
        public int Student { get; set; }
        public int Day { get; set; }
        public DateTime Date { get; set; }
        public string Reason { get; set; }
        public int? StaffGrade { get; set; }
    }

    public class MarksData
    {
        public double MaxMark { get; set; }
        public double PassMark { get; set; }
        public List<MarkTerm> Terms { get; set; } = new List<MarkTerm>();
        public List<MarkSubject> Subjects { get; set; } = new List<MarkSubject>();
        public List<StudentMarks> Students { get; set; } = new List<StudentMarks>();
    }

    public class MarkTerm
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Published { get; set; }
        public List<MarkTerm> Children { get; set; } = new List<MarkTerm>();
    }

    public class MarkSubject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double MaxMark { get; set; }
        public double PassMark { get; set; }
        public string Remark { get; set; }
        public List<MarkSubject> Children { get; set; } = new List<MarkSubject>();
    }

    // A student's marks: subject id -> (leaf term id -> mark).
    public class StudentMarks
    {
        public int Student { get; set; }
        public Dictionary<string, Dictionary<string, double>> Marks { get; set; } = new Dictionary<string, Dictionary<string, double>>();
    }

    public class FeesData
    {
        public List<ClassFee> ClassFees { get; set; } = new List<ClassFee>();
        public List<FeeAccount> Accounts { get; set; } = new List<FeeAccount>();
    }

    public class ClassFee
    {
        public int Id { get; set; }
        public int Class { get; set; }
        public string Description { get; set; }
        public double Amount { get; set; }
    }

    // A student's fees for the current year: extra fees beyond the class fees, and the payments.
    public class FeeAccount
    {
        public int Id { get; set; }
        public int Student { get; set; }
        public List<ClassFee> Extras { get; set; } = new List<ClassFee>();
        public List<Payment> Payments { get; set; } = new List<Payment>();
    }

    public class Payment
    {
        public int Id { get; set; }
        public double Amount { get; set; }
        public int Day { get; set; }
        public bool Paid { get; set; }
        public int? PaidDay { get; set; }
    }

    public class Store
    {
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public int AcademicYearId { get; set; }
        public List<School> Schools { get; set; } = new List<School>();
        public List<ClassRoom> Classes { get; set; } = new List<ClassRoom>();
        public List<Subject> Subjects { get; set; } = new List<Subject>();
        public List<Person> People { get; set; } = new List<Person>();
        public List<StaffGrade> StaffGrades { get; set; } = new List<StaffGrade>();
        public List<ClassTimetable> Timetable { get; set; } = new List<ClassTimetable>();
        public List<NoticeSeed> Notifications { get; set; } = new List<NoticeSeed>();
        public FillerSeed FillerNotifications { get; set; }
        public List<CalEvent> Events { get; set; } = new List<CalEvent>();
        public List<Agenda> Agendas { get; set; } = new List<Agenda>();
        public List<Reply> Replies { get; set; } = new List<Reply>();
        public List<Absence> Absences { get; set; } = new List<Absence>();
        public MarksData Marks { get; set; } = new MarksData();
        public FeesData Fees { get; set; } = new FeesData();

        // Runtime state of this instance: built at load or by the calls.
        public DateTime Today;
        public string FilesDir;
        public List<Notice> Notices = new List<Notice>();
        public Dictionary<string, Person> Tokens = new Dictionary<string, Person>();
        public Dictionary<string, byte[]> Uploads = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        public List<JsonNode> ErrorReports = new List<JsonNode>();
        int lastId = 1000;

        public static Store Load(string dir)
        {
            var store = JsonSerializer.Deserialize<Store>(File.ReadAllText(Path.Combine(dir, "seed.json")), Json);
            store.FilesDir = Path.Combine(dir, "files");
            store.Today = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
            store.Resolve();
            return store;
        }

        // Turns the seed's day offsets into dates and numbers the generated rows.
        void Resolve()
        {
            DateTime now = Now();
            int periodId = 1;
            foreach (var t in Timetable)
            {
                foreach (var p in t.Periods)
                {
                    p.Id = periodId++;
                }
            }
            foreach (var n in Notifications)
            {
                foreach (int to in n.To)
                {
                    Notices.Add(new Notice { UserId = to, Type = n.Type, Date = Trim(now.AddHours(-n.HoursAgo)), Body = n.Body, Images = n.Images, File = n.File, Description = n.Description });
                }
            }
            if (FillerNotifications != null)
            {
                for (int i = 1; i <= FillerNotifications.Count; i++)
                {
                    foreach (int to in FillerNotifications.To)
                    {
                        Notices.Add(new Notice { UserId = to, Type = "Text", Date = Trim(now.AddDays(-2 - i)), Body = string.Format(FillerNotifications.Text, i) });
                    }
                }
            }
            for (int i = 0; i < Notices.Count; i++)
            {
                Notices[i].Id = i + 1;
            }
            foreach (var a in Agendas)
            {
                a.Date = Today.AddDays(a.Day);
                a.Created = a.Date.AddHours(7);
                foreach (var item in a.Items)
                {
                    item.Created = a.Created;
                    if (item.Deadline.HasValue)
                    {
                        item.DeadlineDate = Today.AddDays(item.Deadline.Value).AddHours(23).AddMinutes(59);
                    }
                    if (item.File != null)
                    {
                        item.FileName = item.File;
                        item.FileExtension = Path.GetExtension(item.File);
                        item.FileSize = FileSize(item.File);
                    }
                }
            }
            foreach (var r in Replies)
            {
                r.Created = Today.AddDays(r.Day).AddHours(17);
                if (r.File != null)
                {
                    r.FileName = r.File;
                    r.FileExtension = Path.GetExtension(r.File);
                    r.FileSize = FileSize(r.File);
                }
            }
            foreach (var a in Absences)
            {
                a.Date = Today.AddDays(a.Day);
            }
        }

        static DateTime Trim(DateTime d) => new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, 0);

        public int NextId() => ++lastId;

        public double? FileSize(string name)
        {
            byte[] bytes = ReadFile(name);
            return bytes == null ? null : bytes.Length;
        }

        // A served file: uploaded or made by this instance, else one of the seed's files.
        public byte[] ReadFile(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Contains("..") || name.Contains('/') || name.Contains('\\'))
            {
                return null;
            }
            if (Uploads.TryGetValue(name, out var bytes))
            {
                return bytes;
            }
            string path = Path.Combine(FilesDir, name);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        // Keeps an uploaded or generated file under a new unique name and returns that name.
        public string SaveFile(string originalName, byte[] bytes)
        {
            var clean = new StringBuilder();
            foreach (char c in Path.GetFileName(originalName ?? "file"))
            {
                clean.Append(char.IsAsciiLetterOrDigit(c) || c == '.' || c == '-' ? c : '_');
            }
            string name = "u" + NextId() + "_" + clean;
            Uploads[name] = bytes;
            return name;
        }

        public Person Person(int id) => People.FirstOrDefault(p => p.Id == id);
        public School School(int id) => Schools.FirstOrDefault(s => s.Id == id);
        public ClassRoom ClassRoom(int id) => Classes.FirstOrDefault(c => c.Id == id);
        public string SubjectName(int id) => Subjects.FirstOrDefault(s => s.Id == id)?.Name;
        public StaffGrade StaffGrade(int? id) => StaffGrades.FirstOrDefault(g => g.Id == id);
        public Agenda Agenda(int id) => Agendas.FirstOrDefault(a => a.Id == id);

        public (Agenda, AgendaItem) FindItem(int itemId)
        {
            foreach (var a in Agendas)
            {
                var item = a.Items.FirstOrDefault(i => i.Id == itemId);
                if (item != null)
                {
                    return (a, item);
                }
            }
            return (null, null);
        }

        public List<Period> PeriodsOf(int classId, string section)
        {
            var t = Timetable.FirstOrDefault(x => x.Class == classId && SameSection(x.Section, section));
            return t == null ? new List<Period>() : t.Periods;
        }

        public List<Person> StudentsOf(int classId, string section)
        {
            return People.Where(p => p.Is("Student") && p.Class == classId && SameSection(p.Section, section)).OrderBy(p => p.FirstName).ToList();
        }

        public static bool SameSection(string a, string b) => string.Equals((a ?? "").Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);

        public string YearName()
        {
            int start = Today.Month >= 9 ? Today.Year : Today.Year - 1;
            return start + "-" + (start + 1);
        }

        // The local time without a zone, as the app writes and reads its dates.
        public static DateTime Now() => DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

        public static TimeSpan Time(string hhmm) => TimeSpan.TryParse(hhmm, CultureInfo.InvariantCulture, out var t) ? t : TimeSpan.Zero;
    }
}
