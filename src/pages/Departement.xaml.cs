/*
 * Shows one or more content pages stacked in a single layout. The page ids come from the menu
 * item's parameters for the current language. Each id goes through ShowPage.LoadPage, which falls
 * back to the cache, and each page it returns is rendered without its image or video. The no-data
 * label appears only when none of the ids yields a page.
 */
using System;
using Acr.UserDialogs;
using torderex.edu.lb.listview;
using torderex.edu.lb.pages;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    /// <summary>
    /// The content pages listed in the menu item's "PageIds=" (French: "PageIdsfr="), one after
    /// another. SecondDepartment is the same page.
    /// </summary>
    public partial class Departement : ContentPage
    {
        public int CurrentLanguage;

        public Departement(Menuitem item, string param)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
            Title = item.Category.CategoryTitle + " / " + item.ItemTitle;
            // French reads its own id list; English and Arabic share the default one.
            int[] ids = CurrentLanguage == 2 ? Utils.GetPageIdsfr(item.Allparam, CurrentLanguage) : Utils.GetPageIds(item.Allparam, CurrentLanguage);
            loadpages(ids);
        }

        private async void loadpages(int[] ids)
        {
            try { UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.Black); } catch (Exception e) { e.Message.ToString(); }
            bool found = false;
            try
            {
                // Pages load one after another and are appended in id order. An exception ends the
                // loop but keeps the pages already rendered.
                foreach (int id in ids)
                {
                    Pages p = await ShowPage.LoadPage(id);
                    if (p != null)
                    {
                        ShowPage.Render(p, content, false);
                        found = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Reporter.ReportError(ex, "Departement");
            }
            if (!found)
            {
                msglbl.IsVisible = true;
                msglbl.Text = CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR;
            }
            try { UserDialogs.Instance.HideLoading(); } catch (Exception e) { e.Message.ToString(); }
        }
    }
}
