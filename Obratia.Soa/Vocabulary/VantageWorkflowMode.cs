/*
 * Closed (0) or open (1) mode, serialized as lowercase XML names.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    public enum VantageWorkflowMode
    {
        [XmlEnum("closed")]
        Closed = 0,

        [XmlEnum("open")]
        Open = 1,
    }
}
