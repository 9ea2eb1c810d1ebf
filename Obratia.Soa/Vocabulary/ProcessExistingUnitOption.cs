/*
 * Time units from minutes to years; with no XmlEnum attributes, XML uses member names.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    public enum ProcessExistingUnitOption
    {
        minutes,

        hours,

        days,

        weeks,

        months,

        years
    }
}
