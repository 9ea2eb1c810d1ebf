using System;

namespace Obratia.Soa
{
    /// <summary>
    /// The items that the actions before this one make available.
    /// </summary>
    public interface IActionDesign
    {
        System.Collections.Generic.IEnumerable<Vocabulary.Item> ItemsAvailable { get; }
    }

    /// <summary>
    /// Takes the components that a capability lists.
    /// </summary>
    public interface IComponentEnumerator
    {
        void Load(Type type, Vocabulary.Component component);
    }
}
