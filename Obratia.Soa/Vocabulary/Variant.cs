/*
 * Models a variant that owns a collection of Containers and records the selected one by storing
 * that container's Guid in Container. SelectedContainer translates between the stored Guid and the
 * container object by searching Containers. Any collection or container change is raised as a
 * change of Containers. Upgrade moves the name and selected container onto a newer variant,
 * upgrading the selected container into its counterpart, or into the first container when no
 * counterpart exists.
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
    /// Variant contains zero or more Containers for multi-container package support.
    /// </summary>
    [Serializable]
    [XmlRoot("Variant", Namespace = "urn:obratia.net:soa:core")]
    public class Variant : Component
    {
        private ObservableCollection<Container> containers;
        /// <summary>
        /// Guid.Empty means no container is selected.
        /// </summary>
        private Guid container = Guid.Empty;

        public Variant()
        {
            Containers = new ObservableCollection<Container>();
        }

        [XmlAttribute("container", Namespace = "urn:obratia.net:soa:core")]
        public Guid Container
        {
            get => container;

            set
            {
                if (container == value)
                {
                    return;
                }

                container = value;
                OnPropertyChanged(nameof(Container));
            }
        }

        [SoaSelectionAccessor]
        [XmlIgnore]
        public Container SelectedContainer
        {
            get
            {
                if (containers == null)
                {
                    return null;
                }

                foreach (Container variantContainer in containers)
                {
                    // Each Container is compared with the stored Guid through its Equals, and the
                    // first match is returned, or null when none matches.
                    if (variantContainer.Equals(container))
                    {
                        return variantContainer;
                    }
                }

                return null;
            }

            set
            {
                if (containers == null)
                {
                    Container = Guid.Empty;
                    return;
                }

                Guid tempState = Guid.Empty;

                // The loop does not stop at a match, so the last matching container's Identifier
                // is kept, and with no match the selection becomes Guid.Empty.
                foreach (var variantContainer in Containers)
                {
                    if (variantContainer.Equals(value))
                    {
                        tempState = variantContainer.Identifier;
                    }
                }

                this.Container = tempState;
            }
        }

        [XmlElement("Container", Namespace = "urn:obratia.net:soa:core")]
        [SoaExclusiveCollection]
        public ObservableCollection<Container> Containers
        {
            get => containers;

            set
            {
                if (ReferenceEquals(this.containers, value))
                {
                    return;
                }

                this.containers = value;
                OnPropertyChanged(nameof(Containers));

                if (this.containers == null)
                {
                    return;
                }

                this.containers.CollectionChanged += this.ContainersCollectionChanged;
            }
        }

        private void ContainersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(Containers));

            // Only null is checked, and an empty NewItems list just skips the loop.
            if (e.NewItems == null)
            {
                return;
            }

            foreach (Container item in e.NewItems)
            {
                item.PropertyChanged += ContainerPropertyChanged;
            }
        }

        private void ContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(this.Containers));
        }

        public Variant Upgrade(Variant newVariant)
        {
            var result = (Variant)base.Upgrade(newVariant);
            result.Name = Name;            
            // Looks for this variant's selected container among the result's containers, and if
            // none matches, the result's selection becomes Guid.Empty.
            result.SelectedContainer = this.SelectedContainer;
            if (this.SelectedContainer == null)
            {
                return result;
            }
                               
            // Example: the old selection is "A". If the newer variant has a match, A is upgraded
            // onto it. If it holds only B and C, A is upgraded onto B, the first one, and B's
            // upgrade becomes the selection.
            if (result.SelectedContainer != null)
            {
                result.SelectedContainer = this.SelectedContainer.Upgrade(result.SelectedContainer);
            }
            else
            {
                Container defaultContainer = result.Containers.FirstOrDefault();
                if (defaultContainer == null)
                {
                    // A selected container cannot be carried over when the newer variant has no
                    // containers at all.
                    throw new ApplicationException($"The Variant: {Name} does not contain a container which corresponds to: {SelectedContainer.Name}");
                }
                result.SelectedContainer = this.SelectedContainer.Upgrade(defaultContainer);
            }

            return result;
        }
    }
}
