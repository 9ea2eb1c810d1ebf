using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;

namespace Obratia.Soa.IO
{
    /// <summary>
    /// Wraps every error raised by Compress and Decompress; only the original message is kept, not
    /// the inner exception.
    /// </summary>
    [Serializable]
    public class SoaCompressionErrorException : ApplicationException
    {
        public SoaCompressionErrorException()
        {
        }

        public SoaCompressionErrorException(string message)
            : base(message)
        {
        }

        protected SoaCompressionErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public SoaCompressionErrorException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Provides a simple interface for compressing and decompressing
    /// a byte array. (Uses GZip).
    /// </summary>
    public class Compression
    {
        /// <summary>
        /// Compresses the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        /// <returns>A buffer with the compressed version of the input buffer.</returns>
        public static byte[] Compress(byte[] buffer)
        {
            byte[] retArray;

            try
            {
                MemoryStream compressed = new MemoryStream();
                // The final true leaves compressed open after the gzip stream is closed, so its contents
                // can still be read back below.
                GZipStream gzip = new GZipStream(compressed, CompressionMode.Compress, true);

                // Write in the data to compress
                gzip.Write(buffer, 0, buffer.Length);
                // Closing flushes the final gzip block and trailer; reading compressed before this would
                // give truncated, undecodable data.
                gzip.Close(); // make sure to close before getting the buffer

                // Setup a destination array and copy in the original length and compressed data
                compressed.Position = 0;
                // Output layout: a four-byte uncompressed length in machine byte order, followed
                // by the gzip data. 100 input bytes compressing to 40 give a 44-byte result.
                retArray = new byte[compressed.Length + 4];

                System.Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, retArray, 0, 4);
                compressed.Read(retArray, 4, retArray.Length - 4);
            }
            catch (Exception e)
            {
                throw new SoaCompressionErrorException("An error occurred during compression: " + e.Message);
            }
            return retArray;
        }

        /// <summary>
        /// Decompresses the specified compressed buffer.
        /// </summary>
        /// <param name="compressedBuffer">The compressed buffer.</param>
        /// <returns>A buffer of decompressed data.</returns>
        public static byte[] Decompress(byte[] compressedBuffer)
        {
            byte[] retbuf = null;
            try
            {
                MemoryStream ms = new MemoryStream();

                // The first four bytes hold the original length written by Compress; a buffer
                // shorter than four bytes fails here.
                int msgLength = BitConverter.ToInt32(compressedBuffer, 0);
                if (msgLength < 0)
                {
                    throw new InvalidDataException("The stored length is negative.");
                }
                // Skips the length prefix so the gzip stream sees only the compressed data.
                ms.Write(compressedBuffer, 4, compressedBuffer.Length - 4);

                // Rewind the stream after writing, or decompression would start at its end and
                // read nothing.
                ms.Position = 0;
                GZipStream zip = new GZipStream(ms, CompressionMode.Decompress);

                // Grow the output with the data actually decompressed, up to the stored length
                MemoryStream output = new MemoryStream();
                byte[] chunk = new byte[4096];
                // The stored length caps how much is read, so trailing decompressed data beyond it
                // is ignored. A length of zero yields an empty array.
                int remaining = msgLength;
                int read;
                // The output grows only with bytes actually produced, so a large stored length
                // cannot by itself force a large allocation.
                while (remaining > 0 && (read = zip.Read(chunk, 0, Math.Min(chunk.Length, remaining))) > 0)
                {
                    output.Write(chunk, 0, read);
                    remaining -= read;
                }
                // Fewer bytes than the stored length means the data is truncated or does not match
                // its prefix.
                if (remaining > 0)
                {
                    throw new InvalidDataException("The decompressed data is shorter than its stored length.");
                }

                retbuf = output.ToArray();
            }
            catch (Exception e)
            {
                throw new SoaCompressionErrorException("An error occurred during decompression: " + e.Message);
            }
            return retbuf;
        }
    }
}
