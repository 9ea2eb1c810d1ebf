/*
 * Gathers static helpers used across the namespace. These cover culture time-format detection,
 * process memory reading, XML serialization to and from strings, URI display strings,
 * string-to-typed-value conversion with fallback defaults, comparison of mail-address collections,
 * IL-level stack dumps, name-based Guid creation, and two-column CSV lookup with quote escaping.
 * The CSV methods share the splitter regex and the quote constants declared at the top. The Guid
 * helpers share the byte-swapping routine. Apart from these constants, the class keeps no state.
 */
namespace Obratia.Soa
{
	#region Using Directives

	using System;
    using System.Net.Mail;
	using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
	using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Reflection;
    using System.Security.Cryptography;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Xml;
	using System.Xml.Serialization;
	#endregion

	#region Using Obratia Directives

    using Obratia.Soa.Media;
    using Obratia.Soa.Vocabulary;

    #endregion

	/// <summary>
	/// Summary description for Utilities.
	/// </summary>
	public class SoaUtilities
	{
        /// <summary>
        /// Matches a comma only when an even number of double quotes follows it up to the end of
        /// the line. That means the comma lies outside any quoted field. For example, a,"b,c"
        /// splits into a and "b,c".
        /// </summary>
        public static Regex RegexCsvSplitter = new Regex(",(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");
        private static char[] CHARACTERS_THAT_MUST_BE_QUOTED = { ',', '"', '\n' };
        private const string QUOTE = "\"";
        private const string ESCAPED_QUOTE = "\"\"";

		public static bool Use24HourTime()
		{
			return Use24HourTime(CultureInfo.CurrentCulture);
		}

		public static bool Use24HourTime(CultureInfo cultureInfo)
		{
			// In .NET format patterns, an uppercase H marks a 24-hour hour field. So "HH:mm"
			// yields true, and "h:mm tt" yields false.
			return (cultureInfo.DateTimeFormat.ShortTimePattern.Contains("H"));
		}

		public static  double GetMemoryUsageInMB()
		{
			// WorkingSet64 is in bytes, and dividing by 1024*1024 converts it to mebibytes. For
			// example, 104857600 bytes gives 100.0.
			return (System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / (1024.0f * 1024.0f));
		}

		public static  string SerializeToString( object obj )
		{
			// The serializer is built from the object's runtime type. To read the text back, the
			// same type must be passed as T to SerializeFromString.
			System.Xml.Serialization.XmlSerializer  xmlSerializer = new System.Xml.Serialization.XmlSerializer( obj.GetType() );

			using ( StringWriter stringWriter = new StringWriter() )
			{
				xmlSerializer.Serialize( stringWriter, obj );

				return stringWriter.ToString();
			}
		}

		public static T SerializeFromString<T>( string xml )
		{
			System.Xml.Serialization.XmlSerializer  xmlSerializer = new System.Xml.Serialization.XmlSerializer( typeof( T ) );

			using ( StringReader stringReader = new StringReader( xml ) )
			{
				return (T)xmlSerializer.Deserialize( stringReader );
			}
		}

        public static string GetUriString(Uri uri, bool strip)
        {
            if (uri == null)
                return string.Empty;

            // A file URI returns its local path rather than the file: form. A null URI yields an
            // empty string.
            if (uri.IsAbsoluteUri && uri.IsFile)
            {
                return uri.LocalPath;
            }
            else if (uri.IsAbsoluteUri && strip)
            {
                // Rebuilds the URI from only the listed components. User info and the query string
                // are dropped, and the fragment is kept.
                return uri.GetComponents(UriComponents.Scheme | UriComponents.Host | UriComponents.Port | UriComponents.Path | UriComponents.Fragment, UriFormat.Unescaped); // Leave Fragments, like #subtitle_2, in the uri
            }
            else
                return uri.ToString();
        }

		/// <summary>
		/// This function returns the type value based on the type passed
		/// like Uri or MailAddressCollection that standard type converter doesn't work on.
		/// This type is used in EditorUtilities and ReportUtilities.
		/// </summary>
        public static object GetValue(Type type, string value, bool throwConversionException = false)
		{
            // An empty string counts as "no value" for these types. DateTime becomes the current
            // time, Color becomes black, and Char becomes null. All of these are decided before
            // any converter runs.
            if (type.Equals(typeof(DateTime)) && value.Length == 0)
                return DateTime.Now;

            if (type.Equals(typeof(System.Windows.Media.Color)) && value.Length == 0)
                return System.Windows.Media.Colors.Black;

			if (type.Equals(typeof(Char)) && value.Length == 0)
				return null;

