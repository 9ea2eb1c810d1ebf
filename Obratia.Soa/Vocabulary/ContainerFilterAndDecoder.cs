/*
 * Defines XML-serializable model classes for containers, filter groups, filters, assemble filters
 * and decoders, plus a list that finds decoders by Guid. Property setters compare before assigning
 * and raise OnPropertyChanged. Collection setters hook CollectionChanged, so added children and
 * their own property changes surface as a collection-level notification on the owner. The Upgrade
 * methods carry this object's settings into a newer definition passed in. They match child
 * selections and streams by name or identifier, and throw ApplicationException when a required
 * match is missing. PruneForExtract strips disabled streams and unselected collections from a
 * container.
 */
namespace Obratia.Soa.Vocabulary
{

  using System;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.Xml.Serialization;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.ComponentModel;
  using System.IO;
  using System.Xml;
  using System.Text;

  /// <summary>
  /// Refers to a decoder either by Guid (an attribute) or by an inline Decoder element. It also
  /// holds file-matching pattern, regular-expression and extension strings, plus streams and
  /// selections whose changes are re-raised as "Streams" or "Selections".
  /// </summary>
  [Serializable()]
  [XmlRoot("Container", Namespace=Constants.Schema.ProcessorNamespace)]
  public class Container : Component
  {
  	#region Construction
    /// <summary>
    /// Assigning through the property setters rather than the fields attaches the CollectionChanged
    /// handlers from the start.
    /// </summary>
    public Container()
    {
      this.Streams = new ObservableCollection<Stream>();
      this.Selections = new ObservableCollection<Selection>();
    }

    /// <summary>
    /// The base pruning runs first. The Streams collection is then replaced by the result of
    /// removing disabled streams, and each remaining stream is pruned in turn.
    /// </summary>
    public override void PruneForExtract()
    {
      base.PruneForExtract();

      if (this.Streams != null)
      {
        // The result is assigned through the Streams setter, so change handlers are attached to
        // the returned collection.
        this.Streams = this.Streams.Remove(s => s.Enabled == false);

        foreach (var stream in this.Streams)
        {
          stream.PruneForExtract();
        }
      }
      foreach (var selection in this.Selections)
      {
        // Selections without collections are skipped. Otherwise only the collection whose
        // Identifier equals selection.Collection is kept; with collections X, Y, Z and Collection
        // set to Y, only Y remains.
        if (selection.Collections != null)
          selection.Collections = selection.Collections.Remove(s => s.Identifier != selection.Collection);
      }
    }
    #endregion

    private string pattern;
    private string regularExpression;
    private string extensions;
    private ObservableCollection<Stream> streams;
    private ObservableCollection<Selection> selections;
    /// <summary>
    /// Guid.Empty stands for "no decoder referenced".
    /// </summary>
    private Guid decoderIdentifier = Guid.Empty;
    private Decoder decoder;

    #region Properties
    /// <summary>
    /// Read-only view of the raw Guid; it can only be set through the DecoderIdentifier string.
    /// </summary>
    public Guid Decoder { get { return this.decoderIdentifier; } }

    /// <summary>
    /// The string form is what XmlSerializer reads and writes for the decoder attribute.
    /// </summary>
    [XmlAttribute("decoder", Namespace = Constants.Schema.ProcessorNamespace)]
    public string DecoderIdentifier
    {
      get
      {
        // Returning null for Guid.Empty lets XmlSerializer omit the attribute entirely.
        if ( this.decoderIdentifier != Guid.Empty ) {
          return this.decoderIdentifier.ToString();
        }
        return null;
      }

      set
      {
        // The Guid constructor throws on null or malformed text; either case falls back to
        // Guid.Empty instead of failing deserialization. No PropertyChanged is raised by this
        // setter.
        try {
          this.decoderIdentifier = new Guid(value);
        } catch (Exception) {
          this.decoderIdentifier = Guid.Empty;
        }
      }
    }

