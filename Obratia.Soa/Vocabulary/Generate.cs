/*
 * Describes a generate: a named, typed, optionally categorized slot whose Condition can be filled
 * from a source object by following the Map path, along with the exception raised when that lookup
 * fails. Most setters skip equal values and raise PropertyChanged with the property name. Strings
 * compare ordinally, so a change only in letter case counts as a change. GenerateCondition ties
 * the pieces together: it reads Map through PropertyResolver, copies a matching value into
 * Condition.Value and returns that condition.
 */
using System;
using System.Xml.Serialization;
using Obratia.Soa.Vocabulary;


namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Raised by GenerateCondition when a mapped value resolves to null or its lookup throws.
    /// </summary>
    [Serializable]
    public class ConditionNotLocatedException : System.ApplicationException
    {
        public ConditionNotLocatedException() { }
        public ConditionNotLocatedException(string message) : base(message) { }
        public ConditionNotLocatedException(string message, System.Exception inner) : base(message, inner) { }
    }

    [Serializable]
    [XmlRootAttribute("Generate", Namespace = Namespaces.Core)]
    public class Generate : Unique, ISoaBindablePropertyMap
    {
        private Condition condition;
        private bool enabled;
        /// <summary>
        /// Stored independently of the condition; GenerateCondition checks the condition's own
        /// TypeCode, not this one.
        /// </summary>
        private TypeCode conditionType;
        private string description;
        private string name;
        private string map;
        private string qualifier;
        private Category category;

        /// <summary>
        /// Default ctor. Do not use anonymously.
        /// </summary>
        public Generate() { }

        [XmlElementAttribute("Condition", Namespace = Namespaces.Core)]
        public Condition Condition
        {
            get
            {
                return condition;
            }
            set
            {
                if (condition == value)
                {
                    return;
                }
                condition = value;
                OnPropertyChanged("Condition");
            }
        }

        [XmlAttributeAttribute("enabled", Namespace=Namespaces.Core)]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                if (enabled == value)
                {
                    return;
                }
                enabled = value;
                OnPropertyChanged("Enabled");
            }
        }

		/// <summary>
		/// Virtual, so a derived class can override how the type code is kept, while the XML
		/// attribute still reads and writes through this property.
		/// </summary>
		[XmlAttributeAttribute("type", Namespace=Namespaces.Core)]
		public virtual TypeCode TypeCode
		{
			get
			{
				return conditionType;
			}
			set
			{
				if (conditionType == value)
				{
					return;
				}
				conditionType = value;
				OnPropertyChanged("TypeCode");
			}
		}

		[XmlAttributeAttribute("description", Namespace=Namespaces.Core)]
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

		[XmlAttributeAttribute("name", Namespace=Namespaces.Core)]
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

        [XmlAttribute("qualifier", Namespace = Namespaces.Core)]
        public string Qualifier
        {
            get
            {
                return qualifier;
            }
            set
            {
                if (string.Compare(qualifier, value, StringComparison.Ordinal) == 0)
                {
                    return;
                }
                qualifier = value;
                OnPropertyChanged("Qualifier");
            }
        }

        [XmlElement("Category", Namespace=Namespaces.Core)]
		public Category Category
		{
			get
			{
				return category;
			}
			set
			{
				if (category == value)
				{
					return;
				}
				category = value;
				OnPropertyChanged("Category");
			}
		}

        /// <summary> Helper function used to default the condition (if any) required to be returned.
        /// Makes sure the condition values are initialized based on the type expected too.
        /// </summary>
        /// <returns>throws a ConditionNotLocatedException if the map fails, returns null if the condition is null, otherwise returns the lot.</returns>
		public Condition GenerateCondition(object source)
		{
            // With no Condition or no Map, nothing is resolved and the condition is returned as it
            // stands, which may be null.
            Condition condition = Condition;
            bool throwOnConditionGet = false;
            if ((condition != null) && Map!=null)
            {
                try
                {
                    // Map is a property path evaluated against source. A null result and any
                    // exception raised inside this try block both lead to
                    // ConditionNotLocatedException, and the original exception is not passed on as
                    // inner.
                    object value = Obratia.Soa.Reflection.PropertyResolver.GetValue(source, Map);
                    if (value != null)
                    {
                        if (value is Vocabulary.Value)
                        {
                            // A Value wrapper is unwrapped and stored without checking it against
                            // condition.TypeCode.
                            condition.Value = (value as Vocabulary.Value).GetValue();
                        }
                        else
                        {
                            // A plain value is stored only when its runtime type maps to the
                            // condition's TypeCode. Otherwise Condition.Value keeps its previous
                            // content and no exception is raised.
                            if (condition.TypeCode == Vocabulary.Value.TypeToTypeCode(value.GetType()))
                                condition.Value = value;
                        }
                    }
                    else
                        throwOnConditionGet = true;
                }
                catch (Exception)
                {
                    throwOnConditionGet = true;
                }
            }
            // The throw sits outside the try, so the catch above cannot swallow it.
            if (throwOnConditionGet)
                throw new ConditionNotLocatedException("The condition associated with a generate could not be located.");
            
            return (condition);
		}

		[XmlAttributeAttribute("map", Namespace=Namespaces.Core)]
		public string Map
		{
			get
			{
				return map;
			}
			set
			{
				// Unlike the other setters here, an actual change raises no PropertyChanged.
				if (string.Compare(map, value, StringComparison.Ordinal) == 0)
				{
					return;
				}
				map = value;
			}
		}
	}
}
