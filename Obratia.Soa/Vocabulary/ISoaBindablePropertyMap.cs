/*
 * Contract exposing one read-write string, Map, for implementers to supply.
 */
namespace Obratia.Soa.Vocabulary
{
    public interface ISoaBindablePropertyMap
    {
        string Map { get; set; }
    }
}