    [XmlElement("Decoder", Namespace = Constants.Schema.ProcessorNamespace)]
    public Decoder DecoderDefinition
    {
      get { return this.decoder; }
      set {
        // Reference comparison, so assigning the same instance again raises nothing.
        if (this.decoder == value) { return; }
        this.decoder = value;
        OnPropertyChanged("DecoderDefinition");
      }
    }

    [XmlAttribute("pattern", Namespace=Constants.Schema.ProcessorNamespace)]
    public string Pattern {
      get { return pattern; }
      set
      {
        // string.Compare treats two nulls as equal, so clearing an already null pattern raises no
        // notification.
        if(string.Compare(pattern, value) == 0) return;
        pattern = value;
        OnPropertyChanged("Pattern");
      }
    }
    [XmlAttribute("regular", Namespace=Constants.Schema.ProcessorNamespace)]
    public string Regular {
      get { return regularExpression; }
      set
      {
        if (string.Compare(regularExpression, value) == 0) return;
        regularExpression = value;
        OnPropertyChanged("Regular");
      }
    }

    [XmlAttribute("extensions", Namespace=Constants.Schema.ProcessorNamespace)]
    public string Extensions {
      get { return extensions; }
      set
      {
        if (string.Compare(extensions, value) == 0) return;
        extensions = value;
        OnPropertyChanged("Extensions");
      }
    }

    /// <summary>
    /// Prefers a parameter found through the indexer under the container-extension identifier. If
    /// that parameter exists but its Value is not a string, the result is null rather than the
    /// fallback.
    /// </summary>
    [XmlIgnore]
    public string Extension
    {
      get
      {
        var parameter = this[Obratia.Soa.Constants.Schema.ContainerExtensionParameterIdentifier];

        if (parameter != null) {
          return parameter.Value as string;
        }
        // Falls back to the first configured extension; "mxf|mov,mp4" yields "mxf".
        return GetExtension();
      }
    }

    public string[] GetExtensions()
    {
      if (this.extensions == null)
        return null;
      // Both '|' and ',' separate entries: "mxf|mov,mp4" gives ["mxf", "mov", "mp4"]. An empty
      // string gives one empty entry, and adjacent separators give empty entries.
      return this.extensions.Split(new char [] {'|', ','});
    }
    public string GetExtension()
    {
      var exts = GetExtensions();
      if (exts == null || exts.Length == 0) {
        return null;
      }
      return exts[0];
    }

    /// <summary>
    /// Builds a new list on each read, so changing the returned list does not change Streams. With
    /// no collection it returns an empty list rather than null.
    /// </summary>
    [XmlIgnore]
    public List<Stream> EnabledStreams
    {
      get
      {
        var list = new List<Stream>();
        if (this.streams == null)
          return list;
        foreach (var stream in this.streams)
          if ( stream.Enabled != false )
            list.Add( stream );
        return list;
      }
    }

    [XmlElement("Stream", Namespace=Constants.Schema.ProcessorNamespace)]
    public ObservableCollection<Stream> Streams {
      get { return streams; }
      set
      {
        if (this.streams == value) return;
        // Handlers are removed from the old items before the swap so those streams stop notifying
        // this container.
        if ( this.streams != null )
        {
          foreach (var item in this.streams)
            item.PropertyChanged -= StreamPropertyChanged;
        }
        this.streams = value;
        OnPropertyChanged("Streams");
        if ( this.streams == null ) return;
        // Existing items are hooked here because CollectionChanged only reports streams added
        // later.
        foreach (var item in this.streams)
          item.PropertyChanged += StreamPropertyChanged;
        streams.CollectionChanged += StreamsCollectionChanged;
      }
    }

    [XmlElement("Selection", Namespace=Constants.Schema.ProcessorNamespace)]
    public ObservableCollection<Selection> Selections {
      get { return this.selections; }
      set
      {
        if (this.selections == value)
          return;
        this.selections = value;
        OnPropertyChanged("Selections");
        // Only selections added after assignment get an item handler; items already in the
        // assigned collection are not hooked by this setter.
        if (this.selections != null)
          this.selections.CollectionChanged += this.SelectionsCollectionChanged;
      }
    }

