using System;
using System.Text;
using Obratia.Soa.IO;


namespace Obratia.Soa.IO
{
    /// <summary>
    /// Provides general utilities for editing strings and alerts
    /// </summary>
    public class VantageStringUtilities
    {
        /// <summary>
        /// Encodes and compresses the given string
        /// </summary>
        /// <param name="plainText">The text to encode and compress</param>
        /// <returns>Encoded and compressed string</returns>
        public static String EncodeAndCompress(String plainText)
        {
            try
            {
                // UTF-8 bytes are compressed and then encoded as Base64. ExtractToPlainText
                // reverses the steps in the opposite order.
                return Base64.Encode(Compression.Compress(UTF8Encoding.UTF8.GetBytes(plainText)), false);
            }
            catch (Exception)
            {
                // Any failure, including a null input, surfaces as the same exception without the
                // inner cause.
                throw new ApplicationException("Error: Unable to generate a compressed and encoded version of the provided string.");
            }
        }

        /// <summary>
        /// Extracts encoded and compressed text into plain text
        /// </summary>
        /// <param name="encodedAndCompressedText">The text to extract to plain text</param>
        /// <returns>Plain text</returns>
        public static String ExtractToPlainText(String encodedAndCompressedText)
        {
            String plainText = null;

            try
            {
                Byte[] decompressedBytes = Compression.Decompress(Base64.Decode(encodedAndCompressedText));
                plainText = UTF8Encoding.UTF8.GetString(decompressedBytes);
            }
            catch (Exception)
            {
                // Bad input gives null instead of throwing, so callers must check the result.
                plainText = null;
            }

            return plainText;
        }
    }
}
