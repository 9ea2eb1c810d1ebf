/*
 * Abstract base for a subtitle transcoding stage that sits between upstream stream sources and its
 * own output streams. Create checks the transcoder description, builds a VideoTranscoderModel for
 * subtitle essence, records the enabled decode streams and wraps each enabled encode stream in a
 * StreamModel. Attach then links matching upstream streams by name and registers this model as
 * their target. Subclasses implement Begin, Write and End, while DistributeSample and
 * DistributeEndOfStream push results into the output streams, which Start runs on threads. The
 * status properties combine the input streams by taking their minimum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Obratia.Dib;
using Obratia.Soa.Facility.SubtitleFactory.Vocabulary;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Vocabulary;
using Stream = Obratia.Soa.Vocabulary.Stream;


namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Model
{
    abstract class SubtitleTranscoderModel : TranscoderModel, IStreamTarget, IStreamSource
    {
        /// <summary>
        /// Filled by Create with one StreamModel for each enabled encode stream; GetStreamSources
        /// and HasStreamSource search it by stream name.
        /// </summary>
        protected Dictionary<Stream, StreamModel> outputStreams = new Dictionary<Stream, StreamModel>();

        /// <summary>
        /// This array, not outputStreams, is what OutputStreams exposes.
        /// </summary>
        protected StreamModel[] outputStreamMap;

        /// <summary>
        /// Enabled decode streams; Attach uses only their names to pick matching upstream streams.
        /// </summary>
        protected List<Stream> decodeStreams = new List<Stream>();

        protected SubtitleConfiguration configuration;

        // Attached Media -> internal input streams

        protected List<StreamModel> inputStreams = new List<StreamModel>();

        protected string name;

        protected bool flush;

        // optimization flag that's set to TRUE when a source stream has just be replicated
        // so a full trip thru decode-process-encode isn't necessary
        private bool sameAsSource;

        /// <summary>
        /// Default compressor name; it can be replaced through OutputCompressor.
        /// </summary>
        private UInt32 outputFormat;

        private string outputCompressor = "QuickTime Animation";

        /// <summary>
        /// While set, Progress reports firstPassOutputProgress and PercentComplete is capped at 99.
        /// </summary>
        protected bool isWritingFirstPassOutput;

        protected double firstPassOutputProgress;

        // used to remember the output configuration so we can inquire later about the output stream types
        protected Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Output output;

        /// <summary>
        /// Reset to 0 by Create.
        /// </summary>
        protected double outputDuration;

        #region Abstract Declarations
        /// <summary>
        /// Implemented by subclasses.
        /// </summary>
        public abstract void End();

        // called once per frame to push a sample down the transcoder
        public abstract TResult Write(StreamModel stream, CMediaSample sample, out MessageList messages);

        /// <summary>
        /// Implemented by subclasses; called with a stream and its media properties.
        /// </summary>
        public abstract void Begin(StreamModel stream, CMediaProperties property, MessageList messages);
        #endregion

        #region Interfaces
        public IEnumerable<StreamModel> OutputStreams
        {
            get
            {
                return outputStreamMap;
            }
        }

        public SubtitleConfiguration Configuration
        {
            get { return configuration; }
        }

        /// <summary>
        /// Reads and writes go straight through to configuration.
        /// </summary>
        public Uri SubtitleFileOut
        {
            get { return configuration.SubtitleFileOut; }
            set { configuration.SubtitleFileOut = value; }
        }

        public bool FinalPass
        {
            get { return configuration.FinalPass; }
        }

        public bool SameAsSource
        {
            get { return sameAsSource; }
            set { sameAsSource = value; }
        }

        public UInt32 OutputFormat
        {
            set { outputFormat = value; }
            get { return outputFormat; }
        }

        public string OutputCompressor
        {
            set { outputCompressor = value; }
            get { return outputCompressor; }
        }

        public bool IsWritingFirstPassOutput
        {
            get
            {
                return isWritingFirstPassOutput;
            }
        }
        #endregion

        #region Factory method to create Transcoders

        /// <summary>
        /// Returns null with a message when the decoder or encoder is missing, when the essence is
        /// not Subtitle, or when building the model throws.
        /// </summary>
        public static SubtitleTranscoderModel Create(Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Transcoder transcoder,
                                                 Obratia.Soa.Facility.SubtitleFactory.Vocabulary.Output output,
                                                 out MessageList messages)
        {
            messages = new MessageList();

            // Selections are read before the checks below and are passed to the
            // VideoTranscoderModel constructor.
            IEnumerable<Selection> selections = output.Writer.Container.Selections;

            // Make sure both the decoder and encoder were specified
            if (transcoder.Decode == null || transcoder.Encode == null)
            {
                messages.Add("Transcoder was not configured with both a decoder and encoder");
                return null;
            }

            // Add in #defines from .NET to DIB so we don't have to open up the assembly just to view them

            // DIB Global flags
            int INTENT_FLAG_MODEL_STREAM = 0x40; // to CDibStream.h

            SubtitleTranscoderModel ret = null;
            // Stays 0 unless the subtitle branch adds the model-stream intent flag, and is then
            // passed to every StreamModel.Create call below.
            int Flags = 0;

            // Choose the right model
            try
            {
                if (transcoder.Essence == EssenceType.Subtitle)
                {
                    Flags |= INTENT_FLAG_MODEL_STREAM; // add in "IntentFlags.DEFAULT"

                    // Any exception from this constructor is caught below and turned into a
                    // message.
                    ret = new VideoTranscoderModel(transcoder, selections);
                }
                else
                {
                    messages.Add("Transcoder contains invalid essence type");
                    return null;
                }
            }
            catch (Exception ex)
            {
                messages.Add(ex.Message);
                return null;
            }

            // Apply to the model additional useful information
            ret.output = output;
            ret.outputDuration = 0;

            // Prime the decode streams
            foreach (Stream stream in transcoder.Decode.Streams.Where(s => s.Enabled == true))
            {
                ret.decodeStreams.Add(stream);
            }

            // Prime the output streams
            foreach (Stream stream in transcoder.Encode.Streams.Where(s => s.Enabled == true))
            {
                // Encode streams for which StreamModel.Create returns null are skipped, so
                // outputStreams can hold fewer entries than there are enabled encode streams.
                StreamModel streamModel = StreamModel.Create(stream, Flags, 0, 0);
                if (streamModel != null)
                {
                    // Dictionary.Add throws ArgumentException on a duplicate key, and that
                    // exception is not caught here.
                    ret.outputStreams.Add(stream, streamModel);
                }
            }

            return ret;
        }
        #endregion

        #region Attach to another model via IStreamSource interface
        /// <summary>
        /// Each source is asked, for every decode stream name, for its matching streams; each one
        /// is added to inputStreams and gets this model as a target, so one upstream stream can be
        /// linked more than once if names repeat.
        /// </summary>
        public void Attach(IEnumerable<IStreamSource> sources)
        {
            System.Console.WriteLine("Transcoder Attach - input streams " + inputStreams.Count);

            foreach (IStreamSource source in sources)
            {
                foreach (Stream stream in decodeStreams)
                {
                    System.Console.WriteLine("Transcoder Attach - input stream name " + stream.Name);

                    // A replicated source skips decompression, because no full
                    // decode-process-encode trip is needed.
                    bool decompress = !sameAsSource;

                    foreach (StreamModel sourceStream in source.GetStreamSources(stream.Name, decompress))
                    {
                        inputStreams.Add(sourceStream);
                        sourceStream.AddTarget(this);
                    }
                }
            }
        }

        public IStreamSource Clone(out MessageList messages)
        {
            throw new System.Exception();
        }

        /// <summary>
        /// Matches on stream name only, so any output stream with that name counts.
        /// </summary>
        public bool HasStreamSource(string name)
        {
            return outputStreams.Any(s => s.Key.Name == name);
        }
        public IEnumerable<StreamModel> GetStreamSources(string name, bool decompress)
        {
            // Returns every output stream whose name matches, in dictionary order.
            return outputStreams.Where(s => s.Key.Name == name).Select(s => s.Value);
        }
        #endregion

        #region Interface
        public StreamModel this[Stream stream]
        {
            get
            {
                // Compares keys with ==; when none matches, FirstOrDefault yields a default pair,
                // so the indexer returns null.
                return outputStreams.Where(s => s.Key == stream).FirstOrDefault().Value;
            }
        }

        /////
        // Allow the user to pass an additional 'stream' parameter to attempt and determine which output stream this sample
        // should be associated with as opposed to just using the attach list again 

        public void DistributeSample(StreamModel stream, CMediaSample sample)
        {
            // A null stream means the sample is dropped without error.
            if (stream != null)
            {
                stream.Submit(sample);
            }
        }

        /// <summary>
        /// Submitting null to every output stream marks the end of the stream.
        /// </summary>
        public void DistributeEndOfStream()
        {
            foreach (StreamModel stream in outputStreams.Values)
            {
                stream.Submit(null);
            }
        }

        // can be called in constructor

        public List<Thread> Start(out MessageList messages)
        {
            // The message list is always returned empty.
            messages = new MessageList();

            // Starts each output StreamModel and collects the Thread that each Start call returns.
            return outputStreams.Values.Select(s => s.Start()).ToList();
        }
        #endregion

        #region Accessors

        // Note: due to the muliplicity of the input and output streams, error collection must be done so across all streams

        public MessageList StreamMessages
        {
            get
            {
                // Stays null when there are no input streams or when none of them reports
                // messages.
                MessageList messages = null;

                foreach (var stream in inputStreams)
                {
                    MessageList streamMessages = stream.Messages;

                    if (streamMessages != null)
                    {
                        if (messages == null)
                            messages = streamMessages;
                        else
                            messages.Concat(streamMessages);
                    }
                }

                return messages;
            }
        }

        public int PercentComplete
        {
            get
            {
                // Takes the lowest percentage across input streams, starting from 100; for
                // example, inputs at 40 and 75 give 40, and no inputs give 100.
                int value = 100;

                foreach (var stream in inputStreams)
                {
                    if (stream.PercentComplete < value)
                        value = stream.PercentComplete;
                }

                if (isWritingFirstPassOutput)
                {
                    // During first-pass output the value stays at most 99, so completion is never
                    // reported while that pass is running.
                    value = Math.Min(value, 99);
                }

                return value;
            }
        }

        public double Duration
        {
            get
            {
                // Takes the shortest input duration; with no input streams the result stays
                // double.MaxValue.
                double duration = double.MaxValue;

                foreach (var stream in inputStreams)
                {
                    if (stream.Duration < duration)
                        duration = stream.Duration;
                }

                return duration;
            }
        }

        public double Progress
        {
            get
            {
                // During first-pass output the input streams are ignored in favour of the stored
                // first-pass progress.
                if (isWritingFirstPassOutput)
                {
                    return firstPassOutputProgress;
                }

                // Takes the lowest progress across input streams; with none the result stays
                // double.MaxValue.
                double progress = double.MaxValue;

                foreach (var stream in inputStreams)
                {
                    if (stream.Progress < progress)
                        progress = stream.Progress;
                }

                return progress;
            }
        }
        #endregion
    }
}
