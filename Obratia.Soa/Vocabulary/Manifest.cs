using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    // Known Types	
   
    [System.Serializable]
    [KnownType(typeof(AudioSummary)), KnownType(typeof(MetaSummary)), KnownType(typeof(VideoSummary)),
    KnownType(typeof(FormatSummary)), KnownType(typeof(Summary)), KnownType(typeof(FileProperties)), KnownType(typeof(MD5HashKey)),
    KnownType(typeof(TrafficProperties))]
    [DataContractAttribute(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [XmlInclude(typeof(AudioSummary)), XmlInclude(typeof(MetaSummary)), XmlInclude(typeof(VideoSummary)),
    XmlInclude(typeof(FormatSummary)), XmlInclude(typeof(Summary)), XmlInclude(typeof(FileProperties)), XmlInclude(typeof(MD5HashKey)),
    XmlInclude(typeof(TrafficProperties))]
    public abstract class Manifest : Component
    {
        /// <summary>
        /// Base for manifest items, which are marked for inclusion in the TIFF annotation unless a
        /// subclass overrides AnnotateItem.
        /// </summary>
        public Manifest()
        { }

        /// <summary>
        /// Indicates if the particular manifest item should be inserted in
        /// ObratiaXMPMetadata part of the TIFF file
        /// </summary>
        [XmlIgnore]
        public virtual bool AnnotateItem
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// ManifestItem for meta information of media 
    /// </summary>
    [XmlRootAttribute(ElementName = "MetaSummary", Namespace = "urn:obratia.net:soa:core")]
    [System.Serializable]
    [KnownType(typeof(Field<string>))]
    [DataContractAttribute(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public class MetaSummary : Unique
    {
        private Field<string> author;
        private Field<string> title, copyright, rating, abstractData, ancillary;

        public MetaSummary()
        { }

        /// <summary>
        /// Name of the author of the media
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Author", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Author
        {
            get { return author; }
            set { author = value; }
        }

        /// <summary>
        /// Title of the media
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Title", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Copyright restriction imposed on the media
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Copyright", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Copyright
        {
            get { return copyright; }
            set { copyright = value; }
        }

        /// <summary>
        /// Content rating of the media
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Rating", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Rating
        {
            get { return rating; }
            set { rating = value; }
        }

        /// <summary>
        /// A brief abstract of the media
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Abstract", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Abstract
        {
            get { return abstractData; }
            set { abstractData = value; }
        }

        /// <summary>
        /// Any other non-standardized meta information stored in this property.
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Ancillary", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Ancillary
        {
            get { return ancillary; }
            set { ancillary = value; }
        }        
    }

    [XmlRootAttribute(ElementName = "AudioSummary", Namespace = "urn:obratia.net:soa:core")]
    [System.Serializable]
    [KnownType(typeof(Field<string>))]
    [KnownType(typeof(Field<int>))]
    [DataContractAttribute(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public class AudioSummary : Unique
    {
        private Field<string> codec;
        private Field<int> bitrate;
        private Field<int> samplerate;
        private Field<int> bitsPerSample;
        private Field<int> channels;
        private Field<string> ancillary;

        public AudioSummary()
        {}

        
        /// <summary>
        /// Audio codec used in the audio stream
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Codec", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Codec
        {
	        get { return codec; }
	        set { codec = value;}
        }

        /// <summary>
        /// Bitrate of the audio stream
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Bitrate", Namespace = "urn:obratia.net:soa:core")]
        public Field<int> Bitrate
        {
	        get { return bitrate; }
	        set { bitrate = value;}
        }

        /// <summary>
        /// Sample rate of the audio stream
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Samplerate", Namespace = "urn:obratia.net:soa:core")]
        public Field<int> Samplerate
        {
	        get { return samplerate; }
	        set { samplerate = value;}
        }

        /// <summary>
        /// The number of bits per audio sample.
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Depth", Namespace = "urn:obratia.net:soa:core")]
        public Field<int> BitsPerSample
        {
	        get { return bitsPerSample; }
	        set { bitsPerSample = value;}
        }

        /// <summary>
        /// The number of audio channels in the audio stream
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Channels", Namespace = "urn:obratia.net:soa:core")]
        public Field<int> Channels
        {
	        get { return channels; }
	        set { channels = value;}
        }

        /// <summary>
        /// Any other non-standardized data that describes the audio stream can be
        /// stored in this property.
        /// </summary>        
        [DataMemberAttribute]
        [XmlElement("Ancillary", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Ancillary
        {
	        get { return ancillary; }
	        set { ancillary = value;}
        }
    }

    /// <summary>
    /// ManifestItem for meta information of video
    /// </summary>
    [XmlRootAttribute(ElementName = "VideoSummary", Namespace = "urn:obratia.net:soa:core")]
    [System.Serializable]

    [KnownType(typeof(Field<string>))]
    [KnownType(typeof(Field<int>))]
    [KnownType(typeof(Field<double>))]
    [KnownType(typeof(Field<bool>))]
    [DataContractAttribute(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public class VideoSummary : Unique
    {
        private Field<string> codec;
        private Field<int> height;
        private Field<int> width;
        private Field<double> framerate;
        private Field<int> bitrate;
        private Field<bool> interlaced;
        private Field<bool> order;
        private Field<string> chroma;
        private Field<int> arWidth;
        private Field<int> arHeight;
        private Field<string> ancillary;
        private Field<bool> vbr;
        private Field<bool> iFrame;

        public VideoSummary()
        { }
       

        /// <summary>
        /// The codec used in the video stream
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Codec", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Codec
        {
	        get { return codec; }
	        set { codec = value;}
        }

        /// <summary>
        /// The height in pixels of the video stream
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Height", Namespace = "urn:obratia.net:soa:core")]
        public Field<int> Height
        {
	        get { return height; }
	        set { height = value;}
        }

        /// <summary>
        /// The width in pixels of the video stream
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Width", Namespace = "urn:obratia.net:soa:core")]
        public Field<int> Width
        {
	        get { return width; }
	        set { width = value;}
        }

        /// <summary>
        /// The framerate of the video stream
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Framerate", Namespace = "urn:obratia.net:soa:core")]
        public Field<double> Framerate
        {
	        get { return framerate; }
            set { framerate = value; }
        }

        /// <summary>
        /// The bitrate of the video stream
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Bitrate", Namespace = "urn:obratia.net:soa:core")]
        public Field<int> Bitrate
        {
            get { return bitrate; }
            set { bitrate = value; }
        }

        /// <summary>
        /// Indicates if the video stream is interlaced or progressive
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Interlaced", Namespace = "urn:obratia.net:soa:core")]
        public Field<bool> Interlaced
        {
	        get { return interlaced; }
	        set { interlaced = value;}
        }

        /// <summary>
        /// Indicates if the video stream is upper or lower field first, when
        /// interlaced.
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Order", Namespace = "urn:obratia.net:soa:core")]
        public Field<bool> Order
        {
	        get { return order; }
	        set { order = value;}
        }

        /// <summary>
        /// Returns the Framerate normalized to two decimal points
        /// </summary>
        [XmlIgnore]
        public Field<double> NormalizedFramerate
        {
            get 
            {
                if (Framerate != null)
                    return new Field<double>(((int)(Framerate.Value * 100)) / 100.0);
                return null;
            }
        }

        /// <summary>
        /// Returns a pattern of bits indicating criteria about the interlaced/deinterlaced state of the video stream. 
        /// 1 = Interlaced and upper field first
        /// 2 = Interlaced and lower field first
        /// 3 = Progressive
        /// </summary>
        [XmlIgnore]
        public Field<Int32> InterlacingPattern
        {
            get
            {
                // Returns null when interlacing is unknown, or when the video is interlaced and
                // the field order is unknown. A true Order maps to 1 and a false Order maps to 2.
                int val = 1;
                if (interlaced == null)
                    return null;

                if (interlaced.Value)
                {
                    if (order == null)
                        return null;

                    if (order.Value)
                        val = 1;
                    else
                        val = 2;
                }
                else
                    val = 3;

                return new Field<Int32>(val);
            }
        }
        

        /// <summary>
        /// Sampling method of chroma (color) information of the video stream.
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Chroma", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Chroma
        {
	        get { return chroma; }
	        set { chroma = value;}
        }

        /// <summary>
        /// The width of the pixel aspect ratio. Usually only presevered in the case
        /// that it differs from 1
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("AspectWidth", Namespace = "urn:obratia.net:soa:core")]
        public Field<int> AspectWidth
        {
	        get { return arWidth; }
	        set { arWidth = value;}
        }

        /// <summary>
        /// The height of the pixel aspect ratio. Usually only presevered in the case
        /// that it differs from 1
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("AspectHeight", Namespace = "urn:obratia.net:soa:core")]
        public Field<int> AspectHeight
        {
	        get { return arHeight; }
	        set { arHeight = value;}
        }

        /// <summary>
        /// Any other non-standardized data about the video stream
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Ancillary", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Ancillary
        {
            get { return ancillary; }
            set { ancillary = value; }
        }

        [DataMemberAttribute]
        [XmlElement("Vbr", Namespace = "urn:obratia.net:soa:core")]
        public Field<bool> Vbr
        {
            get { return vbr; }
            set { vbr = value; }
        }

        [DataMemberAttribute]
        [XmlElement("IFrame", Namespace = "urn:obratia.net:soa:core")]
        public Field<bool> IFrame
        {
            get { return iFrame; }
            set { iFrame = value; }
        }

    }

    /// <summary>
    /// ManifestItem for meta information of the media file
    /// </summary>
    [XmlRootAttribute(ElementName = "FormatSummary", Namespace = "urn:obratia.net:soa:core")]
    [System.Serializable]
    [KnownType(typeof(Field<long>))]
    [KnownType(typeof(Field<string>))]
    [KnownType(typeof(Field<int>))]
    [DataContractAttribute(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public class FormatSummary : Unique
    {
        private Field<long> filesize;
        private Field<string> formatDescription;
        private Field<int> bitrate;
        private Field<string> duration;
        private Field<string> timecode;
        private Field<string> ancillary;
        private Field<string> filename;

        public FormatSummary()
        { }

        /// <summary>
        /// The size in bytes of the media file
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Filesize", Namespace = "urn:obratia.net:soa:core")]
        public Field<long> FileSize
        {
            get { return filesize; }
            set { filesize = value; }
        }

        /// <summary>
        /// Format description of media file (for example "AVI Format" or "WMV Format" etc)
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Description", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Description
        {
            get { return formatDescription; }
            set { formatDescription = value; }
        }

        /// <summary>
        /// The bitrate in kbps that the media file is encoded with.
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Bitrate", Namespace = "urn:obratia.net:soa:core")]
        public Field<int> Bitrate
        {
            get { return bitrate; }
            set { bitrate = value; }
        }

        /// <summary>
        /// Duration of the media file playback given in the standard timecode notation
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Duration", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Filename of the input data of the media file .
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Name", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> FileName
        {
            get { return filename; }
            set { filename = value; }
        }

        /// <summary>
        /// Returns the Duration as a Timecode object.
        /// </summary>
        [XmlIgnore]
        public Field<Obratia.Soa.Media.TimeCode> DurationTimecode
        {
            get
            {
                if (Duration != null)
                {
                    Obratia.Soa.Media.TimeCode timecode = null;

                    try
                    {
                        // An unparsable duration gives null instead of throwing. Only
                        // FormatException is caught, so any other exception from Parse propagates.
                        timecode = Obratia.Soa.Media.TimeCode.Parse(Duration.Value);                            
                    }
                    catch (System.FormatException)
                    { }

                    if (timecode == null)
                        return null;

                    return new Field<Obratia.Soa.Media.TimeCode>(timecode);
                }

                return null;
            }
        }

        /// <summary>
        /// Any other non-standardized meta information about the media file
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Ancillary", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> Ancillary
        {
            get { return ancillary; }
            set { ancillary = value; }
        }

        /// <summary>
        /// Returns the Timecode as a Timecode object. This will manipulate the sign of
        /// the TimecodeString into the proper Timecode object after parsing.
        /// </summary>
        [XmlIgnore]
        public Field<Obratia.Soa.Media.TimeCode> Timecode
        {
            get
            {
                if (TimecodeString != null)
                {
                    
                    Obratia.Soa.Media.TimeCode timecode = null;

                    try
                    {
                        // The default rate applies unless a rate is found after an '@' in
                        // Duration.
                        double rate = 29.97;
                        bool rateFound = false;

                        // An '@' inside TimecodeString itself does not supply a rate here; it only
                        // prevents the fallback lookup in Duration.
                        int rateSepIndex = TimecodeString.Value.IndexOf('@');

                        // The new TimecodeString property might not be defined, so fallback upon
                        // trying to parse the @ from the time string.
                        if (rateSepIndex < 0 && Duration != null && Duration.Value != null)
                        {
                            rateSepIndex = Duration.Value.IndexOf('@');
                            // Requires some text before the '@', so a Duration that begins with
                            // '@' supplies no rate.
                            if (rateSepIndex > 0)
                            {
                                // Culture 1033 is en-US, and commas are replaced first, so both
                                // "29,97" and "29.97" parse as 29.97.
                                System.Globalization.CultureInfo c = new System.Globalization.CultureInfo(1033, false);
                                // A malformed rate throws FormatException, which is caught below,
                                // and the property then returns null.
                                rate = double.Parse(Duration.Value.Substring(rateSepIndex + 1).Replace(',', '.'), c.NumberFormat);
                                rateFound = true;
                            }
                        }
                        
                        if (!rateFound)
                        {
                            timecode = Obratia.Soa.Media.TimeCode.Parse(TimecodeString.Value);
                        }
                        else
                        {
                            timecode = Obratia.Soa.Media.TimeCode.Parse(TimecodeString.Value, rate);
                        }

                    }
                    catch (System.FormatException){}

                    if (timecode == null)
                        return null;

                    return new Field<Obratia.Soa.Media.TimeCode>(timecode);
                }

                return null;
            }
        }

        /// <summary>
        /// Timecode possibly pertaining to the media file or stream. In the event the
        /// timecode has a negative sign, just remove that sign and set the Sign property of the
        /// Timecode object at time of Parse/ToString. The timecode is not mandatory, even if it exists
        /// as metadata in the source media file.
        /// </summary>
        [DataMemberAttribute]
        [XmlElement("Timecode", Namespace = "urn:obratia.net:soa:core")]
        public Field<string> TimecodeString
        {
            get { return timecode; }
            set
            {
                timecode = value;
            }
        }
    }
}
