using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// An error log entry.
	/// </summary>
	[SerializableAttribute]
	[XmlRootAttribute("ErrorLogEntry", Namespace = Namespaces.Core)]
	public class ErrorLogEntry : Unique
	{
		/// <summary>
		/// Unset source identifiers stay Guid.Empty and are written as such.
		/// </summary>
		private Guid sourceId;
		private Guid sourceMachine;
		private Guid sourceType;

		private string sourceName;
		private string message;
        /// <summary>
        /// Defaults to the first TraceLevel member unless set.
        /// </summary>
        private TraceLevel traceLevel;
        /// <summary>
        /// Defaults to local creation time, so an entry left unset still carries a time;
        /// deserialization overwrites it with the stored value.
        /// </summary>
        private DateTime time = DateTime.Now;

		/// <summary>
		/// Default ctor. Do not use anonymously.
		/// </summary>
		public ErrorLogEntry() {}
		
		/// <summary>
		/// The message for the entry.
		/// </summary>
		[XmlAttributeAttribute("message", Namespace = Namespaces.Core)]
		public string Message
		{
            get { return message; }
            set { message = value; }
        }

		/// <summary>
		/// The severity level for the entry.
		/// </summary>
		[XmlAttributeAttribute("level", Namespace = Namespaces.Core)]
		public TraceLevel TraceLevel
		{
			get { return traceLevel; }
			set { traceLevel = value; }
		}

		/// <summary>
		/// The unique identifier for the source of the error.
		/// </summary>
		[XmlAttributeAttribute("sourceid", Namespace = Namespaces.Core)]
		public Guid SourceId
		{
			get { return sourceId; }
			set { sourceId = value; }
		}

		/// <summary>
		/// The type of the source of the error.
		/// </summary>
		[XmlAttributeAttribute("sourcetype", Namespace = Namespaces.Core)]
		public Guid SourceType
		{
			get { return sourceType; }
			set { sourceType = value; }
		}

		/// <summary>
		/// The name for the source of the error.
		/// </summary>
		[XmlAttributeAttribute("sourcename", Namespace = Namespaces.Core)]
		public string SourceName
		{
			get { return sourceName; }
			set { sourceName = value; }
		}

		/// <summary>
		/// The unique identifier of the machine where the error occurred.
		/// </summary>
		[XmlAttributeAttribute("machine", Namespace = Namespaces.Core)]
		public Guid SourceMachine
		{
			get { return sourceMachine; }
			set { sourceMachine = value; }
		}

		/// <summary>
		/// The time when the error occured.
		/// </summary>
		[XmlAttributeAttribute("created", Namespace = Namespaces.Core)]
		public DateTime Time
		{
			get { return time; }
			set { time = value; }
		}
	}
}
