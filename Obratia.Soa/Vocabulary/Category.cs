/*
 * Models a named grouping whose Identifier ties together the parameters, parameter set
 * collections, selections and components of a Collection that carry it as their Category. Text
 * setters raise change notices only on a real change, and Order drives sorting through CompareTo.
 * The summary is a format string whose placeholders are braced parameter identifiers: SetSummary
 * builds it, and GetSummary resolves each identifier through GetProperty to its current value.
 * Categories compare equal by Identifier alone.
 */
namespace Obratia.Soa.Vocabulary
{
    using System;
	using System.Collections.Generic;
	using System.Linq;
    using System.Xml.Serialization;
	using System.ServiceModel;
	using System.Xml;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	[Serializable()]
	public class Category: Unique, IComparable, IOrderable
	{
        #region --

        /// <summary>
        /// Shared by every Category and returned as is by Separator. GetSummary splits the summary
        /// on these braces.
        /// </summary>
        private static char[] seperator = new char[] { '{', '}' };

        private string name;
        private string description;
        private string customEditorType;
        private string summary;
        private int order;
        private bool isExpanded;

        public Category()
        {
        }

        public Category(Guid identifier)
            : base(identifier)
        {
        }

        [DataMember()]
        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set
            {
                // Uses a case-sensitive culture comparison, whereas Description and Summary
                // compare ordinally. Null and an empty string count as different, so switching
                // between them still notifies.
                if (string.Compare(name, value, false) == 0)
                    return;

                name = value;
                OnPropertyChanged("Name");
            }
        }

        [DataMember()]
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

        [DataMember()]
        [XmlAttribute("customeditortype", Namespace = "urn:obratia.net:soa:core")]
        public string CustomEditorType
        {
            get { return customEditorType; }
            set
            {
                if (string.Compare(customEditorType, value, false) == 0)
                    return;

                customEditorType = value;
                OnPropertyChanged("CustomEditorType");
            }
        }

        [DataMember()]
        [XmlAttribute("summary", Namespace = "urn:obratia.net:soa:core")]
        public string Summary
        {
            get { return summary; }
            set
            {
                if (string.Compare(summary, value, StringComparison.Ordinal) == 0)
                    return;

                summary = value;
                OnPropertyChanged("Summary");
            }
        }

        public static char[] Separator
        {
            get { return seperator; }
        }

        [DataMember()]
        [XmlAttribute("isExpanded", Namespace = "urn:obratia.net:soa:core")]
        public bool IsExpanded
        {
            get { return isExpanded; }
            // No change notice is raised, unlike the other settable properties here.
            set { isExpanded = value; }
        }

        [DataMember()]
        [XmlAttribute("order", Namespace = "urn:obratia.net:soa:core")]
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
        /// Each Get method here returns a new ObservableCollection of the given list's members
        /// whose Category equals this Identifier, in their original order. Adding to or removing
        /// from the result leaves the Collection untouched.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Parameter> GetParameters(Collection collection)
        {
            var parameters = new System.Collections.ObjectModel.ObservableCollection<Parameter>();
            foreach (Parameter parameter in collection.Parameters)
            {
                if (parameter.Category != this.Identifier)
                    continue;

                parameters.Add(parameter);
            }

            return parameters;
        }

        public System.Collections.ObjectModel.ObservableCollection<ParameterSetCollection> GetParameterSetCollections(Collection collection)
        {
            var parametersets = new System.Collections.ObjectModel.ObservableCollection<ParameterSetCollection>();
            foreach (ParameterSetCollection parameterset in collection.ParameterSetCollections)
            {
                if (parameterset.Category != this.Identifier)
                    continue;

                parametersets.Add(parameterset);
            }

            return parametersets;
        }

        public System.Collections.ObjectModel.ObservableCollection<Selection> GetParameterSelections(Collection collection)
        {
            var selections = new System.Collections.ObjectModel.ObservableCollection<Selection>();
            foreach (Selection selection in collection.ParameterSelections)
            {
                if (selection.Category != this.Identifier)
                    continue;

                selections.Add(selection);
            }

            return selections;
        }

