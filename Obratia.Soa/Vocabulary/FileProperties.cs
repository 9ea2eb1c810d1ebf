/*
 * Carries file metadata values, such as size, path, name, extension, modification time, existence,
 * a file count and a total size, as a Manifest in which each value is wrapped in Field<T>. Every
 * property is a plain get and set with no checks or change notifications. Each property is marked
 * for both the data-contract serializer and XmlSerializer.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// The FileProperties Manifest holds runtime information regarding
    /// real-time file system meta-data for media files.
    /// 
    /// NOTES:
    /// This manifest type is automatically created at runtime via the
    /// SDK object model.
    /// 
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [System.Runtime.Serialization.KnownType(typeof(Field<long>))]
    [System.Runtime.Serialization.KnownType(typeof(Field<string>))]
    [System.Runtime.Serialization.KnownType(typeof(Field<Uri>))]
    [XmlRoot("Properties", Namespace = "urn:obratia.net:soa:core")]
    public class FileProperties : Manifest
    {
        // properties
        private Field<Int64> filesize;
        /// <summary>
        /// Held as a Uri, so a path must be wrapped in a Uri before it is stored.
        /// </summary>
        private Field<Uri> path;
        private Field<String> filename;
        private Field<String> extension;
        private Field<DateTime> modified;
        private Field<Boolean> exists;
        private Field<Int64> filecount;
        private Field<Int64> totalsize;

        // methods
        /// <summary>
        /// ctor.
        /// </summary>
        public FileProperties() { }
        
        /// <summary>
        /// The XML element name differs from the property name: XmlSerializer writes Name, while
        /// the data-contract serializer, given no explicit name, uses FileName. Renaming the
        /// property changes only the latter.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [XmlElement("Name", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> FileName
        {
            get { return filename; }
            set { filename = value; }
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("Extension", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> FileExtension
        {
            get { return extension; }
            set { extension = value; }
        }

        /// <summary>
        /// Written as element Filesize in XML, while the data-contract member name stays FileSize.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [XmlElement("Filesize", Namespace = "urn:obratia.net:soa:core")]
        public Field<long> FileSize
        {
            get { return filesize; }
            set { filesize = value; }
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("Path", Namespace = "urn:obratia.net:soa:core")]
        public Field<Uri> FilePath
        {
            get { return path; }
            set { path = value; }
        }

        /// <summary>
        /// Written as element Filemodified in XML and as FileModified under the data contract.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [XmlElement("Filemodified", Namespace = "urn:obratia.net:soa:core")]
        public Field<System.DateTime> FileModified
        {
            get { return modified; }
            set { modified = value; }
        }

        /// <summary>
        /// A Field&lt;bool&gt;, so it may be null as well as holding true or false.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [XmlElement("Exists", Namespace = "urn:obratia.net:soa:core")]
        public Field<bool> Exists
        {
            get { return exists; }
            set { exists = value; }
        }

        /// <summary>
        /// FileCount and TotalSize are kept as 64-bit values, the same type as FileSize.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [XmlElement("Filecount", Namespace = "urn:obratia.net:soa:core")]
        public Field<long> FileCount
        {
            get { return filecount; }
            set { filecount = value; }
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("Totalsize", Namespace = "urn:obratia.net:soa:core")]
        public Field<long> TotalSize
        {
            get { return totalsize; }
            set { totalsize = value; }
        }
    }
}
