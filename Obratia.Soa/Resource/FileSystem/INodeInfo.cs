namespace Obratia.Soa.Resource.FileSystem
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provides information about a generic node in a file system.
    /// </summary>
    [Guid("DDD8C403-02DE-4efe-BCCD-72CD0EC2CE0E")]
    public interface INodeInfo
    {
        /// <summary>
        /// Gets the URI location of node.
        /// </summary>
        Uri Location
        {
            // Absolute location of the node; the Path and Name properties describe the same node.
            get;
        }

        /// <summary>
        /// Gets the path to the node.
        /// </summary>
        string Path
        {
            // Path to the node as a string, including the node itself.
            get;
        }

        /// <summary>
        /// Gets the name of the node.
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// Gets the creation date of the node.
        /// </summary>
        DateTime CreationTime
        {
            // These times are read from the node and may be out of date until Refresh is called.
            get;
        }

        /// <summary>
        /// Gets the last modification time of the node.
        /// </summary>
        DateTime ModifiedTime
        {
            get;
        }

        /// <summary>
        /// Gets the file size in bytes.
        /// </summary>
        long Length
        {
            // Size in bytes; only Length and Exists are renewed by Refresh, so callers that need a
            // current size should call Refresh first.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether this node exists
        /// </summary>
        bool Exists
        {
            // May report a node that was deleted or created elsewhere since the last Refresh.
            get;
        }

        /// <summary>
        /// Gets the parent folder to which this node belongs.
        /// </summary>
        /// <returns>
        /// The parent folder of the specified node, or
        /// <see langword="null"/> if this node does not have a
        /// parent.
        /// </returns>
        IFolderInfo GetParent();

        /// <summary>
        /// Deletes the node.
        /// </summary>
        /// <exception cref="UnauthorizedAccessException">
        /// The user does not have write permission for the node's
        /// parent folder.
        /// </exception>
        void Delete();

        /// <summary>
        /// Gets a value indicating whether the current user has read
        /// access to the node.
        /// </summary>
        bool Accessible
        {
            // Read access only; check HasWritePermission separately before writing or calling
            // Delete.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the current user has write
        /// access to the node.
        /// </summary>
        bool HasWritePermission
        {
            // Delete needs write access to the parent folder, not only to the node itself.
            get;
        }

        /// <summary>
        /// Refreshes `Length` and `Exists`.
        /// </summary>
        void Refresh();
    }
}
