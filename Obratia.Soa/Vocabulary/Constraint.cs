/*
 * Value whose type information comes from a parent Value. ValueType and ValueTypeString read and
 * write through Parent, so Parent must be set before either is used.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(Value))]
    public class Constraint : Value
    {
        private Value parent;
        public Constraint() : base(){ }
        public Constraint(Value parent)
        {
            this.parent = parent;
        }


        [XmlIgnore]
        public Value Parent
        {
            get 
            { 
                return parent; 
            }
            set 
            { 
                parent = value; 
            }
        }

        [XmlIgnore]
        public override Type ValueType
        {
            get { return parent.ValueType; }
            set { parent.ValueType = value; }
        }

        [XmlIgnore]
        public override string ValueTypeString
        {
            get { return parent.ValueTypeString; }
        }

        [XmlIgnore]
        public virtual object Value
        {
            get
            {
                // Same cache-then-GetValue pattern as Field<T>, but untyped and with no check for
                // value types. The setter below writes through without comparing to the old value
                // and without notifying.
                if (value == null)
                {
                    value = GetValue();
                }
                return value;
            }
            set
            {
                this.value = value;
                SetValue(value);
            }
        }
    }
}
