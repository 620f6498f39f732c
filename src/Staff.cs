namespace torderex.edu.lb
{
    /// <summary>
    /// A staff directory entry as the web service sends it: the cached row plus the reply's status.
    /// </summary>
    public class Staff : StaffLocal
    {
        public bool Status { get; set; }
        public string Error { get; set; }
    }
}
