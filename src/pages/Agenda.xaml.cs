/*
 * Lists the class sections of the menu item's cycle. Each visit fetches the sections and the
 * calendars in one reply. On success both SQLite tables are emptied and refilled. On failure only
 * the sections are read back from the cache. The list keeps sections whose cycle equals the menu
 * item's and shows a no-data label when empty.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using torderex.edu.lb.listview;
using torderex.edu.lb.pages;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    /// <summary>
    /// The class sections of the menu item's cycle; a tap opens the section's Calendar, which reads
    /// the calendars saved here.
    /// </summary>
    public partial class Agenda : ContentPage
    {
        public int CurrentLanguage;
        /// <summary>
        /// Kept for the cycle filter and passed on to each Calendar page that is opened.
        /// </summary>
        public Menuitem CurrentMenu;

        public Agenda(Menuitem item, string param)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
            CurrentMenu = item;
            Title = item.Category.CategoryTitle + " / " + item.ItemTitle;
            listView.ItemSelected += OnItemSelected;
            loadsections();
        }

        private async void loadsections()
        {
            try { UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.Black); } catch (Exception e) { e.Message.ToString(); }
            ClassSectionsService service = await Core.GetSections(CurrentLanguage);
            // Taken before the status check, so on success these same sections are both saved and
            // displayed.
            ClassSections[] sections = service.allSections.ToArray();
            try
            {
                LocalDatabase db = new LocalDatabase(new ConnectionManager().getConnection());
                Converter convo = new Converter();
                if (service.Status)
                {
                    // Both tables are replaced only on a successful reply, so a failure leaves the
                    // previous cache for the else branch.
                    db.DeleteAllClassSections();
                    foreach (var s in convo.ConvertToLocalClassSections(sections))
                    {
                        db.SaveClassSection(s);
                    }
                    db.DeleteAllgoogleCalendars();
                    foreach (var g in convo.ConvertToLocalgoogleCalendar(service.allcalendars.ToArray()))
                    {
                        db.SaveGoogleCalendar(g);
                    }
                }
                else
                {
                    // Only sections come back from the cache here; the stored calendars are left
                    // as they were.
                    sections = convo.ConvertToClassSections(db.GetClassSections());
                }
            }
            catch (Exception ex)
            {
                Reporter.ReportError(ex, "Agenda");
            }
            // A section from another cycle, or one cached under another cycle, is left out, so an
            // empty result shows the no-data label.
            var list = sections.Where(s => s.cycle == CurrentMenu.cycle).ToList();
            msglbl.IsVisible = list.Count == 0;
            msglbl.Text = CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR;
            listView.ItemsSource = list;
            try { UserDialogs.Instance.HideLoading(); } catch (Exception e) { e.Message.ToString(); }
        }

        private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The reset below raises ItemSelected again with no item, so the cast yields null and
            // the check ignores that second call.
            var section = e.SelectedItem as ClassSections;
            if (section != null)
            {
                // Reset so the same section can be tapped again after coming back.
                listView.SelectedItem = null;
                await Navigation.PushAsync(new Calendar(section, CurrentMenu, ""));
            }
        }
    }
}
