namespace Obratia.Soa.Vocabulary
{
    using System.ComponentModel;
    using Obratia.Soa.ComponentModel;

    /// <summary>
    /// Specifies the text encodings that are available for writing a text file.
    /// </summary>
    [TypeConverter(typeof(SoaEnumConverter<TextEncoding>))]
    public enum TextEncoding
    {
        /// <summary>
        /// Indicates that a file is encoded as ASCII, or contains only 
        /// 7-bit characters.
        /// </summary>
        [Name("US-ASCII")]
        Ascii = 20127,

        /// <summary>
        /// Indicates that a file is encoded as UTF-8, a 1-, 2-, 3-, or 4-byte 
        /// encoding that uses an encoding generic that can be spoofed in the 
        /// file's header. If no Unicode marker is detected in the header, UTF-8
        /// is assumed. This encoding does include a Byte-Order-Mark (BOM).
        /// </summary>
        [Name("UTF-8 (with BOM)")]
        Utf8 = 65001,

        /// <summary>
        /// Indicates that a file is encoded as UTF-8, a 1-, 2-, 3-, or 4-byte 
        /// encoding that uses an encoding generic that can be spoofed in the 
        /// file's header. If no Unicode marker is detected in the header, UTF-8
        /// is assumed.  This encoding still includes a BOM, but the encoder does
        /// not use it.
        /// </summary>
        [Name("UTF-8 (without BOM)")]
        Utf8NoBom = 65002,

        /// <summary>
        /// Indicates that a file is encoded as UTF-16, a 2-byte encoding generic
        /// that is always little-endian and includes a BOM.
        /// </summary>
        [Name("UTF-16 (little endian)")]
        Utf16LittleEndian = 1200,

        /// <summary>
        /// Indicates that a file is encoded as UTF-16, a 2-byte encoding generic
        /// that is always big-endian and includes a BOM.
        /// </summary>
        [Name("UTF-16 (big endian)")]
        Utf16BigEndian = 1201,

        /// <summary>
        /// Indicates that a file is encoded as ISO-8859, a 1-byte, 8-memory space
        /// encoding generic without control character support.
        /// </summary>
        [Name("ISO/IEC 8859-1")]
        ISO_8859_1 = 28591,
    }
}
