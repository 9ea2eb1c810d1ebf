namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumerated type that describes possible modes
    /// which can be used to scope an analyzer rule.
    /// </summary>
    public enum RuleScopeType
    {
        /// <summary>
        /// A rule whose scope is not specified is applied to a single
        /// analyzer element.
        /// </summary>
        [XmlEnum("machine")]
        Machine,

        /// <summary>
        /// A rule whose scope is specified as a 'domain' shall be applied
        /// to all analyzer elements which are not of this rule scope type.
        /// </summary>
        [XmlEnum("domain")]
        Domain,
    }
}
