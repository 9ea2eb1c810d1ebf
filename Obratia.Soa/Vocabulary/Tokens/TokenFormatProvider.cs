/*
 * Lists which TokenFormat members apply to a token type, and wraps a single member with its
 * display text and tooltip. TokenFormatProvider<T> scans the TokenFormat enum once, when
 * constructed, for members tagged with a TokenTypeAttribute naming T. Token turns each result into
 * a FriendlyTokenFormat, which reads its display name and tooltip lazily from the member's
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Reflection;

namespace Obratia.Soa.Vocabulary.Tokens
{
    [Serializable]
    public class TokenFormatProvider<T> : ITokenFormatProvider where T : Token
    {

        public TokenFormatProvider()
        {
            // Computed once per provider instance; Formats returns this same list.
            formats = GetFormatsForTokenType(typeof(T));
        }

        [XmlIgnore]
        public Type TokenType
        {
            get { return typeof(T); }
        }

        private List<TokenFormat> GetFormatsForTokenType(Type tokenType)
        {
            List<TokenFormat> formats = new List<TokenFormat>();
            
            FieldInfo[] infos = typeof(TokenFormat).GetFields();
            
            foreach (FieldInfo info in infos)
            {
                object[] attrs = info.GetCustomAttributes(typeof(TokenTypeAttribute), false);
                if (attrs != null && attrs.Length > 0)
                {
                    foreach (TokenTypeAttribute typeAttr in attrs)
                    {
                        // Exact type match: formats tagged for a base token type are not inherited
                        // by its subclasses. A member tagged twice for the same type is added
                        // twice.
                        if (typeAttr != null && typeAttr.TokenType == tokenType)
                        {
                            // Converts the field name back to its enum value.
                            TokenFormat tokenFormat = (TokenFormat)Enum.Parse(typeof(TokenFormat), info.Name);
                            formats.Add(tokenFormat);
                        }
                    }
                }
            }

            // The order of this list decides the default, since Token selects the first entry.
            return formats;
        }

        [XmlIgnore]
        private List<TokenFormat> formats;

        [XmlIgnore]
        public IEnumerable<TokenFormat> Formats
        {
            get { return formats; }
        }
    }

    [Serializable]
    public class FriendlyTokenFormat
    {
        private TokenFormat tokenFormat;
        private string friendlyDisplay;
        private string tooltip;

        /// <summary>
        /// Internal, so only code in this assembly, such as Token, creates these.
        /// </summary>
        internal FriendlyTokenFormat(TokenFormat tokenFormat)
        {
            this.tokenFormat = tokenFormat;
        }

        [XmlIgnore]
        public TokenFormat Format
        {
            get { return tokenFormat; }
        }

        [XmlIgnore]
        public string FriendlyDisplay
        {
            get
            {
                // Computed on first read and cached: the TokenFormatStringAttribute name if
                // present, otherwise the enum member name.
                if (friendlyDisplay == null)
                {
                    TokenFormatStringAttribute attr = GetAttributeForTokenFormat<TokenFormatStringAttribute>();
                    if (attr != null)
                    {
                        friendlyDisplay = attr.Name;
                    }
                    else
                    {
                        friendlyDisplay = Format.ToString();
                    }
                }
                return friendlyDisplay;
            }
        }

        [XmlIgnore]
        public string ToolTip
        {
            get
            {
                if (tooltip == null)
                {
                    TokenFormatToolTipAttribute attr = GetAttributeForTokenFormat<TokenFormatToolTipAttribute>();
                    if (attr != null)
                    {
                        tooltip = attr.ToolTip;
                    }
                    else
                    {
                        // Caches an empty string, so members without a tooltip are not looked up
                        // again.
                        tooltip = string.Empty;
                    }
                }
                return tooltip;
            }
        }

        private T GetAttributeForTokenFormat<T>() where T : Attribute
        {
            T attribute =  default(T);

            FieldInfo[] infos = typeof(TokenFormat).GetFields();

            string name = Enum.GetName(typeof(TokenFormat), tokenFormat);
            // Returns only the first attribute of type T on the member, or default(T), which is
            // null, when there is none.
            object[] attributes = typeof(TokenFormat).GetField(name).GetCustomAttributes(typeof(T), false);

            if (attributes != null && attributes.Length > 0)
            {
                attribute = (T)attributes[0];
            }

            return attribute;
        }
    }
}
