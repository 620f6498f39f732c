/*
 * Carries one page of event results together with the row total, the page count, the page number,
 * and a Status/Error pair. The constructor defaults to a one-slot array whose element is null,
 * page 1 and Status false; the event page copies the paging values only when Status is true.
 */
namespace torderex.edu.lb
{
    public class EventsService
    {
        public Events[] listevents { get; set; }
        public int Totalrows { get; set; }
        public int NbofPages { get; set; }
        public int Page { get; set; }
        public bool Status { get; set; }
        public string Error { get; set; }

        public EventsService()
        {
            listevents = new Events[1];
            Totalrows = 0;
            NbofPages = 0;
            Page = 1;
            Status = false;
            Error = "";
        }
    }

}
