namespace Obratia.Soa.Vocabulary
	{
	using System;
	using System.Xml.Serialization;

	using Obratia.Soa.Constants;

	/// <summary>
	/// Defines a parameter set object with additional properties
	/// </summary>
	/// <remarks>
	/// This replaces parameter set in all collections that wish to use it. The additional properties
	/// allow for polymorphic presentation of a collection of parameters in user interface.
	/// </remarks>
	[Serializable]
	[XmlRoot(ElementName = "ParameterSetEx", Namespace = Schema.SoaCoreNamespace)]
	public class ParameterSetEx : ParameterSet
		{				
		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterSetEx"/> class.
		/// </summary>
		public ParameterSetEx() : base()
			{
			// Goes through the setter so every ParameterSetEx starts with a new Collection that
			// already has its change handler.
			this.Collection= new Collection();
			}

		/// <summary>
		/// Gets or sets the collection.
		/// </summary>
		/// <value>The collection.</value>
		[XmlElement(ElementName = "Collection", Namespace = Schema.SoaCoreNamespace)]
		public Collection Collection
			{
			get
				{
				return	this.collection;
				}

			set
				{
				if (this.collection != value)
					{
					this.collection	= value;

					this.OnPropertyChanged("Collection");

					if (this.collection != null)
						{
						// Changes inside the Collection are raised as a Collection change on this
						// set. A ParameterSetCollection holding this set then reports that as a
						// ParameterSets change.
						this.collection.PropertyChanged	+= this.OnCollectionPropertyChanged;
						}
					}
				}
			}

		/// <summary>
		/// Records changes to the collection.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		private void OnCollectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
			{
			this.OnPropertyChanged("Collection");
			}

		private Collection						collection;
		}
	}
