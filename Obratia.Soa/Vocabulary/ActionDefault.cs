using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Vocabulary
{
	[Serializable]
	[XmlRoot("ActionDefault", Namespace = Component.CoreNamespace)]
	public class ActionDefault : Unique, ITechnologyVersion
	{
		public ActionDefault() { }

		/// <summary>
		/// Resource cost is meant to stay between 1 and int.MaxValue; the ResourceCost setter does
		/// not check this range.
		/// </summary>
		public static readonly int MinimumResourceCost = 1;
		public static readonly int MaximumResourceCost = int.MaxValue;
		public static readonly int DefaultResourceCost = 1;

		/// <summary>
		/// Kind is stored both here and passed to the base constructor as the identifier.
		/// </summary>
		private Guid kind = Guid.Empty;

		public ActionDefault(Guid kind, string name, string description) : base (kind)
		{
			this.kind = kind;
			this.name = name;
			this.description = description;
		}

		private string name;

		/// <remarks>
		/// A short name for this component. Sample Name: CTPro2 HD+SD Medium Bitrate
		/// </remarks>
		[XmlAttribute("name", Namespace = CoreNamespace)]
		public string Name
		{
			get { return name; }
			set
			{
				// Ordinal, case-sensitive comparison, so a change of case alone still raises Name.
				if (String.Compare(name, value, false) == 0)
					return;
				name = value;
				OnPropertyChanged("Name");
			}
		}

		private string description;

		/// <remarks>
		/// A brief description of the component.
		/// </remarks>
		[XmlAttribute("description", Namespace = CoreNamespace)]
		public string Description
		{
			get { return description; }
			set
			{
				if (String.Compare(description, value, false) == 0)
					return;
				description = value;
				OnPropertyChanged("Description");
			}
		}

        [XmlAttribute("kind", Namespace = CoreNamespace)]
        public Guid Kind
        {
            get { return kind; }
            set
            {
                // Changing Kind raises no property-changed notification, unlike the other
                // properties.
                kind = value;
            }
        }

		/// <summary>
		/// The resource cost of executing on this atom.
		/// </summary>
		private int resourceCost = DefaultResourceCost;

		[XmlAttribute("resourcecost", Namespace = CoreNamespace)]
		public int ResourceCost
		{
			get { return resourceCost; }
			set
			{
				if (resourceCost == value)
					return;
				resourceCost = value;
				OnPropertyChanged("ResourceCost");
			}
		}
        

		bool retryEnabled;

		/// <remarks>
		/// Determines whether retries are enabled by default on actions created from this action default. Retries are only enabled if the actions target atom also allows retries. Leaving this value unset will use the default value of the Action Atom. Not specifying this attribute will prevent retries.
		/// </remarks>
		[XmlAttribute("retryenabled", Namespace = CoreNamespace)]
		public bool RetryEnabled
		{
			get { return retryEnabled; }
			set
			{
				if (retryEnabled == value)
					return;
				retryEnabled = value;

				// RetryEnabled and RecurringRetryEnabled exclude each other: turning one on turns
				// the other off, which raises that property's notification first.
				if (retryEnabled) {
					RecurringRetryEnabled = false;
				}

				OnPropertyChanged("RetryEnabled");
			}
		}

		bool recurringRetryEnabled;

		/// <remarks>
		/// Determines whether retries are enabled by default on actions created from this action default. Retries are only enabled if the actions target atom also allows retries. Leaving this value unset will use the default value of the Action Atom. Not specifying this attribute will prevent retries.
		/// </remarks>
		[XmlAttribute("recurringretryenabled", Namespace = CoreNamespace)]
		public bool RecurringRetryEnabled
		{
			get { return recurringRetryEnabled; }
			set
			{
				if (recurringRetryEnabled == value)
					return;
				
				recurringRetryEnabled = value;

				// Set only when turning on; assigning false leaves RetryEnabled as it is, so both
				// can be false.
				if (recurringRetryEnabled) {
					RetryEnabled = false;
				}

				OnPropertyChanged("RecurringRetryEnabled");
			}
		}

		RetrySet defaultRetrySet;
		/// <remarks>
		/// Provides default attempt intervals for resetting the default values of the Action Atom pattern. This value is ignored if no tries are allowed. If not specified the defaults of the RetrySet are used.
		/// </remarks>
		[XmlElement("DefaultRetrySet", Namespace = CoreNamespace)]
		public RetrySet DefaultRetrySet
		{
			get { return defaultRetrySet; }
			set
			{
				if (defaultRetrySet == value)
					return;
				defaultRetrySet = value;
				OnPropertyChanged("DefaultRetrySet");
				if (defaultRetrySet == null)
					return;
				// The handler is attached to the new retry set but never removed from the one it
				// replaces, so a replaced set's edits still raise DefaultRetrySet.
				defaultRetrySet.PropertyChanged += new PropertyChangedEventHandler(defaultRetrySet_PropertyChanged);
			}
		}
		void defaultRetrySet_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("DefaultRetrySet");
		}

        [XmlElement("TechnologyVersion", Namespace = Obratia.Soa.Vocabulary.Component.CoreNamespace)]
        public Obratia.Soa.Vocabulary.ComponentVersion TechnologyVersion
        {
            get;
            set;
        }

        [XmlIgnore]
        public bool TechnologyVersionPresent
        {
            // True only when a version object exists and its version has been set.
            get { return TechnologyVersion != null && TechnologyVersion.IsVersionSet; }
        }

    }
}
