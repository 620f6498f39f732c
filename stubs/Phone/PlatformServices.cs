// Stand-in for the phone (stubs/Phone): Xamarin.Forms' platform services, with no renderer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// Xamarin.Forms' platform services as an Android phone would give them, with no renderer:
    /// main-thread calls go to the current phone's main loop, timers post to it, OpenUri prints
    /// "[open] uri", and native sizes are estimated from text length (a 360 x 640 screen).
    /// One instance serves every phone started in the process; it always talks to the current one.
    /// </summary>
    public sealed class PhonePlatformServices : IPlatformServices
    {
        public const double ScreenWidth = 360;
        public const double ScreenHeight = 640;

        static readonly HttpClient http = new HttpClient();

        static MainLoop Loop => PhoneScreen.Current?.Loop;

        public bool IsInvokeRequired
        {
            get
            {
                var loop = Loop;
                return loop != null && !loop.IsMainThread;
            }
        }

        /// <summary>
        /// Always Light, whatever the host's setting; Xamarin.Forms on Android follows the device's
        /// night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            var loop = Loop;
            // With no phone running, the action runs at once on the calling thread instead of
            // being posted to a main loop, as Android would do.
            if (loop == null)
                action();
            else
                loop.Post(_ => action(), null);
        }

        public Ticker CreateTicker() => new PhoneTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? ""));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        /// <summary>Android's sizes in scaled pixels.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default here; Xamarin.Forms on Android looks the name up among
        /// the platform's own colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                    return null;
                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                return new MemoryStream(body);
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            // The store is an ordinary folder under the phone's data folder (or the temp folder),
            // not the app's isolated storage as on a device.
            string folder = PhoneScreen.Current?.DataFolder ?? Path.GetTempPath();
            return new FolderStorage(Path.Combine(folder, "isolated"));
        }

        public void OpenUriAction(Uri uri)
        {
            PhoneScreen.Current?.WriteLine("[open] " + uri);
        }

        /// <summary>Calls back on the main thread every interval for as long as it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var loop = Loop;
            // With no phone running, no timer is started and the callback is never called; on a
            // device it would still be scheduled.
            if (loop == null)
                return;
            Timer timer = null;
            timer = new Timer(_ =>
            {
                if (loop.IsStopped)
                {
                    timer.Dispose();
                    return;
                }
                loop.Post(__ =>
                {
                    bool again = false;
                    try
                    {
                        again = callback();
                    }
                    finally
                    {
                        if (again && !loop.IsStopped)
                            timer.Change(interval, Timeout.InfiniteTimeSpan);
                        else
                            timer.Dispose();
                    }
                }, null);
            }, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            PhoneScreen.Current?.WriteLine("[quit]");
        }

        /// <summary>
        /// What a native control would ask for: text is about 0.55 em wide per character and
        /// 1.3 em high per line, wrapped to the width given; other controls have fixed sizes.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            double width = double.IsInfinity(widthConstraint) || widthConstraint <= 0 ? ScreenWidth : widthConstraint;
            string text = null;
            double fontSize = 14;
            double padX = 0, padY = 0, minHeight = 0;
            switch (view)
            {
                case Label label:
                    text = label.FormattedText != null ? label.FormattedText.ToString() : label.Text;
                    fontSize = label.FontSize;
                    break;
                case Button button:
                    text = button.Text;
                    fontSize = button.FontSize;
                    padX = 32; padY = 24; minHeight = 48;
                    break;
                case Entry entry:
                    text = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                    fontSize = entry.FontSize;
                    padY = 24; minHeight = 48;
                    break;
                case Editor editor:
                    text = string.IsNullOrEmpty(editor.Text) ? editor.Placeholder : editor.Text;
                    fontSize = editor.FontSize;
                    padY = 24; minHeight = 48;
                    break;
                case Image _:
                    return new SizeRequest(new Size(Math.Min(width, 100), 100));
                case WebView _:
                    return new SizeRequest(new Size(width, 200));
                case ActivityIndicator _:
                    return new SizeRequest(new Size(40, 40));
                default:
                    if (view is View && !(view is Layout))
                        return new SizeRequest(new Size(Math.Min(width, 100), 40));
                    return new SizeRequest(new Size(40, 40));
            }
            if (fontSize <= 0 || double.IsNaN(fontSize))
                fontSize = 14;
            double lineHeight = fontSize * 1.3;
            double textWidth = (text ?? "").Length * fontSize * 0.55;
            double available = Math.Max(1, width - padX);
            int lines = 1;
            if (textWidth > available)
            {
                lines = (int)Math.Ceiling(textWidth / available);
                textWidth = available;
            }
            lines += (text ?? "").Count(c => c == '\n');
            var size = new Size(textWidth + padX, Math.Max(minHeight, lines * lineHeight + padY));
            return new SizeRequest(size, new Size(Math.Min(size.Width, 40), size.Height));
        }
    }

    /// <summary>Animation ticks: every 16 ms on the main loop while Forms has animations running.</summary>
    sealed class PhoneTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer()
        {
            var loop = PhoneScreen.Current?.Loop;
            // With no phone running, animations get no ticks at all.
            if (loop == null)
                return;
            timer?.Dispose();
            timer = new Timer(_ =>
            {
                if (loop.IsStopped)
                {
                    DisableTimer();
                    return;
                }
                loop.Post(__ => SendSignals(), null);
            }, null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>The resources Forms asks the platform for: none beyond an empty dictionary.</summary>
    public sealed class PhoneSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>A 360 x 640 portrait screen at 3x density.</summary>
    sealed class PhoneDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize =>
            new Size(PhonePlatformServices.ScreenWidth * ScalingFactor, PhonePlatformServices.ScreenHeight * ScalingFactor);

        public override Size ScaledScreenSize =>
            new Size(PhonePlatformServices.ScreenWidth, PhonePlatformServices.ScreenHeight);

        public override double ScalingFactor => 3;
    }

    /// <summary>The application's own storage (used for Forms' image cache) as a folder.</summary>
    sealed class FolderStorage : IIsolatedStorageFile
    {
        readonly string root;

        public FolderStorage(string root)
        {
            this.root = root;
            Directory.CreateDirectory(root);
        }

        string Full(string path) => Path.Combine(root, path ?? "");

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
            Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path)), TimeSpan.Zero));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}
