namespace Obratia.Soa.Vocabulary
{
    using System.ComponentModel;
    using Obratia.Soa.ComponentModel;

    /// <summary>
    /// Describes the different types of qualifier entries that can be
    /// specified within the AS-11 file description.
    /// </summary>
    [TypeConverter(typeof(SoaEnumConverter<FulfillmentEntryQualifierType>))]
    public enum FulfillmentEntryQualifierType
    {
        /// <summary>
        /// Refers to a generic identifier.
        /// </summary>
        [Name("General")]
        [System.Xml.Serialization.XmlEnum("general")]
        General,

        /// <summary>
        /// Indicates that the identifier is an Ad-ID/ISCI.
        /// </summary>
        [Name("Ad-ID/ISCI")]
        [System.Xml.Serialization.XmlEnum("isci")]
        Isci,

        /// <summary>
        /// Indicates that the identifier is a house number.
        /// </summary>
        [Name("House")]
        [System.Xml.Serialization.XmlEnum("house")]
        House,

        /// <summary>
        /// Indication that the identifier is a media specification.
        /// </summary>
        [Name("Media")]
        [System.Xml.Serialization.XmlEnum("Media")]
        Media,

        /// <summary>
        /// Indicates that the identifier is a pointer to an attachment.
        /// </summary>
        [Name("Attachment")]
        [System.Xml.Serialization.XmlEnum("Attachment")]
        Attachment,

        /// <summary>
        /// Indicates that the identifier is a named variable.
        /// </summary>
        [Name("Variable")]
        [System.Xml.Serialization.XmlEnum("Variable")]
        Variable,

        /// <summary>
        /// Start time of the program.
        /// </summary>
        [Name("Start Time")]
        [System.Xml.Serialization.XmlEnum("StartTime")]
        StartTime,

        /// <summary>
        /// The program play length.
        /// </summary>
        [Name("Play Length")]
        [System.Xml.Serialization.XmlEnum("PlayLength")]
        PlayLength
    }
}
