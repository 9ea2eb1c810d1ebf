namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    /// <summary>
    /// An enumeration describing the various life spans a cloud entry's credentials can have.
    /// </summary>
    public enum CloudLifespanType
    {
        /// <summary>
        /// Transient credentials only last for the currently running job.
        /// </summary>
        [XmlEnum("transient")]
        Transient,

        /// <summary>
        /// Permanent credentials last for the entire lifespan of the Vantage system.
        /// </summary>
        [XmlEnum("permanent")]
        Permanent,
    }
}
