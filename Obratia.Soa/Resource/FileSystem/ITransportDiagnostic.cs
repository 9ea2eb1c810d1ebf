namespace Obratia.Soa.Resource.FileSystem
{
    /// <summary>
    /// A resource which provides callbacks such that file system
    /// operations can be debugged.
    /// </summary>
    public interface ITransportDiagnostic
    {
        /// <summary>
        /// Gets the hash of the transferred data.
        /// </summary>
        string Hash
        {
            // Hash of the bytes that were actually transferred, so it can be compared with the
            // source.
            get;
        }

        /// <summary>
        /// Gets the length of the file.
        /// </summary>
        long Length
        {
            // Length of the transferred file in bytes, to check against Hash and the source.
            get;
        }
    }
}
