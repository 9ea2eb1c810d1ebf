/*
 * A reader component that carries a Container and a Package, both serialized as XML elements. Both
 * setters ignore null, so once set, neither property can be cleared through them. Container
 * changes are passed on as a Container change of this Reader, and Package changes are not. Upgrade
 * runs the base component upgrade, then sets the result's Container to this reader's container
 * upgraded against the result's one.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Obratia.Soa.Vocabulary;
using Component = Obratia.Soa.Vocabulary.Component;
using Container = Obratia.Soa.Vocabulary.Container;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    [Serializable()]
    [ComponentKind("{21350365-9B50-473A-AF33-CCC418082F65}")]
    [XmlRoot("Reader", Namespace = "urn:obratia.net:soa:subtitlefactory")]
    public class Reader : Component
    {
        Container container;
        Package package;

        public Reader()
        {
        }

        [XmlElement("Container", Namespace = "urn:obratia.net:soa:core")]
        public Container Container
        {
            get
            {
                return container;
            }
            set
            {
                // Assigning null is ignored silently: the current container stays and no notice is
                // raised.
                if (value != null &&  container != value)
                {
                    if (container != null)
                    {
                        // The handler is moved off the old container, so only the current
                        // container's changes are passed on.
                        container.PropertyChanged -= new PropertyChangedEventHandler(Container_PropertyChanged);
                    }

                    container = value;

                    if (container != null)
                    {
                        container.PropertyChanged += new PropertyChangedEventHandler(Container_PropertyChanged);
                    }

                    OnPropertyChanged("Container");
                }
            }
        }

        [XmlElement("Package", Namespace = "urn:obratia.net:soa:core")]
        public Package Package
        {
            get
            {
                return package;
            }
            set
            {
                
                // As with Container, null is ignored. Only reassignment raises Package; changes
                // inside the package are not passed on.
                if ((value != null) && (package != value))
                {
                    package = value;
                    OnPropertyChanged("Package");
                }
            }
        }



        void Container_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
            OnPropertyChanged("Container");
        }

        #region Extensions
        /// <summary>
        /// The base result is cast to Reader, so the base upgrade must return a Reader instance or
        /// the cast throws. The upgraded container is assigned through the setter, so the change
        /// handler moves to it.
        /// </summary>
        public Reader Upgrade(Reader newReader)
        {
            Reader reader = (Reader)base.Upgrade(newReader);

            if (reader.Container != null && Container != null)
            {
                // Called on this reader's Container, so it is skipped when this instance has no
                // container.
                reader.Container = Container.Upgrade(reader.Container);
            }

            

            return reader;
        }

        #endregion
    }
}
