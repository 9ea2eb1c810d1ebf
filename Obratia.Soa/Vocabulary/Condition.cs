using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Net.Mail;
using System.ComponentModel;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// A label for a variable is simply a qualified name tied to a particular schema.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(TypeCode))]
    [KnownType(typeof(ConditionValue))]
    [ComponentKind("{CE9C1AFF-E707-4091-91D9-4F0FB28F4DC3}")]
    [XmlRoot("Condition", Namespace = "urn:obratia.net:soa:core")]
    public class Condition : Component, IComparable
    {
        private Type type;
        private TypeCode code;
        private ConditionValue value;
        private bool internalCondition;
        /// <summary>
        /// Guid.Empty means no fulfillment entry rule is set.
        /// </summary>
        private Guid fulfillmentEntryRule = Guid.Empty;
        private EditorType editor = EditorType.FileBrowser;

        public Condition() { }
        /// <summary>
        /// Create a value based on the specified Soa type.
        /// </summary>
        /// <param name="type">The type of the variable.</param>
        public Condition(Type type)
        {
            // The back-reference is not set here, so the first Value or DefaultValue assignment
            // replaces this ConditionValue with one bound to this condition.
            this.type = type;
            this.code = Obratia.Soa.Vocabulary.Value.TypeToTypeCode(type);
            this.value = new ConditionValue();
        }

        /// <summary>
        /// Compares a's value with b's raw Value object, not with b itself. a.Value must implement
        /// IComparable.
        /// </summary>
        public static int Compare(Condition a, Condition b)
        {
            return a.CompareTo(b.Value);
        }

        /// <summary>
        /// Create a blessed Lightspeed condition.
        /// </summary>
        /// <param name="value">Whether or not Lightspeed is present.</param>
        /// <returns></returns>
        public static Condition CreateLightspeedCondition(bool value)
        {
            return CreateSystemCondition(typeof(bool), Constants.Schema.LightSpeedConditionGuid, "Lightspeed", value);
        }
        /// <summary>
        /// Create a blessed Determine Storm-K20 condition.
        /// </summary>
        /// <param name="value">Whether or not the K20 or Storm is present.</param>
        /// <returns></returns>
        public static Condition CreateLightspeedK20Condition(bool value)
        {
            return CreateSystemCondition(typeof(bool), Constants.Schema.K20ConditionGuid, "K20", value);
        }
        /// <summary>
        /// Create a blessed Determine Storm-K80 condition.
        /// </summary>
        /// <param name="value">Whether or not the K80 is present.</param>
        /// <returns></returns>
        public static Condition CreateLightspeedK80Condition(bool value)
        {
            return CreateSystemCondition(typeof(bool), Constants.Schema.K80ConditionGuid, "K80", value);
        }

        /// <summary>
        /// Create a blessed OpenWorkflow condition.
        /// </summary>
        /// <param name="value">Whether or not OpenWorkflow is present.</param>
        /// <returns></returns>
        public static Condition CreateOpenWorkflowCondition(bool value)
        {
            return CreateSystemCondition(typeof(bool), Constants.Schema.OpenWorkflowConditionGuid, "OpenWorkflow", value);
        }

        /// <summary>
        /// Create a blessed Cloud condition.
        /// </summary>
        /// <param name="value">Whether or not Vantage Cloud is present.</param>
        /// <returns></returns>
        public static Condition CreateCloudBurstCondition(bool value)
        {
            return CreateSystemCondition(typeof(bool), Constants.Schema.CloudBurstConditionGuid, "Vantage Cloud Port", value);
        }

        /// <summary>
        /// Create a blessed machine name condition.
        /// </summary>
        /// <param name="machineName">The Vantage machine name value.</param>
        /// <returns></returns>
        public static Condition CreateMachineNameCondition(string machineName)
        {
            return CreateSystemCondition(typeof(string), Constants.Schema.MachineNameConditionGuid, "VantageMachineName", machineName);
        }

        /// <summary>
        /// Create a source condition from a list of service identifiers.
        /// </summary>
        /// <param name="serviceIdentifiers">A list of service ids.</param>
        /// <returns></returns>
        public static Condition CreateSourceCondition(List<Guid> serviceIdentifiers = null)
        {
            // A null or empty list yields a null value; otherwise ids are joined with commas and
            // no spaces.
            string value = null;
            if(serviceIdentifiers != null && serviceIdentifiers.Count > 0)
            {
                value = string.Join(",", serviceIdentifiers);
            }
            return CreateSystemCondition(typeof(string), Constants.Schema.VantageSourceConditionGuid, "VantageSourceHosts", value);
        }

        /// <summary>
        /// Create a customized blessed variable reference with the specified string.
        /// </summary>
        private static Condition CreateSystemCondition(Type conditionType, Guid conditionId, string name, object value)
        {
            // The type is fixed in the constructor before Value is set, because the Value setter
            // serializes against that type.
            Condition AtomCondition = new Condition(conditionType);

            AtomCondition.Name = name;
            AtomCondition.Identifier = conditionId;
            AtomCondition.Value = value;
            // Marks the condition as system-created; Internal is serialized as the "internal"
            // attribute.
            AtomCondition.Internal = true;

            return AtomCondition;
        }

        /// <summary>
        /// The unique type code serialized in XML.
        /// </summary>
        [DataMember]
        [XmlAttribute("type", Namespace = "urn:obratia.net:soa:core")]
        public virtual TypeCode TypeCode
        {
            get { return code; }
            set
            {
                // Clears the cached Type so ValueType rebuilds it from the new code on next
                // access. No change notification is raised.
                this.type = null;
                this.code = value;
            }
        }

        /// <summary>
        /// Returns whether or not this condition is an AtomCondition
        /// </summary>
        [XmlAttribute("internal", Namespace = "urn:obratia.net:soa:core")]
        public virtual bool Internal
        {
            get { return internalCondition; }
            set { internalCondition = value; }
        }

        /// <summary>
        /// Gets or sets the type described by this variable.
        /// </summary>
        [XmlIgnore]
        public Type ValueType
        {
            get
            {
                // The Type is resolved lazily from the code, which matters after XML
                // deserialization, where only TypeCode is set.
                if (type == null)
                {
                    this.type = Obratia.Soa.Vocabulary.Value.TypeCodeToType(code);
                }
                return type;
            }
            set
            {
                type = value;
                // Setting the Type keeps the serialized TypeCode in step.
                code = Obratia.Soa.Vocabulary.Value.TypeToTypeCode(type);
            }
        }

        /// <summary>
        /// The type of the value in string format.
        /// </summary>
        [XmlIgnore]
        public string ValueTypeString
        {
            get { return TypeDescriptor.GetConverter(typeof(TypeCode)).ConvertToString(this.code); }
        }

        /// <summary>
        /// Clear the value of the condition.
        /// </summary>
        public void ClearValue()
        {
            // Discards both the override and the default, and the new value has no back-reference.
            value = new ConditionValue();
        }

        /// <summary>
        /// The value of the condition.
        /// </summary>
        [DataMember]
        [XmlElement("Value", Namespace = "urn:obratia.net:soa:core")]
        public ConditionValue ConditionValue
        {
            get { return this.value; }
            set
            {
                // The assigned value must not be null, because its back-reference is set right
                // after.
                this.value = value;
                this.value.ReferencedCondition = this;
            }
        }

        [XmlAttribute("fulfillmententryrule", Namespace = "urn:obratia.net:soa:core")]
        public Guid FulfillmentEntryRule
        {
            get { return fulfillmentEntryRule; }
            set { this.fulfillmentEntryRule = value; }
        }

        [XmlAttribute("editor", Namespace = "urn:obratia.net:soa:core")]
        public EditorType Editor
        {
            get { return editor; }
            set
            {
                if (this.editor == value)
                {
                    return;
                }
                this.editor = value;
                OnPropertyChanged("Editor");
                return;
            }
        }

        /// <summary>
        /// Gets or sets the value of the Condition.
        /// </summary>
        [XmlIgnore]
        public object Value
        {
            get
            {
                // Returns the override when set, otherwise the default, otherwise null.
                if (this.value == null)
                {
                    return null;
                }
                else if (this.value.Value != null)
                {
                    return this.value.Value;
                }

                return this.value.DefaultValue;
            }
            set
            {
                // An unchanged non-null value is ignored. Assigning null always proceeds.
                if (this.value != null && this.value.ReferencedCondition != null && this.value.Value != null && this.value.Value.Equals(value))
                {
                    return;
                }
                // A value without a back-reference is replaced, and any Default it held is dropped
                // with it.
                if (this.value == null || this.value.ReferencedCondition == null)
                {
                    this.value = new ConditionValue(this);
                }

                object oldValue = this.value.Value;

                this.value.Value = value;
                // Serializing the whole condition validates the new value. On failure the old
                // value is restored and an ArgumentException is thrown, so no change notification
                // is raised.
                try
                {
                    this.Serialize();
                }
                catch (InvalidOperationException)
                {
                    this.value.Value = oldValue;
                    throw new ArgumentException(String.Format("Attempted to store invalid data in variable '{0}'", this.Name));
                }
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// The value in string format.
        /// </summary>
        [XmlIgnore]
        public virtual string ValueString
        {
            get 
            {
                if (value == null)
                {
                    return string.Empty;
                }
                else if (value.Value != null)
                {
                    return value.ValueString;
                }
                return value.DefaultValueString; 
            }
        }

        /// <summary>
        /// The value of the string but formatted for current culture
        /// </summary>
        [XmlIgnore]
        public virtual string ValueStringCurrentCulture
        {
            get
            {
                if (value == null)
                {
                    return string.Empty;
                }
                else if (value.Value != null)
                {
                    return value.ValueStringCurrentCulture;
                }
                return value.DefaultValueStringCurrentCulture;
            }
        }

        /// <summary>
        /// Returns the string value with quotes removed if the value was a string
        /// </summary>
        [XmlIgnore]
        public virtual string ValueStringStripped
        {
            get
            {
                if (value == null)
                {
                    return string.Empty;
                }
                else if (value.Value != null)
                {
                    return value.ValueStringStripped;
                }
                // Falls back to the default string, which is not stripped.
                return value.DefaultValueString;
            }
        }

        [XmlIgnore]
        public virtual string RawValueString
        {
            // Resolution order: the culture-formatted override, then the value read as a string,
            // then the culture-formatted default. Exceptions from the first step are swallowed.
            get
            {
                string valueString = string.Empty;
                try
                {
                    //
                    // use the formatted local value first...
                    //
                    if (value != null && value.Value != null)
                    {
                        valueString = value.ValueStringCurrentCulture;
                    }
                }
                catch (Exception) { }

                //
                // use the referenced string value next!
                //
                if (String.IsNullOrEmpty(valueString))
                {
                    valueString = this.ConditionValue.GetValueAs<string>();
                }

                //
                // use the default value
                //
                if (String.IsNullOrEmpty(valueString))
                {
                    valueString = this.ConditionValue.DefaultValueStringCurrentCulture;
                }
                return valueString;
            }
        }

        /// <summary>
        /// The default value if available, in .NET Type format
        /// </summary>
        [XmlIgnore]
        public object DefaultValue
        {
            get 
            {
                if (value == null)
                {
                    return null;
                }
                return value.DefaultValue;
            }
            set
            {
                if (this.value == null || this.value.ReferencedCondition == null)
                {
                    this.value = new ConditionValue(this);
                }
                this.value.DefaultValue = value;
            }
        }

        /// <summary>
        /// The formatted string of the default value if available.
        /// </summary>
        public string DefaultValueString
        {
            get 
            {
                if (value == null)
                {
                    return string.Empty;
                }
                return value.DefaultValueString;
            }
        }

        /// <summary>
        /// The value of the string but formatted for current culture
        /// </summary>
        public string DefaultValueStringCurrentCulture
        {
            get
            {
                if (value == null)
                {
                    return string.Empty;
                }
                return value.DefaultValueStringCurrentCulture;
            }
        }

        /// <summary>
        /// Check the condition against another for equality of serialized value.
        /// </summary>
        /// <param name="other">The other condition to check against.</param>
        ///  
        public bool ValueEquals(Condition other, bool useWildcards = false, bool ignoreCase = false)
        {
            // Two null values count as equal and one null as unequal. Exceptions thrown while
            // reading Value are ignored, and the comparison continues.
            if (other == null)
            {
                return false;
            }
            try
            {
                if (this.Value == null && other.Value == null)
                {
                    return true;
                }

                if (this.Value == null || other.Value == null)
                {
                    return false;
                }
            }
            catch (Exception) { }

            // With either flag, this condition's raw value is the pattern and the other's
            // ValueString is the text; '*' and '?' act as wildcards in both cases. For example,
            // "*.mov" becomes "^(.*)\.mov$".
            if (useWildcards || ignoreCase)
            {
                string regexString = Regex.Escape(RawValueString);
                regexString = "^" +
                regexString.Replace("\\*", "(.*)")
                            .Replace("\\?", ".") + "$";

                //Enable extended collection match, in reverse of pattern/other. pattern should contain the match string.
                if(TypeCode == TypeCode.MailAddressCollection)
                    ignoreCase = true;

                RegexOptions options = ignoreCase
                         ? RegexOptions.IgnoreCase
                         : RegexOptions.None;

                Regex regex = new Regex(regexString, options);
                return regex.IsMatch(other.ValueString);
            }

            // Address collections are compared as collections rather than by reference.
            if (this.Value is MailAddressCollection)
            {
                MailAddressCollection thisReferenceCollection = this.Value as MailAddressCollection;
                MailAddressCollection otherCollection = other.Value as MailAddressCollection;
                return SoaUtilities.AreEqual(thisReferenceCollection, otherCollection);

            }
            // A Uri on the other side is compared through its LocalPath string.
            if (other.Value is Uri)
            {
                return this.Value.Equals(((Uri)other.Value).LocalPath);
            }
            return this.Value.Equals(other.Value);
        }

        /// <summary>
        /// Prefer to use pattern-matching via ValueEquals -- this is not well supported. It is left here
        /// for some of the existing condition-handling code.
        /// </summary>
        /// <param name="other"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public bool ValueContains(Condition other, bool ignoreCase)
        {
            if (other == null)
            {
                return false;
            }
            try
            {
                if (this.Value == null && other.Value == null)
                {
                    return true;
                }

                if (this.Value == null || other.Value == null)
                {
                    return false;
                }
            }
            catch (Exception) { }

            // The other condition's raw value is escaped and searched for literally anywhere in
            // this condition's culture-formatted string.
            string regexString = Regex.Escape(other.RawValueString);

            //Enable extended collection match, in reverse of pattern/other
            if(TypeCode == TypeCode.MailAddressCollection)
                ignoreCase = true;

            RegexOptions options = ignoreCase
                                 ? RegexOptions.IgnoreCase
                                 : RegexOptions.None;
            Regex regex = new Regex(regexString, options);
            return regex.IsMatch(ValueStringCurrentCulture);
        }

        /// <summary>
        /// Throws InvalidCastException when Value is not IComparable; obj is passed through
        /// unchanged.
        /// </summary>
        public int CompareTo(object obj)
        {
            return ((IComparable)this.Value).CompareTo(obj);
        }
    }
}
