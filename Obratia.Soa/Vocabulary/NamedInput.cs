/*
 * Describes a named input: a name, a description, a list of kind identifiers and an Item, each
 * exposed to both XML and data contract serialization. Every setter returns early when the new
 * value matches the stored one, so listeners get a change only for real changes. Property changes
 * on the assigned Item are relayed as an Item change of this object.
 */
namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Obratia.Soa.Constants;

    /// <summary>
    /// Maps Item to Kind(s) that's useful in Data view for input items.
    /// </summary>
    [Serializable]
    public class NamedInput : Element
    {
        // Fields
        private string name;
        private string description;
        /// <summary>
        /// Starts as an empty array rather than null, so the Kinds setter can build its comparison
        /// set on the first assignment.
        /// </summary>
        private Guid[] kinds = new Guid[] { };
        private Item item;

        /// <summary>
        /// Initializes a new instance of the NamedInput class.
        /// </summary>
        public NamedInput()
        {
        }

        // Properties
        [DataMember]
        [XmlAttribute("name", Namespace = Schema.Core)]
        public string Name
        {
            get { return this.name; }
            set
            {
                // Ordinal comparison treats two nulls as equal but null and an empty string as
                // different, so changing null to an empty string still notifies.
                if (string.Compare(this.name, value, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        [DataMember]
        [XmlAttribute("description", Namespace = Schema.Core)]
        public string Description
        {
            get { return this.description; }
            set
            {
                // Same ordinal same-value check as Name.
                if (string.Compare(this.description, value, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }

        [DataMember]
        [XmlElement("ItemKind", Namespace= Schema.Core)]
        public Guid[] Kinds
        {
            get { return this.kinds; }
            set 
            {
                // The same kinds again, in any order, are neither stored nor notified.
                if (value != null && new HashSet<Guid>(this.kinds).SetEquals(value))
                {
                    // Example: a stored {A, B} and a new {B, A, A} hold the same members, so the
                    // stored array is kept and no change is raised.
                    return;
                }

                // A null value skips the comparison, so it always replaces the array and notifies.
                this.kinds = value;
                this.OnPropertyChanged("Kinds");
            }
        }

        /// <summary>
        /// Gets or sets Item
        /// </summary>
        [DataMember]
        [XmlElement("Item", Namespace = Schema.Core)]
        public Item Item
        {
            get { return this.item; }
            set
            {
                // Same instance: nothing stored and nothing raised.
                if (this.item == value)
                {
                    return;
                }

                this.item = value;
                this.OnPropertyChanged("Item");
                if (item == null)
                {
                    return;
                }

                // The item's own property changes are relayed through item_PropertyChanged.
                item.PropertyChanged += item_PropertyChanged;
            }
        }

        /// <summary>
        /// Handles changes of the item
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the item is reported under the single name Item.
            this.OnPropertyChanged("Item");
        }
    }
}
