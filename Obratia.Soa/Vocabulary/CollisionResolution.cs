namespace Obratia.Soa.Vocabulary
{
    using System.ComponentModel;
    using Obratia.Soa.ComponentModel;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Describes the response to a collision when writing data to disk.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [TypeConverter(typeof(SoaEnumConverter<CollisionResolution>))]
    public enum CollisionResolution
    {
        /// <summary>
        /// Resolve collisions by generating a unique name.
        /// </summary>
        [Name("Create Unique Name")]
        [XmlEnum("uniquify")]
        [EnumMember]
        GenerateUnique,

        /// <summary>
        /// Resolve collisions by overwriting.
        /// </summary>
        [Name("Overwrite")]
        [XmlEnum("overwrite")]
        [EnumMember]
        Overwrite,

        /// <summary>
        /// Resolve collisions by setting a failure state.
        /// </summary>
        [Name("Set Failure State")]
        [XmlEnum("setfailurestate")]
        [EnumMember]
        SetFailureState,
    }
}
