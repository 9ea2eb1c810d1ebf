using System;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Obratia.Soa.Constants;
using System.Collections.Generic;

namespace Obratia.Soa.Vocabulary
{
  /// <summary>
  /// Base storage object for using a device via the file system.
  /// </summary>
  [Serializable]
  [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
  [KnownType(typeof(Depot))]
  [KnownType(typeof(Folder))]
  [KnownType(typeof(UriField))]
  [KnownType(typeof(Unique))]
  [XmlInclude(typeof(Depot))]
  [XmlInclude(typeof(Folder))]
  
  public abstract class Storage : Unique
  {

    #region Properties


    [DataMember]
    [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }//eof


    [DataMember]
    [XmlAttribute("description", Namespace = "urn:obratia.net:soa:core")]
    public string Description
    {
      get
      {
        return description;
      }
      set
      {
        description = value;
      }
    }//eof


    [DataMember]
    [XmlAttribute("storagetype", Namespace = "urn:obratia.net:soa:core")]
    public VantageStorageMode StorageType
    {
      get
      {
        return storageMode;
      }
      set
      {
        if (storageMode == value) return;
        storageMode = value;
        OnPropertyChanged("StorageType");
      }
    }//eof


    /// <summary>
    /// Published offline means that the device is not available.
    /// </summary>
    [DataMember]
    [XmlElement("Offline", Namespace = "urn:obratia.net:soa:core")]
    public bool Offline
    {
      get
      {
        return offline;
      }
      set
      {
        if (offline == value) return;
        offline = value;
        OnPropertyChanged("Offline");
      }
    }//eof


    /// <summary>
    /// OpenCapable property specifies whether the location is capable of supporting Open.
    /// This is a positive declaration: if false it is possible the location is capable,
    /// even if it is not of a defined type.
    /// </summary>
    [XmlAttribute("opencapable", Namespace = "urn:obratia.net:soa:core")]
    public bool OpenCapable
    {
      get
      {
        // A false flag is re-derived from the location's URI scheme on every read, so setting
        // false does not stick while a location is set; a true value stays until set again.
        if (!openCapable && Location != null && Location.Value != null)
          openCapable = FileSystems.OpenFileSystem(Location.Value.Scheme);

        return openCapable;
      }
      set
      {
        openCapable = value;
      }
    }//eof


    /// <summary>
    /// ConsumeOpen indicates whether the location can accept file URIs.
    /// This is a positive declaration: if false it is possible that the location
    /// supports file URIs.
    /// </summary>
    [XmlAttribute("consumeopen", Namespace = "urn:obratia.net:soa:core")]
    public bool ConsumeOpen
    {
      get
      {
        // Same lazy derivation as OpenCapable: only a false flag is re-checked against the scheme,
        // and a true result is cached in the field.
        if (!consumeOpen && Location != null && Location.Value != null)
          consumeOpen = FileSystems.FileSystemConsumesOpen(Location.Value.Scheme);

        return consumeOpen;
      }
      set
      {
        consumeOpen = value;
      }
    }//eof


    /// <summary>
    /// EmitOpen indicates whether the location emits file URIs.
    /// This is a positive declaration: if false it is possible that the location
    /// emits file URIs.
    /// </summary>
    [XmlAttribute("emitopen", Namespace = "urn:obratia.net:soa:core")]
    public bool EmitOpen
    {
      get
      {
        // Same lazy derivation as OpenCapable; a true result from the scheme check is kept for
        // later reads.
        if (!emitOpen && Location != null && Location.Value != null)
          emitOpen = FileSystems.FileSystemEmitsOpen(Location.Value.Scheme);

        return emitOpen;
      }
      set
      {
        emitOpen = value;
      }
    }//eof


    [DataMember]
    [XmlElement("Location", Namespace = "urn:obratia.net:soa:core")]
    public virtual UriField Location
    {
      get { return location; }
      set { location = value; }
    }//eof

    [DataMember]
    [XmlAttribute("desiredBlockSizeSet", Namespace = "urn:obratia.net:soa:core")]
    public bool DesiredBlockSizeSet
    {
      get
      {
        return desiredBlockSizeSet;
      }
      set
      {
        if (desiredBlockSizeSet == value) return;
        desiredBlockSizeSet = value;
        OnPropertyChanged("DesiredBlockSizeSet");
      }
    }

    /// <summary>
    /// Size in bytes specifying how many atomic data units to transfer per i/o. 
    /// </summary>
    [DataMember]
    [XmlAttribute("desiredBlockSize", Namespace = "urn:obratia.net:soa:core")]
    public int DesiredBlockSize
    {
      get { return desiredBlockSize; }
      set
      {
        if (value == desiredBlockSize) return;
        // Values outside the domain block-size range are dropped without an error, so the old size
        // (65536 by default) stays in place.
        if (value >= DomainLimits.MinBlockSize && value <= DomainLimits.MaxBlockSize)
        {
          desiredBlockSize = value;
          OnPropertyChanged("DesiredBlockSize");
        }
      }
    }//eof

    [DataMember]
    [XmlElement("Alias", Namespace = "urn:obratia.net:soa:core")]
    public virtual ObservableCollection<UriField> Aliases
    {
      get { return aliases; }
      set { aliases = value; }
    }//eof

    #endregion

    #region Method


    /// <summary>
    /// The kind is the Guid given in the StorageKindAttribute on the type, for example the one on
    /// Depot or Folder.
    /// </summary>
    public static Guid GetKind(Type type)
    {
      return StorageKindAttribute.FromType(type);
    }//eof


    /// <summary>
    /// Aliases start as an empty collection so AddAlias and RemoveAlias can be used at once; the
    /// location stays null until it is set.
    /// </summary>
    public Storage()
    {
      aliases = new ObservableCollection<UriField>();
    }//eof ()


    public virtual void SetLocation(Uri location)
    {
      this.location = new UriField(location);
    }//eof Method


    public virtual void AddAlias(Uri alias)
    {
      aliases.Add(new UriField(alias));
    }//eof Method


    public virtual void RemoveAlias(Uri alias)
    {
      // Only the first alias whose URI equals the given one is removed; returning right after
      // Remove avoids changing the collection while it is still being enumerated.
      foreach (UriField urif in aliases)
      {
        // An alias stored with a null URI makes this comparison throw.
        if (urif.Value.Equals(alias))
        {
          aliases.Remove(urif);
          return;
        }//fi
      }//next

    }//eof Method


    #endregion

    #region Fields

    private string name;
    private string description;
    private UriField location;
    private ObservableCollection<UriField> aliases;
    private bool offline;
    private bool desiredBlockSizeSet;
    /// <summary>
    /// The default of 65536 bytes is kept until a value inside the domain block-size range is
    /// assigned.
    /// </summary>
    private int desiredBlockSize = 65536;
    private bool openCapable;
    private bool consumeOpen;
    private bool emitOpen;
    private VantageStorageMode storageMode;

    #endregion


  }//eof Class

}//eof Namespace
