namespace Obratia.Soa.Vocabulary.Tokens
{
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text;
    using TypeCode = Obratia.Soa.Vocabulary.TypeCode;

    public class Date : Token
    {
        /// <summary>
        /// Otherwise default constructor, set up selected format
        /// </summary>
        public Date()
            : this(null)
        {

        }

        /// <summary>
        /// The culture is read at construction, including the parameterless construction done
        /// during deserialization. The default therefore follows the thread culture at that moment.
        /// </summary>
        public Date(ITokenFormatProvider formatProvider)
            : base(formatProvider)
        {
            // set the selected format based on culture information
            if (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern.StartsWith("dd"))
            {
                // If Formats has no DayMonthYear entry, the selection is left unchanged.
                FriendlyTokenFormat defaultFormat = Formats.FirstOrDefault(f => f.Format == TokenFormat.DayMonthYear);
                if (defaultFormat != null)
                {
                    this.SelectedFormat = defaultFormat;
                }
            }
        }

        /// <summary>
        /// Gets a string containing a view descriptive tooltip for the token.
        /// </summary>
        [XmlIgnore]
        public override string ToolTipString
        {
            get
            {
                return string.Format("This token represents the current date at the time the {0} is constructed", StringName);
            }
        }
    }

    public class Pipeline : Token
    {
        /// <summary>
        /// Otherwise default constructor
        /// </summary>
        public Pipeline()
            : this(null)
        {

        }

        /// <summary>
        /// The supplied provider is not used. The base always receives null.
        /// </summary>
        public Pipeline(ITokenFormatProvider formatProvider)
            : base(null)
        {

        }
    }

    public class Tape : Token
    {
        /// <summary>
        /// Otherwise default constructor
        /// </summary>
        public Tape()
            : this(null)
        {

        }

        public Tape(ITokenFormatProvider formatProvider)
            : base(formatProvider)
        {

        }
    }

    /// <summary>
    /// Serialized under the XML type name Essence, so existing documents depend on that name, not
    /// on the class name.
    /// </summary>
    [XmlType("Essence")]
    public class Codec : Token
    {
        /// <summary>
        /// Otherwise default constructor
        /// </summary>
        public Codec()
            : this(null)
        {

        }

        public Codec(ITokenFormatProvider formatProvider)
            : base(formatProvider)
        {

        }
    }

    public class Time : Token
    {
        /// <summary>
        /// Otherwise default constructor, set up selected format
        /// </summary>
        public Time()
            : this(null)
        {

        }

        /// <summary>
        /// Switches to the 24-hour format only when SoaUtilities.Use24HourTime says so and such a
        /// format exists.
        /// </summary>
        public Time(ITokenFormatProvider formatProvider)
            : base(formatProvider)
        {
            // set the selected format based on culture information
            if (SoaUtilities.Use24HourTime())
            {
                FriendlyTokenFormat defaultFormat = Formats.FirstOrDefault(f => f.Format == TokenFormat.TwentyFourHour);
                if (defaultFormat != null)
                {
                    this.SelectedFormat = defaultFormat;
                }
            }
        }

        /// <summary>
        /// Gets a string containing a view descriptive tooltip for the token.
        /// </summary>
        [XmlIgnore]
        public override string ToolTipString
        {
            get
            {
                return string.Format("This token represents the current time at the time the {0} is constructed", StringName);
            }
        }
    }

    public class Framerate : Token
    {
        /// <summary>
        /// Otherwise default constructor
        /// </summary>
        public Framerate()
            : this(null)
        {

        }

        public Framerate(ITokenFormatProvider formatProvider)
            : base(formatProvider)
        {

        }
    }

    public class Variable : Token, IBindableValue
    {

        /// <summary>
        /// Otherwise default constructor
        /// </summary>
        public Variable()
            : this(null)
        {
            bindableTypes = Variable.DefaultBindableTypes;
        }

        public Variable(ITokenFormatProvider formatProvider)
            : base(formatProvider)
        {
            bindableTypes = Variable.DefaultBindableTypes;
        }

        [XmlIgnore]
        public static TypeCode[] DefaultBindableTypes
        {
            get
            {
                // Each get builds a new array, so changing it cannot affect other instances.
                return new TypeCode[] { TypeCode.Boolean, TypeCode.Int32, TypeCode.Int64, TypeCode.Double, TypeCode.String };
            }
        }

        /// <summary>
        /// Gets a string containing a view descriptive tooltip for the token.
        /// </summary>
        [XmlIgnore]
        public override string ToolTipString
        {
            get
            {
                return "This token represents the value of a bound variable";
            }
        }

        /// <summary>
        /// Gets the list of allowed types.
        /// </summary>
        public IEnumerable<TypeCode> BindableTypes
        {
            get
            {
                // Returns the stored sequence itself. A lazy sequence passed to SetBindableTypes
                // is re-evaluated on every enumeration.
                return bindableTypes;
            }
        }


