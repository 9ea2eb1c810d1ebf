/*
 * Holds an enableable set of Selection objects for an encryption component, serialized as XML.
 * Every change to the collection, and every property change on a selection, is raised again as a
 * PropertyChanged for "Selections" on the Encryption itself. Upgrade carries this instance's
 * selections and enabled flag onto a newer Encryption, matching selections by name.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Selections of parameters related to encryption
    /// </summary>
    [Serializable]
    [ComponentKind("0DF5E528-06F2-45EC-8097-EE5066E677C1")]
    [XmlRoot("Encryption", Namespace = "urn:obratia.net:soa:core")]
    public class Encryption : Component, IEnableable
    {
        private ObservableCollection<Selection> selections;
        private bool enabled;

        /// <summary>
        /// The constructor assigns through the property, so the new collection is hooked before any
        /// item is added.
        /// </summary>
        public Encryption()
        {
            Selections = new ObservableCollection<Selection>();
        }

        [XmlElement("Selection", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Selection> Selections
        {
            get => selections;

            set
            {
                if (ReferenceEquals(selections, value))
                {
                    return;
                }

                selections = value;
                OnPropertyChanged(nameof(Selections));

                if (selections == null)
                {
                    return;
                }

                // Only events raised after assignment are seen, so items already inside an
                // assigned collection get no item handler.
                selections.CollectionChanged += SelectionsCollectionChanged;
            }
        }

        private void SelectionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Selections");
            
            if (e.NewItems == null || e.NewItems.Count <= 0)
            {
                return;
            }
            
            // Items are subscribed as they arrive, and removed items are not detached here.
            foreach (Selection item in e.NewItems)
            {
                item.PropertyChanged += this.SelectionPropertyChanged;
            }            
        }

        private void SelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Selections");
        }

        public Encryption Upgrade(Encryption newEncryption)
        {
            var result = (Encryption)base.Upgrade(newEncryption);

            foreach (Selection selection in Selections)
            {
                // Names match case-insensitively under the current culture, so "AES" and "aes"
                // pair up, and the first match wins.
                var newSelection = result.Selections.FirstOrDefault(S => S.Name.Equals(selection.Name, StringComparison.CurrentCultureIgnoreCase));
                if (newSelection == null)
                {
                    // Every selection of this instance must exist in the newer Encryption, or the
                    // upgrade stops with this exception.
                    throw new ApplicationException($"The Encryption: {result.Name} is missing a child: {selection.Name}.");
                }

                newSelection = selection.Upgrade(newSelection);
            }
            // This writes the field rather than Enabled, so no PropertyChanged is raised for the
            // copied flag.
            result.enabled = this.enabled;
            return result;
        }
        
        [XmlAttribute("enabled", Namespace = "urn:obratia.net:soa:core")]
        public bool Enabled
        {
            get => enabled;

            set
            {
                if (enabled == value)
                {
                    return;
                }

                enabled = value;
                OnPropertyChanged(nameof(Enabled));
            }
        }
    }
}
