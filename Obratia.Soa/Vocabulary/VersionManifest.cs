using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// A <see cref="VersionManifest"/> describes the assembly-separability structure of the Soa framework itself.
    /// As a model element similar to <see cref="Counter"/> or <see cref="JobState"/> this class only describes
    /// how the Soa dependancies fit together, it has no code or reference to where dependancies might live on disk.
    /// 
    /// <see cref="VersionManifest"/>s form a collection of multiple versions.
    /// </summary>
    [Serializable]
    [XmlRoot("VersionManifest", Namespace = "urn:obratia.net:soa:core")]
    public class VersionManifest : Document, IVersionable
    {
        /// <summary>
        /// Stamps the running system version as the manifest version. XML deserialization reuses
        /// this constructor and then overwrites the field from the document.
        /// </summary>
        public VersionManifest():base ()
        {
            version = new ComponentVersion();
            version.Version = MySoaVersion;
            children = new List<VersionEntry>();
        }

        /// <summary>
        /// Preferred constructor for a new object.
        /// </summary>
        /// <param name="machineName">
        /// The name of the machine that this <see cref="VersionManifest"/> is describing.
        /// </param>
        public VersionManifest(string machineName) : this()
        {
            // The machine name is not checked; null is stored as given.
            this.machine = machineName;
        }

        // Private instance data
        private ComponentVersion version = null;
        private string machine = string.Empty;
        private List<VersionEntry> children;
        /// <summary>
        /// Field initializers run before the constructor body, so MySoaVersion is already set when
        /// the constructor reads it.
        /// </summary>
        readonly string MySoaVersion = VantageVersion.CurrentVantageVersion();

        [XmlAttribute("machine", Namespace = "urn:obratia.net:soa:core")]
        public string Machine
        {
            get
            {
                return machine;
            }
            set
            {
                machine = value;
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
        /// The same depth-first search as VersionEntry.LocateByRoot, starting at the top-level
        /// entries. Because Identifier is not serialized, it matches only entries built in memory
        /// or Guid.Empty.
        /// </summary>
        public VersionEntry LocateByRoot(Guid root)
        {
            foreach (VersionEntry oEntry in Children)
            {
                if(oEntry.Identifier == root)
                    return oEntry;

                VersionEntry located = oEntry.LocateByRoot(root);
                if (located != null)
                    return located;
            }
            return null;
        }

        [XmlElement("Version", Namespace = "urn:obratia.net:soa:core")]
        public ComponentVersion Version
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

    }
}