    /// <summary>
    /// Re-raises "Selections" for any add, remove or move, and hooks each newly added selection so
    /// its own edits also surface.
    /// </summary>
    void SelectionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      this.OnPropertyChanged("Selections");
      if (e.NewItems != null)
        foreach (Selection selection in e.NewItems)
          selection.PropertyChanged += SelectionPropertyChanged;
    }

    void SelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("Selections");
    }

    void StreamsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      OnPropertyChanged("Streams");
      if (e.NewItems != null)
        foreach (Stream item in e.NewItems)
          item.PropertyChanged += StreamPropertyChanged;
    }

    void StreamPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("Streams");
    }
    #endregion

    #region Methods
    /// <summary>
    /// Delegates to the full overload with no parameter or collection resolver.
    /// </summary>
    public Container Upgrade(Container newContainer)
    {
      return Upgrade(newContainer, null, null);
    }

    /// <summary>
    /// The base upgrade produces the container that is returned. Every selection of this container
    /// must have a same-named selection in it, compared case-insensitively under the current
    /// culture, or an ApplicationException names the missing child. Each matched pair is upgraded
    /// with the given resolvers.
    /// </summary>
    public Container Upgrade(Container newContainer, ParameterResolverHandlerType parameterResolver, CollectionResolverHandlerType collectionResolver)
    {
      Container container = (Container) base.Upgrade(newContainer);

      // merge top-level parameter selections
      foreach (Selection selection in this.Selections)
      {
        Selection newSelection = container.Selections.FirstOrDefault(S => S.Name.Equals(selection.Name, StringComparison.CurrentCultureIgnoreCase));
        if (newSelection == null)
          throw new ApplicationException("The Container: " + container.Name + " is missing a child: " + selection.Name + ".");

        newSelection = selection.Upgrade(newSelection, parameterResolver, collectionResolver);
      }

      // upgrade streams
      foreach (var stream in container.Streams)
        stream.Enabled = false;
      // Every stream of the new container was just disabled. Each enabled stream here must then be
      // found in the new container by Identifier, or an ApplicationException names it, and its
      // settings are upgraded into that match.
      foreach (var stream in this.EnabledStreams)
      {
        if (stream.Enabled != false)
        {
          var newStream = container.Streams.FirstOrDefault(e => e.Identifier == stream.Identifier);
          if (newStream == null)
            throw new ApplicationException("Container: " + container.Name + " does not have a reference to stream: " + stream.Name);

          newStream = stream.Upgrade(newStream, parameterResolver, collectionResolver);
        }
      }

      return container;
    }
    #endregion
  }

  /// <summary>
  /// Groups filters under one enabled flag; a change to any filter added after assignment surfaces
  /// as "Filters".
  /// </summary>
  [Serializable()]
  [XmlRoot("FilterCollection", Namespace=Constants.Schema.ProcessorNamespace)]
  public class FilterCollection : Unique
  {
    #region Construction
    public FilterCollection()
    {
      this.Filters = new ObservableCollection<Filter>();
    }
    #endregion

    private bool enabled;
    private ObservableCollection<Filter> filters;

    #region Properties
    [XmlAttribute("enabled", Namespace=Constants.Schema.ProcessorNamespace)]
    public bool Enabled
    {
      get { return this.enabled; }
      set {
        if (this.enabled == value)
          return;
        this.enabled = value;
        OnPropertyChanged("Enabled");
      }
    }

    [XmlElement("Filter", Namespace=Constants.Schema.ProcessorNamespace)]
    public ObservableCollection<Filter> Filters
    {
      get { return this.filters; }
      set {
        // Reference check first, so reassigning the same collection neither notifies nor hooks
        // CollectionChanged twice.
        if (this.filters == value)
          return;
        this.filters = value;
        OnPropertyChanged("Filters");
        if (this.filters != null)
          this.filters.CollectionChanged += this.FiltersCollectionChanged;
      }
    }

    void FiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      this.OnPropertyChanged("Filters");
      if (e.NewItems != null)
        foreach (Filter filter in e.NewItems)
          filter.PropertyChanged += FilterPropertyChanged;
    }

    void FilterPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("Filters");
    }

    #endregion

  }

  /// <summary>
  /// A filter ordered by Order through CompareTo, with an essence, nested selections, an optional
  /// template parameter and a list of processor Guids.
  /// </summary>
  [Serializable()]
  [ComponentKind("6AAAB567-DB8D-4719-96EC-0DE40C6D58B2")]
  [XmlRoot("Filter", Namespace=Constants.Schema.ProcessorNamespace)]
  public class Filter : Component, IComparable, IOrderable, IEnableable
  {
    #region Construction
    public Filter()
    {
      this.Selections = new ObservableCollection<Selection>();
      this.Processors = new ObservableCollection<Guid>();
      // Guid.Empty is a placeholder so the list is never empty. The Processors getter drops it
      // once a real entry exists.
      this.processors.Add(Guid.Empty);
    }
    #endregion

    private Guid component = Guid.Empty;
    private EssenceType essence;
    private ObservableCollection<Selection> selections;
    private Parameter urlToTemplate;
    private bool enabled;
    private int order;
    private ObservableCollection<Guid> processors;

    #region Properties
    [XmlAttribute("component", Namespace=Constants.Schema.ProcessorNamespace)]
    public Guid Component
    {
      // Unlike the other setters, this raises no PropertyChanged.
      get { return this.component; }
      set
      {
        this.component = value;
      }
    }

    [XmlElement("Processor", Namespace=Constants.Schema.ProcessorNamespace)]
    public ObservableCollection<Guid> Processors
    {
      get
      {
        // The placeholder is removed on read. With [Empty, g], Count is 2, so Empty is removed and
        // [g] is returned. Reading can therefore modify the collection and raise its
        // CollectionChanged. Only the first Empty is removed.
        if ( this.processors.Count > 1 && this.processors.Contains(Guid.Empty) ) {
          this.processors.Remove(Guid.Empty);
        }
        return this.processors;
      }
      set
      {
        if (this.processors == value)
          return;
        this.processors = value;
        OnPropertyChanged("Processors");
      }
    }

    [XmlAttribute("essence", Namespace=Constants.Schema.ProcessorNamespace)]
    public EssenceType Essence
    {
      get { return this.essence; }
      set {
        if (this.essence == value)
          return;
        this.essence = value;
        OnPropertyChanged("Essence");
      }
    }

    [XmlElement("TemplateUrl", Namespace=Constants.Schema.ProcessorNamespace)]
    public Parameter UrlToTemplate
    {
      get
      {
        return urlToTemplate;
      }
      set
      {
        // The old parameter is unhooked before replacement and the new one hooked after, so only
        // the current parameter's edits raise "UrlToTemplate".
        if (urlToTemplate == value) { return; }

        if (urlToTemplate != null) {
          urlToTemplate.PropertyChanged -= new PropertyChangedEventHandler(urlToTemplate_PropertyChanged);
        }

        urlToTemplate = value;
        OnPropertyChanged("UrlToTemplate");

        if (urlToTemplate != null) {
          urlToTemplate.PropertyChanged += new PropertyChangedEventHandler(urlToTemplate_PropertyChanged);
        }
      }
    }

    [XmlElement("Selection", Namespace = Constants.Schema.ProcessorNamespace)]
    public ObservableCollection<Selection> Selections
    {
      get { return this.selections; }
      set
      {
        if (this.selections == value)
          return;
        this.selections = value;
        OnPropertyChanged("Selections");
        if (this.selections != null)
          this.selections.CollectionChanged += this.SelectionsCollectionChanged;
      }
    }

    [XmlAttribute("enabled", Namespace=Constants.Schema.ProcessorNamespace)]
    public bool Enabled
    {
      get { return this.enabled; }
      set {
        if (this.enabled == value)
          return;
        this.enabled = value;
        OnPropertyChanged("Enabled");
      }
    }

    [XmlAttribute("order", Namespace=Constants.Schema.ProcessorNamespace)]
    public int Order
    {
      get { return this.order; }
      set {
        // Order is the key CompareTo uses to sort filters.
        if (value == this.order)
          return;
        this.order = value;
        OnPropertyChanged("Order");
      }
    }
    #endregion

    #region Methods

    void urlToTemplate_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged("UrlToTemplate");
    }

    void SelectionsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      this.OnPropertyChanged("Selections");
      if (e.NewItems != null)
        foreach (Selection selection in e.NewItems)
          selection.PropertyChanged += SelectionPropertyChanged;
    }

    void SelectionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("Selections");
    }

    /// <summary>
    /// Syncs each stream-typed selection anywhere under this filter with the streams of the same
    /// essence. Unless nameUpdatesOnly is set, collections whose Identifier matches no stream
    /// Instance are removed and missing streams are inserted. Matching collections always take the
    /// stream's current name.
    /// </summary>
    public void UpdateStreamSelections(IEnumerable<Stream> allStreams, bool nameUpdatesOnly=false)
    {
      var streamSelections = GetStreamSelections();
      foreach (var streamSelection in streamSelections)
      {
        // ToList fixes the filtered order, and IndexOf below reads positions from it.
        var streams = allStreams.Where(stream => stream.Essence == streamSelection.StreamEssense).ToList();

        // The removal list is materialized with ToList before removing, so the collection is not
        // modified while being enumerated.
        if (!nameUpdatesOnly)
        {
          // Remove any collections that have been removed from the container
          streamSelection.Collections.Where(streamCollection => streams.FirstOrDefault(stream => stream.Instance == streamCollection.Identifier) == null).ToList().ForEach(streamCollection => streamSelection.Collections.Remove(streamCollection));
        }

        // Add/update any collections tht have been chanegd
        foreach (var stream in streams)
        {
          var collection = streamSelection.Collections.FirstOrDefault( streamCollection => streamCollection.Identifier == stream.Instance);
          if (collection != null)
          {
            collection.Name = stream.Name;
          }
          else
          {
            if (!nameUpdatesOnly)
            {
              // The position is taken within the filtered stream list. With streams [A, B, C] and
              // collections [A, C], B is inserted at index 1, giving [A, B, C]. Streams are
              // visited in order, so earlier ones are already present.
              int insertIndex = streams.IndexOf(stream);

              Stream newStream;
              // A template, when set, supplies the new entry's other settings by cloning;
              // otherwise a bare Stream is used.
              if (streamSelection.StreamTemplate != null)
                newStream = streamSelection.StreamTemplate.Clone() as Stream;
              else
                newStream = new Stream();
              // Identifier is set to the stream's Instance so the lookup above finds this entry on
              // the next sync.
              newStream.Identifier = stream.Instance;
              newStream.Instance = stream.Instance;
              newStream.Name = stream.Name;
              newStream.Essence = streamSelection.StreamEssense;

              streamSelection.Collections.Insert(insertIndex, newStream);
            }
          }
        }
      }
    }

    /// <summary>
    /// Collects matching selections in depth-first pre-order, starting from this filter.
    /// </summary>
    public IEnumerable<Selection> GetStreamSelections()
    {
      var selections = new List<Selection>();
      FindStreamSelections(selections, this);
      return selections;
    }

    private void FindStreamSelections(List<Selection> streamSelections, Collection collection)
    {
      // Selections whose StreamEssense is None are not added, but their child collections are
      // still searched.
      collection.ParameterSelections.ToList().ForEach(selection =>
      {
        if (selection.StreamEssense != EssenceType.None)
          streamSelections.Add(selection);

        selection.Collections.ToList().ForEach(c => FindStreamSelections(streamSelections, c));
      });
    }
    #endregion

    #region IUpgradable
    /// <summary>
    /// Delegates to the full overload with no resolvers.
    /// </summary>
    public Filter Upgrade(Filter newFilter)
    {
      return Upgrade(newFilter, null, null);
    }

    /// <summary>
    /// The filter named "GraphicsFactory" returns this old instance unchanged. Otherwise Enabled
    /// and Component are copied onto newFilter, essences must match, and the base upgrade runs. The
    /// template parameter and the top-level selections are then merged into newFilter.
    /// </summary>
    public Filter Upgrade(Filter newFilter, ParameterResolverHandlerType parameterResolver, CollectionResolverHandlerType collectionResolver)
    {
      // exempt the graphics factory filter from upgrading
      if (this.Name == "GraphicsFactory")
      {
        return this;
      }

      Filter filter = newFilter;

      // Enabled is copied before the essence check, so newFilter has already changed if that check
      // throws.
      filter.Enabled = this.Enabled;

      // upgrade essence
      if (this.Essence != newFilter.Essence)
        throw new ApplicationException("Filter essences for filter: " + this.Name + " are not compatible");

      filter.Component = this.Component;

      filter = (Filter)base.Upgrade(newFilter, parameterResolver, collectionResolver);

      if (this.UrlToTemplate != null)
      {
        // The same Parameter instance is assigned, so both filters share it afterwards.
        newFilter.UrlToTemplate = this.UrlToTemplate;
      }

      // merge top-level parameter selections
      foreach (Selection selection in this.Selections)
      {
        Selection newSelection = newFilter.Selections.FirstOrDefault(S => S.Name.Equals(selection.Name, StringComparison.CurrentCultureIgnoreCase));
        // Falls back first to a selection with an equal Collection value. It then looks for a
        // selection whose collections contain the first parameter of the old selected collection.
        if (newSelection == null)
        {
          // Was it moved?
          newSelection = newFilter.Selections.FirstOrDefault(S => S.Collection.Equals(selection.Collection));

          if (newSelection == null)
          {
             // Was it moved using drag-drop?
            Parameter test = selection.SelectedCollection.Parameters.FirstOrDefault();
            if (test != null)
            {
              newSelection = newFilter.Selections.FirstOrDefault(S => S.Collections.FirstOrDefault(C => C.Parameters.Contains(test)) != null);
            }
          }

          // An unmatched selection is an error only when newFilter is enabled. That flag was
          // copied from this filter at the start, so selections of disabled filters may be
          // dropped.
          if ((newSelection == null) && (newFilter.Enabled == true))
            throw new ApplicationException("The Filter: " + newFilter.Name + " is missing a child: " + selection.Name + ".");
        }

        if (newSelection != null)
        {
          newSelection = selection.Upgrade(newSelection, parameterResolver, collectionResolver);
        }
      }

      return filter;
    }
    #endregion

    #region IComparable
    /// <summary>
    /// Sorts by Order: 2 against 5 gives a negative result. A null or non-IOrderable argument
    /// compares as equal (0).
    /// </summary>
    public int CompareTo(object obj)
    {
      IOrderable rhs = obj as IOrderable;
      if (rhs != null)
        return this.Order.CompareTo(rhs.Order);
      return 0;
    }
    #endregion
  }

  /// <summary>
  /// A filter that also owns streams; the Stream property reads and writes the first one.
  /// </summary>
  [Serializable()]
  [XmlRoot("AssembleFilter", Namespace=Constants.Schema.ProcessorNamespace)]
  public class AssembleFilter : Filter
  {
    #region Construction
    /// <summary>
    /// The base constructor runs first, so Selections and Processors are already set up here.
    /// </summary>
    public AssembleFilter()
    {
      this.Streams = new ObservableCollection<Stream>();
    }
    #endregion

    private ObservableCollection<Stream> streams;

    /// <summary>
    /// Same snapshot rule as Container.EnabledStreams: a new list on each read, empty when there
    /// are no streams.
    /// </summary>
    [XmlIgnore]
    public List<Stream> EnabledStreams
    {
      get
      {
        var list = new List<Stream>();
        if (this.streams == null) {
          return list;
        }
        foreach (var stream in this.streams) {
          if (stream.Enabled != false) {
            list.Add(stream);
          }
        }
        return list;
      }
    }


    [XmlIgnore]
    public Stream Stream
    {
      get { return (streams == null || streams.Count == 0) ? null : streams[ 0 ]; }
      // Creates the collection through the Streams setter when missing so handlers are attached.
      // It then adds the value as the only stream or replaces element 0.
      set
      {
        if ( streams == null ) {
          Streams = new ObservableCollection<Stream>();
        }
        if ( streams.Count == 0 ) {
          streams.Add( value );
        }
        else {
          streams[ 0 ] = value;
        }
      }
    }

    [XmlElement("Stream", Namespace=Constants.Schema.ProcessorNamespace)]
    public ObservableCollection<Stream> Streams
    {
      get { return this.streams; }
      set
      {
        if (this.streams == value) return;
        if ( this.streams != null )
        {
          foreach (var item in this.streams)
            item.PropertyChanged -= StreamPropertyChanged;
        }
        this.streams = value;
        OnPropertyChanged("Streams");
        if ( this.streams == null ) return;
        foreach (var item in this.streams)
          item.PropertyChanged += StreamPropertyChanged;
        streams.CollectionChanged += StreamsCollectionChanged;
      }
    }

    /// <summary>
    /// Re-raises "Streams" and hooks newly added streams so their own edits surface too.
    /// </summary>
    void StreamsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      OnPropertyChanged("Streams");
      if (e.NewItems != null)
        foreach (Stream item in e.NewItems)
          item.PropertyChanged += StreamPropertyChanged;
    }

    void StreamPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("Streams");
    }

    void stream_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged("Stream");
    }


    #region IUpgradable
    public new AssembleFilter Upgrade(AssembleFilter newFilter)
    {
      return Upgrade(newFilter, null, null);
    }

    /// <summary>
    /// Hides Filter.Upgrade. This version forces Enabled to true, copies the first stream, Order
    /// and Component, and requires matching essences. An unmatched selection always throws,
    /// whatever the enabled state.
    /// </summary>
    public new AssembleFilter Upgrade(AssembleFilter newFilter, ParameterResolverHandlerType parameterResolver, CollectionResolverHandlerType collectionResolver)
    {
      // exempt the graphics factory filter from upgrading
      if (this.Name == "GraphicsFactory")
      {
        return this;
      }

      AssembleFilter filter = (AssembleFilter)newFilter;
      filter.Enabled = true;
      // The same Stream object becomes newFilter's first stream.
      filter.Stream = this.Stream;

      // upgrade essence
      if (this.Essence != newFilter.Essence)
        throw new ApplicationException("Filter essences for filter: " + this.Name + " are not compatible");
      filter.Order = this.Order;
      filter.Component = this.Component;

      // The cast to Collection binds the call to Collection's Upgrade, so Filter.Upgrade and its
      // selection merge do not run here as well.
      filter = (AssembleFilter)((Collection)this).Upgrade(newFilter, parameterResolver, collectionResolver);

      if (this.UrlToTemplate != null)
      {
        newFilter.UrlToTemplate = this.UrlToTemplate;
      }

      // merge top-level parameter selections
      foreach (Selection selection in this.Selections)
      {
        Selection newSelection = newFilter.Selections.FirstOrDefault(S => S.Name.Equals(selection.Name, StringComparison.CurrentCultureIgnoreCase));
        if (newSelection == null)
        {
          // Was it moved?
          newSelection = newFilter.Selections.FirstOrDefault(S => S.Collection.Equals(selection.Collection));

          if (newSelection == null)
          {
            // Was it moved using drag-drop?
            Parameter test = selection.SelectedCollection.Parameters.FirstOrDefault();
            if (test != null)
            {
              newSelection = newFilter.Selections.FirstOrDefault(S => S.Collections.FirstOrDefault(C => C.Parameters.Contains(test)) != null);
            }
          }

          if (newSelection == null)
            throw new ApplicationException("The Filter: " + newFilter.Name + " is missing a child: " + selection.Name + ".");
        }

        newSelection = selection.Upgrade(newSelection, parameterResolver, collectionResolver);
      }
      return filter;
    }
    #endregion
  }

  [Serializable()]
  [XmlRoot("InsertSegmentFilter", Namespace=Constants.Schema.ProcessorNamespace)]
  public class InsertSegmentFilter : Filter
  {
    /// <summary>
    /// Gives every new instance a default display name.
    /// </summary>
    public InsertSegmentFilter()
    {
      this.Name = "Insert Segment";
    }
  }

  /// <summary>
  /// Describes a decoder with an enabled flag, an extension list and an optional nested container
  /// whose changes are re-raised as "Container".
  /// </summary>
  [Serializable()]
  [ComponentKind("A97773A1-9B70-474c-8A49-98FCEE4C1F20")]
  [XmlRoot("Decoder", Namespace=Constants.Schema.ProcessorNamespace)]
  public class Decoder : Component
  {
    #region Construction
    public Decoder()
    {
    }
    #endregion

    private bool enabled;
    private Container container;
    private string extensions;

    #region Properties
    [XmlElement("Container", Namespace=Constants.Schema.ProcessorNamespace)]
    public Container Container {
      get { return this.container; }
      set
      {
        // Only the new container is hooked here; the setter does not remove the handler from a
        // previously assigned container.
        if (this.container == value)
          return;
        this.container = value;
        OnPropertyChanged("Container");
        if (this.container == null)
          return;
        this.container.PropertyChanged += container_PropertyChanged;
      }
    }

    void container_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged("Container");
    }

    [XmlAttribute("enabled", Namespace=Constants.Schema.ProcessorNamespace)]
    public bool Enabled
    {
      get { return this.enabled; }
      set {
        if (this.enabled == value)
          return;
        this.enabled = value;
        OnPropertyChanged("Enabled");
      }
    }

    [XmlAttribute("extensions", Namespace=Constants.Schema.ProcessorNamespace)]
    public string Extensions {
      get { return extensions; }
      set
      {
        // Same null-tolerant comparison as the other string setters.
        if (string.Compare(extensions, value) == 0) return;
        extensions = value;
        OnPropertyChanged("Extensions");
      }
    }

    public string[] GetExtensions()
    {
      if (this.extensions == null)
        return null;
      // Same splitting rule as Container.GetExtensions: '|' and ',' both separate, and null text
      // gives null.
      return this.extensions.Split(new char [] {'|', ','});
    }
    #endregion

    #region IUpgradable
    public Decoder Upgrade(Decoder newDecoder)
    {
      return Upgrade(newDecoder, null, null);
    }

    /// <summary>
    /// After the base upgrade, a nested container is upgraded into the new decoder's container.
    /// Only the collection resolver is passed on, and the result is stored through the Container
    /// setter so it is hooked.
    /// </summary>
    public Decoder Upgrade(Decoder newDecoder, ParameterResolverHandlerType parameterResolver, CollectionResolverHandlerType collectionResolver)
    {
      Decoder decoder = newDecoder;

      decoder = (Decoder)base.Upgrade(decoder, parameterResolver, collectionResolver);

      // upgrade container
      if (this.Container != null)
        decoder.Container = this.Container.Upgrade(decoder.Container, null, collectionResolver);

      return decoder;
    }
    #endregion
  }

  public class DecoderList : ObservableCollection<Decoder>
  {
    #region Construction
    public DecoderList()
    {
    }
    #endregion

    #region Methods
    /// <summary>
    /// Linear scan that returns the first decoder whose Equals accepts the Guid, or null when none
    /// does.
    /// </summary>
    public Decoder Find(Guid identifier)
    {
      for (int i = 0; i < this.Count; i++)
      {
        Decoder decoder = this[i];
        if (decoder.Equals(identifier))
          return decoder;
      }
      return null;
    }
    #endregion
  }
}
