/*
 * Builds a work-week timetable page from event records. The page constructor stores the homework,
 * holiday and schedule arrays and sets button labels by language. It then calls initSchedule,
 * which turns each event whose Status is true into an SfSchedule appointment with a random colour
 * and a recurrence rule from ScheduleHelp. The schedule control is placed as the first child of
 * mystack, and killschedule later removes it; both the switch and closing paths await that
 * removal. ConnectionManager opens a SQLite database in a folder supplied by the platform.
 */
namespace torderex.edu.lb {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Threading.Tasks;
	using System.Net.Http;
	using System.Net.Http.Headers;

	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	using Plugin.DeviceInfo;
	using Syncfusion.SfSchedule.XForms;
    using Syncfusion.SfCalendar.XForms;
	using Com.OneSignal;
	using System.Linq;

	using Newtonsoft.Json;
	using SQLite;
	using Syncfusion.SfPdfViewer.XForms;
	using Acr.UserDialogs;

	/// <summary>
	/// Plain event record: Status decides whether initSchedule shows the event, and recurence holds
	/// a rule string that HelpRecurense splits on ':'.
	/// </summary>
	public class CalendarEvents {

		public string Summary { get; set; }
		public string Description { get; set; }
		public string Creator_Email { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public DateTime Created { get; set; }
		public string Calendar_Name { get; set; }
		public bool IsAllDay { get; set; }
		public string recurence { get; set; }
		public bool Status { get; set; }
		public string Error { get; set; }


	}
	public class Model {
		string subject, title;
		Boolean isallday;
		DateTime starttime, endtime, startdate;
		public string Subject {
			get
			{
				return subject;
			}
			set
			{
				subject = value;
			}
		}
		public string Title {
			get
			{
				return title;
			}
			set
			{
				title = value;
			}
		}
		public bool IsAllDay {
			get {

				return isallday;
			}
			set
			{
				isallday = value;
			}
		}
		/// <summary>
		/// Stored as a DateTime but exposed as text: the getter gives the short time pattern "t",
		/// and the setter throws on text DateTime.Parse cannot read.
		/// </summary>
		public string StartTime {
			get { return starttime.ToString("t"); }
			set { starttime = DateTime.Parse(value); }
		}
		public string EndTime {
			get { return endtime.ToString("t"); }
			set { endtime = DateTime.Parse(value); }
		}
		public DateTime StartDate {
			get { return startdate; }
			set { startdate = value; }
		}
	}
	public class ScheduleHelp {
		/// <summary>
		/// A fixed seed on one shared static instance makes the colour sequence the same on every
		/// start of the process.
		/// </summary>
		public static System.Random rand = new Random(10452);
		/// <summary>
		/// Only the text after the first ':' is used. Anything after a second ':' is dropped, and
		/// the result is "" when there is no ':' or when any step throws, including on a null rule.
		/// </summary>
		public static String HelpRecurense( DateTime start,String instr) 
		{
			String result = "";
			try {
				
				var ruleParts = instr.Split(':');
				if (ruleParts.Length > 1)
				{
					
					// The week count runs from start to the UNTIL date, or to now if there is
					// none. Convert.ToInt32 rounds to the nearest whole number: 14 days gives 2,
					// so COUNT=3; 10 days gives 1.43, so COUNT=2.
					int weekCount = (Convert.ToInt32(((getMaxRange(ruleParts[1]) - start).TotalDays) / 7)) + 1;
					var rulePieces = ruleParts[1].Split(';');
					if (rulePieces.Length > 1)
					{
						// The UNTIL piece of the rule is left out wherever it stands, and the
						// other pieces are rejoined with their separators, so A;UNTIL=..;C gives
						// "A;C".
						ruleParts[1] = String.Join(";", rulePieces.Where(p => !p.StartsWith("UNTIL")));
						// The fixed INTERVAL and COUNT pieces are appended after the pieces that
						// were kept, ending with a trailing ';'.
						result = ruleParts[1] + ";INTERVAL=1;COUNT=" + weekCount + ";";
					}
					else
					{
						// A rule with a single piece has no separator to split on, so it is kept
						// whole.
						result = ruleParts[1] + ";INTERVAL=1;COUNT=" + weekCount + ";";
					}
					
				}
			}
			catch (Exception ex) { ex.Message.ToString(); result = ""; }

			return result;

		}
		/// <summary>
		/// Reads the first 8 characters after '=' of each piece containing UNTIL as yyyyMMdd, so
		/// the last such piece wins. With no UNTIL piece, the result is the current local time. A
		/// parse error stops the loop and keeps the value reached so far.
		/// </summary>
		public static DateTime getMaxRange(String s) {
			DateTime max = DateTime.Now;
			try
			{
				
				String[] arr = s.Split(';');
				for (int i = 0; i < arr.Length; i++)
				{
					if (arr[i].Contains("UNTIL"))
					{
						max = DateTime.ParseExact((arr[i].Split('=')[1]).Substring(0, 8),
							"yyyyMMdd",
							null

							);
					}
				}

			}catch(Exception) { };
			return max;
		}
		/// <summary>
		/// Sixteen entries with repeats, so getRandom favours some colours. Three of them appear
		/// three times each, while the orange entry appears once, a 1/16 chance.
		/// </summary>
		public static List<Xamarin.Forms.Color> getColors()
		{
			List<Xamarin.Forms.Color> colors = new List<Xamarin.Forms.Color>{
				Color.FromHex("#FFA2C139"),
				Color.FromHex("#FFD80073"),
				Color.FromHex("#FF1BA1E2"),
				Color.FromHex("#FFE671B8"),
				//Orange
				Color.FromHex("#FFF09609"),
				//Green
				Color.FromHex("#FF339933"),
				//Turquoise
				Color.FromHex("#FF00ABA9"),
				//Mauve
				Color.FromHex("#FFE671B8"),
				//Cyan
				Color.FromHex("#FF1BA1E2"),
				//Magenta
				Color.FromHex("#FFD80073"),
				//Lime
				Color.FromHex("#FFA2C139"),
				Color.FromHex("#FFA2C139"),
				//Magenta
				Color.FromHex("#FFD80073"),
				//Green
				Color.FromHex("#FF339933"),
				//Mauve
				Color.FromHex("#FFE671B8"),
				//Turquoise
				Color.FromHex("#FF00ABA9")


			};
			return colors;
		}
		public Xamarin.Forms.Color getRandom(List<Color> colors)
		{
			// The upper bound of Next is exclusive, so the index is 0 to Count-1; an empty list
			// would throw.
			int index = rand.Next(0, colors.Count);
			return colors[index];
		}


	}
	public partial class Schedule : ContentPage
    {
		public CalendarEvents[] homework;
		public CalendarEvents[] Holidays;
		public CalendarEvents[] _Schedule;
		public ClassSections s;
		public torderex.edu.lb.listview.Menuitem CurrentMenu;
		public int MaxDate=20;
		public int MinDate = 30;
		public int currentlangauge;
		SfSchedule schedule = new SfSchedule();
		public Schedule ()
		{
            
			InitializeComponent();
		}
        
		

