using System;
using System.Collections.Generic;
using torderex.edu.lb.listview;
using torderex.edu.lb.pages;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    /// <summary>
    /// The language choice, among the languages the server enabled. The choice is stored in the
    /// Settings row and the app is rebuilt in it.
    /// </summary>
    public partial class Settingspage : ContentPage
    {
        public int CurrentLanguage;

        public Settingspage(Menuitem item, string param)
        {
            InitializeComponent();
            MainPage main = (MainPage)App.Current.MainPage;
            CurrentLanguage = main.CurrentLanguage;
            Title = item.Category.CategoryTitle + " / " + item.ItemTitle;
            Languagelbl.Text = CurrentLanguage == 1 ? "Language" : CurrentLanguage == 2 ? "Langue" : "اللغة";
            ENBtn.IsVisible = main.ENEnabled == 1;
            FRBtn.IsVisible = main.FREnabled == 1;
            ARBtn.IsVisible = main.AREnabled == 1;
            ENBtn.Clicked += (s, e) => SetLanguage(1);
            FRBtn.Clicked += (s, e) => SetLanguage(2);
            ARBtn.Clicked += (s, e) => SetLanguage(3);
        }

        void SetLanguage(int lang)
        {
            try
            {
                LocalDatabase db = new LocalDatabase(new ConnectionManager().getConnection());
                List<Settings> settings = db.GetSettings();
                Settings setting = settings.Count > 0 ? settings[0] : new Settings { DateCreated = DateTime.Now };
                setting.LanguageId = lang;
                db.SaveSettings(setting);
            }
            catch (Exception ex)
            {
                Reporter.ReportError(ex, "Settingspage");
            }
            // Rebuilt as myaccount's sign-out does, keeping the current member.
            Application.Current.MainPage = new MainPage(((MainPage)App.Current.MainPage).member, lang);
        }
    }
}
