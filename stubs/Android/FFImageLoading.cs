// Stand-in for FFImageLoading (Xamarin.FFImageLoading), part of the device stand-in (stubs/Android): no registry here
// serves it. The image service, its load task and the image view it loads into, with only the members the app's code
// uses. Nothing is downloaded: the image view keeps the URL it was given.
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using Android.Widget;
using FFImageLoading.Views;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public TaskParameter LoadUrl(string url) => new TaskParameter { Url = url };
    }

    public static class TaskParameterExtensions
    {
        public static Task IntoAsync(this TaskParameter parameters, ImageViewAsync imageView)
        {
            if (imageView != null) imageView.Source = parameters.Url;
            return Task.CompletedTask;
        }
    }
}

namespace FFImageLoading.Work
{
    public class TaskParameter
    {
        internal string Url { get; set; }
    }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : ImageView
    {
        public ImageViewAsync(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
