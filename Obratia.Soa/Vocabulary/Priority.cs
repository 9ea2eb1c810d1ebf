using System;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// This class represents a job component <see cref="Priority"/>.
    /// </summary>
    [Serializable]
    public class Priority : Field<int>, IComparable
    {
        /// <summary>
        /// A new instance with value 0 on each read, so a caller that changes it does not change
        /// the default for others.
        /// </summary>
        public static Priority DefaultPriority
        {
            get
            {
                return new Priority(0);
            }
        }

        public Priority():base(){ }
        public Priority(int value):base(value){ }

        /// <summary>
        /// Compares the values of two fields.
        /// </summary>
        /// <param name="a">The Left hand side of the comparison.</param>
        /// <param name="b">The Right hand side of the comparison.</param>
        /// <returns>True if the values are equal.</returns>
        static public bool operator ==(Priority a, Priority b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }

            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }

            // Reading Value on an unset Priority throws, because int is a value type. So equality
            // with an unset Priority throws instead of returning false.
            return (a.Value.CompareTo(b.Value) == 0);
        }

        /// <summary>
        /// Compares the values of two fields.
        /// </summary>
        /// <param name="a">The Left hand side of the comparison.</param>
        /// <param name="b">The Right hand side of the comparison.</param>
        /// <returns>True if the values are not equal.</returns>
        static public bool operator !=(Priority a, Priority b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return false;
            }

            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return true;
            }

            return (a.Value.CompareTo(b.Value) != 0);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return (obj is Priority) ? this == (Priority)obj : base.Equals(obj);
        }

        #region IComparable Members

        /// <summary>
        /// A higher value sorts later. For example, 2 compared with 5 gives a negative result.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Priority)
            {
                Priority bPriority = (Priority)obj;
                return base.Value.CompareTo(bPriority.Value);
            }
            // A non-Priority object is handed to int.CompareTo(object). That accepts null, which
            // sorts first, and boxed ints, and throws ArgumentException for any other type.
            return base.Value.CompareTo(obj);
        }

        #endregion
    }
}
