using System;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Marks a class or property as part of the vocabulary that LicenseResolver walks.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class SoaVocabularyObjectAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that reaches the selected item of a selection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SoaSelectionAccessorAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a collection of which only one item is in use at a time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SoaExclusiveCollectionAttribute : Attribute
    {
    }
}
