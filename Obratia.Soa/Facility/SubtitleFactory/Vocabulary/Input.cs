/*
 * Holds one input of a subtitle job as an XML-serializable element that raises change notices.
 * InputSourceType picks which of Media, Attachment or Path is the live source, and Equals and
 * GetHashCode look only at that chosen source. Each setter stores a value only when it differs and
 * then raises PropertyChanged, so listeners get one notice per actual change. Path is created on
 * construction and again on read if it is null. Changes raised by the Path and Reader objects are
 * passed on as changes of those properties on this Input.
 */
using Obratia.Soa.Vocabulary;
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    using Media = Obratia.Soa.Vocabulary.Media;

    [XmlRoot("Input", Namespace = "urn:obratia.net:soa:subtitlefactory")]
    public class Input : Obratia.Soa.Vocabulary.Element, IOrderable
    {
        /// <summary>
        /// Starts at -1, and a new Input keeps -1 until Order is assigned.
        /// </summary>
        Int32 order = -1;
        InputSourceType inputSourceType;
        Media media;
        Store attachment;
        Parameter path;
        Reader reader;

        public Input()
        {
            // Builds the default Path through the Path setter, so a new Input already has a
            // non-null path, a subscription to its changes and one Path notice raised.
            CreateDefaultParameters();
        }

        #region Properties
        [XmlAttribute("inputsourcetype", Namespace = "urn:obratia.net:soa:subtitlefactory")]
        public InputSourceType InputSourceType
        {
            get
            {
                return inputSourceType;
            }
            set
            {
                // The inequality test stops a notice when the same value is assigned again; the
                // other setters follow the same rule.
                if (inputSourceType != value)
                {
                    inputSourceType = value;
                    OnPropertyChanged("InputSourceType");
                }
            }
        }

        [XmlElement("Media", Namespace = "urn:obratia.net:soa:core")]
        public Media Media
        {
            get
            {
                return media;
            }
            set
            {
                if (media != value)
                {
                    media = value;

                    OnPropertyChanged("Media");
                }
            }
        }

        [XmlElement("Attachment", Namespace = "urn:obratia.net:soa:core")]
        public Store Attachment
        {
            get
            {
                return attachment;
            }
            set
            {
                if (attachment != value)
                {
                    attachment = value;

                    OnPropertyChanged("Attachment");
                }
            }
        }

        [XmlElement("Path", Namespace = "urn:obratia.net:soa:core")]
        public Parameter Path
        {
            get
            {
                // If Path was set to null, reading it builds a fresh default, so the getter hands
                // back a usable parameter rather than null.
                if (path == null)
                {
                    CreateDefaultParameters();
                }
                return path;
            }
            set
            {
                if (path != value)
                {
                    path = value;

                    OnPropertyChanged("Path");

                    // Assigning null clears the field and raises the notice, but leaves nothing to
                    // subscribe to.
                    if (path == null)
                        return;

                    // Any change inside the parameter, such as its value, is passed on as a Path
                    // change of this Input.
                    path.PropertyChanged += new PropertyChangedEventHandler(path_PropertyChanged);
                }
            }
        }

        void path_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Path");
        }

        /// <summary>
        /// Builds a Uri-typed parameter with a new GUID and a file-browser editor, and assigns it
        /// through the Path setter. Nothing happens when a path already exists, so repeated calls
        /// keep the current one.
        /// </summary>
        void CreateDefaultParameters()
        {
            if (path == null)
            {
                Parameter parameter = new Parameter(System.Guid.NewGuid(), typeof(Uri), true);
                parameter.Name = "input source path";
                parameter.Description = "Windows file system input source location";
                parameter.Editor = EditorType.FileBrowser;
                Path = parameter;
            }
        }

        [XmlElement("Reader", Namespace = "urn:obratia.net:soa:subtitlefactory")]
        public Reader Reader
        {
            get
            {
                return reader;
            }
            set
            {
                if (reader != value)
                {
                    // The handler is detached from the outgoing reader first, so changes in a
                    // reader that is no longer assigned stop reaching this Input.
                    if (reader != null)
                    {
                        reader.PropertyChanged -= new PropertyChangedEventHandler(Reader_PropertyChanged);
                    }

                    reader = value;

                    if (reader != null)
                    {
                        reader.PropertyChanged += new PropertyChangedEventHandler(Reader_PropertyChanged);
                    }

                    OnPropertyChanged("Reader");
                }
            }
        }

        /// <summary>
        /// Changes inside the current reader surface as a Reader change of this Input.
        /// </summary>
        void Reader_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Reader");
        }
        #endregion

        #region Operators
        /// <summary>
        /// ReferenceEquals is used because writing a == null here would call this operator again
        /// and recurse. Two nulls are equal, and a null left side equals only a null right side.
        /// Otherwise the result comes from Equals, which returns false for a null argument.
        /// </summary>
        public static bool operator ==(Input a, Input b)
        {
            if (System.Object.ReferenceEquals(a, null))
            {
                return (System.Object.ReferenceEquals(b, null));
            }

            return a.Equals(b);
        }

        public static bool operator !=(Input a, Input b)
        {
            if (System.Object.ReferenceEquals(a, null))
            {
                return !(System.Object.ReferenceEquals(b, null));
            }

            return !(a.Equals(b));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return (false);
            }

            if (obj is Input)
            {
                Input i = obj as Input;

                // The source named by this instance's InputSourceType decides which single field
                // is compared.
                switch (this.InputSourceType)
                {
                    case InputSourceType.Media:
                        return (media == i.media);
                    case InputSourceType.Attachment:
                        return (attachment == i.attachment);
                    case InputSourceType.SpecifyPath:
                        // Path values are compared ignoring case under the invariant culture. For
                        // example, C:\Subs\a.srt and c:\subs\A.SRT count as the same input.
                        return (path.ValueString.Equals(i.path.ValueString, StringComparison.InvariantCultureIgnoreCase));
                }
            }

            // A non-Input object, or a source type outside the three handled cases, falls back to
            // the base Element equality.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // The hash follows the source picked by InputSourceType, as Equals does.
            switch (this.InputSourceType)
            {
                case InputSourceType.Media:
                    return ((object)media == null) ? 0 : media.GetHashCode();
                case InputSourceType.Attachment:
                    return ((object)attachment == null) ? 0 : attachment.GetHashCode();
                case InputSourceType.SpecifyPath:
                    // Uses the same invariant, case-insensitive comparison as Equals, so paths
                    // that Equals treats as the same get the same hash. A missing path or
                    // ValueString hashes to 0.
                    return ((object)path == null || path.ValueString == null) ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(path.ValueString);
            }
            return base.GetHashCode();
        }
        #endregion

        #region IOrderable Members

        [XmlAttribute("order", Namespace = "urn:obratia.net:soa:core")]
        public Int32 Order
        {
            get
            {
                return order;
            }
            set
            {
                if (value != order)
                {
                    order = value;

                    OnPropertyChanged("Order");
                }
            }
        }

        #endregion

        /// <summary>
        /// Writes the field directly, so unlike the Reader setter no notice is raised and no
        /// handler is attached or detached on either reader.
        /// </summary>
        public void SetReader(Reader newReader)
        {
            reader = newReader;
        }

    }
}
