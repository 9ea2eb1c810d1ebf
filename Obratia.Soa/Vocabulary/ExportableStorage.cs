using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
  [Serializable]
  [XmlRoot("ExportableStorage", Namespace = "urn:obratia.net:soa:core")]
  public class ExportableStorage : Component
  {

    private string storage;
    [XmlAttribute("storage", Namespace = "urn:obratia.net:soa:core")]
    public string Storage
    {
      get
      {
        return storage;
      }
      set
      {
        storage = value;
      }
    }//eof

    /// <summary>
    /// Empty Guid until set; Storage.GetKind supplies the real kind of a storage type.
    /// </summary>
    private Guid kind = Guid.Empty;
    /// <summary>
    /// Storage kind that this is.
    /// </summary>
    [XmlAttribute("kind", Namespace = "urn:obratia.net:soa:core")]
    public Guid Kind
    {
      get
      {
        return kind;
      }
      set
      {
        kind = value;
      }
    }//eof

    public ExportableStorage() { }//eof CTOR

    /// <summary>
    /// Keeps a storage summary separate from the storage object: its name, identifier and kind,
    /// with the storage itself held as a string.
    /// </summary>
    public ExportableStorage(string storage, Guid identifier, Guid kind, string name, string description)
    {
      this.storage = storage;
      Identifier = identifier;
      this.kind = kind;
      Name = name;
      Description = description;
    }//eof CTOR


  }//eof Class


  /// <summary>
  /// Wrapper class for list of storage items
  /// </summary>
  [Serializable]
  public class ExportableStorageList : List<ExportableStorage>
  {

    public ExportableStorageList() { }//eof CTOR


    /// <summary>
    /// Determines if id already is in the list
    /// </summary>
    /// <param name="identifier"></param>
    /// <returns></returns>
    public bool Contains(Guid identifier)
    {
      foreach (ExportableStorage es in this)
      {
        if (es.Identifier == identifier)
          return true;
      }//next

      return false;
    }//eof Method

  }//eof Class

}//eof Namespace
