/*
 * Models a package of Variants with an optional Encryption, an optional variant template, a named
 * default variant and a list of manifests, all serialized to XML. Each child collection is hooked
 * so that added items and item property changes raise PropertyChanged on the package under the
 * collection's name, and Encryption changes surface as an Encryption change. Add creates new
 * variants by cloning VariantTemplate and caps them by Maximum. Delete keeps Default from naming a
 * removed variant. Upgrade builds the newer package through the base class, then copies the
 * default, merges the encryption and re-creates every variant from the new template.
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
    /// A Package contains zero or more Variants plus an optional Encryption and an optional Default.
    /// </summary>
    [Serializable]
    [XmlRoot("Package", Namespace = "urn:obratia.net:soa:core")]
    public class Package : Component
    {
        private Encryption encryption;
        /// <summary>
        /// Holds the Name of the default variant, and empty means none is chosen.
        /// </summary>
        private string defaultVariant = string.Empty;
        private Variant template;
        private ObservableCollection<Variant> variants;
        private string variantDisplayName = "Variant";
        private int maximum;

        /// <summary>
        /// Both collections are set through their properties, so their change handlers are attached
        /// from the start.
        /// </summary>
        public Package()
        {
            Variants = new ObservableCollection<Variant>();
            Manifests = new ObservableCollection<PackageManifest>();
        }

        [XmlElement("Encryption", Namespace = "urn:obratia.net:soa:core")]
        public Encryption Encryption
        {
            get => encryption;

            set
            {
                // Assigning null is ignored, so once an Encryption is set it cannot be cleared
                // through this property.
                if (value == null || encryption == value)
                {
                    return;
                }

                // The old Encryption is detached first so it stops forwarding its changes here.
                if (encryption != null)
                {
                    encryption.PropertyChanged -= Encryption_PropertyChanged;
                }

                encryption = value;
                encryption.PropertyChanged += Encryption_PropertyChanged;
                OnPropertyChanged(nameof(Encryption));
            }
        }
                       
        /// <summary>
        /// Zero or below means there is no cap on the number of variants, and Add enforces the cap.
        /// </summary>
        [XmlAttribute("maximum", Namespace = "urn:obratia.net:soa:core")]
        public int Maximum
        {            
            get => maximum;

            set
            {
                if (maximum == value)
                {
                    return;
                }

                maximum = value;
                OnPropertyChanged(nameof(Maximum));
            }
        }

        [XmlElement("Template", Namespace = "urn:obratia.net:soa:core")]
        public Variant VariantTemplate
        {
            get => template;

            set
            {
                if (template == value)
                {
                    return;
                }

                template = value;
                // The change is announced under the name "Template", the XML element name, not the
                // property name.
                OnPropertyChanged("Template");
            }
        }

        [XmlAttribute("default", Namespace = "urn:obratia.net:soa:core")]
        public string Default
        {
            get => defaultVariant;

            set
            {
                // The ordinal comparison is case-sensitive, and null differs from the empty string
                // here.
                if (String.Compare(defaultVariant, value, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                defaultVariant = value;
                OnPropertyChanged(nameof(Default));
            }
        }

        private void Encryption_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            OnPropertyChanged(nameof(Encryption));
        }
                
        [XmlAttribute("variantdisplayname", Namespace = "urn:obratia.net:soa:core")]
        public string VariantDisplayName {
            get => variantDisplayName;

            set
            {
                if (variantDisplayName == value)
                {
                    return;
                }

                variantDisplayName = value;
                OnPropertyChanged(nameof(VariantDisplayName));
            }
        }

        [XmlElement("Variant", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Variant> Variants {
            get => variants;

            set
            {
                if (ReferenceEquals(variants, value))
                {
                    return;
                }

                variants = value;
                OnPropertyChanged(nameof(Variants));

                if (variants == null)
                {
                    return;
                }

                // Only items added after assignment get an item handler, and items already in an
                // assigned collection are not subscribed.
                variants.CollectionChanged += this.VariantsCollectionChanged;
            }
        }

        private void VariantsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Variants");

            if (e.NewItems == null || e.NewItems.Count <= 0)
            {
                return;
            }

            foreach (Variant item in e.NewItems)
            {
                item.PropertyChanged += this.VariantPropertyChanged;
            }
        }

        private void VariantPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Variants");
        }
        
        public void AddManifest(string name)
        {
            // Every manifest is named "Manifest", and the caller's name is kept as a string
            // parameter under NameParameterId, which ManifestName reads back.
            PackageManifest manifest = new PackageManifest {Name = "Manifest"};
            manifest.Parameters.Add(new Parameter(PackageManifest.NameParameterId, typeof(string), true)
            {
                Name = "Name",
                Description = "Specify the manifest name",
                Value = name
            });
            Manifests.Add(manifest);
        }

        [XmlElement("Manifest", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<PackageManifest> Manifests {
            get => manifests;

            set
            {
                if (ReferenceEquals(manifests, value))
                {
                    return;
                }

                manifests = value;
                OnPropertyChanged(nameof(Manifests));

                if (manifests == null)
                {
                    return;
                }

                manifests.CollectionChanged += this.ManifestsCollectionChanged;
            }
        }
        
        private ObservableCollection<PackageManifest> manifests;

        private void ManifestsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Manifests");

            if (e.NewItems == null || e.NewItems.Count <= 0)
            {
                return;
            }

            foreach (PackageManifest item in e.NewItems)
            {
                item.PropertyChanged += this.ManifestPropertyChanged;
            }
        }

        private void ManifestPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Manifests");
        }
        
        public Variant Add()
        {
            // Example: with Maximum 3 and three variants the call throws, while with Maximum 0 the
            // count never blocks it.
            if (Maximum > 0 && Variants.Count >= Maximum)
            {
                throw new InvalidOperationException("Unable to add new Variant; the variant collection already contains the maximum number of entries permitted");
            }

            if (VariantTemplate == null)
            {
                throw new InvalidOperationException("Unable to add new Variant, the underlying variant template is null");
            }

            // The clone gets a fresh Identifier so Delete(Guid) can tell it apart from the
            // template and from other clones.
            Variant result = VariantTemplate.Clone() as Variant;
            result.Identifier = Guid.NewGuid();
            Variants.Add(result);
            return result;
        }
    
        public void Delete(Variant variant)
        {
            // Default holds a variant name, so it is emptied before the variant goes, and this
            // happens even when the variant is not in the collection.
            if (variant.Name == Default)
            {
                Default = String.Empty;
            }
            Variants.Remove(variant);
        }
        
        public void Delete(Guid identifier)
        {
            // Single throws InvalidOperationException when no variant, or more than one, has this
            // identifier.
            var target = this.Variants.Single(variant => variant.Identifier == identifier);
            Delete(target);
        }
                
        /// <summary>
        /// Upgrade a packages values for versioning support
        /// </summary>
        public Package Upgrade(Package newPackage)
        {
            var result = (Package)base.Upgrade(newPackage);
            // This goes through the setter, so a change raises PropertyChanged for Default on the
            // result.
            result.Default = Default;
            
            // When both packages have an Encryption, this one's is upgraded onto the new one. When
            // only the new one has it, it stays. When the new one lacks it, this one's is
            // assigned, and the setter ignores that if it is null.
            if (result.Encryption != null)
            {
                if (this.Encryption != null)
                {
                    result.Encryption = this.Encryption.Upgrade(result.Encryption);
                }
            }
            else
            {
                result.Encryption = this.Encryption;
            }

            foreach (Variant variant in Variants)
            {
                // Each old variant is upgraded against newPackage's template, not its own, and a
                // clone is appended to result.Variants alongside whatever the result already
                // holds.
                Variant newVariant = variant.Upgrade(newPackage.VariantTemplate); 
                result.Variants.Add((Variant) newVariant.Clone());
            }

            return result;
        }
    }
}
