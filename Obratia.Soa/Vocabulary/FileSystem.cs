using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Xml;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Describes a filesystem of files to be evaluated for potential processing.
    /// </summary>
    [Serializable]
    [ComponentKind("1B3F848B-B2E8-4acf-AF3C-E22FDFA80962")]
    [XmlRoot("FileSystem", Namespace = "urn:obratia.net:soa:core")]
    public class FileSystem : Component
    {
        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public FileSystem()
        {
            files = new ObservableCollection<UriField>();
            files.CollectionChanged += new NotifyCollectionChangedEventHandler(files_CollectionChanged);
        }

        #endregion

        #region Instance properties

        /// <summary>
        /// Identifies the URI scheme used to identify the filesystem.
        /// </summary>
        [XmlAttribute("scheme", Namespace = "urn:obratia.net:soa:core")]
        public string Scheme
        {
            get { return scheme; }
            set
            {
                // The comparison ignores case, so changing only the case of the scheme is ignored.
                if (String.Compare(scheme, value, true) == 0) return;
                scheme = value;
                OnPropertyChanged("Scheme");
            }
        }

        /// <summary>
        /// Indicates whether the filesystem is open capable or not.
        /// </summary>
        /// <remarks>
        /// Open-capable means that the filesystem obeys a FileShare.ReadWrite policy when available for reading.
        /// </remarks>
        [XmlAttribute("opencapable", Namespace = "urn:obratia.net:soa:core")]
        public bool OpenCapable
        {
            get
            {
                // A false value is treated as unset and looked up again from the Identifier on
                // each read. Setting false therefore cannot override a filesystem that the lookup
                // reports as true.
                if (!openCapable)
                {
                    openCapable = Obratia.Soa.Constants.FileSystems.OpenFileSystem(Identifier);
                }

                return openCapable;
            }

            set { openCapable = value; }
        }

        /// <summary>
        /// Indicates whether the filesystem puts files away when it is done with them.
        /// </summary>
        [XmlAttribute("consumeopen", Namespace = "urn:obratia.net:soa:core")]
        public bool ConsumeOpen
        {
            get
            {
                if (!consumeOpen)
                {
                    consumeOpen = Obratia.Soa.Constants.FileSystems.FileSystemConsumesOpen(Identifier);
                }

                return consumeOpen;
            }

            set { consumeOpen = value; }
        }

        /// <summary>
        /// Indicates whether the filesystem should emit open files.
        /// </summary>
        [XmlAttribute("emitopen", Namespace = "urn:obratia.net:soa:core")]
        public bool EmitOpen
        {
            get
            {
                if (!emitOpen)
                {
                    emitOpen = Obratia.Soa.Constants.FileSystems.FileSystemEmitsOpen(Identifier);
                }
                return emitOpen;
            }

            set { emitOpen = value; }
        }

        /// <summary>
        /// Indicates whether a polling watcher must be used to monitor the filesystem for activity.
        /// </summary>
        [XmlAttribute("nonpolling", Namespace = "urn:obratia.net:soa:core")]
        public bool UsesNonPollingWatcher
        {
            get
            {
                if (!usesNonPollingWatcher)
                {
                    usesNonPollingWatcher = Obratia.Soa.Constants.FileSystems.FileSystemUsesNonPollingWatcher(Identifier);
                }

                return usesNonPollingWatcher;
            }

            set { usesNonPollingWatcher = value; }
        }

        /// <summary>
        /// Location of the filesystem root.
        /// </summary>
        [XmlElement("Location", Namespace = "urn:obratia.net:soa:core")]
        public UriField Location
        {
            get { return location; }
            set
            {
                // This compares UriField with ==, and the result depends on whether UriField
                // overloads that operator.
                if (location == value) return;
                location = value;
                OnPropertyChanged("Location");
            }
        }

        /// <summary>
        /// Collection of URIs identifying files composing the filesystem.
        /// </summary>
        public ObservableCollection<UriField> Files
        {
            get { return files; }
            set
            {
                if (ReferenceEquals(files, value)) return;
                // The handler is detached from the old collection before the swap, so the old
                // collection no longer raises notifications for this object.
                if (files != null) files.CollectionChanged -= new NotifyCollectionChangedEventHandler(files_CollectionChanged);
                files = value;
                if (files != null) files.CollectionChanged += new NotifyCollectionChangedEventHandler(files_CollectionChanged);
                OnPropertyChanged("Files");
            }
        }

        void files_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Files");
        }

        #endregion

        #region Instance methods

        /// <summary>
        /// Returns a hash code for the filesystem.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // Hashing is left to the base class, while Equals also matches any Uri whose scheme
            // equals this filesystem's scheme.
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="other">The System.Object to compare with the current System.Object.</param>
        /// <returns>true if the specified System.Object is equal to the current System.Object; otherwise, false.</returns>
        public override bool Equals(object other)
        {
            if (other is Uri)
            {
                return (other as Uri).Scheme.Equals(scheme, StringComparison.InvariantCultureIgnoreCase);
            }
            else return base.Equals(other);
        }

        #endregion

        #region Instance fields

        UriField location = null;
        ObservableCollection<UriField> files = null;
        string scheme = null;
        bool openCapable = false;
        bool consumeOpen = false;
        bool emitOpen = false;
        bool usesNonPollingWatcher = false;

        #endregion
    }
}
