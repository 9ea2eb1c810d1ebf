/*
 * Models a codec component that holds an essence type, a display order and a set of selections,
 * and raises property-change notifications when any of these changes, including changes inside
 * selections added later. PruneForExtract trims each selection to its chosen collection and then
 * recurses into what remains. The Upgrade overloads all call the three-argument form, which copies
 * this codec's order and values onto a codec instance the caller supplies and returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [XmlRoot("Codec", Namespace = "urn:obratia.net:soa:core")]
    public class Codec : Component, IOrderable
    {
        private EssenceType essence;
        private ObservableCollection<Selection> selections;

        public Codec()
            : base()
        {
            // Assigning through the property rather than the field hooks CollectionChanged on the
            // empty collection, so selections added later raise "Selections" and get their own
            // PropertyChanged subscription.
            Selections = new ObservableCollection<Selection>();
        }

        public override void PruneForExtract()
        {
            base.PruneForExtract();

            foreach(Selection selection in Selections)
            {
                if ( selection.Collections != null )
                {
                    // The predicate passed to Remove matches every collection whose Identifier
                    // differs from the one the selection points at, and the result is reassigned.
                    // The nested loop then prunes whatever the selection still holds. Selections
                    // whose Collections is null are skipped.
                    selection.Collections = selection.Collections.Remove(s => s.Identifier != selection.Collection);

                    foreach (Collection collection in selection.Collections)
                    {
                        collection.PruneForExtract();
                    }
                }
            }
        }

        [XmlAttribute("essence", Namespace = "urn:obratia.net:soa:core")]
        public EssenceType Essence
        {
            get { return essence; }
            set
            {
                if (essence == value) return;
                essence = value;
                OnPropertyChanged("Essence");
            }
        }

        [XmlElement("Selection", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Selection> Selections
        {
            get
            {
                return selections;
            }
            set
            {
                // Reassigning the same instance does nothing, so repeated assignment of one
                // collection never subscribes twice; a null collection raises the notification but
                // hooks nothing.
                if (Object.ReferenceEquals(selections, value)) return;
                selections = value;
                OnPropertyChanged("Selections");

                if (selections == null) return;
                selections.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(SelectionsCollectionChanged);
            }
        }

        void SelectionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Selections");

            // Only newly added items are subscribed. Removals and resets raise "Selections" but
            // detach nothing, and items already in a collection when it was assigned are not
            // hooked here.
            if (e.NewItems != null)
            {
                foreach (object selection in e.NewItems)
                {
                    ((Selection)selection).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SelectionPropertyChanged);
                }
            }
        }

        void SelectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Selections");
        }

       

        /// <summary>
        /// Create a deep clone of this object using a new instance of the passed in codec
        /// </summary>
        public Codec Upgrade( Codec newCodec )
        {
            return this.Upgrade(newCodec, null, null);
        }

        /// <summary>
        /// Create a deep clone of this object using a new instance of the passed in codec
        /// </summary>
        public Codec Upgrade( Codec newCodec, ParameterResolverHandlerType parameterResolver )
        {
            return this.Upgrade(newCodec, parameterResolver, null);
        }

        /// <summary>
        /// Create a deep clone of this object using a new instance of the passed in codec
        /// </summary>
        public Codec Upgrade( Codec newCodec, ParameterResolverHandlerType parameterResolver, CollectionResolverHandlerType collectionResolver )
        {
            // newCodec is changed in place: Order is copied onto it before base.Upgrade runs, and
            // the object base.Upgrade returns is what the remaining steps use and what is
            // returned.
            Codec clone = newCodec;
            clone.Order = Order;

            clone = (Codec)base.Upgrade(clone, parameterResolver, collectionResolver);
            foreach (var selection in Selections)
            {
                // Selections are paired by Name with a current-culture, case-insensitive
                // comparison, so a source selection named "Profile" matches a target named
                // "profile"; the first match wins.
                var result = clone.Selections.FirstOrDefault(S => S.Name.Equals(selection.Name, StringComparison.CurrentCultureIgnoreCase));
                if ( result == null )
                {
                    // We ran into a selection that was not present in the new collection.
                    // Manualy copy it in as an additional parameter
                    foreach (Parameter property in selection.SelectedCollection.Parameters)
                    {
                        // With no same-named target selection, the values of the source's selected
                        // collection are written onto the codec's own parameters, matched by
                        // Identifier. Parameters the target lacks are skipped, and a TypeCode
                        // mismatch throws ApplicationException after any earlier values have
                        // already been written.
                        if (clone[property.Identifier] != null)
                        {
                            if (clone[property.Identifier].TypeCode != property.TypeCode)
                                throw new ApplicationException(String.Format("Unable to upgrade: {0} ; parameter: {1} has an incompatible type with the new definition", this.Name, property.Name));

                            clone[property.Identifier].Value = property.Value;
                        }
                    }
                    continue;
                }
                
                result = selection.Upgrade(result, parameterResolver, collectionResolver);                
            }

            return clone;
        }

        /// <summary>
        /// Defaults to -1 until set; the setter raises "Order" only when the value actually
        /// changes.
        /// </summary>
        private int order = -1;

        [XmlAttribute("order", Namespace = "urn:obratia.net:soa:core")]
        public int Order
        {
            get { return order; }
            set
            {
                if (value == order) return;
                order = value;
                OnPropertyChanged("Order");
            }
        }
    }
}
