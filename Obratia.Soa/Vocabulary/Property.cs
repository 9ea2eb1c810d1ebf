/*
 * Describes a typed value, keyed by a Guid, that can be written as XML or as a data contract. The
 * value type is kept twice, as a Type for callers and as a TypeCode for serialization. Each setter
 * keeps the pair in step, and the Type is rebuilt lazily after a TypeCode arrives. Value is
 * likewise filled lazily from GetValue and pushed through SetValue when assigned. Identity rests
 * on the Guid alone, which Equals and GetHashCode share.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// A value identified by a Guid, whose type is serialized as its type code; it may be bound
    /// to a condition.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [XmlRoot("Property", Namespace = "urn:obratia.net:soa:core")]
    public class Property : Value, IBindableValue
    {
        protected Guid identifier;
        private Type type;
        private TypeCode code;
        private bool bindable;
        private GuidField condition;

        public Property()
        {
        }

        public Property(Guid identifier, Type type)
        {
            this.identifier = identifier;
            ValueType = type;
        }

        public Property(Guid identifier, Type type, bool bindable) : this(identifier, type)
        {
            this.bindable = bindable;
        }

        [DataMember]
        [XmlAttribute("identifier", Namespace = "urn:obratia.net:soa:core")]
        public Guid Identifier
        {
            get { return identifier; }
            set
            {
                // Setting the same Guid raises no event. Changing it while the property is a key
                // in a hashed collection hides it there, since GetHashCode follows the Guid.
                if (identifier == value) return;
                identifier = value;
                OnPropertyChanged("Identifier");
            }
        }

        [DataMember]
        [XmlAttribute("type", Namespace = "urn:obratia.net:soa:core")]
        public TypeCode TypeCode
        {
            get { return code; }
            set
            {
                // Clearing the cached Type makes the next ValueType read rebuild it from the new
                // code.
                this.type = null;
                this.code = value;
            }
        }

        [XmlIgnore]
        public override Type ValueType
        {
            get
            {
                if (type == null)
                {
                    type = TypeCodeToType(code);
                }
                return type;
            }
            set
            {
                type = value;
                code = TypeToTypeCode(type);
            }
        }

        [XmlIgnore]
        public override string ValueTypeString
        {
            // Writes the code's member name, for example "Int32" for TypeCode.Int32.
            get { return System.ComponentModel.TypeDescriptor.GetConverter(typeof(TypeCode)).ConvertToString(this.code); }
        }

        [XmlIgnore]
        public object Value
        {
            get
            {
                // A null value is fetched again through GetValue on every read, so null is never
                // cached.
                if (value == null)
                {
                    value = GetValue();
                }
                return value;
            }
            set
            {
                // The field is set before SetValue and the event, so handlers that read Value get
                // a non-null new value without a GetValue call.
                this.value = value;
                SetValue(value);
                OnPropertyChanged("Value");
            }
        }

        [DataMember]
        [XmlAttribute("bindable", Namespace = "urn:obratia.net:soa:core")]
        public bool Bindable
        {
            get { return bindable; }
            // Unlike Identifier and Condition, Bindable and TypeCode raise no PropertyChanged.
            set { bindable = value; }
        }

        [DataMember]
        [XmlElement(Namespace = "urn:obratia.net:soa:core")]
        public GuidField Condition
        {
            get { return condition; }
            set
            {
                condition = value;
                OnPropertyChanged("Condition");
            }
        }

        /// <summary>
        /// A property equals its identifier, or another property with the same identifier, as
        /// Collection's indexer and duplicate check expect.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Guid)
                return identifier == (Guid)obj;
            Property other = obj as Property;
            if (other != null)
                return identifier == other.identifier;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return identifier.GetHashCode();
        }
    }
}
