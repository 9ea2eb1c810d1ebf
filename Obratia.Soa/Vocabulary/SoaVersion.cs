using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// This class represents the version of the overall Soa system.
    /// </summary>
    [Serializable]
    [XmlRoot("SoaVersion", Namespace = "urn:obratia.net:soa:core")]
    public class SoaVersion : Document
    {
        /// <summary>
        /// Base constructor required by the xml serializer.
        /// </summary>
        public SoaVersion()
            : base()
        {

        }
    }
}
