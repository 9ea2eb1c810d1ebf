/*
 * Provides an observable list of Unique items that rejects nulls and keeps identifiers distinct,
 * because Contains relies on Unique.Equals, plus the exception raised on a duplicate. Items can be
 * found by Guid and added in bulk with duplicates either skipped or replaced. A Reset notice tells
 * bound views to refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    [Serializable()]
    public class DuplicateEntryException : System.ApplicationException
    {
        public DuplicateEntryException() : base() { }
        public DuplicateEntryException(string message) : base(message) { }
        public DuplicateEntryException(string message, Exception inner) : base(message, inner) { }
    }

    [Serializable()]
    [CollectionDataContractAttribute(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(Unique))]
    public class UniqueList<T> : System.Collections.ObjectModel.ObservableCollection<T> where T : Unique
    {
        public UniqueList() : base()
        {

        }

        /// <summary>
        /// Linear scan returning the first item with the identifier, or null if there is none.
        /// </summary>
        public T this[Guid identifier]
        {
            get
            {
                foreach (T item in this)
                {
                    if (item.Identifier == identifier)
                        return item;
                }
                return null;
            }
        }

        public bool ContainsIdentifier(Guid identifier)
        {
            bool result = false;
            if (this[identifier] != null)
                result = true;
            
            return result;
        }

        /// <summary>
        /// The new modifier hides rather than overrides, so these checks apply only to calls made
        /// through a UniqueList&lt;T&gt; reference.
        /// </summary>
        public new void Add(T item)
        {
            if (item == null)
                throw new NullReferenceException("This list does not allow null items.");

            if (base.Contains(item))
            {
                throw new DuplicateEntryException("This list already contains an item with the same unique identifier.");
            }
            base.Add(item);
        }

        /// <summary>
        /// A duplicate is removed and the new item appended at the end, raising a remove
        /// notification and then an add notification; the old position is not kept.
        /// </summary>
        public void AddReplaceIfDuplicate(T item)
        {
            if (item == null)
                throw new NullReferenceException("This list does not allow null items.");

            if (base.Contains(item))
            {
                T old = this[item.Identifier];
                base.Remove(old);
            }
            base.Add(item);
        }

        /// <summary>
        /// Skips nulls and any item whose identifier is already present, keeping the first one;
        /// other exceptions still propagate.
        /// </summary>
        public void AddRange(IEnumerable<T> collection)
        {
            if (collection == null)
                return;

            foreach (T item in collection)
            {
                try
                {
                    if (item != null)
                        this.Add(item);
                }
                catch (DuplicateEntryException) { }
            }
        }

        public void AddRangeReplaceIfNecessary(IEnumerable<T> collection)
        {
            if (collection == null)
                return;

            foreach (T item in collection)
            {
                if (item != null)
                {
                    this.AddReplaceIfDuplicate(item);
                }
            }
        }

        /// <summary>
        /// Raises a Reset notification without changing the contents, prompting bound views to
        /// reread the list.
        /// </summary>
        public void Reset()
        {
            this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
