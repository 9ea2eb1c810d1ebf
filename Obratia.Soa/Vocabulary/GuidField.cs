/*
 * Field<Guid> whose == and != compare the Guid values and handle null on either side. Equals uses
 * == when given another GuidField. BindableField<T>.Condition relies on this operator to skip
 * assigning an equal Guid.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Represents a <see cref="System.Guid"/> with support for <see cref="System.Xml.Serialization"/>.
    /// </summary>
    [Serializable]
    public class GuidField : Field<Guid>
    {
        public GuidField():base(){ }
        public GuidField(Guid value):base(value){ }

        static public bool operator ==(GuidField a, GuidField b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }

            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }

            // Guid is a value type, so reading Value on a field with nothing stored and nothing
            // from GetValue() throws.
            if (a.Value == b.Value)
            {
                return true;
            }

            return false;
        }

        static public bool operator !=(GuidField a, GuidField b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return false;
            }

            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return true;
            }

            if (a.Value != b.Value)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Arguments that are not a GuidField, including null, go to the base Equals.
            if (obj is GuidField)
            {
                return this == (GuidField)obj;
            }
            return base.Equals(obj);
        }
    }
}
