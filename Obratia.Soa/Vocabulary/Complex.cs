/*
 * Models a named complex value whose identity is a GUID. Each new instance gets a fresh
 * identifier, and Equals, the == and != operators and the hash code all use that identifier alone,
 * while PropertiesEqual compares property lists separately. It reports its value type as Complex
 * and holds a list of properties that AddParameter extends, rejecting an item the list already
 * contains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(Property))]
    public class Complex : Value
    {
        private List<Property> properties;
        
        private System.Guid identifier = Guid.Empty;
        private string name = String.Empty;

        public Complex()
            : base()
        {
            // Each constructed instance starts with a new identifier, which the Identifier setter
            // can later overwrite.
            identifier = Guid.NewGuid();
            properties = new List<Property>();
        }

        [XmlIgnore]
        public override Type ValueType
        {
            get
            {
                return typeof(Complex);
            }
            set
            {
                // The reported type is fixed to Complex, so any attempt to set it throws
                // InvalidOperationException.
                throw new InvalidOperationException();
            }
        }


        [XmlIgnore]
        public override string ValueTypeString
        {
            get { return "Complex"; }
        }

        [DataMember]
        [XmlAttribute("identifier", Namespace = "urn:obratia.net:soa:core")]
        public System.Guid Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }



        [DataMember]
        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        [XmlElement("Property", Type=typeof(Property), Namespace = "urn:obratia.net:soa:core")]
        public List<Property> Properties
        {
            get
            {
                return properties;
            }
            set
            {
                properties = value;
            }
        }

        public void AddParameter(Parameter parameter)
        {
            // Properties can be set to null from outside, so the list is recreated before use. A
            // parameter the list already Contains raises ArgumentException instead of being added
            // twice.
            if (properties == null) properties = new List<Property>();
            if (properties.Contains(parameter)) throw new ArgumentException();
            properties.Add(parameter);
        }

        public static bool operator ==(Complex a, Complex b)
        {
            // Casting to object keeps the null checks from recursing into this operator. Two nulls
            // are equal, one null is unequal, and otherwise only the identifiers are compared.
            if (((object)a == null) && ((object)b == null))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            return a.Identifier == b.Identifier;
        }

        public static bool operator !=(Complex a, Complex b)
        {
            if (((object)a == null) && ((object)b == null))
                return false;

            if (((object)a == null) || ((object)b == null))
                return true;

            return a.Identifier != b.Identifier;
        }

        public override bool Equals(object obj)
        {
            // A Guid is accepted as well as a Complex, so complex.Equals(id) is true when id is
            // this instance's identifier. Anything else falls back to base equality.
            if (obj is Guid)
            {
                Guid comp = (Guid)obj;
                return identifier == comp;
            }
            if (obj is Complex)
            {
                Complex comp = obj as Complex;
                return identifier == comp.Identifier;
            }
            return base.Equals(obj);
        }

        public bool PropertiesEqual(object obj)
        {
            if (obj == null)
                return false;

            if (!(obj is Complex))
                return false;

            Complex c = obj as Complex;
            // Two null lists count as equal and a single null as unequal. Otherwise the counts
            // must match and each of this instance's properties must be Contained in the other
            // list, so order does not matter.
            if (Properties == null && c.Properties == null)
                return true;

            if (Properties == null || c.Properties == null)
                return false;

            if (Properties.Count != c.Properties.Count)
                return false;

            foreach (Property p in Properties)
            {
                if (!c.Properties.Contains(p))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Hashes only the identifier, which matches Equals for both Complex and Guid
            // arguments.
            return identifier.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
