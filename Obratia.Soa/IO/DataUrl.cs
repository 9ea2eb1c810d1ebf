/*
 * Decodes the base64 payload of a data URI and returns it as text, first checking that the scheme
 * is "data" and that the string has a comma and the word base64.
 */
using System;
using System.Linq;
using System.Text;

using Obratia.Soa.IO;
          
namespace Obratia.Soa.IO
{
    /// <summary>
    /// This class exists to be able to handle the xml inside an xml content value
    /// </summary>
    public class DataUrl
    {
        static public string ConvertFromXmlDataUrl(Uri dataUri)
        {
            if (!dataUri.Scheme.Equals("data", StringComparison.CurrentCultureIgnoreCase))
                throw new ApplicationException("The provided Uri is not a data uri.");

            string stringUri = dataUri.ToString();

            if (stringUri.IndexOf(',') == -1)
                throw new ApplicationException("The provided Uri does not contain a ','.");

            if (!stringUri.Contains("base64"))
                throw new ApplicationException("The provided Uri does not contain base64 encoded data.");

            int comma = stringUri.IndexOf(',');
            // Everything after the first comma is decoded as base64.
            var buffer = Convert.FromBase64String(stringUri.Substring(comma + 1, stringUri.Length - (comma + 1)));

            // Encoding.Unicode reads the bytes as UTF-16 little-endian, so the payload must have
            // been encoded from UTF-16 text.
            return Encoding.Unicode.GetString(buffer);
        }
    }
}
