/*
 * Extends Collection with data shared by components: a lazily created instance GUID, a category, a
 * sealed flag, a signature, a menu name and a list of expander categories. Category and Sealed are
 * stored as typed fields but serialized through string companion properties. These write nothing
 * for the default value and fall back to the default on unreadable input. Changes to the menu
 * name, the category and the expander categories raise property-change notifications, as do
 * property changes of categories added later.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Xml;
using System.Runtime.Serialization;


namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(Collection))]
    public abstract class Component: Collection
    {
        private bool @sealed;
        private ObservableCollection<Category> expanderCategories;

        /// <summary>
        /// Delegates to ComponentKindAttribute.FromType and reads the kind from the given type
        /// rather than from an instance.
        /// </summary>
        public static System.Guid GetKind( System.Type type )
        {
            return ComponentKindAttribute.FromType( type );
        }

        public Component() : base()
        {
            // Assigning through the property hooks CollectionChanged on the new collection from
            // the start.
            ExpanderCategories = new ObservableCollection<Category>();
        }

        private Guid instance = Guid.Empty;
        private Guid signature = Guid.Empty;
        private Guid category = Guid.Empty;
        private string menuName = String.Empty;

        [DataMember]
        [XmlAttribute("instance", Namespace = "urn:obratia.net:soa:core")]
        public Guid Instance
        {
            get
            {
                // The identifier is created on first read, so reading Instance can change the
                // object; after that the value stays stable.
                if (instance == System.Guid.Empty)
                {
                    instance = System.Guid.NewGuid();
                }
                return instance;
            }
            set { instance = value; }
        }

        [XmlIgnore]
        public Guid Category
        {
            get { return category; }
            set
            {
                if (category == value) return;
                category = value;
                OnPropertyChanged("Category");
            }
        }

        [XmlAttribute("category", Namespace = "urn:obratia.net:soa:core")]
        public string CategoryValue
        {
            get
            {
                // Returning null for an empty GUID makes the serializer leave the attribute out.
                if (category == Guid.Empty)
                    return null;

                return XmlConvert.ToString(category);
            }
            set
            {
                // Null or empty text clears the category, and text that XmlConvert cannot parse
                // also becomes Guid.Empty instead of failing deserialization. This setter writes
                // the field directly, so no "Category" notification is raised.
                try
                {
                    if (String.IsNullOrEmpty(value))
                    {
                        category = Guid.Empty;
                    }
                    else
                    {
                        category = XmlConvert.ToGuid(value);
                    }
                }
                catch (Exception)
                {
                    category = Guid.Empty;
                }
            }
        }

        [XmlElement("ExpanderCategory", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Category> ExpanderCategories
        {
            get { return expanderCategories; }
            set
            {
                if (Object.ReferenceEquals(expanderCategories, value))
                    return;
                expanderCategories = value;
                OnPropertyChanged("ExpanderCategories");
                if (expanderCategories == null)
                    return;
                expanderCategories.CollectionChanged += new NotifyCollectionChangedEventHandler(ExpanderCategoriesCollectionChanged);
            }
        }

        private void ExpanderCategoriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ExpanderCategories");

            // Only items that arrive through an add notification are subscribed; items already in
            // a collection when it is assigned are not.
            if (e.NewItems != null)
            {
                foreach (object category in e.NewItems)
                {
                    ((Category)category).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ExpanderCategoryPropertyChanged);
                }
            }
        }

        private void ExpanderCategoryPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("ExpanderCategories");
        }



        [XmlIgnore]
        public bool Sealed
        {
            get { return @sealed; }
            set { @sealed = value; }
        }

        [XmlAttribute("sealed", Namespace = "urn:obratia.net:soa:core")]
        public string SealedValue
        {
            get
            {
                // false is written as no attribute at all, and true becomes "true".
                if (!@sealed)
                    return null;

                return XmlConvert.ToString(@sealed);
            }
            set
            {
                try
                {
                    // XmlConvert.ToBoolean accepts forms such as "true", "false", "1" and "0"; a
                    // null or unrecognized value is caught and treated as false.
                    @sealed = XmlConvert.ToBoolean(value);
                }
                catch (Exception)
                {
                    @sealed = false;
                }
            }
        }


        #region signature

        [XmlAttribute("signature", Namespace = "urn:obratia.net:soa:core")]
        public Guid ComponentSignature
        {
            get { return signature; }
            set { signature = value; }
        }

        #endregion

        #region menuName

        [XmlAttribute("menuname", Namespace = "urn:obratia.net:soa:core")]
        public string MenuName
        {
            get
            {
                return menuName;
            }
            set
            {
                if (menuName == value) return;
                menuName = value;
                OnPropertyChanged("MenuName");
            }
        }

        #endregion

        #region compare by instance 

        public bool CompareInstance(Guid otherInstance)
        {
            // Compares the field directly, so it does not trigger lazy creation. Before Instance
            // is first read the field is Guid.Empty, so CompareInstance(Guid.Empty) returns true.
            return instance == otherInstance;
        }

        #endregion
    }


}
