namespace Obratia.Soa.Resource.FileSystem
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provides information about a file in a file system, and reads it.
    /// </summary>
    public interface IFileInfo : INodeInfo
    {
        /// <summary>
        /// Opens the file for reading; the diagnostic, when given, follows the transfer.
        /// </summary>
        IInputStream OpenRead(ITransportDiagnostic diagnostic);
    }

    /// <summary>
    /// Provides information about a folder in a file system.
    /// </summary>
    public interface IFolderInfo : INodeInfo
    {
    }

    /// <summary>
    /// A resource type of the system which provides functionality to
    /// read data from a file.
    /// </summary>
    public interface IInputStream
    {
        int Read(
            [Out] byte[] buffer,
            [In] int offset,
            [In] int length);

        void Close();
    }
}
