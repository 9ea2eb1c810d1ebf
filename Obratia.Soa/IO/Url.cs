/*
 * Url extends System.Uri: it escapes relative paths one segment at a time and merges query
 * strings, and it adds unescaped path views and navigation to the name and parent. When a relative
 * string is combined with a base, the query is split off, the path is escaped if the base's
 * original string begins with its scheme, and then the base and relative queries are merged and
 * appended. EncodeRelativePath and CombineQueryParams do the shared escaping and merging.
 */
using System;
using System.Linq;
using System.Web;

namespace Obratia.Soa.IO
{
    public class Url : System.Uri
    {
        public static string Sep = "/";

        public Url(String uriString)
            : base(uriString)
        {
        }

        public Url(System.Uri uri)
            : base(uri.OriginalString, UriKind.RelativeOrAbsolute)
        {
        }

        public Url(UriBuilder uriBuilder)
            : this(uriBuilder.Uri)
        {}

        /// <summary>
        /// A relative string is escaped segment by segment before parsing, and an absolute string
        /// is passed on unchanged.
        /// </summary>
        public Url(String uriString, UriKind uriKind)
            : base(EncodeUriString(uriString, uriKind), uriKind)
        {}

        /// <summary>
        /// Query keys in relativeUri replace the same keys in baseUri's query, and the other base
        /// keys are kept.
        /// </summary>
        public Url(System.Uri baseUri, string relativeUri)
            : base(baseUri, AdjustRelativeUriQuery(baseUri, relativeUri))
        {
            
        }

        public Url(System.Uri baseUri, System.Uri relativeUri)
            : base(baseUri, AdjustRelativeUriQuery(baseUri, relativeUri))
        { 
        }

        /// <summary>
        /// relativeUri must be relative, because SafeRelativePath throws for an absolute Url.
        /// </summary>
        private static string AdjustRelativeUriQuery(System.Uri baseUri, System.Uri relativeUri)
        {
            return AdjustRelativeUriQuery(baseUri, new Url(relativeUri).SafeRelativePath);
        }

        private static string AdjustRelativeUriQuery(System.Uri baseUri, string relativeUri)
        {
            var path = new string(relativeUri.TakeWhile(c => c != '?').ToArray());
            if (baseUri.OriginalString.StartsWith(baseUri.Scheme, StringComparison.OrdinalIgnoreCase))
            {
                path = EncodeRelativePath(path);
            }

            return path + CombineQuery(baseUri, relativeUri);
        }

        /// <summary>
        /// Trailing separators are stripped first, so "/a/b/" gives "b" and "/" gives an empty
        /// string; AbsolutePath throws for a relative Url.
        /// </summary>
        public string Name
        {
            get
            {
                var path = this.SafeAbsolutePath;  //careful if it's relative or absolute
                while (path.EndsWith(Url.Sep)) path = path.Substring(0, path.Length - 1);
                int idSep = path.LastIndexOf(Url.Sep);
                if (idSep > -1) return path.Substring(idSep + 1);
                return path;
            }
        }

        public string SafeAbsolutePath
        {
            get { return Uri.UnescapeDataString(this.AbsolutePath); }
        }

        public string SafeRelativePath
        {
            get
            {
                if (this.IsAbsoluteUri)
                {
                    throw new InvalidOperationException("This instance represents an absolute Url, and this property is only valid for relative urls");
                }

                return Uri.UnescapeDataString(this.OriginalString);
            }
        }

        /// <summary>
        /// Returns null for the root or for a path with no separator; "/a/b/c" and "/a/b/c/" both
        /// give "/a/b/", and the builder keeps the rest of this Url.
        /// </summary>
        public Url Parent
        {
            get
            {
                var path = this.SafeAbsolutePath;

                if (path == null || path.Equals(Url.Sep))
                {
                    return null;
                }

                // strip the trailing Sep
                while (path.EndsWith(Url.Sep)) path = path.Substring(0, path.Length - 1);

                int idSep = path.LastIndexOf(Url.Sep);
                if (idSep == -1) return null;

                path = path.Substring(0, idSep + 1);

                UriBuilder builder = new UriBuilder(this) { Path = path };
                return new Url(builder);
            }
        }

        /// <summary>
        /// Leading separators are dropped, and every separator is then rewritten as the first one
        /// found, so "a/b c\d" becomes "a/b%20c/d"; with no separator, '/' is used.
        /// </summary>
        private static string EncodeRelativePath(string path)
        {
            var separators = new[] { '/', '\\' };
            while (path.Length > 0 && separators.Contains(path.First()))
            {
                path = path.Substring(1);
            }

            var pathChar = path.FirstOrDefault(c => separators.Contains(c));
            if (pathChar == 0)
            {
                pathChar = '/';
            }

            var segments = path.Split(separators).Select(Uri.EscapeDataString);
            return string.Join(pathChar.ToString(), segments);
        }

        private static string EncodeUriString(string uriString, UriKind uriKind)
        {
            if (uriKind == UriKind.RelativeOrAbsolute)
            {
                // RelativeOrAbsolute is resolved by a trial parse, so that absolute strings are
                // not escaped.
                var tmp = new Uri(uriString, UriKind.RelativeOrAbsolute);
                uriKind = tmp.IsAbsoluteUri ? UriKind.Absolute : UriKind.Relative;
            }

            return uriKind == UriKind.Absolute
                ? uriString
                : EncodeRelativePath(uriString);
        }

        private static string CombineQuery(Uri baseUri, string relativeUri)
        {
            // Takes the part from the first '?' on, or an empty string if there is none.
            var query2 = new string(relativeUri.SkipWhile(c => c != '?').ToArray());
            return CombineQueryParams(baseUri.Query, query2);
        }

        private static string CombineQueryParams(string query1, string query2)
        {
            query1 = query1 ?? string.Empty;
            query2 = query2 ?? string.Empty;

            // ParseQueryString accepts a leading '?', so Uri.Query can be passed as it is.
            var params1 = HttpUtility.ParseQueryString(query1);
            var params2 = HttpUtility.ParseQueryString(query2);

            foreach (var key in params2.AllKeys)
            {
                // Values from the second query win: "?a=1&b=2" merged with "?b=3" gives
                // "?a=1&b=3".
                params1[key] = params2[key];
            }

            // An empty string is returned when neither side has any parameters, so no bare '?' is
            // added.
            return params1.Count > 0
                ? "?" + params1.ToString()
                : string.Empty;
        }
    }
}
