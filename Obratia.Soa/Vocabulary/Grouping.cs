/*
 * Models a named, serializable group of parameters that raises change notifications for its own
 * fields and for edits inside its parameter collection. Setting Parameters hooks the collection's
 * CollectionChanged event, which in turn hooks PropertyChanged on each added Parameter. Adding a
 * parameter or editing one that was hooked this way surfaces as a "Parameters" change on the
 * grouping. Parameters are looked up by name as a boolean switch, by position, by Guid, or by
 * identifier including one level of Complex sub-properties.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace Obratia.Soa.Vocabulary
{
    [Serializable, XmlRoot("Grouping", Namespace = "urn:obratia.net:soa:core")]
    public class Grouping : Unique
    {
        /// <summary>
        /// The default constructor also assigns through the Parameters setter, so the
        /// change-notification hooks are attached from the start.
        /// </summary>
        public Grouping()
        {
            Parameters = new ObservableCollection<Parameter>();
        }

        public Grouping(string name, string description, Guid identifier) : base(identifier)
        {
            Name = name;
            Description = description;
            Parameters = new ObservableCollection<Parameter>();
        }

        string name;
        string description;
        ObservableCollection<Parameter>  parameters;
        private bool any = true;

        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Ordinal comparison means a case-only change still notifies; equal values,
                // including null replacing null, raise nothing.
                if (String.Compare(name, value, StringComparison.Ordinal) != 0)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        [XmlAttribute("description", Namespace = "urn:obratia.net:soa:core")]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (String.Compare(description, value, StringComparison.Ordinal) != 0)
                {
                    description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        [XmlAttribute("any", Namespace = "urn:obratia.net:soa:core")]
        public bool Any
        {
            get { return any; }
            set { if (any != value) { any = value; OnPropertyChanged("Any"); } }
        }

        /// <summary>
        /// Indicates if this grouping (set of settings) defines an effect in the processing.
        /// </summary>        
        public bool Enabled(string name)
        {
            // Any failure yields false: a null collection, no parameter with that name (First
            // throws), or a Value that is not a bool all land in the catch.
            bool active = false;
            try
            {
            Parameter p = parameters.First((item) => { return item.Name == name; });
            if (p != null)
            {
                if ((bool)p.Value)
                    active = true;
            }
            }
            catch (Exception)
            {
                active = false;
            }
            return active;
        }

        [XmlElement("Parameter", Namespace="urn:obratia.net:soa:core")]
        public ObservableCollection<Parameter> Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                if (parameters != value)
                {
                    parameters = value;
                    OnPropertyChanged("Parameters");
                    // Only the new collection is hooked; items already in it get no
                    // PropertyChanged handler, since that is attached only when items arrive
                    // through CollectionChanged.
                    if (parameters != null)
                        parameters.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ParametersCollectionChanged);
                }
            }
        }

        public Parameter AddParameter(string name, string description, Guid identifier, bool bindable)
        {
            if (Parameters == null)
                Parameters = new ObservableCollection<Parameter>();

            // New parameters are always bool-typed switches defaulting to true, so Enabled(name)
            // reports true for them until changed.
            Parameter parameter = new Parameter(identifier, typeof(bool), bindable);
            parameter.Value = true;
            parameter.Name = name;
            parameter.Description = description;

            // Duplicate detection relies on Parameter's own equality; a match throws
            // ArgumentException and leaves the collection unchanged.
            if (Parameters.Contains(parameter))
                throw new ArgumentException();

            Parameters.Add(parameter);
            return parameter;
        }

        void ParametersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Parameters");
            // For events that carry new items, each new Parameter is subscribed so that later
            // edits to its properties also raise "Parameters".
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                {
                   ((Parameter)item).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(ParameterPropertyChanged);
                }
            }
        }

        void ParameterPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Parameters");
        }

        [XmlIgnore]
        public Parameter this[int index]
        {
            get
            {
                // A missing collection returns null instead of throwing, while any index outside
                // 0..Count-1 throws.
                if (parameters == null)
                    return null;

                if (index < 0 || index >= parameters.Count)
                    throw new ArgumentOutOfRangeException();

                return parameters[index];
            }
        }

        [XmlIgnore]
        public Parameter this[Guid identifier]
        {
            get
            {
                if (parameters == null)
                    return null;

                foreach (Parameter parameter in parameters)
                {
                    // Matching goes through Parameter.Equals with a Guid argument; the first match
                    // in collection order wins, and no match returns null.
                    if (parameter.Equals(identifier))
                        return parameter;
                }

                return null;
            }
        }

        /// <summary>
        /// GetProperty - Returns the Parameter or property who's Identifier is specified.
        /// </summary>
        public Property GetProperty(Guid identifier)
        {
            foreach (Parameter p in Parameters)
            {

                // Each parameter is checked before its own nested properties, and the search
                // descends only one level: a Complex value's Properties, not anything nested below
                // them.
                if (p.Identifier == identifier)
                    return p;
    
                Complex c = p.Value as Complex;

                if (c != null)
                {
                    foreach (Property property in c.Properties)
                    {
                        if (property.Identifier == identifier)
                            return property;
                    }
                }
            }

            return null;

        }
    }
}
