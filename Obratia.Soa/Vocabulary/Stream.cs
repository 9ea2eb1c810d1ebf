/*
 * Models a media stream component with an essence type, an optional enabled flag, a processor GUID
 * and three observable child collections: codecs, filters and selections. The Codec GUID names the
 * chosen entry in Codecs, and SelectedCodec resolves or sets that choice by scanning the
 * collection. Each collection, and each item added to it later, reports changes under the
 * collection's property name. PruneForExtract strips unchosen codecs, disabled filters and
 * unchosen selection collections. The Upgrade overloads carry this stream's settings onto a target
 * stream the caller supplies, matching codecs, filters and selections between the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [XmlRoot("Stream", Namespace = "urn:obratia.net:soa:core")]
    public class Stream : Component
    {
        private EssenceType essence;
        private bool? enabled;
        private Guid codec = Guid.Empty;
        private ObservableCollection<Selection> selections;
        private ObservableCollection<Codec> codecs;
        private Guid processor = Guid.Empty;
        private ObservableCollection<Filter> filters;

        public Stream()
            : base()
        {
            // Assigning through the properties hooks CollectionChanged on each new collection, so
            // later additions raise notifications and get their own subscriptions.
            Selections = new ObservableCollection<Selection>();
            Codecs = new ObservableCollection<Codec>();
            Filters = new ObservableCollection<Filter>();
        }

        public override void PruneForExtract()
        {
            base.PruneForExtract();

            foreach (Selection selection in Selections)
            {
                if (selection.Collections != null)
                {
                    // The predicate matches each collection whose Identifier differs from the
                    // selection's Collection. Unlike in Codec.PruneForExtract, the remaining
                    // collections are not pruned further here.
                    selection.Collections = selection.Collections.Remove(s => s.Identifier != selection.Collection);
                }                
            }

            if (Codecs != null)
            {
                // The predicate matches every codec other than the one named by the Codec GUID.
                // The result is assigned through the Codecs setter, which raises "Codecs" and
                // hooks the collection if it is a new instance.
                this.Codecs = Codecs.Remove(c => c.Identifier != this.Codec);
            }

            foreach (var codec in Codecs)
            {
                codec.PruneForExtract();
            }

            if (Filters != null)
            {
                // Filters are matched on their own Enabled flag, not on this stream's, and the
                // filters left are pruned next.
                this.Filters = Filters.Remove(f => !f.Enabled);
            }
            foreach (Filter filter in Filters)
            {
                filter.PruneForExtract();
            }
        }

        [XmlAttribute("essence", Namespace = "urn:obratia.net:soa:core")]
        public EssenceType Essence
        {
            get { return essence; }
            set
            {
                if (essence == value) return;
                essence = value;
                OnPropertyChanged("Essence");
            }
        }

        #region enabled

        /// <summary>
        /// Enabled is tri-state: null means the attribute was absent or unreadable, and null is
        /// serialized as no attribute.
        /// </summary>
        [XmlIgnore]
        public bool? Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                if (enabled == value) return;
                enabled = value;
                OnPropertyChanged("Enabled");
            }
        }

        [XmlAttribute("enabled", Namespace = "urn:obratia.net:soa:core")]
        public string EnabledValue
        {
            get
            {
                if (!enabled.HasValue)
                    return null;

                return XmlConvert.ToString(enabled.Value);
            }
            set
            {
                try
                {
                    // XmlConvert.ToBoolean throws on null or unrecognized text; that case is
                    // caught and leaves Enabled null. Writing the field directly raises no
                    // "Enabled" notification.
                    enabled = XmlConvert.ToBoolean(value);
                }
                catch (Exception)
                {
                    enabled = null;
                }
            }
        }

        #endregion

        #region codec

        [XmlAttribute("codec", Namespace = "urn:obratia.net:soa:core")]
        public Guid Codec
        {
            get { return codec; }
            set
            {
                if (codec == value) return;
                codec = value;
                // SelectedCodec is computed from this GUID, so both names are announced on every
                // real change.
                OnPropertyChanged("Codec");
                OnPropertyChanged("SelectedCodec");
            }
        }

        [SoaSelectionAccessor]
        [XmlIgnore]
        public Codec SelectedCodec
        {
            get
            {
                // Returns the first codec whose Equals accepts the stored GUID, or null when
                // codecs is null or nothing matches.
                if (codecs == null) return null;
                foreach (Codec codec in codecs)
                {
                    if (codec.Equals(this.codec))
                        return codec;
                }
                return null;
            }
            set
            {
                if (codecs == null)
                {
                    this.Codec = Guid.Empty;
                    return;
                }
                // The loop has no break, so when several codecs equal the value the last one wins.
                // No match, or a null Codecs collection, sets Codec to Guid.Empty, and setting
                // Codec raises both notifications.
                Guid foundCodec = Guid.Empty;
                foreach (Codec codec in codecs)
                {
                    if (codec.Equals(value))
                        foundCodec = codec.Identifier;

                }
                this.Codec = foundCodec;
            }
        }

        [SoaExclusiveCollection]
        [XmlElement("Codec", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Codec> Codecs
        {
            get
            {
                return codecs;
            }
            set
            {
                if (Object.ReferenceEquals(codecs, value)) return;
                codecs = value;
                OnPropertyChanged("Codecs");

                if (codecs == null) return;
                codecs.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(CodecsCollectionChanged);
            }
        }

        void CodecsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Codecs");

            if (e.NewItems != null)
            {
                foreach (object codec in e.NewItems)
                {
                    ((Codec)codec).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CodecPropertyChanged);
                }
            }
        }

        void CodecPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("Codecs");
        }

        #endregion

        #region processor

        [XmlAttribute("processor", Namespace = "urn:obratia.net:soa:core")]
        public Guid Processor
        {
            get { return processor; }
            set
            {
                if (processor == value) return;
                processor = value;
                OnPropertyChanged("Processor");
            }
        }

        [XmlIgnore]
        public List<Filter> EnabledFilters
        {
            get
            {
                // Builds a new list on every read, so adding to the result does not change
                // Filters; the list is empty when filters is null.
                List<Filter> enabledFilters = new List<Filter>();
                if (filters == null) return enabledFilters;
                foreach (Filter filter in filters)
                {
                    if (filter.Enabled)
                        enabledFilters.Add(filter);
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
                if (Object.ReferenceEquals(filters, value)) return;
                filters = value;
                OnPropertyChanged("Filters");

                if (filters == null) return;
                filters.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(FiltersCollectionChanged);
            }
        }

        void FiltersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Filters");

            if (e.NewItems != null)
            {
                foreach (object filter in e.NewItems)
                {
                    ((Filter)filter).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(FilterPropertyChanged);
                }
            }
        }

        void FilterPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Filters");
        }



        #endregion

        [XmlElement("Selection", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Selection> Selections
        {
            get
            {
                return selections;
            }
            set
            {
                if (Object.ReferenceEquals(selections, value)) return;
                selections = value;
                OnPropertyChanged("Selections");

                if (selections == null) return;
                selections.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(SelectionsCollectionChanged);
            }
        }

        void SelectionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Selections");

            if (e.NewItems != null)
            {
                foreach (object selection in e.NewItems)
                {
                    ((Selection)selection).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(SelectionPropertyChanged);
                }
            }
        }

        void SelectionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Selections");
        }

        



        /// <summary>
        /// Create a deep clone of this object using a new instance of the passed in stream
        /// </summary>
        public Stream Upgrade( Stream newStream, List<Filter> filters, ParameterResolverHandlerType parameterResolver, CollectionResolverHandlerType collectionResolver )
        {
            // newStream is itself the clone. Enabled is forced to true and the processor, codec
            // GUID, name and instance are copied onto it before any check, so newStream is already
            // changed if a later exception is thrown.
            Stream clone = newStream;
            clone.Enabled = true;

            clone.Processor = this.Processor;
            clone.Codec = this.Codec;
            clone.Name = this.Name;
            clone.Instance = this.Instance;

            // The check compares against newStream's own Essence, which is not copied, so
            // differing essence types stop the upgrade.
            if (Essence != newStream.Essence)
                throw new ApplicationException(string.Format("Stream: {0} does not match the essence type of the target stream.", newStream.Name));

            // The Codec GUID was copied first so that SelectedCodec can resolve it against the
            // target's Codecs. A target that lacks this stream's chosen codec stops the upgrade.
            if ( clone.SelectedCodec == null )
                throw new ApplicationException(string.Format("Stream: {0} does not contain the CODEC: {1}.", newStream.Name, this.SelectedCodec.Name));

            clone = (Stream)base.Upgrade(clone, parameterResolver, collectionResolver);
            
            // The upgraded codec is assigned back through SelectedCodec. That setter looks it up
            // among clone.Codecs and sets clone.Codec to its Identifier, or to Guid.Empty when it
            // is not found.
            clone.SelectedCodec = this.SelectedCodec.Upgrade(clone.SelectedCodec, parameterResolver, collectionResolver);

            foreach (Filter filter in Filters)
            {               
                // Filter definitions come from the supplied list and are matched by Identifier.
                // Each match is copied with Clone, upgraded with this stream's filter values and
                // appended to the clone's Filters. The list must be non-null and hold an entry for
                // every filter this stream has.
                var dependentFilter = filters.FirstOrDefault(F => F.Identifier == filter.Identifier);
                if ( dependentFilter == null )
                    throw new ApplicationException(String.Format("Unable to upgrade, filter {0} does not exist", filter.Name));

                var tempFilter = (Filter)dependentFilter.Clone();
                var targetFilter = filter.Upgrade(tempFilter, parameterResolver, collectionResolver);
                clone.Filters.Add(targetFilter);
            }

            foreach (var selection in Selections)
            {
                // Each selection of this stream needs a same-named counterpart in the clone,
                // compared case-insensitively under the current culture, or an
                // ApplicationException is thrown. Matched pairs are upgraded with the same
                // resolvers.
                var result = clone.Selections.FirstOrDefault(S => S.Name.Equals(selection.Name, StringComparison.CurrentCultureIgnoreCase));
                if (result == null )
                    throw new ApplicationException(String.Format("The Filter: {0} is missing a child: {1}.", this.Name, selection.Name));
             
                result = selection.Upgrade(result, parameterResolver, collectionResolver);
            }

            return clone;
        }

        /// <summary>
        /// Create a deep clone of this object using a new instance of the passed in stream
        /// </summary>
        public Stream Upgrade( Stream newStream )
        {
            // These three arguments select the overload that takes resolvers; the filter-list
            // overload needs four.
            return this.Upgrade(newStream, null, null);
        }

        /// <summary>
        /// Create a deep clone of this object using a new instance of the passed in stream
        /// </summary>
        public Stream Upgrade( Stream newStream, ParameterResolverHandlerType parameterResolver )
        {
            return this.Upgrade(newStream, parameterResolver, null);
        }

        /// <summary>
        /// Create a deep clone of this object using a new instance of the passed in stream
        /// </summary>
        public Stream Upgrade( Stream newStream, ParameterResolverHandlerType parameterResolver, CollectionResolverHandlerType collectionResolver )
        {
            // As in the filter-list overload, newStream is changed in place: Enabled becomes true
            // and Processor is copied before anything can fail.
            Stream clone = newStream;
            clone.Enabled = true;

            clone.Processor = this.Processor;

            // The codec GUID is carried over only when this stream resolves a selected codec;
            // otherwise the target keeps the Codec it already had.
            if (SelectedCodec != null)
            {
                //NOTE: this is technically a "hack", but we only have tow cases of it
                if (Codec == new Guid("{2DB63EE4-C5D5-4866-88FB-94CE441569B4}"))
                {
                    // Two specific source codec identifiers are replaced by fixed target
                    // identifiers, and every other identifier is copied unchanged.
                    clone.Codec = new Guid("{1B0C6B48-9AE8-4330-8642-E719433A4AEF}");
                }
                else if (Codec == new Guid("{E5FF91E0-56A5-4F08-BFB0-C935A0ECE4D0}"))
                {
                    clone.Codec = new Guid("{AB1636B0-DD0B-4EBC-8D08-36FFC8D37618}");
                }
                else
                {
                    clone.Codec = this.Codec;
                }
            }
            
            clone.Name = this.Name;
            clone.Instance = this.Instance;

            // A mismatch stops the upgrade only after the name, instance and codec have already
            // been written to newStream.
            if (Essence != newStream.Essence)
                throw new ApplicationException(string.Format("Stream: {0} does not match the essence type of the target stream.", newStream.Name));

            // clone.SelectedCodec may be null for some input types (such as SRT, no available codec in DS)
            clone = (Stream)base.Upgrade(clone, parameterResolver, collectionResolver);
            // When the target resolves its codec, that codec is upgraded from this stream's
            // selected codec if there is one. Otherwise, if the target's Codec GUID is non-empty
            // and Codecs holds exactly one entry, that entry is selected. For example, a target
            // whose Codec names an identifier missing from a one-entry list ends up pointing at
            // that entry. With more entries, or an empty Codec, no codec is selected.
            if (clone.SelectedCodec != null)
            {
                if (this.SelectedCodec != null)
                    clone.SelectedCodec = this.SelectedCodec.Upgrade(clone.SelectedCodec, parameterResolver, collectionResolver);
            }
            else if ((clone.Codec != Guid.Empty) && (clone.Codecs.Count == 1) && (clone.Codecs[0] != null))
            {
                // try selecting the first codec available in Codecs
                clone.Codec = clone.Codecs[0].Identifier;
                if (clone.SelectedCodec != null && this.SelectedCodec != null)
                {
                    clone.SelectedCodec = this.SelectedCodec.Upgrade(clone.SelectedCodec, parameterResolver, collectionResolver);
                }
            }

            foreach (Filter filter in Filters)
            {
                // Filters are looked up by Identifier in newStream.Filters, and the matching entry
                // is passed as the upgrade target. Nothing is added to the collection, and a
                // filter of this stream with no counterpart stops the upgrade.
                var dependentFilter = newStream.Filters.FirstOrDefault(F => F.Identifier == filter.Identifier);
                if ( dependentFilter == null )
                    throw new ApplicationException(String.Format("Unable to upgrade, filter {0} does not exist", filter.Name));

                filter.Upgrade(dependentFilter, parameterResolver, collectionResolver);
            }

            foreach (var selection in Selections)
            {
                // Selections are matched by name as in the filter-list overload, and a missing one
                // throws.
                var result = clone.Selections.FirstOrDefault(S => S.Name.Equals(selection.Name, StringComparison.CurrentCultureIgnoreCase));
                if ( result == null )
                    throw new ApplicationException(String.Format("The Filter: {0} is missing a child: {1}.", this.Name, selection.Name));
             
                result = selection.Upgrade(result, parameterResolver, collectionResolver);
            }

            return clone;
        }


        public override bool Equals(object other)
        {
            // An EssenceType argument is compared with this stream's essence, so a stream can be
            // tested directly against an essence value.
            if (other is EssenceType)
            {
                EssenceType comp = (EssenceType)other;
                return comp.Equals(this.essence);
            }
            else if (other is Stream)
            {
                Stream comp = other as Stream;
                // Streams with the same Identifier are equal only if their Instance values match.
                // Reading Instance creates a value when it is empty, so two such streams that
                // never had an instance set compare unequal. Streams with different identifiers
                // fall through to base equality.
                if (Identifier.Equals(comp.Identifier))
                {
                    return Instance.Equals(comp.Instance);
                }
            }
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