		/// <summary>
		/// Language 2 gets French labels and language 1 gets English ones. Any other value keeps
		/// the labels set in the page's markup.
		/// </summary>
		public Schedule(
		CalendarEvents[] homework,
		CalendarEvents[] Holidays,
		CalendarEvents[] Schedule,
		ClassSections s,
		torderex.edu.lb.listview.Menuitem m,
			string param)
		{
			InitializeComponent();
			this.homework = homework;
			this.Holidays = Holidays;
			this._Schedule = Schedule;
			this.s = s;
			currentlangauge = (Xamarin.Forms.Application.Current.MainPage as torderex.edu.lb.pages.MainPage).CurrentLanguage;
			if (currentlangauge == 2) {
				this.btnback.Text = "<<Précédent";
				this.btnfrwrd.Text = "Suivant>>";
				this.SwitcherBtn.Text = "Afficher le calendrier";

			}
			if (currentlangauge == 1)
			{
				this.btnback.Text = "<<Previous";
				this.btnfrwrd.Text = "Next>>";
				this.SwitcherBtn.Text = "Show Calendar";
			}


			this.CurrentMenu = m;
			showLoading();
			schedule.ScheduleView = ScheduleView.WorkWeekView;
			initSchedule();
			
			// Inserting at index 0 is what lets killschedule remove this control with RemoveAt(0).
			mystack.Children.Insert(0,schedule);
			// Counts every event in the array, including those that initSchedule skips because
			// Status is false.
			footerlbl.Text = "Total:" + _Schedule.Length;




			HideLoading();
		}

