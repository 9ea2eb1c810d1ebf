namespace Obratia.Soa.Vocabulary
{
    using System.ComponentModel;
    using Obratia.Soa.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Describes the possible encoding types for the fulfillment output.
    /// </summary>
    [TypeConverter(typeof(SoaEnumConverter<FulfillmentEncodingType>))]
    public enum FulfillmentEncodingType
    {
        /// <summary>
        /// Display name shown by SoaEnumConverter; the XML value "utf8" is what is stored.
        /// </summary>
        [Name("UTF8")]
        [XmlEnum("utf8")]
        Utf8,

        /// <summary>
        /// Stored in XML as "ansi"; renaming the member does not change stored data, but changing
        /// XmlEnum does.
        /// </summary>
        [Name("ANSI")]
        [XmlEnum("ansi")]
        Ansi
    }
}
