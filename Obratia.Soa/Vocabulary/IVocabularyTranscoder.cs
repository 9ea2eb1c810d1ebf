/*
 * Transcoder contract pairing a settable EssenceType with a change-notifying Selection collection.
 */
namespace Obratia.Soa.Vocabulary
{
    using System.Collections.ObjectModel;

    public interface IVocabularyTranscoder
    {
        EssenceType Essence { get; set; }

        ObservableCollection<Selection> Selections { get; set; }
    }
}
