using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(Condition))]
    [KnownType(typeof(Constraint))]
    public class ConditionValue : Value, IBindableValue
    {
        public ConditionValue() { }
        /// <summary>
        /// Binds the value to its owning condition, which ValueType and ValueTypeString require.
        /// </summary>
        public ConditionValue(Condition condition)
        {
            this.condition = condition;
        }

        /// <summary>
        /// The condition referencing this value.
        /// </summary>
        [XmlIgnore]
        public Condition ReferencedCondition
        {
            get { return condition; }
            set { condition = value; }
        }

        /// <summary>
        /// Type of the value. 
        /// </summary>
        [XmlIgnore]
        public override Type ValueType
        {
            // Requires ReferencedCondition to be set. The type always comes from the condition, so
            // setting it is rejected.
            get { return condition.ValueType; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Serialized type of a value. To be used for descriptive or debugging purposes.
        /// </summary>
        [XmlIgnore]
        public override string ValueTypeString
        {
            get { return condition.ValueTypeString; }
        }

        /// <summary>
        /// Value. If a default is provided this is the override value.
        /// </summary>
        [XmlIgnore]
        public virtual object Value 
        {
            get
            {
                // Lazily loads from GetValue; a null result is fetched again on every read.
                if (value == null)
                {
                    value = GetValue();
                }
                return this.value;
            }
            set
            {
                // The base value is stored before the local cache is updated.
                SetValue(value);
                this.value = value;
            }
        }

        /// <summary>
        /// Default value. Can be null.
        /// </summary>
        [DataMember]
        [XmlElement("Default", Namespace = "urn:obratia.net:soa:core")]
        public Constraint Default
        {
            get { return @default; }
            set
            {
                // Keeps the default's Parent pointing at this value after assignment or
                // deserialization.
                @default = value;
                if (@default != null)
                {
                    @default.Parent = this;
                }
            }
        }

        /// <summary>
        /// The value of the default if available.
        /// </summary>
        [XmlIgnore]
        public object DefaultValue
        {
            get 
            {
                if (@default == null)
                {
                    return null;
                }
                return @default.Value;
            }
            set
            {
                // Creates the default constraint on demand, parented to this value.
                if (@default == null)
                {
                    @default = new Constraint(this);
                }
                @default.Value = value;
            }
        }

        /// <summary>
        /// The formatted string of the default value if available.
        /// </summary>
        [XmlIgnore]
        public string DefaultValueString
        {
            get 
            {
                if (@default == null)
                {
                    return string.Empty;
                }
                return @default.ValueString;
            }
        }

        /// <summary>
        /// The value of the string but formatted for current culture
        /// </summary>
        [XmlIgnore]
        public string DefaultValueStringCurrentCulture
        {
            get
            {
                if (@default == null)
                {
                    return string.Empty;
                }
                return @default.ValueStringCurrentCulture;
            }
        }

        public bool Bindable
        {
            get { return true; }
        }

        /// <summary>
        /// Reference to a user.property, or relative/absolute file reference to a a .xml file containing
        /// the user.property information
        /// </summary>
        [XmlElement(Namespace = "urn:obratia.net:soa:core")]
        public GuidField Condition
        {
            get { return conditionReference; }
            set { conditionReference = value; }
        }

        /// <summary>
        /// Reference to the condition that created it.
        /// </summary>
        private Condition condition;

        private Constraint @default;

        /// <summary>
        /// Serialized reference by Guid, separate from the in-memory ReferencedCondition back-link.
        /// </summary>
        private GuidField conditionReference;
    }
}
