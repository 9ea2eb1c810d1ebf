/*
 * Enum type converter that parses text case-insensitively against member names and XmlEnum
 * attribute names, and that writes the XmlEnum name when a member has one and the member name
 * otherwise. The static Parse and ToString helpers build a converter for the given type on each
 * call and use the invariant culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;

namespace Obratia.Soa.Xml.Serialization
{
    public class XmlEnumConverter : EnumConverter
    {
        public static object Parse(Type type, string text)
        {
            XmlEnumConverter parser = new XmlEnumConverter(type);
            return parser.ConvertFromInvariantString(text);
        }

        public static string ToString(Type type, object value)
        {
            XmlEnumConverter printer = new XmlEnumConverter(type);
            return printer.ConvertToInvariantString(value);
        }

        public XmlEnumConverter(Type type) : base(type)
        {
        }

        /// <summary>
        /// For strings, members are checked in declaration order, comparing the member name and
        /// then its XmlEnum name, both ignoring case; the first hit wins. For example, a member
        /// Large marked XmlEnum("lg") is returned for "LARGE" or "Lg". Non-string values and text
        /// that matches nothing go to EnumConverter's own handling.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string text = value as string;
                Array values = Enum.GetValues(EnumType);
                string[] names = Enum.GetNames(EnumType);
                for (int i = 0; i < names.Length; i++)
                {
                    // case ignoring match on name
                    if (String.Compare(text, names[i], StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return values.GetValue(i);
                    }

                    // case ignoring match on XmlEnum attribute
                    object[] attributes = EnumType.GetField(names[i]).GetCustomAttributes(typeof(XmlEnumAttribute), false);
                    if (attributes.Length > 0)
                    {
                        XmlEnumAttribute xmlEnum = attributes[0] as XmlEnumAttribute;
                        if (String.Compare(text, xmlEnum.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            return values.GetValue(i);
                        }
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type target)
        {
            // A value that matches no defined member gives a null name and goes to the base
            // converter.
            string name = Enum.GetName(EnumType, value);
            if (name == null)
            {
                return base.ConvertTo(context, culture, value, target);
            }
            // When a name exists, the XmlEnum name, or else the member name, is returned as a
            // string whatever target type was asked for.
            object[] attributes = EnumType.GetField(name).GetCustomAttributes(typeof(XmlEnumAttribute), false);
            if (attributes.Length > 0)
            {
                return (attributes[0] as XmlEnumAttribute).Name;
            }
            return name;
        }
}
}
