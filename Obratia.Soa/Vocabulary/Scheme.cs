/*
 * Defines a fulfillment scheme: a list of entry rules, each with a result condition, a qualifier
 * and a criteria collection, plus file-reading settings such as lines to skip and encoding.
 * Changes bubble upward. A rule re-raises its criteria's PropertyChanged as "Criteria". The scheme
 * re-raises both collection changes and any watched rule's PropertyChanged as "Rules", so a
 * listener on the scheme hears about edits deep inside it. Valid checks that the rules carry the
 * qualifiers required by the scheme's fulfillment namespace.
 */
using System;
using System.Xml.Serialization;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Constants;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Obratia.Soa.Vocabulary
{
	public class FulfillmentEntryRule : Unique
	{
		private Condition resultValue;
		private Collection criteria;
		private string name;
		private string description;
		private FulfillmentEntryQualifierType qualifier;
        private bool isNameField;

		/// <summary>
		/// Default ctor. Do not use anonymously.
		/// </summary>
		public FulfillmentEntryRule() { }

		/// <summary>
		/// The criteria argument must be non-null. Its parameters are cloned into a new Collection,
		/// so the rule adds clones rather than the caller's Parameter objects. Criteria is assigned
		/// first through the property, which subscribes to it, and the loop then fills
		/// this.criteria.
		/// </summary>
		public FulfillmentEntryRule(string name, string description, Type type, Collection criteria)
		{
			this.name = name;
			this.description = description;
			this.resultValue = new Condition(type);
            this.resultValue.Name=name;
            this.resultValue.Description=description;
			this.Criteria=new Collection();
			foreach(Parameter parameter in criteria.Parameters)
			{
				Parameter p = (Parameter)parameter.Clone();
				this.criteria.Parameters.Add(p);
			}
		}

		[XmlAttributeAttribute("qualifier", Namespace = Namespaces.Core)]
		public FulfillmentEntryQualifierType Qualifier
		{
			get { return qualifier; }
			set
			{
				if (qualifier == value)
				{
					return;
				}
				qualifier = value;
				OnPropertyChanged("Qualifier");
			}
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

		[XmlElementAttribute("Result", Namespace = Namespaces.Core)]
		public Condition Result
		{
			get
			{
				return resultValue;
			}
			// Replacing Result raises no PropertyChanged, and TypeCode below reads through
			// whatever condition is set here.
			set
			{
				resultValue = value;
			}
		}

        [XmlAttributeAttribute("isnamefield", Namespace = Namespaces.Core)]
        public bool IsNameField
        {
            get
            {
                return isNameField;
            }
            set
            {
                if (isNameField == value)
                {
                    return;
                }
                isNameField = value;
                OnPropertyChanged("IsNameField");
            }
        }

        /// <summary>
        /// Not serialized, because it is derived from Result, which is written as its own element.
        /// </summary>
        [XmlIgnore]
		public TypeCode TypeCode
		{
			get
			{
                if (Result == null)
                {
                    return TypeCode.Empty;
                }
                return Result.TypeCode;
			}
			set
			{
                // With no Result, setting a type code creates a condition of the matching type.
                // Otherwise the existing condition object is retyped in place.
                if (Result != null && Result.TypeCode == value)
				{
					return;
				}
                if (Result == null)
                    Result = new Condition(Value.TypeCodeToType(value));
                else
                    Result.TypeCode = value;

				OnPropertyChanged("TypeCode");
			}
		}

		[XmlElementAttribute("Criteria", Namespace = Namespaces.Core)]
		public Collection Criteria
		{
			get
			{
				return criteria;
			}
			set
			{
				if (criteria == value)
				{
					return;
				}

				// The old collection is detached before replacement so it stops forwarding its
				// changes to this rule. The delegate removal matches because it names the same
				// method on the same instance.
				if (criteria != null)
				{
					criteria.PropertyChanged -= new PropertyChangedEventHandler(criteria_PropertyChanged);
				}

				criteria = value;
				OnPropertyChanged("Criteria");

				if (criteria == null)
					return;

				criteria.PropertyChanged += new PropertyChangedEventHandler(criteria_PropertyChanged);
			}
		}

		private void criteria_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Criteria");
		}
	}

	/// <summary>
	/// Structure that defines a video accounting scheme to add to Vantage
	/// </summary>
	[SerializableAttribute]
	[XmlRootAttribute("Scheme", Namespace = Namespaces.Core)]
	public class FulfillmentScheme : Component
	{
		private ObservableCollection<FulfillmentEntryRule> rules;
		/// <summary>
		/// Default plugin type, used unless FulFillmentSchemePluginType is set.
		/// </summary>
		private Guid pluginIdentifier = new Guid("8B48D36E-2518-4DE3-A4BA-2FEB6177E81C"); // Default to the proper type
		private Guid fulfillmentNamespace = Guid.Empty;
		private int linesToSkip;
		private FulfillmentEncodingType encoding;

		/// <summary>
		/// Default ctor. Do not use anonymously.
		/// </summary>
		public FulfillmentScheme()
		{
			// Assigned through the property, not the field, so the collection-changed handler is
			// attached from the start.
			Rules = new ObservableCollection<FulfillmentEntryRule>();
		}

		/// <summary>
		/// Chains to the default constructor so Rules exists before Name and Description are set.
		/// </summary>
		public FulfillmentScheme(Guid fulfillmentNamespace, string name, string description) : this()
		{
			this.fulfillmentNamespace = fulfillmentNamespace;
			Name = name;
			Description = description;
		}

		/// <summary>
		/// The plugin type of the fulfillment.
		/// </summary>
		[XmlAttributeAttribute("fulfillmentschemeplugintype", Namespace = Namespaces.Core)]
		public Guid FulFillmentSchemePluginType
		{
			get
			{
				return pluginIdentifier;
			}
			set
			{
				if (pluginIdentifier == value)
				{
					return;
				}
				pluginIdentifier = value;
				OnPropertyChanged("FulFillmentSchemePluginType");
			}
		}

		private FulfillmentEntryRule templateRule;
		[XmlElementAttribute("TemplateRule", Namespace = Namespaces.Core)]
		public FulfillmentEntryRule TemplateRule
		{
			get
			{
				return templateRule;
			}
			set
			{
				templateRule = value;
			}
		}

		[XmlIgnoreAttribute]
		public bool Valid
		{
			get
			{	
				// Traffic needs exactly one Isci rule and exactly one House rule, and a second of
				// either returns false at once. For example, qualifiers Isci, House, Isci fail on
				// the third rule, while one House and one Isci pass alongside any number of rules
				// with other qualifiers.
				if (FulfillmentNamespace == FulfillmentNamespaces.Traffic)
				{
					bool foundIsci = false;
					bool foundHouse = false;
					// Rules must be non-null here, or the foreach throws.
					foreach (FulfillmentEntryRule rule in Rules)
					{
						if (rule.Qualifier == FulfillmentEntryQualifierType.Isci)
						{
							if (foundIsci)
							{
								// We have multiple isci qualifiers - not valid for traffic
								return false;
							}
							foundIsci = true;
						}
						if (rule.Qualifier == FulfillmentEntryQualifierType.House)
						{
							if (foundHouse)
							{
								// We have multiple house qualifiers - not valid for traffic
								return false;
							}
							foundHouse = true;
						}
					}

					if (foundHouse)
					{
						if (foundIsci)
						{
							return true;
						}
					}
					return false;
				}

				// Workorder schemes pass whatever rules they hold, even none.
				if (FulfillmentNamespace == FulfillmentNamespaces.Workorder)
				{
                    return true;
				}

				// Catch needs exactly one rule each for Isci, StartTime and PlayLength. A
				// duplicate of any of them returns false, and a missing one fails after the loop.
				if (FulfillmentNamespace == FulfillmentNamespaces.Catch)
				{
					bool foundIsci = false;
					bool foundStartTime = false;
					bool foundPlayLength = false;
					foreach (FulfillmentEntryRule rule in Rules)
					{
						if (rule.Qualifier == FulfillmentEntryQualifierType.Isci)
						{
							if (foundIsci)
							{
								// We have multiple isci qualifiers - not valid for catch
								return false;
							}
							foundIsci = true;
						}
						if (rule.Qualifier == FulfillmentEntryQualifierType.StartTime)
						{
							if (foundStartTime)
							{
								// We have multiple starttime qualifiers - not valid for catch
								return false;
							}
							foundStartTime = true;
						}
						if (rule.Qualifier == FulfillmentEntryQualifierType.PlayLength)
						{
							if (foundPlayLength)
							{
								// We have multiple playlength qualifiers - not valid for catch
								return false;
							}

							foundPlayLength = true;
						}
					}

					if (foundIsci)
					{
						if (foundStartTime)
						{
							if (foundPlayLength)
							{
								return true;
							}
						}
					}

					return false;
				}

				// Any namespace other than the three checked above is valid without looking at its
				// rules.
				return true;
			}
		}

		[XmlElementAttribute("Rule", Namespace = Namespaces.Core)]
		public ObservableCollection<FulfillmentEntryRule> Rules
		{
			get
			{
				return rules;
			}
			set
			{
				if (rules == value)
				{
					return;
				}

				// Detaches the old collection so its later changes no longer reach this scheme.
				if (rules != null)
				{
					rules.CollectionChanged -= new global::System.Collections.Specialized.NotifyCollectionChangedEventHandler(rules_CollectionChanged);
				}

				rules = value;
				OnPropertyChanged("Rules");

				if (rules == null)
					return;

				rules.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(rules_CollectionChanged);
			}
		}

		/// <summary>
		/// Rules already in a collection when it is assigned get no per-rule handler. Only rules
		/// arriving through NewItems are watched, and those leaving through OldItems are released.
		/// </summary>
		private void rules_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged("Rules");

			if (e.OldItems != null)
			{
				foreach (FulfillmentEntryRule rule in e.OldItems)
				{
					rule.PropertyChanged -= new PropertyChangedEventHandler(rule_PropertyChanged);
				}
			}

			if (e.NewItems != null)
			{
				foreach (FulfillmentEntryRule rule in e.NewItems)
				{
					rule.PropertyChanged += new PropertyChangedEventHandler(rule_PropertyChanged);
				}
			}
		}

		/// <summary>
		/// Any property change on a watched rule, including its forwarded Criteria changes, is
		/// reported as a change to Rules.
		/// </summary>
		private void rule_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Rules");
		}


		[XmlAttributeAttribute("skiplines", Namespace = Namespaces.Core)]
		public int LinesToSkip
		{
			get
			{
				return linesToSkip;
			}
			set
			{
				// No range check is made, so zero or negative values are stored as given.
				if (linesToSkip == value)
				{
					return;
				}
				linesToSkip = value;
				OnPropertyChanged("LinesToSkip");
			}
		}

		[XmlAttributeAttribute("encoding", Namespace = Namespaces.Core)]
		public FulfillmentEncodingType Encoding
		{
			get
			{
				return encoding;
			}

			set
			{
				if (encoding == value)
				{
					return;
				}
				encoding = value;
				OnPropertyChanged("Encoding");
			}
		}
			
		/// <summary>
		/// The universal namespace associated with the scheme.
		/// </summary>
		[XmlAttributeAttribute("namespace", Namespace = Namespaces.Core)]
		public Guid FulfillmentNamespace
		{
			get
			{
				return fulfillmentNamespace;
			}
			// Changing the namespace raises no PropertyChanged, even though Valid depends on it.
			set
			{
				fulfillmentNamespace = value;
			}
		}
	}
}
