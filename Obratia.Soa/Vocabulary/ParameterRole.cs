using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Represents a semantic mapping of relationship between a parameter of interaction and the settings within an
    /// external preset class instance or a variable within a collection.
    /// </summary>
    /// 
    [Serializable]
    [XmlRoot("ParameterRole", Namespace = "urn:obratia.net:soa:core")]
    public class ParameterRole : Unique
    {
        /// <summary>
        /// The name of the the parameter relationship. 
        /// </summary>
        private string name;

        [DataMember]
        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set
            {
                // String.Compare is culture-sensitive and case-sensitive and treats two nulls as
                // equal, so assigning null over null raises no change notification.
                if (String.Compare(name, value) == 0)
                {
                    return;
                }
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The required value type for the parameter.
        /// </summary>
        private TypeCode typeCode;

        [DataMember]
        [XmlAttribute("typecode", Namespace = "urn:obratia.net:soa:core")]
        public virtual TypeCode TypeCode 
        {
            get { return typeCode; }
            set
            {
                // Listeners are notified only when the type code actually changes.
                if (typeCode == value)
                {
                    return;
                }
                typeCode = value;
                OnPropertyChanged("TypeCode");
            }
        }

        /// <summary>
        /// A reference to the condition or parameter 
        /// </summary>
        private Guid parameterIdentifier;

        [DataMember]
        [XmlAttribute("parameteridentifier", Namespace = "urn:obratia.net:soa:core")]
        public Guid ParameterIdentifier
        {
            get { return parameterIdentifier; }
            set
            {
                // Guids compare by value, so assigning an identical identifier from another source
                // raises no notification.
                if (parameterIdentifier.Equals(value))
                {
                    return;
                }
                parameterIdentifier = value;
                OnPropertyChanged("ParameterIdentifier");
            }
        }

        public ParameterRole() { }
    }
}
