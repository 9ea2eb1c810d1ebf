namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumerated type that describes the requirement,
    /// or the necessity that a field is filled in.
    /// </summary>
    public enum QualifierType
    {
        /// <summary>
        /// Filling this field is an option.
        /// </summary>
        [XmlEnum("optional")]
        Optional = 0,

        /// <summary>
        /// This field must be filled in.
        /// </summary>
        [XmlEnum("required")]
        Required = 1,
    }
}
