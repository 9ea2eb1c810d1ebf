namespace Obratia.Soa.Vocabulary
{
    using System;

    /// <summary>
    /// Represents an interface which defines a method that can be
    /// used to obtain the signature of a component from a XML
    /// document stream.
    /// </summary>
    public interface IComponentSigner
    {
        /// <summary>
        /// Signs a component.
        /// </summary>
        Guid SignComponent(Document componentToResolve, Type componentType);
    }
}
