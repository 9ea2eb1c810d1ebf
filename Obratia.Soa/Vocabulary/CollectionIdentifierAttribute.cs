/*
 * Attaches a GUID to a class, parsed from the string passed to the attribute. FromType reads it
 * back from the type's own non-inherited attributes and returns Guid.Empty when the type has none.
 */
using System;

namespace Obratia.Soa.Vocabulary
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CollectionIdentifierAttribute : Attribute
    {
        private Guid identifier = Guid.Empty;
        public Guid Identifier
        {
            get { return identifier; }
        }

        public CollectionIdentifierAttribute(string identifier)
        {
            this.identifier = new Guid(identifier);
        }

        public static Guid FromType(Type type)
        {
            object[] attributes = type.GetCustomAttributes(typeof(CollectionIdentifierAttribute), false);
            if (attributes.Length == 0)
                return Guid.Empty;
            else
                return ((CollectionIdentifierAttribute)attributes[0]).Identifier;
        }
    }
}
