/*
 * Holds one fulfillment record that pairs a umid with an lsumid and carries a list of conditions.
 * The two identifiers raise PropertyChanged only on a real change, and CompleteEntry reports
 * whether both are present.
 */
using System;
using System.Xml.Serialization;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Vocabulary
{
	[SerializableAttribute]
	[XmlRootAttribute("FulfillmentEntry", Namespace = Namespaces.Core)]
	public class FulfillmentEntry : Unique
	{
		private string umid;
		private string lsumid;
		private ConditionList conditions;

		public FulfillmentEntry()
		{
			conditions = new ConditionList();
		}

		[XmlAttributeAttribute("umid", Namespace = Namespaces.Core)]
		public string Umid
		{
			get
			{
				return umid;
			}
			set
			{
				if (umid == value)
				{
					return;
				}
				umid = value;
				OnPropertyChanged("Umid");
			}
		}
		
		[XmlAttributeAttribute("lsumid", Namespace = Namespaces.Core)]
		public string LsUmid
		{
			get
			{
				return lsumid;
			}
			set
			{
				if (lsumid == value)
				{
					return;
				}
				lsumid = value;
				OnPropertyChanged("LsUmid");
			}
		}

		public bool CompleteEntry
		{
			get
			{
				// Only null counts as missing, so an empty string for either identifier still
				// makes the entry complete.
				if (lsumid != null && umid != null)
				{
					return true;
				}
				return false;
			}
		}

		[XmlElementAttribute("Condition", Namespace = Namespaces.Core)]
		public ConditionList Conditions
		{
			get
			{
				return conditions;
			}
			set
			{
				conditions = value;
			}
		}
	}
}
