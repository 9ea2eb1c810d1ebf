/*
 * Defines a uniquely identified task rule with name, description, scope and capacity, each
 * serialized as an attribute in the soa core namespace. Every setter ignores an unchanged value
 * and otherwise raises a change notice named after the property.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable()]
    [XmlRoot("TaskRule", Namespace = "urn:obratia.net:soa:core")]
    public class TaskRule : Unique
    {
        public TaskRule()
        {

        }

        /// <summary>
        /// Assigns fields directly, so no change notices fire during construction; defaultCapacity
        /// replaces the field's initial 100.
        /// </summary>
        public TaskRule(Guid identifier, string name, string description, RuleScopeType scope, int defaultCapacity) : base(identifier)
        {
            this.name = name;
            this.description = description;
            this.scope = scope;
            this.capacity = defaultCapacity;
        }

        private string name;
        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set
            {
                // Ordinal comparison, so values differing only in case still count as a change.
                if (string.Compare(name, value, StringComparison.Ordinal) == 0)
                    return;

                name = value;
                OnPropertyChanged("Name");
            }
        }

        private string description;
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

        private RuleScopeType scope;
        [XmlAttribute("scope", Namespace = "urn:obratia.net:soa:core")]
        public RuleScopeType Scope
        {
            get { return scope; }
            set
            {
                if (scope == value)
                    return;

                scope = value;
                OnPropertyChanged("Scope");
            }
        }

        /// <summary>
        /// The value 100 applies to the parameterless constructor, which XmlSerializer uses, so a
        /// missing capacity attribute on read leaves it at 100.
        /// </summary>
        private int capacity = 100;
        [XmlAttribute("capacity", Namespace = "urn:obratia.net:soa:core")]
        public int Capacity
        {
            get { return capacity; }
            set
            {
                if (capacity == value)
                    return;

                capacity = value;
                OnPropertyChanged("Capacity");
            }
        }
    }
}
