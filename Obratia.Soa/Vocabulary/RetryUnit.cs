/*
 * Retry interval units from seconds to days; lowercase member names match their XmlEnum values
 * exactly.
 */
namespace Obratia.Soa.Vocabulary
{
    using Obratia.Soa.ComponentModel;
    using System.Xml.Serialization;

    public enum RetryUnit
    {
        [XmlEnum("seconds")]
        seconds,

        [XmlEnum("minutes")]
        minutes,

        [XmlEnum("hours")]
        hours,

        [XmlEnum("days")]
        days,
    }
}