        /// <summary>
        /// Sets all the allowed types.
        /// </summary>
        public void SetBindableTypes(IEnumerable<TypeCode> types)
        {
            bindableTypes = types;
        }
        public bool Bindable { get { return true; } }

        GuidField condition;
        private IEnumerable<TypeCode> bindableTypes;

        /// <summary>
        /// Besides serialization, this XmlElement marker makes LicenseResolver walk the property.
        /// </summary>
        [XmlElement(Namespace = "urn:obratia.net:soa:core")]
        public GuidField Condition
        {
            get
            {
                return this.condition;
            }
            set
            {
                // A notification is raised only when a different value is assigned.
                if (this.condition != value)
                {
                    this.condition = value;
                    this.OnPropertyChanged("Condition");
                }
            }
        }
    }

    public class FilenameBase : Token
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FilenameBase()
            : base(null)
        {

        }

        /// <summary>
        /// The name is constant and XmlIgnore'd, so it never round-trips through XML.
        /// </summary>
        [XmlIgnore]
        public override string Name
        {
            get
            {
                return "Base Name";
            }
        }
        /// <summary>
        /// Gets a string containing a view descriptive tooltip for the token.
        /// </summary>
        [XmlIgnore]
        public override string ToolTipString
        {
            get
            {
                return "This token represents the source filename base name component";
            }
        }
    }

    public class WorkflowName : Token
    {
        /// <summary>
        /// Otherwise default constructor
        /// </summary>
        public WorkflowName()
            : base(null)
        {

        }

        [XmlIgnore]
        public override string Name
        {
            get
            {
                return "Workflow Name";
            }
        }
        /// <summary>
        /// Gets a string containing a view descriptive tooltip for the token.
        /// </summary>
        [XmlIgnore]
        public override string ToolTipString
        {
            get
            {
                return "This token represents the name of the workflow";
            }
        }
    }

    public class JobName : Token
    {
        /// <summary>
        /// Otherwise default constructor
        /// </summary>
        public JobName()
            : base(null)
        {

        }

        [XmlIgnore]
        public override string Name
        {
            get
            {
                return "Job Name";
            }
        }
        /// <summary>
        /// Gets a string containing a view descriptive tooltip for the token.
        /// </summary>
        [XmlIgnore]
        public override string ToolTipString
        {
            get
            {
                return "This token represents the name of the job";
            }
        }
    }

    public class JobMessage : Token
    {
        /// <summary>
        /// Otherwise default constructor
        /// </summary>
        public JobMessage()
            : base(null)
        {

        }

        [XmlIgnore]
        public override string Name
        {
            get
            {
                return "Job Message";
            }
        }
        /// <summary>
        /// Gets a string containing a view descriptive tooltip for the token.
        /// </summary>
        [XmlIgnore]
        public override string ToolTipString
        {
            get
            {
                return "This token represents the job message";
            }
        }
    }

    public class CaptureSourceName : Token
    {
        /// <summary>
        /// Otherwise default constructor
        /// </summary>
        public CaptureSourceName()
            : base(null)
        {

        }

        [XmlIgnore]
        public override string Name
        {
            get
            {
                return "Source Name";
            }
        }
        /// <summary>
        /// Gets a string containing a view descriptive tooltip for the token.
        /// </summary>
        [XmlIgnore]
        public override string ToolTipString
        {
            get
            {
                return "This token represents the name of the capture source";
            }
        }
    }

    public class External : Token
    {
        /// <summary>
        /// Default serialization constructor
        /// </summary>
        public External()
            : this(null)
        {

        }

        /// <summary>
        /// The supplied provider is not used. The base always receives null.
        /// </summary>
        public External(ITokenFormatProvider formatProvider)
            : base(null)
        {

        }
    }

    /// <summary>
    /// Handles documents that contain tokenized text information
    /// </summary>
    [XmlRoot("Tokens", Namespace = "urn:obratia.net:soa:core")]
    public class TokensDocument : Document
    {

        #region Member Variables

        // The tokens in this document
        private System.Collections.ObjectModel.ObservableCollection<Token> tokens;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a bool indicating whether the tokens in the doc MUST be unique somehow,
        /// that is, linearly independent, requiring numbering of burned-in text.  (Timecode
        /// is of course unique regardless)
        /// </summary>
        [XmlIgnore]
        public bool HasUniqueTokens
        {
            get
            {
                // True if any token's own class carries UniqueTokenValueAttribute, or if both a
                // Time and a Date are present.
                bool ret = false;
                bool hasTime = false;
                bool hasDate = false;
                // iterate through tokens, looking for token with UniqueValueAttribute
                foreach (Token tok in Tokens)
                {
                    if (tok is Time)
                    {
                        hasTime = true;
                    }

                    if (tok is Date)
                    {
                        hasDate = true;
                    }

                    // inherit is false, so a subclass of a marked token type counts only if it is
                    // marked itself.
                    object[] attrs = tok.GetType().GetCustomAttributes(typeof(UniqueTokenValueAttribute), false);
                    if ((attrs != null) && (attrs.Length > 0))
                    {
                        ret = true;
                        // Stopping early is harmless because ret alone already makes the result
                        // true.
                        break;
                    }
                }
                // having date and time is the same as unique
                return ret || (hasTime && hasDate);
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Default constructor
        /// </summary>
        public TokensDocument()
            : base()
        {
            // default initializations
            this.Tokens = new ObservableCollection<Token>();
        }

        /// <summary>
        /// Otherwise default constructor
        /// </summary>
        public TokensDocument(params Token[] tokens)
            : base()
        {
            // default initializations
            this.Tokens = new ObservableCollection<Token>();
            // Null arrives here when null is passed explicitly instead of a list of tokens.
            if (tokens != null)
            {
                foreach (Token tok in tokens)
                {
                    // Adding after the collection is assigned means CollectionChanged subscribes
                    // to each token's PropertyChanged.
                    this.Tokens.Add(tok);
                }
            }
        }

        #endregion

        #region Signaled Properties

        /// <summary>
        /// Gets or sets the tokens
        /// </summary>
        [XmlArrayItem(typeof(Literal))]
        [XmlArrayItem(typeof(Counter))]
        [XmlArrayItem(typeof(Codec))]
        [XmlArrayItem(typeof(Date))]
        [XmlArrayItem(typeof(MarkIn))]
        [XmlArrayItem(typeof(MarkOut))]
        [XmlArrayItem(typeof(Pipeline))]
        [XmlArrayItem(typeof(Tape))]
        [XmlArrayItem(typeof(Time))]
        [XmlArrayItem(typeof(Framerate))]
        [XmlArrayItem(typeof(Variable))]
        [XmlArrayItem(typeof(FilenameBase))]
        [XmlArrayItem(typeof(WorkflowName))]
        [XmlArrayItem(typeof(JobName))]
        [XmlArrayItem(typeof(JobMessage))]
        [XmlArrayItem(typeof(CaptureSourceName))]
        [XmlArrayItem(typeof(External))]
        public System.Collections.ObjectModel.ObservableCollection<Token> Tokens
        {
            // Every Token subclass stored here must appear in the XmlArrayItem list. XmlSerializer
            // throws InvalidOperationException for an unlisted derived type.
            get
            {
                return this.tokens;
            }
            set
            {
                // Only later additions get per-token subscriptions. Items already in the assigned
                // collection are not hooked.
                if (this.tokens != value)
                {
                    this.tokens = value;
                    this.OnPropertyChanged("Tokens");

                    if (this.tokens != null)
                    {
                        this.tokens.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(tokens_CollectionChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Signal for the Tokens collection chanding
        /// </summary>
        private void tokens_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // if the tokens collection changes, signal
            this.OnPropertyChanged("Tokens");
            // if a token was added, we need to monitor it.
            if (e.NewItems != null)
            {
                foreach (Token token in e.NewItems)
                {
                    // Adding and removing with new delegate instances pairs up, because delegate
                    // equality compares target and method.
                    token.PropertyChanged += new PropertyChangedEventHandler(token_PropertyChanged);
                }
            }

            // if a token was removed, we need to stop watching it.
            if (e.OldItems != null)
            {
                foreach (Token token in e.OldItems)
                {
                    token.PropertyChanged -= new PropertyChangedEventHandler(token_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Signal for a Token within the Tokens collection changing
        /// </summary>
        private void token_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // if token changes, signal
            this.OnPropertyChanged("Tokens");
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// This function flattens the tokens out into a single string.
        /// </summary>
		public string FlattenTokens()
		{
			// Literals contribute their Value as is, other tokens their upper-cased Name. For
			// example, Literal "Clip" followed by FilenameBase gives "Clip BASE NAME".
			StringBuilder sb = new StringBuilder();
			if (Tokens != null)
			{
				foreach (Token token in Tokens)
				{
					string tokenName = string.Empty;
					if (token is Literal)
					{
						tokenName = token.Value;
					}
					else
					{
						// ToUpper uses the current culture, so the result can vary by locale.
						tokenName = token.Name.ToUpper();
					}

					// This only ensures a trailing space, so a literal already ending in two
					// spaces keeps both.
					if (!tokenName.EndsWith(" "))
					{
						tokenName += " ";
					}

					sb.Append(tokenName);
				}
			}
			// Trim drops the final separator and also any leading spaces of the first literal.
			return sb.ToString().Trim();
		}
		#endregion
	}
}