			if (type.Equals(typeof(Uri)))
			{
				try
				{
					return new Uri(value);
				}
				catch (Exception ex)
				{
					if (throwConversionException)
						throw ex;
					else
						return null;
				}
			}
			else if (type.Equals(typeof(MailAddressCollection)))
			{
				try
				{
					// Splits on both commas and semicolons. Any invalid address makes the whole
					// conversion fail, which returns null unless exceptions were requested.
					string[] toList = value.Split(new char[] { ',', ';' });

					MailAddressCollection results = new MailAddressCollection();

					foreach (string address in toList)
					{
						results.Add(new MailAddress(address));
					}

					return results;
				}
				catch (Exception ex)
				{
					if (throwConversionException)
						throw ex;
					else
						return null;
				}
			}
            else if (type.Equals(typeof(Priority)))
            {
                try
                {
                    // Priority is built from an integer. Text that is not an integer takes the
                    // catch branch.
                    return new Priority(Int32.Parse(value));
                }
                catch (Exception ex)
                {
                    if (throwConversionException)
                        throw ex;
                    else
                        return null;
                }
            }

			// Every other type goes through its standard TypeConverter.
			TypeConverter converter = TypeDescriptor.GetConverter(type);

			try
			{
				return converter.ConvertFromString(value);
			}
			catch (Exception ex)
			{
                if (throwConversionException)
                    throw ex;

    			// When conversion fails and exceptions are not requested, common types get a fixed
    			// fallback. For example, "abc" as int returns 0, and as bool it returns false.
    			if (type.Equals(typeof(Boolean)))
	    			return false;
                else if (type.Equals(typeof(int)))
                    return 0;
                else if (type.Equals(typeof(uint)))
                    return (uint)0;
                else if (type.Equals(typeof(long)))
                    return (long)0;
                else if (type.Equals(typeof(ulong)))
                    return (ulong)0;
                else if (type.Equals(typeof(double)))
                    return 0d;
                else if (type.Equals(typeof(decimal)))
                    return decimal.Zero;
                else if (type.Equals(typeof(DateTime)))
                    return DateTime.Now;
                else if (type.Equals(typeof(Obratia.Soa.Media.TimeCode)))
                    return Obratia.Soa.Media.TimeCode.NtscNonDropFrame;
                else if (type.Equals(typeof(TimeSpan)))
                    return default(TimeSpan);
                else if (type.Equals(typeof(Image)))
                    return null;
                else if (type.Equals(typeof(System.Windows.Media.Color)))
                    return System.Windows.Media.Colors.Black;
                else if (type.Equals(typeof(Priority)))
                    return Priority.DefaultPriority;
			}

			// This is reached only when conversion failed for a type not listed above. In that
			// case an empty string is returned, whatever type was requested.
			return string.Empty;
		}

		/// <summary>
		/// This function determines if two mail address collection are equal or not.
		/// </summary>
		public static bool AreEqual( MailAddressCollection collection, MailAddressCollection otherCollection )
		{
			// Two null collections count as equal, while exactly one null counts as unequal.
			if ( collection == null && otherCollection == null )
				return true;

			if ( collection == null || otherCollection == null )
				return false;

			if ( collection.Count != otherCollection.Count ) 
				return false;

			// Compares position by position, so the same addresses in a different order are
			// reported as unequal.
			for ( int index = 0; index < collection.Count; index++ )
			{
				if ( !collection[index].Equals( otherCollection[index] ) )
					return false;
			}

			return true;
		}



		public static string CreateXmlLog ( Exception ex )
		{
			try 
			{
				// Extract Stack Trace
				StackFrame [] stackFrames = new StackTrace(ex,true ).GetFrames();	

				// Build XML
				StringBuilder stringBuilder = new StringBuilder();

				stringBuilder.Append("<ILExceptionData>\r\n");

				// Map to int array
				int [] ilOffsetArray = new int [stackFrames.Length];

				for ( int i = 0; i<ilOffsetArray.Length; i++)
				{
					StackFrame sf = stackFrames[i];		

					stringBuilder.Append(  String.Format( "  <Point module='{2}' classFull='{3}' methodName='{0}' methodSignature='{4}' methodToken='{5}' ILOffset='{1}' />\r\n", 
						sf.GetMethod().Name,		// {0}
						sf.GetILOffset(),		// {1}
						sf.GetMethod().Module,	// {2}
						sf.GetMethod().ReflectedType.FullName, // {3}
						sf.GetMethod().ToString(),	// {4}
						GetILHexLookup(sf.GetMethod().MetadataToken))	);	// {5}
				}

				// Close
				stringBuilder.Append("</ILExceptionData>\r\n");

				// Return
				return stringBuilder.ToString(); 
			} 
			catch ( Exception exFailed) 
			{
				// If building the log fails, the error is returned as text instead of thrown. This
				// keeps a logging path from raising a second exception.
				return "Error in creating ILExceptionData: " + exFailed.ToString();
			}

		}

		/// <summary>
		/// METHOD TO CONVERT A decimal TO A HEX STRING;
		/// </summary>
		/// <param name="intILOffsetDec">decimal to be converted.</param>
		/// <returns>Hex string value.</returns>
		private static string GetILHexLookup( int intILOffsetDec )
		{
			// Formats the value as lowercase hex with an 0x prefix. For example, 100663297 becomes
			// 0x6000001.
			return "0x" + intILOffsetDec.ToString("X").ToLower();
		}

