namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Represents an interface which defines a method that can be
    /// used to return the document file for a component that owns
    /// the document.
    /// </summary>
    public interface IDocumentable
    {
        /// <summary>
        /// Gets the document file reference for the component
        /// instance exposed using this interface.
        /// </summary>
        Manual Manual
        {
            // Read-only; the component itself owns the document file it returns.
            get;
        }
    }
}
