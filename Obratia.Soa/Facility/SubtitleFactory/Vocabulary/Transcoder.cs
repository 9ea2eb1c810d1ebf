/*
 * Serializable transcoder component that holds a Decode and an Encode, lists of filters,
 * selections and assemble filters, an essence kind, an order and a multi-pass flag. Setters raise
 * property-changed notices, and the collections, Decode and Encode are watched through their own
 * events so that a nested change is reported under the owning property's name. Upgrade carries
 * this configuration onto a newer transcoder definition. It runs the base upgrade with a resolver
 * that turns one complex parameter into a double, copies plain values, disables the new
 * definition's streams, reapplies enabled streams and filters by identifier, and pairs assemble
 * filters by position.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Obratia.Soa.Vocabulary;
using Component = Obratia.Soa.Vocabulary.Component;
using System.Collections.ObjectModel;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
	using Vocabulary = Obratia.Soa.Vocabulary;

	/// <remarks>
	/// Transcodes source into a destination
	/// </remarks>
	[Serializable(), ComponentKind("{0CAAD262-0AA5-43C8-B453-78B26C49A56C}"), XmlRootAttribute("Transcoder", Namespace = "urn:obratia.net:soa:subtitlefactory")]
	public class Transcoder : Component, IVocabularyTranscoder, IOrderable
	{
		/// <summary>
		/// Both constructors assign the three collections through their setters, so the
		/// CollectionChanged handlers are attached from the start; this one also takes the
		/// multi-pass flag.
		/// </summary>
		public Transcoder(bool multiPassCapable)
		{
			Filters = new ObservableCollection<Filter>();
			Selections = new ObservableCollection<Selection>();
			AssembleFilters = new ObservableCollection<AssembleFilter>();

			MultiPassCapable = multiPassCapable;
		}

		/// <summary>
		/// Parameterless form for XmlSerializer, with multi-pass off.
		/// </summary>
		public Transcoder()
		{
			Filters = new ObservableCollection<Filter>();
			Selections = new ObservableCollection<Selection>();
			AssembleFilters = new ObservableCollection<AssembleFilter>();

			MultiPassCapable = false;
		}

		private bool multiPassCapable;
		/// <summary>
		/// Unlike the other properties, this setter raises no property-changed notice.
		/// </summary>
		[XmlAttribute("multipasscapable", Namespace = Vocabulary.Component.CoreNamespace)]
		public bool MultiPassCapable
		{
			get { return multiPassCapable; }
			set { multiPassCapable = value; }
		}

		private ObservableCollection<Obratia.Soa.Vocabulary.Selection> selections;
		[XmlElement("Selection", Namespace = Vocabulary.Component.CoreNamespace)]
		public ObservableCollection<Obratia.Soa.Vocabulary.Selection> Selections
		{
			get
			{
				return selections;
			}
			set
			{
				// The same-instance check keeps the handler from being attached twice to one
				// collection; a null value is stored and announced but gets no handler.
				if (selections == value)
					return;
				selections = value;
				OnPropertyChanged("Selections");
				if (selections == null)
					return;
				selections.CollectionChanged += SelectionsCollectionChanged;
			}
		}
		/// <summary>
		/// Any add, remove or reset is reported as a change of Selections, and PropertyChanged is
		/// hooked on each newly added item so that edits inside an item bubble up under the same
		/// name.
		/// </summary>
		void SelectionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged("Selections");

			if (e.NewItems != null)
			{
				foreach (object o in e.NewItems)
				{
					((Obratia.Soa.Vocabulary.Selection)o).PropertyChanged += SelectionPropertyChanged;
				}
			}
		}
		void SelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Selections");
		}

		private EssenceType essence = EssenceType.Video;
		[XmlAttribute("essence", Namespace = Vocabulary.Component.CoreNamespace)]
		public EssenceType Essence
		{
			get { return essence; }
			set
			{
				if (essence == value)
					return;
				essence = value;
				OnPropertyChanged("Essence");
			}
		}
		private Decode decode;
		[XmlElement("Decode", Namespace = "urn:obratia.net:soa:subtitlefactory")]
		public Decode Decode
		{
			get { return decode; }
			set
			{
				// A null assignment is ignored, so Decode cannot be cleared through this property;
				// the old instance's handler is removed before the swap so it stops forwarding
				// changes.
				if (value == null)
					return;

				if (decode != null)
					decode.PropertyChanged -= new PropertyChangedEventHandler(Decode_PropertyChanged);
				decode = value;
				if (decode != null)
					decode.PropertyChanged += new PropertyChangedEventHandler(Decode_PropertyChanged);
				OnPropertyChanged("Decode");
			}
		}

		private Encode encode;
		[XmlElement("Encode", Namespace = "urn:obratia.net:soa:subtitlefactory")]
		public Encode Encode
		{
			get { return encode; }
			set
			{
				// Same rules as Decode: null is ignored and the old handler is detached first.
				if (value == null)
					return;

				if (encode != null)
					encode.PropertyChanged -= new PropertyChangedEventHandler(Encode_PropertyChanged);
				encode = value;
				if (encode != null)
					encode.PropertyChanged += new PropertyChangedEventHandler(Encode_PropertyChanged);
				OnPropertyChanged("Encode");
			}
		}

		void Encode_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Encode");
		}

		void Decode_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Decode");
		}

		private ObservableCollection<Obratia.Soa.Vocabulary.Filter> filters;
		[XmlElement("Filter", Namespace = Vocabulary.Component.CoreNamespace)]
		public ObservableCollection<Obratia.Soa.Vocabulary.Filter> Filters
		{
			get
			{
				return filters;
			}
			set
			{
				if (filters == value)
					return;
				filters = value;
				OnPropertyChanged("Filters");
				if (filters == null)
					return;
				filters.CollectionChanged += FiltersCollectionChanged;
			}
		}
		void FiltersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged("Filters");

			if (e.NewItems != null)
			{
				foreach (object o in e.NewItems)
				{
					((Obratia.Soa.Vocabulary.Filter)o).PropertyChanged += FilterPropertyChanged;
				}
			}
		}
		void FilterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("Filters");
		}

		private ObservableCollection<Obratia.Soa.Vocabulary.AssembleFilter> assembleFilters;
		[XmlElement("AssembleFilter", Namespace = Vocabulary.Component.CoreNamespace)]
		public ObservableCollection<Obratia.Soa.Vocabulary.AssembleFilter> AssembleFilters
		{
			get
			{
				return assembleFilters;
			}
			set
			{
				if (assembleFilters == value)
					return;
				assembleFilters = value;
				OnPropertyChanged("AssembleFilters");
				if (assembleFilters == null)
					return;
				assembleFilters.CollectionChanged += AssembleFiltersCollectionChanged;
			}
		}
		void AssembleFiltersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			this.OnPropertyChanged("AssembleFilters");

			if (e.NewItems != null)
			{
				foreach (object o in e.NewItems)
				{
					((Obratia.Soa.Vocabulary.Filter)o).PropertyChanged += AssembleFilterPropertyChanged;
				}
			}
		}
		void AssembleFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged("AssembleFilters");
		}

		/// <summary>
		/// The order is -1 until a value is set or deserialized.
		/// </summary>
		private int order = -1;
		[XmlAttribute("order", Namespace = Vocabulary.Component.CoreNamespace)]
		public int Order
		{
			get { return order; }
			set
			{
				if (value == order)
					return;
				order = value;
				OnPropertyChanged("Order");
			}
		}

		/// <summary>
		/// Resolver handed to the base upgrade: only the one old/new identifier pair below is
		/// convertible, and any other pair throws ApplicationException. The old value is cast to
		/// Complex and its properties are scanned for the numerator and the denominator; the last
		/// match of each wins, and a missing one stays 0.
		/// </summary>
		object TranscoderParameterResolver(Parameter oldParam, Parameter newParam)
		{
			Guid oldGuid = new Guid("83B12E78-48BD-4B58-BDE1-3D6C2A91F1B2");
			Guid newGuid = new Guid("{E029DC8D-0891-4F3A-9CC4-422EB7292593}");
			if (oldParam.Identifier == oldGuid)
			{
				if (newParam.Identifier == newGuid)
				{
					Complex frame = (Complex)oldParam.Value;
					int num = 0, den=0;

					foreach (Property prop in frame.Properties)
					{
						//Numerator
						if (prop.Identifier == new Guid("{E512E2F5-D18C-464F-B67F-FAA9EA26A694}"))
						{
							num = (int)prop.Value;
						}
						// Denominator
						if (prop.Identifier == new Guid("{93ECBC66-29B7-4CDA-B15F-C753D74C668C}"))
						{
							den = (int)prop.Value;
						}
					}

					// A zero denominator, including a missing one, returns 29.97 instead of
					// dividing.
					if (den == 0)
						return 29.97; //we should never get here

					//check to see if this is a separated field numerator and denominator
					if (num == 30000)
						return 29.97;
					else if (num == 24000)
						return 23.976;
					else if (num == 60000)
						return 59.94;
					else
					{
						// Numerators 30000, 24000 and 60000 map to fixed rounded values whatever
						// the denominator, so 30000/1001 gives 29.97 rather than 29.97003. Other
						// pairs are divided as doubles: 25/1 and 50/2 both give 25.0.
						return (double)num / (double)den;
					}
				}
				else
				{
					throw new ApplicationException("Unable to convert " + oldParam.Name + " to " + newParam.Name);
				}
			}
			throw new ApplicationException("Unable to convert " + oldParam.Name + " to " + newParam.Name);
		}



		/// <summary>
		/// The base result is cast to Transcoder, then categories, order, the multi-pass flag and
		/// the name are copied from this instance. This instance and the result must both have
		/// Encode and Decode set, because their Streams are iterated without null checks.
		/// </summary>
		public Transcoder Upgrade(Transcoder newTranscoder)
		{
			Transcoder t = (Transcoder)Upgrade(newTranscoder, (ParameterResolverHandlerType)TranscoderParameterResolver);

			t.Categories = this.Categories;
			t.Order = this.Order;
			t.MultiPassCapable = this.MultiPassCapable;
			t.Name = this.Name;
			// Every stream in the new definition starts disabled; only those matched by identifier
			// to a stream enabled here are passed to Stream.Upgrade afterwards.
			foreach (Stream streamDestination in t.Encode.Streams)
			{
				streamDestination.Enabled = false;
				
			}
			foreach (Stream streamDecode in t.Decode.Streams)
			{
				streamDecode.Enabled = false;
				
			}
			
			// A stream with no identifier match in the new definition is skipped silently.
			foreach (Stream stream in Encode.Streams)
			{
				if (stream.Enabled == true)
				{
					//write over the selection
					Stream newstream = t.Encode.Streams.FirstOrDefault(e => (e.Identifier == stream.Identifier));
					if (newstream != null)
						newstream = stream.Upgrade(newstream);
				}
			}
			foreach (Stream stream in Decode.Streams)
			{
				if (stream.Enabled == true)
				{

					//write over the selection
					Stream newstream = t.Decode.Streams.FirstOrDefault(e => (e.Identifier == stream.Identifier));
					if (newstream != null)
						newstream = stream.Upgrade(newstream);

				}
			}

			// Filters are matched by identifier. The processors collection reference is handed
			// over before the old filter upgrades the new one, and disabled or unmatched filters
			// stay as the new definition has them.
			foreach (Filter filter in Filters)
			{
				if (filter.Enabled == true)
				{
					Filter newFilter = t.Filters.FirstOrDefault(e => e.Identifier == filter.Identifier);
					if (newFilter != null)
					{
						newFilter.Processors = filter.Processors;
						filter.Upgrade(newFilter);

					}
				}
			}
			
			// Assemble filters have no identifier lookup and are paired by index, so the counts
			// must be equal; for example, 3 here against 4 in the new definition throws and asks
			// for the action to be rebuilt.
			if (t.AssembleFilters.Count == AssembleFilters.Count)
			{
				for (int i = 0; i < AssembleFilters.Count; i++)
				{
					AssembleFilter af = AssembleFilters[i];

					AssembleFilter newaf = t.AssembleFilters[i];
					if (af.Enabled)
					{
						if (newaf != null)
						{
							newaf.Processors = af.Processors;
							af.Upgrade(newaf);
						}
					}
					
				}
				
			}
			else
			{
				throw new ApplicationException(String.Format("Unable to upgrade: This action must be rebuilt in order to take advantage of new features and/or functionality."));
			}

			return t;
		}
	}
}
