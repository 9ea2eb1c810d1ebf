/*
 * A settable ComponentVersion plus a read-only flag telling whether one is present.
 */
namespace Obratia.Soa.Vocabulary
{
    public interface ITechnologyVersion
    {
        ComponentVersion TechnologyVersion { get; set; }

        bool TechnologyVersionPresent { get; }
    }
}
