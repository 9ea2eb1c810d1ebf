namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumerated type that describes possible modes
    /// which can be specified determining which resource cost vocabulary
    /// is to be used to determine how scheduling is to be performed.
    /// </summary>
    public enum ResourceCostMode
    {
        /// <summary>
        /// Use the resource costs as specified source document.
        /// </summary>
        [XmlEnum("default")]
        Default,

        /// <summary>
        /// Use the resource costs specified at the element level.
        /// </summary>
        [XmlEnum("custom")]
        Custom,
    }
}
