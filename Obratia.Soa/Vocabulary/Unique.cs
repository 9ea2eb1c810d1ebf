/*
 * Abstract Document base that gives each instance a Guid identity, either made fresh by default or
 * supplied by the caller, and serializes it as the identifier attribute and as a data member.
 * Equality, ==, != and hashing all go by that identifier, so two separate objects with the same
 * Guid count as equal.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable()]
    [DataContractAttribute(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public abstract class Unique : Document
    {
        /// <summary>
        /// Two nulls are equal and one null is not; otherwise the identifiers decide, so distinct
        /// instances sharing a Guid compare equal.
        /// </summary>
        public static bool operator ==(Unique a, Unique b)
        {
            if ((object)a == null && (object)b == null)
                return true;

            if ((object)a == null || (object)b == null)
                return false;

            return a.Identifier == b.Identifier;
        }

        public static bool operator !=(Unique a, Unique b)
        {
            if ((object)a == null && (object)b == null)
                return false;

            if ((object)a == null || (object)b == null)
                return true;

            return a.Identifier != b.Identifier;
        }

        public Unique()
        {
            this.identifier = System.Guid.NewGuid();
        }
        
        public Unique(System.Guid identifier)
        {
            this.identifier = identifier;
        }

        private System.Guid identifier;
        [DataMemberAttribute()]
        [XmlAttribute("identifier", Namespace = "urn:obratia.net:soa:core")]
        public Guid Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        /// <summary>
        /// Also accepts a bare Guid, so item.Equals(someGuid) is true when the identifiers match.
        /// Other objects go to the base Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Guid)
            {
                Guid guid = (Guid)obj;
                return this.identifier == guid;
            }

            if (obj is Unique)
            {
                Unique u = (obj as Unique);
                return identifier == u.Identifier;
            }
            
            return base.Equals(obj);
        }

        /// <summary>
        /// Hash comes from the identifier, so Equal instances hash alike in dictionaries and sets.
        /// </summary>
        public override int GetHashCode()
        {
            return identifier.GetHashCode();
        }
    }
}