		/// <summary>
		/// Builds a deterministic, name-based Guid from a SHA-1 hash of the namespace bytes
		/// followed by the UTF-8 bytes of the name. The same namespace and name always give the
		/// same Guid.
		/// </summary>
		public static Guid CreateNamedGuid(Guid namespaceId, string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

            byte[] nameBytes = Encoding.UTF8.GetBytes(name);

            byte[] namespaceIdBytes = namespaceId.ToByteArray();
            // Guid.ToByteArray stores the first three fields in little-endian order, so they are
            // reversed into big-endian order before hashing. This makes the hash input follow the
            // standard byte layout.
            SwapByteOrder(namespaceIdBytes);

            /// Compute SHA1 hash
            byte[] shaHash;
            using (var shaSha1 = SHA1.Create())
            {
                shaSha1.TransformBlock(namespaceIdBytes, 0, namespaceIdBytes.Length, null, 0);
                shaSha1.TransformFinalBlock(nameBytes, 0, nameBytes.Length);
                shaHash = shaSha1.Hash;
            }

            var newGuid = new byte[16];
            // Only the first 16 of the 20 hash bytes are used.
            Array.Copy(shaHash, 0, newGuid, 0, 16);

            newGuid[6] = (byte)((newGuid[6] & 0x0f) | 0x50); // The 4 high order bits of the 7th byte specifies the GUID version.  Change the 4 bits to 0101 to specify a SHA1 GUID.
            newGuid[8] = (byte)((newGuid[8] & 0x3f) | 0x80); // The 2 most significant bits of the 9th byte specify the GUID Type.  Change the 2 bits to 10 to specifiy an RFC 4122 GUID.

            // Converts the big-endian result back to the little-endian field layout that the Guid
            // byte constructor expects.
            SwapByteOrder(newGuid);
            return new Guid(newGuid);
		}

	    /// <summary>
	    /// Reverses the 4-byte first field and the two 2-byte fields that follow it, converting
	    /// between the two layouts in either direction. Applying it twice restores the original
	    /// bytes.
	    /// </summary>
	    private static void SwapByteOrder(byte[] guid)
	    {
            SwapBytes(guid, 0, 3);
            SwapBytes(guid, 1, 2);
            SwapBytes(guid, 4, 5);
            SwapBytes(guid, 6, 7);
	    }

	    private static void SwapBytes(byte[] guid, int left, int right)
	    {
            byte temp = guid[left];
            guid[left] = guid[right];
            guid[right] = temp;
	    }

        /// <summary>
        /// Performs a lookup of the source value in the specified csv file
        /// </summary>
        /// <returns>Returns value mapped to sourceVal or null if no corresponding value is found in the file</returns>
        public static string LookupValueInCsvFile(string sourceVal, string csvFilePath)
        {
            // Any error while reading the file is rethrown as an ArgumentException whose message
            // carries the path.
            string[] lines = null;
            try
            {
                lines = System.IO.File.ReadAllLines(csvFilePath);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(csvFilePath + "\n\nError opening or parsing CSV file:\n\n" + ex.Message);
            }

            if (lines != null)
            {
                foreach (string line in lines)
                {
                    if (!String.IsNullOrWhiteSpace(line))
                    {
                        string[] vals = RegexCsvSplitter.Split(line);
                        // Only the lines before the first match are checked for format, because a
                        // match returns at once. Lines after the match are never validated.
                        if (vals.Length != 2)
                        {
                            throw new ArgumentException("Incorrect CSV format, all lines must contain exactly two values");
                        }
                        for (int i = 0; i < vals.Length; i++)
                        {
                            vals[i] = CsvUnescape(vals[i]);
                        }
                        // Uses exact, case-sensitive matching. When several lines share the same
                        // key, the first one wins.
                        if (vals[0] == sourceVal)
                        {
                            return vals[1];
                        }
                    }
                }
            }

            // no match
            return null;
        }

        public static string CsvEscape(string s)
        {
            // Doubles embedded quotes before wrapping the value. If it were wrapped first, the
            // outer quotes would be doubled as well. For example, say "hi" becomes "say ""hi""".
            if (s.Contains(QUOTE))
                s = s.Replace(QUOTE, ESCAPED_QUOTE);

            if (s.IndexOfAny(CHARACTERS_THAT_MUST_BE_QUOTED) > -1)
                s = QUOTE + s + QUOTE;

            return s;
        }

        public static string CsvUnescape(string s)
        {
            // Only a value that both starts and ends with a quote is unwrapped. Any other value is
            // returned unchanged.
            if (s.StartsWith(QUOTE) && s.EndsWith(QUOTE))
            {
                s = s.Substring(1, s.Length - 2);

                if (s.Contains(ESCAPED_QUOTE))
                    s = s.Replace(ESCAPED_QUOTE, QUOTE);
            }
            return s; 
        }
	}
}
