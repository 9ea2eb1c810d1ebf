using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Obratia.Soa.Constants;
using Obratia.Soa.Facility.Common.VantageInterfaces;

namespace Obratia.Soa.Vocabulary
{
    #region Encoder

    /// <summary>
    /// Collection of parameters and convert directives, suitable for conversion.
    /// </summary>
    [Serializable]
    [ComponentKind("F9811A30-5FA6-4c82-B4B0-159B17A311BC")]
    [XmlRoot("Encoder", Namespace = "urn:obratia.net:soa:core")]
    public class Encoder : Component
    {
        /// <summary>
        /// Collections are assigned through the properties so their setters attach the
        /// collection-changed handlers; Processors gets no such handler, so edits inside it raise
        /// no change on the encoder.
        /// </summary>
        public Encoder()
        {
            Containers = new ObservableCollection<Container>();
            Filters = new ObservableCollection<Filter>();
            Processors = new ObservableCollection<Processor>();
        }

        /// <summary>
        /// Holds the identifier of the selected entry in Containers; Guid.Empty means no selection.
        /// </summary>
        private Guid container = Guid.Empty;
        [XmlAttribute("container", Namespace = "urn:obratia.net:soa:core")]
        public Guid Container
        {
            get { return container; }
            set
            {
                // Assigning the same identifier raises no PropertyChanged, so listeners only see
                // real selection changes.
                if (container == value)
                    return;
                container = value;
                OnPropertyChanged("Container");
            }
        }

        /// <summary>
        /// Resolves the stored identifier against Containers; returns null when the list is null or
        /// no entry matches, so callers must handle null even when Container is set.
        /// </summary>
        [SoaSelectionAccessor]
        [XmlIgnore]
        public Container SelectedContainer
        {
            get
            {
                if (containers == null)
                    return null;

                foreach (Container container in containers)
                    if (container.Equals(this.container))
                        return container;

                return null;
            }

            // An instance not found in Containers clears the selection to Guid.Empty rather than
            // keeping the previous one; when several match, the last match wins.
            set
            {
                if (containers == null)
                {
                    Container = Guid.Empty;
                    return;
                }
                Guid containerId = Guid.Empty;
                foreach (Container c in containers)
                    if (c.Equals(value))
                        containerId = c.Identifier;

                Container = containerId;
            }
        }

        /// <summary>
        /// 
        /// Containers
        /// </summary>
        private ObservableCollection<Container> containers;

        [SoaExclusiveCollection]
        [XmlElement("Container", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Container> Containers
        {
            get
            {
                return containers;
            }
            set
            {
                // Reassigning the same list returns early so the handler is not attached to it a
                // second time.
                if (containers == value)
                    return;
                containers = value;
                ///
                ///	If the container list member of change, the
                ///     change fires on the current class.
                ///     
                OnPropertyChanged("Containers");
                // A null list is allowed; the change is still announced but there is nothing to
                // subscribe to.
                if (containers == null)
                    return;

                // The handler stays on a list after it is replaced, so an earlier list that is
                // still edited elsewhere keeps raising changes on this encoder.
                containers.CollectionChanged += new NotifyCollectionChangedEventHandler(ContainersCollectionChanged);
            }
        }

        /// <summary>
        /// Containers collection changed event handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Container's collection event data</param>
        private void ContainersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //
            //	Declare the property change for the 
            //	complete collection.
            //
            OnPropertyChanged("Containers");

            // Only added containers are subscribed; removed ones keep their handler, and
            // containers already in a list when it is assigned are not subscribed, so their own
            // property edits raise nothing here.
            if (e.NewItems != null)
            {
                foreach (Container container in e.NewItems)
                    container.PropertyChanged += new PropertyChangedEventHandler(ContainerPropertyChanged);
            }
        }

        /// <summary>
        /// Container's prop;erty changed event handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Container's collection event data</param>
        private void ContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Containers");
        }

