/*
 * Describes one converter through three observable lists (decode streams, encode streams, filters)
 * plus an essence type, an order and a multi-pass flag. The list setters and handlers wire change
 * notification so that adding an item, or any property change on a watched item, is raised as a
 * change of the owning list's property name. Upgrade fills the converter returned by the base
 * Upgrade with this converter's order and flag, then hands each enabled stream and filter to the
 * entry it matches there. PruneForExtract drops disabled streams and filters and then prunes what
 * remains.
 */
namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Collections.Specialized;
    using System.Xml.Serialization;
    using Obratia.Soa.Constants;
    
    /// <summary>
    /// Maps Item to Stream(s) and Filter(s).
    /// Used to manipulation of content, placed in
    /// 'Stream' elements (of 'StreamList'), converters
    /// describe how items 'target' can be manipulateded.
    /// </summary>
    [Serializable]
    [XmlRoot("Converter", Namespace = Schema.Core)]
    [ComponentKind("{6EB2923B-0C09-4D32-A2C9-82B8C74DAA2D}")]
    [XmlInclude(typeof(InsertSegmentFilter))]
    [System.Runtime.Serialization.KnownType(typeof(InsertSegmentFilter))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(Obratia.Soa.Vocabulary.Stream))]
    public class Converter : Component, IOrderable
    {
        // Fields
        private ObservableCollection<Stream> decodeStreams;
        private ObservableCollection<Stream> encodeStreams;
        private ObservableCollection<Filter> filters;
        /// <summary>
        /// Starts as Video; the Essence setter below raises a change only when a different value is
        /// assigned.
        /// </summary>
        private EssenceType essence = EssenceType.Video;
        /// <summary>
        /// Starting Order is -1 until it is set or read from the order attribute.
        /// </summary>
        private int order = -1;
        private bool multiPassCapable;

        // Constructor
        /// <summary>
        /// Initializes a new instance of the Converter class.
        /// </summary>
        public Converter(bool multiPassCapable)
        {
            // Assigned through the properties, not the fields, so each setter hooks
            // CollectionChanged on the new list; writing the fields directly would leave later
            // additions unreported.
            this.Filters = new ObservableCollection<Filter>();
            this.DecodeStreams = new ObservableCollection<Stream>();
            this.EncodeStreams = new ObservableCollection<Stream>();
            this.MultiPassCapable = multiPassCapable;
        }

        /// <summary>
        /// Parameterless form for the XML serializer, which needs one; it leaves multi-pass off.
        /// </summary>
        public Converter()
            : this(false)
        {
        }

        // Properties
        [XmlAttributeAttribute("multipasscapable", Namespace = Schema.Core)]
        public bool MultiPassCapable
        {
            get { return this.multiPassCapable; }
            set { this.multiPassCapable = value; }
        }

        [XmlAttribute("essence", Namespace = Schema.Core)]
        public EssenceType Essence
        {
            get
            {
                return this.essence;
            }

            set
            {
                // Equal values return early, so listeners get no change for a repeated assignment.
                if (this.essence == value)
                {
                    return;
                }

                this.essence = value;
                this.OnPropertyChanged("Essence");
            }
        }

        /// <summary>
        /// Handles collection of decode streams changes
        /// </summary>
        [XmlElement("DecodeStream", Namespace = Schema.Core)]
        public ObservableCollection<Stream> DecodeStreams
        {
            get { return this.decodeStreams; }
            set
            {
                // Same instance: nothing to rewire and nothing to report.
                if (this.decodeStreams == value)
                {
                    return;
                }

                // Detaches from each item of the outgoing list so their later changes no longer
                // surface as DecodeStreams changes here.
                if (decodeStreams != null)
                {
                    foreach (INotifyPropertyChanged n in decodeStreams)
                    {
                        n.PropertyChanged -= DecodeStreamPropertyChanged;
                    }
                }

                this.decodeStreams = value;
                this.OnPropertyChanged("DecodeStreams");
                // A null list is allowed and leaves nothing attached.
                if (decodeStreams == null)
                {
                    return;
                }

                // Items already in the assigned list must be hooked here, because
                // CollectionChanged only reports items added afterwards.
                foreach (INotifyPropertyChanged n in decodeStreams)
                {
                    n.PropertyChanged += DecodeStreamPropertyChanged;
                }

                // Later additions are hooked by DecodeStreamsCollectionChanged.
                decodeStreams.CollectionChanged += DecodeStreamsCollectionChanged;
            }
        }

        /// <summary>
        /// Handles collection of decode streams changes
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void DecodeStreamsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raised for every kind of change, removals and moves included.
            this.OnPropertyChanged("DecodeStreams");
            // NewItems is null for removals and resets, so only added items get hooked; each must
            // implement INotifyPropertyChanged, since the foreach casts it.
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged n in e.NewItems)
                {
                    n.PropertyChanged += DecodeStreamPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Handles decode stream changed in decode streams collection
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void DecodeStreamPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any decode stream is reported under the single name
            // DecodeStreams, so listeners only need to watch the list name.
            this.OnPropertyChanged("DecodeStreams");
        }

        /// <summary>
        /// Handles collection of encode streams changes
        /// </summary>
        [XmlElement("EncodeStream", Namespace = Schema.Core)]
        public ObservableCollection<Stream> EncodeStreams
        {
            get { return this.encodeStreams; }
            set
            {
                // Mirrors DecodeStreams: same-instance guard, detach from old items, attach to
                // items present and to later additions.
                if (this.encodeStreams == value)
                {
                    return;
                }

                if (encodeStreams != null)
                {
                    foreach (INotifyPropertyChanged n in encodeStreams)
                    {
                        n.PropertyChanged -= EncodeStreamPropertyChanged;
                    }
                }

                this.encodeStreams = value;
                this.OnPropertyChanged("EncodeStreams");
                if (encodeStreams == null)
                {
                    return;
                }

                foreach (INotifyPropertyChanged n in encodeStreams)
                {
                    n.PropertyChanged += EncodeStreamPropertyChanged;
                }

                // Later additions are hooked by EncodeStreamsCollectionChanged.
                encodeStreams.CollectionChanged += EncodeStreamsCollectionChanged;
            }
        }

        /// <summary>
        /// Handles collection of encode streams changes
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void EncodeStreamsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnPropertyChanged("EncodeStreams");
            // Same as the decode handler: only added items are hooked, and each must implement
            // INotifyPropertyChanged.
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged n in e.NewItems)
                {
                    n.PropertyChanged += EncodeStreamPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Handles encode stream changed in encode streams collection
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void EncodeStreamPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every encode stream property change is reported as EncodeStreams.
            this.OnPropertyChanged("EncodeStreams");
        }

        /// <summary>
        /// Handles collection of filters changes
        /// </summary>
        [XmlElement("Filter", Namespace = Schema.Core)]
        public ObservableCollection<Filter> Filters
        {
            get { return this.filters; }
            set
            {
                if (this.filters == value)
                {
                    return;
                }

                this.filters = value;
                this.OnPropertyChanged("Filters");
                // Null is accepted, leaving no CollectionChanged hook.
                if (filters == null)
                {
                    return;
                }

                filters.CollectionChanged += FiltersCollectionChanged;
            }
        }

        /// <summary>
        /// Handles collection of filters changes
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void FiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnPropertyChanged("Filters");
            // Added filters are hooked so their property changes surface as Filters; removals and
            // resets carry no NewItems.
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged n in e.NewItems)
                {
                    n.PropertyChanged += FilterPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Handles filter changed in filters collection
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void FilterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("Filters");
        }

        /// <summary>
        /// Gets or sets Order
        /// </summary>
        [XmlAttribute("order", Namespace = Schema.Core)]
        public int Order
        {
            get { return this.order; }
            set
            {
                // Equal values return early, so no change is raised.
                if (value == order)
                {
                    return;
                }

                this.order = value;
                this.OnPropertyChanged("Order");
            }
        }

        /// <summary>
        /// Upgrades matching values from the given converter into this one.
        /// <param name="newConverter">Converter config element to be applied.</param>
        /// </summary>
        public Converter Upgrade(Converter newConverter)
        {
            // The base Upgrade returns the converter to fill; the cast throws if it is not a
            // Converter.
            Converter upgraded = (Converter)base.Upgrade(newConverter);
            //
            // element values
            //
            upgraded.Order = this.Order;
            // Order and MultiPassCapable come from this converter, replacing whatever the upgraded
            // one held.
            upgraded.MultiPassCapable = this.MultiPassCapable;
            // encode streams
            foreach (Stream s in this.EncodeStreams)
            {
                // Only enabled streams carry over; a disabled one leaves its counterpart in
                // upgraded untouched.
                if (s.Enabled == true)
                {
                    // Encode streams match on Identifier alone, and the first match is used.
                    Stream existing = upgraded.EncodeStreams.FirstOrDefault(e => e.Identifier == s.Identifier);
                    if (existing != null)
                    {
                        // The matched stream is handed to this stream's own Upgrade; an encode
                        // stream with no match is dropped.
                        existing = s.Upgrade(existing);
                    }
                }
            }
            // decode streams
            foreach (Stream s in this.DecodeStreams)
            {
                // Decode streams must match on both Identifier and Essence; a stream with
                // identifier X and Audio essence does not match an X with Video essence.
                if (s.Enabled == true)
                {
                    // A DoVi stream may be located in the DecodeStreams list rather than the EncodeStreams,
                    // so the DecodeStreams are checked for it as well.
                    Stream existing = upgraded.DecodeStreams.FirstOrDefault(e => (e.Identifier == s.Identifier && e.Essence == s.Essence));
                    if (existing == null)
                    {
                        // if the regular decode stream lookup fails, look for the DoVi stream.
                        if (s.Essence == EssenceType.DoVi)
                        {
                            // Fallback for DoVi-essence streams only: a DoVi stream whose own
                            // identifier has no match in upgraded is paired with the entry that
                            // has this fixed identifier and DoVi essence.
                            System.Guid DoviStream = new System.Guid("{9978568A-CE01-42A9-B454-125CBDB938DF}");
                            existing = upgraded.DecodeStreams.FirstOrDefault(e => (e.Identifier == DoviStream && e.Essence == EssenceType.DoVi));
                        }
                        
                        // No matching stream, so this stream is skipped.
                        if (existing == null)
                        {
                            // Neither lookup matched, so this decode stream is not applied.
                            continue;
                        }
                    }
                    // The match, found directly or by fallback, is handed to this stream's
                    // Upgrade.
                    existing = s.Upgrade(existing);
                }
            }
            // filters
            foreach (Filter f in this.Filters)
            {
                // Only enabled filters carry over; disabled ones leave their counterpart
                // unchanged.
                if (f.Enabled)
                {
                    // Filters match on Identifier first.
                    Filter existing = upgraded.Filters.FirstOrDefault(e => e.Identifier == f.Identifier);
                    if (existing == null)
                    {
                        // Fallback match needs the same name, ignoring case under the current
                        // culture, and the same Order: a filter named Crop at order 2 matches crop
                        // at order 2 but not crop at order 3.
                        existing = upgraded.Filters.FirstOrDefault(e => e.Name.Equals(f.Name, StringComparison.CurrentCultureIgnoreCase) && e.Order == f.Order);
                    }

                    if (existing != null)
                    {
                        // The matched filter takes this filter's Processors before this filter's
                        // Upgrade is applied to it.
                        existing.Processors = f.Processors;
                        existing = f.Upgrade(existing);
                    }
                }
            }
            // Returns the converter produced by the base Upgrade, not this one, so this
            // converter's lists keep their entries.
            return upgraded;
        }

        public override void PruneForExtract()
        {
            // The base prunes its own members before the lists here are pruned.
            base.PruneForExtract();
            if (DecodeStreams != null)
            {
                // The result of Remove is assigned back through the property, so the setter's
                // detach and attach steps apply if a different list comes back; only the entries
                // kept are pruned further.
                DecodeStreams = DecodeStreams.Remove(s => (s.Enabled == false));
                foreach (var stream in DecodeStreams)
                {
                    stream.PruneForExtract();
                }
            }
            if (EncodeStreams != null)
            {
                // Same pruning for encode streams: disabled ones go, the rest prune themselves.
                EncodeStreams = EncodeStreams.Remove(s => (s.Enabled == false));
                foreach (var stream in EncodeStreams)
                {
                    stream.PruneForExtract();
                }
            }
            if (Filters != null)
            {
                // Disabled filters are removed and each remaining filter prunes itself.
                Filters = Filters.Remove(f => f.Enabled == false);
                foreach (var filter in Filters)
                {
                    filter.PruneForExtract();
                }            
            }
        }
    }
}
