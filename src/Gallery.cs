/*
 * Images and Videos are plain records of short-named string fields. For Images, Events.HomeImage
 * treats H equal to "1" as the preferred image and appends N to the event's path to build the
 * image address.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace torderex.edu.lb
{
    public class Images
    {

        public string N { get; set; }
        public string H { get; set; }
        public string F { get; set; }   


    }

    public class Videos
    {

        public string D { get; set; }
        public string H { get; set; }
        public string URL { get; set; }


    }
}
