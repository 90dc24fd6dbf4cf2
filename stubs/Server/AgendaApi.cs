// Stands in for the school server's agenda calls: the day's periods with their agenda entries, the entries'
// assignment items with their files, publication and reads, and the students' replies (api/Agenda, api/AssignmentStudentsAnswers).
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>
    /// Map registers the agenda routes on the web app, and every handler works on the one Store
    /// passed in. Periods pairs each period of a class section with its staff-class link and that
    /// day's entry, and both agenda lists build their rows from it. The student-side calls hide
    /// unpublished entries and record a view for each one they show. Saves go through FindOrCreate,
    /// SaveItem and SaveReply, which reuse a matching record before adding one with s.NextId().
    /// Uploaded files pass through AttachFile to s.SaveFile before their name, extension and size
    /// are set on the item or reply.
    /// </summary>
    public static class AgendaApi
    {
        public static void Map(WebApplication app, Store s)
        {
            // The student's class, one container a day; reading it counts as a view of each published entry shown.
            app.MapGet("/api/Agenda/ClassAgendaRange", (HttpContext c) =>
            {
                Person me = Http.Me(c);
                Person student = me.Is("Student") ? me : s.Person(Http.QInt(c, "StudentID"));
                int classId = Http.QInt(c, "ClassId");
                string section = Http.Q(c, "ClassSection");
                if (classId <= 0 && student != null)
                {
                    classId = student.Class;
                    section = student.Section;
                }
                DateTime from = Http.Day(Http.Q(c, "FilterDate")) ?? s.Today;
                DateTime to = Http.Day(Http.Q(c, "FilterDateTo")) ?? from;
                var days = new List<object>();
                for (DateTime day = from; day <= to && day < from.AddDays(31); day = day.AddDays(1))
                {
                    var rows = new List<object>();
                    foreach (var (p, g, a) in Periods(s, classId, section, day))
                    {
                        bool shown = a != null && a.Published;
                        if (shown)
                        {
                            View(a, student?.Id);
                            View(a, s.Person(Http.QInt(c, "ParentId"))?.Id);
                        }
                        Person staff = s.Person(g?.Staff ?? 0);
                        rows.Add(new
                        {
                            ID = shown ? a.Id : (int?)null,
                            AssignmentText = shown ? Text(a) : null,
                            Attachments = shown ? Http.Url(c, FileOf(a)) : null,
                            AttachmentsLogo = shown ? Http.Icon(c, FileOf(a)) : null,
                            Staff_Grade_ID = g?.Id,
                            CreatedDate = shown ? a.Created : (DateTime?)null,
                            AcademicYearID = s.AcademicYearId,
                            IsAllDay = false,
                            Detail = (string)null,
                            TimeTableID = p.Id,
                            TableName = s.ClassRoom(classId)?.Name + " " + section,
                            PeriodName = p.Name,
                            WeekDay = day.DayOfWeek.ToString(),
                            StartTime = Store.Time(p.Start),
                            EndTime = Store.Time(p.End),
                            IsBreak = p.Break,
                            StaffGradeID = g?.Id,
                            staff_id = staff?.Id,
                            staff_fname = staff?.FirstName,
                            staff_lname = staff?.LastName,
                            grade_Id = classId,
                            grade_name = s.ClassRoom(classId)?.Name,
                            grade_section = section,
                            Subject_ID = g?.Subject,
                            SubjectName = g == null ? null : s.SubjectName(g.Subject),
                            TimeTable_ID = p.Id,
                            IsPublished = shown
                        });
                    }
                    days.Add(new { Date = day, Data = rows });
                }
                return Http.Json(days);
            });

            // The items of a published entry, each with the student's reply or an empty one that names the item.
            app.MapGet("/api/AssignmentStudentsAnswers/GetListOfStudentAnswers", (HttpContext c) =>
            {
                Person me = Http.Me(c);
                int studentId = me.Is("Student") ? me.Id : Http.QInt(c, "StudentID");
                Agenda a = s.Agenda(Http.QInt(c, "AgendaID"));
                if (a == null || !a.Published)
                {
                    return Http.Success(new object[0]);
                }
                View(a, studentId);
                return Http.Success(a.Items.Select(item =>
                {
                    Reply r = s.Replies.FirstOrDefault(x => x.Item == item.Id && x.Student == studentId);
                    object reply = r != null ? ReplyJson(c, a, r) : new { ID = 0, StudentId = studentId, AssignmentId = a.Id, AssignmentAttachmentId = item.Id, IsDeleted = false, IsGetter = true };
                    return ItemJson(c, a, item, reply);
                }).ToList());
            });

            app.MapPost("/api/AssignmentStudentsAnswers/ReadUploadFile", async Task<IResult> (HttpContext c) => await ReadUpload(c));
            app.MapPost("/api/Agenda/ReadUploadFile", async Task<IResult> (HttpContext c) => await ReadUpload(c));

            // A reply with a new file; the app names the JSON part "data[AssignmentStudentsAnswers]".
            app.MapPost("/api/AssignmentStudentsAnswers/UpdateStudentAnswer", async Task<IResult> (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                string json = form.Where(kv => kv.Key.StartsWith("data[AssignmentStudentsAnswers", StringComparison.OrdinalIgnoreCase)).Select(kv => kv.Value.ToString()).FirstOrDefault();
                Reply r = SaveReply(s, Http.Me(c), Http.Objects(Http.Parse(json)).FirstOrDefault());
                if (r == null)
                {
                    return Results.BadRequest(new { code = "ServerError" });
                }
                await AttachFile(s, form.Files.GetFile("File") ?? form.Files.FirstOrDefault(), (name, original, size) =>
                {
                    r.File = name;
                    r.FileName = original;
                    r.FileExtension = Path.GetExtension(original);
                    r.FileSize = size;
                });
                return Http.Success(ReplyJson(c, s.FindItem(r.Item).Item1, r));
            });

            // Replies whose text changed; their files stay.
            app.MapPost("/api/AssignmentStudentsAnswers/UpdateAssignmentStudentsAnswers", async Task<IResult> (HttpContext c) =>
            {
                var saved = Http.Objects(await Http.ReadJson(c)).Select(j => SaveReply(s, Http.Me(c), j)).ToList();
                return saved.Count > 0 && saved.All(r => r != null) ? Http.Success(saved.Select(r => r.Id).ToList()) : Http.Error("Unknown assignment");
            });

            app.MapPost("/api/AssignmentStudentsAnswers/DeleteOnlyFileStudentAttchament", (HttpContext c) =>
            {
                Reply r = s.Replies.FirstOrDefault(x => x.Id == Http.QInt(c, "Id"));
                if (r == null)
                {
                    return Http.Error("Unknown reply");
                }
                r.File = null;
                r.FileName = null;
                r.FileExtension = null;
                r.FileSize = null;
                r.Updated = Store.Now();
                return Http.Success(r.Id);
            });

            app.MapGet("/api/AssignmentStudentsAnswers/ShowStudentsAnswers", (HttpContext c) =>
            {
                var (a, item) = s.FindItem(Http.QInt(c, "AgendaAttachmentID"));
                var replies = item == null ? new List<Reply>() : s.Replies.Where(r => r.Item == item.Id).OrderBy(r => r.Created).ToList();
                return Http.Success(new
                {
                    Count = replies.Count,
                    data = replies.Select(r => new
                    {
                        AssignmentStudentsAnswersID = r.Id,
                        StudentID = r.Student,
                        FullName = s.Person(r.Student)?.FullName,
                        AssignmentText = r.Text,
                        Attachments = Http.Url(c, r.File),
                        r.FileName,
                        r.TeacherComment,
                        r.FileSize,
                        CreatedDate = r.Created,
                        UpdatedDate = r.Updated
                    }).ToList()
                });
            });

            // A class's periods on a day for a staff member, with the entries and what the member may do with them.
            app.MapGet("/api/Agenda/ClassAgenda", (HttpContext c) =>
            {
                Person me = Http.Me(c);
                int classId = Http.QInt(c, "ClassId");
                string section = Http.Q(c, "ClassSection");
                DateTime day = Http.Day(Http.Q(c, "FilterDate")) ?? s.Today;
                StaffClassRights rights = Rights(me, classId, section);
                return Http.Json(Periods(s, classId, section, day).Select(row =>
                {
                    var (p, g, a) = row;
                    Person staff = s.Person(g?.Staff ?? 0);
                    bool own = g != null && (g.Staff == me.Id || me.Role == "1");
                    bool published = a != null && a.Published;
                    return new
                    {
                        TimeTableID = p.Id,
                        TableName = s.ClassRoom(classId)?.Name + " " + section,
                        PeriodName = p.Name,
                        WeekDay = day.DayOfWeek.ToString(),
                        StartTime = Store.Time(p.Start),
                        EndTime = Store.Time(p.End),
                        IsBreak = p.Break,
                        StaffGradeID = g?.Id,
                        staff_id = staff?.Id,
                        staff_fname = staff?.FirstName,
                        staff_lname = staff?.LastName,
                        IsPublished = a?.Published,
                        grade_Id = classId,
                        grade_name = s.ClassRoom(classId)?.Name,
                        grade_section = section,
                        Subject_ID = g?.Subject,
                        SubjectName = g == null ? null : s.SubjectName(g.Subject),
                        TimeTable_ID = p.Id,
                        AcademicYearID = s.AcademicYearId,
                        ID = a?.Id,
                        AssignmentText = a == null ? null : Text(a),
                        Attachments = a == null ? null : Http.Url(c, FileOf(a)),
                        staff_grade_Id = g?.Id,
                        CreatedDate = a?.Created,
                        DueDate = day,
                        AttachmentsLogo = a == null ? null : Http.Icon(c, FileOf(a)),
                        IsAllDay = false,
                        Detail = (string)null,
                        CanAdd = own && rights.CanAdd,
                        CanEdit = own && rights.CanEdit && !published,
                        CanPublish = own && rights.CanPublish
                    };
                }).ToList());
            });

            app.MapGet("/api/Agenda/GetAgendaViews", (HttpContext c) =>
            {
                Agenda a = s.Agenda(Http.QInt(c, "agendaID"));
                var viewers = (a?.Views ?? new List<int>()).Select(id => s.Person(id)).Where(p => p != null).ToList();
                return Http.Json(new
                {
                    Id = a?.Id ?? 0,
                    students = viewers.Where(p => p.Is("Student")).Select(p => new { p.Id, p.FirstName, p.FatherName, p.LastName, ImagePath = (string)null }).ToList(),
                    parents = viewers.Where(p => p.Is("Parent")).Select(p => new { ID = p.Id, Fname = p.FirstName, Lname = p.LastName, ImagePath = (string)null }).ToList()
                });
            });

            app.MapGet("/api/Agenda/GetListAssignmentAttachments", (HttpContext c) =>
            {
                Agenda a = s.Agenda(Http.QInt(c, "AgendaId"));
                return Http.Success(a == null ? new List<object>() : a.Items.Select(item => ItemJson(c, a, item, null)).ToList());
            });

            app.MapPost("/api/Agenda/Publish", async Task<IResult> (HttpContext c) => await Publish(c, s, true));
            app.MapPost("/api/Agenda/UnPublish", async Task<IResult> (HttpContext c) => await Publish(c, s, false));

            // Saves one item, with or without a new file; data[ID] 0 creates the entry for the period's link and date.
            app.MapPost("/api/Agenda/UpdateAgenda", async Task<IResult> (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                string F(string key) => form[key].ToString().Trim();
                JsonNode itemJson = Http.Objects(Http.Parse(form["data[AssignmentAttachments]"].ToString())).FirstOrDefault();
                int.TryParse(F("data[ID]"), out int agendaId);
                Agenda a = s.Agenda(agendaId != 0 ? agendaId : Http.Int(itemJson, "AssignmentId"));
                if (a == null)
                {
                    int.TryParse(F("data[Staff_Grade_ID]"), out int link);
                    a = FindOrCreate(s, link, Http.Day(F("data[DueDate]")) ?? s.Today, F("data[IsPublished]") == "True");
                }
                if (a == null || itemJson == null)
                {
                    return Results.BadRequest(new { code = "ServerError", message = "Unknown period or item" });
                }
                AgendaItem item = SaveItem(s, a, itemJson);
                await AttachFile(s, form.Files.GetFile("File") ?? form.Files.FirstOrDefault(), (name, original, size) =>
                {
                    item.File = name;
                    item.FileName = original;
                    item.FileExtension = Path.GetExtension(original);
                    item.FileSize = size;
                });
                return Http.Success(new { a.Id, AssignmentText = Text(a), Staff_Grade_ID = a.StaffGrade, DueDate = a.Date, IsPublished = a.Published, CreatedDate = a.Created });
            });

            // Items saved without a new file; an item with ID 0 is added to the entry it names.
            app.MapPost("/api/Agenda/UpdateAssignmentAttachments", async Task<IResult> (HttpContext c) =>
            {
                int saved = 0;
                foreach (JsonNode j in Http.Objects(await Http.ReadJson(c)))
                {
                    Agenda a = Http.Int(j, "ID") != 0 ? s.FindItem(Http.Int(j, "ID")).Item1 : s.Agenda(Http.Int(j, "AssignmentId"));
                    if (a != null && SaveItem(s, a, j) != null)
                    {
                        saved++;
                    }
                }
                return saved > 0 ? Http.Success(saved) : Http.Error("Unknown assignment");
            });

            app.MapPost("/api/Agenda/DeleteOnlyFileAttchament", (HttpContext c) =>
            {
                AgendaItem item = s.FindItem(Http.QInt(c, "Id")).Item2;
                if (item == null)
                {
                    return Http.Error("Unknown assignment");
                }
                item.File = null;
                item.FileName = null;
                item.FileExtension = null;
                item.FileSize = null;
                item.Updated = Store.Now();
                return Http.Success(item.Id);
            });

            // Deletes one item, and the entry with its last item.
            app.MapPost("/api/Agenda/DeleteOneAttchament", (HttpContext c) =>
            {
                var (a, item) = s.FindItem(Http.QInt(c, "Id"));
                if (item == null)
                {
                    return Http.Json(new { code = "ServerError", DeleteAgenda = false });
                }
                a.Items.Remove(item);
                s.Replies.RemoveAll(r => r.Item == item.Id);
                bool deleteAgenda = a.Items.Count == 0;
                if (deleteAgenda)
                {
                    s.Agendas.Remove(a);
                }
                return Http.Json(new { code = "Success", DeleteAgenda = deleteAgenda });
            });

            // The simple agenda editor: the entry's own text, publication and file ("base64,name" or its URL).
            app.MapPost("/api/Agenda", async Task<IResult> (HttpContext c) => SaveAgenda(c, s, await Http.ReadJson(c), false));
            app.MapPost("/api/Agenda/EditAgenda", async Task<IResult> (HttpContext c) => SaveAgenda(c, s, await Http.ReadJson(c), true));
        }

        // The periods of a class section on a day, each with its staff-class link and that day's entry.
        static List<(Period, StaffGrade, Agenda)> Periods(Store s, int classId, string section, DateTime day)
        {
            return s.PeriodsOf(classId, section).Select(p =>
            {
                StaffGrade g = s.StaffGrade(p.StaffGrade);
                Agenda a = g == null ? null : s.Agendas.FirstOrDefault(x => x.StaffGrade == g.Id && x.Date == day.Date);
                return (p, g, a);
            }).ToList();
        }

        static StaffClassRights Rights(Person me, int classId, string section)
        {
            return me.Classes.FirstOrDefault(r => r.Class == classId && Store.SameSection(r.Section, section)) ?? new StaffClassRights();
        }

        static void View(Agenda a, int? personId)
        {
            if (personId.HasValue && personId.Value != 0 && !a.Views.Contains(personId.Value))
            {
                a.Views.Add(personId.Value);
            }
        }

        // What the agenda lists show of an entry: its own text and file, else its first item's.
        static string Text(Agenda a) => !string.IsNullOrEmpty(a.Text) ? a.Text : a.Items.FirstOrDefault()?.Text;

        static string FileOf(Agenda a) => a.File ?? a.Items.FirstOrDefault(i => i.File != null)?.File;

        static object ItemJson(HttpContext c, Agenda a, AgendaItem item, object reply)
        {
            return new
            {
                ID = item.Id,
                AssignmentId = a.Id,
                AssignmentText = item.Text,
                Attachments = Http.Url(c, item.File),
                item.FileName,
                item.FileExtension,
                item.FileSize,
                DeadlinedDate = item.DeadlineDate,
                AllowStudentReplay = item.AllowReply,
                CreatedDate = item.Created,
                UpdatedDate = item.Updated,
                IsDeleted = false,
                ChangeFile = (bool?)null,
                IsPublished = a.Published,
                FromMobile = false,
                AssignmentStudentsAnswers = reply
            };
        }

        static object ReplyJson(HttpContext c, Agenda a, Reply r)
        {
            return new
            {
                ID = r.Id,
                StudentId = r.Student,
                AssignmentId = a?.Id ?? 0,
                AssignmentAttachmentId = r.Item,
                AssignmentText = r.Text,
                Attachments = Http.Url(c, r.File),
                r.FileName,
                r.FileExtension,
                r.FileSize,
                r.TeacherComment,
                CreatedDate = r.Created,
                UpdatedDate = r.Updated,
                IsDeleted = false,
                IsGetter = true,
                ChangeFile = (bool?)null
            };
        }

        // Echoes the name, extension and size of a picked file; the app uploads it again when it saves.
        static async Task<IResult> ReadUpload(HttpContext c)
        {
            IFormFile file = null;
            if (c.Request.HasFormContentType)
            {
                var form = await c.Request.ReadFormAsync();
                file = form.Files.GetFile("File") ?? form.Files.FirstOrDefault();
            }
            if (file == null)
            {
                return Http.Error("No file");
            }
            return Http.Success(new { file.FileName, FileExtension = Path.GetExtension(file.FileName), FileSize = (double)file.Length });
        }

        static async Task AttachFile(Store s, IFormFile file, Action<string, string, double> set)
        {
            if (file == null)
            {
                return;
            }
            using var memory = new MemoryStream();
            await file.CopyToAsync(memory);
            string original = Path.GetFileName(file.FileName ?? "file");
            set(s.SaveFile(original, memory.ToArray()), original, memory.Length);
        }

        // Creates or updates a student's reply from the app's AssignmentStudentsAnswers JSON.
        static Reply SaveReply(Store s, Person me, JsonNode j)
        {
            if (j == null)
            {
                return null;
            }
            int studentId = me.Is("Student") ? me.Id : Http.Int(j, "StudentId");
            Reply r = s.Replies.FirstOrDefault(x => x.Id == Http.Int(j, "ID") && x.Id != 0);
            if (r == null)
            {
                int itemId = Http.Int(j, "AssignmentAttachmentId");
                if (s.FindItem(itemId).Item2 == null)
                {
                    return null;
                }
                r = s.Replies.FirstOrDefault(x => x.Item == itemId && x.Student == studentId);
                if (r == null)
                {
                    r = new Reply { Id = s.NextId(), Item = itemId, Student = studentId, Created = Store.Now() };
                    s.Replies.Add(r);
                }
            }
            else
            {
                r.Updated = Store.Now();
            }
            r.Text = Http.Str(j, "AssignmentText");
            return r;
        }

        // Creates or updates an item from the app's AssignmentAttachments JSON; its file is left as it is.
        static AgendaItem SaveItem(Store s, Agenda a, JsonNode j)
        {
            AgendaItem item = s.FindItem(Http.Int(j, "ID")).Item2;
            if (item == null)
            {
                item = new AgendaItem { Id = s.NextId(), Created = Store.Now() };
                a.Items.Add(item);
            }
            else
            {
                item.Updated = Store.Now();
            }
            item.Text = Http.Str(j, "AssignmentText");
            item.DeadlineDate = Http.Date(j, "DeadlinedDate");
            item.AllowReply = Http.Bool(j, "AllowStudentReplay");
            return item;
        }

        static Agenda FindOrCreate(Store s, int link, DateTime day, bool published)
        {
            if (s.StaffGrade(link) == null)
            {
                return null;
            }
            Agenda a = s.Agendas.FirstOrDefault(x => x.StaffGrade == link && x.Date == day.Date);
            if (a == null)
            {
                a = new Agenda { Id = s.NextId(), StaffGrade = link, Date = day.Date, Published = published, Created = Store.Now() };
                s.Agendas.Add(a);
            }
            return a;
        }

        static async Task<IResult> Publish(HttpContext c, Store s, bool publish)
        {
            Person me = Http.Me(c);
            var ids = (await Http.ReadJson(c) as JsonArray ?? new JsonArray()).Select(n => int.TryParse(n?.ToString(), out int id) ? id : 0);
            int done = 0;
            foreach (Agenda a in ids.Select(id => s.Agenda(id)).Where(a => a != null))
            {
                StaffGrade g = s.StaffGrade(a.StaffGrade);
                if ((g.Staff == me.Id || me.Role == "1") && Rights(me, g.Class, g.Section).CanPublish)
                {
                    a.Published = publish;
                    done++;
                }
            }
            return done > 0 ? Http.Success(done) : Http.Error("Not allowed");
        }

        static IResult SaveAgenda(HttpContext c, Store s, JsonNode j, bool edit)
        {
            Agenda a = edit ? s.Agenda(Http.Int(j, "Id")) : FindOrCreate(s, Http.Int(j, "Staff_Grade_ID"), Http.Day(Http.Str(j, "DueDate")) ?? s.Today, false);
            if (a == null)
            {
                return Results.BadRequest(new { code = "ServerError", message = "Unknown agenda or period" });
            }
            a.Text = Http.Str(j, "AssignmentText");
            a.Published = Http.Bool(j, "IsPublished");
            string attachment = Http.Str(j, "Attachments");
            if (string.IsNullOrEmpty(attachment))
            {
                a.File = null;
            }
            else if (!attachment.StartsWith("http", StringComparison.OrdinalIgnoreCase) && attachment.Contains(','))
            {
                int comma = attachment.IndexOf(',');
                try
                {
                    a.File = s.SaveFile(attachment.Substring(comma + 1), Convert.FromBase64String(attachment.Substring(0, comma)));
                }
                catch (FormatException)
                {
                    return Results.BadRequest(new { code = "ServerError", message = "Bad attachment" });
                }
            }
            return Http.Success(new { a.Id, IsPublished = a.Published });
        }
    }
}
