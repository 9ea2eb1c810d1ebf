namespace Obratia.Soa
{
	using System;
	using System.Reflection;

	public static class VantageVersion
	{
		public static string CurrentVantageVersion()
		{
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
	}
}
