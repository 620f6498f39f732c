// Stand-in for the phone (stubs/Phone): starts Xamarin.Forms and the app, runs the commands and prints the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using torderex.edu.lb;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// The stand-in for the phone, usable in-process by tests:
    /// <code>
    /// using var phone = await PhoneScreen.Start("http://127.0.0.1:5080/", tempFolder, new StringReader(""), TextWriter.Null);
    /// string home = phone.StartOutput;      // the first screen (and dialogs shown while starting)
    /// string menu = phone.Run("menu");      // the side menu
    /// string page = phone.Run("tap 3");     // ...
    /// </code>
    /// It starts Xamarin.Forms with stand-in platform services on its own main thread, registers the
    /// platform's IPathManager and IDownloader, points the app at the address, calls App.Start(),
    /// sends the app's start and the pages' appearing as a phone would, and after each command waits
    /// until loading has finished, then prints the current page (see ScreenPrinter).
    /// Forms' state is global: one phone per process at a time; starting another disposes the
    /// previous one.
    /// </summary>
    public sealed class PhoneScreen : IDisposable
    {
        static readonly object startGate = new object();
        static readonly PhonePlatformServices platform = new PhonePlatformServices();

        /// <summary>The phone running in this process, if any.</summary>
        public static PhoneScreen Current { get; private set; }

        readonly PhoneOutput output;
        readonly List<Page> appeared = new List<Page>();
        readonly List<string> exceptions = new List<string>();
        bool started;
        bool syncing;
        ScreenPrinter lastScreen;

        PhoneScreen(string address, string dataFolder, TextReader input, TextWriter output)
        {
            Address = address;
            DataFolder = Path.GetFullPath(dataFolder ?? DefaultDataFolder());
            Input = input ?? TextReader.Null;
            this.output = new PhoneOutput(output);
            Loop = new MainLoop("phone main thread");
            Loop.Error = OnException;
            Loop.AfterEach = AfterEach;
        }

        /// <summary>The server address the app was pointed at (null: the app's own addresses).</summary>
        public string Address { get; }

        /// <summary>The app's data folder (torderex.db3 is there).</summary>
        public string DataFolder { get; }

        /// <summary>Where a confirm reads its answer.</summary>
        public TextReader Input { get; }

        /// <summary>The phone's main thread.</summary>
        public MainLoop Loop { get; }

        /// <summary>The running app.</summary>
        public App App { get; private set; }

        /// <summary>How long nothing must happen before the app counts as idle.</summary>
        public TimeSpan QuietTime { get; set; } = TimeSpan.FromMilliseconds(300);

        /// <summary>A Task.Delay of the app at most this long is waited for (longer ones are timeouts).</summary>
        public TimeSpan ShortDelay { get; set; } = TimeSpan.FromSeconds(5);

        /// <summary>The longest wait for loading to finish (a pending confirm does not count).</summary>
        public TimeSpan MaxWait { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>What was printed while starting: dialogs and the first screen.</summary>
        public string StartOutput { get; private set; }

        /// <summary>The text of the last screen printed.</summary>
        public string Screen => lastScreen?.Text ?? "";

        /// <summary>What can be acted on in the last screen printed, by number.</summary>
        public IReadOnlyList<Actionable> Actions => lastScreen?.Actions ?? (IReadOnlyList<Actionable>)new Actionable[0];

        /// <summary>Unhandled exceptions of the app's code (with their stacks), oldest first.</summary>
        public IReadOnlyList<string> Exceptions
        {
            get { lock (exceptions) return exceptions.ToList(); }
        }

        /// <summary>True once "quit" was run or the phone was disposed.</summary>
        public bool HasQuit { get; private set; }

        public static string DefaultDataFolder()
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(home))
            {
                string user = Environment.GetEnvironmentVariable("HOME");
                home = string.IsNullOrEmpty(user) ? Path.GetTempPath() : Path.Combine(user, ".local", "share");
            }
            return Path.Combine(home, "torderex");
        }

        /// <summary>
        /// Starts the phone: Forms and the platform services, then the app against the address
        /// ("http://127.0.0.1:5080/"; null keeps the app's own addresses), with its data in
        /// dataFolder (null: ~/.local/share/torderex). Dialogs and screens go to output (null: only
        /// kept for Run); a confirm reads its answer from input (null: none, so it cancels).
        /// Ends once the first screen is printed (see StartOutput).
        /// </summary>
        public static async Task<PhoneScreen> Start(string address, string dataFolder, TextReader input, TextWriter output)
        {
            PhoneScreen phone;
            lock (startGate)
            {
                Current?.Dispose();
                phone = new PhoneScreen(Normalize(address), dataFolder, input, output);
                Current = phone;
            }
            HttpRequests.Listen();
            try
            {
                await phone.Loop.InvokeAsync(phone.StartOnMainThread).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                phone.WriteLine("[exception] the app did not start: " + Describe(e));
                phone.StartOutput = phone.output.Take();
                phone.Dispose();
                throw;
            }
            await phone.WaitIdleAsync().ConfigureAwait(false);
            await phone.Loop.Invoke(phone.PrintScreen).ConfigureAwait(false);
            phone.StartOutput = phone.output.Take();
            return phone;
        }

        static string Normalize(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
                return null;
            address = address.Trim();
            return address.EndsWith("/", StringComparison.Ordinal) ? address : address + "/";
        }

        async Task<App> StartOnMainThread()
        {
            // Forms' platform: what a phone's Forms.Init does, without renderers.
            Device.PlatformServices = platform;
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new List<string>());
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new PhoneSystemResources());

            // The platform project's services for the app.
            Directory.CreateDirectory(DataFolder);
            DependencyService.RegisterSingleton<IPathManager>(new PhonePathManager(this));
            DependencyService.RegisterSingleton<IDownloader>(new PhoneDownloader());

            // The dialogs stand-in writes to the phone's output and reads the phone's input.
            UserDialogs.Output = output;
            UserDialogs.Input = Input;
            UserDialogs.Instance.HideLoading();

            if (Address != null)
            {
                Constants.BaseAddress = Address;
                Constants.GoogleCalendarURL = Address + "calendar/v3/calendars/";
            }

            App app = await App.Start();
            App = app;
            if (Application.Current != app)
                Application.Current = app;
            app.SendStart();
            started = true;
            SyncPages();
            return app;
        }

        // ---- commands ----

        /// <summary>
        /// Runs one command (tap N [yyyy-MM-dd], type N text, refresh [N], menu, back, show, quit),
        /// waits until loading has finished and prints the current page. Returns everything
        /// printed since the previous call (dialog lines, errors and the screen).
        /// </summary>
        public string Run(string command)
        {
            if (Loop.IsMainThread)
                throw new InvalidOperationException("Run waits for the phone's main thread: call it from another thread.");
            if (HasQuit)
                return output.Take();
            string line = (command ?? "").Trim();
            if (line == "quit" || line == "exit")
            {
                HasQuit = true;
                return output.Take();
            }
            Loop.Invoke(() =>
            {
                try
                {
                    Execute(line);
                }
                catch (CommandException e)
                {
                    WriteLine("[?] " + e.Message);
                }
                catch (Exception e)
                {
                    OnException(e);
                }
            });
            bool idle = WaitIdleAsync().GetAwaiter().GetResult();
            if (!idle)
                WriteLine("[busy] still loading after " + MaxWait.TotalSeconds + " s");
            Loop.Invoke(PrintScreen).GetAwaiter().GetResult();
            return output.Take();
        }

        /// <summary>Run on a worker thread.</summary>
        public Task<string> RunAsync(string command) => Task.Run(() => Run(command));

        void Execute(string line)
        {
            string[] words = line.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.Length == 0 ? "show" : words[0].ToLowerInvariant();
            switch (verb)
            {
                case "show":
                    return;
                case "menu":
                    if (App?.MainPage is MasterDetailPage menuHost)
                        menuHost.IsPresented = true;
                    else
                        WriteLine("[?] this screen has no side menu");
                    return;
                case "back":
                    Back();
                    return;
                case "tap":
                    Tap(Find(words), words.Length > 2 ? words[2] : null);
                    return;
                case "type":
                    Type(Find(words), words.Length > 2 ? words[2] : "");
                    return;
                case "refresh":
                    Refresh(words);
                    return;
                default:
                    WriteLine("[?] unknown command: " + line + " (tap N, type N text, refresh [N], menu, back, show, quit)");
                    return;
            }
        }

        Actionable Find(string[] words)
        {
            if (words.Length < 2 || !int.TryParse(words[1], out int n))
                throw new CommandException(words[0] + " needs a number from the screen");
            var action = Actions.FirstOrDefault(a => a.Number == n);
            if (action == null)
                throw new CommandException("no [" + n + "] on this screen");
            return action;
        }

        void Tap(Actionable action, string argument)
        {
            switch (action.Kind)
            {
                case "button":
                    if (action.Element is VisualElement visual && !visual.IsEnabled)
                        throw new CommandException("[" + action.Number + "] is disabled");
                    ((Button)action.Element).SendClicked();
                    return;
                case "tap":
                    var view = (View)action.Element;
                    foreach (var recognizer in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        recognizer.SendTapped(view);
                    return;
                case "row":
                    action.List.NotifyRowTapped(action.Group, action.Row, action.Cell);
                    return;
                case "control":
                    if (argument == null || !DateTime.TryParse(argument, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                        throw new CommandException("tap " + action.Number + " needs a date: tap " + action.Number + " yyyy-MM-dd");
                    ScreenPrinter.DateTapMethod(action.Element).Invoke(action.Element, new object[] { date });
                    return;
                default:
                    throw new CommandException("[" + action.Number + "] is a " + action.Kind + ": use type " + action.Number + " ...");
            }
        }

        void Type(Actionable action, string text)
        {
            switch (action.Element)
            {
                case InputView input:
                    input.Text = text;
                    return;
                default:
                    throw new CommandException("[" + action.Number + "] takes no typing: use tap " + action.Number);
            }
        }

        /// <summary>Pull to refresh on the list holding element N, or on the first list shown.</summary>
        void Refresh(string[] words)
        {
            ListView list = words.Length > 1 ? Find(words).List : lastScreen?.Lists.FirstOrDefault();
            if (list == null)
                throw new CommandException("no list to pull on this screen");
            if (!list.IsPullToRefreshEnabled || !list.RefreshAllowed)
                throw new CommandException("this list cannot be pulled to refresh");
            list.BeginRefresh();
        }

        /// <summary>The phone's back button: closes the side menu, or lets the pages handle it.</summary>
        void Back()
        {
            var main = App?.MainPage;
            if (main is MasterDetailPage menuHost && menuHost.IsPresented)
            {
                menuHost.IsPresented = false;
                return;
            }
            if (main != null && main.Navigation.ModalStack.Count > 0)
            {
                main.Navigation.PopModalAsync();
                return;
            }
            if (main == null || !main.SendBackButtonPressed())
                WriteLine("[back] nothing to go back to (a phone would leave the app)");
        }

        // ---- screen ----

        /// <summary>The page shown: the top modal page, the side menu while open, or the detail's current page.</summary>
        public Page CurrentPage
        {
            get
            {
                var main = App?.MainPage;
                if (main == null)
                    return null;
                var modal = main.Navigation.ModalStack.LastOrDefault();
                if (modal != null)
                    return Innermost(modal);
                if (main is MasterDetailPage menuHost)
                    return menuHost.IsPresented ? menuHost.Master : Innermost(menuHost.Detail);
                return Innermost(main);
            }
        }

        static Page Innermost(Page page)
        {
            while (page is NavigationPage nav && nav.CurrentPage != null)
                page = nav.CurrentPage;
            return page;
        }

        void PrintScreen()
        {
            SyncPages();
            lastScreen = ScreenPrinter.Print(CurrentPage);
            output.Write(lastScreen.Text);
            output.Flush();
        }

        // ---- waiting ----

        /// <summary>
        /// Waits until the app is idle: no loading shown, no confirm waiting, no request in flight,
        /// no short Task.Delay pending, the main queue empty and nothing run for QuietTime. False after MaxWait (a pending
        /// confirm waits for its answer however long it takes).
        /// </summary>
        public async Task<bool> WaitIdleAsync()
        {
            var clock = Stopwatch.StartNew();
            bool idleBefore = false;
            while (!Loop.IsStopped)
            {
                bool answering = UserDialogs.PendingConfirms > 0;
                if (answering)
                    clock.Restart();
                bool busy = answering
                    || UserDialogs.IsLoading
                    || HttpRequests.InFlight > 0
                    || ShortDelays.Pending(ShortDelay) > 0
                    || Loop.Pending > 0
                    || Loop.SinceLastActivity < QuietTime;
                // Idle twice in a row, so that a wait finishing on another thread in between is seen.
                if (!busy && idleBefore)
                    return true;
                idleBefore = !busy;
                if (clock.Elapsed > MaxWait)
                    return false;
                await Task.Delay(20).ConfigureAwait(false);
            }
            return true;
        }

        // ---- what a phone does between events ----

        void AfterEach()
        {
            if (!started || syncing || Current != this)
                return;
            SyncPages();
        }

        /// <summary>
        /// Sends appearing to the pages now shown (the main page, the side menu, the detail's
        /// navigation page and its current page, or the top modal page) and disappearing to those
        /// no longer shown, as a phone's renderers do, and gives them the screen's size.
        /// </summary>
        void SyncPages()
        {
            if (!started || syncing)
                return;
            syncing = true;
            try
            {
                for (int round = 0; round < 5; round++)
                {
                    var shown = ShownPages();
                    var gone = appeared.Where(p => !shown.Contains(p)).Reverse().ToList();
                    var come = shown.Where(p => !appeared.Contains(p)).ToList();
                    if (gone.Count == 0 && come.Count == 0)
                        break;
                    appeared.Clear();
                    appeared.AddRange(shown);
                    foreach (var page in gone)
                        Guard(page.SendDisappearing);
                    foreach (var page in come)
                        Guard(page.SendAppearing);
                }
                Guard(LayOut);
            }
            finally
            {
                syncing = false;
            }
        }

        List<Page> ShownPages()
        {
            var pages = new List<Page>();
            var main = App?.MainPage;
            if (main == null)
                return pages;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                AddChain(pages, modal);
                return pages;
            }
            pages.Add(main);
            if (main is MasterDetailPage menuHost)
            {
                if (menuHost.Master != null)
                    pages.Add(menuHost.Master);
                AddChain(pages, menuHost.Detail);
            }
            else if (main is IPageContainer<Page> container && container.CurrentPage != null)
                AddChain(pages, container.CurrentPage);
            return pages;
        }

        static void AddChain(List<Page> pages, Page page)
        {
            while (page != null && !pages.Contains(page))
            {
                pages.Add(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }
        }

        /// <summary>The pages get the phone's screen (360 x 640; the side menu 300 wide).</summary>
        void LayOut()
        {
            var screen = new Rectangle(0, 0, PhonePlatformServices.ScreenWidth, PhonePlatformServices.ScreenHeight);
            var menu = new Rectangle(0, 0, 300, PhonePlatformServices.ScreenHeight);
            var main = App?.MainPage;
            if (main is MasterDetailPage menuHost)
            {
                var controller = (IMasterDetailPageController)menuHost;
                if (controller.MasterBounds != menu)
                    controller.MasterBounds = menu;
                if (controller.DetailBounds != screen)
                    controller.DetailBounds = screen;
            }
            foreach (var page in appeared)
            {
                var bounds = main is MasterDetailPage host && page == host.Master ? menu : screen;
                if (page.Bounds != bounds)
                    page.Layout(bounds);
            }
        }

        void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                OnException(e);
            }
        }

        // ---- output ----

        /// <summary>Writes a line to the phone's output.</summary>
        public void WriteLine(string line) => output.WriteLine(line);

        void OnException(Exception e)
        {
            lock (exceptions)
                exceptions.Add(e.ToString());
            WriteLine("[exception] " + Describe(e));
            if (Environment.GetEnvironmentVariable("PHONE_TRACE") == "1")
                Console.Error.WriteLine(e);
        }

        static string Describe(Exception e)
        {
            while (e is AggregateException aggregate && aggregate.InnerExceptions.Count == 1)
                e = aggregate.InnerException;
            while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            string where = "";
            var frame = new StackTrace(e, false).GetFrames()?
                .FirstOrDefault(f => f.GetMethod()?.DeclaringType?.Namespace?.StartsWith("torderex", StringComparison.Ordinal) == true);
            if (frame != null)
                where = " (in " + frame.GetMethod().DeclaringType.FullName + "." + frame.GetMethod().Name + ")";
            return e.GetType().Name + ": " + e.Message + where;
        }

        /// <summary>Stops the phone's main thread; Forms' global state stays as it is.</summary>
        public void Dispose()
        {
            HasQuit = true;
            Loop.Dispose();
            lock (startGate)
            {
                if (Current == this)
                    Current = null;
            }
        }
    }

    /// <summary>A command that cannot be carried out on this screen.</summary>
    sealed class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }
}
