namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Represents a post-5.9 implementation of IOutput that's based
    /// entirely on the OutputLocationTypes enumeration.
    /// </summary>
    public interface IOutput2
    {
        /// <summary>
        /// Uses OutputLocationTypes, whose XML names differ from the values of OutputLocationType.
        /// </summary>
        OutputLocationTypes OutputLocationType { get; set; }

        /// <summary>
        /// Store to write into when the location type selects a store.
        /// </summary>
        Storage Storage { get; set; }

        /// <summary>
        /// Path parameter used when the location type selects a path.
        /// </summary>
        Parameter Path { get; set; }

        /// <summary>
        /// Decides what happens when the target file already exists.
        /// </summary>
        CollisionResolution CollisionResolution { get; set; }
    }
}
