// Stands in for the school's REST server: start-up, bearer tokens, the login (POST token), the error reports and the served /files/.
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.StaticFiles;

namespace Server
{
    public static class SchoolServer
    {
        // Builds and starts a server with fresh data from the seed; the bound address is in app.Urls.
        public static WebApplication Start(string[] args)
        {
            int port = 14047;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
            }
            string dir = Path.GetDirectoryName(typeof(SchoolServer).Assembly.Location);
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = dir, Args = new[] { "--hostBuilder:reloadConfigOnChange=false" } });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            var app = builder.Build();
            var store = Store.Load(dir);
            var gate = new SemaphoreSlim(1, 1);

            // One call at a time; every api/ call but the error reports needs a token this instance issued.
            app.Use(async (ctx, next) =>
            {
                await gate.WaitAsync();
                try
                {
                    string path = ctx.Request.Path.Value ?? "";
                    if (path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase) && !IsErrorReport(path))
                    {
                        string auth = ctx.Request.Headers.Authorization.ToString();
                        Person user = null;
                        if (auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                        {
                            store.Tokens.TryGetValue(auth.Substring(7).Trim(), out user);
                        }
                        if (user == null)
                        {
                            ctx.Response.StatusCode = 401;
                            return;
                        }
                        ctx.Items["user"] = user;
                    }
                    await next();
                }
                finally
                {
                    gate.Release();
                }
            });

            app.MapPost("/token", async Task<IResult> (HttpContext c) => await Login(c, store));
            app.MapPost("/api/MobileError", async Task<IResult> (HttpContext c) => await ErrorReport(c, store, "MobileError"));
            app.MapPost("/api/NotificationError", async Task<IResult> (HttpContext c) => await ErrorReport(c, store, "NotificationError"));
            app.MapGet("/files/{name}", (string name) =>
            {
                byte[] bytes = store.ReadFile(name);
                if (bytes == null)
                {
                    return Results.NotFound();
                }
                if (!new FileExtensionContentTypeProvider().TryGetContentType(name, out string type))
                {
                    type = "application/octet-stream";
                }
                return Results.File(bytes, type);
            });
            SchoolApi.Map(app, store);
            AgendaApi.Map(app, store);
            RecordsApi.Map(app, store);

            app.StartAsync().GetAwaiter().GetResult();
            Console.WriteLine("School server listening on " + string.Join(" ", app.Urls));
            return app;
        }

        static bool IsErrorReport(string path)
        {
            return path.Equals("/api/MobileError", StringComparison.OrdinalIgnoreCase) || path.Equals("/api/NotificationError", StringComparison.OrdinalIgnoreCase);
        }

        // The password grant: one matching account gives a token; several give Multiple_Users with the list as JSON text.
        static async Task<IResult> Login(HttpContext c, Store store)
        {
            var form = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : null;
            string F(string key) => form == null ? "" : form[key].ToString().Trim();
            string userName = F("username");
            string password = F("Password");
            var matches = store.People.Where(p => p.UserName != null && string.Equals(p.UserName, userName, StringComparison.OrdinalIgnoreCase) && p.Password == password).ToList();
            if (int.TryParse(F("SchoolId"), out int schoolId))
            {
                matches = matches.Where(p => p.School == schoolId).ToList();
            }
            if (F("UserType") != "")
            {
                matches = matches.Where(p => p.Is(F("UserType"))).ToList();
            }
            if (int.TryParse(F("UserId"), out int userId))
            {
                matches = matches.Where(p => p.Id == userId).ToList();
            }
            if (matches.Count == 0)
            {
                return Results.Json(new { error = "invalid_grant", error_description = "The user name or password is incorrect." }, Store.Json, statusCode: 400);
            }
            if (matches.Count > 1)
            {
                var list = matches.Select((p, i) => new
                {
                    ID = i + 1,
                    SchoolID = p.School,
                    SchoolName = store.School(p.School)?.Name,
                    UserID = p.Id,
                    UserFName = p.FirstName,
                    UserLName = p.LastName,
                    UserType = p.Type,
                    UnreadNotification = store.Notices.Count(n => n.UserId == p.Id),
                    ImagePath = (string)null
                });
                return Results.Json(new { error = "Multiple_Users", error_description = JsonSerializer.Serialize(list, Store.Json) }, Store.Json, statusCode: 400);
            }
            Person user = matches[0];
            string token = Guid.NewGuid().ToString("N");
            store.Tokens[token] = user;
            return Results.Json(new Dictionary<string, object>
            {
                ["access_token"] = token,
                ["token_type"] = "bearer",
                ["expires_in"] = 31536000,
                ["UserId"] = user.Id,
                ["UserType"] = user.Type,
                ["SchoolID"] = user.School,
                ["SchoolName"] = store.School(user.School)?.Name,
                ["ActiveAcademicYear"] = store.AcademicYearId,
                ["Role"] = user.Role ?? "0",
                ["FullName"] = user.FullName
            }, Store.Json);
        }

        // MobileError and NotificationError reports: kept and printed, with no token needed.
        static async Task<IResult> ErrorReport(HttpContext c, Store store, string kind)
        {
            JsonNode body = await Http.ReadJson(c);
            store.ErrorReports.Add(body);
            string where = kind == "MobileError" ? Http.Str(body, "page") + " " + Http.Str(body, "Method") : Http.Str(body, "Controller") + " " + Http.Str(body, "Method");
            string message = kind == "MobileError" ? Http.Str(body, "ExceptionMsg") : Http.Str(body, "Message");
            Console.WriteLine("[" + kind + "] " + where.Trim() + ": " + (message ?? "").Replace('\n', ' ').Replace('\r', ' '));
            return Results.Ok();
        }
    }

    // Helpers for the lenient reading of the app's queries, forms and JSON bodies, and for the answers.
    public static class Http
    {
        public static Person Me(HttpContext c) => (Person)c.Items["user"];

        public static IResult Json(object value) => Results.Json(value, Store.Json);

        public static IResult Success(object result) => Json(new { code = "Success", result });

        public static IResult Error(string message) => Json(new { code = "ServerError", message });

        public static string Q(HttpContext c, string name)
        {
            foreach (var kv in c.Request.Query)
            {
                if (string.Equals(kv.Key.Trim(), name, StringComparison.OrdinalIgnoreCase))
                {
                    return kv.Value.ToString().Trim();
                }
            }
            return "";
        }

        public static int QInt(HttpContext c, string name) => int.TryParse(Q(c, name), out int v) ? v : 0;

        // The absolute URL of a served file; links that are already absolute pass through.
        public static string Url(HttpContext c, string file)
        {
            if (string.IsNullOrEmpty(file))
            {
                return null;
            }
            if (file.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || file.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return file;
            }
            return c.Request.Scheme + "://" + c.Request.Host + "/files/" + Uri.EscapeDataString(file);
        }

        public static string Icon(HttpContext c, string file) => string.IsNullOrEmpty(file) ? null : Url(c, "file-icon.png");

        // A day written as MM/dd/yyyy (any separators or digits of any script), yyyy/MM/dd or ISO.
        public static DateTime? Day(string s)
        {
            var groups = new List<int>();
            var lengths = new List<int>();
            int value = 0;
            int length = 0;
            foreach (char ch in (s ?? "") + " ")
            {
                if (char.IsDigit(ch))
                {
                    value = value * 10 + (int)char.GetNumericValue(ch);
                    length++;
                }
                else if (length > 0)
                {
                    groups.Add(value);
                    lengths.Add(length);
                    value = 0;
                    length = 0;
                }
            }
            if (groups.Count < 3)
            {
                return null;
            }
            try
            {
                return lengths[0] == 4 ? new DateTime(groups[0], groups[1], groups[2]) : new DateTime(groups[2], groups[0], groups[1]);
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        public static async Task<JsonNode> ReadJson(HttpContext c)
        {
            string text = await new StreamReader(c.Request.Body).ReadToEndAsync();
            return Parse(text);
        }

        public static JsonNode Parse(string text)
        {
            try
            {
                return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        // A member by its exact name, else by any case.
        public static JsonNode Get(JsonNode node, string name)
        {
            if (node is not JsonObject obj)
            {
                return null;
            }
            if (obj.TryGetPropertyValue(name, out JsonNode exact))
            {
                return exact;
            }
            foreach (var kv in obj)
            {
                if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase))
                {
                    return kv.Value;
                }
            }
            return null;
        }

        public static string Str(JsonNode node, string name)
        {
            JsonNode v = Get(node, name);
            if (v == null)
            {
                return null;
            }
            return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
        }

        public static int Int(JsonNode node, string name) => int.TryParse(Str(node, name), out int v) ? v : 0;

        public static int? IntOrNull(JsonNode node, string name) => int.TryParse(Str(node, name), out int v) ? v : null;

        public static bool Bool(JsonNode node, string name) => string.Equals(Str(node, name), "true", StringComparison.OrdinalIgnoreCase);

        public static DateTime? Date(JsonNode node, string name)
        {
            string s = Str(node, name);
            if (DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out DateTime d))
            {
                return d;
            }
            return null;
        }

        // The JSON objects of a body that holds one object or an array of them.
        public static List<JsonNode> Objects(JsonNode node)
        {
            if (node is JsonArray array)
            {
                return array.Where(n => n is JsonObject).ToList();
            }
            return node is JsonObject ? new List<JsonNode> { node } : new List<JsonNode>();
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = SchoolServer.Start(args);
            app.WaitForShutdown();
        }
    }
}
