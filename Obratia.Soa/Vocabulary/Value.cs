using System;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Mail;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Schema;
using Obratia.Soa.IO;

namespace Obratia.Soa.Vocabulary
{
  [Serializable]
  [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
  [KnownType(typeof(Complex))]
  public abstract class Value : Element
  {
    /// <summary>
    /// Holds the parsed value of this object.
    /// This should be initialized to null in the constructor, 
    /// and when a new value is set through SetValue or text.
    /// </summary>
    protected object value;
    /// <summary>
    /// Holds the xml text value of this object.
    /// This should be initialized to null in the constructor, 
    /// and when a new value is set through SetValue or text.
    /// </summary>
    [DataMember]
    [XmlText]
    public string[] Text
    {
      get { return text; }
      set { text = value; }
    }
    private string[] text;

    [DataMember]
    [XmlElement("Complex", Namespace = "urn:obratia.net:soa:core")]
    public Complex ComplexValue
    {
      get
      {
        // Only a Complex held in the value field is returned; any other parsed value reads as null
        // here.
        if (value is Complex)
          return value as Complex;
        return null;
      }
      set
      {
        this.value = value;
      }
    }

    [XmlIgnore]
    public abstract Type ValueType { get; set; }

    [XmlIgnore]
    public abstract string ValueTypeString { get; }

    public Value()
    {
      value = null;
      text = null;
    }//eof CTOR


    [XmlIgnore]
    public virtual bool HasValue
    {
      get
      {
        // A null value is parsed from Text on demand and cached; when the text cannot be parsed
        // the value stays null and is re-parsed on each call.
        if (value == null)
          value = GetValue();
        return value != null;
      }
    }

    [XmlIgnore]
    public virtual string ValueString
    {
      get { return ToString(); }
    }

    [XmlIgnore]
    public virtual string ValueStringCurrentCulture
    {
      get { return ToString(CultureInfo.CurrentCulture); }
    }

    [XmlIgnore]
    public virtual string ValueStringStripped
    {
      get { return ToString(CultureInfo.InvariantCulture, true); }
    }

    public object GetValue()
    {
      if (text == null || text.Length == 0)
        return null;

      if (this.ValueType.IsArray)
        return DecodeArray(text, this.ValueType.GetElementType());
      else
        return DecodeElement(text[0], this.ValueType);
    }

    public T GetValueAs<T>()
    {
      if (text == null || text.Length == 0)
        return default(T);

      try
      {
        if (this.ValueType.IsArray)
          return (T)DecodeArray(text, typeof(T).GetElementType() ?? typeof(T));
        else
          return (T)DecodeElement(text[0], typeof(T));
      }
      catch (Exception e)
      {
        //This is a problem.  If deserializing the hardware knows the type of this value.
        //But if an api consumer calls this, the api consumer does not know the type and
        //may not use it correctly.
        throw new UnsupportedValueConversionException("A conversion to the requested type is not supported for this value: " + e.Message);
      }
    }

    protected object DecodeArray(string[] text, Type type)
    {
      try
      {
        // Byte arrays are stored as one base64 text split across lines, so the parts are joined
        // before decoding.
        if (type.Equals(typeof(byte)))
          return Convert.FromBase64String(string.Join("\n", text));

        Array array = Array.CreateInstance(type, text.Length);
        for (int i = 0; i < text.Length; i++)
        {
          object element = DecodeElement(text[i], type);
          array.SetValue(element, i);
        }
        return array;
      }
      catch (Exception)
      {
        // Any element that fails to decode makes the whole array null, not a partial array.
        return null;
      }
    }

    protected object DecodeElement(string text, Type type)
    {
      if (type.Equals(typeof(Image)))
        return DecodeElementAsImage(text);
      if (type.Equals(typeof(MailAddressCollection)) ||
        type.Equals(typeof(SoaMailAddressCollection)))
        return DecodeElementAsMailAddressCollection(text);

      if (type.Equals(typeof(DateTime)))
      {
        try
        {
          return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
        }
        catch (FormatException)
        {
          //This means that the date is serialized in an alternative format
          //most likely a more widely used MM/dd/yy or across a non-xml comply consumer
        }
      }

      if (type.Equals(typeof(DateTimeOffset)))
      {
        return XmlConvert.ToDateTimeOffset(text);
      }

      if (type.Equals(typeof(Priority)))
      {
        return new Priority(XmlConvert.ToInt32(text));
      }

      TypeConverter converter = TypeDescriptor.GetConverter(type);
      
      // Undo the marker added by EncodeElement so an all-whitespace string comes back as it was.
      if (text.StartsWith(Value.ALLSPACES))
        text = text.Remove(0, Value.ALLSPACES.Length);
      
      return converter.ConvertFromString(null, CultureInfo.InvariantCulture, text);
    }

    protected Image DecodeElementAsImage(string text)
    {
      // data is encoded as an xml:byte
      // should be a base64 encoded image
      try
      {
        return Image.FromStream(new Base64Decoder(text));
      }
      catch (Exception)
      {
        return null;
      }
    }

    protected MailAddressCollection DecodeElementAsMailAddressCollection(string text)
    {
      // Addresses are split on every comma, so a display name that contains a comma will not
      // parse.
      string[] addresses = text.Split(',');
      MailAddressCollection collection = new SoaMailAddressCollection();
      foreach (string address in addresses)
        collection.Add(new MailAddress(address));
      return collection;
    }

    public void SetValue(object value)
    {
      // Text is cleared first, so a null value or a failed type check leaves this value empty.
      text = null;
      this.value = null;

      if (value == null)
        return;

      if (ValueType == null)
        throw new InvalidOperationException("Value type is null");

      Type valueType = value.GetType();
      if (!ValueType.IsAssignableFrom(valueType))
      {
        // Value is based on this object

        //A constraint has a container value that is always initialized as a string,
        //but an int can be passed in
        if ((this is Constraint) && ValueType == typeof(string) && valueType.IsAssignableFrom(typeof(int)))
        {
          // This is okay, allow the constraint value string to be set to an integer
        }
        else if (valueType == typeof(string) && (ValueType == typeof(Uri) || ValueType == typeof(MailAddressCollection)))
        {
          // This is okay, allow a string value to be set to a complex object that can be constructed from a string.
        }
        else
          throw new ArgumentException("Incorrect type for this value");
      }

      this.value = ValueType.IsAssignableFrom(valueType) ? value : null;

      // if the 'value' is a Complex, we need to set it 'as is' into our value member, it is not 
      // considered a real Value, so text remains null
      if (value is Complex)
        return;

      if (ValueType.IsArray)
        text = EncodeArray(value);
      else
        text = new string[] { EncodeElement(value) };
    }

    protected string[] EncodeArray(object value)
    {
      if (value is byte[])
      {
        // Byte arrays become one base64 string to match the join in DecodeArray.
        return new string[] {Convert.ToBase64String(value as byte[])};
      }
      else
      {
        Array array = value as Array;
        string[] text = new string[array.Length];
        for (int i = 0; i < array.Length; i++)
          text[i] = EncodeElement(array.GetValue(i));
        return text;
      }
    }

    protected string EncodeElement(object value)
    {
      Type type = value.GetType();
      if (typeof(Image).IsAssignableFrom(type))
        return EncodeElement(value as Image);

      if (type.Equals(typeof(DateTime)))
        return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);

      if (type.Equals(typeof(DateTimeOffset)))
        return XmlConvert.ToString((DateTimeOffset)value);

      if (type.Equals(typeof(MailAddressCollection)) || type.Equals(typeof(SoaMailAddressCollection)))
        return ((MailAddressCollection)value).ToString();

      if (type.Equals(typeof(Priority)))
        return XmlConvert.ToString(((Priority)value).Value);

      // Satisfy the xml schema for a string that is composed of white spaces, this will preserve the string during serialization
      string convertedString = TypeDescriptor.GetConverter(value).ConvertToString(null, CultureInfo.InvariantCulture, value);
      
      // Whitespace-only strings would be lost by XML text handling, so they get a marker prefix;
      // for example, "   " is written as "[allspaces]   ".
      if (!string.IsNullOrEmpty(convertedString) && convertedString.Trim().Length == 0)
        convertedString = Value.ALLSPACES + convertedString;

      return convertedString;
    }

    protected string EncodeElement(Image image)
    {
      // we need to encode images as a stream of jpeg bytes
      int imageSize = Image.GetPixelFormatSize(image.PixelFormat) / 8;
      imageSize = imageSize * image.Width * image.Height;

      Base64Encoder encoder = new Base64Encoder(imageSize, true);
      try
      {
        image.Save(encoder, System.Drawing.Imaging.ImageFormat.Jpeg);
      }
      catch (Exception)
      {
        // If saving as JPEG fails, the element is encoded as null text.
        return null;
      }
      encoder.Close();
      return encoder.ToString();
    }

    public override string ToString()
    {
      return ToString(CultureInfo.InvariantCulture);
    }

    public string ToString(CultureInfo culture, bool stripSensitiveData = false)
    {
      if (!HasValue)
        return string.Empty;

      if (value is Uri)
        return SoaUtilities.GetUriString(value as Uri, stripSensitiveData);

      if (value is DateTime)
      {
        DateTime dt = (DateTime)value;
        // Dates are shown in a fixed English-style pattern; the culture decides only between
        // 24-hour and 12-hour time.
        if (SoaUtilities.Use24HourTime(culture))
          return dt.ToString("MMM d, yyyy H:mm:ss");
        else
          return dt.ToString("MMM d, yyyy h:mm:ss tt");
      }

      if (value is MailAddressCollection)
        return (value as MailAddressCollection).ToString();

      // Images have no text form.
      if (value is Image)
        return string.Empty;

      return TypeDescriptor.GetConverter(value).ConvertToString(null, culture, value);
    }

    // convert a TypeCode enum to its type
    public static Type TypeCodeToType(TypeCode code)
    {
      Type type = null;
      switch (code)
      {
        case TypeCode.Boolean: type = typeof(Boolean); break;
        case TypeCode.Char: type = typeof(Char); break;
        case TypeCode.SByte: type = typeof(SByte); break;
        case TypeCode.Byte: type = typeof(Byte); break;
        case TypeCode.ByteArray: type = typeof(Byte[]); break;
        case TypeCode.Int16: type = typeof(Int16); break;
        case TypeCode.UInt16: type = typeof(UInt16); break;
        case TypeCode.Int32: type = typeof(Int32); break;
        case TypeCode.UInt32: type = typeof(UInt32); break;
        case TypeCode.Int64: type = typeof(Int64); break;
        case TypeCode.UInt64: type = typeof(UInt64); break;
        case TypeCode.Single: type = typeof(Single); break;
        case TypeCode.Double: type = typeof(Double); break;
        case TypeCode.Decimal: type = typeof(Decimal); break;
        case TypeCode.DateTime: type = typeof(DateTime); break;
        case TypeCode.Guid: type = typeof(Guid); break;
        case TypeCode.String: type = typeof(String); break;
        case TypeCode.Uri: type = typeof(Uri); break;
        case TypeCode.Color: type = ColorType(); break;
        case TypeCode.Image: type = typeof(Image); break;
        case TypeCode.TimeSpan: type = typeof(TimeSpan); break;
        case TypeCode.TimeCode: type = typeof(Obratia.Soa.Media.TimeCode); break;
        case TypeCode.MailAddressCollection: type = typeof(MailAddressCollection); break;
        case TypeCode.Complex: type = typeof(Complex); break;
        case TypeCode.Priority: type = typeof(Priority); break;
      }
      return type;
    }

    // WPF's Color lives in PresentationCore, which Mono lacks; kept apart so that only a Color
    // value loads it.
    private static Type ColorType()
    {
      return typeof(System.Windows.Media.Color);
    }

    // convert a type to its TypeCode enum
    public static TypeCode TypeToTypeCode(Type type)
    {
      // DateTimeOffset shares TypeCode.DateTime, so TypeCodeToType maps that code back to DateTime
      // only.
      if (type == null)
        return TypeCode.Empty;
      else if (type.IsArray && type.Equals(typeof(byte[])))
        return TypeCode.ByteArray;
      else if (type.Equals(typeof(Boolean)))
        return TypeCode.Boolean;
      else if (type.Equals(typeof(Char)))
        return TypeCode.Char;
      else if (type.Equals(typeof(SByte)))
        return TypeCode.SByte;
      else if (type.Equals(typeof(byte)))
        return TypeCode.Byte;
      else if (type.Equals(typeof(Int16)))
        return TypeCode.Int16;
      else if (type.Equals(typeof(UInt16)))
        return TypeCode.UInt16;
      else if (type.Equals(typeof(Int32)))
        return TypeCode.Int32;
      else if (type.Equals(typeof(UInt32)))
        return TypeCode.UInt32;
      else if (type.Equals(typeof(Int64)))
        return TypeCode.Int64;
      else if (type.Equals(typeof(UInt64)))
        return TypeCode.UInt64;
      else if (type.Equals(typeof(Single)))
        return TypeCode.Single;
      else if (type.Equals(typeof(Double)))
        return TypeCode.Double;
      else if (type.Equals(typeof(Decimal)))
        return TypeCode.Decimal;
      else if (type.Equals(typeof(DateTime)))
        return TypeCode.DateTime;
      else if (type.Equals(typeof(DateTimeOffset)))
        return TypeCode.DateTime;
      else if (type.Equals(typeof(String)))
        return TypeCode.String;
      else if (type.Equals(typeof(Guid)))
        return TypeCode.Guid;
      else if (type.Equals(typeof(Uri)))
        return TypeCode.Uri;
      else if (type.FullName == "System.Windows.Media.Color")
        return TypeCode.Color;
      else if (type.Equals(typeof(Image)))
        return TypeCode.Image;
      else if (type.Equals(typeof(TimeSpan)))
        return TypeCode.TimeSpan;
      else if (type.Equals(typeof(Obratia.Soa.Media.TimeCode)))
        return TypeCode.TimeCode;
      else if (type.Equals(typeof(MailAddressCollection)) || type.Equals(typeof(SoaMailAddressCollection)))
        return TypeCode.MailAddressCollection;
      else if (type.Equals(typeof(Complex)))
        return TypeCode.Complex;
      else if (type.Equals(typeof(Priority)))
        return TypeCode.Priority;

      // Types not in this list map to Empty, the same as null.
      return TypeCode.Empty;
    }

    #region ALL SPACE PROTECTION FIX

    // Satisfies the xml schema, which does not recognize strings composed of white spaces
    // Also gets around XmlConvert.DecodeName(), which is performed against all ValueTypes in Element
    private static readonly string ALLSPACES = "[allspaces]";
    #endregion//ALL SPACE PROTECTION FIX

  }//eof Class

  #region UnsupportedValueConversionException

  [Serializable]
  public class UnsupportedValueConversionException : ApplicationException
  {
    public UnsupportedValueConversionException()
    {
    }

    public UnsupportedValueConversionException(string message)
      : base(message)
    {
    }
  }

  #endregion

}//namespace
