using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Describes a single file.
    /// </summary>
    [Serializable]
    [XmlRoot("File", Namespace = "urn:obratia.net:soa:core")]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(UriField))]
    public class File : Unique
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public File()
        { }

        /// <summary>
        /// Create a file from another file and copy only certain values from the other file.
        /// </summary>
        /// <param name="sourceToDuplicateSettingsFrom">The source to duplicate settings from.</param>
        public File(File sourceToDuplicateSettingsFrom)
        {
            // Only aspect, order and path relevance are copied. Location, Path, Name and the
            // receipts stay null in the new file.
            this.aspect = sourceToDuplicateSettingsFrom.Aspect;
            this.order = sourceToDuplicateSettingsFrom.Order;
            this.pathInformationIsSignificant = sourceToDuplicateSettingsFrom.PathRelevant;
        }

        #endregion

        #region File properties

        /// <summary>
        /// Relative index of the file within a collection of files.
        /// </summary>
        [XmlAttribute("order", Namespace = "urn:obratia.net:soa:core")]
        public int Order
        {
            get { return order; }
            set { order = value; }
        }

        /// <summary>
        /// The URI representing the location.
        /// </summary>
        [DataMember]
        [XmlElement("Location", Namespace = "urn:obratia.net:soa:core")]
        public UriField Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// Enumeration identifying a logical feature of the file.
        /// </summary>
        [XmlIgnore]
        public Guid Aspect
        {
            get { return aspect; }
            set
            {
                if (aspect == value) return;
                aspect = value;
                OnPropertyChanged("Aspect");
            }
        }

        /// <summary>
        /// String representation of the identifier of the aspect feature of the file.
        /// </summary>
        /// <remarks>
        /// Intended to be used only for serialization.
        /// </remarks>
        [XmlAttribute("aspect", Namespace = "urn:obratia.net:soa:core")]
        public String AspectValue
        {
            get
            {
                // Guid.Empty is written as null, so the attribute is left out of the XML.
                return (aspect == Guid.Empty) ? null : XmlConvert.ToString(aspect);
            }

            set
            {
                try
                {
                    // Null or malformed text resets the aspect to Guid.Empty and never throws.
                    // This setter writes the field directly, so no Aspect change notification is
                    // raised.
                    aspect = XmlConvert.ToGuid(value);
                }
                catch (Exception)
                {
                    // Just don't set it at all because there were problems with the parameter
                    aspect = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Archive status of the contents of the file.
        /// </summary>
        [XmlElement("Archive", Namespace = "urn:obratia.net:soa:core")]
        public Receipt Archive
        {
            get { return archive; }
            set { archive = value; }
        }

        /// <summary>
        /// Restore status of the contents of the file.
        /// </summary>
        [XmlElement("Restore", Namespace = "urn:obratia.net:soa:core")]
        public Receipt Restore
        {
            get { return restore; }
            set { restore = value; }
        }

        /// <summary>
        /// Name of the file.
        /// </summary>
        [XmlElement("Name", Namespace = "urn:obratia.net:soa:core")]
        public BindableField<string> Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Relative path of the file within the root folder.
        /// </summary>
        /// <remarks>
        /// Represents the path from the root folder to the discovered file.
        /// </remarks>
        [DataMember]
        [XmlElement("Path", Namespace = "urn:obratia.net:soa:core")]
        public UriField Path
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Indicates that path information is significant or may be discarded.
        /// </summary>
        [XmlIgnore]
        public bool? PathRelevant
        {
            get { return pathInformationIsSignificant; }

            set
            {
                if (pathInformationIsSignificant == value) return;
                pathInformationIsSignificant = value;
            }
        }

        /// <summary>
        /// String representation of the relevance of the path information.
        /// </summary>
        /// <remarks>
        /// Intended to be used only for serialization.
        /// </remarks>
        [DataMember]
        [XmlAttribute("pathrelevant", Namespace = "urn:obratia.net:soa:core")]
        public String PathRelevantEnabled
        {
            get
            {
                // A null value is written as null, so the attribute is left out and the tri-state
                // survives a round trip.
                if (pathInformationIsSignificant == null) return null;
                return XmlConvert.ToString((bool)pathInformationIsSignificant);
            }

            set
            {
                if (value == null)
                {
                    pathInformationIsSignificant = null;
                    return;
                }

                try
                {
                    // Text that cannot be parsed as an XML boolean becomes null ("unknown")
                    // instead of throwing.
                    pathInformationIsSignificant = XmlConvert.ToBoolean(value);
                }
                catch (Exception)
                {
                    // Just don't set it at all because there were problems with the parameter
                    pathInformationIsSignificant = null;
                }
            }
        }

        #endregion

        #region File methods

        /// <summary>
        /// Assigns the location URI of the file.
        /// </summary>
        /// <param name="location">Location of the file.</param>
        public void SetLocation(Uri location)
        {
            this.location = new UriField(location);
        }

        /// <summary>
        /// Returns the relative path of the file.
        /// </summary>
        /// <returns>Returns the relative path of the file.</returns>
        public string GetRelativePath()
        {
            string relativePath = string.Empty;

            // An explicit Path takes priority. After that, the directory part of a relative
            // Location is used. Location must be non-null here.
            if(this.Path != null)
            {
                relativePath = this.Path.ToString();
            }
            else if( ! this.Location.Value.IsAbsoluteUri )
            {
                // If the uri is not an absolute path than the path will at least be 
                // the full original string minus the filename 
                relativePath = this.Location.Value.OriginalString;
                // Whichever separator, primary or alternate, appears last marks the end of the
                // directory. For example, "a/b\c.mxf" gives "a/b".
                int indexOfLastPathSeparator = relativePath.LastIndexOf(Obratia.Soa.IO.Path.SeparatorChar);

                int indexOfLastAltPathSeparator = relativePath.LastIndexOf(Obratia.Soa.IO.Path.AltSeparatorChar);
                if (indexOfLastPathSeparator < indexOfLastAltPathSeparator)
                {
                    indexOfLastPathSeparator = indexOfLastAltPathSeparator;
                }

                // A separator at index 0, such as "\file.mxf", or no separator at all, yields an
                // empty string rather than the root.
                if (indexOfLastPathSeparator > 0)
                {
                    relativePath = relativePath.Substring(0, indexOfLastPathSeparator);
                }
                else
                {
                    relativePath = string.Empty;
                }
            }
            else
            {
                // An absolute path can not provide relative path
                relativePath = string.Empty;
            }

            return relativePath;
        }
        
        #endregion

        #region Instance fields

        UriField location = null;
        Receipt archive = null;
        Receipt restore = null;
        Guid aspect = Guid.Empty;
        int order = 0;
        bool? pathInformationIsSignificant = null;

        UriField path = null;

        BindableField<string> name = null;

        #endregion
    }
}
