// Stand-in for the school's web service and Google Calendar (stubs/SchoolServer): the server itself (see Program.cs).
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SchoolServer
{
    /// <summary>
    /// The stand-in server. Start serves on a background thread; Dispose stops it. Data files are
    /// read on every request, so an edited file (for example data/update.json) is served at once.
    /// </summary>
    public sealed class Server : IDisposable
    {
        /// <summary>Items per page of the news, events, activities, clubs and class photo lists.</summary>
        public const int PageSize = 3;

        /// <summary>Where SMS codes, registrations and contact messages are written.</summary>
        public TextWriter Log { get; set; } = Console.Out;

        /// <summary>The listener prefix, always ending in "/".</summary>
        public string Prefix { get; }

        /// <summary>The folder holding the data files and the static files (uploads/…).</summary>
        public string DataDir { get; }

        private static readonly string[] MemberTypes = { "Family", "Student", "Teacher", "Staff", "Admin" };
        private static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        private readonly string basePath;
        private readonly object gate = new object();
        private readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        private readonly List<JsonObject> createdMembers = new List<JsonObject>();
        private readonly List<Dictionary<string, string>> devices = new List<Dictionary<string, string>>();
        private readonly List<Dictionary<string, string>> messages = new List<Dictionary<string, string>>();

        /// <summary>Devices recorded by api/register (Deviceid, Playerid, Platform, DevicenameVersion).</summary>
        public IReadOnlyList<Dictionary<string, string>> Devices { get { lock (gate) return devices.ToList(); } }

        /// <summary>Messages recorded by api/contactus (Name, Email, Message, Id, Type).</summary>
        public IReadOnlyList<Dictionary<string, string>> Messages { get { lock (gate) return messages.ToList(); } }

        private Server(string prefix, string dataDir)
        {
            Prefix = prefix.EndsWith("/") ? prefix : prefix + "/";
            DataDir = Path.GetFullPath(dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"));
            basePath = new Uri(Prefix.Replace("://+", "://localhost").Replace("://*", "://localhost")).AbsolutePath;
            listener.Prefixes.Add(Prefix);
            thread = new Thread(Loop) { IsBackground = true, Name = "SchoolServer" };
        }

        public static Server Start(string prefix) => Start(prefix, null);

        /// <summary>Starts serving prefix; dataDir defaults to data/ beside the assembly.</summary>
        public static Server Start(string prefix, string dataDir)
        {
            var server = new Server(prefix, dataDir);
            server.listener.Start();
            server.thread.Start();
            return server;
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
            thread.Join(2000);
        }

        private void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; } // stopped
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        // ---------------------------------------------------------------- request plumbing

        private sealed class Request
        {
            public string Path;                 // relative to the prefix, no leading or trailing '/'
            public Dictionary<string, string> Query;
            public string BaseAddress;          // scheme://host:port/prefix-path/
            public string Q(string key) => Query.TryGetValue(key, out var v) ? v : "";
            public int Int(string key) => int.TryParse(Q(key).Trim(), out var v) ? v : 0;
        }

        private void Handle(HttpListenerContext ctx)
        {
            try
            {
                string raw = ctx.Request.RawUrl ?? "/";
                int q = raw.IndexOf('?');
                string path = q < 0 ? raw : raw.Substring(0, q);
                path = Uri.UnescapeDataString(path);
                if (path.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)) path = path.Substring(basePath.Length);
                var req = new Request
                {
                    Path = path.Trim('/'),
                    Query = ParseQuery(q < 0 ? "" : raw.Substring(q + 1)),
                    BaseAddress = ctx.Request.Url.GetLeftPart(UriPartial.Authority) + basePath,
                };

                // No API key or OAuth token is checked on these calendar requests, unlike the
                // Google Calendar API, which refuses calendar requests that carry no credentials.
                if (req.Path.StartsWith("calendar/v3/calendars/", StringComparison.OrdinalIgnoreCase))
                {
                    // The calendar id is the one encoded path segment; decode it from the raw URL.
                    string[] seg = (q < 0 ? raw : raw.Substring(0, q)).Trim('/').Split('/');
                    int i = Array.FindIndex(seg, s => s.Equals("calendars", StringComparison.OrdinalIgnoreCase));
                    if (i >= 0 && i + 2 < seg.Length && seg[i + 2].Equals("events", StringComparison.OrdinalIgnoreCase))
                    {
                        Calendar(ctx, req, WebUtility.UrlDecode(seg[i + 1]));
                        return;
                    }
                }

                JsonObject answer = Route(req);
                if (answer != null) { Send(ctx, 200, answer); return; }
                if (ServeFile(ctx, req.Path)) return;
                Send(ctx, 404, new JsonObject { ["error"] = "not found" });
            }
            catch (Exception ex)
            {
                try { Send(ctx, 500, new JsonObject { ["error"] = ex.Message }); } catch (Exception) { }
            }
        }

        /// <summary>
        /// The app appends values without encoding them, so the query is split by hand: on '&amp;',
        /// then on the first '=', and each side is unescaped ('+' becomes a space).
        /// </summary>
        private static Dictionary<string, string> ParseQuery(string query)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string piece in query.Split('&'))
            {
                if (piece.Length == 0) continue;
                int eq = piece.IndexOf('=');
                string k = WebUtility.UrlDecode(eq < 0 ? piece : piece.Substring(0, eq));
                string v = eq < 0 ? "" : WebUtility.UrlDecode(piece.Substring(eq + 1));
                if (k.Length > 0) d[k] = v;
            }
            return d;
        }

        private JsonObject Route(Request r)
        {
            switch (r.Path.ToLowerInvariant())
            {
                case "api/menus": return Menus(r);
                case "api/news": return Content(r, "news", "Newsid");
                case "api/events": return Content(r, "events", "Eventid");
                case "api/activities": return Content(r, "activities", "Activityid");
                case "api/clubs": return Content(r, "clubs", "Clubid");
                case "api/classphotos": return Content(r, "classphotos", "Classphotosid");
                case "api/home": return Home(r);
                case "api/pages": return Pages(r);
                case "api/staff": return Staff(r);
                case "api/agenda": return Agenda();
                case "api/register": return Register(r);
                case "api/getcode": return GetCode(r);
                case "api/activate": return Activate(r);
                case "api/contactus": return ContactUs(r);
                case "api/notifications": return Notifications(null, null, "notifications");
                case "api/mynotifications":
                case "api/staffnotifications": return Notifications(r.Q("Id").Trim(), MemberTypeName(r.Q("Type")), "mynotifications");
                default: return null;
            }
        }

        private static void Send(HttpListenerContext ctx, int status, JsonNode body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body.ToJsonString(JsonOut));
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private bool ServeFile(HttpListenerContext ctx, string relative)
        {
            if (relative.Length == 0) return false;
            string full = Path.GetFullPath(Path.Combine(DataDir, relative));
            if (!full.StartsWith(DataDir + Path.DirectorySeparatorChar) || !File.Exists(full)) return false;
            byte[] bytes = File.ReadAllBytes(full);
            ctx.Response.StatusCode = 200;
            ctx.Response.ContentType = Path.GetExtension(full).ToLowerInvariant() switch
            {
                ".png" => "image/png",
                ".jpg" or ".jpeg" => "image/jpeg",
                ".gif" => "image/gif",
                ".pdf" => "application/pdf",
                ".json" => "application/json; charset=utf-8",
                ".html" or ".htm" => "text/html; charset=utf-8",
                _ => "application/octet-stream",
            };
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
            return true;
        }

        private JsonObject Load(string file) => JsonNode.Parse(File.ReadAllText(Path.Combine(DataDir, file))).AsObject();

        private void Write(string line)
        {
            lock (gate) { Log.WriteLine(line); Log.Flush(); }
        }

        private static JsonObject Status(int status, string msg) => new JsonObject { ["status"] = status, ["msg"] = msg };

        private static string Text(JsonNode n) => n == null ? "" : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();

        private static int Number(JsonNode n) => int.TryParse(Text(n), out int v) ? v : 0;

        /// <summary>A relative address in the data becomes an absolute one on this server.</summary>
        private static string Absolute(Request r, string link) =>
            string.IsNullOrEmpty(link) || Uri.IsWellFormedUriString(link, UriKind.Absolute) ? link ?? "" : r.BaseAddress + link.TrimStart('/');

        // ---------------------------------------------------------------- menu, content, home

        private JsonObject Menus(Request r)
        {
            var data = Load("menus.json");
            foreach (var menu in data["menus"].AsArray())
                foreach (var sub in menu["submenus"].AsArray())
                    if (sub["Menulink"] != null)
                        sub["Menulink"] = Absolute(r, Text(sub["Menulink"]));
            return data;
        }

        /// <summary>All items of a kind, in file order, each with its category labels added.</summary>
        private List<JsonObject> Items(string kind)
        {
            var data = Load(kind + ".json");
            var labels = new Dictionary<int, JsonNode>();
            foreach (var c in data["categories"]?.AsArray() ?? new JsonArray())
                labels[Number(c["id"])] = c;
            var list = new List<JsonObject>();
            foreach (var node in data["items"].AsArray())
            {
                var item = node.DeepClone().AsObject();
                if (labels.TryGetValue(Number(item["Categoryid"]), out var c))
                {
                    item["Category"] = Text(c["en"]);
                    item["Categoryfr"] = Text(c["fr"]);
                    item["Categoryar"] = Text(c["ar"]);
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// ?[&amp;{idKey}=n][&amp;Pageid=page][&amp;Categoryid=n]&amp;L=1,2,…: filtered by id, category
        /// (0 = all) and languages, then paged (Pageid is the 1-based page number).
        /// </summary>
        private JsonObject Content(Request r, string kind, string idKey)
        {
            IEnumerable<JsonObject> items = Items(kind);
            int id = r.Int(idKey);
            if (id != 0) items = items.Where(i => Number(i[idKey]) == id);
            int cat = r.Int("Categoryid");
            if (cat != 0) items = items.Where(i => Number(i["Categoryid"]) == cat);
            if (r.Query.ContainsKey("L"))
            {
                var langs = new HashSet<int>(r.Q("L").Split(',').Select(s => int.TryParse(s.Trim(), out int v) ? v : -1));
                items = items.Where(i => langs.Contains(Number(i["Language"])));
            }
            var all = items.ToList();
            int pages = Math.Max(1, (all.Count + PageSize - 1) / PageSize);
            int page = Math.Max(1, r.Int("Pageid"));
            return new JsonObject
            {
                [kind] = new JsonArray(all.Skip((page - 1) * PageSize).Take(PageSize).Select(i => (JsonNode)i).ToArray()),
                ["Totalrows"] = all.Count,
                ["Page"] = page,
                ["NbofPages"] = pages,
            };
        }

        /// <summary>?&amp;L=1|2|3: the newest items of that language per section, titles, languages, update.</summary>
        private JsonObject Home(Request r)
        {
            var home = Load("home.json");
            int lang = r.Int("L") == 0 ? 1 : r.Int("L");
            int count = Number(home["itemsPerSection"]) > 0 ? Number(home["itemsPerSection"]) : PageSize;
            var answer = new JsonObject();
            foreach (string kind in new[] { "events", "news", "activities", "clubs", "classphotos" })
            {
                var chosen = Items(kind).Where(i => Number(i["Language"]) == lang || Number(i["Language"]) == 0).Take(count);
                answer[kind] = new JsonArray(chosen.Select(i => (JsonNode)i).ToArray());
            }
            foreach (string title in new[] { "EventsTitle", "NewsTitle", "ActivitiesTitle", "ClubsTitle", "ClassphotosTitle", "Languages" })
                answer[title] = home[title].DeepClone();
            answer["Update"] = Load("update.json");
            return answer;
        }

        private JsonObject Pages(Request r)
        {
            int id = r.Int("Pageid");
            var page = Load("pages.json")["pages"].AsArray().FirstOrDefault(p => Number(p["Pageid"]) == id);
            if (page == null) return new JsonObject { ["status"] = 0, ["msg"] = "Page " + id + " not found" };
            var item = page.DeepClone().AsObject();
            item["Imagelink"] = Absolute(r, Text(item["Image"]));
            return new JsonObject { ["pages"] = new JsonArray(item) };
        }

        private JsonObject Staff(Request r)
        {
            var data = Load("staff.json");
            var cats = data["categories"].AsArray().ToDictionary(c => Number(c["id"]));
            var list = new JsonArray();
            foreach (var node in data["staff"].AsArray())
            {
                var s = node.DeepClone().AsObject();
                var c = cats.TryGetValue(Number(s["Categoryid"]), out var found) ? found : null;
                s["Categoryname"] = Text(c?["en"]);
                s["CategorynameFr"] = Text(c?["fr"]);
                s["CategorynameAr"] = Text(c?["ar"]);
                s["Imagelink"] = Absolute(r, Text(s["Image"]));
                list.Add(s);
            }
            return new JsonObject { ["staff"] = list };
        }

        // ---------------------------------------------------------------- agenda and calendars

        private Dictionary<string, JsonObject> Calendars() =>
            Load("calendars.json")["calendars"].AsArray().Select(c => c.AsObject()).ToDictionary(c => Text(c["id"]));

        private static JsonObject CalendarRef(JsonObject cal) => new JsonObject
        {
            ["Googleid"] = Text(cal["id"]),
            ["Title"] = Text(cal["summary"]),
            ["Type"] = Number(cal["type"]),
        };

        private JsonObject Agenda()
        {
            var agenda = Load("agenda.json");
            var cals = Calendars();
            var cycles = new JsonArray();
            foreach (var cycle in agenda["cycles"].AsArray())
            {
                var sections = new JsonArray();
                foreach (var sec in cycle["classsections"].AsArray())
                {
                    var refs = sec["calendars"].AsArray().Select(id => (JsonNode)CalendarRef(cals[Text(id)])).ToArray();
                    sections.Add(new JsonObject
                    {
                        ["Sectionid"] = Number(sec["Sectionid"]),
                        ["Sectionname"] = Text(sec["Sectionname"]),
                        ["Sectioncode"] = Text(sec["Sectioncode"]),
                        ["agenda"] = new JsonArray(refs),
                    });
                }
                cycles.Add(new JsonObject { ["Cycleid"] = Number(cycle["Cycleid"]), ["classsections"] = sections });
            }
            return new JsonObject { ["holiday"] = CalendarRef(cals[Text(agenda["holiday"])]), ["cycles"] = cycles };
        }

        /// <summary>
        /// Events list of one calendar between timeMin and timeMax. Items carry "day" (days from
        /// today) and optional "start"/"end" times (timed, else all-day over "days" days), or, in a
        /// schedule, "weekday" (MO…SU) repeated weekly from the calendar's fromDay to untilDay.
        /// Times are in this machine's time zone.
        /// </summary>
        private void Calendar(HttpListenerContext ctx, Request r, string calendarId)
        {
            if (!Calendars().TryGetValue(calendarId, out var cal))
            {
                Send(ctx, 404, new JsonObject { ["error"] = new JsonObject { ["code"] = 404, ["message"] = "Not Found: " + calendarId } });
                return;
            }
            // A timeMin or timeMax that does not parse is treated here as no bound at all, unlike
            // Google Calendar, which answers 400 Bad Request to a value that is not RFC 3339.
            DateTimeOffset min = DateTimeOffset.TryParse(r.Q("timeMin"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var a) ? a : DateTimeOffset.MinValue;
            DateTimeOffset max = DateTimeOffset.TryParse(r.Q("timeMax"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var b) ? b : DateTimeOffset.MaxValue;
            DateTime today = DateTime.Today;
            string creator = Text(cal["creator"]);
            var found = new List<(DateTime start, JsonObject item)>();
            int n = 0;
            foreach (var node in cal["items"].AsArray())
            {
                n++;
                DateTime start, end;
                bool timed = node["start"] != null;
                string recurrence = null;
                if (node["weekday"] != null)
                {
                    DayOfWeek dow = WeekDay(Text(node["weekday"]));
                    DateTime first = today.AddDays(Number(cal["fromDay"]));
                    while (first.DayOfWeek != dow) first = first.AddDays(1);
                    DateTime until = today.AddDays(Number(cal["untilDay"]));
                    start = first + Time(node["start"], 8);
                    end = first + Time(node["end"], start.Hour + 1);
                    recurrence = "RRULE:FREQ=WEEKLY;UNTIL=" + until.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + ";BYDAY=" + Text(node["weekday"]).ToUpperInvariant();
                    if (!(new DateTimeOffset(start) < max && new DateTimeOffset(until.AddDays(1)) > min)) continue;
                }
                else
                {
                    DateTime day = today.AddDays(Number(node["day"]));
                    start = timed ? day + Time(node["start"], 8) : day;
                    end = timed ? day + Time(node["end"], start.Hour + 1) : day.AddDays(Math.Max(1, Number(node["days"])));
                    if (!(new DateTimeOffset(start) < max && new DateTimeOffset(end) > min)) continue;
                }
                // Each event carries only these fields and start, end and recurrence. Google
                // Calendar events also carry fields such as etag, htmlLink, iCalUID, created and
                // updated, so code reading those gets nothing from this stub.
                var item = new JsonObject
                {
                    ["kind"] = "calendar#event",
                    ["id"] = "evt" + n,
                    ["status"] = "confirmed",
                    ["summary"] = Text(node["summary"]),
                };
                if (node["description"] != null) item["description"] = Text(node["description"]);
                item["creator"] = new JsonObject { ["email"] = creator };
                item["start"] = When(start, timed);
                item["end"] = When(end, timed);
                if (recurrence != null) item["recurrence"] = new JsonArray(recurrence);
                found.Add((start, item));
            }
            // All matching events come in one answer, sorted by start, with no nextPageToken;
            // maxResults and pageToken are ignored. Google Calendar pages long lists and, without
            // orderBy, returns an unspecified order. When no timeZone is asked for, the machine's
            // zone id is reported; on Windows that is a Windows zone name, while Google reports
            // the calendar's IANA zone.
            Send(ctx, 200, new JsonObject
            {
                ["kind"] = "calendar#events",
                ["summary"] = Text(cal["summary"]),
                ["timeZone"] = r.Q("timeZone") != "" ? r.Q("timeZone") : TimeZoneInfo.Local.Id,
                ["items"] = new JsonArray(found.OrderBy(f => f.start).Select(f => (JsonNode)f.item).ToArray()),
            });
        }

        /// <summary>
        /// The offset written is always this machine's, even when the request names another
        /// timeZone. Google Calendar renders dateTime values in the requested zone instead.
        /// </summary>
        private static JsonObject When(DateTime t, bool timed) => timed
            ? new JsonObject { ["dateTime"] = new DateTimeOffset(t).ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture) }
            : new JsonObject { ["date"] = t.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) };

        private static TimeSpan Time(JsonNode n, int defaultHour) =>
            n != null && TimeSpan.TryParse(Text(n), CultureInfo.InvariantCulture, out var t) ? t : TimeSpan.FromHours(Math.Min(defaultHour, 23));

        private static DayOfWeek WeekDay(string code) => code.ToUpperInvariant() switch
        {
            "MO" => DayOfWeek.Monday,
            "TU" => DayOfWeek.Tuesday,
            "WE" => DayOfWeek.Wednesday,
            "TH" => DayOfWeek.Thursday,
            "FR" => DayOfWeek.Friday,
            "SA" => DayOfWeek.Saturday,
            _ => DayOfWeek.Sunday,
        };

        // ---------------------------------------------------------------- account

        /// <summary>Phones compare by their digits only, without '+', spaces or a leading "00".</summary>
        private static string Digits(string phone)
        {
            string d = new string((phone ?? "").Where(char.IsDigit).ToArray());
            return d.StartsWith("00") ? d.Substring(2) : d;
        }

        /// <summary>An unencoded "+961…" arrives as " 961…": show it with its '+' again.</summary>
        private static string ShownPhone(string phone) => phone.StartsWith(" ") ? "+" + phone.Trim() : phone.Trim();

        private JsonObject Register(Request r)
        {
            var device = new Dictionary<string, string>();
            foreach (string k in new[] { "Deviceid", "Playerid", "Platform", "DevicenameVersion" }) device[k] = r.Q(k);
            lock (gate)
            {
                devices.RemoveAll(d => d["Deviceid"] == device["Deviceid"]);
                devices.Add(device);
            }
            Write("Device registered: " + string.Join(", ", device.Select(kv => kv.Key + "=" + kv.Value)));
            return Status(1, "Device registered");
        }

        private JsonObject GetCode(Request r)
        {
            string phone = ShownPhone(r.Q("Phone"));
            int lang = r.Int("lang");
            if (Digits(phone).Length < 6)
                return Status(0, lang == 2 ? "Numéro de téléphone invalide" : lang == 3 ? "رقم الهاتف غير صالح" : "Invalid phone number");
            string code = Random.Shared.Next(1000, 10000).ToString(CultureInfo.InvariantCulture);
            lock (gate) codes[Digits(phone)] = code;
            Write("SMS to " + phone + ": code " + code);
            return Status(1, lang == 2 ? "Un code d'activation a été envoyé par SMS au " + phone
                : lang == 3 ? "تم إرسال رمز التفعيل برسالة قصيرة إلى " + phone
                : "An activation code was sent by SMS to " + phone);
        }

        private JsonObject Activate(Request r)
        {
            string phone = ShownPhone(r.Q("Phonenumber"));
            string key = Digits(phone);
            JsonObject member;
            lock (gate)
            {
                if (key.Length == 0 || !codes.TryGetValue(key, out string code) || code != r.Q("Code").Trim())
                    return Status(0, "Wrong activation code for " + phone + ", please request a new code");
                codes.Remove(key);

                var members = Load("members.json");
                member = members["members"].AsArray().Select(m => m.AsObject()).FirstOrDefault(m => Digits(Text(m["Memberphone"])) == key)
                    ?? createdMembers.FirstOrDefault(m => Digits(Text(m["Memberphone"])) == key);
                if (member == null)
                {
                    int first = Math.Max(Number(members["firstNewMemberid"]), 1);
                    int next = Math.Max(first, createdMembers.Select(m => Number(m["Memberid"]) + 1).DefaultIfEmpty(first).Max());
                    member = new JsonObject
                    {
                        ["Memberid"] = next,
                        ["Membername"] = r.Q("Name").Trim(),
                        ["Memberphone"] = phone,
                        ["Memberemail"] = r.Q("Email").Trim(),
                        ["Membertype"] = 0,
                    };
                    createdMembers.Add(member);
                }
                member = member.DeepClone().AsObject();
            }
            Write("Activated member " + Text(member["Memberid"]) + " (" + MemberTypeName(Text(member["Membertype"])) + ") for " + phone);
            return new JsonObject { ["status"] = 1, ["msg"] = "Your account is activated", ["Member"] = member };
        }

        private JsonObject ContactUs(Request r)
        {
            var message = new Dictionary<string, string>();
            foreach (string k in new[] { "Name", "Email", "Message", "Id", "Type" }) message[k] = r.Q(k).Trim();
            if (message["Message"].Length == 0) return Status(0, "The message is empty");
            lock (gate) messages.Add(message);
            Write("Contact message from " + message["Name"] + " <" + message["Email"] + "> (member " + message["Id"] + ", " + message["Type"] + "): " + message["Message"]);
            return Status(1, "Thank you " + message["Name"] + ", your message was received");
        }

        /// <summary>The member type as its name (Family, Student, Teacher, Staff, Admin); numbers are mapped.</summary>
        private static string MemberTypeName(string type)
        {
            type = (type ?? "").Trim();
            if (int.TryParse(type, out int n)) return n >= 0 && n < MemberTypes.Length ? MemberTypes[n] : MemberTypes[0];
            return MemberTypes.FirstOrDefault(t => t.Equals(type, StringComparison.OrdinalIgnoreCase)) ?? type;
        }

        /// <summary>
        /// Without a member (api/notifications): the notifications with no "To". With one: those
        /// whose "To" names the member id in Memberids or the member type in Types.
        /// </summary>
        private JsonObject Notifications(string memberId, string memberType, string root)
        {
            var list = new JsonArray();
            foreach (var n in Load("notifications.json")["notifications"].AsArray())
            {
                var to = n["To"];
                bool wanted = memberId == null
                    ? to == null
                    : to != null && ((to["Memberids"]?.AsArray().Any(id => Text(id) == memberId) ?? false)
                                     || (to["Types"]?.AsArray().Any(t => MemberTypeName(Text(t)) == memberType) ?? false));
                if (!wanted) continue;
                var item = new JsonObject
                {
                    ["id"] = Text(n["id"]),
                    ["Title"] = Text(n["Title"]),
                    ["Message"] = Text(n["Message"]),
                    ["Datecreated"] = Text(n["Datecreated"]),
                };
                foreach (string link in new[] { "Newsid", "Eventid", "Clubid", "Classphotosid", "Activityid" })
                    item[link] = n[link] == null ? "0" : Text(n[link]);
                list.Add(item);
            }
            return new JsonObject { [root] = list };
        }
    }
}
