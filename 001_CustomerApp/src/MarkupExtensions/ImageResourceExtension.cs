/*
 * Lets XAML name an image asset by Source and get an ImageSource, reading the file whose path
 * ImageHelper.GetImageAsync returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CustomerApp.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.MarkupExtensions
{
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }

            // Task.Run awaits on a pool thread, so blocking on Result avoids waiting on the UI
            // context.
            string path = Task.Run(async () => await ImageHelper.GetImageAsync(Source)).Result;

            return Xamarin.Forms.ImageSource.FromStream(() => new MemoryStream(File.ReadAllBytes(path).ToArray()));
        }
    }
}
