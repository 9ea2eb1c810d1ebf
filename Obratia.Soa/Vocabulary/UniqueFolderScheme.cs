namespace Obratia.Soa.Vocabulary
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Obratia.Soa.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumerated type that describes the file and folder
    /// naming models available for uniqueness.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [TypeConverter(typeof(SoaEnumConverter<UniqueFolderScheme>))]
    public enum UniqueFolderScheme
    {
        /// <summary>
        /// A globally unique identifier will be used to name files and folders.
        /// </summary>
        [EnumMember]
        [XmlEnum("guid")]
        [Name("Identifier (XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX)")]
        Guid,

        /// <summary>
        /// The system date and time with a millisecond resolution will be 
        /// used to name files and folders.
        /// </summary>
        [EnumMember]
        [XmlEnum("datetime")]
        [Name("Date (YYYY-MM-DD_HH-MM-SS-MMMM)")]
        Date,

        /// <summary>
        /// The name given in the <code>Source</code> concatenated with
        /// the system date and time with millisecond resolution will be 
        /// used to name files and folders.
        /// </summary>
        [EnumMember]
        [XmlEnum("tokendatetime")]
        [Name("Name+Date (YYYY-MM-DD_HH-MM-SS-MMMM)")]
        TokenDate,
    }
}
