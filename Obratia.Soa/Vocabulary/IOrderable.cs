namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Represents an interface which defines a method that can be
    /// used to expose a way to set execution based on an ordering
    /// rule.
    /// </summary>
    public interface IOrderable
    {
        /// <summary>
        /// Gets the order for with execution shall follow.
        /// </summary>
        int Order { get; }
    }
}
