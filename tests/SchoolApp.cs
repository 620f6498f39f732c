using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Phone;
using SchoolServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// The school server stand-in on a free loopback port and the app started on the phone
    /// stand-in against it, with a device database of its own.
    /// </summary>
    public sealed class SchoolApp : IDisposable
    {
        public Server Server;
        public PhoneScreen Phone;
        public readonly StringWriter ServerLog = new StringWriter();
        public readonly string Address;
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "torderex-" + Guid.NewGuid().ToString("N"));
        public string Screen;

        public SchoolApp(string serverData = null, string answers = "")
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Address = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            Server = Server.Start(Address, serverData);
            Server.Log = ServerLog;
            Directory.CreateDirectory(DataFolder);
            Restart(answers);
        }

        /// <summary>A new start of the app on the same device.</summary>
        public string Restart(string answers = "")
        {
            Phone?.Dispose();
            Phone = PhoneScreen.Start(Address, DataFolder, new StringReader(answers), null).GetAwaiter().GetResult();
            return Screen = Phone.StartOutput;
        }

        public string Run(string command)
        {
            return Screen = Phone.Run(command);
        }

        /// <summary>Taps the first numbered element of the screen whose line holds the text.</summary>
        public string Tap(string text)
        {
            var m = Regex.Matches(Screen, @"\[(\d+)\] ([^\n\[]*)").FirstOrDefault(x => x.Groups[2].Value.Contains(text));
            Assert.True(m != null, "no '" + text + "' to tap on:\n" + Screen);
            return Run("tap " + m.Groups[1].Value);
        }

        /// <summary>Opens a menu item through the side menu: its group, then the item.</summary>
        public string Open(string group, string item)
        {
            Run("menu");
            if (!Regex.IsMatch(Screen, @"\[\d+\] " + Regex.Escape(item)))
                Tap(group);
            return Tap(item);
        }

        public void StopServer()
        {
            Server.Dispose();
        }

        public void Dispose()
        {
            Phone?.Dispose();
            Server.Dispose();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
