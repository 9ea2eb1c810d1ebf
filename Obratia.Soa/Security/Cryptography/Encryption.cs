/*
 * Reversibly scrambles strings for storage. Encrypt XORs the UTF-16 bytes with a repeating static
 * key, appends a four-byte marker and returns Base64; Decrypt checks for that marker before
 * undoing the XOR. Input without the marker is treated as not encrypted and comes back as its
 * decoded bytes read as UTF-16. SecureGuid separately builds a 16-byte GUID from a seed through
 * two static lookup tables.
 */
namespace Obratia.Soa.Security.Cryptography
{
     using System;
     using System.Text;
     using System.Security.Cryptography;
     using System.Runtime.CompilerServices;

     public class Encryption
     {

#region Codec keys

          /// <summary>
          /// The UTF-16 bytes of a fixed string, reused cyclically; Encrypt and Decrypt must see
          /// the same bytes for a round trip to work.
          /// </summary>
          private static byte[] key = UnicodeEncoding.Unicode.GetBytes("<encryption-key>");
          // placeholder key table
          private static byte[] key0 = new byte[256];

          // placeholder key table
          private static byte[] key1 = new byte[256];

          /// <summary>
          /// Appended after the ciphertext; Decrypt strips it and uses its presence to decide
          /// whether the input came from Encrypt.
          /// </summary>
          private static byte[] tail = new byte[]
          {
               0xD, 0xE, 0xA, 0xD
          };


#endregion

          public static string Encrypt(string plaintext)
          {
               if (string.IsNullOrEmpty(plaintext))
               {
                    return string.Empty;
               }

               // get the plaintext into an array of bytes
               byte[] clearTextBytes = UnicodeEncoding.Unicode.GetBytes(plaintext);
               // this is where we store the output
               byte[] cypherBytes = new byte[clearTextBytes.Length + 4];

               // encrypt the plaintext
               int i = 0;
               for (i = 0; i < clearTextBytes.Length; ++i)
               {
                    // The key wraps with modulo, so byte i uses key[i mod key length] and text
                    // longer than the key reuses it from the start.
                    cypherBytes[i] = (byte)(clearTextBytes[i] ^ Encryption.key[i % Encryption.key.Length]);
               }

               // add tail to cypherText
               int tindex = 0;
               // After the XOR loop, i equals the cleartext length, so this fills the last four
               // slots with the marker bytes in order.
               while (i < (clearTextBytes.Length + 4))
               {
                    cypherBytes[i] = Encryption.tail[tindex];
                    ++i;
                    ++tindex;
               }

               // return base64 convertion of cypherbytes
               return Convert.ToBase64String(cypherBytes);
          }

          public static string Decrypt(string cyphertext)
          {
               if (string.IsNullOrEmpty(cyphertext))
               {
                    return string.Empty;
               }

               // convert the string back into a buffer
               byte[] cypherBytes = Convert.FromBase64String(cyphertext);
               // remove the tail
               int tailOffset = cypherBytes.Length;
               // Needs more than four bytes, so an encrypted one-character string (2 + 4 = 6
               // bytes) passes, while a buffer of only the marker bytes goes to the else branch.
               if ((tailOffset > 4)
                    && (cypherBytes[tailOffset - 4] == Encryption.tail[0])
                    && (cypherBytes[tailOffset - 3] == Encryption.tail[1])
                    && (cypherBytes[tailOffset - 2] == Encryption.tail[2])
                    && (cypherBytes[tailOffset - 1] == Encryption.tail[3]))
               {
                    byte[] clearTextBytes = new byte[cypherBytes.Length - 4];
                    for (int i = 0; i < (cypherBytes.Length - 4); ++i)
                    {
                         // Uses the same key position i as Encrypt, and XOR with the same byte
                         // restores the original.
                         clearTextBytes[i] = (byte)(cypherBytes[i] ^ Encryption.key[i % Encryption.key.Length]);
                    }

                    return UnicodeEncoding.Unicode.GetString(clearTextBytes);
               }
               else
               {
                    // Without the marker the bytes are read directly as UTF-16, so Base64 of plain
                    // UTF-16 text returns that text unchanged.
                    return UnicodeEncoding.Unicode.GetString(cypherBytes);
               }

          }

          /// <summary>
          /// Generates the specific GUID for the given seed
          /// </summary>
          /// <param name="seed">Value used to differentiate these guids</param>
          /// <returns>An encrypted guid</returns>
          [MethodImpl(MethodImplOptions.NoOptimization)]
          public static Guid SecureGuid(int seed)
          {
               byte[] guidBuf = new byte[16];
               for (int i = 0; i < 16; ++i)
               {
                    // Three nested lookups map the current seed to each byte. The first seed must
                    // be in 0..255 to index key0, and after that seed*37 mod 255 stays within
                    // 0..254; for example, seed 7 steps to 4 and then to 148.
                    guidBuf[i] = Encryption.key0[Encryption.key1[Encryption.key0[seed]]];
                    seed *= 37;
                    seed %= 255;
               }
               return new Guid(guidBuf);
          }
     }
}
