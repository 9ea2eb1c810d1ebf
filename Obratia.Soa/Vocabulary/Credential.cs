namespace Obratia.Soa.Vocabulary
{
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Obratia.Soa.Constants;

    /// <summary>
    /// Holds a user and keys used for access.
    /// </summary>
    [System.Serializable]
    public class Credential : Element
    {
        // Fields
        private Parameter user;
        private ObservableCollection<Parameter> keys;

        /// <summary>
        /// Initializes a new instance of the Credential class.
        /// </summary>
        public Credential()
        {
            // Assigned through the setter so that the collection-change handler is attached.
            this.Keys = new ObservableCollection<Parameter>();
        }

        // Properties
        /// <summary>
        /// Handles collection of keys changes
        /// </summary>
        [XmlElement("Key", Namespace = Schema.Core)]
        public ObservableCollection<Parameter> Keys
        {
            get { return this.keys; }
            set
            {
                if (this.keys == value)
                {
                    return;
                }

                this.keys = value;
                this.OnPropertyChanged("Keys");
                if (keys == null)
                {
                    return;
                }

                // Keys already in an assigned collection get no handler; only keys added later
                // report their own changes.
                keys.CollectionChanged += KeysCollectionChanged;
            }
        }

        /// <summary>
        /// Handles collection of keys changes
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void KeysCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.OnPropertyChanged("Keys");
            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged n in e.NewItems)
                {
                    n.PropertyChanged += KeyParameterPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Handles parameter changed in keys collection
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void KeyParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("Keys");
        }

        /// <summary>
        /// Gets or sets User
        /// </summary>
        [XmlElement("User", Namespace = Schema.Core)]
        public Parameter User
        {
            get { return this.user; }
            set
            {
                if (this.user == value)
                {
                    return;
                }

                this.user = value;
                this.OnPropertyChanged("User");
                if (user == null)
                {
                    return;
                }

                // The lambda cannot be removed, so a replaced User parameter keeps raising "User"
                // on this credential.
                user.PropertyChanged += (s, e) => this.OnPropertyChanged("User");
            }
        }
    }
}
