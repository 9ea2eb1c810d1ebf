/*
 * Adds Uri helpers that test for the file scheme and produce display strings through
 * SoaUtilities.GetUriString, with or without stripping.
 */
namespace Obratia.Soa
{
    using System;

    public static class StorageExtensions
    {
        public static bool IsSoaFileScheme(this Uri value)
        {
            bool result = false;

            if (value != null)
            {
                if (value.Scheme != null)
                {
                    // The scheme is compared without regard to case. A null Uri returns false
                    // instead of throwing.
                    if (value.Scheme.Equals("file", StringComparison.CurrentCultureIgnoreCase))
                        result = true;
                }
            }

            return result;
        }

        public static string ToStrippedString(this Uri uri)
        {
            return SoaUtilities.GetUriString(uri, true);
        }

        public static string ToUnstrippedString(this Uri uri)
        {
            return SoaUtilities.GetUriString(uri, false);
        }
    }
}
