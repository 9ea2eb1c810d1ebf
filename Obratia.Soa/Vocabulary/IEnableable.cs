/*
 * Contract for objects that expose a read-only enabled flag.
 */
namespace Obratia.Soa.Vocabulary
{
    public interface IEnableable
    {
        bool Enabled { get; }
    }
}
