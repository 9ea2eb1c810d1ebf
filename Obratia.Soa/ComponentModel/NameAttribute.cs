using System;

namespace Obratia.Soa.ComponentModel
{
    /// <summary>
    /// The display label of an enum member, used by SoaEnumConverter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class NameAttribute : Attribute
    {
        public NameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
