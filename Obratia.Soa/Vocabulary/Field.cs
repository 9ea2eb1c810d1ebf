/*
 * Typed value stored through the Value base class. T fixes ValueType, the Value property caches in
 * the inherited field and falls back to GetValue(), and writes go through SetValue(). The == and
 * != operators compare the stored values, while Equals and GetHashCode are left to the base class
 * rather than these operators.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public class Field<T> : Value
    {
        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise ValueType must match and the values
        /// are compared with Equals, with two null values counting as equal. For example, new
        /// Field&lt;int&gt;(5) == new Field&lt;int&gt;(5) is true although the instances differ.
        /// </summary>
        static public bool operator ==(Field<T> a, Field<T> b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }
            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }
            if (a.ValueType != b.ValueType)
            {
                return false;
            }
            // Reading Value may call GetValue(). For a value-type T with nothing stored it throws
            // InvalidOperationException.
            if (object.ReferenceEquals(a.Value, null) && object.ReferenceEquals(b.Value, null))
            {
                return true;
            }
            if (object.ReferenceEquals(a.Value, null) || object.ReferenceEquals(b.Value, null))
            {
                return false;
            }
            return a.Value.Equals(b.Value);
        }
        
        /// <summary>
        /// Null handling is the reverse of ==: two nulls are not unequal, and exactly one null is.
        /// Non-null values are compared with Equals and the result negated.
        /// </summary>
        static public bool operator !=(Field<T> a, Field<T> b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return false;
            }
            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return true;
            }
            if (a.ValueType != b.ValueType)
            {
                return false;
            }
            if (object.ReferenceEquals(a.Value, null) && object.ReferenceEquals(b.Value, null))
            {
                return false;
            }
            if (object.ReferenceEquals(a.Value, null) || object.ReferenceEquals(b.Value, null))
            {
                return true;
            }
            return !a.Value.Equals(b.Value);
        }
        
        public Field() : base(){ }

        public Field(T value) 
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
            // T fixes the type, so setting it throws.
            set { throw new InvalidOperationException(); }
        }

        [XmlIgnore]
        /// <summary>
        /// A string representation of the type that the field value has.
        /// </summary>
        public override string ValueTypeString
        {
            get
            {
                return typeof(T).ToString();
            }
        }

        [XmlIgnore]
        /// <summary>
        /// This is the value
        /// </summary>
        public T Value
        {
            get
            {
                if (value == null)
                {
                    value = GetValue();
                }
                // null cannot be cast to a value-type T, so this throws rather than failing in the
                // cast.
                if (value == null && typeof(T).IsValueType)
                {
                    throw new InvalidOperationException();
                }
                return (T)value;
            }
            set
            {
                // Unlike BindableField<T>, writes are not compared with the old value and raise no
                // change notification.
                this.value = value;
                SetValue(value);
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }
    }
}
