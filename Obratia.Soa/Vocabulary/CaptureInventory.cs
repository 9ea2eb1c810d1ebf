/*
 * Describes one capture source as a Unique-keyed object with a source type, name, description,
 * address and configuration collection, serialized as an Inventory element in the core namespace.
 * The name, description, address and configuration setters skip a value equal to the current one;
 * any other value raises a change notification through OnPropertyChanged. The full constructor and
 * the Address setter check the address the same way: it must be non-empty and a well-formed
 * absolute URI, or an ApplicationException is thrown. Changes inside the configuration collection
 * are forwarded as a change of Configuration.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// This defines data that can be passed to VCS to add or update a capture source.  Most of
    /// the information here can be changed, except for the Kind property.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("Inventory", Namespace = "urn:obratia.net:soa:core")]
    public class CaptureInventory : Unique
    {
        private string name;
        private string description;
        /// <summary>
        /// Starts empty, so an instance from the parameterless constructor has no address until one
        /// is set. Assigning String.Empty then returns at the equality check before validation,
        /// while assigning null throws.
        /// </summary>
        private string address = String.Empty;
        private Collection configuration;
        private CaptureSourceEntryType sourceType;

        public CaptureInventory()
        {
        }

        /// <summary>
        /// Generates a fresh Guid as the identifier and leaves all checking to the full
        /// constructor.
        /// </summary>
        public CaptureInventory(CaptureSourceEntryType sourceType, string name, string description, string address, Collection configuration)
            : this(Guid.NewGuid(), sourceType, name, description, address, configuration)
        {
        }

        public CaptureInventory(Guid identifier, CaptureSourceEntryType sourceType, string name, string description, string address, Collection configuration)
            : base(identifier)
        {
            this.sourceType = sourceType;
            this.name = name;
            this.description = description;
            // Goes through the Configuration property rather than the field, so the collection's
            // PropertyChanged event is hooked from the start.
            this.Configuration = configuration;
            if (String.IsNullOrEmpty(address))
            {
                throw new ApplicationException("UpdateAddress: the new address may not be empty");
            }
            if (!Uri.IsWellFormedUriString(address, UriKind.Absolute))
            {
                throw new ApplicationException("The provided address: " + address + " is not a properly formed URL, it may not be utilized for the address of a capture source.");
            }
            this.address = address;
        }

        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set
            {
                // String.Compare returns 0 for two nulls or two equal strings, so repeating the
                // current value raises no notification.
                if (0 == String.Compare(this.name, value))
                {
                    return;
                }
                name = value;
                OnPropertyChanged("Name");
            }
        }

        [XmlAttribute("description", Namespace = "urn:obratia.net:soa:core")]
        public string Description
        {
            get { return description; }
            set
            {
                if (0 == String.Compare(this.description, value))
                {
                    return;
                }
                description = value;
                OnPropertyChanged("Description");
            }
        }

        [XmlAttribute("sourcetype", Namespace = "urn:obratia.net:soa:core")]
        public CaptureSourceEntryType SourceType
        {
            get { return sourceType;  }
            // Unlike the other setters, this assigns unconditionally and raises no change
            // notification.
            set
            {
                sourceType = value;
            }
        }

        [XmlAttribute("address", Namespace = "urn:obratia.net:soa:core")]
        public string Address
        {
            get { return address; }
            set
            {
                // The equality check comes before validation, so re-assigning the current address
                // never throws, even when it is the initial empty string.
                if (0 == String.Compare(this.address, value))
                {
                    return;
                }
                if (String.IsNullOrEmpty(value))
                {
                    throw new ApplicationException("UpdateAddress: the new address may not be empty");
                }
                if (!Uri.IsWellFormedUriString(value, UriKind.Absolute))
                {
                    throw new ApplicationException("The provided address: " + value + " is not a properly formed URL, it may not be utilized for the address of a capture source.");
                }
                address = value;
                OnPropertyChanged("Address");
            }
        }

        [XmlElement("Configuration", Namespace = "urn:obratia.net:soa:core")]
        public Collection Configuration
        {
            get { return configuration; }
            set
            {
                // Reference comparison: assigning the same collection instance again does nothing,
                // which keeps the handler from being attached twice.
                if (this.configuration == value)
                {
                    return;
                }
                // Unhooks the old collection first, so its later changes no longer report as
                // changes of this object.
                if (this.configuration != null)
                {
                    configuration.PropertyChanged -= new PropertyChangedEventHandler(configuration_PropertyChanged);
                }
                configuration = value;
                OnPropertyChanged("Configuration");
                if (this.configuration == null)
                {
                    return;
                }
                configuration.PropertyChanged += new PropertyChangedEventHandler(configuration_PropertyChanged);
            }
        }

        /// <summary>
        /// Reports every property change of the collection as a Configuration change, whatever
        /// property name the collection gave.
        /// </summary>
        void configuration_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Configuration");
        }
    }
}
