// Stand-in for the Syncfusion.SfSchedule.XForms package, which NuGet does not serve here: a
// schedule that shows one week (Monday to Friday in WorkWeekView), starting at the current week,
// and shows itself as text through Describe(), with each appointment's RecurrenceRule expanded
// for that week (FREQ DAILY/WEEKLY, BYDAY, INTERVAL, COUNT, UNTIL); it draws nothing.
// Names the app uses unqualified must not also exist in Syncfusion.SfCalendar.XForms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Syncfusion.SfSchedule.XForms
{
    public enum ScheduleView
    {
        DayView,
        WeekView,
        WorkWeekView,
        MonthView
    }

    public class SfSchedule : View
    {
        public ScheduleView ScheduleView { get; set; }
        public HeaderStyle HeaderStyle { get; set; } = new HeaderStyle();
        public ViewHeaderStyle ViewHeaderStyle { get; set; } = new ViewHeaderStyle();
        public double HeaderHeight { get; set; }
        public double ViewHeaderHeight { get; set; }
        public WeekViewSettings WeekViewSettings { get; set; } = new WeekViewSettings();
        /// <summary>Kept only: times are shown as given.</summary>
        public string TimeZone { get; set; }
        public ScheduleAppointmentCollection DataSource { get; set; }

        /// <summary>Monday of the shown week.</summary>
        public DateTime VisibleStart { get; private set; }

        public SfSchedule()
        {
            DateTime today = DateTime.Today;
            VisibleStart = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
        }

        public void Backward()
        {
            VisibleStart = VisibleStart.AddDays(-7);
        }

        public void Forward()
        {
            VisibleStart = VisibleStart.AddDays(7);
        }

        /// <summary>
        /// "Week of yyyy-MM-dd", then one line per occurrence in the shown days, sorted by time:
        /// "ddd yyyy-MM-dd HH:mm-HH:mm subject".
        /// </summary>
        public string Describe()
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            DateTime end = VisibleStart.AddDays(ScheduleView == ScheduleView.WorkWeekView ? 5 : 7);
            var shown = new List<KeyValuePair<DateTime, ScheduleAppointment>>();
            if (DataSource != null)
                foreach (ScheduleAppointment a in DataSource)
                    foreach (DateTime start in Occurrences(a.StartTime, a.RecurrenceRule, VisibleStart, end))
                        shown.Add(new KeyValuePair<DateTime, ScheduleAppointment>(start, a));

            var text = new StringBuilder("Week of " + VisibleStart.ToString("yyyy-MM-dd", inv));
            foreach (var o in shown.OrderBy(o => o.Key))
            {
                DateTime stop = o.Key + (o.Value.EndTime - o.Value.StartTime);
                text.Append("\n" + o.Key.ToString("ddd yyyy-MM-dd HH:mm", inv) + "-" + stop.ToString("HH:mm", inv) + " " + o.Value.Subject);
            }
            return text.ToString();
        }

        /// <summary>
        /// Starts of the occurrences that fall in [from, to). An empty rule, or one without a
        /// DAILY or WEEKLY FREQ, is the single occurrence at start. Pieces may be empty or in any
        /// order; COUNT counts occurrences from start; UNTIL (yyyyMMdd[THHmmss[Z]], taken as
        /// given) is inclusive, a date alone meaning the whole day. A weekly rule without BYDAY
        /// repeats on start's weekday; weeks run Monday to Sunday.
        /// </summary>
        static List<DateTime> Occurrences(DateTime start, string rule, DateTime from, DateTime to)
        {
            var result = new List<DateTime>();
            string freq = "";
            int interval = 1, count = int.MaxValue;
            DateTime until = DateTime.MaxValue;
            var days = new List<int>();   // 0 = Monday
            foreach (string piece in (rule ?? "").Split(';'))
            {
                string[] kv = piece.Split('=');
                if (kv.Length != 2)
                    continue;
                string key = kv[0].Trim().ToUpperInvariant(), value = kv[1].Trim().ToUpperInvariant();
                if (key == "FREQ")
                    freq = value;
                else if (key == "INTERVAL" && int.TryParse(value, out int i) && i > 0)
                    interval = i;
                else if (key == "COUNT" && int.TryParse(value, out int c))
                    count = c;
                else if (key == "UNTIL" && value.Length >= 8 && DateTime.TryParseExact(value.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime u))
                    until = value.Length >= 15 && TimeSpan.TryParseExact(value.Substring(9, 6), "hhmmss", CultureInfo.InvariantCulture, out TimeSpan t) ? u + t : u.AddDays(1).AddTicks(-1);
                else if (key == "BYDAY")
                    foreach (string d in value.Split(','))
                    {
                        // The last two letters name the day ("1MO" is read as MO).
                        string name = d.Trim().Length >= 2 ? d.Trim().Substring(d.Trim().Length - 2) : "";
                        int n = Array.IndexOf(new[] { "MO", "TU", "WE", "TH", "FR", "SA", "SU" }, name);
                        if (n >= 0 && !days.Contains(n))
                            days.Add(n);
                    }
            }

            if (freq != "DAILY" && freq != "WEEKLY")
            {
                if (start >= from && start < to)
                    result.Add(start);
                return result;
            }
            if (days.Count == 0)
                days.Add(((int)start.DayOfWeek + 6) % 7);
            days.Sort();

            DateTime monday = start.Date.AddDays(-(((int)start.DayOfWeek + 6) % 7)) + start.TimeOfDay;
            int found = 0;
            for (int step = 0; ; step++)
            {
                var candidates = freq == "DAILY"
                    ? new List<DateTime> { start.AddDays((double)step * interval) }
                    : days.Select(d => monday.AddDays(7.0 * step * interval + d)).ToList();
                foreach (DateTime when in candidates)
                {
                    if (when < start)
                        continue;
                    if (found >= count || when > until || when >= to)
                        return result;
                    found++;
                    if (when >= from)
                        result.Add(when);
                }
            }
        }
    }

    public class HeaderStyle
    {
        public double FontSize { get; set; }
    }

    public class ViewHeaderStyle
    {
        public double DayFontSize { get; set; }
        public double DateFontSize { get; set; }
    }

    public class WeekViewSettings
    {
        public double WorkStartHour { get; set; }
        public double WorkEndHour { get; set; }
    }

    public class ScheduleAppointmentCollection : ObservableCollection<ScheduleAppointment>
    {
    }

    public class ScheduleAppointment
    {
        public bool IsRecursive { get; set; }
        public Color Color { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool IsAllDay { get; set; }
        public string Subject { get; set; }
        /// <summary>Read when the schedule is described, so it may be set after inserting.</summary>
        public string RecurrenceRule { get; set; }
    }

    public class MonthInlineAppointmentTappedEventArgs : EventArgs
    {
    }
}