		 /// <summary>
		 /// Any exception is reported under the tag "Schedule". If it happens before the last step,
		 /// the control is left without a DataSource.
		 /// </summary>
		 public void initSchedule()
		{
			try
			{
				ScheduleAppointmentCollection dataCollection = new ScheduleAppointmentCollection();
				int index = 0;

				Title =  s.SectionName;
				foreach (CalendarEvents a in _Schedule)
				{
					if (a.Status)
					{
						ScheduleAppointment scheduleAppointment = new ScheduleAppointment();
						scheduleAppointment.IsRecursive = true;

						ScheduleHelp helper = new ScheduleHelp();

						scheduleAppointment.Color = helper.getRandom(ScheduleHelp.getColors());
						if (a.IsAllDay)
						{
							// An all-day event ends at its own start, so only its day matters to
							// the control.
							scheduleAppointment.StartTime = a.Start;
							scheduleAppointment.EndTime = a.Start;
							scheduleAppointment.IsAllDay = true;
						}
						else
						{
							scheduleAppointment.StartTime = a.Start;
							scheduleAppointment.EndTime = a.End;
							scheduleAppointment.IsAllDay = false;

						}

						scheduleAppointment.Subject = a.Summary;
						dataCollection.Insert(index, scheduleAppointment);
						// An empty rule is returned when the event's rule has no ':'.
						scheduleAppointment.RecurrenceRule = ScheduleHelp.HelpRecurense(a.Start, a.recurence);
						index++;

					}

				}
				
				WeekViewSettings weekViewSettings = new WeekViewSettings();
				weekViewSettings.WorkStartHour = 7;
				weekViewSettings.WorkEndHour = 15;
				HeaderStyle headerStyle = new HeaderStyle();
				headerStyle.FontSize = 14;
				schedule.HeaderStyle = headerStyle;
				ViewHeaderStyle viewHeaderStyle = new ViewHeaderStyle();
				viewHeaderStyle.DayFontSize = 12;
				viewHeaderStyle.DateFontSize = 12;
				schedule.ViewHeaderStyle = viewHeaderStyle;
				schedule.HeaderHeight = 45;
				schedule.ViewHeaderHeight = 45;
				schedule.WeekViewSettings = weekViewSettings;
				schedule.VerticalOptions = LayoutOptions.FillAndExpand;
				schedule.HorizontalOptions = LayoutOptions.FillAndExpand;
				schedule.TimeZone = "Egypt Standard Time";
				schedule.DataSource = dataCollection;
			
               
                
			}catch(Exception e) { e.Message.ToString(); Reporter.ReportError(e, "Schedule"); }
        }

		void Schedule_MonthInlineAppointmentTapped(object sender, MonthInlineAppointmentTappedEventArgs args)
		{
		}

		/// <summary>
		/// Waits 500 ms before removing child 0 and always returns 1. A second call would remove
		/// whatever child is at index 0 by then.
		/// </summary>
		async Task<int> killschedule()
		{
			await Task.Delay(500);
			mystack.Children.RemoveAt(0);

			return 1;
		}
		/// <summary>
		/// Removes the schedule control first, then swaps the detail page for a Calendar built from
		/// the same arrays and closes the side menu.
		/// </summary>
		async public void SwitcherBtn_clicked(object sender, EventArgs args) {
			showLoading();
			await killschedule();
			HideLoading();
			(Xamarin.Forms.Application.Current.MainPage as torderex.edu.lb.pages.MainPage).Detail = new NavigationPage(new Calendar(homework, Holidays, _Schedule, s, CurrentMenu,""));
			(Xamarin.Forms.Application.Current.MainPage as torderex.edu.lb.pages.MainPage).IsPresented = false;
		}
		public void back_clicked(object sender, EventArgs args)
		{
			// Moves the visible range back by one view; frwr_clicked moves it forward.
			schedule.Backward();
		}
		async public void frwr_clicked(object sender, EventArgs args)
		{
			schedule.Forward();
		}

		/// <summary>
		/// Gives callers an awaitable way to remove the schedule control behind a loading
		/// indicator.
		/// </summary>
		public async Task<int> closing_func(object sender, EventArgs args)
		{
			
			showLoading();
			int result = await killschedule();
			HideLoading();
			return result;
		}
		public void showLoading() {

			try
			{
				// The message text comes from Constants.ld for the current language. A dialog
				// failure is swallowed so it cannot interrupt the page.
				UserDialogs.Instance.ShowLoading(Constants.ld(currentlangauge), MaskType.Clear);

            }
			catch (Exception ex){ ex.Message.ToString(); }

        }
		public void HideLoading()
		{
			try
			{
				UserDialogs.Instance.HideLoading();
			}
			catch (Exception ex) { ex.Message.ToString(); }
		}
	}

	public class ConnectionManager
	{
		/// <summary>
		/// Each call opens a new connection, and DateTime values are stored as ticks.
		/// </summary>
		public SQLiteConnection getConnection()
		{
			var sqliteFilename = "torderex.db3";
			string folder = DependencyService.Get<IPathManager>().getpath("");
			string databasePath = Path.Combine(folder, sqliteFilename);
			return new SQLiteConnection(databasePath, storeDateTimeAsTicks: true);
		}
	}
	
}
