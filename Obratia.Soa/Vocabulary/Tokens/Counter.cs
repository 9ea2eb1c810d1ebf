using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary.Tokens
{
    /// <summary>
    /// A <see cref="Counter"/> represents a file number to be applied within a naming resolution.
    /// </summary>
    [UniqueTokenValue]
    public class Counter : Token
    {
        public Counter() : this((ITokenFormatProvider)null){}
        public Counter(ITokenFormatProvider formatProvider):base(formatProvider){}
    }

    /// <summary>
    /// A <see cref="MarkIn"/> represents a <see cref="TimeCode"/> to be applied within a naming resolution.
    /// </summary>
    public class MarkIn : Token
    {
        public MarkIn() : this((ITokenFormatProvider)null){}
        public MarkIn(ITokenFormatProvider formatProvider):base(formatProvider){}
    }

    /// <summary>
    /// A <see cref="MarkOut"/> represents a <see cref="TimeCode"/> to be applied within a naming resolution.
    /// </summary>
    public class MarkOut : Token
    {
        public MarkOut() : this((ITokenFormatProvider)null){}
        public MarkOut(ITokenFormatProvider formatProvider):base(formatProvider){}
    }
}
