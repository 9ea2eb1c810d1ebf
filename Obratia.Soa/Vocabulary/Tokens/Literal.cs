using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Obratia.Soa.Vocabulary.Tokens
{
    /// <summary>
    /// A <see cref="string"/> that represents an arbitrary value that might be included in a <see cref="PathName"/>.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public class Literal : Token
    {
        public Literal() : this((ITokenFormatProvider)null){}
        public Literal(ITokenFormatProvider formatProvider):base(null){}
    }
}
