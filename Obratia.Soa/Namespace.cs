namespace Obratia.Soa
{
	using System.Diagnostics;

	public static class Namespace
	{
		#region Variables

		/// <summary>
		/// Shared switch named "Obratia.Soa". Its level comes from the application configuration,
		/// and the Trace properties below only report it.
		/// </summary>
		private static System.Diagnostics.TraceSwitch trace = new System.Diagnostics.TraceSwitch("Obratia.Soa", "Namespace level trace switch");

		#endregion

		#region Accessors

		public static TraceSwitch TraceSwitch
		{
			get { return trace; }
		}

		public static bool TraceVerbose
		{
			get { return trace.TraceVerbose; }
		}

		public static bool TraceInfo
		{
			get { return trace.TraceInfo; }
		}

		public static bool TraceWarning
		{
			get { return trace.TraceWarning; }
		}

		public static bool TraceError
		{
			get { return trace.TraceError; }
		}

		#endregion
	}
}
