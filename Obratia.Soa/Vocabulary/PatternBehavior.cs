/*
 * Three pattern outcomes, accept, reject or mutate, serialized in lowercase for XML.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    public enum PatternBehavior
    {
        [XmlEnum("accept")]
        Accept,

        [XmlEnum("reject")]
        Reject,

        [XmlEnum("mutate")]
        Mutate,
    }
}
