namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    /// <summary>
    /// Describes the possible types of locations that can be
    /// specified in which to write data to.
    /// </summary>
    public enum OutputLocationTypes
    {
        /// <summary>
        /// This value is specified in order to always use the
        /// system's default location for outputting media.
        /// </summary>
        [XmlEnum("Available Vantage Store")]
        DefaultStore,

        /// <summary>
        /// This value is specified in order to allow the user
        /// to specify a preferred store or Vantage folder from
        /// which to create a full path.
        /// </summary>
        [XmlEnum("Vantage Store/Folder")]
        SpecifyStore,

        /// <summary>
        /// This value will display a path setting and allow for
        /// the user to specify an absolute path, or a Vantage
        /// folder from which to create a full path.
        /// </summary>
        [XmlEnum("Path")]
        SpecifyPath,
    }
}
