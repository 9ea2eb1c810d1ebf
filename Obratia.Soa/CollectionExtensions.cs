namespace Obratia.Soa
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Providers additional methods for collections
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds a range to the collection that does not support methods like 'AddRange' and 'InsertItems'.
        /// </summary>
        public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            // A null items argument throws before anything is added. A failure part way through
            // the loop leaves the items already added in the collection.
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        public static void AddRange<T>(this Collection<T> collection, params T[] items)
        {
            AddRange(collection, (IEnumerable<T>)items);
        }
    }
}
