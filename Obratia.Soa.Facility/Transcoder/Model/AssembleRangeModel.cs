/*
 * Holds one named input range of an assembly job and hands its media samples to a consumer through
 * GetInput. Samples come from one of three sources: a queue filled by AddSample, a FileVideoReader
 * set up by InitFileReading, or an AssembleProcessor that takes over GetInput once assigned. File
 * mode needs InitFileReading, then SetVplInputProps if color conversion is wanted, then
 * StartFileReading, because the reader builds its filter chain when it starts. Subclasses supply
 * the instance id and the property-name mapping for their kind of range.
 */
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public abstract class AssembleRangeModel
    {
        protected ThreadSafeQueue<CMediaSample> mediaSamplesQueue = new ThreadSafeQueue<CMediaSample>(3);
        string name;
        protected int userId;
        StreamModel stream;
        CMediaSample currentSample;
        /// <summary>
        /// In file mode, the last sample returned by GetInput; it stays alive until the next file
        /// read disposes it.
        /// </summary>
        public CMediaSample sampleToDispose;

        AssembleProcessor assembleProcessor;
        bool configured;
        FileVideoReader fileVideoReader;

        protected CMediaProperties mainStreamProperties;

        public AssembleRangeModel(string name, int userId)
        {
            this.name = name;
            this.userId = userId;
        }

        public void CreateHDRAssembleProcessor(CVideoProperties outProperties)
        {
            // The processor is kept only when IsRequired accepts the input and output video
            // properties; otherwise GetInput keeps using the queue or file. Stream must already be
            // set and carry video properties.
            HDRVideoAssemblePocessor hdrap = new HDRVideoAssemblePocessor(Stream.Properties as CVideoProperties, outProperties, this);
            if (hdrap.IsRequired())
            {
                AssembleProcessor = hdrap;
            }
        }

        public void InitFileReading(string filePath, bool bLooping)
        {
            fileVideoReader = new FileVideoReader(filePath, bLooping);
        }

        public void SetVplInputProps(CVideoProperties vplProps)
        {
            // Must follow InitFileReading and come before StartFileReading, since the reader reads
            // these properties while building its chain.
            fileVideoReader.SetVplInputProperties( vplProps );
        }

        public void StartFileReading()
        {
            fileVideoReader.Run();
        }

        public bool FileReadMode
        {
            // Turns false again after Stop drops the reader.
            get { return fileVideoReader != null; }
        }

        public CVideoSample ReadFromFile()
        {
            return fileVideoReader.ReadVideoSample();
        }



        public CVideoProperties GetFileVideoProperties()
        {
            if (fileVideoReader == null) return null;
            return fileVideoReader.GetVideoProperties();
        }


        public abstract int InstanceId { get; }
        public abstract PropertyName GetPropertyName(string name);

        public void AddSample(CMediaSample sample)
        {
            // A null sample is enqueued as a null entry, the same value Stop enqueues.
            mediaSamplesQueue.Enqueue(sample != null ? CMediaSample.Upcast(sample) : null);
        }

        public void Stop()
        {
            if( fileVideoReader != null)
            {
                fileVideoReader.Stop();
                fileVideoReader = null;
            }
            // Pending samples are dropped and a single null is enqueued, so the next dequeue
            // returns null instead of stale data.
            mediaSamplesQueue.Clear();
            mediaSamplesQueue.Enqueue(null);
        }

        public CMediaSample GetSampleFromQueue()
        {
            return mediaSamplesQueue.Dequeue();
        }

        public void GetInput(ref CMediaSample inputSample)
        {
            // Each returned sample is owned here until the next call: the previous one is disposed
            // when a new one is fetched, so a caller must not keep a sample past its next GetInput
            // call.
            if (assembleProcessor == null)
            {
                if (FileReadMode)
                {
                    inputSample = ReadFromFile();
                    sampleToDispose?.Dispose();
                    sampleToDispose = inputSample;
                }
                else
                {
                    inputSample = mediaSamplesQueue.Dequeue();
                    if (CurrentSample != null)
                    {
                        CurrentSample.Dispose();
                        CurrentSample = null;
                    }
                    CurrentSample = inputSample;
                }
            }
            else
            {
                // With a processor, the processor decides how the sample is produced, and
                // CurrentSample and sampleToDispose are left untouched.
                assembleProcessor.GetInput(ref inputSample, this);
            }
        }

        public CMediaProperties MainStreamProperties
        {
            get => mainStreamProperties;
            set => mainStreamProperties = value;
        }

        public bool Configured
        {
            get => configured;
            set => configured = value;
        }
        public AssembleProcessor AssembleProcessor
        {
            get => assembleProcessor;
            set => assembleProcessor = value;
        }
        public string Name => name;
        public StreamModel Stream
        {
            get => stream;
            set => stream = value;
        }
        public CMediaSample CurrentSample
        {
            get => currentSample;
            set => currentSample = value;
        }
    }
}
