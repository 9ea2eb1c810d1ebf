using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// Video accounting material definition.
	/// </summary>
	[SerializableAttribute]
	[XmlRootAttribute("Material", Namespace = Namespaces.Core)]
	public class Material : Unique
	{
		private string name;
		private string description;
		/// <summary>
		/// Guid.Empty until set, so a material built with the default constructor belongs to no
		/// particular namespace.
		/// </summary>
		private Guid fulfillmentNamespace = Guid.Empty;

		/// <summary>
		/// Default ctor. Do not use anonymously.
		/// </summary>
		public Material() { }

		/// <summary>
		/// Create a material with the given name, description and namespace.
		/// </summary>
		/// <param name="fulfillmentNamespace">The material's namespace</param>
		/// <param name="name">The material's name</param>
		/// <param name="description">The materials description</param>
		public Material(Guid fulfillmentNamespace, string name, string description)
		{
			this.fulfillmentNamespace = fulfillmentNamespace;
			this.name = name;
			this.description = description;
		}

		/// <summary>
		/// The user-defined name for the material.
		/// </summary>
		[XmlAttributeAttribute("name", Namespace = Namespaces.Core)]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// The comparison respects case, so a change only in letter case is stored and
				// raises an event.
				if (string.Compare(name, value, StringComparison.Ordinal) == 0)
				{
					return;
				}
				name = value;
				OnPropertyChanged("Name");
			}
		}
		/// <summary>
		/// The user-defined description for the material.
		/// </summary>
		[XmlAttributeAttribute("description", Namespace = Namespaces.Core)]
		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				if (string.Compare(description, value, StringComparison.Ordinal) == 0)
				{
					return;
				}
				description = value;
				OnPropertyChanged("Description");
			}
		}

		/// <summary>
		/// The universal namespace associated with the material.
		/// </summary>
		[XmlAttributeAttribute("namespace", Namespace = Namespaces.Core)]
		public Guid FulfillmentNamespace
		{
			get
			{
				return fulfillmentNamespace;
			}
			set
			{
				// Unlike name and description, changing the namespace raises no PropertyChanged.
				fulfillmentNamespace = value;
			}
		}
	}
}
