namespace torderex.edu.lb
{
    /// <summary>
    /// One notification from the web service. The link ids are "0" or "" when the notification
    /// opens nothing. Status starts true: only a failed reply sets it false, with its text in Error.
    /// </summary>
    public class Notifications
    {
        public string NotificationId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Notificationdate { get; set; }
        public string Newsid { get; set; }
        public string Eventid { get; set; }
        public string Clubid { get; set; }
        public string Classphotosid { get; set; }
        public string Activityid { get; set; }
        public bool Status { get; set; } = true;
        public string Error { get; set; } = "";
    }
}
