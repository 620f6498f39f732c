/*
 * Shows a section's homework events on a month calendar, marks holiday dates as blackout dates,
 * and lets the user open one day's events as a list. Each constructor that takes data sets up the
 * shared calendar control and then starts a loader. One loader fetches every section calendar's
 * events through Core, from MinDate days back to MaxDate days ahead. The other reuses arrays
 * passed in. Both fill the control's DataSource and BlackoutDates and then place the control at
 * the top of mystack; tapping a day fills the list, showList swaps the calendar for it, hideList
 * swaps back, and the switcher button passes the same arrays to a Schedule page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torderex.edu.lb.pages;
using torderex.edu.lb.listview;
using Acr.UserDialogs;

namespace torderex.edu.lb
{
    public partial class Calendar : ContentPage
    {
        public static ConnectionManager c = new ConnectionManager();
        /// <summary>
        /// Days after today that the calendar accepts and that the online fetch covers;
        /// initCalendar and GeteventsOnline both read it, so changing it moves both.
        /// </summary>
        public int MaxDate = 35;
        /// <summary>
        /// Days before today, which callers subtract rather than add. With today as D and the
        /// values here, the window runs from D-59 to D+35.
        /// </summary>
        public int MinDate = 59;
        /// <summary>
        /// Filled either by GeteventsOnline or by the second constructor; GeteventsLocal reads it
        /// directly and the switcher button passes it on.
        /// </summary>
        public CalendarEvents[] homework;
        public CalendarEvents[] Holidays;
        public CalendarEvents[] Schedule;
        /// <summary>
        /// The only control instance on the page; the loaders receive it as calendarView, while the
        /// tap handlers, showList and hideList reach it through this field, so both names refer to
        /// the same object.
        /// </summary>
        SfCalendar calendar= new SfCalendar();
        public ClassSections s;
        public int CurrentLanguage;
        public Menuitem CurrentMenu;

        public LocalDatabase db = new LocalDatabase(c.getConnection());
        public Converter convo = new Converter();
        
        /// <summary>
        /// Set by HandleDrawInlineEventHandler when the day has at least one appointment; showList
        /// swaps to the list only when it is true, and hideList clears it.
        /// </summary>
        public bool ListHasEvents;
        public bool GoBack;

        public DateTime currentselecteddate;
        public Calendar()
        {
            InitializeComponent();

        }

        public Calendar(ClassSections s,Menuitem m, string param)
        {
            InitializeComponent();
            // Read before initCalendar because that method chooses the French locale from this
            // value.
            CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
            CurrentMenu = m;
            Title = m.Category.CategoryTitle+ " / " + m.ItemTitle ;
            initCalendar();
            this.s = s;
            // Language 1 gets English button texts and language 2 gets French ones; any other
            // value keeps the texts from the XAML.
            if (CurrentLanguage == 1)
            {
                this.backBtn.Text = "Back to calendar";
                this.SwitcherBtn.Text = "Show Schedule";
            }
            if (CurrentLanguage == 2)
            {
                this.backBtn.Text = "Retour au calendrier";
                this.SwitcherBtn.Text = "Afficher l'horaire";
            }
            // Not awaited: the constructor returns while events load, and the loader adds the
            // calendar to the page once the loop ends.
            GeteventsOnline(calendar, s);
        }

        /// <summary>
        /// Builds the page from arrays that were already fetched, so no event fetch is made; the
        /// arrays are stored before GeteventsLocal runs because that loader reads them.
        /// </summary>
        public Calendar(CalendarEvents[] homework,CalendarEvents[] Holidays, CalendarEvents[] Schedule, ClassSections s, Menuitem m, string param)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
            CurrentMenu = m;
            Title = m.Category.CategoryTitle +"  "+ m.ItemTitle;
            initCalendar();
            this.homework = homework;
            this.Holidays = Holidays;
            this.Schedule = Schedule;
            this.s = s;
            if (CurrentLanguage == 1)
            {
                this.backBtn.Text = "Back to calendar";
                this.SwitcherBtn.Text = "Show Schedule";
            }
            if (CurrentLanguage == 2)
            {
                this.backBtn.Text = "Retour au calendrier";
                this.SwitcherBtn.Text = "Afficher l'horaire";
            }
            GeteventsLocal(calendar, s);
        }
        public void initCalendar()
        {

            calendar.MaximumEventIndicatorCount = 10;
            // Both bounds are fixed at construction time, measured from DateTime.Now and using the
            // two day counts above.
            calendar.MaxDate = DateTime.Now.AddDays(MaxDate);
            calendar.MinDate = DateTime.Now.AddDays(-MinDate);
            calendar.SelectionMode = Syncfusion.SfCalendar.XForms.SelectionMode.SingleSelection;
            calendar.ShowInlineEvents = true;
            calendar.ShowNavigationButtons = true;

            var options = new MonthViewSettings();
            // The dates that the loaders put in BlackoutDates are drawn in this colour.
            options.BlackoutColor= Color.Green;
            options.HeaderBackgroundColor = Color.FromHex("#2BA7CD");
            options.HeaderTextColor = Color.FromHex("#FFFFFF");
            options.DateSelectionColor = Color.FromHex("#FFFFFF");
            options.InlineBackgroundColor = Color.FromHex("#FFFFFF");
            options.DayHeight = 20;
            options.MonthLabelSettings = new MonthLabelSettings() { DateFormat = "dd", DayLabelSize = 10, DayFormat = "EEE", DateLabelSize=10 };
      
            calendar.MonthViewSettings = options;
            // The inline-loaded handler fills the day list, and the tap handler records the date
            // and asks for that list to be shown.
            calendar.OnInlineLoaded += HandleDrawInlineEventHandler;
            calendar.OnCalendarTapped += calenderTaped;
            // Only language 2 changes the locale; every other value keeps the control's default
            // culture.
            if (CurrentLanguage == 2)
            {
                System.Globalization.CultureInfo myFormat = new System.Globalization.CultureInfo("fr-FR");
                calendar.Locale = myFormat;
            }
            

        }

        /// <summary>
        /// Fetches and binds events for each section calendar in list order, awaiting each fetch
        /// before the next. An exception in any fetch ends the loop and shows its message, but the
        /// code after the catch still places the calendar and hides the loading indicator.
        /// </summary>
        private async void GeteventsOnline(SfCalendar calendarView, ClassSections s)
        {
            showLoading();
            CalendarSections calendarSections = new CalendarSections();
            // Even on this path the list of calendars comes from local data; only the events
            // themselves are fetched.
            List<googleCalendar> SectionCalendars = calendarSections.GetCalendersLocal(s.SectionId, s.SectionName, s.cycle, s.section);
            CalendarEventCollection homeworkEvents = new CalendarEventCollection();
            CalendarEventCollection listHolidays = new CalendarEventCollection();
            try
            {
                for (int i = 0; i < SectionCalendars.Count; i++)
                {

                    if (SectionCalendars[i].Type == CalendarType.Homework)
                    {
                        var id = SectionCalendars[i].ID;
                        this.homework = await Core.GetcalendarEvents(id, DateTime.Now.AddDays(-MinDate), DateTime.Now.AddDays(MaxDate));
                        Title = SectionCalendars[i].Summary;
                        int incremental = 0;
                        // A one-element array whose element has Status false marks a reply with no
                        // events. The user gets an alert and nothing is added, though DataSource
                        // is still assigned below.
                        if (homework.Length == 1 && homework[0].Status == false)
                        {
                            string msg = "";
                            if (CurrentLanguage == 1)
                                msg = Constants.NodataAgendastr;
                            if (CurrentLanguage == 2)
                                msg = Constants.NodataAgendastrFR;
                            Acr.UserDialogs.UserDialogs.Instance.Alert(msg, "Info", "ok");
                        }
                        else
                        {
                            
                            foreach (CalendarEvents ev in homework)
                            {
                                // Only events whose Status is true are shown, so the header total
                                // counts only these.
                                if (ev.Status == true)
                                {
                                    CalendarInlineEvent cEvent = new CalendarInlineEvent();
                                    cEvent.HeightRequest = 50;
                                    cEvent.HorizontalOptions = LayoutOptions.FillAndExpand;
                                    cEvent.VerticalOptions = LayoutOptions.FillAndExpand;
                                    cEvent.Scale = 2;
                                    // All-day events get an EndTime equal to their StartTime, so
                                    // each one appears on its start day only.
                                    if (ev.IsAllDay)
                                    {
                                        cEvent.StartTime = ev.Start;
                                        cEvent.EndTime = ev.Start;
                                        cEvent.IsAllDay = true;
                                    }
                                    else
                                    {
                                        cEvent.StartTime = ev.Start;
                                        cEvent.EndTime = ev.End;
                                        cEvent.IsAllDay = false;
                                    }
                                    // The title and the cleaned description are joined with '$',
                                    // and HandleDrawInlineEventHandler splits them apart again.
                                    // For summary 'Quiz' and description '<b>Ch. 3</b>\n' the
                                    // result is 'Quiz$ Ch. 3 ': the newline is dropped and each
                                    // listed tag becomes a space.
                                    cEvent.Subject = ev.Summary + "$" + ev.Description.Replace("\n", "").Replace("<div dir=\"rtl\">", "").Replace("<br>", " ").Replace("<b>", " ").Replace("</b>", " ").Replace("<u>", " ").Replace("</u>", " ");
                                    cEvent.Color = Color.Green;
                                    cEvent.BackgroundColor = Color.White;
                                    // incremental restarts at zero for each Homework calendar, so
                                    // a later calendar's events go in front. If the first calendar
                                    // adds A and B and the second adds C, the collection reads C,
                                    // A, B.
                                    homeworkEvents.Insert(incremental, cEvent);
                                    incremental = incremental + 1;
                                }
                            }
                        }
                        // Assigned once per Homework calendar, and homeworkEvents is shared across them. The
                        // control therefore ends up holding every homework event gathered so far.
                        calendarView.DataSource = homeworkEvents;

                    }
                    if (SectionCalendars[i].Type == CalendarType.Holiday)
                    {
                        var id = SectionCalendars[i].ID;
                        this.Holidays = await Core.GetcalendarEvents(id, DateTime.Now.AddDays(-MinDate), DateTime.Now.AddDays(MaxDate));
                        // A new list is made for each Holiday calendar, so when a section has
                        // several, the last assignment below decides the blackout dates.
                        List<DateTime> BlackoutDates = new List<DateTime>();
                        foreach (CalendarEvents ev in Holidays)
                        {

                            CalendarInlineEvent cEvent = new CalendarInlineEvent();
                            cEvent.StartTime = ev.Start;
                            cEvent.EndTime = ev.End;
                            cEvent.Subject = ev.Summary;
                            cEvent.Color = Color.Green;
                            listHolidays.Add(cEvent);
                            // Only the start day of each holiday is added, so a holiday that spans
                            // several days marks just its first day.
                            BlackoutDates.Add(ev.Start);
                        }
                        calendarView.BlackoutDates = BlackoutDates;
                    }
                  
                    if (SectionCalendars[i].Type == CalendarType.Schedule)
                    {
                        var id = SectionCalendars[i].ID;
                        // Schedule events are stored but not drawn here; they reach the Schedule
                        // page through the switcher button.
                        this.Schedule = await Core.GetcalendarEvents(id, DateTime.Now.AddDays(-MinDate), DateTime.Now.AddDays(MaxDate));
                    }
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
            }
            calendarView.VerticalOptions = LayoutOptions.FillAndExpand;
            calendarView.HorizontalOptions = LayoutOptions.FillAndExpand;
            currentselecteddate = calendar.SelectedDate;
            // Index 0 puts the calendar above whatever the XAML already placed in mystack.
            mystack.Children.Insert(0, calendarView);
            // The number of events added across all Homework calendars.
            Headerlbl.Text = "Total :" + homeworkEvents.Count;
            SwitcherBtn.IsVisible = true;
            HideLoading();
        }

        /// <summary>
        /// Follows the same steps as GeteventsOnline but reads the homework and Holidays fields
        /// instead of awaiting Core. It has no Schedule branch because that array comes in with the
        /// constructor.
        /// </summary>
        private async void GeteventsLocal(SfCalendar calendarView, ClassSections s)
        {
            showLoading();
            CalendarSections calendarSections = new CalendarSections();
            List<googleCalendar> SectionCalendars = calendarSections.GetCalendersLocal(s.SectionId, s.SectionName, s.cycle, s.section);
            CalendarEventCollection homeworkEvents = new CalendarEventCollection();
            CalendarEventCollection listHolidays = new CalendarEventCollection();
            try
            {
                for (int i = 0; i < SectionCalendars.Count; i++)
                {

                    if (SectionCalendars[i].Type == CalendarType.Homework)
                    {

                        Title = SectionCalendars[i].Summary;
                        int incremental = 0;
                        // If homework is null this line throws, and the catch below shows the
                        // message instead of the events.
                        if (homework.Length == 1 && homework[0].Status == false)
                        {
                            string msg = "";
                            if (CurrentLanguage == 1)
                                msg = Constants.NodataAgendastr;
                            if (CurrentLanguage == 2)
                                msg = Constants.NodataAgendastrFR;
                            Acr.UserDialogs.UserDialogs.Instance.Alert(msg, "Info", "ok");
                        }
                        else
                        {
                            foreach (CalendarEvents ev in homework)
                            {
                                if (ev.Status == true)
                                {
                                    CalendarInlineEvent cEvent = new CalendarInlineEvent();
                                    cEvent.HeightRequest = 50;
                                    cEvent.HorizontalOptions = LayoutOptions.FillAndExpand;
                                    cEvent.VerticalOptions = LayoutOptions.FillAndExpand;
                                    cEvent.Scale = 2;
                                    if (ev.IsAllDay)
                                    {
                                        cEvent.StartTime = ev.Start;
                                        cEvent.EndTime = ev.Start;
                                        cEvent.IsAllDay = true;
                                    }
                                    else
                                    {
                                        cEvent.StartTime = ev.Start;
                                        cEvent.EndTime = ev.End;
                                        cEvent.IsAllDay = false;
                                    }
                                    cEvent.Subject = ev.Summary + "$" + ev.Description.Replace("\n", "").Replace("<div dir=\"rtl\">", "").Replace("<br>", " ").Replace("<b>", " ").Replace("</b>", " ").Replace("<u>", " ").Replace("</u>", " ");
                                    cEvent.Color = Color.Green;
                                    cEvent.BackgroundColor = Color.White;
                                    homeworkEvents.Insert(incremental, cEvent);
                                    incremental = incremental + 1;
                                }
                            }
                        }
                        calendarView.DataSource = homeworkEvents;

                    }
                    if (SectionCalendars[i].Type == CalendarType.Holiday)
                    {

                        List<DateTime> BlackoutDates = new List<DateTime>();
                        foreach (CalendarEvents ev in Holidays)
                        {

                            CalendarInlineEvent cEvent = new CalendarInlineEvent();
                            cEvent.StartTime = ev.Start;
                            cEvent.EndTime = ev.End;
                            cEvent.Subject = ev.Summary;
                            cEvent.Color = Color.Green;
                            listHolidays.Add(cEvent);
                            BlackoutDates.Add(ev.Start);
                        }
                        calendarView.BlackoutDates = BlackoutDates;
                    }
                }

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
            }

            calendarView.VerticalOptions = LayoutOptions.FillAndExpand;
            calendarView.HorizontalOptions = LayoutOptions.FillAndExpand;
            currentselecteddate = calendar.SelectedDate;
            mystack.Children.Insert(0, calendarView);
            Headerlbl.Text = "Total :" + homeworkEvents.Count;
            SwitcherBtn.IsVisible = true;
            HideLoading();
        }

        /// <summary>
        /// Records the tapped day and asks for the list; the list appears only if the inline
        /// handler has already set ListHasEvents.
        /// </summary>
        private async void calenderTaped(object sender, CalendarTappedEventArgs args)
        {
            currentselecteddate = args.DateTime;
            GoBack = false;
            showList();
        }

        void Tappedevent(object sender, InlineToggledEventArgs args)
        {
        }
       

        /// <summary>
        /// Runs when the control loads a day's inline events. Each appointment's Subject is split
        /// on '$' into Title (part 0) and Subject (part 1), so the text needs a '$' or reading part
        /// 1 throws; both loaders add one to every homework event.
        /// </summary>
        void HandleDrawInlineEventHandler(object sender, InlineEventArgs args)
        {
            CustomInlineEvents eventItem = new CustomInlineEvents();
            currentselecteddate = args.Calendar.SelectedDate;
            for (int i = 0; i < args.Appointments.Count; i++)
            {
                // Times become strings in the 'g' format, which is the current culture's short
                // date plus short time; StartDate keeps the raw value.
                eventItem.Collection.Add(new Model()
                {
                    Subject = args.Appointments[i].Subject.Split('$')[1],
                    Title = args.Appointments[i].Subject.Split('$')[0],
                    StartTime = args.Appointments[i].StartTime.ToString("g"),
                    EndTime = args.Appointments[i].EndTime.ToString("g"),
                    IsAllDay = args.Appointments[i].IsAllDay,
                    StartDate = args.Appointments[i].StartTime
                });
                ListHasEvents = true;
            }
            list.ItemsSource = eventItem.Collection;
            // A label one unit high replaces the control's inline view, so the day's events are
            // shown only in the separate list.
            args.View = new Label { HeightRequest = 1 };
        }

        public async void showList()
        {
            showLoading();
            // When the day has no events, the page stays as it is apart from the loading
            // indicator.
            if (ListHasEvents == true)
            {
                // The 'd' format gives the culture's short date.
                Headerlbl.Text = "Date: " + currentselecteddate.ToString("d");
                SwitcherBtn.IsVisible = false;
                list.IsVisible = true;
                backBtn.IsVisible = true;
                calendar.IsVisible = false;

            }
            HideLoading();
        }

        /// <summary>
        /// Reverses showList. It hides the list and back button, clears the list's source,
        /// collapses the inline view of the selected date and refreshes the control before showing
        /// it again. It then clears ListHasEvents so the next tap starts fresh.
        /// </summary>
        public async void hideList()
        {
            GoBack = true;
            list.IsVisible = false;
            backBtn.IsVisible = false;
            SwitcherBtn.IsVisible = true;
            Headerlbl.Text = "";
            list.ItemsSource = null;
            calendar.CollapseInlineView(currentselecteddate);
            calendar.Refresh();
            calendar.IsVisible = true;
            ListHasEvents = false;
            
        }

        void btn_clicked(object sender, EventArgs args)
        {
            GoBack = true;
            hideList();
           
        }

        /// <summary>
        /// Replaces the main page's Detail with a new Schedule page built from this page's arrays
        /// and closes the menu pane; any array that was never loaded is passed as it stands.
        /// </summary>
        async void SwitcherBtn_clicked(object sender, EventArgs args)
        {
            showLoading();
            ((MainPage)App.Current.MainPage).Detail = new NavigationPage(new Schedule(this.homework, Holidays, this.Schedule, s, CurrentMenu, ""));
            ((MainPage)App.Current.MainPage).IsPresented = false;
            HideLoading();
        }

        /// <summary>
        /// Shows a loading indicator whose text comes from Constants.ld for the current language;
        /// an exception from the dialog call is caught so the calling method goes on.
        /// </summary>
        public void showLoading()
        {

            try
            {
                UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), Acr.UserDialogs.MaskType.Clear);

            }
            catch (Exception ex)
            {
                var ii = ex.Message.ToString();

            }
        }
        /// <summary>
        /// Paired with showLoading; the loaders call it after their catch, so the indicator is
        /// hidden even when a fetch failed.
        /// </summary>
        public void HideLoading()
        {
            try
            {
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                var ii = ex.Message.ToString();
            }
        }
    }


}
