using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
  [Serializable]
  [XmlRoot("Transformation", Namespace = "urn:obratia.net:soa:core")]
  public class Transformation : Component
  {


    private string definition;
    /// <summary>
    /// Contains the xml for the activity definition used in this activity
    /// </summary>
    [XmlAttribute("Definition", Namespace = "urn:obratia.net:soa:core")]
    public string Definition
    {
      get
      {
        return definition;
      }
      set
      {
        if (string.Compare(definition, value, StringComparison.Ordinal) == 0)
          return;

        definition = value;
        OnPropertyChanged("Definition");
      }
    }//eof

    private string xsl;
    /// <summary>
    /// The xsl for the property map, contained within the xml for the scheduled activity given as a transport location.
    /// </summary>
    [XmlAttribute("Xsl", Namespace = "urn:obratia.net:soa:core")]
    public string Xsl
    {
      get
      {
        return xsl;
      }
      set
      {
        if (string.Compare(xsl, value, StringComparison.Ordinal) == 0)
          return;

        xsl = value;
        OnPropertyChanged("Xsl");
      }
    }//eof

    #region CTOR

    public Transformation()
    {

    }//eof CTOR

    #endregion


  }//eof Class


  [Serializable]
  [XmlRoot("ExportableTransformation", Namespace = "urn:obratia.net:soa:core")]
  public class ExportableTransformation : Exportable
  {

    private string transformation;
    [XmlAttribute("transformation", Namespace = "urn:obratia.net:soa:core")]
    public string Transformation
    {
      get
      {
        return transformation;
      }
      set
      {
        transformation = value;
      }
    }//eof


    public ExportableTransformation() { }//eof CTOR


    /// <summary>
    /// The transformation is kept as a plain string and not checked here.
    /// </summary>
    public ExportableTransformation(string transformation)
    {
      this.transformation = transformation;
    }//eof CTOR
  }//eof Class


}//eof Namespace
