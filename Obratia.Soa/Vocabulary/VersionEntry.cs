/*
 * Node of a named, versioned tree keyed by a Guid, with nested Entry elements as children.
 * LocateByRoot searches the subtree below a node for an identifier.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// One on these is defined per Soa.dll object.
    /// </summary>
    [Serializable]
    [XmlRoot("Entry", Namespace = "urn:obratia.net:soa:core")]
    public class VersionEntry : Document
    {
        private string name = string.Empty;
        private string version = string.Empty;
        private Guid identifier = Guid.Empty;
        private List<VersionEntry> children;

        public VersionEntry():base()
        {
            // Both constructors create the list, so LocateByRoot works on new entries. A null
            // assigned through Children would make it throw.
            this.children = new List<VersionEntry>();
        }

        public VersionEntry(string name, string version, Guid identifier)
            : this()
        {
            this.name = name;
            this.version = version;
            this.identifier = identifier;
        }

        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [XmlAttribute("version", Namespace = "urn:obratia.net:soa:core")]
        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }

        [XmlElement("Entry", Namespace = "urn:obratia.net:soa:core")]
        public List<VersionEntry> Children
        {
            get
            {
                return children;
            }
            set
            {
                children = value;
            }
        }

        /// <summary>
        /// Not written to XML, so an entry read back by XmlSerializer has Guid.Empty here.
        /// </summary>
        [XmlIgnore]
        public Guid Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                identifier = value;
            }
        }

        /// <summary>
        /// Depth-first pre-order search that skips this node itself and returns the first match, or
        /// null. For example, with children A[C] and B, a search for C's id checks A, then A's
        /// children, and finds C before reaching B.
        /// </summary>
        public VersionEntry LocateByRoot(Guid root)
        {
            foreach (VersionEntry oEntry in Children)
            {
                if (oEntry.identifier == root)
                    return oEntry;

                VersionEntry located = oEntry.LocateByRoot(root);
                if (located != null)
                    return located;
            }
            return null;
        }
    }
}
