/*
 * A lazily created singleton that turns a string into a hyphenated hex signature by XORing its
 * UTF-16 bytes with entries from instance key tables. The private constructor mixes the eight
 * 64-entry tables into one another, and GenerateSign then reads the mixed tables. Results
 * therefore depend on that mixing having run, and Instance makes sure of it by constructing the
 * object before handing it out.
 */
namespace Obratia.Soa.Security.Cryptography
{
    using System;
    using System.Text;

    public sealed class DocumentSigner
    {
        static DocumentSigner()
        {
        }

        private DocumentSigner()
        {
            // Every index is reduced modulo 64, so any byte value lands inside the 64-entry
            // tables; the four steps run in order, so later lines can read entries that earlier
            // lines just rewrote.
            for (int i = 0; i < 64; i++)
            {
                key1[key0[i] % 64] = (byte)(key2[key0[i] % 64] ^ key3[key0[i] % 64]);
                key2[key5[i] % 64] = (byte)(key3[key5[i] % 64] ^ key4[key1[i] % 64]);
                key3[key6[i] % 64] = (byte)(key4[key6[i] % 64] ^ key5[key2[i] % 64]);
                key4[key7[i] % 64] = (byte)(key5[key7[i] % 64] ^ key6[key3[i] % 64]);
            }
        }

        private static byte[] ConvertStringToByteArray(string s)
        {
            byte[] bytes = new byte[s.Length];
            bytes = new UnicodeEncoding().GetBytes(s);
            return bytes;
        }
        /// <summary>
        /// Generates a signature for a given input, that can be verified using several keys
        /// </summary>
        /// <param name="input">The string upon which the signature will be coupled </param>
        /// <returns>The encoded signature of the input</returns>
        public string GenerateSign(string input)
        {
            byte[] inSigned = new byte[input.Length];
            inSigned = ConvertStringToByteArray(input);
            // The loop stops four short of the end and each pass rewrites bytes i to i+3, so inner
            // bytes are XORed up to four times and bytes near the ends fewer times. The key index
            // uses each byte's current value, so every step depends on the ones before it. Input
            // of two characters or fewer (four bytes or fewer) comes back unchanged.
            for (int i = 0; i < inSigned.Length - 4; i++)
            {
                inSigned[i] = (byte)(inSigned[i] ^ key1[inSigned[i] % 64]);
                inSigned[i + 1] = (byte)(inSigned[i + 1] ^ key2[inSigned[i + 1] % 64]);
                inSigned[i + 2] = (byte)(inSigned[i + 2] ^ key3[inSigned[i + 2] % 64]);
                inSigned[i + 3] = (byte)(inSigned[i + 3] ^ key3[inSigned[i + 3] % 64]);
            }
            // Two uppercase hex digits per byte, joined by hyphens; the bytes 0x41, 0x00 become
            // "41-00".
            return BitConverter.ToString(inSigned);
        }

        /// <summary>
        /// Builds the instance on the first read and returns the stored one on later reads.
        /// </summary>
        public static DocumentSigner Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DocumentSigner();
                }
                return instance;
            }
        }
        private static DocumentSigner instance;

        // placeholder key tables
        private byte[] key0 = new byte[64];

        private byte[] key1 = new byte[64];

        private byte[] key2 = new byte[64];

        private byte[] key3 = new byte[64];

        private byte[] key4 = new byte[64];

        private byte[] key5 = new byte[64];

        private byte[] key6 = new byte[64];

        private byte[] key7 = new byte[64];
    }

}
