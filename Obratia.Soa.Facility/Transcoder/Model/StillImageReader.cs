/*
 * Turns one still image into a timed video stream. A derived reader decodes the image once, and a
 * background thread resubmits that sample for every frame of a configured duration, with an
 * optional stream of silent audio alongside. Init checks the container and builds the stream
 * models, then calls the derived InitVideo to obtain the video properties. Configure gives those
 * properties to the streams and begins them, and Start launches the stream threads plus the
 * reading thread. Pause and Resume share isPaused and resumeEvent with the reading thread, and
 * submitting null to a stream marks its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;

using Obratia.Soa.Vocabulary;


using Obratia.Soa.Media;
using Obratia.Dib;



namespace Obratia.Soa.Facility.Transcoder.Model
{
    /* Base class for still image readers.
     */
    public abstract class StillImageReaderModelBase : IReaderModel, IStreamSource
    {
        /// <summary>
        /// Created in Init from the first enabled video stream; Init throws if there is none, so
        /// this is set for any successfully built reader.
        /// </summary>
        protected StreamModel decompressedVideoStream;
        /// <summary>
        /// Null unless the container has an enabled audio stream. It is set together with
        /// silenceGenerator, so a null check on either one covers both.
        /// </summary>
        protected StreamModel silenceAudioStream;

        protected SilentSamplesGenerator silenceGenerator;

        protected Obratia.Soa.Vocabulary.Media media;
        protected Obratia.Soa.Vocabulary.Container container;
        protected TranscoderType transcoderType;

        protected CVideoProperties videoProperties;

        protected Thread thread;

        /// <summary>
        /// Starts unsignaled; Resume sets it to wake the reading thread from its pause loop, and as
        /// an auto-reset event each Set releases one wait.
        /// </summary>
        protected AutoResetEvent resumeEvent = new AutoResetEvent(false);

        protected MessageList messages = new MessageList();
        /// <summary>
        /// Written by Pause and Resume on caller threads and read by the reading thread at each
        /// frame boundary.
        /// </summary>
        protected bool isPaused;

        private StillImageReaderModelBase(
            Obratia.Soa.Vocabulary.Media media,
            Obratia.Soa.Vocabulary.Container container,
            TranscoderType transcoderType,
            out MessageList messages)
        {
            Init(media, container, transcoderType, out messages);
        }

        protected StillImageReaderModelBase()
        {
        }

        /// <summary>
        /// Derived constructors call this after storing anything their InitVideo needs. Failures
        /// throw instead of being reported, so the out list always comes back empty. The order of
        /// steps matters: the silence generator is built from videoProperties, which exist only
        /// after InitVideo.
        /// </summary>
        protected void Init(
            Obratia.Soa.Vocabulary.Media media,
            Obratia.Soa.Vocabulary.Container container,
            TranscoderType transcoderType,
            out MessageList messages)
        {
            messages = new MessageList();

            if (media == null || container == null)
            {
                throw new Exception("Input missing media or container");
            }

            this.media = media;
            this.container = container;
            this.transcoderType = transcoderType;

            // Any enabled ancillary stream rejects the input outright.
            if (container.Streams.Where(s => s.Enabled == true && s.Essence == EssenceType.Anc).Count() > 0)
            {
                throw new Exception("Still Image input: can't have ANC stream enabled.");
            }

            // Only the first enabled video stream is used; any others are ignored.
            var videoSasStream = container.Streams
                .Where(s => s.Enabled == true && s.Essence == EssenceType.Video)
                .FirstOrDefault();

            // make sure there is a video stream
            if (videoSasStream != null)
            {
                this.decompressedVideoStream = StreamModel.Create(
                    videoSasStream,
                    0,
                    3.0,
                    2147483648);
            }
            else
            {
                throw new Exception("Image input: Invalid configuration - video stream MUST be enabled");
            }

            // create the reader and get video properties, derived class specific
            this.InitVideo(out this.videoProperties);

            // Catches a derived InitVideo that returns without producing properties.
            if (this.videoProperties == null)
            {
                throw new Exception("Still Image input: can't read file: " + this.GetInputPath());
            }

            var audioSasStream = container.Streams
                .Where(s => s.Enabled == true && s.Essence == EssenceType.Audio)
                .FirstOrDefault();

            // add the audio stream
            if (audioSasStream != null)
            {
                // The generator is built from the video properties so that its audio samples can
                // be produced per video frame.
                this.silenceGenerator = new SilentSamplesGenerator(this.videoProperties);
                this.silenceAudioStream = StreamModel.Create(
                    audioSasStream, 0, 1.0, 0);
            }
        }

        /// <summary>
        /// Prefers a file whose Aspect is Guid.Empty and otherwise falls back to the first file. If
        /// media has no files, the fallback dereferences null and throws.
        /// </summary>
        protected string GetInputPath()
        {
            string filePath = null;

            var anyFile = media.Files.Where(f => f.Aspect == Guid.Empty).FirstOrDefault();

            if (anyFile != null)
            {
                filePath = anyFile.Location.Value.LocalPath;
            }
            else
            {
                filePath = media.Files.FirstOrDefault().Location.Value.LocalPath;
            }
            return filePath;
        }

        // setup the stream source
        public bool Configure()
        {
            MessageList messages = new MessageList();

            this.decompressedVideoStream.Properties = this.videoProperties;
            this.decompressedVideoStream.Begin(messages);

            if (this.silenceAudioStream != null)
            {
                // configure silence
                this.silenceAudioStream.Properties = this.silenceGenerator.GetAudioProperties();
                this.silenceAudioStream.Begin(messages);
            }

            return (messages.Count() == 0);
        }

        // start reading
        public List<System.Threading.Thread> Start(out MessageList messages)
        {
            messages = new MessageList();

            var threads = new List<Thread>();

            // Returns every thread started here: three when audio is present (video stream, audio
            // stream, reader), otherwise two.
            threads.Add(this.decompressedVideoStream.Start());

            if (this.silenceAudioStream != null)
            {
                threads.Add(this.silenceAudioStream.Start());
            }

            // then start generating samples
            this.thread = new Thread(new ThreadStart(this.ReadingThread));
            this.thread.Name = "Still Image Thread";
            this.thread.Start();

            threads.Add(this.thread);

            return threads;
        }

        protected abstract void ReadingThread();

        /// <summary>
        /// Takes effect only at the reading thread's next frame boundary; a frame already being
        /// submitted still finishes.
        /// </summary>
        public virtual void Pause()
        {
            this.isPaused = true;
        }

        /// <summary>
        /// The flag is cleared before the event is set, so the woken thread sees false and leaves
        /// its wait loop.
        /// </summary>
        public virtual void Resume()
        {
            this.isPaused = false;
            this.resumeEvent.Set();
        }

        public virtual void Truncate()
        {
        }

        public bool VideoStall { get { return false; } }

        public virtual bool AudioStall { get { return false; } }

        public virtual bool SubtitleStall { get { return false; } }

        public virtual bool VancStall { get { return false; } }

        public virtual MessageList Messages
        {
            get
            {
                return messages;
            }
        }

        public virtual bool IsPaused
        {
            get
            {
                return this.isPaused;

            }
        }

        public virtual void End(out MessageList messages)
        {
            messages = this.messages;
        }

        public virtual void SetOpenFileMode(bool bOpenFileMode)
        {
        }

        public virtual void OpenModeComplete()
        {
        }

        /// <summary>
        /// Adds a stream only when decompress is true and its name matches. With decompress false
        /// the result is always empty, because this reader holds only decompressed streams.
        /// </summary>
        public virtual IEnumerable<StreamModel> GetStreamSources(string name, bool decompress = false)
        {
            var streamSources = new List<StreamModel>();

            if (decompress && this.decompressedVideoStream.Name == name)
            {
                streamSources.Add(this.decompressedVideoStream);
            }

            if (this.silenceAudioStream != null)
            {
                if (decompress && this.silenceAudioStream.Name == name)
                {
                    streamSources.Add(this.silenceAudioStream);
                }
            }

            return streamSources;
        }

        /// <summary>
        /// Unlike GetStreamSources, this ignores any decompress distinction and matches by name
        /// alone.
        /// </summary>
        public virtual bool HasStreamSource(string name)
        {
            return this.decompressedVideoStream.Name == name || (this.silenceAudioStream != null && this.silenceAudioStream.Name == name);
        }

        public abstract IStreamSource Clone(out MessageList messages);

        protected abstract void InitVideo(out CVideoProperties outputVideoProperties);
    }

    /// <summary>
    /// Still image reader whose length comes from a timecode parameter on the container.
    /// </summary>
    public class StillImageReaderModel : StillImageReaderModelBase
    {
        /// <summary>
        /// Supplies the number of frames to emit and the time scale and frame duration passed to
        /// the image reader.
        /// </summary>
        Obratia.Soa.Media.TimeCode durationTimeCode;

        /// <summary>
        /// Decoded once in InitVideo and submitted again for every frame.
        /// </summary>
        CVideoSample imageSample;

        /// <summary>
        /// Reads the duration before calling Init, because Init calls InitVideo, which needs
        /// durationTimeCode. A duration of zero frames, or one without a frame rate, is rejected.
        /// </summary>
        private StillImageReaderModel(
            Obratia.Soa.Vocabulary.Media media,
            Obratia.Soa.Vocabulary.Container container,
            TranscoderType transcoderType,
            out MessageList messages)
        {
            Parameter param = container.Parameters
                .FirstOrDefault(p => p.Identifier == Vocabulary.StillImageTimeCodeParam);

            this.durationTimeCode = param.Value as Obratia.Soa.Media.TimeCode;

            if (this.durationTimeCode.TotalFrames == 0)
            {
                throw new Exception("Still Image input: Invalid configuration - duration timecode is zero");
            }

            if (this.durationTimeCode.FrameRateSpecified == false)
            {
                throw new Exception("Still Image input: Invalid configuration - duration timecode MUST have frame rate");
            }

            this.Init(media, container, transcoderType, out messages);
        }

        /// <summary>
        /// Decodes the image with the duration's time scale and frame duration, so the returned
        /// properties carry that frame timing.
        /// </summary>
        protected override void InitVideo(out CVideoProperties outputVideoProperties)
        {
            string filePath = this.GetInputPath();

            this.imageSample = CImageReader.ReadStillImage(
                filePath, this.durationTimeCode.TimeScale, this.durationTimeCode.FrameDuration, out outputVideoProperties);

            if (this.imageSample == null || this.videoProperties == null)
            {
                throw new Exception("Still Image input: can't read file: " + filePath);
            }
        }

        /// <summary>
        /// Returns null if the constructor reported messages; validation failures throw instead.
        /// </summary>
        public static StillImageReaderModel Create(
            Obratia.Soa.Vocabulary.Media media,
            Obratia.Soa.Vocabulary.Container container,
            TranscoderType transcoderType,
            out MessageList messages)
        {
            StillImageReaderModel reader = new StillImageReaderModel(media, container, transcoderType, out messages);

            if (messages.Count > 0)
            {
                return null;
            }

            return reader;
        }

        /// <summary>
        /// Emits TotalFrames video samples, for example 250 for a 250-frame timecode. Frame n asks
        /// the silence generator for sample n, which keeps the audio in step with the video. After
        /// the loop, a null is submitted to each stream to end it.
        /// </summary>
        protected override void ReadingThread()
        {
            for (int frameCount = 0; frameCount < this.durationTimeCode.TotalFrames; ++frameCount)
            {
                // A signal left over from an earlier Resume can make WaitOne return at once, so
                // the flag is checked again in a loop.
                while (this.isPaused)
                {
                    this.resumeEvent.WaitOne();
                }

                var videoSample = CVideoSample.Upcast(imageSample);
                decompressedVideoStream.Submit(videoSample);

                if (silenceAudioStream != null)
                {
                    var audioSample = this.silenceGenerator.GetSilentSample(frameCount);
                    this.silenceAudioStream.Submit(audioSample);
                }
            }

            this.decompressedVideoStream.Submit(null);

            if (this.silenceAudioStream != null)
            {
                this.silenceAudioStream.Submit(null);
            }
        }

        /// <summary>
        /// Builds a new reader from the same media, container and transcoder type, which decodes
        /// the image again and starts with no threads.
        /// </summary>
        public override IStreamSource Clone(out MessageList messages)
        {
            return StillImageReaderModel.Create(
                this.media,
                this.container,
                this.transcoderType,
                out messages);
        }
    }
}
