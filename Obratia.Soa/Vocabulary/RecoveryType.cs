/*
 * Recovery kinds, none, date-time, UUID or field, each with its own lowercase XML name.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    public enum RecoveryType
    {
        [XmlEnum("none")]
        None,

        [XmlEnum("datetime")]
        DateTime,

        [XmlEnum("uuid")]
        Uuid,

        [XmlEnum("field")]
        Field,
    }
}
