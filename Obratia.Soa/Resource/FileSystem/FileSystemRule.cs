/*
 * Pairs a GUID identifier with a name, and both can be set after construction; Name starts as an
 * empty string. Equals counts a boxed Guid argument as equal when it matches the identifier. Any
 * other argument, another FileSystemRule included, falls back to the object reference comparison.
 */
namespace Obratia.Soa.Resource.FileSystem
{
    using System;
    using System.Xml.Serialization;
using System.ServiceModel;

    public class FileSystemRule
    {
        public FileSystemRule()
		{
		}


        public FileSystemRule(Guid identifier, string name): this() 
        {
            this.identifier = identifier;
            this.name = name;
        }

        public Guid Identifier
        {
            set
            {
                identifier = value;
            }
            get
            {
                return identifier;
            }
        }

        public string Name
        {
            set
            {
                name = value;
            }
            get
            {
               return name;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {

            // For example, rule.Equals(rule.Identifier) is true, while two distinct rules with the
            // same identifier compare unequal through the reference comparison.
            if (obj is Guid)
            {
                Guid param = (Guid)obj;
                return this.identifier.Equals(param);
            }
            else
            {
                return base.Equals(obj);
            }
        }

        private Guid identifier;
        private string name = string.Empty;
    }
}