        public System.Collections.ObjectModel.ObservableCollection<Component> GetComponents(Collection collection)
        {
            var components = new System.Collections.ObjectModel.ObservableCollection<Component>();
            foreach (Component component in collection.Components)
            {
                if (component.Category != this.Identifier)
                    continue;

                components.Add(component);
            }

            return components;
        }


        /// <summary>
        /// This utility method returns the first parameter in a collection that has a matching category.
        /// The method is usually called with actionparameter collection and its category.
        /// </summary>
        /// <param name="identifier">Identifier of the Parameter.</param>
        /// <param name="collection">Generally, a collection containing Parameters.</param>
        /// <returns>First matching Parameter in the collection.</returns>
        public Property GetProperty(Guid identifier, Collection collection)
        {
            // Parameters of other categories are skipped, including their nested properties. A
            // parameter whose own identifier matches wins; otherwise the Properties of a Complex
            // value are searched, and the first hit in list order is returned.
            foreach (Parameter parameter in collection.Parameters)
            {
                if (parameter.Category != this.Identifier)
                    continue;

                if (parameter.Identifier == identifier)
                    return parameter;

                var complex = parameter.Value as Complex;
                if (complex == null)
                    continue;

                foreach (var property in complex.Properties)
                {
                    if (property.Identifier != identifier)
                        continue;

                    return property;
                }
            }

            // Gives null when nothing in this category matches.
            return null;
        }

        [Obsolete("This method is obsolete, use Obratia.Soa.Application.Workflow.Interface.CategoryExpander.GetSummary() instead")]
        public string GetSummary(Collection collection)
        {
            // A null or empty summary yields null, not an empty string.
            if (string.IsNullOrEmpty(summary))
                return null;

            var values = new List<Object>();
            // Splitting removes the braces and drops empty pieces. Example: "Rate {G} kbps", with
            // G an identifier, becomes "Rate ", "G" and " kbps".
            var items = summary.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0, j = 0; i < items.Length; ++i)
            {
                try
                {
                    // Pieces that are not GUIDs make XmlConvert throw, and the catch keeps them as
                    // literal text. A GUID piece becomes the next positional placeholder, so the
                    // example turns into "Rate {0} kbps", with values[0] holding that property's
                    // value, or null if none matches.
                    var identifier = XmlConvert.ToGuid(items[i]);
                    var parameter = GetProperty(identifier, collection);

                    values.Add(parameter != null ? parameter.Value : null);
                    items[i] = "{" + Convert.ToString(j++) + "}";
                }
                catch (Exception) { }
            }

            // A null separator simply concatenates the pieces. Values are passed as format
            // arguments, so braces inside them cannot disturb the format.
            return string.Format(string.Join(null, items), values.ToArray());
        }

        /// <summary>
        /// This is the inverse of GetSummary. Each positional placeholder in format is replaced by
        /// the matching property's identifier in braced B form, so "Rate {0} kbps" with one
        /// property gives "Rate {G} kbps". The field is set directly, so no change notice is
        /// raised.
        /// </summary>
        public void SetSummary(string format, Property[] properties)
        {
            object[] items = new object[properties.Length];
            for (int i = 0; i < properties.Length; ++i)
                items[i] = properties[i].Identifier.ToString("B");

            summary = string.Format(format, items);
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // Any object that is not IOrderable, null included, compares as equal to this
            // category.
            var orderable = obj as IOrderable;
            if (orderable != null)
                return Order.CompareTo(orderable.Order);
            else
                return 0;
        }

        #endregion

        public static bool operator ==(Category a, Category b)
        {
            // ReferenceEquals avoids recursing into this operator. Two nulls are equal and one
            // null is not; otherwise only Identifier counts, so distinct instances with the same
            // Identifier are equal.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;

            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            return (a.Identifier == b.Identifier);
        }

        public static bool operator !=(Category a, Category b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return false;

            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return true;

            return (a.Identifier != b.Identifier);
        }

        public override bool Equals(object obj)
        {
            var asCategory = obj as Category;

            if (asCategory != null)
            {
                return Identifier == asCategory.Identifier;
            }

            // Objects that are not a Category fall back to the inherited comparison.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
