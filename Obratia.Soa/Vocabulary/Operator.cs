namespace Obratia.Soa.Vocabulary
{
    using System.ComponentModel;
    using Obratia.Soa.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumeration that contains the allowed values
    /// for the Operator property in a condition vocabulary
    /// </summary>
    [TypeConverter(typeof(SoaEnumConverter<Operator>))]
    public enum Operator
    {
        /// <summary>
        /// a = b
        /// </summary>
        [Name("= (equal)")]
        Equality = 0,

        /// <summary>
        /// a ≠ b
        /// </summary>
        [Name("≠ (not equal)")]
        Inequality,

        /// <summary>
        /// a > b
        /// </summary>
        [Name("> (greater)")]
        GreaterThan,

        /// <summary>
        /// a &lt; b
        /// </summary>
        [Name("< (less)")]
        LessThan,

        /// <summary>
        /// a ≥ b
        /// </summary>
        [Name("≥ (greater or equal)")]
        GreaterThanOrEqual,

        /// <summary>
        /// a ≤ b
        /// </summary>
        [Name("≤ (less or equal)")]
        LessThanOrEqual,

        /// <summary>
        /// a contains b
        /// </summary>
        [Name("contains")]
        Contains,

        /// <summary>
        /// a is contained in b
        /// </summary>
        [Name("is contained in")]
        IsContainedIn,
    }
}
