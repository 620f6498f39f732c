// SchoolServer: a stand-in for the two services the app reads over HTTP and that cannot be reached
// here: the school's web service (every "api/…" URL in src/Constants.cs: menus, home page, news,
// events, activities, clubs, class photos, content pages, staff, agenda, device registration, SMS
// activation code, activation, contact form and notifications, plus the uploaded images and PDF
// under the web site's address) and Google Calendar's events list
// ("calendar/v3/calendars/{calendarId}/events/?timeMin=…&timeMax=…", used for homework, holiday and
// weekly schedule calendars). Every answer is computed from the files in data/ (found beside the
// assembly) and from what earlier requests recorded (devices, codes, members, contact messages).
// Calendar dates in data/calendars.json are relative to today, in this machine's time zone.
//
// Usage: dotnet run --project stubs/SchoolServer -- http://127.0.0.1:5080/
// Serves until Ctrl-C or the process is killed. SMS codes and contact messages are printed here.
namespace SchoolServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            using var server = Server.Start(prefix);
            Console.WriteLine("SchoolServer serving " + server.Prefix + " from " + server.DataDir + " (Ctrl-C stops it)");

            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
            return 0;
        }
    }
}
