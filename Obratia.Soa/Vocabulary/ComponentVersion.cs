/*
 * Holds a component identifier and a free-form version string, and reads that string as a
 * System.Version for comparison. Equality needs the same identifier (ordinal, with null equal to
 * null) and the same four parsed version parts. A string that does not parse counts as 0.0.0.0.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// This class represents a version for a vocabulary element.
    /// </summary>
    public class ComponentVersion : Element
    {
        /// <summary>
        /// Value that SystemVersion yields when the string cannot be parsed; IsVersionSet compares
        /// against it.
        /// </summary>
        static Version EmptyVersion = new Version(0, 0, 0, 0);

        private string version;
        private string componentPacId;
        /// <summary>
        /// Base constructor
        /// </summary>
        public ComponentVersion()
            : base()
        {

        }

        public ComponentVersion(string version)
        {
            this.version = version;
        }

        public ComponentVersion(string componentPacId, string version):this(version)
        {
            this.componentPacId = componentPacId;
        }


        [XmlAttribute("id", Namespace = "urn:obratia.net:soa:core")]
        public string ComponentPacId
        {
            get { return componentPacId; }
            set { componentPacId = value; }
        }

        [XmlAttribute("version", Namespace = "urn:obratia.net:soa:core")]
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        [XmlIgnore]
        public bool IsVersionSet
        {
            get {
                if (SystemVersion != EmptyVersion)
                    return true;
                else
                    return false;
            }
        }

        public override bool Equals(object other)
        {
            if (object.ReferenceEquals(this, other))
                return true;

            // An argument that is not a ComponentVersion becomes null through the as-cast and
            // compares unequal.
            return EqualsVersion(other as ComponentVersion);
        }

        public bool EqualsVersion(ComponentVersion other)
        {
            if(other == null)
                return false;

            if(!string.Equals(this.ComponentPacId, other.ComponentPacId))
                return false;

            if (this.SystemVersion.Major == other.SystemVersion.Major &&
                this.SystemVersion.Minor == other.SystemVersion.Minor &&
                this.SystemVersion.Revision == other.SystemVersion.Revision &&
                this.SystemVersion.Build == other.SystemVersion.Build)
                return true;

            return false;
        }


        [XmlIgnore]
        public Version SystemVersion
        {
            get
            {
                Version result = new Version(0, 0, 0, 0);
                try
                {
                    result = new Version(version);
                }
                catch (Exception)
                { 
                    //These are not logged: version strings that are not in the
                    //X.X.X.X numeric form are common and simply yield 0.0.0.0.
                }
                return result;
            }
        }

        public override string ToString()
        {
            return ComponentPacId + " " + Version;
        }
    }
}
