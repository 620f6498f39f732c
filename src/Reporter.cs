/*
 * Forwards an exception and its page name to the platform IPathManager service, swallowing any
 * exception the reporting itself throws.
 */
using System;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    public static  class Reporter
    {
        public static void ReportError(Exception ex,String page)
        {
            try 
            {
                DependencyService.Get<IPathManager>().reportError(ex, page);
            }
            catch (Exception ex1)
            {
                ex1.Message.ToString();
            }

        }
    }
}
