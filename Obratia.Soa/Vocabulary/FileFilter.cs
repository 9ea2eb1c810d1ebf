using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Base class for file-based filter rules. 
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(FileMatch))]
    [XmlInclude(typeof(FileJoin))]
    public abstract class FileFilter : Element
    {
        /// <summary>
        /// The structured match string.
        /// </summary>
        private Pattern pattern;
        /// <summary>
        /// Used by TPD UI to apply a name for the filter
        /// </summary>
        public const string FilterToken = "[Name]";

        public FileFilter() 
        {
        }

        /// <summary>
        /// The structured match string.
        /// </summary>
        [XmlElement(Namespace = "urn:obratia.net:soa:core")]
        public Pattern Pattern
        {
            get { return pattern; }
            set
            {
                // Pattern's == compares behavior, condition and value. An equal pattern held in a
                // different instance is ignored, and the old instance and its hook stay in place.
                if (pattern == value)
                {
                    return;
                }
                pattern = value;
                OnPropertyChanged("Pattern");
                if (pattern == null)
                {
                    return;
                }
                // Nested pattern edits are forwarded as a "Pattern" change so listeners on the
                // filter see them.
                pattern.PropertyChanged += new PropertyChangedEventHandler(pattern_PropertyChanged);
            }
        }

        void pattern_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Pattern");
        }
    }

    /// <summary>
    /// Matching rule that ties a pattern to a moniker.
    /// </summary>
    [XmlRoot("FileMatch", Namespace = "urn:obratia.net:soa:core")]
    public class FileMatch : FileFilter
    {
        public FileMatch()
        {
        }

        /// <summary>
        /// Reference to the moniker associated with this filter.
        /// </summary>
        private Moniker moniker = Obratia.Soa.Vocabulary.Moniker.Empty();

        /// <summary>
        /// Reference to the moniker associate with this filter.
        /// </summary>
        [XmlElement(Namespace = "urn:obratia.net:soa:core")]
        public Moniker Moniker
        {
            get { return moniker; }
            set
            {
                if (moniker == value)
                {
                    return;
                }
                moniker = value;
                OnPropertyChanged("Moniker");
                if (moniker == null)
                {
                    return;
                }
                // Only the newly assigned moniker is hooked; edits to it surface as a "Moniker"
                // change.
                moniker.PropertyChanged += new PropertyChangedEventHandler(moniker_PropertyChanged);
            }
        }

        void moniker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Moniker");
        }
    }

    /// <summary>
    /// Matching rule for performing join operations using matching structural patterns.
    /// </summary>
    [XmlRoot("FileJoin", Namespace = "urn:obratia.net:soa:core")]
    public class FileJoin : FileFilter
    {
        public FileJoin()
        {
        }

        /// <summary>
        /// Reference item associated with this filter.
        /// </summary>
        private Item referenceItem = null;

        /// <summary>
        /// Reference item associated with this filter.
        /// </summary>
        [XmlElement("Reference", Namespace = "urn:obratia.net:soa:core")]
        public Item Media
        {
            get { return referenceItem; }
            set
            {
                if (referenceItem == value)
                {
                    return;
                }
                referenceItem = value;
                OnPropertyChanged("Media");
                if (referenceItem == null)
                {
                    return;
                }
                // Edits to the referenced item surface as a "Media" change.
                referenceItem.PropertyChanged += new PropertyChangedEventHandler(MediaPropertyChanged);
            }
        }

        void MediaPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Media");
        }
    }
}
