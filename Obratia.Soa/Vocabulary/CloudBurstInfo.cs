/*
 * Holds the cloud-burst settings of a node: an enabled flag, a cloud account GUID, a cloud store
 * id string and a token document for a subfolder path. The flag, account and store are XML
 * attributes, and the subfolder path is an XML element, all in the Vantage schema namespace.
 * Setters raise a property-change notification. The flag, account and store notify only when the
 * value really changes, while edits inside the subfolder token document are passed on as a change
 * of SubfolderPath. Clone builds a fresh instance through the same setters and clones the token
 * document.
 */
using System.Xml.Serialization;
using Obratia.Soa.Constants;
using System;
using Obratia.Soa.Vocabulary.Tokens;

namespace Obratia.Soa.Vocabulary
{
	/// <summary>
	/// Class is to track state of a node that is slated to cloudburst into the cloud .
	/// </summary>
	[Serializable]
    public partial class CloudBurstInfo : Element
	{
		private bool cloudBurstEnabled = false;
		private Guid cloudAccountId = Guid.Empty;
        private String cloudStoreId = String.Empty;
        private TokensDocument subfolderPath;

		public CloudBurstInfo()
		{
            // The default subfolder path is a document holding one default Literal token. It is
            // assigned through the property so that the change handler gets attached.
            SubfolderPath = new TokensDocument();
            SubfolderPath.Tokens.Add(new Literal());
		}

		public CloudBurstInfo( bool enabled )
		{
			cloudBurstEnabled = enabled;
            // This does the same setup as the default constructor. Only the enabled flag differs.
            SubfolderPath = new TokensDocument();
            SubfolderPath.Tokens.Add(new Literal());
		}

		[XmlAttribute ("burst_enabled" , Namespace=Schema.VANTAGE_URI)]
		public bool CloudBurstEnabled
		{
			get
			{
				return cloudBurstEnabled;
			}
			set
			{
				// Assigning the current value returns early, so listeners hear only about real
				// changes.
				if ( cloudBurstEnabled == value ) return;

				cloudBurstEnabled = value ;
				OnPropertyChanged("CloudBurstEnabled");
			}
		}

		[XmlAttribute ( "cloudaccountid" , Namespace=Schema.VANTAGE_URI)]
		public Guid CloudAccount
		{
			get
			{
				return cloudAccountId;
			}
			set
			{
				if ( cloudAccountId == value ) return;

				cloudAccountId = value ;
				OnPropertyChanged("CloudAccount");
			}
		}

        [XmlAttribute("cloudstoreid", Namespace = Schema.VANTAGE_URI)]
        public String CloudStore
        {
            get
            {
                return cloudStoreId;
            }
            set
            {
                if (cloudStoreId == value) return;

                cloudStoreId = value;
                OnPropertyChanged("CloudStore");
            }
        }

        [XmlElement ("SubfolderPath", Namespace = Schema.VANTAGE_URI)]
        public TokensDocument SubfolderPath
        {
            get
            {
                return subfolderPath;
            }
            set
            {
                // This setter has no equality check: it notifies on every assignment, null
                // included. The inner change handler is attached only to a non-null document.
                subfolderPath = value;
                OnPropertyChanged("SubfolderPath");
                if (subfolderPath == null) return;

                subfolderPath.PropertyChanged += subfolderPath_PropertyChanged;
            }
        }

        /// <summary>
        /// Any property change inside the token document is reported as a change of SubfolderPath,
        /// so listeners on this object see token edits.
        /// </summary>
        void subfolderPath_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("SubfolderPath");
        }

        public CloudBurstInfo Clone()
        {
            // The object initializer runs the default constructor first, then replaces its fresh
            // subfolder document with a clone of this one.
            return new CloudBurstInfo {
                CloudBurstEnabled = CloudBurstEnabled,
                CloudAccount      = CloudAccount,
                CloudStore        = CloudStore,
                SubfolderPath     = SubfolderPath.Clone() as TokensDocument
            };
        }
	}
}
