using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// An element that carries a user manual as its payload.
    /// 
    /// NOTES:
    /// This is a data-only element.
    /// </summary>
    [Serializable]
    public class Manual : Element
    {
        /// <summary>ctor</summary>
        public Manual()
            : base()
        {
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="content">Carries the content of the manual</param>
        public Manual(string content)
        {
            // This constructor does not chain to base() explicitly, but C# still runs the
            // parameterless base constructor. Link stays null.
            this.Content = content;
        }

        [XmlElement("Link", Namespace = "urn:obratia.net:soa:core")]
        public string Link
        {
            get { return link; }
            set { link = value; }
        }
        
        private string link;

        [XmlElement("Content", Namespace = "urn:obratia.net:soa:core")]
        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        private string content;
    }
}
