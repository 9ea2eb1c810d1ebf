using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Policy;
using System.Xml;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    #region Item

    /// <summary>
    /// All units of content and workflow.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [XmlInclude(typeof(Track))]
    [XmlInclude(typeof(Label))]
    [XmlInclude(typeof(Media))]
    [XmlInclude(typeof(Store))]
    [KnownType(typeof(Track))]
    [KnownType(typeof(Label))]
    [KnownType(typeof(Media))]
    [KnownType(typeof(Store))]
    [KnownType(typeof(Vocabulary.File))]
    [KnownType(typeof(UriField))]
    [KnownType(typeof(UniqueList<Vocabulary.File>))]
    public abstract class Item : Component
    {
        #region Constructors
        /// <summary>
        /// Default constructor remains visible although discouraged
        /// </summary>
        public Item()
        {
            // Assigned through the property so collection changes on Files raise a Files change on
            // the item.
            this.Files = new Vocabulary.UniqueList<Vocabulary.File>();
        }

        #endregion

        private UriField location;
        [DataMember]
        [XmlElement("Location", Namespace = "urn:obratia.net:soa:core")]
        public UriField Location
        {
            get { return location; }
            set
            {
                if (location == value)
                    return;
                location = value;
                OnPropertyChanged("Location");
            }
        }

        #region Files (UniqueList)

        /// <summary>
        /// 
        /// Files
        /// </summary>
        private Vocabulary.UniqueList<Vocabulary.File> files = null;

        [DataMember]
        [XmlElement("File", Namespace = "urn:obratia.net:soa:core")]
        public Vocabulary.UniqueList<Vocabulary.File> Files
        {
            get
            {
                return files;
            }
            set
            {
                // Reassigning the same list returns early so FilesCollectionChanged is not
                // attached to it twice.
                if (files == value)
                    return;
                files = value;
                ///
                ///	If the Files list member of
                ///     change, the change fires on the current 
                ///     item.
                ///     
                OnPropertyChanged("Files");
                // Replaced lists keep their handler, so edits to an earlier list still raise Files
                // on this item.
                if (files == null)
                    return;

                ///
                ///	If the Files list collection of
                ///     items changes, the change fires on the current 
                ///     item.
                ///     
                files.CollectionChanged += new NotifyCollectionChangedEventHandler(FilesCollectionChanged);
            }
        }

        /// <summary>
        /// List of files changed.
        /// </summary>
        /// <param name="sender">Who sent us the message?</param>
        /// <param name="e">Extra event data.</param>
        private void FilesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ///
            ///	If the Files list collection of
            ///     items changes, the change fires on the current 
            ///     item.
            ///     
            OnPropertyChanged("Files");
        }

        /// <summary>
        /// Three states: true, false, or null for unspecified. The XML form goes through
        /// OrderRelevant, not this property.
        /// </summary>
        private bool? fileOrderImportant = null;
        /// <summary>
        /// Is the order of the files important? If not it is expected the repository/warehouse can optimize access to the files.
        /// </summary>
        [XmlIgnore]
        public bool? FileOrderImportant
        {
            get { return fileOrderImportant; }
            set { if (fileOrderImportant == value) return; fileOrderImportant = value; OnPropertyChanged("FileOrderImportant"); }
        }

        [XmlAttribute("orderrelevant", Namespace = "urn:obratia.net:soa:core")]
        public string OrderRelevant
        {
            get
            {
                // Returning null while unspecified means XmlSerializer writes no orderrelevant
                // attribute.
                if (!fileOrderImportant.HasValue)
                    return null;
                else
                    return XmlConvert.ToString((bool)fileOrderImportant);
            }
            // Any value XmlConvert rejects, including null, falls back to unspecified instead of
            // failing deserialization. This setter writes the field directly and raises no
            // FileOrderImportant change.
            set { try { fileOrderImportant = XmlConvert.ToBoolean(value); } catch (Exception) { fileOrderImportant = null; } }
        }
        #endregion

        /// <summary>
        /// No change notification and no DataMember, so the mode travels only in the XML form.
        /// </summary>
        private VantageWorkflowMode mode;
        [XmlAttribute("itemmode", Namespace = "urn:obratia.net:soa:core")]
        /// <summary>
        /// Workflow mode of the item.
        /// </summary>
        public VantageWorkflowMode ItemMode { get { return mode; } set { mode = value; } }

        /// <summary>
        /// Extend Item clone with specializations by Media, Store, ...
        /// </summary>
        /// <param name="reference">Reference source.</param>
        public virtual void CloneChildren(Item reference)
        {
        }

        /// <summary>
        /// Duplicate the current reference into the current Item.
        /// </summary>
        /// <param name="reference">Reference source.</param>
        /// 
        public void Clone(Item reference)
        {
            // Only the order flag is copied here, straight to the field with no notification;
            // Files are copied only through CloneFiles.
            this.fileOrderImportant = reference.FileOrderImportant;
            // Subclasses copy their own parts through this call; Media and Store accept each other
            // and throw ItemTypeNotCompatibleException for other kinds.
            this.CloneChildren(reference);
        }

        /// <summary>
        /// Copies Files from the reference object to the current object.
        /// </summary>
        /// <param name="reference">Reference source.</param>
        public void CloneFiles(Item reference)
        {
            // Clones are appended, so existing files stay and calling this twice duplicates the
            // list. Throws when either Files list is null.
            foreach (Vocabulary.File file in reference.Files)
                this.Files.Add(file.Clone() as Vocabulary.File);
        }

        /// <summary>
        /// Is the work encoded and verified to have been successful.
        /// </summary>
        private bool determinate = true;
    }
    #endregion
    /// <summary>
    /// Carries no attributes of its own beyond what UniqueList&lt;Item&gt; supplies.
    /// </summary>
    public class ItemList : UniqueList<Item>
    {
        public ItemList() { }
    }


    [Serializable]
    public class SelectableItem : Element
    {
        public SelectableItem()
        { }

        /// <summary>
        /// Wraps an item for a selection list; it starts with Enabled false.
        /// </summary>
        public SelectableItem(Item item) { Item = item; }

        private Item item = null;
        public Item Item
        {
            get { return item; }
            set
            {
                if (item == value)
                    return;
                item = value;
                OnPropertyChanged("Item");
            }
        }

        private bool enabled = false;
        [XmlAttribute("enabled", Namespace = "urn:obratia.net:soa:core")]
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;
                enabled = value;
                OnPropertyChanged("Enabled");
            }
        }
    }


    #region Discelver the media of the file (incl. length and track data)

    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(ManifestList))]
    [KnownType(typeof(Manifest))]
    [ComponentKind("{5F3F34B7-AAF0-4757-9012-896BF04B9EEA}")]
    [XmlRoot("Media", Namespace = "urn:obratia.net:soa:core")]
    public class Media : Item
    {
        #region Construction

        public Media()
        {
            // Always created so CloneChildren can append manifests without a null check.
            manifests = new ManifestList();
        }
        #endregion


        #region Container

        private Container container;

        [DataMember]
        [XmlElement("Container", Namespace = "urn:obratia.net:soa:core")]
        public Container Container
        {
            get
            {
                return container;
            }
            set
            {
                // Raises no PropertyChanged, unlike the Item properties.
                if (container == value)
                    return;
                container = value;
            }
        }

        #endregion



        /// <summary>
        /// Serialized to XML only; it has no DataMember, so data contracts leave it out.
        /// </summary>
        [XmlElement("Package", Namespace = "urn:obratia.net:soa:core")]
        public Package Package { get; set; }


        #region Manifests

        private ManifestList manifests;

        [DataMember]
        [XmlElement("Manifest", Namespace = "urn:obratia.net:soa:core")]
        public ManifestList Manifests
        {
            get
            {
                return manifests;
            }
            set
            {
                if (manifests == value)
                    return;
                manifests = value;
            }
        }
        #endregion

        /// <summary>
        /// Retrieves the summary manifest for the current media file.
        /// </summary>
        [XmlIgnore]
        public Summary SummaryManifest
        {
            // Takes the first manifest of type Summary; null when none exists or the list is null.
            get
            {
                if (Manifests != null)
                    return this.Manifests.FirstOrDefault(m => m is Summary) as Summary;
                return null;
            }
        }

        public override void CloneChildren(Item reference)
        {
            // A Store reference is accepted and copies nothing into a Media; any other non-Media
            // kind throws.
            if (reference is Media)
            {
                if (((Media)reference).Container != null)
                    this.Container = (Container)((Media)reference).Container.Clone();
                if (((Media)reference).Package != null)
                    this.Package = (Package)((Media)reference).Package.Clone();

                if (((Media)reference).Manifests != null)
                {
                    // Manifests are appended to the existing list, not replacing it.
                    foreach (Manifest manifest in ((Media)reference).Manifests)
                        this.Manifests.Add((Manifest)manifest.Clone());
                }
            }
            else if (!(reference is Store))
            {
                throw new ItemTypeNotCompatibleException("The provided Item is not a Media Item.");
            }
        }

        /// <summary>
        /// Update the instance, this, with the new contents from the supplied reference, returns the updated instance.
        /// </summary>
        /// <param name="newMedia">The supplied new Media instance.</param>
        /// <returns>The updated Media instance.</returns>
        public Media Upgrade(Media newMedia)
        {
            // The upgrade runs on this instance with newMedia as the argument; container and package are
            // then upgraded from this instance into the result.
            Media retVal = (Media)((Collection)this).Upgrade((Collection)newMedia);

            // Upgrade the container describing the media file.
            if (this.Container != null)
                retVal.Container = this.Container.Upgrade(retVal.Container);

            // Upgrade the package describing the media file.
            if (this.Package != null)
                retVal.Package = this.Package.Upgrade(retVal.Package);

            return retVal;
        }
    }
    #endregion

    #region Store the directive (text or bson or gzip data) as the item

    /// <summary>
    /// Work directive as either a file(s) or into this item.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [ComponentKind("{9ACEF22A-ADC5-4316-88BD-80114A688EB1}")]
    [XmlRoot("Store", Namespace = "urn:obratia.net:soa:core")]
    [KnownType(typeof(StorePosition))]
    [KnownType(typeof(ManifestList))]
    [KnownType(typeof(Manifest))]
    public class Store : Item
    {
        #region Fields

        #region Position

        /// <summary>
        /// Where is the Store data to be found.
        /// </summary>
        /// 
        private StorePosition position = StorePosition.External;
        /// <summary>
        /// Where the stored data is to be found.
        /// </summary>
        [DataMember]
        [XmlAttribute("position", Namespace = "urn:obratia.net:soa:core")]
        public StorePosition Position { get { return position; } set { position = value; } }
        #endregion

        #region Data

        /// <summary>
        ///	where is the data that is being worked on
        /// </summary>
        private byte[] data = null;
        /// <summary>
        /// Stored data consistenly in the same order as this item's Files collection.
        /// </summary>
        [DataMember]
        [XmlElement("Data", Namespace = "urn:obratia.net:soa:core")]
        public byte[] Data { get { return data; } set { data = value; } }
        #endregion

        #region Encoding

        /// <summary>
        /// Stored data is taken to be UTF-8 unless set otherwise.
        /// </summary>
        private TextEncoding outputEncoding = TextEncoding.Utf8;
        /// <summary>
        /// Expected encoding of stored data from store.
        /// </summary>
        [DataMember]
        [XmlAttribute("outputencoding", Namespace = "urn:obratia.net:soa:core")]
        public TextEncoding OutputEncoding
        {
            get { return outputEncoding; }
            set
            {
                if (outputEncoding == value)
                    return;
                outputEncoding = value;
                OnPropertyChanged("OutputEncoding");
            }
        }
        #endregion

        #region Encoding Fallback

        private TextEncoderFallback encodingFallback;
        /// <summary>
        /// Play nice with CSS conversion, etc.  Pass unicode characters with instructions to the
        /// conversion engine via <![CDATA[<char#>]]>  xml/32768  as the unicode escape sequence.
        /// </summary>
        [DataMember]
        [XmlAttribute("encodingfallback", Namespace = "urn:obratia.net:soa:core")]
        public TextEncoderFallback EncodingFallback
        {
            get { return encodingFallback; }
            set
            {
                if (encodingFallback == value)
                    return;
                encodingFallback = value;
                OnPropertyChanged("EncodingFallback");
            }
        }
        #endregion

        #region Manifests

        private ManifestList manifests;

        [DataMember]
        [XmlElement("Manifest", Namespace = "urn:obratia.net:soa:core")]
        public ManifestList Manifests
        {
            get
            {
                return manifests;
            }
            set
            {
                if (manifests == value)
                    return;
                manifests = value;
            }
        }
        #endregion
        #endregion

        #region Construction
        public Store()
        {
            // Created up front so CloneChildren can append manifests.
            manifests = new ManifestList();
        }
        #endregion

        /// <summary>
        /// Extend Item clone with specializations by Media, Store, ...
        /// </summary>
        /// <param name="reference">Reference source.</param>
        public override void CloneChildren(Item reference)
        {
            // Media references are accepted and copy nothing into a Store; other kinds throw.
            if (reference is Store)
            {
                if (((Store)reference).Data != null)
                {
                    // A fresh array of the same length is filled, so the clone does not share its
                    // buffer with the reference.
                    this.Data = new byte[((Store)reference).Data.Length];
                    ((Store)reference).Data.CopyTo(Data, 0);
                }

                if (((Store)reference).Manifests != null)
                {
                    foreach (Manifest manifest in ((Store)reference).Manifests)
                        this.Manifests.Add((Manifest)manifest.Clone());
                }

                // Position is copied, but OutputEncoding and EncodingFallback are not.
                this.Position = ((Store)reference).Position;
            }
            else if (!(reference is Media))
            {
                throw new ItemTypeNotCompatibleException("The provided Item is not a Store Item.");
            }

        }
    }

    /// <summary>
    /// Find a declared value
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(TypeCode))]
    [KnownType(typeof(Track.TrackValue))]
    [KnownType(typeof(TrackView))]
    [ComponentKind("{151809D0-CE76-4189-B0A8-FB7FD07AB894}")]
    [XmlRoot("Track", Namespace = "urn:obratia.net:soa:core")]
    public class Track : Item
    {
        /// <summary>
        /// A track is a list of start time-duration-value triples.
        /// </summary>
        [Serializable]
        [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
        [KnownType(typeof(Track))]
        public class TrackValue : Value
        {
            #region Constructors
            /// <summary>
            /// Default constructor remains visible although discouraged.
            /// </summary>
            public TrackValue()
            {

            }

            /// <summary>
            /// Bound to its track so ValueType and ValueTypeString can defer to it.
            /// </summary>
            public TrackValue(Track track) { this.track = track; }
            #endregion

            #region Definition

            private Track track;
            [XmlIgnore]
            public Track Track
            {
                get { return track; }
                set
                {
                    if (track == value)
                        return;
                    track = value;
                }
            }

            /// <summary>
            /// Durations identifiable type.
            /// </summary>
            [XmlIgnore]
            public override Type ValueType
            {
                // Reads through the owning track; a value made with the default constructor and
                // never bound throws NullReferenceException here.
                get
                {
                    return track.ValueType;
                }
                set
                {
                    // The type belongs to the track, so it cannot be set on a single value.
                    throw new NotSupportedException();
                }
            }

            /// <summary>
            /// Durations identifiable type.
            /// </summary>
            [XmlIgnore]
            public override string ValueTypeString
            {
                get
                {
                    return track.ValueTypeString;
                }
            }
            #endregion

            #region Definition

            /// <summary>
            /// Start and Duration are counted in units read against the track's TimeScale.
            /// </summary>
            private long start;
            [DataMember]
            [XmlAttribute("start", Namespace = "urn:obratia.net:soa:core")]
            public long Start
            {
                get { return start; }
                set
                {
                    if (start == value)
                        return;
                    start = value;
                }
            }

            private long duration;
            [DataMember]
            [XmlAttribute("duration", Namespace = "urn:obratia.net:soa:core")]
            public long Duration
            {
                get { return duration; }
                set
                {
                    if (duration == value)
                        return;
                    duration = value;
                }
            }

            #endregion
        }

        #region Construction
        /// <summary>
        /// Default constructor remains visible although discouraged.
        /// </summary>
        public Track()
        {
            type = null;
            // With no type given the track starts as TypeCode.Empty, and ValueType is worked out
            // later from the code.
            code = TypeCode.Empty;
            values = new List<TrackValue>();
        }

        /// <summary>
        /// Creates a track for values of the given type.
        /// </summary>
        public Track(Type type)
        {
            this.type = type;
            this.code = Value.TypeToTypeCode(type);
            this.values = new List<TrackValue>();
        }
        #endregion



        #region Type

        /// <summary>
        /// Identifiers object type expressed in .Net Type
        /// </summary>
        private Type type;
        /// <summary>
        /// Identifiers object ValueType as System.Type.
        /// </summary>
        [XmlIgnore]
        public Type ValueType
        {
            // The type is worked out from the code on the first read and cached; later changes to
            // TypeCode alone do not replace a cached type.
            get
            {
                if (type == null)
                    type = Value.TypeCodeToType(code);

                return type;
            }
            set
            {
                type = value;
                code = Value.TypeToTypeCode(type);
            }
        }

        /// <summary>
        /// Identifiers object type expressed in smart enumeration, TypeCode.
        /// </summary>
        private TypeCode code;
        /// <summary>
        /// Identifiers object ValueType as TypeCode.
        /// </summary>
        [DataMember]
        [XmlAttribute("type", Namespace = "urn:obratia.net:soa:core")]
        public virtual TypeCode TypeCode
        {
            get
            {
                return code;
            }
            set
            {
                // Only the code is stored; a type already cached in ValueType keeps its old value.
                code = value;
            }
        }

        /// <summary>
        /// Identifiers object type expressed in smart enumeration, TypeCode.
        /// </summary>
        [XmlIgnore]
        public string ValueTypeString
        {
            get
            {
                // Text form of the stored code, produced by the standard TypeCode converter.
                return System.ComponentModel.TypeDescriptor.GetConverter(typeof(TypeCode)).ConvertToString(this.code);
            }
        }
        #endregion

        private long scale;
        /// <summary>
        /// Start and Duration intepretation as a seconds offset.
        /// </summary>
        [DataMember]
        [XmlAttribute("scale", Namespace = "urn:obratia.net:soa:core")]
        public long TimeScale { get { return scale; } set { scale = value; } }

        private TrackView view;
        /// <summary>
        /// A preferred visible time base in the document editor.
        /// </summary>
        [XmlAttribute("view", Namespace = "urn:obratia.net:soa:core")]
        public TrackView View { get { return view; } set { view = value; } }

        /// <summary>
        /// List of values and durations in which this identifier is valid.
        /// </summary>
        private List<TrackValue> values;
        [DataMember]
        [XmlElement("Value", Namespace = "urn:obratia.net:soa:core")]
        public List<TrackValue> Values
        {
            get { return values; }
            set
            {
                // A null list throws here; every value in a new list is pointed back at this
                // track.
                values = value;
                foreach (TrackValue trackValue in values)
                    trackValue.Track = this;
            }
        }

        /// <summary>
        /// Returns a new TrackValue (declaring a new value for the Track [this instance])
        /// </summary>
        public TrackValue AddValue()
        {
            // Recreates the list when Values was cleared, so AddValue never throws on a missing
            // list.
            if (values == null)
                values = new List<TrackValue>();
            TrackValue trackValue = new TrackValue(this);
            values.Add(trackValue);
            return trackValue;
        }

        /// <summary>
        /// Extend Item clone with specializations by Media, Store, ...
        /// </summary>
        /// <param name="reference">Reference source.</param>
        public override void CloneChildren(Item reference)
        {
            if (reference is Track)
            {
                // TypeCode is copied after ValueType, so the reference's stored code wins over the
                // one computed from its type.
                ValueType = ValueType = ((Track)reference).ValueType;
                TimeScale = ((Track)reference).TimeScale;
                TypeCode = ((Track)reference).TypeCode;
                View = ((Track)reference).View;
                // The reference's list itself is taken, not copied, and its values are pointed
                // back at this track, so both tracks then share the same values.
                Values = ((Track)reference).Values;
            }
            else
                throw new ItemTypeNotCompatibleException("The provided Item is not a Track Item.");
            return;
        }
    }

    /// <summary>
    /// Identifier name based on change from the previous value of the identified variable; with values
    /// based on .Net BSON metadata surrounding crossing of ranges of values by the related Value(s).
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [ComponentKind("{3F3154BE-6DB2-4075-B652-89FA2BD9CE39}")]
    [XmlRoot("Label", Namespace = "urn:obratia.net:soa:core")]
    public class Label : Item
    {
        public Label() { }
    }
    #endregion
}
