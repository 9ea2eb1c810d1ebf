using System;
using System.Text;
using System.Xml.Serialization;
using System.Xml.Schema;
using Obratia.Soa.Constants;
using System.Runtime.Serialization;

namespace Obratia.Soa.Vocabulary
{
  /// <summary>
  /// Indicates to the host that a disk location is available for jobs to use for media data transfer.
  /// The location containing the path to the disk directory.
  /// </summary>
  [Serializable]
  [StorageKindAttribute("199B5298-AE2D-40f5-8DA0-0BD0B0D546D5")]
  [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
  [KnownType(typeof(UniqueFolderScheme))]
  [XmlRoot("Depot", Namespace = "urn:obratia.net:soa:core")]  
  
  public class Depot : Storage
  {

    #region Method

    /// <summary>
    /// Create the default storage definition.
    /// </summary>
    /// <returns></returns>
    public static Depot CreateDefaultStorage()
    {
      Depot depot = new Depot();
      depot.Identifier = StorageIdentifier.Default;
      return depot;
    }//eof Method


    public Depot()
    {
      // A depot declares all three open capabilities up front, so the scheme-based lookups in
      // Storage never run for it.
      OpenCapable = true;
      ConsumeOpen = true;
      EmitOpen = true;
    }//eof ()


    /// <summary>
    /// Generates a folder name based on the UniqueFolderScheme scheme.
    /// </summary>
    /// <param name="token">The token prefixed to the date.</param>
    /// <returns>The folder name.</returns>
    public string GenerateUniqueFolderName(string token)
    {
      // The Guid scheme names the folder with a fresh Guid, so the token is ignored.
      if (uniquescheme == UniqueFolderScheme.Guid)
        return Guid.NewGuid().ToString();

      // TokenDate with a null token falls back to the date alone, which avoids a leading
      // underscore; an empty token still gives "_" plus the date.
      if (uniquescheme == UniqueFolderScheme.Date || (uniquescheme == UniqueFolderScheme.TokenDate && token == null))
        return GenerateCurrentDateString();

      StringBuilder sb = new StringBuilder();
      sb.Append(token);
      sb.Append("_");
      sb.Append(GenerateCurrentDateString());

      return sb.ToString();

    }//eof Method

    public static string GenerateCurrentDateString()
    {
      // Local time is used, so names follow the host's clock and time zone.
      DateTime dateTime = DateTime.Now;
      StringBuilder sb = new StringBuilder();

      // The random suffix (1 to 99999) separates names made within the same second, e.g.
      // "2024-05-01_13-07-42-5831"; it lowers the chance of a clash but does not rule one out.
      int nRandom = Generator.Next(1, 100000);

      sb.Append(string.Format("{0:yyyy}", dateTime));
      sb.Append("-");
      sb.Append(string.Format("{0:MM}", dateTime));
      sb.Append("-");
      sb.Append(string.Format("{0:dd}", dateTime));
      sb.Append("_");
      sb.Append(string.Format("{0:HH}", dateTime));
      sb.Append("-");
      sb.Append(string.Format("{0:mm}", dateTime));
      sb.Append("-");
      sb.Append(string.Format("{0:ss}", dateTime));
      sb.Append("-");
      sb.Append(nRandom.ToString());
      return sb.ToString();

    }//eof Method


    #endregion

    #region Properties

    [DataMember]
    [XmlAttribute("uniquescheme", Namespace = "urn:obratia.net:soa:core")]
    public UniqueFolderScheme UniqueScheme
    {
      get
      {
        return uniquescheme;
      }
      set
      {
        if (uniquescheme == value) return;
        uniquescheme = value;
        OnPropertyChanged("UniqueScheme");
      }
    }


    [DataMember]
    [XmlAttribute("enablefallbackstore", Namespace = "urn:obratia.net:soa:core")]
    public bool EnableFallbackStore
    {
      get
      {
        return enableFallbackStore;
      }
      set
      {
        if (enableFallbackStore == value) return;
        enableFallbackStore = value;
        OnPropertyChanged("EnableFallbackStore");
      }
    }//eof


    [DataMember]
    [XmlAttribute("fallbackstore", Namespace = "urn:obratia.net:soa:core")]
    public Guid FallbackStore
    {
      get
      {
        return fallbackStore;
      }
      set
      {
        if (fallbackStore == value) return;
        fallbackStore = value;
        OnPropertyChanged("FallbackStore");
      }
    }//eof


    /// <summary>
    /// Ignored by XmlSerializer here, so a depot's location is carried only through the data
    /// contract.
    /// </summary>
    [XmlIgnore]
    public override UriField Location
    {
      get
      {
        return base.Location;
      }
      set
      {
        // Only file URIs are accepted; a null value or a null inner URI throws
        // NullReferenceException rather than ArgumentException.
        if (!value.Value.IsFile)
          throw new ArgumentException("The location of a depot must be a file URI.");

        base.Location = value;
      }
    }//eof

    

    #endregion

    #region Fields

    private UniqueFolderScheme uniquescheme;
    private Guid fallbackStore = Guid.Empty;
    private bool enableFallbackStore;
    /// <summary>
    /// One shared Random is reused so that calls close together do not get the same seed and repeat
    /// suffixes.
    /// </summary>
    private static Random Generator = new Random();

    #endregion
  }//eof Class

}//eof NameSpace
