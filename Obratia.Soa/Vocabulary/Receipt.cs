using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Status of an archive or restore operation.
    /// </summary>
    [Serializable]
    public class Receipt : Obratia.Soa.Vocabulary.Component
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Receipt()
        { }

        #endregion

        #region Instance properties

        /// <summary>
        /// Indicates the time the operation started.
        /// </summary>
        [XmlAttribute("created", Namespace = "urn:obratia.net:soa:core")]
        public DateTime Created
        {
            get { return created; }
            set { created = value; }
        }

        /// <summary>
        /// Indicates the byte length of the operation.
        /// </summary>
        /// <remarks>
        /// Indicates the total number of bytes involved.
        /// </remarks>
        [XmlAttribute("length", Namespace = "urn:obratia.net:soa:core")]
        public long Length
        {
            get { return length; }
            set { length = value; }
        }

        /// <summary>
        /// The provider of the archive or restore solution.
        /// </summary>
        [XmlElement("Provider", Namespace = "urn:obratia.net:soa:core")]
        public UriField Provider
        {
            get { return provider; }
            set { provider = value; }
        }

        /// <summary>
        /// The URI representing the location.
        /// </summary>
        [XmlElement("Location", Namespace = "urn:obratia.net:soa:core")]
        public UriField Location
        {
            get { return location; }
            set { location = value; }
        }

        #endregion

        #region Instance methods

        /// <summary>
        /// Assigns the provider URI of the file.
        /// </summary>
        /// <param name="provider">Location of the file.</param>
        public void SetProvider(Uri provider)
        {
            this.provider = new UriField(provider);
        }

        /// <summary>
        /// Assigns the location URI of the file.
        /// </summary>
        /// <param name="location">Location of the file.</param>
        public void SetLocation(Uri location)
        {
            this.location = new UriField(location);
        }

        #endregion

        #region Instance fields

        UriField provider;
        UriField location;
        /// <summary>
        /// A new receipt is timestamped in UTC when it is created. Deserialization replaces this
        /// when the XML has a created attribute.
        /// </summary>
        DateTime created = DateTime.UtcNow;
        /// <summary>
        /// A length of -1 means the byte count has not been recorded.
        /// </summary>
        long length = -1;

        #endregion
    }
}
