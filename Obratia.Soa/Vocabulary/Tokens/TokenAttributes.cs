/*
 * Attributes placed on TokenFormat enum members and on token classes, which token formatting reads
 * by reflection.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary.Tokens
{
    /// <summary>
    /// Because it is an XmlEnumAttribute, the name is both the XML text of the enum member and the
    /// FriendlyDisplay a Token writes to its Format attribute. FormatString and FormatStringPrintF
    /// feed the two GetFormatSpecifierString methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class TokenFormatStringAttribute : XmlEnumAttribute
    {
        private string formatString = string.Empty;
        private string formatStringPrintF = string.Empty;

        public TokenFormatStringAttribute(string name, string formatString, string formatStringPrintF) : base(name)
        {
            this.formatString = formatString;
            this.formatStringPrintF = formatStringPrintF;
        }

        public string FormatString
        {
            get { return formatString; }
        }

        public string FormatStringPrintF
        {
            get { return formatStringPrintF; }
        }
    }

    /// <summary>
    /// Read by FriendlyTokenFormat.ToolTip; members without it get an empty tooltip.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple=false, Inherited=false)]
    public class TokenFormatToolTipAttribute : Attribute
    {
        private string tooltip = string.Empty;

        public TokenFormatToolTipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }

        public string ToolTip
        {
            get { return tooltip; }
        }
    }

    /// <summary>
    /// Repeatable, so one format can belong to several token types. TokenFormatProvider&lt;T&gt;
    /// collects the members whose attribute names exactly T.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple=true, Inherited=false)]
    public class TokenTypeAttribute : Attribute
    {
        private Type tokenType;

        public TokenTypeAttribute(Type tokenType)
        {
            this.tokenType = tokenType;
        }

        public Type TokenType
        {
            get { return tokenType; }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
    public class UniqueTokenValueAttribute : Attribute
    {
    }
}
