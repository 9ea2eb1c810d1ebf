/*
 * Ties an item, identified by Guid, to a document of rename tokens, with a flag saying whether the
 * rename is enabled. The constructor seeds a default token sequence: literal, filename base,
 * literal, in that order, the same pattern NamedOutput builds. Enabled and Item raise a change
 * only when their value differs. Changes inside the tokens document are relayed as a
 * TokensDocument change of this object.
 */
namespace Obratia.Soa.Vocabulary
{
    using System;
    using System.Xml.Serialization;
    using Obratia.Soa.Constants;
    using Obratia.Soa.Vocabulary.Tokens;

    /// <summary>
    /// Maps item Guid to rename tokens
    /// </summary>
    public class RenameItemInfo : Unique
    {
        // Fields
        private bool enabled;
        private Guid item;
        private TokensDocument tokensDocument;

        /// <summary>
        /// Initializes a new instance of the RenameItemInfo.
        /// </summary>
        public RenameItemInfo()
        {
            // Assigned through the property, not the field, so the relay to
            // tokenDocument_PropertyChanged is hooked for the default document too.
            this.TokensDocument = new TokensDocument();
            // The default pattern puts a filename base between two literals; callers can fill in
            // or replace these tokens later.
            this.TokensDocument.Tokens.Add(new Literal());
            this.TokensDocument.Tokens.Add(new FilenameBase());
            this.TokensDocument.Tokens.Add(new Literal());
        }

        // Properties
        [XmlAttribute("enabled", Namespace = Schema.Core)]
        public bool Enabled
        {
            get { return this.enabled; }
            set
            {
                // Equal values return early, so no change is raised.
                if (this.enabled == value)
                {
                    return;
                }

                this.enabled = value;
                this.OnPropertyChanged("Enabled");
            }
        }

        [XmlAttribute("item", Namespace = Schema.Core)]
        public Guid Item
        {
            get { return this.item; }
            set
            {
                // Same Guid: nothing stored and nothing raised.
                if (this.item == value)
                {
                    return;
                }

                this.item = value;
                this.OnPropertyChanged("Item");
            }
        }

        [XmlElement("TokensDocument", Namespace = Schema.Core)]
        public TokensDocument TokensDocument
        {
            get
            {
                return this.tokensDocument;
            }

            set
            {
                // There is no same-value check here, unlike Enabled and Item, so every assignment
                // raises TokensDocument, even of the same instance.
                this.tokensDocument = value;
                this.OnPropertyChanged("TokensDocument");
                if (tokensDocument == null)
                {
                    return;
                }

                // The document's own changes are relayed through tokenDocument_PropertyChanged.
                tokensDocument.PropertyChanged += tokenDocument_PropertyChanged;
            }
        }

        /// <summary>
        /// Handles changes of the tokens document
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Partricular change.</param>
        private void tokenDocument_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any change inside the tokens document is reported under the single name
            // TokensDocument.
            this.OnPropertyChanged("TokensDocument");
        }
    }
}
