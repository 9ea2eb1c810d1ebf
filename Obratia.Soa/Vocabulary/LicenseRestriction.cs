namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    /// <summary>
    /// Restriction on the Vantage instance that can be enforced by various components based on the license that was loaded
    /// </summary>
    public enum LicenseRestriction
    {
        /// <summary>
        /// No license restrictions
        /// </summary>
        [XmlEnum("none")]
        Unrestricted,

        /// <summary>
        /// Some functionality is present but performance is impaired
        /// </summary>
        [XmlEnum("impaired")]
        Impaired,

        /// <summary>
        /// No valid license key
        /// </summary>
        [XmlEnum("inoperable")]
        Inoperable,

        [XmlEnum("bound")]
        Bound,

        [XmlEnum("output")]
        Output,

        [XmlEnum("undefined")]
        Undefined,
    }
}
