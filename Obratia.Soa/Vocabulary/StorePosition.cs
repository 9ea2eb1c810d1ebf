namespace Obratia.Soa.Vocabulary
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an enumerated type that describes the location
    /// of a store.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public enum StorePosition
    {
        /// <summary>
        /// This store is a local store identified by its name.
        /// </summary>
        [EnumMember]
        Internal = 0,

        /// <summary>
        /// This store is a network store identified by its file system path.
        /// </summary>
        [EnumMember]
        External = 1,
    }
}
