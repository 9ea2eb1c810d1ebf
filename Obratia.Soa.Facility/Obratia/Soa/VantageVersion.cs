/*
 * Reports the running assembly's version in three forms: a file-version string, a parsed Version,
 * and a build DateTime. Each falls back to a fixed value when reading or parsing fails, so none of
 * these members throws.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Obratia.Soa
{
	internal static class VantageVersion
	{
		private static readonly string buildDate = "Friday, April 10, 2020";

		public static string CurrentVantageVersion()
		{
			string result = "8.0.0.0";
			try
			{
				object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), inherit: false);
				if (customAttributes.Length != 0)
				{
					result = (customAttributes[0] as AssemblyFileVersionAttribute).Version;
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		public static Version SystemVersion
		{
			get
			{
				Version result = new Version(0, 0, 0, 0);
				try
				{
					// A string that Version cannot parse leaves 0.0.0.0.
					result = new Version(CurrentVantageVersion());
				}
				catch (Exception)
				{
				}
				return result;
			}
		}

		public static DateTime MaintenanceVersion
		{
			get
			{
				DateTime result = DateTime.MinValue;
				// TryParse uses the current culture; on failure it leaves MinValue, which the next
				// check replaces with a fixed fallback date.
				DateTime.TryParse(buildDate, out result);
				if (result == DateTime.MinValue)
				{
					return new DateTime(2018, 10, 15);
				}
				return result;
			}
		}

		public static string GetInformationalVersion()
		{
			string result = "(unspecified)";
			try
			{
				return (from ver in Assembly.GetExecutingAssembly().GetCustomAttributes(false).OfType<AssemblyInformationalVersionAttribute>()
					select ver.InformationalVersion).FirstOrDefault() ?? result;
			}
			catch (Exception)
			{
				return result;
			}
		}
	}
}
