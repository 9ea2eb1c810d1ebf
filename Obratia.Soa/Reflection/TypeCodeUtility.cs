using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Net.Mail;
using System.Xml.Serialization;
using Microsoft.Win32;
using Obratia.Soa.Vocabulary.Tokens;
using Obratia.Soa.Vocabulary;
using TypeCode = Obratia.Soa.Vocabulary.TypeCode;

namespace Obratia.Soa.Reflection
{
    /// <summary>
    /// Utility class to assist in manipulation of Type and TypeCode
    /// </summary>
    public static class TypeCodeUtility
    {
        /// <summary>
        /// Given a TypeCode, instantiates a new value.  The function provides default value for most simple types.
        /// </summary>
        public static object NewValueOfTypeCode(this Obratia.Soa.Vocabulary.TypeCode newType, string inValue)
        {
            object result;

            switch (newType)
            {
                case TypeCode.ByteArray:
                    // Text is turned into bytes as UTF-8, not decoded from Base64.
                    result = System.Text.Encoding.UTF8.GetBytes(inValue);
                    break;
                case TypeCode.DateTime:
                    result = DateTime.Parse(inValue, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                case TypeCode.Image:
                    // Image and Complex have no text form here and always yield null.
                    result = null;
                    break;
                case TypeCode.MailAddressCollection:
                    result = new MailAddressCollection() { inValue };
                    break;
                case TypeCode.Complex:
                    result = null;
                    break;
                case TypeCode.Priority:
                    result = new Priority(Int32.Parse(inValue));
                    break;
                default:
                    // All other types go through the component-model converter with the invariant
                    // culture, as does the DateTime case above, whereas the Priority case above
                    // parses using the current culture.
                    result = TypeDescriptor.GetConverter(Value.TypeCodeToType(newType)).ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, inValue);
                    break;
            }
            return result;
        }
    }
}
