/*
 * Sets up the Xamarin.Forms app's root page, either a plain MainPage or one built from a user
 * profile and language value. The lifecycle hooks are empty.
 */
using Acr.UserDialogs;
using Com.OneSignal;
using torderex.edu.lb.classes;
using torderex.edu.lb.pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torderex.edu.lb
{
    public partial class App : Application
    {
        public UserProfile member;
        

        public App()
        {
            InitializeComponent();
            MainPage = new MainPage();
        }

        public App(UserProfile m, int lang)
        {
            InitializeComponent();
            // This constructor is the only place member is set, so it stays null when the app is
            // created with no arguments.
            member = m;
            MainPage = new MainPage(m,lang);
        }
        

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        
    }
}
