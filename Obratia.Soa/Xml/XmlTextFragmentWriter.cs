/*
 * XmlTextWriter whose WriteStartDocument overloads do nothing, so the written text carries no XML
 * declaration.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace Obratia.Soa.Xml
{
    public class XmlTextFragmentWriter : XmlTextWriter
    {
        public XmlTextFragmentWriter(TextWriter writer) : base(writer)
        {
        }
        public XmlTextFragmentWriter(string file,Encoding encoding) : base(file,encoding)
        {
        }
        public override void WriteStartDocument()
        {
            // suppressed
        }

        public override void WriteStartDocument(bool standalone)
        {
            // suppressed
        }
    }
}
