using System;
using System.Xml;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Exportable setting, suitable for use with Vantage Agent.
    /// </summary>
    [Serializable]
    [XmlRoot("ExportableSetting", Namespace = "urn:obratia.net:soa:core")]
    public class ExportableSetting : Exportable
    {
        private string setting;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ExportableSetting()
        { }

        /// <summary>
        /// Constructor taking exportable property.
        /// </summary>
        /// <param name="setting">Exportable property.</param>
        public ExportableSetting(string setting)
        {
            // The string is stored as given, with no checks.
            this.setting = setting;
        }

        /// <summary>
        /// Exportable setting.
        /// </summary>
        [XmlAttribute("setting", Namespace = "urn:obratia.net:soa:core")]
        public string Setting
        {
            get { return setting; }
            set { setting = value; }
        }
    }
}
