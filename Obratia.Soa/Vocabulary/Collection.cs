/*
 * Holds one parameter collection as a change-notifying object model, serialized both as a data
 * contract and as XML. The model covers its categories, parameters, parameter selections,
 * parameter set collections, groupings and components. Each list setter and each list change hooks
 * per-item PropertyChanged handlers, so that a change anywhere below re-raises the list name and
 * HasUnsatisfiedRequiredParameters on this object. Validation walks the top-level parameters, the
 * enabled parameter sets, nested collections and selected alternate collections to list required
 * values that are missing. Upgrade carries values from this instance into a newly loaded
 * collection and returns it, and PruneForExtract strips disabled or descriptive content. The type
 * also acts as an ICustomTypeDescriptor whose properties are its parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization;
using Obratia.Soa.Reflection;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// The KnownType entries let the data contract serializer accept these derived types where a
    /// member is declared with a base type, for example ItemParameter items inside Parameters.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(Unique))]
    [KnownType(typeof(Parameter))]
    [KnownType(typeof(ItemParameter))]
    [KnownType(typeof(ConditionParameter))]
    [KnownType(typeof(Filter))]
    [Serializable]
    public class Collection : Unique, ICustomTypeDescriptor, ILicensable, IVersionable, IDocumentable
    {
        #region Private fields

        private string name;

        private string description;

        private Feature feature;

        private Manual manual;

        private ComponentVersion version;

        /// <summary>
        /// These list fields are normally set through their property setters, which attach the
        /// change handlers; Upgrade is the one place that assigns a field directly, on another
        /// instance.
        /// </summary>
        private ObservableCollection<Category> categories;

        private ObservableCollection<Parameter> parameters;

        private ObservableCollection<Selection> parameterSelections;

        private ObservableCollection<ParameterSetCollection> parameterSetCollections;

        private ObservableCollection<Grouping> groupings;

        private ObservableCollection<Component> components;

        private bool leftAlignCheckBoxes;

        #endregion

        #region Constructor

        /// <summary>
        /// Assigns every list through its setter rather than its field, so each empty list already
        /// has its CollectionChanged handler attached before any item is added.
        /// </summary>
        public Collection()
        {
            Categories = new ObservableCollection<Category>();
            Parameters = new ObservableCollection<Parameter>();
            ParameterSelections = new ObservableCollection<Selection>();
            ParameterSetCollections = new ObservableCollection<ParameterSetCollection>();
            Groupings = new ObservableCollection<Grouping>();
            Components = new ObservableCollection<Component>();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The setter compares case-sensitively, so a change only in letter case still raises Name;
        /// two nulls compare equal and raise nothing.
        /// </summary>
        [DataMember]
        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set
            {
                if (String.Compare(name, value, false) != 0)
                {
                    name = value;

                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// This property raises no notification of its own, because only "Name" is raised when the
        /// underlying value changes.
        /// </summary>
        [XmlIgnore]
        public string UIControlDisplayName
        {
            get { return Name; }
        }

        [DataMember]
        [XmlAttribute("description", Namespace = "urn:obratia.net:soa:core")]
        public string Description
        {
            get { return description; }
            set
            {
                if (String.Compare(description, value, false) != 0)
                {
                    description = value;

                    OnPropertyChanged("Description");
                }
            }
        }

        private string summary;
        /// <summary>
        /// The text may embed parameter or property Guids between braces; GetSummary swaps them for
        /// current values.
        /// </summary>
        [DataMember]
        [XmlAttribute("summary", Namespace = "urn:obratia.net:soa:core")]
        public string Summary
        {
            get { return summary; }
            set
            {
                if (String.Compare(summary, value, false) != 0)
                {
                    summary = value;

                    OnPropertyChanged("Summary");
                }
            }
        }

        /// <summary>
        /// Assigning the same instance returns early, so handlers are never attached twice to one
        /// list; a new list gets a handler on each existing item and on its CollectionChanged
        /// event.
        /// </summary>
        [XmlElement("Category", Namespace = "urn:obratia.net:soa:core")]
        [DataMember]
        public ObservableCollection<Category> Categories
        {
            get { return categories; }
            set
            {
                if (categories == value)
                {
                    return;
                }

                categories = value;

                OnPropertyChanged("Categories");

                if (categories != null)
                {
                    foreach (Category category in categories)
                    {
                        category.PropertyChanged += new PropertyChangedEventHandler(CategoryPropertyChanged);
                    }

                    categories.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(CategoriesCollectionChanged);
                }
            }
        }

        /// <summary>
        /// The three XmlElement entries map the element name to the runtime type, so Parameter,
        /// ItemParameter and ConditionParameter items round-trip through XML with their own types.
        /// </summary>
        [DataMember]
        [XmlElement(ElementName = "Parameter", Namespace = "urn:obratia.net:soa:core", Type = typeof(Parameter))]
        [XmlElement(ElementName = "ItemParameter", Namespace = "urn:obratia.net:soa:core", Type = typeof(ItemParameter))]
        [XmlElement(ElementName = "ConditionParameter", Namespace = "urn:obratia.net:soa:core", Type = typeof(ConditionParameter))]
        public ObservableCollection<Parameter> Parameters
        {
            get { return parameters; }
            set
            {
                if (parameters == value)
                {
                    return;
                }

                parameters = value;

                OnPropertyChanged("Parameters");
                // Validation depends on the parameters, so bindings to
                // HasUnsatisfiedRequiredParameters are told to re-read whenever the list is
                // replaced.
                OnPropertyChanged("HasUnsatisfiedRequiredParameters");

                if (parameters != null)
                {
                    foreach (Parameter parameter in parameters)
                    {
                        parameter.PropertyChanged += new PropertyChangedEventHandler(ParameterPropertyChanged);
                    }

                    parameters.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ParametersCollectionChanged);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no list at all, but throws for an index outside 0..Count-1,
        /// so the two failure cases stay distinct to callers.
        /// </summary>
        [XmlIgnore]
        public Parameter this[int index]
        {
            get
            {
                if (parameters == null)
                {
                    return null;
                }

                if ((index < 0) || (index >= parameters.Count))
                {
                    throw new ArgumentOutOfRangeException();
                }

                return parameters[index];
            }
        }

        /// <summary>
        /// Returns the first parameter whose Equals accepts the Guid, or null when none does or the
        /// list is absent; Upgrade relies on the null result to fall back to matching by name.
        /// </summary>
        [XmlIgnore]
        public Parameter this[Guid identifier]
        {
            get
            {
                if (parameters == null)
                {
                    return null;
                }

                foreach (Parameter parameter in parameters)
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
        /// No value is cached: each read runs the full validation walk through Validate(), and the
        /// change handlers below only announce that it may have changed.
        /// </summary>
        public bool HasUnsatisfiedRequiredParameters
        {
            get { return !this.Validate(); }
        }

        private string customEditorType;
        [XmlAttribute("customeditortype", Namespace = "urn:obratia.net:soa:core")]
        [DataMember]
        public string CustomEditorType
        {
            get { return customEditorType; }
            set
            {
                if (String.Compare(customEditorType, value, false) != 0)
                {
                    customEditorType = value;

                    OnPropertyChanged("CustomEditorType");
                }
            }
        }

        /// <summary>
        /// Unlike the other scalar settings this has no DataMember, so it is carried in XML but not
        /// in data contract serialization.
        /// </summary>
        [XmlAttribute("leftaligncheckboxes", Namespace = "urn:obratia.net:soa:core")]
        public bool LeftAlignCheckBoxes
        {
            get { return leftAlignCheckBoxes; }
            set
            {
                if (leftAlignCheckBoxes != value)
                {
                    leftAlignCheckBoxes = value;

                    OnPropertyChanged("LeftAlignCheckBoxes");
                }
            }
        }
        #endregion
        /// <summary>
        /// Prepares the collection for extraction. It drops disabled parameter set collections and
        /// the manual, removes disabled filters, and recurses into kept filters. It blanks
        /// parameter descriptions and keeps, in each selection, only the chosen collection.
        /// </summary>
        public virtual void PruneForExtract()
        {
            if (ParameterSetCollections != null)
            {
                // Remove is given a predicate that matches disabled entries, and its result
                // replaces the list through the setter, so the handlers are attached again on the
                // new list.
                ParameterSetCollections = ParameterSetCollections.Remove(cs => !cs.Enabled);
            }
            // The field is cleared directly, so no property change is raised for the manual.
            this.manual = null;

            if (Components != null)
            {
                // The loop walks backwards so that RemoveAt does not shift the indices still to be
                // visited; components that are not filters are left as they are.
                for (int i = Components.Count - 1; i >= 0; i--)
                {
                    if (Components[i] is Filter)
                    {
                        var f = Components[i] as Filter;
                        if (!f.Enabled)
                        {
                            this.Components.RemoveAt(i);
                        }
                        else
                        {
                            f.PruneForExtract();
                        }
                    }
                }
            }

            foreach (var p in this.Parameters)
            {
                p.Description = string.Empty;
                // Option lists are dropped only for parameters that are not bindable; bindable
                // parameters keep theirs.
                if (!p.Bindable && p.Options != null)
                {
                    p.Options = null;
                }
            }
            foreach (var ps in this.ParameterSelections)
            {
                if (ps.Collections != null)
                {
                    // Keeps only the entry whose Identifier equals the selection's Collection
                    // value, then prunes that entry recursively. When the list holds no such
                    // entry, the list ends up empty.
                    ps.Collections = ps.Collections.Remove(s => s.Identifier != ps.Collection);
                    foreach(var c in ps.Collections)
                    {
                        c.PruneForExtract();
                    }
                }
            }
        }

        #region Parameter management

        /// <summary>
        /// Creates the list on demand through the setter, so its handlers are hooked. A parameter
        /// the list already Contains, by Parameter's own equality, is rejected with
        /// ArgumentException and nothing is added.
        /// </summary>
        public void AddParameter(Parameter parameter)
        {
            if (Parameters == null)
            {
                Parameters = new ObservableCollection<Parameter>();
            }

            if (Parameters.Contains(parameter))
            {
                throw new ArgumentException();
            }

            Parameters.Add(parameter);
        }

        public Parameter AddParameter(Guid identifier, Type type)
        {
            return AddParameter(identifier, type, false);
        }

        /// <summary>
        /// Builds the parameter first and checks for duplicates only afterwards, so the duplicate
        /// test uses the new object's equality against the existing items.
        /// </summary>
        public Parameter AddParameter(Guid identifier, Type type, bool bindable)
        {
            if (Parameters == null)
            {
                Parameters = new ObservableCollection<Parameter>();
            }

            Parameter parameter = new Parameter(identifier, type, bindable);

            if (Parameters.Contains(parameter))
            {
                throw new ArgumentException();
            }

            Parameters.Add(parameter);

            return parameter;
        }

        /// <summary>
        /// First match by Identifier, or null; unlike the Guid indexer it compares Identifier
        /// values directly.
        /// </summary>
        public Parameter GetParameter(Guid parameterId)
        {
            return Parameters.FirstOrDefault(p => p.Identifier.Equals(parameterId));
        }

        /// <summary>
        /// Resolves a parameter and converts its value to T. An unknown id throws
        /// KeyNotFoundException, which names paramName if given and otherwise the Guid text. A
        /// failed conversion is rethrown as a plain Exception that names the parameter, the actual
        /// value type and T.
        /// </summary>
        public T GetParameterValue<T>(Guid paramId, string paramName = null)
        {
            var param = this.GetParameter(paramId);
            if (param == null)
            {
                paramName = paramName ?? paramId.ToString();
                throw new KeyNotFoundException(String.Format("Parameter: {0} is not defined", paramName));
            }

            try
            {
                // Enums first try a direct unboxing cast, which works when Value already holds a
                // boxed T. Any failure there, such as a string or a differently typed number,
                // falls back to GetValueAsEnum.
                if (typeof(T).IsEnum)
                {
                    try
                    {
                        return (T)(object)param.Value;
                    }
                    catch (Exception)
                    {
                        return param.GetValueAsEnum<T>();
                    }
                }
                return param.GetValueAs<T>();
            }
            catch (UnsupportedValueConversionException e)
            {
                paramName = paramName ?? param.Name ?? paramId.ToString();
                // The name falls back from paramName to the parameter's Name and then to the Guid
                // text; the original conversion exception is kept as the inner exception.
                throw new Exception(String.Format("Parameter: {0} (type {1}) is not the expected type: {2}", paramName, param.Value.GetType(), typeof(T)), e);
            }
        }

        /// <summary>
        /// Every exception, including an unknown id, yields defaultValue, so callers cannot tell a
        /// missing parameter from a value that failed to convert.
        /// </summary>
        public T GetParameterValueOrDefault<T>(Guid paramId, T defaultValue)
        {
            try
            {
                return this.GetParameterValue<T>(paramId);
            }
            catch(Exception)
            {
                return defaultValue;
            }
        }

        #endregion

        #region Category management

        /// <summary>
        /// A category is reported as a change of the whole list, and newly added items get the item
        /// handler so their own edits bubble up too.
        /// </summary>
        void CategoriesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Categories");

            if (e.NewItems != null)
            {
                foreach (Category newItem in e.NewItems)
                {
                    newItem.PropertyChanged += CategoryPropertyChanged;
                }
            }
        }

        void CategoryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Categories");
        }

        #endregion

        #region Parameter management

        /// <summary>
        /// Beyond re-raising, this keeps the item handlers in step with list membership: added
        /// parameters are hooked, and removed ones unhooked so they stop raising events on this
        /// collection.
        /// </summary>
        void ParametersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Parameters");
            OnPropertyChanged("HasUnsatisfiedRequiredParameters");

            if (e.NewItems != null)
            {
                foreach (Parameter newItem in e.NewItems)
                {
                    newItem.PropertyChanged += ParameterPropertyChanged;
                }
            }

            if (e.OldItems != null)
            {
                foreach (Parameter oldItem in e.OldItems)
                {
                    oldItem.PropertyChanged -= ParameterPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Any property change on any parameter is treated as possibly changing validity, so both
        /// names are raised whatever property changed.
        /// </summary>
        void ParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Parameters");
            OnPropertyChanged("HasUnsatisfiedRequiredParameters");
        }

        /// <summary>
        /// Searches in list order: for each parameter it checks the parameter itself, then, when
        /// its Value is a Complex, that value's Properties. A nested property of an earlier
        /// parameter is therefore found before a later parameter with the same Guid, and null comes
        /// back when nothing matches.
        /// </summary>
        public Property GetProperty(Guid identifier)
        {
            foreach (Parameter parameter in Parameters)
            {
                if (parameter.Identifier == identifier)
                {
                    return parameter;
                }

                Complex complex = parameter.Value as Complex;

                if (complex != null)
                {
                    foreach (Property property in complex.Properties)
                    {
                        if (property.Identifier == identifier)
                        {
                            return property;
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        #region Grouping management

        /// <summary>
        /// Groupings has no DataMember, so it travels only in XML. Its changes still raise
        /// HasUnsatisfiedRequiredParameters like the other lists.
        /// </summary>
        [XmlElement("Grouping", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Grouping> Groupings
        {
            get { return groupings; }
            set
            {
                if (groupings == value)
                {
                    return;
                }

                groupings = value;

                OnPropertyChanged("Groupings");
                OnPropertyChanged("HasUnsatisfiedRequiredParameters");

                if (groupings != null)
                {
                    foreach (Grouping grouping in groupings)
                    {
                        grouping.PropertyChanged += new PropertyChangedEventHandler(GroupingPropertyChanged);
                    }

                    groupings.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(GroupingsCollectionChanged);
                }
            }
        }

        void GroupingsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Groupings");
            OnPropertyChanged("HasUnsatisfiedRequiredParameters");

            if (e.NewItems != null)
            {
                foreach (Grouping newItem in e.NewItems)
                {
                    newItem.PropertyChanged += GroupingPropertyChanged;
                }
            }
        }

        void GroupingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Groupings");
            OnPropertyChanged("HasUnsatisfiedRequiredParameters");
        }

        /// <summary>
        /// Single throws both when nothing matches and when two groupings share the Guid; either
        /// case, or an absent list, comes back as null.
        /// </summary>
        public Grouping GetGrouping(Guid identifier)
        {
            try
            {
                return this.Groupings.Single(g => g.Identifier == identifier);
            }
            catch(Exception)
            {
                // This can throw, but that's rare so we just swallow it and return null
            }

            return null;
        }

        /// <summary>
        /// Name comparison is exact and case-sensitive; the first match wins and any exception
        /// during the search gives null.
        /// </summary>
        public Grouping GetGrouping(string name)
        {
            try
            {
                return this.Groupings.First(g => g.Name.Equals(name));
            }
            catch (Exception)
            {
                // This can throw, but that's rare so we just swallow it and return null
            }

            return null;
        }
        #endregion

        #region Selection management

        /// <summary>
        /// Selections take part in validation through their SelectedCollection, which is why
        /// replacing or editing them also raises HasUnsatisfiedRequiredParameters.
        /// </summary>
        [DataMember]
        [XmlElement("ParameterSelection", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Selection> ParameterSelections
        {
            get { return parameterSelections; }
            set
            {
                if (parameterSelections == value)
                {
                    return;
                }

                parameterSelections = value;

                OnPropertyChanged("ParameterSelections");
                OnPropertyChanged("HasUnsatisfiedRequiredParameters");

                if (parameterSelections != null)
                {
                    foreach (Selection selection in parameterSelections)
                    {
                        selection.PropertyChanged += selection_PropertyChanged;
                    }

                    parameterSelections.CollectionChanged += SelectionsCollectionChanged;
                }
            }
        }

        void SelectionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ParameterSelections");
            OnPropertyChanged("HasUnsatisfiedRequiredParameters");

            if (e.NewItems != null)
            {
                foreach (Selection newItem in e.NewItems)
                {
                    newItem.PropertyChanged += selection_PropertyChanged;
                }
            }
        }

        void selection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("ParameterSelections");
            OnPropertyChanged("HasUnsatisfiedRequiredParameters");
        }

        /// <summary>
        /// Matching is by Identifier; Upgrade, by contrast, matches selections by name.
        /// </summary>
        public Selection GetSelection(Guid selectionId)
        {
            return ParameterSelections.FirstOrDefault(ps => ps.Identifier.Equals(selectionId));
        }
        #endregion

        #region ParameterSetCollection management

        /// <summary>
        /// Only enabled entries are checked by validation and carried over by Upgrade, and
        /// PruneForExtract drops the disabled ones.
        /// </summary>
        [DataMember]
        [XmlElement("ParameterSetCollection", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<ParameterSetCollection> ParameterSetCollections
        {
            get { return parameterSetCollections; }
            set
            {
                if (parameterSetCollections == value)
                {
                    return;
                }

                parameterSetCollections = value;

                OnPropertyChanged("ParameterSetCollections");
                OnPropertyChanged("HasUnsatisfiedRequiredParameters");

                if (parameterSetCollections != null)
                {
                    foreach (ParameterSetCollection parameterSetCollection in parameterSetCollections)
                    {
                        parameterSetCollection.PropertyChanged += parameterSetCollection_PropertyChanged;
                    }

                    parameterSetCollections.CollectionChanged += ParameterSetCollectionsCollectionChanged;
                }
            }
        }

        void ParameterSetCollectionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("ParameterSetCollections");
            OnPropertyChanged("HasUnsatisfiedRequiredParameters");

            if (e.NewItems != null)
            {
                foreach (ParameterSetCollection newItem in e.NewItems)
                {
                    newItem.PropertyChanged += parameterSetCollection_PropertyChanged;
                }
            }
        }

        void parameterSetCollection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("ParameterSetCollections");
            OnPropertyChanged("HasUnsatisfiedRequiredParameters");
        }
        #endregion

        #region Components
        /// <summary>
        /// Components may hold several Filter instances sharing one Identifier; Upgrade tells them
        /// apart by their Order values.
        /// </summary>
        [DataMember]
        [XmlElement("Component", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Component> Components
        {
            get { return components; }
            set
            {
                if (components == value)
                {
                    return;
                }

                components = value;

                OnPropertyChanged("Components");
                OnPropertyChanged("HasUnsatisfiedRequiredParameters");

                if (components != null)
                {
                    foreach (Component component in components)
                    {
                        component.PropertyChanged += component_PropertyChanged;
                    }

                    components.CollectionChanged += ComponentsCollectionChanged;
                }
            }
        }

        void ComponentsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Components");
            OnPropertyChanged("HasUnsatisfiedRequiredParameters");

            if (e.NewItems != null)
            {
                foreach (Component newItem in e.NewItems)
                {
                    newItem.PropertyChanged += component_PropertyChanged;
                }
            }
        }

        void component_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Components");
            OnPropertyChanged("HasUnsatisfiedRequiredParameters");
        }

        public Component GetComponent(Guid componentId)
        {
            return this.Components.FirstOrDefault(c => c.Identifier.Equals(componentId));
        }
        #endregion

        #region GetSummary
        /// <summary>
        /// Builds display text from Summary, or returns null when Summary is null or empty. The
        /// text is split on every brace, and each piece that parses as a Guid becomes a numbered
        /// placeholder filled with that property's current value. For example, "Copy {A} to {B}",
        /// with A and B as Guids, splits into "Copy ", A, " to ", B and becomes "Copy {0} to {1}"
        /// formatted with both values.
        /// </summary>
        public string GetSummary()
        {
            if (string.IsNullOrEmpty(summary))
            {
                return null;
            }

            var values = new List<object>();

            // RemoveEmptyEntries discards the empty pieces produced by adjacent braces, such as at
            // the start of "{A} to".
            var parts = this.summary.Split(seperator, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0, index = 0; i < parts.Length; i++)
            {
                try
                {
                    // A piece that is not a Guid throws here and stays as literal text with its
                    // braces removed, and a literal "{x}" in the summary prints as "x". The
                    // counter only advances on success, so the placeholders stay contiguous from
                    // 0.
                    Guid paramId = XmlConvert.ToGuid(parts[i]);
                    var prop = this.GetProperty(paramId);
                    // An unknown Guid still consumes a placeholder but contributes a null value,
                    // which String.Format renders as empty text.
                    values.Add(prop != null ? prop.Value : null);
                    parts[i] = "{" + Convert.ToString(index++) + "}";
                }
                catch (Exception)
                {
                    // Any problems, swallow it and go to the next part.
                }
            }

            return String.Format(String.Join(null, parts), values.ToArray());
        }
        #endregion

        #region Upgrade to new version
        /// <summary>
        /// Brace delimiters shared by every GetSummary call.
        /// </summary>
        private static readonly char[] seperator = new char[] { '{', '}' };
        public Collection Upgrade(Collection newCollection)
        {
            return this.Upgrade(newCollection, null);
        }

        public Collection Upgrade(Collection newCollection, ParameterResolverHandlerType parameterResolver)
        {
            return this.Upgrade(newCollection, parameterResolver, null);
        }

        /// <summary>
        /// Carries this instance's state into newCollection, changes that object in place and
        /// returns it, or whatever collectionResolver replaces it with. It upgrades parameters
        /// first, then enabled parameter set collections, then selections, then components. Type
        /// mismatches that cannot be resolved throw ApplicationException.
        /// </summary>
        public Collection Upgrade(Collection newCollection, ParameterResolverHandlerType parameterResolver, CollectionResolverHandlerType collectionResolver)
        {
            // Not a copy: updated refers to the caller's newCollection, so every change below is
            // visible through that object.
            Collection updated = newCollection;

            foreach (var param in this.Parameters)
            {
                Parameter newParam = updated[param.Identifier];
                // Because && binds tighter than ||, the lookup by exact Name is used when no id
                // match exists, when both type and name (case-insensitive) differ, or when the old
                // parameter is Complex and the names differ. If the name lookup finds nothing,
                // newParam becomes null.
                if (newParam == null || (newParam.TypeCode != param.TypeCode && String.Compare(newParam.Name, param.Name, true) != 0 || (param.TypeCode == TypeCode.Complex && String.Compare(newParam.Name, param.Name, true) != 0)))
                {
                    newParam = updated.Parameters.FirstOrDefault(P => P.Name == param.Name);
                }

                if (newParam != null)
                {
                    object value = param.Value;
                    // A value that a locked exclusive option list no longer contains is handed to
                    // parameterResolver, when one is given; otherwise the old value is kept as is.
                    if (newParam.IsExclusive && !newParam.OptionsEditable && !newParam.OptionsContainsValue(value) && parameterResolver != null)
                    {
                        value = parameterResolver(param, newParam);
                    }
                    // On a type change the resolver, if present, decides the value, and its result
                    // replaces any value chosen just above. Without one, the old value's string
                    // form is converted to the new type, and a failure aborts the whole upgrade.
                    if (newParam.TypeCode != param.TypeCode)
                    {
                        if (parameterResolver != null)
                        {
                            value = parameterResolver(param, newParam);
                        }
                        else
                        {
                            try
                            {
                                value = newParam.TypeCode.NewValueOfTypeCode(param.ValueString);
                            }
                            catch (Exception)
                            {
                                throw new ApplicationException(String.Format("Unable to upgrade: This action must be rebuilt in order to take advantage of new features and/or functionality."));
                            }
                        }
                    }

                    newParam = param.Upgrade(newParam, value);
                }
                else
                {
                    // Couldn't find the parameter.  Let the user decide..
                    if (collectionResolver != null)
                    {
                        // The resolver receives updated by reference, so it may replace the
                        // collection that later steps and the return value use.
                        collectionResolver(param, ref updated);
                    }
                }
            }

            // Disabled set collections, and those whose Identifier is absent in the new
            // collection, are skipped, so their parameter sets are not carried over.
            foreach (ParameterSetCollection setCollection in this.ParameterSetCollections)
            {
                if (setCollection.Enabled)
                {
                    var newPSC = updated.ParameterSetCollections.FirstOrDefault(S => S.Identifier == setCollection.Identifier);

                    if (newPSC != null)
                    {
                        newPSC.Enabled = true;
                        foreach (var curPS in setCollection.ParameterSets)
                        {
                            // Each old parameter set becomes a clone of the new collection's
                            // template, so new parameters keep template defaults, and the clones
                            // are appended after any sets already present.
                            var newPS = (ParameterSet)newPSC.ParameterSetTemplate.Clone();
                            if (newPS != null)
                            {
                                foreach (var param in curPS.Parameters)
                                {
                                    // Matched by Identifier, then by exact Name. Here a type
                                    // mismatch always throws, because no resolver is consulted for
                                    // parameters inside sets.
                                    Parameter newParam = newPS[param.Identifier];
                                    if (newParam == null)
                                    {
                                        newParam = newPS.Parameters.FirstOrDefault(P => P.Name == param.Name);
                                    }

                                    if (newParam != null)
                                    {
                                        if (newParam.TypeCode != param.TypeCode)
                                        {
                                            throw new ApplicationException(String.Format("Unable to upgrade: This action must be rebuilt in order to take advantage of new features and/or functionality."));
                                        }

                                        newParam.Value = param.Value;

                                        // A condition is copied only when it holds a non-empty
                                        // Guid, so the template's own condition is kept otherwise.
                                        if (param.Condition != null && param.Condition.Value != Guid.Empty)
                                        {
                                            newParam.Condition = new GuidField(param.Condition.Value);
                                        }

                                        // Assumes the old parameter is also an ItemParameter when
                                        // the new one is; that holds when both were matched from
                                        // the same kind of definition.
                                        if (newParam is ItemParameter)
                                        {
                                            (newParam as ItemParameter).ItemSourceType = (param as ItemParameter).ItemSourceType;
                                        }
                                    }
                                }

                                // The clone is added even if some old parameters found no
                                // counterpart in it.
                                newPSC.ParameterSets.Add(newPS);
                            }
                        }
                    }
                }
            }
            // Matched by name, ignoring case with current-culture rules.
            foreach (var selection in this.ParameterSelections)
            {
                var newSelection = updated.ParameterSelections.FirstOrDefault(S => S.Name.Equals(selection.Name, StringComparison.CurrentCultureIgnoreCase));
                if (newSelection != null)
                {
                    newSelection = selection.Upgrade(newSelection);

                    // When the new collection has exactly one selection, the list is rebuilt
                    // around the upgraded result. The field is assigned directly, so the setter's
                    // notifications and handler hookups do not run for the new list.
                    if (updated.ParameterSelections.Count == 1)
                    {
                        updated.parameterSelections = new ObservableCollection<Selection>();
                        updated.parameterSelections.Add(newSelection);
                    }
                }
            }

            // Filters and other components are both matched by Identifier and then by
            // case-insensitive Name. Filters that share one Identifier in the new collection are
            // instead matched by their position relative to the lowest-Order instance.
            foreach (var component in this.Components)
            {
                if (component is Filter)
                {
                    Component foundComponent = null;
                    IOrderedEnumerable<Component> newFilters = null;
                    IOrderedEnumerable<Component> filters = null;

                    try
                    {
                        // if we are upgrading a filter, we may have multiple instances of the same filter in one chain.
                        // if that's the case, we need to make sure we pick the right one.
                        // we can't use a Guid, because we can have as many instances as we want.
                        // we can't use the filter name, because the instances will have the same name.
                        // we can't use the component name, because unnamed filters inherit the name of their component.
                        // we can't use a combination, because the filters aren't necessarilly in the same order on each end.
                        // therefore we have to do a filter order comparison based on the first filter instance.

                        newFilters = updated.Components.Where(F => F.Identifier == component.Identifier).OrderBy(F => ((Filter)F).Order);
                        filters = this.Components.Where(F => F.Identifier == component.Identifier).OrderBy(F => ((Filter)F).Order);
                    }
                    catch (Exception)
                    {
                        newFilters = null;
                        filters = null;
                    }
                    // Relative matching is used only when the new collection holds more than one
                    // instance of this filter. With one or none, the plain lookup in the else
                    // branch applies.
                    if (newFilters != null && filters != null && newFilters.Count() > 1)
                    {
                        var firstFilter = filters.First();
                        var newFirstFilter = newFilters.First();

                        int baseOrder = 0;
                        int newOrder = 0;
                        if (firstFilter != null)
                        {
                            baseOrder = ((Filter)firstFilter).Order;
                        }
                        if (newFirstFilter != null)
                        {
                            newOrder = ((Filter)newFirstFilter).Order;
                        }
                        // Offsets pair up instances across the two chains. For example, old
                        // instances at Order 3 and 5 and new ones at 10 and 12: the old filter at
                        // 5 has offset 2 and matches the new one at 12.
                        foundComponent = newFilters.FirstOrDefault(C => C.Identifier == component.Identifier && ((Filter)C).Order - newOrder == ((Filter)component).Order - baseOrder);
                    }
                    else
                    {
                        // Identifier first, then Name ignoring case.
                        foundComponent = updated.Components.FirstOrDefault(C => C.Identifier == component.Identifier);
                        
                        if (foundComponent == null)
                        {
                            foundComponent = updated.Components.FirstOrDefault(C => C.Name.Equals(component.Name, StringComparison.CurrentCultureIgnoreCase));
                        }
                    }
                    if (foundComponent != null)
                    {
                        var filter = foundComponent as Filter;
                        filter = ((Filter)component).Upgrade(filter);
                    }
                }
                else
                {
                    var foundComponent = updated.Components.FirstOrDefault(C => C.Identifier == component.Identifier);
                    if (foundComponent == null)
                    {
                        foundComponent = updated.Components.FirstOrDefault(C => C.Name.Equals(component.Name, StringComparison.CurrentCultureIgnoreCase));
                    }
                    if (foundComponent != null)
                    {
                        foundComponent = (Component)component.Upgrade(foundComponent);
                    }
                }
            }

            // Returns the same object the caller passed in, unless collectionResolver swapped it.
            return updated;
        }
        #endregion


        #region Properties
        /// <summary>
        /// Feature, Version and Manual are XML-only: none carries a DataMember.
        /// </summary>
        [XmlElement("Feature", Namespace = "urn:obratia.net:soa:core")]
        public Feature Feature
        {
            get { return feature; }
            set { feature = value; }
        }

        [XmlElement("Version", Namespace = "urn:obratia.net:soa:core")]
        public ComponentVersion Version
        {
            get { return version; }
            set { version = value; }
        }


        [XmlElement("Manual", Namespace = "urn:obratia.net:soa:core")]
        public Manual Manual
        {
            get { return manual; }
            set { manual = value; }
        }

        #endregion

        #region ICustomTypeDescriptor Members

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            // A new converter is created on every call.
            return new CollectionConverter();
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Exposes one descriptor per parameter, in list order, instead of the class's own members.
        /// A property grid bound to this object therefore shows the parameters.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptor[] descriptors = new PropertyDescriptor[parameters.Count];

            for (int i = 0; i < parameters.Count; i++)
            {
                descriptors[i] = parameters[i].Descriptor;
            }

            return new PropertyDescriptorCollection(descriptors);
        }

        /// <summary>
        /// Keeps only descriptors whose attribute collection contains every attribute requested, in
        /// parameter order.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();

            for (int i = 0; i < parameters.Count; i++)
            {
                PropertyDescriptor descriptor = parameters[i].Descriptor;

                if (descriptor.Attributes.Contains(attributes))
                {
                    descriptors.Add(descriptor);
                }
            }

            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        /// <summary>
        /// Every descriptor returned above is reported as owned by this collection.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor property)
        {
            return this;
        }
        #endregion

        #region Validation
        /// <summary>
        /// On failure missingFields holds the labels of the missing values; on success it is null,
        /// not an empty array. The lazy query is enumerated twice, once by Any and once by ToArray.
        /// </summary>
        public bool Validate(out string[] missingFields, bool ignoreReadOnly = true)
        {
            var fields = this.GetMissingFieldEnumerator(ignoreReadOnly);
            if (fields.Any())
            {
                missingFields = fields.ToArray();
                return false;
            }

            missingFields = null;
            return true;
        }

        /// <summary>
        /// Stops at the first missing field, so no list is built.
        /// </summary>
        public bool Validate(bool ignoreReadOnly = true)
        {
            return this.GetMissingFieldEnumerator(ignoreReadOnly).Any() == false;
        }

        /// <summary>
        /// Builds an enumeration of strings of parameter names to check, including parameters that may located in ParameterSets
        /// </summary>
        /// <param name="ignoreReadOnly">Ignore parameters that are marked readonly</param>
        private IEnumerable<string> GetMissingFieldEnumerator(bool ignoreReadOnly = true, string prefix="")
        {
            // Labels are prefixed with "(Category) Name: " for each enclosing set collection or
            // selection. The category names come from this collection's Categories, and nested
            // collections extend the prefix and resolve their own parameters' categories. Nothing
            // is evaluated until the result is enumerated.
            var paramNames = GetMissingParameterNameEnumerator(this.Parameters, prefix, ignoreReadOnly);

            //check hidden parameterlists
            var setCollections = ParameterSetCollections.Where(setCollection => setCollection.Enabled)
                                                         .SelectMany(setCollection => setCollection.ParameterSets.Where(ps => (ps!=null))
                                                                             .SelectMany(parameterSet => GetMissingParameterNameEnumerator(parameterSet.Parameters, prefix+CategoryName(setCollection.Category) + FixName(setCollection.Name) + ": ", ignoreReadOnly)));

            //check nested collections
            var subCollections = ParameterSetCollections.Where(setCollection => setCollection.Enabled)
                                                        .SelectMany(setCollection => setCollection.ParameterSets.Where(ps => ps is ParameterSetEx).SelectMany(parameterSet => ((ParameterSetEx)parameterSet).Collection.GetMissingFieldEnumerator(ignoreReadOnly, prefix+CategoryName(setCollection.Category) + FixName(setCollection.Name) + ": ")));

            //check alternate action collection
            var alternateActions = ParameterSelections.Where(selection => selection.SelectedCollection != null).SelectMany(selection => selection.SelectedCollection.GetMissingFieldEnumerator(ignoreReadOnly, prefix+CategoryName(selection.Category)+FixName(selection.Name)+": "));

            // The order is top-level parameters, then selected alternate collections, then the
            // parameters of sets, then the nested collections of ParameterSetEx sets. A
            // ParameterSetEx is non-null, so its own Parameters are also checked in the sets part.
            return paramNames.Concat(alternateActions).Concat(setCollections).Concat(subCollections);
        }

        /// <summary>
        /// Applies a separate rule to each parameter kind and returns the labels of required,
        /// enabled parameters whose value is missing. With ignoreReadOnly true, read-only
        /// parameters are never reported; with false they are reported like the rest.
        /// </summary>
        private IEnumerable<string> GetMissingParameterNameEnumerator(IEnumerable<Parameter> parameters, string prefix = "", bool ignoreReadOnly = true)
        {
            // Plain parameters count as missing when RequirementSatisfied is false and they have
            // no Condition.
            var items = from p in parameters
                        .Where(p => ! (p is ItemParameter))
                        .Where(p => ! (p is ConditionParameter))
                        .Where(p => p.Enabled && p.IsRequired && p.RequirementSatisfied == false && p.Condition == null && (!ignoreReadOnly || p.IsReadOnly == false))
                        select p;

            // Item parameters depend on their source type: an Item source is missing when Item is
            // null, and a SpecifyPath source is missing when unsatisfied and unconditioned. Any
            // other source type is never reported.
            var itemParameterList = from p in parameters.OfType<ItemParameter>()
                                        .Where(p => p.Enabled && p.IsRequired)
                                        .Where(p => !ignoreReadOnly || p.IsReadOnly == false)
                                        .Where(p => (p.ItemSourceType == ItemSourceType.Item && p.Item == null) || (p.ItemSourceType == ItemSourceType.SpecifyPath && !p.RequirementSatisfied && p.Condition == null))
                                    select p;

            // Condition parameters count as missing when no ConditionVariable has been chosen.
            var itemConditionList = from p in parameters.OfType<ConditionParameter>()
                                        .Where(p => p.Enabled && p.IsRequired)
                                        .Where(p => !ignoreReadOnly || p.IsReadOnly == false)
                                        .Where(p => p.ConditionVariable == null)
                                    select p;

            // Item parameters come first in the result, then plain ones, then condition ones, each
            // labelled prefix + category + name.
            return itemParameterList.Concat(items).Concat(itemConditionList).Select(p => prefix + CategoryName(p.Category) + FixName(p.Name));
        }

        /// <summary>
        /// An unknown category Guid yields empty text. A match on a category named "Output" yields
        /// "(Output) " with its trailing space, ready to precede a name.
        /// </summary>
        private string CategoryName(Guid categoryIdentifier)
        {
            var c = this.Categories.FirstOrDefault(cat => cat.Identifier == categoryIdentifier);
            if (c == null)
            {
                return string.Empty;
            }
            return "(" + c.Name + ") ";
        }

        /// <summary>
        /// Line feeds become spaces so each label stays on one line; a null name becomes empty
        /// text.
        /// </summary>
        private string FixName(string name)
        {
            if (name == null)
            {
                return string.Empty;
            }
            return name.Replace('\n', ' ');
        }
        #endregion

        #region ToString
        /// <summary>
        /// Falls back to the base implementation only when no name has been set; an empty name is
        /// returned as is.
        /// </summary>
        public override string ToString()
        {
            return this.name != null ? this.name : base.ToString();
        }
        #endregion
    }
}
