using System;

namespace Obratia.Soa.IO
{
    /// <summary>
    /// Provides a simple way to chnage binary data to and from
    /// a base64 encoded string.
    /// </summary>
    /// <remarks>Normally binary data can be represented as a string, but
    /// any extrenous whitespace characters can destroy the formatting.
    /// To use with protocols like HTTP, binary data is converted to
    /// the extremely simple alphabet of [a-zA-Z0-9+/=].</remarks>
    public class Base64
    {
        /// <summary>
        /// Returns null instead of throwing when encoding fails for any reason, including a null
        /// data array, so callers must check the result.
        /// </summary>
        public static string Encode(byte[] data, bool newline)
        {
            try
            {
                Base64Encoder encoder = new Base64Encoder(data.Length, newline);
                encoder.Write(data, 0, data.Length);
                encoder.Close();
                return encoder.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Decodes a base64 encoded string into binary data.
        /// </summary>
        /// <param name="encoded">The encoded.</param>
        /// <returns></returns>
        public static byte[] Decode(string encoded)
        {
            // Any failure, such as a null or malformed string, yields null rather than an
            // exception; the buffer is sized from the decoder's reported length.
            try
            {
                Base64Decoder decoder = new Base64Decoder(encoded);
                byte[] array = new byte[(int)decoder.Length];
                decoder.Read(array, 0, array.Length);
                return array;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
