/*
 * Holds the web service endpoints, the JSON root keys of its replies, version strings and shared
 * interface texts. Each endpoint is an expression-bodied property that concatenates BaseAddress
 * when it is read, so reassigning BaseAddress at runtime redirects all of them at once. The
 * helpers ld and pgfooter pick a text by language number. compareVersion decides whether the
 * server offers a newer build than the installed one.
 */
using Xamarin.Forms;

namespace torderex.edu.lb
{
    /// <summary>
    /// Addresses of the school's web service, the JSON root keys of its replies and the texts the
    /// pages share. Every URL is built from BaseAddress, so one setting points the app at a server.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// A static field rather than a constant, so it can change while the app runs; the
        /// properties below read its current value each time.
        /// </summary>
        public static string BaseAddress = "http://college.example/";
        /// <summary>
        /// Fixed prefix of the Google Calendar API v3 calendars endpoint; it does not follow
        /// BaseAddress.
        /// </summary>
        public static string GoogleCalendarURL = "https://www.googleapis.com/calendar/v3/calendars/";

        /// <summary>
        /// ShowPage.Render puts this in front of a page's image path to form the image address.
        /// </summary>
        public static string WebSiteURL => BaseAddress;
        public static string registerURL => BaseAddress + "api/register";
        public static string activateURL => BaseAddress + "api/activate";
        public static string contactusURL => BaseAddress + "api/contactus";
        public static string getcodeURL => BaseAddress + "api/getcode";
        public static string AllNotificationsURL => BaseAddress + "api/notifications";
        /// <summary>
        /// Addresses ending in ? expect the caller to append its query parameters directly after
        /// the question mark.
        /// </summary>
        public static string MyNotificationsURL => BaseAddress + "api/mynotifications?";
        public static string staffNotificationsURL => BaseAddress + "api/staffnotifications?";
        public static string staffURL => BaseAddress + "api/staff";
        public static string pagesURL => BaseAddress + "api/pages?";
        public static string newsURL => BaseAddress + "api/news?";
        public static string eventsURL => BaseAddress + "api/events?";
        public static string activitiesURL => BaseAddress + "api/activities?";
        public static string classphotosURL => BaseAddress + "api/classphotos?";
        public static string clubsURL => BaseAddress + "api/clubs?";
        public static string menusURL => BaseAddress + "api/menus";
        public static string agendaURL => BaseAddress + "api/agenda";
        public static string homepageURL => BaseAddress + "api/home?";

        /// <summary>
        /// Top-level JSON keys the replies are read from, one per kind of content.
        /// </summary>
        public const string NewsRootJson = "news";
        public const string EventsRootJson = "events";
        public const string ActivitiesRootJson = "activities";
        public const string ClassphotosRootJson = "classphotos";
        public const string ClubsRootJson = "clubs";
        public const string AllNotificationsRootJson = "notifications";
        public const string MyNotificationsRootJson = "mynotifications";
        public const string staffRootJson = "staff";
        public const string pagesRootJson = "pages";
        public const string menusRootJson = "menus";
        public const string submenusRootJson = "submenus";
        public const string holidayRootJson = "holiday";
        public const string cyclesRootJson = "cycles";
        public const string classsectionsRootJson = "classsections";
        public const string agendaRootJson = "agenda";

        /// <summary>
        /// compareVersion uses the iOS string on iOS and the Droid string on every other platform.
        /// </summary>
        public const string versionstrIOS = "1.0";
        public const string versionstrDroid = "1.0";
        public const string copyrightversion = "© torderex.edu.lb v1.0";
        public const string SchoolName = "Collège";
        public const string SchoolNameSub = "torderex.edu.lb";
        /// <summary>
        /// The pages shown pick the English text for language 1 and the French text for any other
        /// language number.
        /// </summary>
        public const string Nodatastr = "No data available for the moment";
        public const string NodatastrFR = "Aucune donnée disponible pour le moment";
        public const string NodataHomestr = "No data available, please check your connection and reload";
        public const string NodataHomestrFR = "Aucune donnée disponible, vérifiez votre connexion et rechargez";
        public const string NodataAgendastr = "No events in this calendar for the moment";
        public const string NodataAgendastrFR = "Aucun événement dans ce calendrier pour le moment";
        public const string mEventsTitle_en = "Events";
        public const string mEventsTitle_fr = "Événements";
        public const string mNewsTitle_en = "News";
        public const string mNewsTitle_fr = "Actualités";
        public const string mActivitiesTitle_en = "Activities";
        public const string mActivitiesTitle_fr = "Activités";
        public const string mClubsTitle_en = "Clubs";
        public const string mClubsTitle_fr = "Clubs";
        public const string mClassphotosTitle_en = "Class photos";
        public const string mClassphotosTitle_fr = "Photos de classe";

        /// <summary>
        /// Language 2 gives French, 3 gives Arabic, and any other value, including 0 or 1, gives
        /// English.
        /// </summary>
        public static string ld(int lang)
        {
            return lang == 2 ? "Chargement..." : lang == 3 ? "جار التحميل..." : "Loading...";
        }

        public static string pgfooter(int lang)
        {
            return lang == 2 ? "Total : " : lang == 3 ? "المجموع : " : "Total: ";
        }

        /// <summary>
        /// True when the installed version is the one the server offers for this platform, or the
        /// platform has none; false brings the update prompt.
        /// </summary>
        public static bool compareVersion(HomepageService s)
        {
            // Device.RuntimePlatform yields a name such as iOS or Android, and the server's
            // version string for that name is looked up.
            string offered = s.getVersion(Device.RuntimePlatform);
            string installed = Device.RuntimePlatform == Device.iOS ? versionstrIOS : versionstrDroid;
            System.Version a, b;
            // Both strings must parse as System.Version, which needs at least major.minor. For
            // example, an offered 1.2 against an installed 1.0 tests 1.2 <= 1.0, which is false,
            // so the update prompt shows.
            if (System.Version.TryParse(offered, out a) && System.Version.TryParse(installed, out b))
                return a <= b;
            // This fallback runs when either string fails to parse. An empty offer counts as
            // current; otherwise only an exact string match does, so an offered "1" against "1.0"
            // gives false.
            return offered == "" || offered == installed;
        }
    }
}
