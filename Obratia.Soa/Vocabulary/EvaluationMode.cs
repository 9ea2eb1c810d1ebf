/*
 * And requires all conditions and Or at least one; XML stores the full phrases.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    public enum EvaluationMode
    {
        [XmlEnum("All conditions must be met")]
        And,

        [XmlEnum("At least one condition must be met")]
        Or,
    }
}
