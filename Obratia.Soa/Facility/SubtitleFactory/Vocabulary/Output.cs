/*
 * Holds one output of a subtitle job as a change-notifying, XML-serializable element. It records
 * where the output goes (a location type with Storage or a Path parameter), how collisions are
 * resolved, which Writer produces it, and a TokensDocument list of tokens. Setters raise
 * PropertyChanged after storing a value. Changes raised by Media, Path, Writer and the
 * TokensDocument are passed on as changes of those properties on this Output. The constructor
 * seeds the token list and the Path parameter, and Path is rebuilt on read if it is null. Equals
 * compares Media and Writer only.
 */
using Obratia.Soa.Vocabulary;
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using Obratia.Soa.Vocabulary.Tokens;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    using Media = Obratia.Soa.Vocabulary.Media;

    public class Output : Obratia.Soa.Vocabulary.Element, IOrderable, IOutput2
    {
        /// <summary>
        /// Starts at -1; assigning Order raises a notice only when the value differs.
        /// </summary>
        Int32 order = -1;
        Media media;
        OutputLocationTypes outputLocationType;
        Storage storage;
        Parameter path;
        CollisionResolution collisionResolution;
        Writer writer;
        TokensDocument tokensDocument;

        public Output()
        {
            // Assigning through the property subscribes to the document's changes before the
            // default tokens are added. The default sequence is Literal, FilenameBase, Literal,
            // and list order keeps FilenameBase between the two literals.
            TokensDocument = new TokensDocument();
            TokensDocument.Tokens.Add(new Literal());
            TokensDocument.Tokens.Add(new FilenameBase());
            TokensDocument.Tokens.Add(new Literal());

            // Creates the default Path through the Path setter, which also attaches the path
            // change relay.
            CreateDefaultParameters();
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

                    // A null media is stored and announced, but there is nothing to subscribe to.
                    if (media == null)
                        return;

                    // Changes inside the Media object are passed on as a Media change of this
                    // Output.
                    media.PropertyChanged += new PropertyChangedEventHandler(media_PropertyChanged);
                }
            }
        }

        void media_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Media");
        }

        [XmlAttribute("outputlocationtype", Namespace = "urn:obratia.net:soa:subtitlefactory")]
        public OutputLocationTypes OutputLocationType
        {
            get
            {
                return outputLocationType;
            }
            set
            {
                if (outputLocationType != value)
                {
                    outputLocationType = value;

                    OnPropertyChanged("OutputLocationType");
                }
            }
        }

        [XmlElement("Storage", Namespace = "urn:obratia.net:soa:core")]
        public Storage Storage
        {
            get
            {
                return storage;
            }
            set
            {
                if ((storage != value))
                {
                    storage = value;

                    OnPropertyChanged("Storage");
                }
            }
        }

        [XmlElement("Path", Namespace = "urn:obratia.net:soa:core")]
        public Parameter Path
        {
            get
            {
                // Reading a null Path builds a fresh default, so callers get a non-null parameter
                // even after Path was set to null.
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

                    if (path == null)
                        return;

                    // Changes inside the parameter, such as a new value, are passed on as a Path
                    // change of this Output.
                    path.PropertyChanged += new PropertyChangedEventHandler(path_PropertyChanged);
                }
            }
        }

        void path_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Path");
        }

        [XmlAttribute("collisionresolution", Namespace = "urn:obratia.net:soa:core")]
        public CollisionResolution CollisionResolution
        {
            get
            {
                return collisionResolution;
            }
            set
            {
                if (collisionResolution != value)
                {
                    collisionResolution = value;

                    OnPropertyChanged("CollisionResolution");
                }
            }
        }

        /// <summary>
        /// Builds a Uri-typed output path parameter with a new GUID and assigns it through the Path
        /// setter. Nothing happens when a path already exists. Unlike the input path, no editor
        /// type is set here.
        /// </summary>
        void CreateDefaultParameters()
        {
            if (path == null)
            {
                Parameter parameter = new Parameter(System.Guid.NewGuid(), typeof(Uri), true);
                parameter.Name = "output location path";
                parameter.Description = "Windows file system output location";
                Path = parameter;
            }
        }

        [XmlElement("Writer", Namespace = "urn:obratia.net:soa:subtitlefactory")]
        public Writer Writer
        {
            get
            {
                return writer;
            }
            set
            {
                if (writer != value)
                {
                    writer = value;

                    OnPropertyChanged("Writer");

                    if (writer == null)
                        return;

                    // Changes inside the writer are passed on as a Writer change of this Output.
                    writer.PropertyChanged += new PropertyChangedEventHandler(writer_PropertyChanged);
                }
            }
        }

        void writer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Writer");
        }

        [SoaVocabularyObject()]
        public TokensDocument TokensDocument
        {
            get { return tokensDocument; }
            // This setter has no inequality test, so every assignment raises TokensDocument, even
            // when the same document is assigned again.
            set
            {
                tokensDocument = value;

                OnPropertyChanged("TokensDocument");

                if (tokensDocument == null)
                    return;

                // Token edits inside the document are passed on as a TokensDocument change of this
                // Output.
                tokensDocument.PropertyChanged += new PropertyChangedEventHandler(tokenDocument_PropertyChanged);
            }
        }

        void tokenDocument_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("TokensDocument");
        }

        #region Operators
        /// <summary>
        /// ReferenceEquals avoids calling this operator again on a null test. Two nulls are equal,
        /// a null left side equals only a null right side, and anything else goes to Equals.
        /// </summary>
        public static bool operator ==(Output a, Output b)
        {
            if (System.Object.ReferenceEquals(a, null))
            {
                return (System.Object.ReferenceEquals(b, null));
            }

            return a.Equals(b);
        }

        public static bool operator !=(Output a, Output b)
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

            if (obj is Output)
            {
                Output o = obj as Output;

                // Two outputs are equal when both Media and Writer match under those types' ==
                // operators. Location type, storage, path, collision resolution, order and tokens
                // play no part.
                return ((media == o.media) &&
                        (writer == o.writer));
            }

            // An object that is not an Output falls back to base Element equality.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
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
        /// Writes the field directly, so unlike the Writer setter no notice is raised and no
        /// handler is attached.
        /// </summary>
        public void SetWriter(Writer newWriter)
        {
            writer = newWriter;
        }

    }
}
