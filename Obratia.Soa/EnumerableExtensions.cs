namespace Obratia.Soa
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Provides additional functionality for <see cref="System.Collections.Generic.IEnumerable{T}"/> types and all types that inherit from it.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Checks an enumerable, i.e. array, list or arraylist, for duplicated items.
        /// </summary>
        public static bool HasDuplicates<T>(this IEnumerable<T> items)
        {
            return HasDuplicates(items, EqualityComparer<T>.Default);
        }

        /// <summary>
        /// Checks an enumerable, i.e. array, list or arraylist, for duplicated items using a specified <see cref="IEqualityComparer{T}"/>.
        /// </summary>
        public static bool HasDuplicates<T>(this IEnumerable<T> items, IEqualityComparer<T> comparer)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            // Stops at the first repeated item, so a sequence that is infinite but has a repeat
            // still ends.
            HashSet<T> set = new HashSet<T>(comparer);
            foreach (var item in items)
            {
                if (!set.Add(item))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Selects an item from an sequence that has the smallest item as compared by a specific int selector method.
        /// </summary>
        public static TItem MinBy<TItem, TComparison>(this IEnumerable<TItem> items, Func<TItem, TComparison> func) where TComparison : IComparable
        {
            // Negating the comparison turns MaxBy's search into a minimum search. On ties the
            // first item found is kept.
            return items.SelectItemByPropertyWithComparison(func, (item1, item2) => item1.CompareTo(item2) * -1);
        }

        /// <summary>
        /// Selects an item from an sequence that has the largest item as compared by a specific int selector method.
        /// </summary>
        public static TItem MaxBy<TItem, TComparison>(this IEnumerable<TItem> items, Func<TItem, TComparison> func) where TComparison : IComparable
        {
            // Ties keep the earliest item because the selection only moves on a strictly greater
            // result.
            return items.SelectItemByPropertyWithComparison(func, (item1, item2) => item1.CompareTo(item2));
        }

        /// <summary>
        /// Select an item by their comparable property resulting from a selector method and a caller-supplied comparison method.
        /// </summary>
        public static TItem SelectItemByPropertyWithComparison<TItem, TItemProperty>(this IEnumerable<TItem> items, Func<TItem, TItemProperty> itemPropertyFunc, Func<TItemProperty, TItemProperty, int> comparerFunc)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            if (itemPropertyFunc == null)
            {
                throw new ArgumentNullException("itemPropertyFunc");
            }

            if (comparerFunc == null)
            {
                throw new ArgumentNullException("comparerFunc");
            }

            // An empty sequence throws InvalidOperationException, because no selection can be made
            // from it.
            using (IEnumerator<TItem> enumerator = items.GetEnumerator())
            {
                if (!enumerator.MoveNext())
                {
                    throw new InvalidOperationException("items does not contain any elements");
                }

                TItem selectedItem = enumerator.Current;
                TItemProperty selectedItemProperty = itemPropertyFunc(selectedItem);

                while (enumerator.MoveNext())
                {
                    TItemProperty checkedItemProperty = itemPropertyFunc(enumerator.Current);
                    // Only a strictly positive result replaces the selection. For keys 3, 5, 5 the
                    // first 5 is chosen.
                    if (comparerFunc(checkedItemProperty, selectedItemProperty) > 0)
                    {
                        selectedItemProperty = checkedItemProperty;
                        selectedItem = enumerator.Current;
                    }
                }

                return selectedItem;
            }
        }

        public static ObservableCollection<T> Remove<T>(this ObservableCollection<T> coll, Func<T, bool> condition)
        {
            // Copies the matches first so the collection is not changed while it is being
            // enumerated.
            foreach (var item in coll.Where(condition).ToList())
            {
                coll.Remove(item);
            }
            return coll;
        }
    }
}
