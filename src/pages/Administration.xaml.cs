/*
 * Builds the staff directory page. The menu item's parameters give the category ids to show. The
 * staff list is fetched from the web service, and the local SQLite cache is either refreshed from
 * it or read in its place when the fetch fails. The resulting list is filtered to entries with
 * Status true in those categories. It is shown as StaffRow items in the page's language, with a
 * no-data label when nothing remains. A loading dialog covers the whole fetch.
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
    /// Staff directory of the menu item's "SaffCat=" categories. Teachers is the same page.
    /// </summary>
    public partial class Administration : ContentPage
    {
        public int CurrentLanguage;

        public Administration(Menuitem item, string param)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
            Title = item.Category.CategoryTitle + " / " + item.ItemTitle;
            // loadstaff is async void, so the constructor returns at its first await and the list
            // fills in later.
            loadstaff(Utils.GetStafCat(item.Allparam, CurrentLanguage));
        }

        private async void loadstaff(int[] categories)
        {
            // The catch lets the page keep loading even when the dialog cannot be shown.
            try { UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.Black); } catch (Exception e) { e.Message.ToString(); }
            Staff[] stafflist = await Core.GetStaff();
            try
            {
                LocalDatabase db = new LocalDatabase(new ConnectionManager().getConnection());
                Converter convo = new Converter();
                // No entry, or a single entry with Status false, is a failed fetch: the cache is
                // shown instead. Otherwise the cache is replaced.
                if (stafflist.Length == 0 || (stafflist.Length == 1 && !stafflist[0].Status))
                {
                    // Cached entries replace the failed reply and go through the same category
                    // filter below.
                    stafflist = convo.ConvertToStaff(db.GetStaffLocal());
                }
                else
                {
                    // Clearing first keeps entries the server no longer sends from surviving in
                    // the cache.
                    db.DeleteAllLocalStaff();
                    foreach (var s in convo.ConvertToLocalStaff(stafflist))
                    {
                        db.SaveStaff(s);
                    }
                }
            }
            catch (Exception ex)
            {
                // On a database error the list keeps what it held at that moment, so the page
                // still shows it or the no-data label.
                Reporter.ReportError(ex, "Administration");
            }
            // For example, categories {2, 5} keep only entries whose Categoryid is 2 or 5, and a
            // single failed entry with Status false is dropped here.
            var rows = stafflist.Where(s => s.Status && categories.Contains(s.Categoryid)).Select(s => new StaffRow(s, CurrentLanguage)).ToList();
            msglbl.IsVisible = rows.Count == 0;
            msglbl.Text = CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR;
            listView.ItemsSource = rows;
            try { UserDialogs.Instance.HideLoading(); } catch (Exception e) { e.Message.ToString(); }
        }
    }

    /// <summary>
    /// One directory row, with position and category in the page's language (1 EN, 2 FR, 3 AR).
    /// </summary>
    public class StaffRow
    {
        public string Name { get; }
        public string Position { get; }
        public string Category { get; }
        public string Phone { get; }
        public string Email { get; }

        public StaffRow(Staff s, int lang)
        {
            Name = s.Staffname;
            // Any language other than 2 or 3 uses the English fields.
            Position = lang == 2 ? s.StaffpositionFr : lang == 3 ? s.StaffpositionAr : s.Staffposition;
            Category = lang == 2 ? s.CategorynameFr : lang == 3 ? s.CategorynameAr : s.Categoryname;
            Phone = s.Staffphone;
            Email = s.Staffemail;
        }
    }
}
