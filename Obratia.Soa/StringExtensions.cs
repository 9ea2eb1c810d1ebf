namespace Obratia.Soa
{
    using System;
    using System.Linq;
    using System.Text.RegularExpressions;

    public static class StringExtensions
    {
        /// <summary>
        /// Excludes all non-ASCII-printable characters from the string value and trims anything remaining
        /// </summary>
        public static string TrimNonAscii(this string value)
        {
            // The pattern keeps only space through tilde (0x20 to 0x7E), so tabs and line breaks
            // are removed as well. The string "a\tb" becomes "ab".
            var asciiExtract = new Regex("[^ -~]*");
            return asciiExtract.Replace(value, "").Trim();
        }

        /// <summary>
        /// Remove spaces and dashes from string.
        /// </summary>
        public static string TrimIsci(this string value)
        {
            // Removes every space and dash, including those inside the string, not only at the
            // ends.
            return value.Replace(" ", string.Empty).Replace("-", string.Empty);
        }

        /// <summary>
        /// Remove angled brackets around string.
        /// </summary>
        public static string RemoveBrackets(this string value)
        {
            // Removes both ASCII angle brackets and the CJK angle brackets U+3008 and U+3009,
            // wherever they appear.
            return value.Replace("<", string.Empty).Replace(">", string.Empty)
                .Replace("〈", string.Empty).Replace("〉", string.Empty);
        }

        /// <summary>
        /// Checks to see if the calling string contains the argument value using the specified comparison
        /// </summary>
        public static bool Contains(this string source, string value, StringComparison comparison)
        {
            // A null value throws ArgumentException rather than ArgumentNullException. A null
            // source throws NullReferenceException from IndexOf.
            if (value == null)
            {
                throw new ArgumentException("string.Contains( value, comparison ): value argument cannot be null");
            }

            return (source.IndexOf(value, comparison) >= 0);
        }
    }
}
