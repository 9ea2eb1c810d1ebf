namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Obratia.Soa.Constants;
    using Obratia.Soa.Vocabulary.Tokens;

    /// <summary>
    /// Maps Output to Path, useful in Data view for output items, i.e.
    /// having a list of outputs with path, being able to select which one
    /// to use, changing path bases on choice.
    /// </summary>
    [Serializable]
    public class NamedOutput : Element, IOutput2
    {
        // Fields
        private Guid identifier;
        private string name;
        private string description;
        private OutputLocationTypes outputLocationType;
        private Storage storage;
        private Parameter path;
        private CollisionResolution collisionResolution;
        private Item item;
        private TokensDocument tokensDocument;

        // Operator ==
        /// <summary>
        /// == operator.
        /// </summary>
        /// <param name="a">First</param>
        /// <param name="b">Second</param>
        /// <returns>True or false</returns>
        public static bool operator ==(NamedOutput a, NamedOutput b)
        {
            // The casts to object prevent this operator from calling itself; two nulls are equal,
            // and one null is unequal.
            if ((object)a == null && (object)b == null)
            {
                return true;
            }

            if ((object)a == null || (object)b == null)
            {
                return false;
            }

            // Equality depends only on Identifier; name, path and other fields are ignored.
            return (a.Identifier == b.Identifier);
        }

        // Operator !=
        /// <summary>
        /// != operator.
        /// </summary>
        /// <param name="a">First</param>
        /// <param name="b">Second</param>
        /// <returns>True or false</returns>
        public static bool operator !=(NamedOutput a, NamedOutput b)
        {
            // Mirror of operator ==, so that a != b is always the opposite of a == b.
            if ((object)a == null && (object)b == null)
            {
                return false;
            }

            if ((object)a == null || (object)b == null)
            {
                return true;
            }

            return (a.Identifier != b.Identifier);
        }

        /// <summary>
        /// Initializes a new instance of the NamedOutput class.
        /// Public acces constructor so allows control concerning
        /// base identifier.
        /// </summary>
        public NamedOutput()
            : this(CreateLegacyIdentifier())
        {
        }

        /// <summary>
        /// Initializes a new instance of the NamedOutput class.
        /// </summary>
        /// <param name="identifier">Identifier</param>
        public NamedOutput(System.Guid identifier)
        {
            this.identifier = identifier;
            // Default rename pattern is Literal, FilenameBase, Literal, in that order, so the
            // output name is the base file name with a literal on each side.
            this.TokensDocument = new TokensDocument();
            this.TokensDocument.Tokens.Add(new Literal());
            this.TokensDocument.Tokens.Add(new FilenameBase());
            this.TokensDocument.Tokens.Add(new Literal());

            // Runs after identifier and tokens are set, so a new instance always starts with a
            // non-null Path.
            this.CreateDefaultParameters();
        }

        // Properties
        /// <summary>
        /// Gets or sets Identifier
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlAttributeAttribute("identifier", Namespace = Schema.Core)]
        public System.Guid Identifier
        {
            get { return this.identifier; }
            set
            {
                // There is no equality check, so assigning the same value still raises a
                // notification.
                this.identifier = value;
                this.OnPropertyChanged("Identifier");
            }
        }

        /// <summary>
        /// Gets or sets Name
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlAttributeAttribute("name", Namespace = Schema.Core)]
        public string Name
        {
            get { return this.name; }
            set
            {
                if (string.Compare(this.name, value, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets Description
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        [System.Xml.Serialization.XmlAttributeAttribute("description", Namespace = Schema.Core)]
        public string Description
        {
            get { return this.description; }
            set
            {
                if (string.Compare(this.description, value, StringComparison.Ordinal) == 0)
                {
                    return;
                }

                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Gets or sets Item
        /// </summary>
        [DataMember]
        [XmlElement("Item", Namespace = Schema.Core)]
        public Item Item
        {
            get { return this.item; }
            set
            {
                if (this.item == value)
                {
                    return;
                }

                this.item = value;
                this.OnPropertyChanged("Item");
                if (item == null)
                {
                    return;
                }

                // Only the new item is subscribed; the handler is never removed from an item that
                // has been replaced.
                item.PropertyChanged += item_PropertyChanged;
            }
        }

        /// <summary>
        /// Handles changes of the item
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("Item");
        }

        /// <summary>
        /// Gets or sets OutputLocationType
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("outputlocationtype", Namespace = Schema.Core)]
        public OutputLocationTypes OutputLocationType
        {
            get { return this.outputLocationType; }
            set
            {
                if (this.outputLocationType == value)
                {
                    return;
                }

                this.outputLocationType = value;
                this.OnPropertyChanged("OutputLocationType");
            }
        }

        /// <summary>
        /// Gets or sets Storage
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Storage", Namespace = Schema.Core)]
        public Storage Storage
        {
            get { return this.storage; }
            set
            {
                if (this.storage == value)
                {
                    return;
                }

                this.storage = value;
                this.OnPropertyChanged("Storage");
            }
        }

        /// <summary>
        /// Gets or sets Path
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Path", Namespace = Schema.Core)]
        public Parameter Path
        {
            get
            {
                // For backwards-compatibility, create the parameter if it isn't already
                if (this.path == null)
                {
                    this.CreateDefaultParameters();
                }

                return this.path;
            }

            set
            {
                if (this.path == value)
                {
                    return;
                }

                this.path = value;
                this.OnPropertyChanged("Path");
                if (path == null)
                {
                    return;
                }

                // The handler stays attached to a parameter that has been replaced, which can then
                // still raise "Path" on this object.
                path.PropertyChanged += path_PropertyChanged;
            }
        }

        /// <summary>
        /// Handles changes of the path parameter
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void path_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("Path");
        }

        /// <summary>
        /// Gets or sets CollisionResolution
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("collisionresolution", Namespace = Schema.Core)]
        public CollisionResolution CollisionResolution
        {
            get { return this.collisionResolution; }
            set
            {
                if (this.collisionResolution == value)
                {
                    return;
                }

                this.collisionResolution = value;
                this.OnPropertyChanged("CollisionResolution");
            }
        }

        /// <summary>
        /// Private and called when needed to handle null parameters.
        /// </summary>
        private void CreateDefaultParameters()
        {
            // Assigning through the Path property, not the field, raises the notification and
            // subscribes to changes on the new parameter.
            if (this.path == null)
            {
                // The third constructor argument is passed as true; the parameter holds a Uri.
                var item = new Parameter(Guid.NewGuid(), typeof(Uri), true) { 
                    Name = "output location path", 
                    Description = "Windows file system output location" 
                };

                this.Path = item;
            }
        }

        /// <summary>
        /// Gets or sets TokenDocument
        /// </summary>
        [SoaVocabularyObject]
        public TokensDocument TokensDocument
        {
            get
            {
                return this.tokensDocument;
            }

            set
            {
                // There is no equality check: assigning the same document again notifies and
                // subscribes a second time, so each change then raises "TokensDocument" twice.
                this.tokensDocument = value;
                this.OnPropertyChanged("TokensDocument");
                if (tokensDocument == null)
                {
                    return;
                }

                tokensDocument.PropertyChanged += tokenDocument_PropertyChanged;
            }
        }

        /// <summary>
        /// Handles changes of the tokens document
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void tokenDocument_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged("TokensDocument");
        }

        /// <summary>
        /// Keeps a random GUID but replaces its first eight hex digits, for example "1a2b3c4d-..."
        /// becomes "12345678-...", which marks the instance as legacy.
        /// </summary>
        private static Guid CreateLegacyIdentifier()
        {
            var buf = new System.Text.StringBuilder(Guid.NewGuid().ToString());
            buf.Remove(0, 8);
            buf.Insert(0, "12345678");
            return Guid.Parse(buf.ToString());
        }

        public bool IsLegacyInstance
        {
            get
            {
                // Relies on Guid.ToString() producing the default "D" format, so the prefix check
                // lines up with the digits replaced in CreateLegacyIdentifier.
                return Identifier.ToString().StartsWith("12345678");
            }
        }

        public override bool Equals(object obj)
        {
            // Equals accepts either a raw Guid or another NamedOutput and compares only the
            // identifier.
            if (obj is System.Guid)
            {
                var oGuid = (System.Guid)obj;
                return this.identifier == oGuid;
            }
            if (obj is NamedOutput)
            {
                var oNamedOutput = obj as NamedOutput;
                return this.identifier == oNamedOutput.Identifier;
            }

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // The hash comes from the identifier, matching Equals, so two outputs with the same
            // Identifier hash alike in sets and dictionaries.
            return this.identifier.GetHashCode();
        }
      }
}
