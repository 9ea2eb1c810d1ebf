/*
 * Models a named, ordered selection that points at one collection by Guid and holds the candidate
 * collections, an optional stream template and a category, serialized as attributes or elements in
 * the soa core namespace. Most setters skip unchanged values and raise PropertyChanged. Changes
 * inside Collections or the stream template are forwarded as property changes on the selection.
 * SelectedCollection resolves the stored Guid against Collections in both directions. Upgrade
 * carries this selection's chosen collection onto a newer selection, either by upgrading the
 * matching entry or by copying this one's collections across with the private Clone.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable()]
    [KnownType(typeof(Stream))]
    public class Selection : Element, IComparable, IOrderable
    {
        private string name;
        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return this.name; }
            set 
            {
                // Ordinal comparison; equal values, including two nulls, return without a change
                // notice.
                if (string.Compare(this.name, value, StringComparison.Ordinal) == 0)
                    return;

                this.name = value;
                OnPropertyChanged("Name");
            }
        }

        private string description;
        [XmlAttribute("description", Namespace = "urn:obratia.net:soa:core")]
        public string Description
        {
            get { return this.description; }
            set 
            {
                if (string.Compare(description, value, StringComparison.Ordinal) == 0)
                    return;

                this.description = value;
                OnPropertyChanged("Description");
            }
        }

        private Guid identifier;
        [XmlAttribute("identifier", Namespace = "urn:obratia.net:soa:core")]
        public Guid Identifier
        {
            get { return identifier; }
            // This setter raises no change notice, unlike most other properties here.
            set { identifier = value; }
        }

        private bool isReadOnly;
        [XmlAttribute("isreadonly", Namespace = "urn:obratia.net:soa:core")]
        [DataMember]
        public bool IsReadOnly
        {
            get { return this.isReadOnly; }
            set 
            {
                if (this.isReadOnly == value)
                    return;

                this.isReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }
        
        /// <summary>
        /// Identifier of the chosen entry in Collections; Guid.Empty means none is chosen.
        /// </summary>
        private Guid collection = Guid.Empty;
        [XmlAttribute("collection", Namespace = "urn:obratia.net:soa:core")]
        public Guid Collection
        {
            get { return collection; }
            set {
                if (collection == value)
                    return;

                collection = value;
                OnPropertyChanged("Collection");
            }
        }

        private int order;
        [XmlAttribute("order", Namespace = "urn:obratia.net:soa:core")]
        public int Order
        {
            get { return order; }
            set {
                if (value == order)
                    return;

                order = value;
                OnPropertyChanged("Order");
            }
        }

        /// <summary>
        /// Backing list for Collections. The constructor sets an empty one, but the setter can
        /// replace it with null.
        /// </summary>
        private ObservableCollection<Collection> collections;
        [SoaSelectionAccessor()]
        [XmlIgnore()]
        public Collection SelectedCollection
        {
            get {
                if (collections == null)
                    return null;

                // Matches each entry against the stored Guid through Collection.Equals and returns
                // the first that agrees. Returns null when the list is null or nothing matches.
                foreach (Collection collection in this.collections)
                {
                    if (collection.Equals(this.collection))
                        return collection;
                }
                return null;
            }
            set
            {
                if (this.collections == null)
                {
                    Collection = Guid.Empty;
                    return;
                }

                // Stores the identifier of the last list entry equal to value. When nothing
                // matches, Collection becomes Guid.Empty; a null list clears it too.
                Guid identifier = Guid.Empty;
                foreach(Collection item in this.collections)
                {
                    if (item.Equals(value))
                        identifier = item.Identifier;
                }
                Collection = identifier;
            }
        }

        [SoaExclusiveCollection()]
        [XmlElement("Collection", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Collection> Collections
        {
            get { return collections;  }
            set
            {
                if (this.collections == value)
                    return;

                this.collections = value;
                OnPropertyChanged("Collections");

                if (this.collections == null)
                    return;

                // Subscribes to the new list so later adds and removes raise Collections. Items
                // already in an assigned list get no per-item handler; only items added afterwards
                // do.
                this.collections.CollectionChanged += new NotifyCollectionChangedEventHandler(CollectionsCollectionChanged);
            }
        }

        /// <summary>
        /// Looks entries up by Identifier rather than Equals; returns null for a null list or no
        /// match.
        /// </summary>
        public Collection GetCollection(Guid identifier)
        {
            if (this.collections == null)
                return null;

            return this.collections.FirstOrDefault<Collection>(collection => collection.Identifier == identifier);
        }

        /// <summary>
        /// Category is not written to XML directly; CategoryValue carries it to and from the
        /// attribute.
        /// </summary>
        private Guid category;
        [XmlIgnore()]
        public Guid Category
        {
            get { return this.category;  }
            set {
                if (this.category == value)
                    return;

                this.category = value;
                OnPropertyChanged("Category");
            }
        }
        /// <summary>
        /// An empty Guid is written as null, so the category attribute is omitted. Reading a
        /// missing, empty or unparsable value sets Guid.Empty, and because the setter writes the
        /// field directly, no Category change is raised.
        /// </summary>
        [XmlAttribute("category", Namespace = "urn:obratia.net:soa:core")]
        public string CategoryValue
        {
            get
            {
                if (this.category == Guid.Empty)
                    return null;

                return XmlConvert.ToString(this.category);
            }
            set
            {
                try
                {
                    if (String.IsNullOrEmpty(value))
                    {
                        this.category = Guid.Empty;
                    }
                    else
                    {
                        this.category = XmlConvert.ToGuid(value);
                    }
                }
                catch (Exception)
                {
                    this.category = Guid.Empty;
                }
            }
        }

        private EssenceType streamEssense;
        [XmlAttribute("essense", Namespace = "urn:obratia.net:soa:core")]
        public EssenceType StreamEssense
        {
            get { return this.streamEssense; } 
            set
            {
                if (this.streamEssense == value)
                    return;

                this.streamEssense = value;
                OnPropertyChanged("Essense");
            }
        }

        private Stream streamTemplate;
        [XmlElement("StreamTemplate", Namespace = "urn:obratia.net:soa:core")]
        public Stream StreamTemplate
        {
            get { return this.streamTemplate; }
            set
            {
                if (this.streamTemplate == value)
                    return;

                this.streamTemplate = value;
                OnPropertyChanged("StreamTemplate");

                if (this.streamTemplate == null)
                    return;

                // Subscribes to the new template so its own property changes surface as
                // StreamTemplate changes on this selection.
                this.streamTemplate.PropertyChanged += new PropertyChangedEventHandler(StreamTemplate_PropertyChanged);
            }
        }

        private void StreamTemplate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("StreamTemplate");
        }

        /// <summary>
        /// Each new selection gets a fresh identifier and an empty, subscribed Collections list.
        /// Deserialization then overwrites the identifier with the value from XML.
        /// </summary>
        public Selection()
        {
            this.identifier = Guid.NewGuid();
            Collections = new ObservableCollection<Collection>();
        }

        private void CollectionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raises Collections for any list change. It then hooks each non-null added item, so
            // edits inside an item also raise Collections.
            OnPropertyChanged("Collections");

            if (e.NewItems != null)
            {
                foreach (Collection item in e.NewItems)
                {
                    if (item == null)
                        continue;
    
                    item.PropertyChanged += new PropertyChangedEventHandler(CollectionPropertyChanged);
                }
            }
        }

        private void CollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Collections");
        }

        /// <summary>
        /// Shorthand overloads: any resolver not given is passed to the full Upgrade as null.
        /// </summary>
        public Selection Upgrade(Selection newSelection) 
        {
            return Upgrade(newSelection, null, null);
        }

        public Selection Upgrade(Selection newSelection, ParameterResolverHandlerType parameterResolver)
        {
            return Upgrade(newSelection, parameterResolver, null); 
        }

        public Selection Upgrade(Selection newSelection, ParameterResolverHandlerType parameterResolver, CollectionResolverHandlerType collectionResolver)
        {
            // newSelection itself is changed and returned; no copy is made. Setting Collection
            // first makes SelectedCollection look up this selection's chosen identifier in the new
            // template's list.
            Selection result = newSelection;
            // Set the collection..
            result.Collection = this.Collection;

            // If we don't have a collection on the selection..
            if (result.SelectedCollection == null)
            {
                try
                {
                    // When the new template has no collection with that identifier, copies of this
                    // selection's collections replace the new selection's; if copying fails the
                    // partly updated newSelection is returned.
                    result.Collections = this.Clone().Collections;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                return result;
            }

            // A Stream entry goes through Stream.Upgrade, and the new entry must also be a Stream
            // or the cast throws; other entries use Collection.Upgrade. The result is assigned
            // through SelectedCollection, whose setter records the identifier of the list entry
            // equal to it.
            if (this.SelectedCollection is Stream)
            {
                Stream s = this.SelectedCollection as Stream;
                result.SelectedCollection = s.Upgrade((Stream)result.SelectedCollection, parameterResolver, collectionResolver);
            }
            else
            {
                Collection c = this.SelectedCollection;
                // This selection may itself have no entry matching its identifier, in which case
                // the result keeps the new template's entry.
                if (c != null)
                    result.SelectedCollection = c.Upgrade(result.SelectedCollection, parameterResolver, collectionResolver);
            }

            return result;
        }

        /// <summary>
        /// Orders by Order only. Anything that is not IOrderable, including null, compares as equal
        /// (0); for example, orders 2 and 5 give a negative result.
        /// </summary>
        public int CompareTo(object obj)
        {
            IOrderable ordeable = obj as IOrderable;
            if (ordeable != null)
                return this.Order.CompareTo(ordeable.Order);

            return 0;
        }

        /// <summary>
        /// Copies fields directly, bypassing setters and their notices, and overwrites the
        /// constructor's fresh identifier with this one. Streams and collections are copied through
        /// their own Clone and added to the new list, whose handler then hooks each of them.
        /// </summary>
        private Selection Clone()
        {
            Selection result = new Selection();
            result.name = this.name;
            result.description = this.description;
            result.identifier = this.identifier;
            result.collection = this.collection;
            result.isReadOnly = this.isReadOnly;
            result.order = this.order;
            result.category = this.category;
            result.streamEssense = this.streamEssense;
            if (this.streamTemplate != null)
            {
                result.streamTemplate = (Stream)this.streamTemplate.Clone();
            }
            if (this.collections != null && this.collections.Count > 0)
            {
                for (int i = 0; i < this.collections.Count; i++)
                {
                    if (this.collections[i] is Stream)
                    {
                        Stream stream = (Stream)((this.collections[i] as Stream).Clone());
                        result.collections.Add(stream);
                    }
                    else
                    {
                        Collection c = (Collection)this.collections[i].Clone();
                        result.collections.Add(c);
                    }
                }
            }

            return result;
        }
    }
}
