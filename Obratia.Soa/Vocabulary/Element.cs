/*
 * Gives vocabulary objects a shared change notification that bindings can observe, raised by
 * subclasses through OnPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Base of every vocabulary object: raises PropertyChanged when a member changes.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public abstract class Element : INotifyPropertyChanged
    {
        public const string CoreNamespace = "urn:obratia.net:soa:core";

        /// <summary>
        /// The event's backing field is NonSerialized, so binary serialization skips the
        /// subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying to a local keeps a subscriber removed after the null check from causing a
            // call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
