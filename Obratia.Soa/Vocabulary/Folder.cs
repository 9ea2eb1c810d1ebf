/*
 * Stores a folder-type storage as XML with its Location encrypted. SecureSerialize uses a
 * serializer whose overrides hide the plain Location and expose SecureLocation; that property's
 * getter encrypts Location when it is written. SecureDeserialize uses a second serializer that
 * exposes SecureLocation; its setter decrypts the text and passes it to SetLocation. Each
 * serializer is built on its first request, cached in a static field and reused after that.
 * Building a serializer is retried before the error is reported.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Xml;
using System.Threading;
using Obratia.Soa.Security.Cryptography;
using Obratia.Soa.Constants;
using System.Runtime.Serialization;

namespace Obratia.Soa.Vocabulary
{
  /// <summary>
  /// Folder class.
  /// </summary>
  [Serializable]
  [StorageKindAttribute("BC865AAB-B182-49fe-98B7-963903262B3E")]
  [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
  [KnownType(typeof(CollisionResolution))]
  [XmlRoot("Folder", Namespace = "urn:obratia.net:soa:core")]
  public class Folder : Storage
  {
  

    #region Constructor

    public Folder()
    {

    }//eof CTOR

    #endregion


    #region Method


    public override UriField Location
    {
      get
      {
        return base.Location;
      }
      set
      {
        base.Location = value;
      }
    }



    /// <summary>
    /// Secure location is the Location property encrypted.
    /// </summary>
    [XmlIgnore]
    public string SecureLocation
    {
      get
      {
        // Encrypts afresh on every read and keeps the result in secureLocation. Location must be
        // set, since it is dereferenced here.
        secureLocation = Obratia.Soa.Security.Cryptography.Encryption.Encrypt(this.Location.ToString());

        return secureLocation;
      }
      set
      {
        // The decrypted text must be an absolute URI or the Uri constructor throws. SetLocation
        // then wraps it in a new UriField.
        string decrypted = Obratia.Soa.Security.Cryptography.Encryption.Decrypt(value);
        SetLocation(new Uri(decrypted));
      }//eof Setter

    }//eof Property




    [DataMember]
    [XmlAttribute("resolutionalterable", Namespace = "urn:obratia.net:soa:core")]
    public bool ResolutionMayBeAltered
    {
      get { return collisionResolutionMayBeEnabled; }
      set
      {
        // Returning early on an equal value means PropertyChanged is raised only on a real change;
        // the same holds for CollisionResolution below.
        if (collisionResolutionMayBeEnabled == value) return;
        collisionResolutionMayBeEnabled = value;
        OnPropertyChanged("ResolutionMayBeAltered");
      }
    }


    [DataMember]
    [XmlAttribute("collisionresolution", Namespace = "urn:obratia.net:soa:core")]
    public CollisionResolution CollisionResolution
    {
      get
      {
        return collisionResolutionScheme;
      }
      set
      {
        if (collisionResolutionScheme == value) return;
        collisionResolutionScheme = value;
        OnPropertyChanged("CollisionResolution");
      }
    }


    #endregion

    #region Fields
    private string secureLocation = string.Empty;

    private CollisionResolution collisionResolutionScheme;

    private bool collisionResolutionMayBeEnabled;

    #endregion

    #region SecureSerializeMethods

    public static XmlSerializer GetCustomSerializer()
    {
      //if null generateit
      if (customSerializer == null)
      {
        // Built once and cached for later calls.
        customSerializer =
          GenerateSerializer(GetOverridesForExecutionSerialization());
      }//fi null

      return customSerializer;
    }//eof Method

    public static XmlSerializer GetCustomDeSerializer()
    {
          if (customDeSerializer == null)
          {
            customDeSerializer = GenerateSerializer(
              GetOverridesForExecutionDeSerialization());
          }//fi null

          return customDeSerializer;
    }//eof Method

    private static XmlSerializer customSerializer;

    private static XmlSerializer customDeSerializer;

    private static XmlSerializer GenerateSerializer(XmlAttributeOverrides overrides)
    {
      // We have to encrypt and decrypt Location in this class
      // and since Location is inherited from base class we need
      // to ignore it in Serializer when the Vantage instance
      // deserializes or reads
      XmlSerializer serializer = null;
      bool success = false;
      Type rootType = typeof(Folder);
      string excMessage = "<unknown error>";
      int count = 0;

      // Up to 10 attempts, 100 ms apart. On final failure, the SerializationException carries the
      // last error's message followed by each inner exception's message.
      do
      {
        count++;

        try
        {
          serializer = new XmlSerializer(rootType, overrides);
          success = true;
        }
        catch (Exception e)
        {
          excMessage = e.Message;
          for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
            excMessage += "\nInner Exception: " + inner.Message;

          Thread.Sleep(100);
        }//yrt

      } while (!success && count < 10);

      if (!success)
        throw new SerializationException(excMessage);

      return serializer;
    }//eof Delegate



    private static XmlAttributeOverrides GetOverridesForExecutionSerialization()
    {
      //Marking this Location with the base class with xmlignore
      //we'll use a SecureLocation Property insted
      XmlAttributeOverrides overrides =
        new XmlAttributeOverrides();

      XmlAttributes attrs = new XmlAttributes();
      attrs.XmlIgnore = true;

      // Location is declared on Storage and overridden on Folder. Ignoring it under both types
      // keeps the unencrypted path out of the output.
      overrides.Add(typeof(Storage), "Location", attrs);
      overrides.Add(typeof(Folder), "Location", attrs);

      XmlAttributes attrs1 = new XmlAttributes();
      attrs1.XmlIgnore = false;

      // An XmlIgnore of false replaces the [XmlIgnore] declared on SecureLocation, so the
      // encrypted form is written in Location's place.
      overrides.Add(typeof(Folder), "SecureLocation", attrs1);

      return overrides;
    }//eof Delegate



    private static XmlAttributeOverrides GetOverridesForExecutionDeSerialization()
    {
      //We'll use a SecureLocation Property insted
      XmlAttributeOverrides overrides =
        new XmlAttributeOverrides();


      XmlAttributes attrs1 = new XmlAttributes();
      attrs1.XmlIgnore = false;

      // Only SecureLocation is exposed here and Location is not ignored, so a file holding a plain
      // Location element can also be read.
      overrides.Add(typeof(Folder), "SecureLocation", attrs1);

      return overrides;
    }//eof Delegate

    private void CustomSerialize(XmlWriter writer)
    {
      XmlSerializer customSerializer = GetCustomSerializer();
      customSerializer.Serialize(writer, this, Xmlns);

    }//eof Delegate


    public void SecureSerialize(FileInfo file)
    {
      // FileMode.Create overwrites any existing file. The writer is closed in the finally block,
      // which also closes the file stream.
      XmlTextWriter writer = 
        new XmlTextWriter(file.Open(FileMode.Create, FileAccess.Write), Encoding.UTF8);

      try
      {
        CustomSerialize(writer);
      }
      finally
      {
       writer.Close();
      }//yrt
 
     }//eof Delegate


    public static Folder SecureDeserialize(FileInfo file)
    {
      XmlTextReader reader = new XmlTextReader(file.OpenRead());
      // Turns off external resolution and DTD processing while the file is parsed.
      reader.XmlResolver = null;
      reader.DtdProcessing = DtdProcessing.Prohibit;

      try
      {
        // The cast with as yields null rather than throwing if the deserialized object is not a
        // Folder.
        return GetCustomDeSerializer().Deserialize(reader) as Folder;
      }
      finally
      {
        reader.Close();
      }
    }//eof Delegate

    #endregion//SecureSerializeMethods
  }//eof Class

}//eof NameSpace
