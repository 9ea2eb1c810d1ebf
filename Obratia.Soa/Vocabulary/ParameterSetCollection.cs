namespace Obratia.Soa.Vocabulary
	{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Linq;
	using System.Xml;
	using System.Xml.Serialization;

	using Obratia.Soa.Constants;

	/// <summary>
	/// Defines a collection of parameter sets.
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "ParameterSetCollection", Namespace = Schema.SoaCoreNamespace)]
	public class ParameterSetCollection : Unique, IComparable, IOrderable, ILicensable, IEnableable
		{
		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterSetCollection"/> class.
		/// </summary>
		public ParameterSetCollection() : base()
			{
			// Goes through the setter so the change handler is attached to the initial, empty
			// collection.
			this.ParameterSets		= new ObservableCollection<ParameterSet>();
			}

		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterSetCollection"/> class.
		/// </summary>
		/// <param name="parameterSetTemplate">The parameter set template.</param>
		public ParameterSetCollection(ParameterSet parameterSetTemplate) : this()
			{
			// this() runs first, so ParameterSets already exists when the template is assigned.
			this.ParameterSetTemplate	= parameterSetTemplate;
			}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[XmlAttribute(AttributeName = "name", Namespace = Schema.SoaCoreNamespace)]
		public string Name
			{
			get
				{
				return	this.name;
				}

			set
				{
				// Ordinal comparison: a difference in case alone counts as a change, while null to
				// null does not.
				if (String.Compare(this.name, value, StringComparison.Ordinal) != 0)
					{
					this.name	= value;

					this.OnPropertyChanged("Name");
					}
				}
			}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		[XmlAttribute(AttributeName = "description", Namespace = Schema.SoaCoreNamespace)]
		public string Description
			{
			get
				{
				return	this.description;
				}

			set
				{
				if (String.Compare(this.description, value, StringComparison.Ordinal) != 0)
					{
					this.description	= value;

					this.OnPropertyChanged("Description");
					}
				}
			}

		/// <summary>
		/// Gets or sets the enabled value.
		/// </summary>
		/// <value>The enabled.</value>
		[XmlAttribute(AttributeName = "enabled", Namespace = Schema.SoaCoreNamespace)]
		public bool Enabled
			{
			get
				{
				return	this.enabled;
				}

			set
				{
				if (this.enabled != value)
					{
					this.enabled	= value;

					this.OnPropertyChanged("Enabled");
					}
				}
			}

		/// <summary>
		/// For parameter sets which ship with Vantage, this attribute should be set to true
		/// to cause the checkbox for "Use" to be hidden on the admin setup page, and to cause
		/// the Enabled attribute to override both "Enabled" settings on the parameter itself,
		/// and the setting of its associate service.
		/// </summary>
		[XmlAttribute(AttributeName = "hideenablecheckbox", Namespace = Schema.SoaCoreNamespace)]
		public bool HideEnableCheckbox
			{
			get
				{
				return	this.hideEnableCheckbox;
				}

			set
				{
				if (this.hideEnableCheckbox != value)
					{
					this.hideEnableCheckbox	= value;

					this.OnPropertyChanged("HideEnableCheckbox");
					}
				}
			}

		/// <summary>
		/// Setting this to true will cause the parameter set to be presented as a checkbox in
		/// variant presets
		/// </summary>
		[XmlAttribute(AttributeName = "enabledinvariants", Namespace = Schema.SoaCoreNamespace)]
		public bool EnabledInVariants
			{
			get
				{
				return	this.enabledInVariants;
				}

			set
				{
				if (this.enabledInVariants != value)
					{
					this.enabledInVariants	= value;

					this.OnPropertyChanged("EnabledInVariants");
					}
				}
			}

		/// <summary>
		/// Gets or sets the min count.
		/// </summary>
		/// <value>The min.</value>
		[XmlAttribute(AttributeName = "min", Namespace = Schema.SoaCoreNamespace)]
		public int Min
			{
			get
				{
				return	this.min;
				}

			set
				{
				if (this.min != value)
					{
					this.min	= value;

					this.OnPropertyChanged("Min");
					}
				}
			}

		/// <summary>
		/// Gets or sets the max count.
		/// </summary>
		/// <value>The max.</value>
		[XmlAttribute(AttributeName = "max", Namespace = Schema.SoaCoreNamespace)]
		public int Max
			{
			get
				{
				return	this.max;
				}

			set
				{
				if (this.max != value)
					{
					this.max	= value;

					this.OnPropertyChanged("Max");
					}
				}
			}

		/// <summary>
		/// Gets or sets the category.
		/// </summary>
		/// <value>The category.</value>
		[XmlIgnore]
		public Guid Category
			{
			get
				{
				return	this.category;
				}

			set
				{
				if (this.category != value)
					{
					this.category	= value;

					this.OnPropertyChanged("Category");
					}
				}
			}

		/// <summary>
		/// Gets the category value.
		/// </summary>
		/// <value>The category value.</value>
		[XmlAttribute(AttributeName = "category", Namespace = Schema.SoaCoreNamespace)]
		public string CategoryValue
			{
			get
				{
				// Guid.Empty maps to null, which makes XmlSerializer omit the attribute rather
				// than write an empty identifier.
				if (this.category == Guid.Empty)
					{
					return null;
					}

				return	System.Xml.XmlConvert.ToString(this.category);
				}

			set
				{
				// Empty text and unparsable text both reset Category to Guid.Empty instead of
				// throwing, so a bad value does not stop deserialization. This path raises no
				// change notification.
				try
					{
					if (value == "")
						{
						this.category	= Guid.Empty;
						}
					else
						{
						this.category	= System.Xml.XmlConvert.ToGuid(value);
						}
					}
				catch (Exception)
					{
					// couldn't convert
					this.category	= Guid.Empty;
					}
				}
			}

		/// <summary>
		/// Gets or sets the order.
		/// </summary>
		/// <value>The order.</value>
		[XmlAttribute(AttributeName = "order", Namespace = Schema.SoaCoreNamespace)]
		public int Order
			{
			get	
				{
				return this.order;
				}

			set	
				{
				if (value != this.order)
					{
					this.order = value;

					this.OnPropertyChanged("Order");
					}
				}
			}

		/// <summary>
		/// Gets or sets the parameter set template.
		/// </summary>
		/// <value>The parameter set template.</value>
		[XmlElement(ElementName = "ParameterSetTemplate", Namespace = Schema.SoaCoreNamespace)]
		public ParameterSet	ParameterSetTemplate
			{
			get
				{
				return	this.parameterSetTemplate;
				}

			set
				{
				if (this.parameterSetTemplate != value)
					{
					this.parameterSetTemplate = value;

					this.OnPropertyChanged("ParameterSetTemplate");

					if (this.parameterSetTemplate != null)
						{
						// Any change inside the template is reported as a change of
						// ParameterSetTemplate.
						this.parameterSetTemplate.PropertyChanged	+= this.parameterSetTemplate_PropertyChanged;
						}
					}
				}
			}

		/// <summary>
		/// Reports changes to the parameter set template.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void	parameterSetTemplate_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
			this.OnPropertyChanged("ParameterSetTemplate");
			}

		/// <summary>
		/// Gets the parameter sets.
		/// </summary>
		/// <value>The parameter sets.</value>
		[XmlElement(ElementName = "ParameterSet", Namespace = Schema.SoaCoreNamespace)]
		public ObservableCollection<ParameterSet> ParameterSets
			{
			get
				{
				return	this.parameterSets;
				}

			set
				{
				if (this.parameterSets != value)
					{
					this.parameterSets = value;

					this.OnPropertyChanged("ParameterSets");

					if (this.parameterSets != null)
						{
						this.parameterSets.CollectionChanged += this.ParameterSetsCollectionChanged;
						}
					}
				}
			}

		/// <summary>
		/// Receives notification when the parameter collection changes.
		/// </summary>
		/// <param name="sender">Caller responsible for the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void ParameterSetsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
			this.OnPropertyChanged("ParameterSets");

			if (e.NewItems != null)
				{
				foreach (ParameterSet item in e.NewItems)
					{
					item.PropertyChanged	+= this.ParameterSetPropertyChanged;
					}
				}
			}

		/// <summary>
		/// Receives notification when any parameter's properties change.
		/// </summary>
		/// <param name="sender">Caller responsible for the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void ParameterSetPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
			this.OnPropertyChanged("ParameterSets");
			}

		/// <summary>
		/// Adds a new instance of the ParameterSetTemplate to the collection
		/// provided that the operation does not cause the ParameterSets collection
		/// to contain the Max number of entries supported.
		/// </summary>
		public ParameterSet Add()
			{
			// A Max of zero or less means no limit. With Max 3 and three sets present, a fourth
			// Add throws. This check runs before the template check.
			if ((this.Max > 0) && (this.ParameterSets.Count >= this.Max))
				{
				throw new InvalidOperationException("Unable to add new ParameterSet; ParameterSets collection already contains the maximum number of entries permitted");
				}

			if (this.ParameterSetTemplate == null)
				{
				throw new InvalidOperationException("Unable to add new ParameterSet, ParameterSetTemplate is null");
				}

			ParameterSet	newItem = this.ParameterSetTemplate.Clone() as ParameterSet;

			// Each clone gets a fresh identifier so it never shares the template's identifier or
			// another set's.
			newItem.Identifier		= Guid.NewGuid();

			// Adding through the collection raises CollectionChanged, which subscribes the new
			// set's PropertyChanged.
			this.parameterSets.Add(newItem);

			return	newItem;
			}

		/// <summary>
		/// Removes the specified ParameterSet from the collection.
		/// </summary>
		/// <remarks>
		/// This operation does not respect the Min property of the collection.
		/// It is up to the user interface and other higher order application
		/// components to respect the Min when methods on this instance are
		/// invoked.
		/// </remarks>
		/// <param name="parameterSet">Instance to remove from collection.</param>
		public void Delete(ParameterSet parameterSet)
			{
			// Removing a set that is not in the collection does nothing.
			this.ParameterSets.Remove(parameterSet);
			}

		/// <summary>
		/// Removes a ParameterSet from the collection by its guid.
		/// </summary>
		/// <param name="identifier">ParameterSet guid.</param>
		public void Delete(Guid identifier)
			{
			// Single throws when no set, or more than one set, has that identifier.
			this.ParameterSets.Remove(this.ParameterSets.Single(ps => ps.Identifier == identifier));
			}

		/// <summary>
		/// Compares the current instance with another object of the same type.
		/// </summary>
		/// <param name="obj">An object to compare with this instance.</param>
		/// <returns>
		/// A 32-bit signed integer that indicates the relative order of the objects being compared. The return value has these meanings:
		/// Value
		/// Meaning
		/// Less than zero
		/// This instance is less than <paramref name="obj"/>.
		/// Zero
		/// This instance is equal to <paramref name="obj"/>.
		/// Greater than zero
		/// This instance is greater than <paramref name="obj"/>.
		/// </returns>
		/// <exception cref="T:System.ArgumentException">
		/// 	<paramref name="obj"/> is not the same type as this instance. </exception>
		public int CompareTo(object obj)
			{
			// Only Order is compared. Objects that are not IOrderable, including null, compare as
			// equal.
			IOrderable other = obj as IOrderable;
			if (other != null)
				{
				return Order.CompareTo(other.Order);
				}

			return 0;
			}

		/// <summary>
		/// Gets see <see cref="Obratia.Soa.Vocabulary.Feature"/>.
		/// </summary>
		[XmlElement(ElementName = "Feature", Namespace = Schema.SoaCoreNamespace)]
		public Feature		Feature
			{
			get
				{
				return	this.feature;
				}

			set
				{
				// Unlike the other properties, this setter raises no change notification.
				this.feature	= value;
				}
			}

		#region Private members

		string					name;
		string					description;
		Feature					feature;
		ObservableCollection<ParameterSet>	parameterSets;		// no default
		ParameterSet			parameterSetTemplate;
		bool					enabled;
		bool					hideEnableCheckbox;
		/// <summary>
		/// Starts true, unlike the other flags, so a missing XML attribute leaves it true.
		/// </summary>
		private bool			enabledInVariants = true;
		int						min;
		int						max;
		Guid					category;
		int						order;

		#endregion
		}
	}
