namespace Obratia.Soa.Vocabulary
{
    using System.ComponentModel;
    using Obratia.Soa.ComponentModel;

    /// <summary>
    /// Specifies what happens when an encoder encounters unsupported
    /// characters in a string.
    /// </summary>
    [TypeConverter(typeof(SoaEnumConverter<TextEncoderFallback>))]
    public enum TextEncoderFallback
    {
        /// <summary>
        /// Causes encoding to fail.
        /// </summary>
        [Name("Invalid characters will cause failure")]
        Fail,

        /// <summary>
        /// Unrepresentable characters are replaced with a question mark '?'
        /// or a U+FFFD. U+FFFD,  Replacement Character, is a Unicode symbol 
        /// consisting of a black diamond with a white question mark, and is 
        /// used to indicate where a character has been omitted, such as in 
        /// cases of corrupted data or unsupported characters.
        /// </summary>
        [Name("Replace invalid characters with ? or \uFFFD")]
        Replacement,
    }
}
