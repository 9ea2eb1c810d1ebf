/*
 * Time units from hours to years, each serialized to XML under its own name.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    public enum ExpirationUnitOption
    {
        /// <summary>
        /// The lowercase member names match their XmlEnum values exactly.
        /// </summary>
        [XmlEnum("hours")]
        hours,

        [XmlEnum("days")]
        days,

        [XmlEnum("weeks")]
        weeks,

        [XmlEnum("months")]
        months,

        [XmlEnum("years")]
        years
    }
}
