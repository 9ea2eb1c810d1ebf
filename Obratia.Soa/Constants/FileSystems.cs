using System;

namespace Obratia.Soa.Constants
{
    /// <summary>
    /// What the known file systems support: the local and UNC file system (scheme "file") obeys
    /// FileShare.ReadWrite, takes and emits file URIs, and is watched without polling.
    /// </summary>
    public static class FileSystems
    {
        public static readonly Guid WindowsFileSystem = new Guid("751A6095-ED01-441B-975D-A3AD63F224B8");

        public static bool OpenFileSystem(Guid identifier)
        {
            return identifier == WindowsFileSystem;
        }

        public static bool OpenFileSystem(string scheme)
        {
            return String.Compare(scheme, Uri.UriSchemeFile, true) == 0;
        }

        public static bool FileSystemConsumesOpen(Guid identifier)
        {
            return OpenFileSystem(identifier);
        }

        public static bool FileSystemConsumesOpen(string scheme)
        {
            return OpenFileSystem(scheme);
        }

        public static bool FileSystemEmitsOpen(Guid identifier)
        {
            return OpenFileSystem(identifier);
        }

        public static bool FileSystemEmitsOpen(string scheme)
        {
            return OpenFileSystem(scheme);
        }

        public static bool FileSystemUsesNonPollingWatcher(Guid identifier)
        {
            return OpenFileSystem(identifier);
        }
    }
}
