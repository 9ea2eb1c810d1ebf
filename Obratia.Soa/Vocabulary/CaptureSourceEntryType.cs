namespace Obratia.Soa.Vocabulary
{
    using Obratia.Soa.Vocabulary;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumerated type that describes possible types
    /// which can be selected as sources to capture from.
    /// </summary>
    public enum CaptureSourceEntryType
    {
        /// <summary>
        /// No entry type is described.
        /// </summary>
        [XmlEnum("none")]
        None,

        /// <summary>
        /// Media coming from a Obratia capture card.
        /// </summary>
        [XmlEnum("local")]
        Local,

        /// <summary>
        /// Media coming from a Vantage service.
        /// </summary>
        [XmlEnum("remote")]
        Remote,
    }
}
