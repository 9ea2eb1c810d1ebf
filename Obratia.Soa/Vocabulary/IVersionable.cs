/*
 * Contract exposing a read-only ComponentVersion for the implementing component.
 */
namespace Obratia.Soa.Vocabulary
{
    public interface IVersionable
    {
        ComponentVersion Version { get; }
    }
}
