namespace Obratia.Soa.Resource.FileSystem
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A resource type of the system which provides functionality to
    /// write data to a file.
    /// </summary>
    [Guid("6A5AD432-1B6A-49e9-A890-C427CAD8BA80")]
    public interface IOutputStream
    {
        /// <summary>
        /// Gets or sets the position in the stream.
        /// </summary>
        long Position
        {
            // Position is a byte offset from the start of the stream and can be moved for random
            // access writes.
            get;

            set;
        }

        /// <summary>
        /// Gets the length of the stream.
        /// </summary>
        long Length
        {
            // Length grows as bytes are written past the current end.
            get;
        }

        /// <summary>
        /// Writes the specified unsigned byte into the stream.
        /// </summary>
        /// <param name="value">Unsigned byte value to write to file.</param>
        void WriteByte([In] byte value);

        /// <summary>
        /// Writes the specified number of unsigned bytes into the
        /// stream.
        /// </summary>
        /// <param name="buffer">Buffer to read bytes from.</param>
        /// <param name="offset">Offset to begin reading bytes at.</param>
        /// <param name="length">Number of bytes to write to file.</param>
        void Write(
            [In] byte[] buffer,
            [In] int offset,
            [In] int length);

        /// <summary>
        /// Flushes this stream.
        /// </summary>
        void Flush();

        /// <summary>
        /// Closes this stream.
        /// </summary>
        void Close();

        /// <summary>
        /// Gets the desired size of data blocks.
        /// </summary>
        int DesiredBlockSize
        {
            // Callers can size their write buffers to this value so the data is written in blocks
            // of the preferred size.
            get;
        }
    }
}
