/*
 * Serializable log document carrying a single string payload, written as the "Data" XML attribute.
 */
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [XmlRootAttribute(ElementName = "LogEntry", Namespace = "urn:obratia.net:soa:core"), System.Serializable]
	public class LogEntry : Document
	{		
		// Constructors
		public LogEntry()
		{}

        private string entryData;

        /// <summary>
        /// XmlSerializer omits a null Data attribute.
        /// </summary>
        [XmlAttribute("Data", Namespace = "urn:obratia.net:soa:core")]
        public string Data
        {
	        get { return entryData; }
	        set { entryData = value;}
        }
	}
}
