/*
 * Downloads an image on the AsyncTask background thread, then sets it on the ImageView on the UI
 * thread.
 */
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Java.Net;
using Fenrolix.Helpers;
using System;

namespace Fenrolix.Droid.Helpers
{
    public class DownloadImageTask : AsyncTask<string, Java.Lang.Object, Bitmap>
    {
        readonly ImageView _imageView;

        public DownloadImageTask(ImageView imageView)
        {
            this._imageView = imageView;
        }

        protected override Bitmap RunInBackground(params string[] @params)
        {
            // Only the first parameter is used.
            var url = @params[0];
            Bitmap bitmap = null;
            try
            {
                using (var stream = new URL(url).OpenStream())
                    bitmap = BitmapFactory.DecodeStream(stream);
            }
            catch (System.Exception e)
            {
                Logger.LogError(e, GetType().Name);
            }
            // This is null when the download or decoding fails, so OnPostExecute then sets a null
            // bitmap and the view shows no image.
            return bitmap;
        }

        protected override void OnPostExecute(Bitmap result)
        {
            _imageView.SetImageBitmap(result);
        }
    }
}
