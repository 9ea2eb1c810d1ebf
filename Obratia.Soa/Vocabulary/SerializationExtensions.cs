/*
 * Adds extension methods that read a Document subtype from an XML string, XmlElement or XElement
 * through Document.Deserialize; the element overloads pass their XML text. In strict mode a null
 * result throws SerializationException, and with strict set to false null is returned.
 */
using System.Runtime.Serialization;
using System.Xml;

namespace Obratia.Soa.Vocabulary
{
    public static class SerializationExtensions
    {
        public static T DeserializeAs<T>(this string xml, bool strict = true) where T : Document
        {
            T result = (T)Document.Deserialize(typeof(T), xml);
            if (result == null)
            {
                if (strict)
                    throw new SerializationException($"Unable to deserialize '{typeof(T)}' from xml");
            }

            return result;
        }

        public static T DeserializeAs<T>(this XmlElement xml, bool strict = true) where T : Document
        {
            return DeserializeAs<T>(xml.OuterXml, strict);
        }

        public static T DeserializeAs<T>(this System.Xml.Linq.XElement xml, bool strict = true) where T : Document
        {
            return DeserializeAs<T>(xml.ToString(), strict);
        }
    }
}
