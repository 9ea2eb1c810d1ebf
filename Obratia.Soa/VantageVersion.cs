/*
 * Reports the product version and a maintenance date. Each value is read or parsed with a
 * fallback, so none of these members throws.
 */
namespace Obratia.Soa
{
	using System;
	using System.Reflection;

	public static class VantageVersion
	{
		private static readonly string buildDate = "Friday, April 10, 2020";

		public static string CurrentVantageVersion()
		{
			// This is returned whenever the assembly has no AssemblyFileVersionAttribute or when
			// reading it throws.
			string version = "6.3.0.0";
			try
			{
				object[] objects = Assembly.GetExecutingAssembly().GetCustomAttributes( typeof( AssemblyFileVersionAttribute ), false );

				if ( objects.Length != 0 )
				{
					version = ( (AssemblyFileVersionAttribute)objects[0] ).Version;
				}
			}
			catch ( Exception )
			{
			}

			return version;
		}

		public static Version SystemVersion
		{
			get
			{
				Version systemVersion = new Version(0, 0, 0, 0);
				try
				{
					systemVersion = new Version(CurrentVantageVersion());
				}
				catch (Exception)
				{
				}

				return systemVersion;
			}
		}

		public static DateTime MaintenanceVersion
		{
			get
			{
				DateTime result = DateTime.MinValue;
				DateTime.TryParse(buildDate, out result);
				// If buildDate cannot be parsed, TryParse leaves result at MinValue, and a fixed
				// fallback date is returned instead.
				if (result == DateTime.MinValue)
				{
					return new DateTime(2018, 10, 15);
				}
				return result;
			}
		}
	}
}
