/*
 * Keeps the streams of a decode step in an observable list and raises any list change, or any
 * property change of a stream, as a change of Streams. The setter moves the stream subscriptions
 * from the old list to the new one, and the CollectionChanged handler subscribes streams added
 * later. Streams serialize in the core namespace rather than the subtitle factory namespace.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    using Vocabulary = Obratia.Soa.Vocabulary;

    [XmlRoot("Decode", Namespace = "urn:obratia.net:soa:subtitlefactory")]
    [Serializable]
    public class Decode : Obratia.Soa.Vocabulary.Element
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
                if (streams == value)
                {
                    // Reassigning the same list returns early, so its streams are not subscribed
                    // twice.
                    return;
                }

                // Unsubscribing with a new delegate works because delegates compare equal when
                // their target and method match. This detaches the old streams before the list is
                // swapped.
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
                    // Streams already in the new list are hooked here, because CollectionChanged
                    // reports only items added afterwards.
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
            // Remove and Reset events have no NewItems, so they only raise the notification.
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
        public Decode()
        {
            // Assigned through the setter so that the empty list has its CollectionChanged handler
            // from the start.
            Streams = new ObservableCollection<Vocabulary.Stream>();
        }
    }
}
