/*
 * Status records for a subtitle render run, marked for XmlSerializer, DataContractSerializer and
 * [Serializable] serialization. SubtitleStatus is the run-level document, serialized under the
 * SubtitleStatus root. It holds state, name, timing, rate and progress figures, a message list,
 * and one SubtitleRenderStreamStatus per stream in an observable collection. Both classes only
 * store what callers assign, with no change notices or checks. Started defaults to construction
 * time and Completed to DateTime.MinValue.
 */
using System;
using System.Xml.Serialization;
using Obratia.Soa.Vocabulary;
using System.Runtime.Serialization;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Soa")]
    public class SubtitleRenderStreamStatus : Unique
    {
        string name;
        int framesPerSecond;
        double psnr;
        string processor;
        /// <summary>
        /// Local time when the object is built; the two-argument constructor replaces it with the
        /// caller's value.
        /// </summary>
        DateTime started = DateTime.Now;
        /// <summary>
        /// Remains DateTime.MinValue until Completed is assigned, so a MinValue test tells whether
        /// it was set.
        /// </summary>
        DateTime completed = DateTime.MinValue;

        public SubtitleRenderStreamStatus()
        {
        }

        /// <summary>
        /// Only name and start time are taken; PSNR, processor and frame rate stay at 0.0, null and
        /// 0.
        /// </summary>
        public SubtitleRenderStreamStatus(string name, DateTime started)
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
                // Stored as given, with no range check, so NaN or negative values pass through.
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
    /// KnownType registers the stream collection, the render state type and the stream status type,
    /// so DataContractSerializer accepts them where a less specific declared type is used.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    [KnownType(typeof(System.Collections.ObjectModel.ObservableCollection<SubtitleRenderStreamStatus>))]
    [KnownType(typeof(SubtitleRenderState))]
    [KnownType(typeof(SubtitleRenderStreamStatus))]
    [XmlRoot("SubtitleStatus", Namespace = "urn:obratia.net:soa:subtitlefactory")]
    public class SubtitleStatus : Document
    {
        string name;
        SubtitleRenderState state;
        System.Collections.ObjectModel.ObservableCollection<SubtitleRenderStreamStatus> streams;
        /// <summary>
        /// Backs FramesPerSecond and is written to the fps attribute.
        /// </summary>
        int processFramesPerSecond;
        int percentComplete;
        double progress;
        double duration;
        /// <summary>
        /// Created up front so a new status has a non-null Messages, although the setter accepts
        /// null.
        /// </summary>
        MessageList messages = new MessageList();
        DateTime started = DateTime.Now;
        DateTime completed = DateTime.MinValue;

        public SubtitleStatus()
        {
            // Streams starts empty, and the two-argument constructor reaches this line through its
            // chained call.
            streams = new System.Collections.ObjectModel.ObservableCollection<SubtitleRenderStreamStatus>();
        }

        /// <summary>
        /// The chained parameterless constructor runs first, so the stream collection is in place
        /// before name and start time are assigned.
        /// </summary>
        public SubtitleStatus(string name, DateTime started)
            : this()
        {
            this.name = name;
            this.started = started;
        }

        [DataMember]
        [XmlAttribute("state", Namespace = "urn:obratia.net:soa:core")]
        public SubtitleRenderState State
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
        /// Each stream is written as a repeated Stream element directly under the status element,
        /// with no wrapper.
        /// </summary>
        [DataMember]
        [XmlElement("Stream", Namespace = "urn:obratia.net:soa:core")]
        public System.Collections.ObjectModel.ObservableCollection<SubtitleRenderStreamStatus> Streams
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
        /// PercentComplete, Progress and Duration are independent fields, and nothing here computes
        /// one from another.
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
