using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
	[SerializableAttribute]
	[XmlRootAttribute("Fulfillment", Namespace = Namespaces.Core)]
	public class Fulfillment : Unique
	{
		private string name;
		private string description;
		private Guid fulfillmentNamespace = Guid.Empty;
		/// <summary>
		/// Starts empty rather than null, though a caller can still assign null.
		/// </summary>
		private string reconciliationSource = string.Empty;

		/// <summary>
		/// Default ctor. Do not use anonymously.
		/// </summary>
		public Fulfillment() { }

		/// <summary>
		/// Create an fulfillment with the given name, description and namespace.
		/// </summary>
		/// <param name="fulfillmentNamespace">The fulfillment's namespace</param>
		/// <param name="name">The fulfillment's name</param>
		/// <param name="description">The fulfillment's description</param>
		public Fulfillment(Guid fulfillmentNamespace, string name, string description)
		{
			this.fulfillmentNamespace = fulfillmentNamespace;
			this.name = name;
			this.description = description;
		}

		[XmlAttributeAttribute("name", Namespace = Namespaces.Core)]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				if (string.Compare(name, value, StringComparison.Ordinal) == 0)
				{
					return;
				}
				name = value;
				OnPropertyChanged("Name");
			}
		}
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
		/// The universal namespace associated with the fulfillment.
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
				// The namespace is set without notification.
				fulfillmentNamespace = value;
			}
		}

		/// <summary>
		/// The source of the incoming lsumids.
		/// </summary>
		[XmlAttributeAttribute("reconciliation", Namespace = Namespaces.Core)]
		public string ReconciliationSource
		{
			get
			{
				return reconciliationSource;
			}
			set
			{
				// No notification is raised and null is accepted.
				reconciliationSource = value;
			}
		}
	}
}