        /// <summary>
        /// Returns the processor of the first enabled video stream in the selected container,
        /// matched by identifier against Processors; null when nothing is selected or no processor
        /// matches.
        /// </summary>
        [SoaSelectionAccessor]
        [XmlIgnore]
        public Processor CurrentVideoProcessor
        {
            get
            {
                if (SelectedContainer == null)
                {
                    return null;
                }

                // walk enabled streams, see if one is video, if so return its processor.
                foreach (Stream s in SelectedContainer.EnabledStreams)
                {
                    if (s.Essence == EssenceType.Video)
                    {
                        // Processors is read without a null check, so a null Processors list
                        // throws here once a video stream is enabled.
                        foreach (Processor p in processors)
                        {
                            if (p.Identifier == s.Processor)
                                return p;
                        }
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Identifier of the chosen processor; carried over unchanged by Upgrade.
        /// </summary>
        private Guid processor = Guid.Empty;
        [XmlAttribute("processor", Namespace = "urn:obratia.net:soa:core")]
        public Guid Processor
        {
            get { return processor; }
            set
            {
                if (processor == value)
                    return;
                processor = value;
                OnPropertyChanged("Processor");
            }
        }


        /// <summary>
        /// 
        /// Processors
        /// </summary>
        private ObservableCollection<Processor> processors;

        [SoaExclusiveCollection]
        [XmlElement("Processor", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Processor> Processors
        {
            get
            {
                return processors;
            }
            set
            {
                if (processors == value)
                    return;
                processors = value;
                ///
                ///	If the Processors list member of change, the
                ///     change fires on the current class.
                ///     
                OnPropertyChanged("Processors");
            }
        }
        /// <summary>
        /// Builds a fresh list on every read; adding to or removing from the result does not change
        /// Filters.
        /// </summary>
        [XmlIgnore]
        public List<Filter> EnabledFilters
        {
            get
            {
                List<Filter> enabledFilters = new List<Filter>();
                // A null Filters list yields an empty list rather than null.
                if (filters == null)
                    return enabledFilters;

                foreach (Filter f in filters)
                {
                    if (f.Enabled)
                        enabledFilters.Add(f);
                }

                return enabledFilters;
            }
        }

        [XmlElement("Filter", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Filter> Filters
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
                ///
                ///	If the filters list member of change, the
                ///     change fires on the current class.
                ///     
                OnPropertyChanged("Filters");
                if (filters == null)
                    return;

                // Same subscription rule as Containers: new items in the list are watched, items
                // present on assignment are not.
                filters.CollectionChanged += new NotifyCollectionChangedEventHandler(FiltersCollectionChanged);
            }
        }

        private ObservableCollection<Filter> filters;

        /// <summary>
        /// Filters collection changed event handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Filter's collection event data</param>
        private void FiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //
            //	Declare the property change for the 
            //	complete collection.
            //
            OnPropertyChanged("Filters");

            if (e.NewItems != null)
            {
                foreach (Filter filter in e.NewItems)
                    filter.PropertyChanged += new PropertyChangedEventHandler(FilterPropertyChanged);
            }
        }

        /// <summary>
        /// Filter's prop;erty changed event handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Filter's collection event data</param>
        private void FilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Filters");
        }

        /// <summary>
        /// Upgrade newEncoder with existing properties from this encoder.
        /// </summary>
        /// <param name="newEncoder">Existing encoder to merge into.</param>
        /// <param name="filters">Full list of Vantage Filters.</param>
        /// <param name="collectionResolver">Collection Resolver callback.</param>
        /// <returns>The upgraded encoder.</returns>
        public Encoder Upgrade(Encoder newEncoder, List<Filter> filters, CollectionResolverHandlerType collectionResolver)
        {
            Encoder result = newEncoder;
            // The base upgrade runs first; the selection identifiers below are then applied to its
            // result.
            result = (Encoder)base.Upgrade(result, (ParameterResolverHandlerType)null, collectionResolver);

            result.Container = Container;
            result.Processor = Processor;

            // An encoder with the bindable-encoder identifier may come out with no selected
            // container; any other encoder without a matching container stops the upgrade here.
            if (result.SelectedContainer == null && result.Identifier != Constants.Transcoder.BindableEncoderIdentifier)
                throw new ApplicationException(string.Format("The encoder: {0} does not contain a container which corresponds to: {1}", result.Name, this.SelectedContainer.Name));

            //	
            //  Iterate myFilters search by identifier for a corresponding filter.
            //  If found (they should all be), upgrade filter and add filter to encoder.
            //  If not found throw exception no longer possible to upgrade them with the
            //  present filter collection.
            //
            foreach (Filter oldFilter in EnabledFilters)
            {
                // Filters are paired only by identifier against the supplied full list, and only
                // this encoder's enabled filters are carried over.
                Filter filter = filters.FirstOrDefault(F => F.Identifier == oldFilter.Identifier);
                if (filter == null)
                {
                    throw new ApplicationException(string.Format("Unable to upgrade, filter {0} does not exist", oldFilter.Name));
                }

                Filter f = oldFilter.Upgrade(filter, null, collectionResolver);

                // Upgraded filters are appended to result.Filters without removing what is already
                // there.
                result.Filters.Add(f);
            }

            //
            //	Upgrade the container.
            //
            if (result.SelectedContainer == null || this.SelectedContainer == null)
                return result;

            result.SelectedContainer = this.SelectedContainer.Upgrade(result.SelectedContainer, null, collectionResolver);

            //	
            //  In this implementation Container selections can only occur in
            //  the encoder in which it is created.  This is idealistic and may
            //  change when push and pull profiles can come into play.
            //
            //  Selections are upgraded so they may contain service references.
            //  Service references are mutable and may be changed at the service end.
            //
            foreach (Selection originalSelection in SelectedContainer.Selections)
            {
                Selection selection = result.SelectedContainer.Selections.FirstOrDefault(S => S.Name.Equals(originalSelection.Name, System.StringComparison.CurrentCultureIgnoreCase));
                if (selection == null)
                    throw new ApplicationException(string.Format("The Container: {0} is missing a child: {1}.", result.SelectedContainer.Name, originalSelection.Name));
                // The returned selection is not stored back; only the changes Upgrade makes to the
                // object passed in have an effect.
                selection = originalSelection.Upgrade(selection, null, collectionResolver);
            }

            // Disable all streams.
            foreach (Stream s in result.SelectedContainer.Streams)
                s.Enabled = false;

            // Search out streams of the new container we have already matched up.
            bool[] foundNew = new bool[result.SelectedContainer.Streams.Count];

            //
            //	
            //  Iterate this container's enabled streams and
            //  find the corresponding stream in the new
            //  encoder's container.  If found upgrade the
            //  stream found, otherwise throw an exception.
            //
            #region Streams Match Up

            foreach (Stream stream in SelectedContainer.EnabledStreams)
            {
                Stream cs = null;

                Stream s2 = result.SelectedContainer.Streams.FirstOrDefault(S => S.Identifier == stream.Identifier && S.Essence == stream.Essence);

                // Attempt primitive stream matching (by identifier and essence)... if failure goes to a
                // secondary matching type of stream algorithm to find something which is not already
                // ping ponged with an existing stream.
                //
                // If this fails, an exception is thrown indicating mismatch and attempt should
                // be to build a device profile for the encoder with the latest device.
                int indexFound = result.SelectedContainer.Streams.IndexOf(s2);
                if (indexFound >= 0 && foundNew[indexFound] == false)
                {
                    cs = result.SelectedContainer.Streams[indexFound];
                    foundNew[indexFound] = true;
                }
                else
                {
                    int indexNew = -1;
                    // Loop through new to see which is first stream of this essence not already paired.
                    for (int j = 0; j < result.SelectedContainer.Streams.Count; j++)
                    {
                        if (foundNew[j] == false && result.SelectedContainer.Streams[j].Essence == stream.Essence)
                        {
                            indexNew = j;
                            break;
                        }
                    }

                    if (indexNew == -1)
                        throw new ApplicationException(string.Format("Encoder: {0} does not contain a reference to stream: {1}", result.Name, stream.Name));

                    cs = result.SelectedContainer.Streams[indexNew];
                    foundNew[indexNew] = true;
                }

                if (cs == null)
                    throw new ApplicationException(string.Format("Encoder: {0} does not have a reference to stream: {1}", result.Name, stream.Name));

                // A pairing that crosses essence types, such as video with audio, ends the upgrade
                // rather than being skipped.
                if (cs.Essence != stream.Essence)
                    throw new ApplicationException(string.Format("Encoder: {0} references streams of an incompatible type", result.Name));

                // The stream upgrade receives the full filter list passed in, not the encoder's
                // own filters.
                cs = stream.Upgrade(cs, filters, null, collectionResolver);
            }
            #endregion

            return result;
        }
    }

    #endregion

    #region Processor

    /// <summary>
    /// Compression handler.
    /// </summary>
    [Serializable]
    [XmlRoot("Processor", Namespace = "urn:obratia.net:soa:core")]
    public class Processor : Unique, ILicensable
    {

        private string name = string.Empty;
        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set
            {
                if (string.Compare(name, value, StringComparison.Ordinal) == 0)
                    return;
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private string description = string.Empty;
        [XmlAttribute("description", Namespace = "urn:obratia.net:soa:core")]
        public string Description
        {
            get { return description; }
            set
            {
                if (string.Compare(description, value, StringComparison.Ordinal) == 0)
                    return;
                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// A new processor is a video processor unless set otherwise.
        /// </summary>
        private EssenceType essence = EssenceType.Video;
        [XmlAttribute("essence", Namespace = "urn:obratia.net:soa:core")]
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

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Plain field with no change notification; Feature is not checked for null here.
        /// </summary>
        private Feature feature = null;
        [XmlElement("Feature", Namespace = "urn:obratia.net:soa:core")]
        public Feature Feature { get { return feature; } set { feature = value; } }
    }
    #endregion

    #region Process

    /// <summary>
    /// Collection of parameters and process directive, suitable for process directive.
    /// </summary>
    [Serializable]
    [XmlRoot("Process", Namespace = "urn:obratia.net:soa:core")]
    public class Process : Component
    {
        #region Construction

        /// <summary>
        /// Default constructor remains visible although discouraged
        /// </summary>
        public Process()
        {
            // Assigned through the property so collection changes on Filters are announced as a
            // change of Filters on the process.
            Filters = new ObservableCollection<Filter>();
        }

        #endregion

        /// <summary>
        /// 
        /// Filters
        /// </summary>
        private ObservableCollection<Filter> filters;

        [XmlElement("Filter", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Filter> Filters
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

                filters.CollectionChanged += new NotifyCollectionChangedEventHandler(FiltersCollectionChanged);
            }
        }

        /// <summary>
        /// Filters collection changed event handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Filter's collection event data</param>
        private void FiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //
            //	Declare the property change for the 
            //	complete collection.
            //
            OnPropertyChanged("Filters");

            // Only added filters are subscribed; filters present when the list is assigned do not
            // report their own edits.
            if (e.NewItems != null)
            {
                foreach (Filter filter in e.NewItems)
                    filter.PropertyChanged += new PropertyChangedEventHandler(FilterPropertyChanged);
            }
        }

        /// <summary>
        /// Filter's prop;erty changed event handler
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Filter's collection event data</param>
        private void FilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Filters");
        }

    }
    #endregion

    /// <summary>
    /// A possible exception occurring on a switch operation that encounters an item of an unexpected type.
    /// </summary>
    [Serializable]
    public class ItemTypeNotCompatibleException : System.ApplicationException
    {
        // Required default constructor
        public ItemTypeNotCompatibleException() { }
        public ItemTypeNotCompatibleException(string message) : base(message) { }
        /// <summary>
        /// The serialization constructor lets the exception cross serialization boundaries such as
        /// WCF or remoting.
        /// </summary>
        protected ItemTypeNotCompatibleException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public ItemTypeNotCompatibleException(string message, Exception inner) : base(message, inner) { }
    }
}
