/*
 * Contract for values that report whether they are bindable and carry a GuidField condition.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    public interface IBindableValue
    {
        bool Bindable { get; }

        [XmlElement(Namespace = "urn:obratia.net:soa:core")]
        GuidField Condition { get; set; }
    }
}
