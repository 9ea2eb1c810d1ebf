/*
 * Status records for a subtitle conform run, marked for XmlSerializer, DataContractSerializer and
 * [Serializable] serialization. SubtitleConformStatus is the run-level document: state, name,
 * timing, rate and progress figures, a message list, and one SubtitleConformStreamStatus per
 * stream in an observable collection. Both classes are plain property holders with no change
 * notices or validation, so callers set every value. Started defaults to construction time and
 * Completed to DateTime.MinValue.
 */
using System;
using System.Xml.Serialization;
using Obratia.Soa.Vocabulary;
using System.Runtime.Serialization;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class SubtitleConformStreamStatus : Unique
    {
        string name;
        int framesPerSecond;
        double psnr;
        string processor;
        /// <summary>
        /// Local time when the object is built; the two-argument constructor overwrites it with the
        /// caller's value.
        /// </summary>
        DateTime started = DateTime.Now;
        /// <summary>
        /// Stays DateTime.MinValue until a caller sets Completed, so comparing against MinValue
        /// shows whether it was ever set.
        /// </summary>
        DateTime completed = DateTime.MinValue;

        public SubtitleConformStreamStatus()
        {
        }

        /// <summary>
        /// PSNR, processor and frame rate keep their defaults of 0.0, null and 0, and Completed
        /// stays at MinValue.
        /// </summary>
        public SubtitleConformStreamStatus(string name, DateTime started)
        {
            this.name = name;
            this.started = started;
        }

        [DataMember]
        [XmlAttribute("psnr", Namespace = "urn:obratia.net:soa:core")]
        public double PSNR
        {
            get
            {
                return psnr;
            }
            set
            {
                // No range check is made, so any double, NaN included, is stored as given.
                psnr = value;
            }
        }

        [DataMember]
        [XmlAttribute("processor", Namespace = "urn:obratia.net:soa:core")]
        public string Processor
        {
            get
            {
                return processor;
            }
            set
            {
                processor = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [System.Xml.Serialization.XmlAttribute("started", Namespace = "urn:obratia.net:soa:core")]
        [DataMember]
        public DateTime Started
        {
            get { return started; }
            set { started = value; }
        }

        [System.Xml.Serialization.XmlAttribute("completed", Namespace = "urn:obratia.net:soa:core")]
        [DataMember]
        public DateTime Completed
        {
            get { return completed; }
            set { completed = value; }
        }

        [System.Xml.Serialization.XmlAttribute("fps", Namespace = "urn:obratia.net:soa:core")]
        [DataMember]
        public int FramesPerSecond
        {
            get { return framesPerSecond; }
            set { framesPerSecond = value; }
        }
    }

    /// <summary>
    /// The KnownType entries register the stream collection, the state type and the stream status
    /// type with DataContractSerializer, so it accepts them wherever a less specific declared type
    /// is used.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(System.Collections.ObjectModel.ObservableCollection<SubtitleConformStreamStatus>))]
    [KnownType(typeof(SubtitleConformState))]
    [KnownType(typeof(SubtitleConformStreamStatus))]
    [XmlRoot("SubtitleConformStatus", Namespace = "urn:obratia.net:soa:subtitlefactory")]
    public class SubtitleConformStatus : Document
    {
        string name;
        SubtitleConformState state;
        System.Collections.ObjectModel.ObservableCollection<SubtitleConformStreamStatus> streams;
        /// <summary>
        /// Exposed as FramesPerSecond and written to the fps attribute.
        /// </summary>
        int processFramesPerSecond;
        int percentComplete;
        double progress;
        double duration;
        /// <summary>
        /// Created up front so Messages is non-null on a new instance, although the setter accepts
        /// null.
        /// </summary>
        MessageList messages = new MessageList();
        DateTime started = DateTime.Now;
        DateTime completed = DateTime.MinValue;

        public SubtitleConformStatus()
        {
            // Streams starts empty rather than null, and the two-argument constructor chains here
            // so it gets the collection too.
            streams = new System.Collections.ObjectModel.ObservableCollection<SubtitleConformStreamStatus>();
        }

        /// <summary>
        /// Runs the parameterless constructor first, so the stream collection exists before name
        /// and start time are set.
        /// </summary>
        public SubtitleConformStatus(string name, DateTime started)
            : this()
        {
            this.name = name;
            this.started = started;
        }

        [DataMember]
        [XmlAttribute("state", Namespace = "urn:obratia.net:soa:core")]
        public SubtitleConformState State
        {
            get { return state; }
            set { state = value; }
        }

        [DataMember]
        [XmlAttribute("name", Namespace = "urn:obratia.net:soa:core")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }


        [DataMember]
        [XmlElement("messages", Namespace = "urn:obratia.net:soa:core")]
        public MessageList Messages
        {
            get
            {
                return messages;
            }
            set { messages = value; }
        }

        [DataMember]
        [XmlAttribute("started", Namespace = "urn:obratia.net:soa:core")]
        public DateTime Started
        {
            get { return started; }
            set { started = value; }
        }

        [DataMember]
        [XmlAttribute("completed", Namespace = "urn:obratia.net:soa:core")]
        public DateTime Completed
        {
            get { return completed; }
            set { completed = value; }
        }

        /// <summary>
        /// XmlElement on a collection writes each stream as a repeated Stream element, with no
        /// wrapping parent element.
        /// </summary>
        [DataMember]
        [XmlElement("Stream", Namespace = "urn:obratia.net:soa:core")]
        public System.Collections.ObjectModel.ObservableCollection<SubtitleConformStreamStatus> Streams
        {
            get { return streams; }
            set { streams = value; }
        }

        [DataMember]
        [XmlAttribute("fps", Namespace = "urn:obratia.net:soa:core")]
        public int FramesPerSecond
        {
            get { return processFramesPerSecond; }
            set { processFramesPerSecond = value; }
        }

        /// <summary>
        /// PercentComplete and Progress are stored separately; neither is derived from the other or
        /// from Duration.
        /// </summary>
        [DataMember]
        [XmlAttribute("PercentComplete", Namespace = "urn:obratia.net:soa:core")]
        public int PercentComplete
        {
            get { return percentComplete; }
            set { percentComplete = value; }
        }

        [DataMember]
        [XmlAttribute("Progress", Namespace = "urn:obratia.net:soa:core")]
        public double Progress
        {
            get { return progress; }
            set { progress = value; }
        }

        [DataMember]
        [XmlAttribute("Duration", Namespace = "urn:obratia.net:soa:core")]
        public double Duration
        {
            get { return duration; }
            set { duration = value; }
        }
    }
}
