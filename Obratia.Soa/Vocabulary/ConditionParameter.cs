/*
 * Declares a parameter whose value type is string and which also carries a Condition and a list of
 * allowed TypeCode values. The condition is serialized to XML as a child element and the type
 * codes as an attribute, and each setter raises a change notification only when the value differs.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
	[Serializable]
	[XmlRoot("ConditionParameter", Namespace = "urn:obratia.net:soa:core")]
	public class ConditionParameter : Parameter
	{
		private Condition conditionVariable = null;
		private TypeCode[] conditionTypes = null;

		public ConditionParameter()
			: base()
		{
		}

		/// <summary>
		/// Wraps the single type code in a one-element array, so every constructed instance stores
		/// an array.
		/// </summary>
		public ConditionParameter(Guid identifier, string name, TypeCode conditionType)
			: this(identifier, name, new[] { conditionType })
		{
		}

		public ConditionParameter(Guid identifier, string name, TypeCode[] conditionTypes)
			: base(identifier, typeof(string))
		{
			this.Name = name;
			this.ConditionTypes = conditionTypes;
		}

		[XmlElement("ConditionVariable", Namespace = "urn:obratia.net:soa:core")]
		public Condition ConditionVariable
		{
			get { return conditionVariable; }
			set
			{
				if (conditionVariable == value)
					return;
				conditionVariable = value;
				OnPropertyChanged("ConditionVariable");
			}
		}

		[XmlAttribute("conditiontypes", Namespace = "urn:obratia.net:soa:core")]
		public TypeCode[] ConditionTypes
		{
			get { return conditionTypes; }
			set
			{
				// Arrays compare by reference, so assigning a new array with the same contents
				// still counts as a change and notifies.
				if (conditionTypes == value)
					return;
				conditionTypes = value;
				OnPropertyChanged("ConditionTypes");
			}
		}
	}

}
