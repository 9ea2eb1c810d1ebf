namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Obratia.Soa.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumeration that contains the allowed values
    /// for the TypeCode property in a conditional vocabulary.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [TypeConverter(typeof(SoaEnumConverter<TypeCode>))]
    public enum TypeCode
    {
        /// <summary>
        /// Empty
        /// </summary>
        [EnumMember]
        [XmlEnum("void")]
        [Browsable(false)]
        Empty = 0,

        /// <summary>
        /// True/False values.
        /// </summary>
        [EnumMember]
        [XmlEnum("boolean")]
        [Name("True/False")]
        Boolean = 1,

        /// <summary>
        /// Character strings.
        /// </summary>
        [EnumMember]
        [XmlEnum("char")]
        [Browsable(false)]
        Char = 2,

        /// <summary>
        /// 8-bit variable number.
        /// </summary>
        [EnumMember]
        [XmlEnum("int8")]
        [Browsable(false)]
        SByte = 3,

        /// <summary>
        /// 8-bit unsigned number.
        /// </summary>
        [EnumMember]
        [XmlEnum("byte")]
        [Browsable(false)]
        Byte = 4,

        /// <summary>
        /// Array of 8-bit unsigned numbers.
        /// </summary>
        [EnumMember]
        [XmlEnum("byte[]")]
        [Browsable(false)]
        ByteArray = 5,

        /// <summary>
        /// 16-bit variable length number.
        /// </summary>
        [EnumMember]
        [XmlEnum("int16")]
        [Browsable(false)]
        Int16 = 6,

        /// <summary>
        /// 16-bit unsigned number.
        /// </summary>
        [EnumMember]
        [XmlEnum("uint16")]
        [Browsable(false)]
        UInt16 = 8,

        /// <summary>
        /// 32-bit variable length number.
        /// </summary>
        [EnumMember]
        [XmlEnum("int32")]
        [Name("Integer Number")]
        Int32 = 9,

        /// <summary>
        /// 32-bit unsigned number.
        /// </summary>
        [EnumMember]
        [XmlEnum("uint32")]
        [Browsable(false)]
        UInt32 = 10,

        /// <summary>
        /// 64-bit variable length number.
        /// </summary>
        [EnumMember]
        [XmlEnum("int64")]
        [Name("Size")]
        Int64 = 11,

        /// <summary>
        /// 64-bit unsigned number.
        /// </summary>
        [EnumMember]
        [XmlEnum("uint64")]
        [Browsable(false)]
        UInt64 = 12,

        /// <summary>
        /// Single precision floating point number.
        /// </summary>
        [EnumMember]
        [XmlEnum("single")]
        [Browsable(false)]
        Single = 13,

        /// <summary>
        /// Double precision floating point number.
        /// </summary>
        [EnumMember]
        [XmlEnum("double")]
        [Name("Decimal Number")]
        Double = 14,

        /// <summary>
        /// 128-bit precise decimal values with 28-29 significant digits.
        /// </summary>
        [EnumMember]
        [XmlEnum("decimal")]
        [Browsable(false)]
        Decimal = 15,

        /// <summary>
        /// Date and time data.
        /// </summary>
        [EnumMember]
        [XmlEnum("datetime")]
        [Name("Date")]
        DateTime = 16,

        /// <summary>
        /// Guid.
        /// </summary>
        [EnumMember]
        [XmlEnum("guid")]
        [Browsable(false)]
        Guid = 17,

        /// <summary>
        /// Text.
        /// </summary>
        [EnumMember]
        [XmlEnum("string")]
        [Name("Text")]
        String = 18,

        /// <summary>
        /// URI
        /// </summary>
        [EnumMember]
        [XmlEnum("uri")]
        [Name("Path")]
        Uri = 19,

        /// <summary>
        /// The numeric values are written by the data contract and the XML names are persisted, so
        /// existing members must keep their numbers and names. New members should take new numbers
        /// rather than reuse old ones. Color has no Browsable(false), so, unlike most other members
        /// that have no Name, it stays visible in editors. Because it has no Name attribute,
        /// SoaEnumConverter has no separate display label to use for it.
        /// </summary>
        [EnumMember]
        [XmlEnum("color")]
        Color = 20,

        /// <summary>
        /// Image has a display name and no Browsable(false), so editors can offer it. Only members
        /// without Browsable(false) show up in editors; of these, Boolean, Int32, Int64, Double,
        /// DateTime, String, Uri, Image and MailAddressCollection have display labels that differ
        /// from their stored XML keys. For example, Int64 is shown as "Size" but stored as "int64",
        /// and Uri is shown as "Path" but stored as "uri".
        /// </summary>
        [EnumMember]
        [XmlEnum("image")]
        [Name("Image")]
        Image = 21,

        /// <summary>
        /// TimeSpan
        /// </summary>
        [EnumMember]
        [XmlEnum("timespan")]
        [Browsable(false)]
        TimeSpan = 22,

        /// <summary>
        /// The time code.
        /// </summary>
        [EnumMember]
        [XmlEnum("timecode")]
        TimeCode = 23,

        /// <summary>
        /// Email Address
        /// </summary>
        [EnumMember]
        [XmlEnum("mail")]
        [Name("Mail Address")]
        MailAddressCollection = 24,

        /// <summary>
        /// Complex object
        /// </summary>
        [EnumMember]
        [XmlEnum("complex")]
        [Browsable(false)]
        [Name("Complex")]
        Complex = 25,

        /// <summary>
        /// Priority
        /// </summary>
        [EnumMember]
        [XmlEnum("priority")]
        [Browsable(false)]
        [Name("Priority")]
        Priority = 26,
    }
}
