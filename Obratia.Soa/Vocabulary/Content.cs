/*
 * Holds the media, label, track and store lists for a piece of content, each serialized as
 * repeated XML elements in the core namespace. Thumbnail, Proxy and Edl are not stored: each read
 * searches the Media list for an entry whose Identifier equals a fixed version identifier from the
 * schema constants.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Linq;
    using Obratia.Soa.Constants;

    /// <summary>
    /// Mother container for assoc content with item.
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("Content", Namespace=Schema.Core, IsNullable=false)]
    public class Content : Unique
    {
        // Fields
        private UniqueList<Media> media;
        private UniqueList<Label> label;
        private UniqueList<Track> track;
        private UniqueList<Store> store;

        // Constructor
        public Content()
        {
            // Every list starts empty rather than null, so callers and the XML serializer can add
            // to them straight away; the setters still accept null, which is why the media lookups
            // below check for it.
            this.media = new UniqueList<Media>();
            this.label = new UniqueList<Label>();
            this.track = new UniqueList<Track>();
            this.store = new UniqueList<Store>();
        }

        // Properties
        [System.Xml.Serialization.XmlElementAttribute("Media", Namespace = Schema.Core)]
        public UniqueList<Media> Media
        {
            get { return this.media; }
            set { this.media = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("Label", Namespace = Schema.Core)]
        public UniqueList<Label> Label
        {
            get { return this.label; }
            set { this.label = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("Track", Namespace = Schema.Core)]
        public UniqueList<Track> Track
        {
            get { return this.track; }
            set { this.track = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("Store", Namespace = Schema.Core)]
        public UniqueList<Store> Store
        {
            get { return this.store; }
            set { this.store = value; }
        }

        /// <summary>
        /// Computed from Media on each read, so XmlIgnore keeps it out of the XML; the same entry
        /// is still written once, inside the Media list.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Media Thumbnail
        {
            get
            {
                // Returns the first media entry whose Identifier equals the thumbnail version
                // identifier, or null when none matches or Media is null; with two matches the
                // earlier one in list order wins.
                return (this.media != null)
                           ? this.media.FirstOrDefault(m => m.Identifier
                                                        == Constants.Schema.ThumbnailVersionIdentifier)
                           : null;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Media Proxy
        {
            get
            {
                // Same lookup as Thumbnail, keyed on the proxy version identifier.
                return (this.media != null)
                           ? this.media.FirstOrDefault(m => m.Identifier
                                                        == Constants.Schema.ProxyVersionIdentifier)
                           : null;

            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Media Edl
        {
            get
            {
                // Same lookup as Thumbnail, keyed on the EDL version identifier.
                return (this.media != null)
                           ? this.media.FirstOrDefault(m => m.Identifier
                                                        == Constants.Schema.EdlVersionIdentifier)
                           : null;

            }
        }
    }
}
