/*
 * Models a recovery setting as a RecoveryType plus optional Property data, with a full ordering
 * behind the comparison operators. The ==, < and > operators resolve nulls themselves and
 * otherwise defer to CompareTo(Recovery), which ranks by type first and then by data value. Only
 * the DateTime constructor fills the data; the other constructors leave it null. Equals and
 * GetHashCode defer to the base class rather than to CompareTo.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    public class Recovery : Element, IComparable<Recovery>, IComparable
    {
        private RecoveryType recovery;
        private Property recoveryValue;

        /// <summary>
        /// Two nulls are equal and one null is not; otherwise equal means CompareTo returns 0, so
        /// distinct instances with the same type and equal data count as equal.
        /// </summary>
        public static bool operator ==(Recovery a, Recovery b)
        {
            if (Object.ReferenceEquals(a, null) && Object.ReferenceEquals(b, null))
            {
                return true;
            }
            if (Object.ReferenceEquals(a, null) || Object.ReferenceEquals(b, null))
            {
                return false;
            }
            return (a.CompareTo(b) == 0);
        }

        /// <summary>
        /// Negates ==, so it keeps the same null handling.
        /// </summary>
        public static bool operator !=(Recovery a, Recovery b)
        {
            return !(a == b);
        }

        /// <summary>
        /// A null ranks below any non-null Recovery, and two nulls are neither greater nor less.
        /// </summary>
        public static bool operator >(Recovery a, Recovery b)
        {
            if (Object.ReferenceEquals(a, null) && Object.ReferenceEquals(b, null))
            {
                return false;
            }
            if (Object.ReferenceEquals(a, null))
            {
                return false;
            }
            if (Object.ReferenceEquals(b, null))
            {
                return true;
            }
            return (a.CompareTo(b) > 0);
        }

        /// <summary>
        /// Mirrors &gt;, so a null is less than any non-null Recovery.
        /// </summary>
        public static bool operator <(Recovery a, Recovery b)
        {
            if (Object.ReferenceEquals(a, null) && Object.ReferenceEquals(b, null))
            {
                return false;
            }
            if (Object.ReferenceEquals(a, null))
            {
                return true;
            }
            if (Object.ReferenceEquals(b, null))
            {
                return false;
            }
            return (a.CompareTo(b) < 0);
        }

        public Recovery()
            : base()
        {
        }

        public Recovery(RecoveryType recoveryType)
            : this()
        {
            this.recovery = recoveryType;
        }

        /// <summary>
        /// The date goes into a new Property with a fresh Guid, so two recoveries built from the
        /// same date have different property identifiers.
        /// </summary>
        public Recovery(DateTime recoveryDate)
            : this()
        {
            this.recovery = RecoveryType.DateTime;
            this.recoveryValue = new Property(Guid.NewGuid(), typeof(DateTime));
            this.recoveryValue.Value = recoveryDate;
        }

        [XmlAttribute("recovery", Namespace = "urn:obratia.net:soa:core")]
        public RecoveryType RecoveryType
        {
            get { return recovery; }
            set { this.recovery = value; }
        }

        [XmlElement("data", Namespace = "urn:obratia.net:soa:core")]
        public Property RecoveryData
        {
            get { return recoveryValue; }
            set { this.recoveryValue = value; }
        }

        public int CompareTo(Recovery other)
        {
            // A null other orders below this, and different RecoveryTypes order by type. A missing
            // RecoveryData orders below a present one; otherwise the data values must be comparable.
            if (other == null)
            {
                return 1;
            }
            if (other.RecoveryType != this.RecoveryType)
            {
                return this.RecoveryType.CompareTo(other.RecoveryType);
            }
            if (RecoveryData == null || other.RecoveryData == null)
            {
                // Example: this has data and other has none gives 1 - 0 = 1; both missing gives 0
                // - 0 = 0.
                return (RecoveryData == null ? 0 : 1) - (other.RecoveryData == null ? 0 : 1);
            }
            // The cast throws if the stored value does not implement IComparable.
            return ((IComparable)RecoveryData.Value).CompareTo(other.RecoveryData.Value);
        }

        /// <summary>
        /// Compares this data value directly with obj, not with another Recovery's data, and
        /// RecoveryData must be non-null here.
        /// </summary>
        public int CompareTo(object obj)
        {
            return ((IComparable)RecoveryData.Value).CompareTo(obj);
        }

        /// <summary>
        /// Returns the data's ToString text, or an empty string when there is no data; the
        /// RecoveryType is not included.
        /// </summary>
        public string Log()
        {
            string value = String.Empty;
            if (this.RecoveryData != null)
            {
                value = this.RecoveryData.ToString();
            }
            return value;
        }

        /// <summary>
        /// Equality here follows the base class, independent of the CompareTo rule used by ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
