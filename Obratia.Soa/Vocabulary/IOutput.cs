/*
 * Output settings contract: location type, option flags, storage, path Parameter and collision
 * handling, all read-write.
 */
namespace Obratia.Soa.Vocabulary
{
    public interface IOutput
    {
        OutputLocationType OutputLocationType { get; set; }

        OutputLocationOptions OutputLocationOptions { get; set; }

        Storage Storage { get; set; }

        Parameter Path { get; set; }

        CollisionResolution CollisionResolution { get; set; }
    }
}
