/*
 * Contract exposing a read-only property with an enumerable sequence of TokenFormat entries.
 */
namespace Obratia.Soa.Vocabulary.Tokens
{
    using System.Collections.Generic;

    public interface ITokenFormatProvider
    {
        IEnumerable<TokenFormat> Formats { get; }
    }
}
