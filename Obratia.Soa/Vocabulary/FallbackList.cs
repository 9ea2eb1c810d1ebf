/*
 * Holds FallbackEntry items in an observable collection that raises change events.
 */
using System;
using System.Collections.ObjectModel;

namespace Obratia.Soa.Vocabulary
{
    [Serializable]
    public class FallbackList : ObservableCollection<FallbackEntry>
    {
        public FallbackList() { }
    }
}
