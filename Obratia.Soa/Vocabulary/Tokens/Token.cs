/*
 * Base for naming-resolution tokens that carry a string value and a selectable output format. When
 * constructed, a token gets an ITokenFormatProvider, by default from TokenFormatProviderService
 * keyed on its runtime type. It wraps each TokenFormat the provider lists in a FriendlyTokenFormat
 * and selects the first one. Format writes the selected format's display name to XML and accepts
 * it back on load. The GetFormatSpecifierString methods map the selection to the format strings
 * declared by TokenFormatStringAttribute on the TokenFormat enum. Property changes are reported
 * through OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Obratia.Soa.Vocabulary.Tokens
{
    // Each concrete token type needs an entry in all four lists below, both for itself and for its
    // TokenFormatProvider<>. This lets members typed as Token or ITokenFormatProvider serialize
    // with both XmlSerializer and WCF.
    [Serializable]
    [SoaVocabularyObject]
    [XmlInclude(typeof(Literal))]
    [XmlInclude(typeof(Counter))]

    //Subclass tokens are listed here so that we can serialize them as elements of
    //a JobComponent or other container.
    [XmlInclude(typeof(Codec))]
    [XmlInclude(typeof(Date))]
    [XmlInclude(typeof(MarkIn))]
    [XmlInclude(typeof(MarkOut))]
    [XmlInclude(typeof(Pipeline))]
    [XmlInclude(typeof(Tape))]
    [XmlInclude(typeof(Time))]
    [XmlInclude(typeof(Framerate))]
    [XmlInclude(typeof(FilenameBase))]
    [XmlInclude(typeof(WorkflowName))]
    [XmlInclude(typeof(JobName))]
    [XmlInclude(typeof(JobMessage))]
    [XmlInclude(typeof(CaptureSourceName))]
    [XmlInclude(typeof(External))]
    [XmlInclude(typeof(Variable))]

    //These are needed for WCF to work with Soa.dll, they are not unused
    [KnownType(typeof(Literal))]
    [KnownType(typeof(Counter))]
    [KnownType(typeof(Codec))]
    [KnownType(typeof(Date))]
    [KnownType(typeof(MarkIn))]
    [KnownType(typeof(MarkOut))]
    [KnownType(typeof(Pipeline))]
    [KnownType(typeof(Tape))]
    [KnownType(typeof(Time))]
    [KnownType(typeof(Framerate))]
    [KnownType(typeof(FilenameBase))]
    [KnownType(typeof(WorkflowName))]
    [KnownType(typeof(JobName))]
    [KnownType(typeof(JobMessage))]
    [KnownType(typeof(CaptureSourceName))]
    [KnownType(typeof(External))]
    [KnownType(typeof(Variable))]

    //and so they can be serialized to Xml
    [XmlInclude(typeof(TokenFormatProvider<Literal>))]
    [XmlInclude(typeof(TokenFormatProvider<Counter>))]
    [XmlInclude(typeof(TokenFormatProvider<Codec>))]
    [XmlInclude(typeof(TokenFormatProvider<Date>))]
    [XmlInclude(typeof(TokenFormatProvider<MarkIn>))]
    [XmlInclude(typeof(TokenFormatProvider<MarkOut>))]
    [XmlInclude(typeof(TokenFormatProvider<Pipeline>))]
    [XmlInclude(typeof(TokenFormatProvider<Tape>))]
    [XmlInclude(typeof(TokenFormatProvider<Time>))]
    [XmlInclude(typeof(TokenFormatProvider<Framerate>))]
    [XmlInclude(typeof(TokenFormatProvider<FilenameBase>))]
    [XmlInclude(typeof(TokenFormatProvider<WorkflowName>))]
    [XmlInclude(typeof(TokenFormatProvider<JobName>))]
    [XmlInclude(typeof(TokenFormatProvider<JobMessage>))]
    [XmlInclude(typeof(TokenFormatProvider<CaptureSourceName>))]
    [XmlInclude(typeof(TokenFormatProvider<External>))]
    [XmlInclude(typeof(TokenFormatProvider<Variable>))]

    //So we can actually use them with other framework components
    [KnownType(typeof(TokenFormatProvider<Literal>))]
    [KnownType(typeof(TokenFormatProvider<Counter>))]
    [KnownType(typeof(TokenFormatProvider<Codec>))]
    [KnownType(typeof(TokenFormatProvider<Date>))]
    [KnownType(typeof(TokenFormatProvider<MarkIn>))]
    [KnownType(typeof(TokenFormatProvider<MarkOut>))]
    [KnownType(typeof(TokenFormatProvider<Pipeline>))]
    [KnownType(typeof(TokenFormatProvider<Tape>))]
    [KnownType(typeof(TokenFormatProvider<Time>))]
    [KnownType(typeof(TokenFormatProvider<Framerate>))]
    [KnownType(typeof(TokenFormatProvider<FilenameBase>))]
    [KnownType(typeof(TokenFormatProvider<WorkflowName>))]
    [KnownType(typeof(TokenFormatProvider<JobName>))]
    [KnownType(typeof(TokenFormatProvider<JobMessage>))]
    [KnownType(typeof(TokenFormatProvider<CaptureSourceName>))]
    [KnownType(typeof(TokenFormatProvider<External>))]
    [KnownType(typeof(TokenFormatProvider<Variable>))]
    public abstract class Token : Element
    {
        /// <summary>
        /// Passes null so the constructor below looks up the provider for the actual subclass.
        /// </summary>
        public Token() : this((ITokenFormatProvider)null){ }

        /// <summary>
        /// Starts empty, so Value is not null unless a caller sets null.
        /// </summary>
        private string value = string.Empty;
        public Token(ITokenFormatProvider formatProvider)
        {
            // GetType() here already returns the derived type, so a Counter gets the Counter
            // provider. Unregistered types get the Literal provider.
            if (formatProvider == null)
            {
                formatProvider = TokenFormatProviderService.Instance.GetProvider(GetType());
            }

            // The provider must be stored before SetupFriendlyFormats, which reads its Formats.
            this.formatProvider = formatProvider;
            SetupFriendlyFormats();

            // Each token starts with this StringName until a caller or the serializer replaces it.
            StringName = "filename";
        }

        private void SetupFriendlyFormats()
        {
            friendlyFormats = new List<FriendlyTokenFormat>();
            foreach (TokenFormat format in formatProvider.Formats)
            {
                friendlyFormats.Add(new FriendlyTokenFormat(format));
            }

            // A provider with no formats leaves SelectedFormat null. Format then returns null, and
            // both format-specifier methods return an empty string.
            if (friendlyFormats.Count > 0)
            {
                SelectedFormat = friendlyFormats[0];
            }

            OnPropertyChanged("Formats");
        }

        [XmlAttribute("Value")]
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                // Strings compare by value, so assigning equal text raises no notification.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        [XmlAttribute(Namespace = "urn:obratia.net:soa:core")]
        public string StringName
        {
            get { return stringName; }
            set { stringName = value; }
        }

        [XmlIgnore]
        public virtual string Name
        {
            // Runtime type name, for example "Counter"; subclasses may override it.
            get { return GetType().Name; }
        }

        [XmlIgnore]
        public virtual string ToolTipString
        {
            get { return null; }
        }

        [XmlAttribute(AttributeName="Format")]
        public string Format
        {
            get
            {
                string formatString = null;
                if (SelectedFormat != null)
                {
                    formatString = SelectedFormat.FriendlyDisplay;
                }
                return formatString;
            }
            set
            {
                string formatString = value;
                if (!string.IsNullOrEmpty(formatString))
                {
                    // Matches FriendlyDisplay exactly. An empty or unknown name is ignored and the
                    // current selection (by default the first format) stays in place. This is how
                    // a deserialized Format attribute restores the selection.
                    FriendlyTokenFormat friendlyFormat = Formats.FirstOrDefault(format => format.FriendlyDisplay == formatString);
                    if (friendlyFormat != null)
                    {
                        SelectedFormat = friendlyFormat;
                    }
                }
            }
        }

        public string GetFormatSpecifierString()
        {
            string formatString = string.Empty;
            
            if (SelectedFormat != null)
            {
                TokenFormat tokenFormat = SelectedFormat.Format;
                // Looks up the enum member by name and reads its TokenFormatStringAttribute.
                // Without that attribute the result stays empty.
                object[] attributes = typeof(TokenFormat).GetField(Enum.GetName(typeof(TokenFormat), tokenFormat)).GetCustomAttributes(typeof(TokenFormatStringAttribute), false);
                if (attributes != null && attributes.Length > 0)
                {
                    formatString = (attributes[0] as TokenFormatStringAttribute).FormatString;
                }
            }
            return formatString;
        }

        public string GetFormatSpecifierStringPrintF()
        {
            string formatString = string.Empty;

            if (SelectedFormat != null)
            {
                TokenFormat tokenFormat = SelectedFormat.Format;
                // Same lookup as GetFormatSpecifierString, returning the printf-style string
                // instead.
                object[] attributes = typeof(TokenFormat).GetField(Enum.GetName(typeof(TokenFormat), tokenFormat)).GetCustomAttributes(typeof(TokenFormatStringAttribute), false);
                if (attributes != null && attributes.Length > 0)
                {
                    formatString = (attributes[0] as TokenFormatStringAttribute).FormatStringPrintF;
                }
            }
            return formatString;
        }

        private FriendlyTokenFormat selectedFriendlyFormat;

        [XmlIgnore]
        [IgnoreDataMember]
        public FriendlyTokenFormat SelectedFormat
        {
            get
            {
                return selectedFriendlyFormat;
            }
            set
            {
                // Reference comparison. Format is derived from the selection, so its change is
                // announced too.
                if (selectedFriendlyFormat != value)
                {
                    selectedFriendlyFormat = value;
                    OnPropertyChanged("SelectedFormat");
                    OnPropertyChanged("Format");
                }
            }
        }

        /// <summary>
        /// Assigned once in the constructor and read only by SetupFriendlyFormats.
        /// </summary>
        [XmlIgnore]
        private ITokenFormatProvider formatProvider;
        /// <summary>
        /// Built per token from the provider's list. Format and SetupFriendlyFormats select only
        /// entries from it.
        /// </summary>
        [XmlIgnore]
        private List<FriendlyTokenFormat> friendlyFormats;
        [XmlIgnore]
        [IgnoreDataMember]
        public IEnumerable<FriendlyTokenFormat> Formats
        {
            get { return friendlyFormats; }
        }

        private string stringName;

        public static Token CreateToken(Type tokenType)
        {
            Token token = null;
            // Returns null when tokenType does not derive from Token; otherwise
            // Activator.CreateInstance needs a public parameterless constructor. For example,
            // typeof(Counter) yields a Counter with its first format selected, and typeof(string)
            // yields null.
            if (typeof(Token).IsAssignableFrom(tokenType))
            {
                token = Activator.CreateInstance(tokenType) as Token;
            }
            return token;
        }
    }
}
