namespace Obratia.Soa.Vocabulary
	{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Xml.Serialization;

	using Obratia.Soa.Constants;

	/// <summary>
	/// Defines a set of parameters
	/// </summary>
	[Serializable]
	[XmlRoot(ElementName = "ParameterSet", Namespace = Schema.SoaCoreNamespace)]
	[XmlInclude(typeof(ParameterSetEx))]
	public class ParameterSet : Unique
		{
		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterSet"/> class.
		/// </summary>
		public ParameterSet() : base()
			{
			// Goes through the setter so the new collection gets its change handler from the
			// start.
			this.Parameters	= new ObservableCollection<Parameter>();
			}

		/// <summary>
		/// Gets <see cref="Parameter">parameter</see> indexed at the specified
		/// <paramref name="identifier">identifier.</paramref>
		/// </summary>
		/// <value>A Parameter instance.</value>
		[XmlIgnore]
		public Parameter this[Guid identifier]
			{
			get
				{
				if (this.parameters == null)
					{
					return null;
					}

				foreach (Parameter parameter in this.parameters)
					{
					if (parameter.Equals(identifier))
						{
						return parameter;
						}
					}

				return null;
				}
			}

		/// <summary>
		/// Gets or sets the collection of parameters.
		/// </summary>
		/// <value>The parameters.</value>
		[XmlElement(ElementName = "Parameter", Namespace = Schema.SoaCoreNamespace)]
		public ObservableCollection<Parameter>	Parameters
			{
			get
				{
				return	this.parameters;
				}

			set
				{
				if (this.parameters != value)
					{
					this.parameters = value;

					this.OnPropertyChanged("Parameters");

					if (this.parameters != null)
						{
						this.parameters.CollectionChanged += this.ParametersCollectionChanged;
						}
					}
				}
			}

		/// <summary>
		/// Gets the parameter.
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		/// <returns>The parameter with the specified identifier or null.</returns>
		public Parameter GetParameter(Guid identifier)
			{
			// Returns null when the collection has been set to null, and the first match when
			// identifiers repeat.
			if (this.Parameters == null)
				{
				return null;
				}

			return System.Linq.Enumerable.FirstOrDefault<Parameter>(this.Parameters, p => p.Identifier == identifier);
			}

		/// <summary>
		/// Receives notification when the parameter collection changes.
		/// </summary>
		/// <param name="sender">Caller responsible for the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void ParametersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
			this.OnPropertyChanged("Parameters");

			if (e.NewItems != null)
				{
				foreach (Parameter item in e.NewItems)
					{
					// Only items arriving through collection change events are subscribed;
					// parameters already in a collection when it is assigned are not.
					item.PropertyChanged	+= this.ParameterPropertyChanged;
					}
				}
			}

		/// <summary>
		/// Receives notification when any parameter's properties change.
		/// </summary>
		/// <param name="sender">Caller responsible for the event.</param>
		/// <param name="e">Arguments associated with the event.</param>
		private void ParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
			// Any parameter change is reported as a change of the whole Parameters property.
			this.OnPropertyChanged("Parameters");
			}

		#region Private members

		ObservableCollection<Parameter>	parameters;

		#endregion
		}
	}
