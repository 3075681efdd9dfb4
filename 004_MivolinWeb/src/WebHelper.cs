/*
 * Builds a URL path from an optional prefix and a path, ensures a trailing slash, and appends the
 * non-empty args joined by ampersands as a query.
 */
namespace Mivolin.Web
{
    public static class WebHelper
    {
        public static string FormatPath(string path, string prefix = null, params string[] args)
        {
            // A null prefix adds nothing, so path "users" gives "/users/".
            path = prefix + "/" + path;
            if (!path.EndsWith("/"))
                path += "/";
            if (args != null && args.Length > 0)
            {
                // Added whenever args has entries, even if all are empty.
                path += "?";
                bool first = true;
                foreach (var item in args)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        if (first)
                            first = false;
                        else
                            path += "&";
                        path += item;
                    }
                }
            }
            return path;

        }
    }
}
