namespace torderex.edu.lb
{
    /// <summary>
    /// A content page as the web service sends it: the cached row plus the reply's status.
    /// </summary>
    public class Pages : PagesLocal
    {
        public bool Status { get; set; }
        public string Error { get; set; }
    }
}
