/*
 * Extension methods that convert between DOM types and LINQ to XML types by reading one tree
 * through a reader or navigator over the other, so each result is a new tree.
 */
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.Xsl;
namespace Obratia.Soa.Xml
{
    public static class XmlConverters
    {
        public static XmlDocument ToXmlDocument(this XDocument xdoc)
        {
            var xmldoc = new XmlDocument();
            xmldoc.Load(xdoc.CreateReader());
            return xmldoc;
        }

        public static XDocument ToXDocument(this XmlDocument xmldoc)
        {
            return XDocument.Load(xmldoc.CreateNavigator().ReadSubtree());
        }

        public static XmlElement ToXmlElement(this XElement xelement)
        {
            // The element belongs to a new XmlDocument without being inserted in it; the cast
            // gives null if the node read is not an element.
            return new XmlDocument().ReadNode(xelement.CreateReader()) as XmlElement;
        }

        public static XElement ToXElement(this XmlElement xmlelement)
        {
            return XElement.Load(xmlelement.CreateNavigator().ReadSubtree());
        }


    }
}
