namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Specifies the set of options used in determining the file system location to write data to.
    /// </summary>
    public enum OutputLocationType
    {
        /// <summary>
        /// Always use the system's default store for outputting files
        /// </summary>
        DefaultStore = 0,

        /// <summary>
        /// Allow the user to specify a preferred store or Vantage folder from which to create a full path
        /// </summary>
        SpecifyStoreOrFolder = 1,

        /// <summary>
        /// Allow the user to specify an absolute path, or a Vantage folder from which to create a full path
        /// </summary>
        SpecifyPath = 2,
    }
}
