/*
 * BindableField<Uri> whose equality operators compare the Condition reference and the Uri text.
 * Its Equals uses those operators when given another UriField.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// This class declares a <see cref="Uri"/> whose value can be further constrained by a <see cref="ConstraintReference"/>.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(BindableField<Uri>))]
    public class UriField : BindableField<Uri>
    {
        public UriField() : base(){ }
        public UriField(Uri value) : base(value){ }

        static public bool operator ==(UriField a, UriField b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }

            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }

            // GuidField's != compares Guid values and handles null, so two fields with no
            // condition pass this check.
            if (a.Condition != b.Condition)
            {
                return false;
            }

            // Uri is a reference type, so reading Value can yield null without throwing.
            if (a.Value == null && b.Value == null)
            {
                return true;
            }

            if (a.Value == null || b.Value == null)
            {
                return false;
            }
            bool result = false;
            try
            {
                // Compares the Uri strings ignoring case: two Uris whose text differs only in
                // letter case, with the same condition, are equal.
                result = (string.Compare(a.Value.ToString(), b.Value.ToString(), true) == 0);
            }
            catch (Exception)
            {

                result = false;
            }
            return result;
        }

        static public bool operator !=(UriField a, UriField b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return false;
            }

            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return true;
            }

            // Mirrors ==: differing conditions, or exactly one null Uri, make the fields unequal.
            // Otherwise the Uri text is compared ignoring case.
            if (a.Condition != b.Condition)
            {
                return true;
            }

            if (a.Value == null && b.Value == null)
            {
                return false;
            }

            if (a.Value == null || b.Value == null)
            {
                return true;
            }

            return (string.Compare(a.Value.ToString(), b.Value.ToString(), true) != 0);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is UriField)
            {
                // Arguments that are not a UriField, including null, go to the base Equals.
                return this == (UriField)obj;
            }
            return base.Equals(obj);
        }
    }
}
