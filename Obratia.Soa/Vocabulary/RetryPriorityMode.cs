namespace Obratia.Soa.Vocabulary
{
    using System.ComponentModel;
    using Obratia.Soa.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents the conditions under which the priority of a workflow owned retry is set.
    /// </summary>
    [TypeConverter(typeof(SoaEnumConverter<RetryPriorityMode>))]
    public enum RetryPriorityMode
    {
        /// <summary>
        /// Settings are inherited from the cloud entry.
        /// </summary>
        [Name("Use existing")]
        [XmlEnum("useexisting")]
        UseExisting,

        /// <summary>
        /// Allow user to specify retry priority.
        /// </summary>
        [Name("Specify")]
        [XmlEnum("specify")]
        Specify,
    }
}
