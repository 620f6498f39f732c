/*
 * Carries one page of news results together with the row total, the page count, the page number,
 * and a Status/Error pair. The constructor defaults to a one-slot array with a null element, page
 * 1 and Status false.
 */
namespace torderex.edu.lb
{
    public class NewsService
    {
        public News[] listnews { get; set; }
        public int Totalrows { get; set; }
        public int NbofPages { get; set; }
        public int Page { get; set; }
        public bool Status { get; set; }
        public string Error { get; set; }

        public NewsService()
        {
            listnews = new News[1];
            Totalrows = 0;
            NbofPages = 0;
            Page = 1;
            Status = false;
            Error = "";
        }
    }

}
