// Stand-in for the Syncfusion.SfCalendar.XForms package, which NuGet does not serve here: a
// month calendar that holds its inline events and blackout dates, raises the app's tap events
// through Tap(date) and shows itself as text through Describe(); it draws nothing.
// Names the app uses unqualified must not also exist in Syncfusion.SfSchedule.XForms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum SelectionMode
    {
        SingleSelection
    }

    public class SfCalendar : View
    {
        public int MaximumEventIndicatorCount { get; set; }
        public DateTime MaxDate { get; set; } = DateTime.MaxValue;
        public DateTime MinDate { get; set; } = DateTime.MinValue;
        public SelectionMode SelectionMode { get; set; }
        public bool ShowInlineEvents { get; set; }
        public bool ShowNavigationButtons { get; set; }
        public MonthViewSettings MonthViewSettings { get; set; } = new MonthViewSettings();
        /// <summary>Month names in Describe; invariant when null.</summary>
        public CultureInfo Locale { get; set; }
        public CalendarEventCollection DataSource { get; set; }
        public List<DateTime> BlackoutDates { get; set; } = new List<DateTime>();
        public DateTime SelectedDate { get; set; } = DateTime.Today;

        public event EventHandler<InlineEventArgs> OnInlineLoaded;
        public event EventHandler<CalendarTappedEventArgs> OnCalendarTapped;

        /// <summary>Nothing to collapse: the inline view is never drawn.</summary>
        public void CollapseInlineView(DateTime date)
        {
        }

        /// <summary>Nothing to redraw: Describe always reads the current data.</summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// A tap on a date, in the real control's order: selects the date, raises OnInlineLoaded
        /// with the date's events (only when it has some), then OnCalendarTapped.
        /// </summary>
        public void Tap(DateTime date)
        {
            date = date.Date;
            SelectedDate = date;
            List<CalendarInlineEvent> events = EventsOn(date);
            if (events.Count > 0)
                OnInlineLoaded?.Invoke(this, new InlineEventArgs { Calendar = this, Appointments = events });
            OnCalendarTapped?.Invoke(this, new CalendarTappedEventArgs { DateTime = date });
        }

        /// <summary>
        /// The shown month (the month of SelectedDate), then one line per date with events or a
        /// blackout: "yyyy-MM-dd: (holiday); subject; subject".
        /// </summary>
        public string Describe()
        {
            DateTime first = new DateTime(SelectedDate.Year, SelectedDate.Month, 1);
            var text = new StringBuilder();
            text.Append(first.ToString("MMMM yyyy", Locale ?? CultureInfo.InvariantCulture));
            for (DateTime day = first; day.Month == first.Month; day = day.AddDays(1))
            {
                var parts = new List<string>();
                if (BlackoutDates != null && BlackoutDates.Any(d => d.Date == day))
                    parts.Add("(holiday)");
                parts.AddRange(EventsOn(day).Select(e => e.Subject));
                if (parts.Count > 0)
                    text.Append("\n" + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ": " + string.Join("; ", parts));
            }
            return text.ToString();
        }

        List<CalendarInlineEvent> EventsOn(DateTime date)
        {
            if (DataSource == null)
                return new List<CalendarInlineEvent>();
            return DataSource.Where(e => e.StartTime.Date <= date && date <= e.EndTime.Date).ToList();
        }
    }

    public class MonthViewSettings
    {
        public Color BlackoutColor { get; set; }
        public Color HeaderBackgroundColor { get; set; }
        public Color HeaderTextColor { get; set; }
        public Color DateSelectionColor { get; set; }
        public Color InlineBackgroundColor { get; set; }
        public double DayHeight { get; set; }
        public MonthLabelSettings MonthLabelSettings { get; set; } = new MonthLabelSettings();
    }

    public class MonthLabelSettings
    {
        public string DateFormat { get; set; }
        public string DayFormat { get; set; }
        public double DayLabelSize { get; set; }
        public double DateLabelSize { get; set; }
    }

    public class CalendarEventCollection : ObservableCollection<CalendarInlineEvent>
    {
    }

    public class CalendarInlineEvent : View
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool IsAllDay { get; set; }
        public string Subject { get; set; }
        public Color Color { get; set; }
    }

    public class InlineEventArgs : EventArgs
    {
        public SfCalendar Calendar { get; set; }
        public List<CalendarInlineEvent> Appointments { get; set; }
        /// <summary>The view shown under the date; a handler may replace it.</summary>
        public View View { get; set; }
    }

    public class CalendarTappedEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }
    }

    public class InlineToggledEventArgs : EventArgs
    {
    }
}
