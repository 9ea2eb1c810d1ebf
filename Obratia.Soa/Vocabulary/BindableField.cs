/*
 * Typed value stored through the Value base class, with change notification and an optional
 * GuidField condition reference. The Value property caches in the inherited value field, falls
 * back to GetValue() when nothing is cached, and writes through SetValue().
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public class BindableField<T> : Value, IBindableValue
    {
        public BindableField() : base(){ }
        public BindableField(T value) 
        {
            this.value = value;
            SetValue(value);
        }

        [XmlIgnore]
        /// <summary>
        /// The datatype of the value that the field has.
        /// </summary>
        public override Type ValueType
        {
            get
            {
                return typeof(T);
            }
            // The type is fixed by T, so any attempt to change it throws.
            set { throw new InvalidOperationException(); }
        }

        [XmlIgnore]
        public override string ValueTypeString
        {
            get
            {
                return typeof(T).ToString();
            }
        }
        
        [XmlIgnore]
        public T Value
        {
            get
            {
                if (value == null)
                {
                    value = GetValue();
                }
                // null cannot be cast to a value-type T, so a missing value throws here.
                if (value == null && typeof(T).IsValueType)
                {
                    throw new InvalidOperationException();
                }
                return (T)value;
            }
            set
            {
                // Equal values return early, with no SetValue and no notification. A null current
                // value always lets the write through, even when a second null is written.
                if (this.value != null && this.value.Equals(value))
                {
                    return;
                }
                this.value = value;
                SetValue(value);
                OnPropertyChanged("Value");
            }
        }

        public bool Bindable
        {
            get { return true; }
        }

        private GuidField condition;
        [DataMember]
        [XmlElement(ElementName = "ConditionReference", Namespace = "urn:obratia.net:soa:core")]
        public GuidField Condition
        {
            get { return condition; }
            set {
                // Both sides are GuidField, so this uses GuidField's ==. A new instance holding
                // the same Guid counts as unchanged and raises nothing.
                if (condition == value)
                {
                    return;
                }
                condition = value; 
                OnPropertyChanged("Condition"); } }
    }
}
