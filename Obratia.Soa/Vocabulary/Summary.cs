using System;
using System.Collections.ObjectModel;
using Obratia.Soa.Media;
using System.Xml.Serialization;

namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// The Summary manifest holds mediafile properties. 
    /// 
    /// NOTES:
    /// The summary is the set of properties most frequently used by a 
    /// workflow for decision-making.
    /// 
    /// This manifest type is automatically created, and populated with data, 
    /// by system workflow that examines binary media data.
    /// 
    /// 
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [System.Runtime.Serialization.KnownType(typeof(FormatSummary))]
    [System.Runtime.Serialization.KnownType(typeof(VideoSummary))]
    [System.Runtime.Serialization.KnownType(typeof(MetaSummary))]
    [System.Runtime.Serialization.KnownType(typeof(AudioSummary))]
    [XmlRoot("Summary", Namespace = "urn:obratia.net:soa:core")]
    public class Summary : Manifest
    {
        // properties
        private FormatSummary format;
        private VideoSummary video;
        private MetaSummary meta;
        private ObservableCollection<AudioSummary> audios;

        // methods
        public Summary() : base()
        {
            // Audio starts as an empty collection so the aggregate properties below can enumerate
            // it without a null check. A deserialized or assigned null still makes them throw.
            this.Audio = new ObservableCollection<AudioSummary>();
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("Format", Namespace = "urn:obratia.net:soa:core")]
        public FormatSummary Format
        {
            get { return format; }
            set { format = value; }
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("Video", Namespace = "urn:obratia.net:soa:core")]
        public VideoSummary Video
        {
            get { return video; }
            set { video = value; }
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("Meta", Namespace = "urn:obratia.net:soa:core")]
        public MetaSummary Meta
        {
            get { return meta; }
            set { meta = value; }
        }

        [System.Runtime.Serialization.DataMember]
        [XmlElement("Audio", Namespace = "urn:obratia.net:soa:core")]
        public ObservableCollection<AudioSummary> Audio
        {
            get { return audios; }
            set
            {
                if (audios != value)
                {
                    audios = value;
                    this.OnPropertyChanged("Audio");
                }
            }
        }

        [XmlIgnore()]
        public Field<int> TotalAudioChannels
        {
            get
            {
                // Streams whose Channels is null add nothing. With no audio streams the total is
                // 0, not null.
                Int32 channels = 0;
                foreach (var audio in Audio)
                {
                    if (audio.Channels != null)
                        channels += (Int32)audio.Channels.Value;
                }
                return new Field<int>(channels);
            }
        }

        [XmlIgnore()]
        public Field<int> TotalAudioBitrate
        {
            get
            {
                // Sums per-stream bitrates in whatever unit AudioSummary reports. Two streams at
                // 192 and 128 give 320.
                Int32 kbits = 0;
                foreach (var audio in Audio)
                {
                    if (audio.Bitrate != null)
                        kbits += (Int32)audio.Bitrate.Value;
                }
                return new Field<int>(kbits);
            }
        }

        [XmlIgnore()]
        public Field<int> MaxAudioSampleRate
        {
            get
            {
                // Keeps the largest rate seen. Streams at 44100 and 48000 give 48000, and no rates
                // at all give 0.
                Int32 hz = 0;
                foreach (var audio in Audio)
                {
                    if (audio.Samplerate != null)
                    {
                        if (audio.Samplerate.Value > hz)
                            hz = (Int32)audio.Samplerate.Value;
                    }
                }
                return new Field<int>(hz);
            }
        }

        [XmlIgnore()]
        public Field<string> AudioCodec
        {
            get
            {
                // Returns the codec of the first stream that has one, so later streams with a
                // different codec are not reflected.
                foreach (var audio in Audio)
                {
                    if (audio.Codec != null)
                        return audio.Codec;
                }
                return null;
            }
        }

        [XmlIgnore()]
        public Field<int> MaxAudioBitsPerSample
        {
            get
            {
                // The largest bit depth across streams. Streams at 16 and 24 give 24, and none
                // give 0.
                Int32 bitDepth = 0;
                foreach (var audio in Audio)
                {
                    if (audio.BitsPerSample != null)
                    {
                        if (audio.BitsPerSample.Value > bitDepth)
                            bitDepth = (Int32)audio.BitsPerSample.Value;
                    }
                }
                return new Field<int>(bitDepth);
            }
        }

        [XmlIgnore()]
        public Field<bool> IdentifySuccessful
        {
            get
            {
                // True if any one part is present. Because the constructor sets Audio, this stays
                // true unless Audio has been set to null.
                Boolean success = false;
                if (Audio != null)
                    success = true;
                if (Meta != null)
                    success = true;
                if (Video != null)
                    success = true;
                if (Format != null)
                    success = true;
                return new Field<bool>(success);
            }
        }

        /// <summary>
        /// Returns true if a video stream is present in the file.
        /// </summary>
        [XmlIgnore()]
        public Field<bool> HasVideo
        {
            get
            {
                Boolean success = false;

                if (Video != null)
                {
                    success = true;
                }

                return new Field<bool>(success);
            }
        }

        /// <summary>
        /// Returns the reported duration as a Field< Timecode >.
        /// </summary>
        [XmlIgnore()]
        public Field<Obratia.Soa.Media.TimeCode> DurationTimecode
        {
            get
            {
                // A Summary without Format yields null here, as does a Format without Duration.
                if (Format != null && Format.Duration != null)
                {
                    TimeCode tc = null;

                    try
                    {
                        // Parsed against FrameRate, which falls back to 29.97 when the video rate
                        // is missing. Only FormatException is caught, and that yields a null
                        // result.
                        tc = TimeCode.Parse(Format.Duration.Value, this.FrameRate);
                    }
                    catch (FormatException)
                    {
                        // Leave tc as null if we couldn't parse the value.
                    }

                    if (tc == null)
                        return null;
                    else
                        return new Field<TimeCode>(tc);
                }
                else
                {
                    return null;
                }
            }
        }

        public double RetrieveTotalDurationInSeconds()
        {
            Double totalSeconds = 0.0;

            // Get total number of seconds in timecode
            if((null     !=  DurationTimecode) &&
               (null     !=  DurationTimecode.Value))
            {
                // DurationTimecode is a computed getter, so each read parses again. A null or
                // unparsable duration leaves 0.0 seconds.
                var dur =   DurationTimecode.Value;
                if (null        != dur)
                    totalSeconds = (dur.ToTimeSpan()).TotalSeconds;
            }

            return totalSeconds;
        }
        /// <summary>
        /// Returns true if an audio stream is present in the file.
        /// </summary>
        [XmlIgnore()]
        public Field<bool> HasAudio
        {
            get
            {
                Boolean success = false;
                // Unlike HasVideo, this also requires at least one stream, so an empty Audio
                // collection reports false.
                if (Audio != null && Audio.Count > 0)
                {
                    success = true;
                }
                return new Field<bool>(success);
            }
        }

        /// <summary>
        /// Returns the framerate of the video stream in frames per second.  The
        /// default is 29.97 if the framerate is not findable in the Video summary.
        /// </summary>
        [XmlIgnore()]
        public Double FrameRate
        {
            get
            {
                if (Video != null && Video.Framerate != null)
                {
                    return Video.Framerate.Value;
                }
                else
                {
                    // Used as the frame rate for timecode parsing when no video rate is known.
                    return 29.97;
                }
            }
        }

        /// <summary>
        /// Returns the number of horizontal pixels
        /// </summary>
        [XmlIgnore()]
        public Int32 Width
        {
            get
            {
                if (Video != null && Video.Width != null)
                {
                    return Video.Width.Value;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns the number of vertical pixels
        /// </summary>
        [XmlIgnore()]
        public Int32 Height
        {
            get
            {
                if (Video != null && Video.Height != null)
                {
                    return Video.Height.Value;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns the common sample rate for all audio streams in the file.  If
        /// there are multiple audio streams in the file and they don't all have 
        /// the same sample rate, 0 is returned.
        /// </summary>
        [XmlIgnore()]
        public Int32 SampleRate
        {
            get
            {
                Int32 returnRate = 0;

                // Streams without a rate are skipped. Rates 48000, null and 48000 give 48000,
                // while 48000 and 44100 give 0.
                foreach (AudioSummary audio in Audio)
                {
                    if (audio.Samplerate != null)
                    {
                        // Optimized for the most common case where each stream has
                        // the same sample rate.
                        if (returnRate == 0)
                        {
                            returnRate = audio.Samplerate.Value;
                        }
                        else if (returnRate != audio.Samplerate.Value)
                        {
                            return 0;
                        }
                    }
                }

                return returnRate;
            }
        }

        /// <summary>
        /// Returns the total number of audio channels in the file.
        /// </summary>
        [XmlIgnore()]
        public Int32 Channels
        {
            get { return TotalAudioChannels.Value; }
        }
    }
}
