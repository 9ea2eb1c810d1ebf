/*
 * Keeps the streams of an encode step in an observable list and raises any list change, or any
 * property change of a stream, as a change of Streams. When the list is replaced, the old streams
 * are unsubscribed and the new ones are subscribed. Streams added later are subscribed by the
 * CollectionChanged handler, and the streams serialize in the core namespace.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

using System.Xml.Serialization;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    using Vocabulary = Obratia.Soa.Vocabulary;

    [XmlRoot("Encode", Namespace = "urn:obratia.net:soa:subtitlefactory")]
    [Serializable]
    public class Encode : Obratia.Soa.Vocabulary.Element
    {
        ObservableCollection<Vocabulary.Stream> streams;

        [XmlElement("Stream", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Vocabulary.Stream> Streams
        {
            get
            {
                return streams;
            }
            set
            {
                // Returning early on the same list prevents double subscription of its streams and
                // a redundant notification.
                if (streams == value)
                {
                    return;
                }

                // A freshly created delegate still removes the earlier subscription, because
                // delegate equality compares target and method. This ensures the replaced streams
                // stop raising Streams changes on this object.
                if (streams != null)
                {
                    foreach (Vocabulary.Stream item in streams)
                    {
                        item.PropertyChanged -= new PropertyChangedEventHandler(StreamPropertyChanged);
                    }
                }

                streams   = value;
                OnPropertyChanged("Streams");

                if (streams != null)
                {
                    // Hooks the streams the new list already holds; later additions are hooked in
                    // StreamsCollectionChanged.
                    foreach (Vocabulary.Stream item in streams)
                    {
                        item.PropertyChanged += new PropertyChangedEventHandler(StreamPropertyChanged);
                    }
                    streams.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(StreamsCollectionChanged);
                }
            }
        }
        void StreamsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Streams");
            // Only adds and replacements carry NewItems; removals and resets just raise the
            // notification.
            if (e.NewItems != null)
            {
                foreach (Vocabulary.Stream item in e.NewItems)
                {
                    item.PropertyChanged += new PropertyChangedEventHandler(StreamPropertyChanged);
                }
            }
        }
        void StreamPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Streams");
        }
        //constructor
        public Encode()
        {
            // Using the setter attaches the collection handler to the initial empty list.
            Streams = new ObservableCollection<Vocabulary.Stream>();
        }

    }
}
