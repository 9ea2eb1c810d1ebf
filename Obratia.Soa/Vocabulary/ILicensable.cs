namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Represents an interface which defines a method that can be
    /// used to return the license feature for a component that owns
    /// the feature.
    /// </summary>
    public interface ILicensable
    {
        /// <summary>
        /// Gets the license feature for the component
        /// instance surfacing the property.
        /// </summary>
        Feature Feature { get; }
    }
}
