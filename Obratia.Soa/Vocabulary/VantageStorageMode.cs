namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumerated type that describes the mode of storage.
    /// </summary>
    public enum VantageStorageMode
    {
        /// <summary>
        /// Traditional file based operation used by most systems
        /// </summary>
        [XmlEnum("file")]
        File = 0,

        /// <summary>
        /// Uses live storage for low latency
        /// </summary>
        [XmlEnum("live")]
        Live = 1,
    }
}
