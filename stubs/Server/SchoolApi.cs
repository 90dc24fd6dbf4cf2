// Stands in for the school server's profile, notification and calendar calls (api/School, api/Notifications, api/CalendarEvent).
using System.Text.Json;

namespace Server
{
    public static class SchoolApi
    {
        public static void Map(WebApplication app, Store s)
        {
            app.MapGet("/api/School/Profile", (HttpContext c) =>
            {
                School school = s.School(Http.Me(c).School);
                int blockId = 1;
                return Http.Json(new
                {
                    school.Name,
                    school.Email,
                    DateAdded = new DateTime(1987, 9, 1),
                    SchoolLogoPath = Http.Url(c, school.Logo),
                    SchoolCoverPath = Http.Url(c, school.Cover),
                    SchoolWebSite = school.WebSite,
                    MessegesText = (string)null,
                    MessagesIcon = (string)null,
                    MessegesHeader = (string)null,
                    calendarIcon = (string)null,
                    calendarText = (string)null,
                    ProfileTopics = school.Topics.Select((t, i) => new
                    {
                        ID = t.Id,
                        t.Name,
                        Order = i + 1,
                        TopicsData = t.Items.Select((item, j) => new
                        {
                            ID = item.Id,
                            item.Title,
                            Status = "Active",
                            Date = (DateTime?)null,
                            ProfileTopicID = t.Id,
                            Order = j + 1,
                            Icon = Http.Url(c, item.Icon),
                            Data = item.Data.Select(b => new
                            {
                                id = blockId++,
                                text = b.Text ?? "",
                                imagePath = Http.Url(c, b.Image),
                                caption = b.Caption,
                                istext = b.Image == null,
                                isImage = b.Image != null
                            }).ToList()
                        }).ToList()
                    }).ToList(),
                    SchoolSocialMedia = school.Social.Select(m => new { Icon = Http.Url(c, m.Icon), m.Link }).ToList()
                });
            });

            // Newest first; the app pages through them itself.
            app.MapGet("/api/Notifications/UserNotification", (HttpContext c) =>
            {
                Person me = Http.Me(c);
                return Http.Json(s.Notices.Where(n => n.UserId == me.Id).OrderByDescending(n => n.Date).Select(n => new
                {
                    n.Id,
                    UserId = me.Id,
                    UserRole = me.Type,
                    MessageBody = n.Type == "Image" ? JsonSerializer.Serialize(n.Images.Select(i => Http.Url(c, i))) : n.Type == "file" ? Http.Url(c, n.File) : n.Body,
                    MStatus = "Sent",
                    DateAdded = n.Date,
                    MType = n.Type,
                    Staff_id = (int?)null,
                    M_Status = "Unread",
                    Mdescription = n.Description,
                    fileExt = n.Type == "file" ? Http.Icon(c, n.File) : null
                }).ToList());
            });

            app.MapGet("/api/CalendarEvent", (HttpContext c) =>
            {
                return Http.Json(s.Events.Where(e => e.School == Http.Me(c).School).Select(e => new
                {
                    e.Id,
                    e.Title,
                    StartDate = s.Today.AddDays(e.Day) + Store.Time(e.Start),
                    EndDate = s.Today.AddDays(e.EndDay ?? e.Day) + Store.Time(e.End),
                    IsAllDay = e.AllDay,
                    backgroundColor = e.Color,
                    OccuranceID = (Guid?)null,
                    AddedBy = "School office",
                    CalendarEventDescriptionList = e.Blocks?.Select((b, i) => new
                    {
                        Id = i + 1,
                        text = b.Text ?? "",
                        imagePath = Http.Url(c, b.Image),
                        caption = b.Caption,
                        istext = b.Image == null,
                        isImage = b.Image != null
                    }).ToList(),
                    Detail = (string)null
                }).ToList());
            });
        }
    }
}
