/*
 * Describes a manifest whose name is stored as a parameter keyed by NameParameterId. Every other
 * parameter whose value reads as true names a variant the manifest applies to. The manifest also
 * carries an enabled flag for XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// A PackageManifest contains optional files packaged associated with a given Variant for streaming applications. 
    /// </summary>
    [Serializable]
    [XmlRoot("PackageManifest", Namespace = "urn:obratia.net:soa:core")]
    public class PackageManifest : Component, IEnableable
    {
        /// <summary>
        /// This identifier links AddManifest in Package, which stores the name, with ManifestName,
        /// which reads it.
        /// </summary>
        public static Guid NameParameterId = new Guid("{09A3E23E-08F0-425E-8D6B-43548E16EF8A}");

        private bool enabled;

        public PackageManifest()
        {
        }
                       
        public string ManifestName 
        {
            get 
            {
                return this[NameParameterId].ValueString;
            }
        }
        
        public string[] VariantNames 
        {
            get
            {
                // The name parameter is excluded by identifier, and every other parameter's value
                // is read as a bool.
                IEnumerable<Parameter> names = this.Parameters.Where(p => p.Identifier != NameParameterId && p.GetValueAs<bool>());

                // Returns null, not an empty array, when no parameter is true.
                if (names.Count() == 0)
                {
                    return null;
                }

                return names.Select(p => p.Name).ToArray();
            }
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
