/*
 * Maps enum members of T to and from display text for a TypeDescriptor-based editor or serializer.
 * ConvertTo and ConvertFrom share one rule set, so the label written for a member reads back as
 * that member. Text or values they cannot place go to the base EnumConverter. GetStandardValues
 * feeds drop-down lists and is separate from the two conversions, so members hidden from the list
 * still convert.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;

namespace Obratia.Soa.ComponentModel
{
    /// <summary>
    /// Enum converter that writes the Name label of a member (else its member name) and reads the
    /// label, the XmlEnum name or the member name, ignoring case. Standard values leave out the
    /// members marked Browsable(false).
    /// </summary>
    public class SoaEnumConverter<T> : EnumConverter
    {
        public SoaEnumConverter() : base(typeof(T))
        {
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                // Public static fields of an enum are exactly its members, which leaves out the
                // instance value__ field. For a member Modify labelled "Modify content", both
                // "MODIFY" and "modify content" return Modify. If two members share a label, the
                // first field returned wins.
                foreach (FieldInfo field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    NameAttribute label = (NameAttribute)Attribute.GetCustomAttribute(field, typeof(NameAttribute));
                    XmlEnumAttribute xmlEnum = (XmlEnumAttribute)Attribute.GetCustomAttribute(field, typeof(XmlEnumAttribute));
                    if ((label != null && String.Compare(text, label.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                        || (xmlEnum != null && String.Compare(text, xmlEnum.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                        || String.Compare(text, field.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return field.GetValue(null);
                    }
                }
            }
            // Reached for non-string input or unmatched text, which the base converter then
            // parses, for example as a numeric string.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                // GetName yields null for a value that no member defines, such as
                // (ActionBehavior)5, and that value then falls to the base converter.
                string name = Enum.GetName(EnumType, value);
                if (name != null)
                {
                    NameAttribute label = (NameAttribute)Attribute.GetCustomAttribute(EnumType.GetField(name), typeof(NameAttribute));
                    return label != null ? label.Name : name;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList values = new ArrayList();
            foreach (FieldInfo field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                BrowsableAttribute browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(field, typeof(BrowsableAttribute));
                if (browsable == null || browsable.Browsable)
                {
                    values.Add(field.GetValue(null));
                }
            }
            return new StandardValuesCollection(values);
        }
    }
}
