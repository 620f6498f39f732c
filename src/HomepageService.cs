/*
 * Holds home page content: arrays of activities, class photos, news, events and clubs with their
 * titles, per-platform app versions and links, three language flags, and a status with error text.
 * The constructor fills defaults; getVersion and getlink then choose the iOS or Android value by
 * exact platform string.
 */
namespace torderex.edu.lb
{
    public class HomepageService
    {
        public Activities[] listactivities { get; set; }
        public Classphotos[] listclassphotos { get; set; }
        public News[] listnews { get; set; }
        public Events[] listevents { get; set; }
        public Clubs[] listclubs { get; set; }

        public string EventsTitle { get; set; }
        public string NewsTitle { get; set; }
        public string ActivitiesTitle { get; set; }
        public string ClubsTitle { get; set; }
        public string ClassphotosTitle { get; set; }

        public string versionIOS { get; set; }
        public string linkIOS { get; set; }
        public string versionDroid { get; set; }
        public string linkDroid { get; set; }

        public int en { get; set; }
        public int fr { get; set; }
        public int ar { get; set; }

        public bool Status { get; set; }
        public string Error { get; set; }

        public HomepageService()
        {
            // Each array starts with one default element rather than being empty, so code reading
            // it must allow for that slot until the array is replaced.
            listactivities = new Activities[1];
            listclassphotos = new Classphotos[1];
            listnews = new News[1];
            listevents = new Events[1];
            listclubs = new Clubs[1];
            EventsTitle = "";
            NewsTitle = "";
            ActivitiesTitle = "";
            ClubsTitle = "";
            ClassphotosTitle = "";

            // Version strings default to the values in Constants, while both links stay empty
            // until assigned.
            versionIOS = Constants.versionstrIOS;
            linkIOS = "";
            versionDroid = Constants.versionstrDroid;
            linkDroid = "";

            en = 0;
            fr = 1;
            ar = 0;


            Status = false;
            Error = "";
        }
        /// <summary>
        /// Matches the platform string exactly and case-sensitively: getVersion("Android") returns
        /// versionDroid, but "android", "ios" or null return an empty string; getlink follows the
        /// same rule.
        /// </summary>
        public string getVersion(string platform)
        {
            string st = "";
            if (platform == "iOS")
            {
                st = versionIOS;
            }
            if (platform == "Android")
            {
                st = versionDroid;
            }
            return st;
        }

        public string getlink(string platform)
        {
            string st = "";
            if (platform == "iOS")
            {
                st = linkIOS;
            }
            if (platform == "Android")
            {
                st = linkDroid;
            }
            return st;
        }
    }
}
