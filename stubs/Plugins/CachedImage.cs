// Stand-in for the Xamarin.FFImageLoading.Forms package, which NuGet does not serve here: an
// Image with the caching and downsampling settings the app sets; they are kept, not applied.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>Shared by every CachedImage, as in the real package.</summary>
        public static bool FixedOnMeasureBehavior { get; set; }

        public bool TransformPlaceholders { get; set; } = true;
        public bool DownsampleToViewSize { get; set; }
        public double DownsampleWidth { get; set; }
        public double DownsampleHeight { get; set; }
        public ImageSource LoadingPlaceholder { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
    }
}
