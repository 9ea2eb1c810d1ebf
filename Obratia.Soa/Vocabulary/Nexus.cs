/*
 * Holds a named group with a kind Guid, a description, an AllUsers flag and an observable list of
 * user Guids, built on the Unique base. The setters for name, description, AllUsers and Users
 * raise a change notification only when the value differs. Any add, remove or other change inside
 * the users collection is reported as a change of Users.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// A Nexus defines an administrator-created collection of inventory objects and users.  If the AllUsers
    /// property is set to true, the nexus applies to all users; otherwise only the listed users are members.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("Nexus", Namespace = "urn:obratia.net:soa:core")]
    public class Nexus : Unique
    {
        private Guid kind                                             =   Guid.Empty;
        private string name;
        private string description;
        /// <summary>
        /// Defaults to true, so a new nexus covers every user until this is set to false.
        /// </summary>
        private bool allUsers                                       =   true;
        private ObservableCollection<Guid> users;

        public Nexus()
            : base()
        {
            // Assigned through the property so the collection-changed handler is attached; this
            // also raises a Users notification during construction.
            Users = new ObservableCollection<Guid>();
        }

        /// <summary>
        /// Sets kind, name and description on the fields directly, raising no notifications for
        /// them; only Users goes through its setter.
        /// </summary>
        public Nexus(Guid kind, string name, string description)
        {
            this.kind = kind;
            this.name = name;
            this.description = description;
            Users = new ObservableCollection<Guid>();
        }

        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set
            {
                if (0 == String.Compare(this.name, value))
                {
                    return;
                }
                name = value;
                OnPropertyChanged("Name");
            }
        }

        [XmlAttribute("description", Namespace = "urn:obratia.net:soa:core")]
        public string Description
        {
            get { return description; }
            set
            {
                if (0 == String.Compare(this.description, value))
                {
                    return;
                }
                description = value;
                OnPropertyChanged("Description");
            }
        }

        [XmlAttribute("kind", Namespace = "urn:obratia.net:soa:core")]
        public Guid Kind
        {
            get { return kind; }
            // Assigns without comparing and raises no notification.
            set
            {
                kind = value;
            }
        }

        [XmlAttribute("AllUsers", Namespace = "urn:obratia.net:soa:core")]
        public bool AllUsers
        {
            get { return allUsers; }
            set
            {
                if (allUsers != value)
                {
                    allUsers = value;
                    OnPropertyChanged("AllUsers");
                }
            }
        }

        [XmlElement("User", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<Guid> Users
        {
            get { return users; }
            set
            {
                // Reference comparison, so assigning the same collection instance again does not
                // attach a second handler.
                if (users != value)
                {
                    users = value;
                    OnPropertyChanged("Users");

                    // Null is accepted; it clears the list and attaches nothing.
                    if (users == null)
                        return;

                    users.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(users_CollectionChanged);
                }
            }
        }

        /// <summary>
        /// Forwards any collection change, including a reset, as a Users property change.
        /// </summary>
        void users_CollectionChanged(Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Users");
        }
    }
}
