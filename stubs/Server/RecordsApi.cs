// Stands in for the school server's attendance, marks (with the report-card PDF), fees and staff-class calls.
using System.Globalization;
using System.Text.Json;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace Server
{
    public static class RecordsApi
    {
        public static void Map(WebApplication app, Store s)
        {
            // A student's own absences (a parent or staff member may ask for a given student).
            app.MapGet("/api/Attendance/{id:int}", (HttpContext c, int id) =>
            {
                Person me = Http.Me(c);
                int studentId = me.Is("Student") ? me.Id : id;
                int row = 1;
                return Http.Json(s.Absences.Where(a => a.Student == studentId).OrderByDescending(a => a.Date).Select(a => new
                {
                    RowNumber = row++,
                    SubjectName = (string)null,
                    StaffName = (string)null,
                    PeriodName = (string)null,
                    WeekDay = a.Date.DayOfWeek.ToString(),
                    StartTime = TimeSpan.Zero,
                    EndTime = TimeSpan.Zero,
                    a.Id,
                    AbsenceDay = a.Date,
                    AbsenceReason = a.Reason,
                    std_id = a.Student,
                    AttendanceID = a.Id
                }).ToList());
            });

            app.MapGet("/api/Attendance/GetStudentsMobile", (HttpContext c) =>
            {
                DateTime day = Http.Day(Http.Q(c, "day")) ?? s.Today;
                return Http.Json(s.StudentsOf(Http.QInt(c, "ClassId"), Http.Q(c, "section")).Select(p =>
                {
                    Absence a = s.Absences.FirstOrDefault(x => x.Student == p.Id && x.Date == day);
                    return new
                    {
                        StudentID = p.Id,
                        p.FirstName,
                        p.LastName,
                        attendance = a == null ? null : AttendanceJson(s, a),
                        attendances = new object[0]
                    };
                }).ToList());
            });

            // Marks a student absent for a day; the answer is the bare new id.
            app.MapPost("/api/Attendance", async Task<IResult> (HttpContext c) =>
            {
                var body = await Http.ReadJson(c);
                Person student = s.Person(Http.Int(body, "StudentId"));
                DateTime? day = Http.Day(Http.Str(body, "AbsenceDay"));
                if (student == null || day == null || !CanChangeAttendance(s, Http.Me(c), student))
                {
                    return Results.BadRequest();
                }
                Absence a = s.Absences.FirstOrDefault(x => x.Student == student.Id && x.Date == day.Value);
                if (a == null)
                {
                    string reason = Http.Str(body, "AbsenceReason");
                    a = new Absence { Id = s.NextId(), Student = student.Id, Date = day.Value, Reason = string.IsNullOrEmpty(reason) ? "-" : reason };
                    a.StaffGrade = s.StaffGrades.FirstOrDefault(g => g.Staff == Http.Me(c).Id && g.Class == student.Class && Store.SameSection(g.Section, student.Section))?.Id;
                    s.Absences.Add(a);
                }
                return Results.Text(a.Id.ToString(CultureInfo.InvariantCulture), "application/json");
            });

            // The app deletes with a GET.
            app.MapGet("/api/Attendance/DeleteAttendance", (HttpContext c) =>
            {
                Absence a = s.Absences.FirstOrDefault(x => x.Id == Http.QInt(c, "id"));
                if (a == null)
                {
                    return Results.NotFound();
                }
                if (!CanChangeAttendance(s, Http.Me(c), s.Person(a.Student)))
                {
                    return Results.BadRequest();
                }
                s.Absences.Remove(a);
                return Results.Ok();
            });

            app.MapGet("/api/StaffClass/GetClassAndEnrollment", (HttpContext c) =>
            {
                Person me = Http.Me(c);
                return Http.Json(me.Classes.Select(r =>
                {
                    ClassRoom room = s.ClassRoom(r.Class);
                    return new
                    {
                        StaffId = me.Id,
                        ClassId = r.Class,
                        ClassName = room?.Name,
                        GradeSection = r.Section,
                        AcademicYearID = s.AcademicYearId,
                        Cycle = room?.Cycle,
                        CycleId = 1,
                        IsEnrollment = false,
                        IsStaffClass = true,
                        HasPermissionToAddAgenda = r.CanAdd,
                        r.CanChangeAttendance
                    };
                }).ToList());
            });

            app.MapGet("/api/GradeSubject/StudentMarks", (HttpContext c) =>
            {
                Person student = StudentOf(s, c, "studentId");
                return Http.Json(MarksJson(s, student));
            });

            app.MapGet("/api/GradeSubject/PrintStudentMarksMobile", (HttpContext c) =>
            {
                Person student = StudentOf(s, c, "studentId");
                string name = s.SaveFile("report-card-" + student.Id + ".pdf", ReportCard(s, student));
                return Results.Text(JsonSerializer.Serialize(Http.Url(c, name)), "application/json");
            });

            // The app reads this answer as a JSON string that holds the JSON of the fees.
            app.MapGet("/api/StudentFees/GetStudentFeesByParent", (HttpContext c) =>
            {
                Person me = Http.Me(c);
                Person parent = me.Is("Parent") ? me : s.Person(Http.QInt(c, "ParentId"));
                var fees = new List<object>();
                foreach (int childId in parent?.Children ?? new List<int>())
                {
                    FeeAccount account = s.Fees.Accounts.FirstOrDefault(a => a.Student == childId);
                    Person child = s.Person(childId);
                    if (account != null && child != null)
                    {
                        fees.Add(FeesJson(s, account, child));
                    }
                }
                return Http.Json(JsonSerializer.Serialize(new { studentFees = fees }, Store.Json));
            });
        }

        static bool CanChangeAttendance(Store s, Person me, Person student)
        {
            return student != null && me.Classes.Any(r => r.CanChangeAttendance && r.Class == student.Class && Store.SameSection(r.Section, student.Section));
        }

        static object AttendanceJson(Store s, Absence a)
        {
            return new { a.Id, AbsenceDay = a.Date, AbsenceReason = a.Reason, StudentId = a.Student, StaffGradeId = a.StaffGrade, AcademicYearID = s.AcademicYearId };
        }

        // The student of the token, or for another user the student named in the query.
        static Person StudentOf(Store s, HttpContext c, string queryName)
        {
            Person me = Http.Me(c);
            return me.Is("Student") ? me : s.Person(Http.QInt(c, queryName)) ?? me;
        }

        // A subject's mark in a term: its own mark in a leaf term, else the mean over the child terms,
        // and for a subject with sub-subjects the mean over them. Null when there is no mark.
        static double? Mark(Store s, StudentMarks marks, MarkSubject subject, MarkTerm term)
        {
            if (marks == null)
            {
                return null;
            }
            if (subject.Children.Count > 0)
            {
                return Mean(subject.Children.Select(x => Mark(s, marks, x, term)));
            }
            if (term.Children.Count > 0)
            {
                return Mean(term.Children.Select(t => Mark(s, marks, subject, t)));
            }
            if (marks.Marks.TryGetValue(subject.Id.ToString(), out var byTerm) && byTerm.TryGetValue(term.Id.ToString(), out double mark))
            {
                return mark;
            }
            return null;
        }

        static double? Mean(IEnumerable<double?> values)
        {
            var known = values.Where(v => v.HasValue).Select(v => v.Value).ToList();
            return known.Count == 0 ? null : Math.Round(known.Average(), 1);
        }

        // A term's total: the mean of the subjects' marks scaled to the total's maximum.
        static double? TermMark(Store s, StudentMarks marks, MarkTerm term)
        {
            return Mean(s.Marks.Subjects.Select(x => Mark(s, marks, x, term) * s.Marks.MaxMark / x.MaxMark));
        }

        static object MarksJson(Store s, Person student)
        {
            MarksData m = s.Marks;
            StudentMarks marks = m.Students.FirstOrDefault(x => x.Student == student.Id);
            if (marks == null)
            {
                return new { Totals = new { m.MaxMark, m.PassMark, StudentTermMark = new object[0] }, ClassSubjects = new object[0] };
            }
            object SubjectJson(MarkSubject x) => new
            {
                SubjectID = x.Id,
                SubjectName = x.Name,
                x.MaxMark,
                x.PassMark,
                Remark = x.Remark ?? "",
                StudentTermMark = m.Terms.Select(t => new
                {
                    ID = t.Id,
                    Mark = Mark(s, marks, x, t) ?? 0,
                    Child = t.Children.Select(ct => new { ID = ct.Id, Mark = Mark(s, marks, x, ct) ?? 0 }).ToList()
                }).ToList(),
                Child = x.Children.Select(SubjectJson).ToList()
            };
            return new
            {
                Totals = new
                {
                    m.MaxMark,
                    m.PassMark,
                    StudentTermMark = m.Terms.Select(t => new
                    {
                        ID = t.Id,
                        t.Name,
                        Mark = TermMark(s, marks, t) ?? 0,
                        IsPublished = t.Published,
                        Child = t.Children.Select(ct => new { ID = ct.Id, ct.Name, Mark = TermMark(s, marks, ct) ?? 0, IsPublished = ct.Published }).ToList()
                    }).ToList()
                },
                ClassSubjects = m.Subjects.Select(SubjectJson).ToList()
            };
        }

        // A one-page PDF of the student's published marks, written with the standard Helvetica font.
        static byte[] ReportCard(Store s, Person student)
        {
            var builder = new PdfDocumentBuilder();
            var font = builder.AddStandard14Font(Standard14Font.Helvetica);
            var bold = builder.AddStandard14Font(Standard14Font.HelveticaBold);
            var page = builder.AddPage(PageSize.A4);
            double y = 790;
            void Line(string text, double size, PdfDocumentBuilder.AddedFont f, double x = 50)
            {
                page.AddText(text, size, new PdfPoint(x, y), f);
                y -= size + 8;
            }
            ClassRoom room = s.ClassRoom(student.Class);
            Line(s.School(student.School)?.Name ?? "School", 16, bold);
            Line("Report card " + s.YearName(), 14, bold);
            Line("Student: " + student.FirstName + " " + student.FatherName + " " + student.LastName, 12, font);
            Line("Class: " + room?.Name + " " + student.Section, 12, font);
            y -= 10;
            StudentMarks marks = s.Marks.Students.FirstOrDefault(x => x.Student == student.Id);
            var terms = s.Marks.Terms.SelectMany(t => new[] { t }.Concat(t.Children)).Where(t => t.Published).ToList();
            if (marks == null || terms.Count == 0)
            {
                Line("No marks have been published yet.", 12, font);
            }
            foreach (MarkTerm term in marks == null ? new List<MarkTerm>() : terms)
            {
                Line(term.Name + "    total " + Format(TermMark(s, marks, term)) + " / " + Format(s.Marks.MaxMark), 12, bold);
                foreach (MarkSubject subject in s.Marks.Subjects.SelectMany(x => new[] { x }.Concat(x.Children)))
                {
                    bool child = !s.Marks.Subjects.Contains(subject);
                    double? mark = Mark(s, marks, subject, term);
                    string flag = mark < subject.PassMark ? "   (below the pass mark " + Format(subject.PassMark) + ")" : "";
                    Line(subject.Name + ": " + Format(mark) + " / " + Format(subject.MaxMark) + flag, 11, font, child ? 90 : 70);
                }
                y -= 6;
            }
            return builder.Build();
        }

        static string Format(double? value) => value.HasValue ? value.Value.ToString("0.#", CultureInfo.InvariantCulture) : "-";

        static object FeesJson(Store s, FeeAccount account, Person child)
        {
            var classFees = s.Fees.ClassFees.Where(f => f.Class == child.Class).ToList();
            double total = classFees.Sum(f => f.Amount) + account.Extras.Sum(f => f.Amount);
            double paid = account.Payments.Where(p => p.Paid).Sum(p => p.Amount);
            ClassRoom room = s.ClassRoom(child.Class);
            var classJson = new { Id = child.Class, ClassName = room?.Name };
            return new
            {
                ID = account.Id,
                StudentName = child.FirstName + " " + child.FatherName + " " + child.LastName,
                ImagePath = (string)null,
                Total_Payments = total,
                Total_Paid_Payments = paid,
                Remaining_Amount = total - paid,
                AcadamicYearName = s.YearName(),
                StudentAcademicYear = new { account.Id, StudentId = child.Id, ClassId = child.Class, Section = child.Section, AcademicYearID = s.AcademicYearId },
                StudentFeesInfo = account.Extras.Select(f => new { ID = f.Id, StudentAcademicID = account.Id, f.Description, f.Amount }).ToList(),
                StudentPayments = account.Payments.Select(p => new
                {
                    ID = p.Id,
                    StudentAcademicID = account.Id,
                    p.Amount,
                    DateAdded = s.Today.AddDays(p.Day),
                    IsPaid = p.Paid,
                    PaidDate = p.Paid && p.PaidDay.HasValue ? s.Today.AddDays(p.PaidDay.Value) : (DateTime?)null
                }).ToList(),
                ClassFeesList = classFees.Select((f, i) => new { ID = f.Id, ClassID = f.Class, Class = classJson, f.Description, f.Amount, Ordering = i + 1 }).ToList()
            };
        }
    }
}
