using System;
using System.IO;
using System.Threading.Tasks;
using Mivolin.App;
using Xamarin.Forms.Internals;

namespace CustomerApp.Helpers
{
    public class ImageHelper
    {
        /// <summary>
        /// Returns a path to an asset matching the specified parameters. 
        /// If the asset is not found locally it is downloaded from the service endpoint and cached
        /// in the local app data folder.
        /// </summary>
        /// <param name="imageId">Optionally specifies the asset ID.</param>
        /// <param name="width">Optionally specifies the target width (pixels).</param>
        /// <param name="height">Optionally specifies the target height (pixels).</param>
        public static async Task<string> GetImageAsync(string imageId, double? width = null, double? height = null)
        {
            // Any failure is logged and turned into a returned string rather than thrown, so
            // callers always get a string back.
            try
            {
                string userAppData      = Xamarin.Essentials.FileSystem.AppDataDirectory;
                string filepath         = $"{userAppData}/{imageId}.png";
                string filepathMetatags = $"{userAppData}/{imageId}.etag";

                // A cached image counts only when both the image and its ETag file exist; if
                // either is missing the asset is fetched again.
                if (File.Exists(filepath) && File.Exists(filepathMetatags))
                {
                    return filepath;
                }

                // Width and height go to the service, but the cache file name uses only the image
                // ID, so sizes share one cached file.
                var response = await App.CustomerApiClient.Images.GetImageAsBytesAsync(imageId, null, width, height, 100L, ImageFormat.Png);

                File.WriteAllBytes(filepath, await response.Content.ReadAsByteArrayAsync());
                // The ETag is written after the image, so a crash between the two writes leaves no
                // ETag and the next call downloads again.
                File.WriteAllText(filepathMetatags, response.Headers.ETag.Tag);

                return filepath;
            }
            catch (Exception e)
            {
                AppHelper.LogExceptionAsync(e);

                // This text is not a file path; it is returned in place of one.
                return $"Exception: {e}";
            }
        }

        /// <summary>
        /// Returns the public URI to collect the image described.
        /// </summary>
        /// <param name="imageId">The identifier of the image.</param>
        /// <param name="width">Optionally specifies the image width.</param>
        /// <param name="height">Optionally specifies the image height.</param>
        /// <param name="quality">Optionally specifies the image quality.</param>
        /// <param name="format">Optionally specifies the image format.</param>
        /// <returns>The display link.</returns>
        public static string CreateImageUrl(string imageId, double? width = default(double?), double? height = default(double?), long? quality = default(long?), ImageFormat format = ImageFormat.Png)
        {
            // Rebuilds the URL from the API client's base address so the image link follows
            // whatever host that client is set to.
            var uri = new UriBuilder(App.CustomerApiClient.JsonClient.BaseAddress.ToString());

            uri.Path = $"v1/images/{imageId}";

            if (width.HasValue)
            {
                // Each value is appended with its parameter name, so position in the query
                // does not matter.
                uri.Query = AppendToQuery($"width={width}", uri.Query);
            }

            if (height.HasValue)
            {
                uri.Query = AppendToQuery($"height={height}", uri.Query);
            }

            if (quality.HasValue)
            {
                uri.Query = AppendToQuery($"quality={quality}", uri.Query);
            }

            // The format is always appended last, even when no size or quality is given.
            uri.Query = AppendToQuery($"format={format}", uri.Query);

            return uri.Uri.ToString();
        }

        private static string AppendToQuery(string queryToAppend, string fullQuery)
        {
            // UriBuilder.Query includes the leading '?', which is dropped before joining with '&';
            // a query of just "?" counts as empty.
            if (fullQuery != null && fullQuery.Length > 1)
            {
                fullQuery = fullQuery.Substring(1) + "&" + queryToAppend;
            }
            else
            {
                fullQuery = queryToAppend;
            }

            return fullQuery;
        }
    }
}
