namespace Obratia.Soa.Vocabulary
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumerated type that describes possible views
    /// which can be used to present a track.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public enum TrackView
    {
        /// <summary>
        /// Use the default track view.
        /// </summary>
        [EnumMember]
        [XmlEnum("default")]
        Default = 0,

        /// <summary>
        /// Use a vertical data grid layout.
        /// </summary>
        [EnumMember]
        [XmlEnum("table")]
        Table = 1,

        /// <summary>
        /// Use an image layout.
        /// </summary>
        [EnumMember]
        [XmlEnum("image")]
        Image = 2,

        /// <summary>
        /// Use graph layout.
        /// </summary>
        [EnumMember]
        [XmlEnum("graph")]
        Graph = 3,
    }
}
