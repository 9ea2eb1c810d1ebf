/*
 * Contract for components exposing a replaceable, change-notifying collection of Selection items.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Collections.ObjectModel;

    public interface IComponentWithSelections
    {
        ObservableCollection<Selection> Selections { get; set; }
    }
}
