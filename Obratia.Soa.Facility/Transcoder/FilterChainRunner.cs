/*
 * Runs a chain of media filters as a pipeline: the caller pushes samples into the first filter
 * with WriteSample, one thread per adjacent filter pair moves samples from each filter's output to
 * the next filter's input, and the caller pulls results from the last filter with ReadSample. A
 * null sample marks end of stream and travels down the chain the same way, and IsDraining reports
 * when every input of the first filter has seen one. An optional bounded queue with its own thread
 * can sit in front of the first filter; with no filters, that queue alone carries samples from
 * writer to reader. A helper also produces silent audio samples paced to video frames.
 */
using System;
using System.Linq;
using Obratia.Dib;
using System.Threading;

namespace Obratia.Soa.Facility.Transcoder
{
    /// <summary>
    /// Hands out silent audio samples sized so that their running total tracks the audio time of
    /// the video frames requested so far, in the fixed 48 kHz, 2-channel, 24-bit format set in the
    /// constructor.
    /// </summary>
    public class SilentSamplesGenerator
    {
 
        private CVideoProperties videoProperties;
        private CAudioProperties audioProperties;


        /// <summary>
        /// Running total of the sample durations already handed out; GetSilentSample subtracts it
        /// so that rounding in each frame's count does not accumulate.
        /// </summary>
        private long requestedSamples;
        
        public SilentSamplesGenerator(CVideoProperties inVideoProperties)
        {
            this.videoProperties = new CVideoProperties(inVideoProperties);

            this.audioProperties = new CAudioProperties();
            this.audioProperties.SetBitsPerSample(24);
            this.audioProperties.SetChannels(2);
            this.audioProperties.SetSampleRate(48000);
            this.audioProperties.SetFormat(AudioFormat.Int24L);
        }

        public CAudioProperties GetAudioProperties()
        {
            return this.audioProperties;
        }

        private long GetSamplesForFrame(long frameNo)
        {
            long result = 0;
            if (this.videoProperties != null)
            {
                // The count is rate times frames times frame duration over time scale, truncated
                // by integer division; for example, with frame duration 1001 and time scale 30000,
                // frame 1 gives 48000*1001/30000 = 1601 and frame 2 gives 3203.
                result = ( this.audioProperties.GetSampleRate() * frameNo * this.videoProperties.GetFrameDuration() ) / this.videoProperties.GetTimeScale() ;
            }

            return result;
        }

        public CAudioSample GetSilentSample(int frameCnt)
        {
            // Asks for the cumulative target at the end of frame frameCnt minus what was already
            // handed out; with the numbers above, calls for frames 0 and 1 yield 1601 and then
            // 3203 - 1601 = 1602 when each sample's duration matches its requested count, so calls
            // are expected in frame order from 0.
            CAudioSample sample =  new CAudioSample(GetSamplesForFrame(frameCnt + 1) - this.requestedSamples);
            this.requestedSamples += sample.GetDuration();

            

            return sample;
        }
    }

    public class FilterChainRunner
    {
        private int filtersCount = 0;
        /// <summary>
        /// Fixed capacity of 32 filters; AddFilter appends at filtersCount and nothing grows the
        /// array.
        /// </summary>
        private CMediaFilter[] filters = new CMediaFilter[32];

        /// <summary>
        /// Capacity of the front buffering queue; Run sets it to 0 when the first filter has more
        /// than one input, and InitPassThrough replaces it with 5.
        /// </summary>
        private int numOfBuffers = 3;
        /// <summary>
        /// Created only by Run, in pass-through mode or when front buffering is on; WriteSample
        /// routes through it whenever it is non-null.
        /// </summary>
        private ThreadSafeQueue<CMediaSample> bufferringQueue;

        private CMediaProperties passThroughProps;

        private string name = "";

        /// <summary>
        /// One end-of-stream counter per input of the first filter (one slot in pass-through),
        /// allocated in Run, so WriteSample needs Run to have been called first.
        /// </summary>
        private long[] eosArray;
        /// <summary>
        /// Number of distinct inputs that have received a null sample; IsDraining compares it
        /// against the first filter's input count.
        /// </summary>
        private long eosCnt = 0;

        int[] inCnts = Enumerable.Repeat(0, 32).ToArray();
        int[] outCnts = Enumerable.Repeat(0, 32).ToArray();

        public bool bDebugSampleDuration = false;
        public bool bDumpSamples = false;
        public int minDumpFrame;
        public int maxDumpFrame;
        public FilterChainRunner(string inName = "")
        {
            this.name = inName;
        }

        public void AddFilter(CMediaFilter filter)
        {
            this.filters[filtersCount] = filter;
            ++filtersCount;
        }

        public int Count()
        {
            return this.filtersCount;
        }

        public CMediaFilter GetFilter(int index)
        {
            if (index >= 0 && index < filtersCount)
            {
                return this.filters[index];
            }

            return null;
        }

        /// <summary>
        /// Only read by Run, so calling this after Run has no effect, and pass-through mode ignores
        /// it.
        /// </summary>
        public void SetInitialBuffering(int inNumOfBuffers)
        {
            this.numOfBuffers = inNumOfBuffers;
        }

        private void InitPassThrough()
        {
            this.eosArray = new long[1];
            this.eosArray[0] = 0;

            this.numOfBuffers = 5;
            this.bufferringQueue = new ThreadSafeQueue<CMediaSample>(this.numOfBuffers);
        }

        /// <summary>
        /// Must follow all AddFilter calls, since it starts one ReadWriteThread per link i (filter
        /// i-1 to filter i) using filtersCount at this moment; with three filters it starts threads
        /// for links 1 and 2.
        /// </summary>
        public void Run()
        {
            if (this.filtersCount == 0)
            {
                InitPassThrough();
                return;
            }
            for (int i = 1; i < filtersCount; ++i)
            {
                Thread t = new Thread(ReadWriteThread);
                t.Name = "FilterRunnerReadWriteThread (" + i + ") " +this.name;
                t.Start(i);
            }

            this.eosArray = new long[filters[0].GetInputMediaCount()];
            for (int i = 0; i < eosArray.Length; ++i)
            {
                eosArray[i] = 0;
            }

            // Front buffering feeds only input 0, so it is turned off when the first filter has
            // several inputs, and WriteSample then writes to the first filter directly.
            if (filters[0].GetInputMediaCount() > 1)
            {
                numOfBuffers = 0;
                Console.WriteLine("Fornt buffering is disabled for for more than 1 input.");
            }

            if (numOfBuffers > 0)
            {
                this.bufferringQueue = new ThreadSafeQueue<CMediaSample>(this.numOfBuffers);
                Thread t = new Thread(FrontBufferReadThread);
                t.Name = "FilterRunnerFrontBufferingThread " +this.name;
                t.Start();
            }
        }

        /// <summary>
        /// Each filter after index 0 is ended and then disposed, in chain order; the first filter
        /// is neither ended nor disposed here.
        /// </summary>
        public void End()
        {
            // Do not end the first filter.
            for (int i = 1; i < filtersCount; ++i)
            {
                filters[i].End();
                filters[i].Dispose();
            }
        }

        public bool IsDraining()
        {
            // Pass-through mode has one input, so a single null sample makes it draining.
            return Interlocked.Read(ref this.eosCnt) >= (this.filtersCount == 0 ? 1 : filters[0].GetInputMediaCount());
        }

        void DumpVideoSample(int filterIndex, string prefix, CMediaProperties props, int cnt, CMediaSample sample)
        {
            // Writes only video samples whose count lies in the inclusive range minDumpFrame to
            // maxDumpFrame, and only when bDumpSamples is set.
            if (this.bDumpSamples && sample != null && cnt >= minDumpFrame && cnt <= maxDumpFrame)
            {
                string fileName = "C:\\out\\filter_" + filterIndex + "_" + CDibUtils.FourCCToString(filters[filterIndex].GetCObjectType()) + "_" + prefix + "_" + cnt + ".raw";
                var dt = sample as CVideoSample;
                if (dt != null)
                {
                    CDumpUtils.DumpRawVideoSample(dt, props as CVideoProperties, fileName, true);
                }

            }
        }

        /// <summary>
        /// Pushes one sample into input index of the first filter; a null sample signals end of
        /// stream for that input.
        /// </summary>
        public Result WriteSample(int index, CMediaSample sample)
        {
            Result result = new ResultOK();

            if (sample == null)
            {                
                // eosCnt counts each input only once.
                if (Interlocked.Increment(ref eosArray[index]) == 1)
                {
                    Interlocked.Increment(ref eosCnt);
                }
            }

            if (bufferringQueue != null)
            {
                CMediaSample toInject = null;

                if (sample != null)
                {                
                    // The upcast result is what the queue holds; FrontBufferReadThread disposes
                    // each sample after writing it, while in pass-through the caller of ReadSample
                    // receives it.
                    toInject = CMediaSample.Upcast(sample);                
                }

                // Blocks while the queue is full, so the writer stays at most numOfBuffers samples
                // ahead of its consumer; in pass-through that consumer is ReadSample.
                bufferringQueue.Enqueue(toInject);
            }
            else
            {
                // Without buffering, the caller's own thread waits until the first filter can
                // accept input on this index.
                while (!filters[0].IsInputMediaReady(index))
                {
                    filters[0].WaitForInputMedia();
                }

                result = filters[0].WriteSample(index, sample);
            }

            // In the buffered path result stays OK here; write failures of the first filter are
            // reported by FrontBufferReadThread instead.
            if (result.Failed())
            {
                CGlobalErrorReporter.ReportError(result.GetDetails());
            }
            return result;
        }

        void DebugSampleDurations(CMediaSample sample, int i, string str)
        {
        }

        public Result WriteSample(CMediaSample sample)
        {
            this.DebugSampleDurations(sample, 0, "input");
            return WriteSample(0, sample);
        }

        public void SetPassThroughProperties(CMediaProperties inProps)
        {
            this.passThroughProps = inProps;
        }

        public CMediaProperties GetOutputMediaProperty()
        {
            // Pass-through mode reports the properties given to SetPassThroughProperties, upcast
            // by their runtime type, so that call must come first.
            if (this.filtersCount == 0)
            {
                if (this.passThroughProps.GetCObjectType() == CVideoProperties.Type)
                {
                    return CVideoProperties.Upcast(this.passThroughProps);
                }
                else if (this.passThroughProps.GetCObjectType() == CAudioProperties.Type)
                {
                    return CAudioProperties.Upcast(this.passThroughProps);
                }
                else if (this.passThroughProps.GetCObjectType() == CSubtitleProperties.Type)
                {
                    return CSubtitleProperties.Upcast(this.passThroughProps);
                }

                return CMediaProperties.Upcast(this.passThroughProps);
            }
            return filters[filtersCount - 1].GetOutputMedia(0);
        }

        public void ReadSample(out CMediaSample outputSample, bool bBlock = true)
        {
            Result result = new ResultOK();

            if (this.filtersCount == 0)
            {
                // In pass-through this always blocks on the queue, whatever bBlock says.
                outputSample =  bufferringQueue.Dequeue();
             
                return;
            }

            int index = filtersCount - 1;

            // With bBlock false, the last filter is read without waiting for its output to be
            // ready.
            if (bBlock)
            {
                while (!filters[index].IsOutputMediaReady(0))
                {
                    filters[index].WaitForOutputMedia();
                }
            }

            result = filters[index].ReadSample(0, out outputSample);

            this.DebugSampleDurations(outputSample, index, "output");

            if (result.Failed())
            {
                CGlobalErrorReporter.ReportError(result.GetDetails());
            }
        }

        public void ShowFilterChain()
        {
            for (int i = 0; i < filtersCount; ++i)
            {
                CDibUtils.ShowProperties("           ", this.filters[i].GetInputMedia(0));
                CDibUtils.ShowProperties("           ", this.filters[i].GetOutputMedia(0));
            }
        }

        /// <summary>
        /// Consumer for the front buffer: it moves each queued sample into input 0 of the first
        /// filter, disposes it, and stops after writing the null end-of-stream sample or at the
        /// first failed write.
        /// </summary>
        private void FrontBufferReadThread()
        {
            // Assume input filter has only single input
            Result result = new ResultOK();
            CMediaSample sample = null;

            do
            {                
                sample = bufferringQueue.Dequeue();
                while (!filters[0].IsInputMediaReady(0))
                {
                    filters[0].WaitForInputMedia();
                }
                result = filters[0].WriteSample(0, sample);

                if (sample != null)
                {
                    sample.Dispose();
                }

                if (result.Failed())
                {
                    CGlobalErrorReporter.ReportError(result.GetDetails());
                    return;
                }
            } while (sample != null);
        }

      
        /// <summary>
        /// One thread per link i: it reads output 0 of filter i-1 and writes the sample to input 0
        /// of filter i, waiting on each side as needed.
        /// </summary>
        private void ReadWriteThread(object obj)
        {
            // Assume input filter has only single input
            // Assume output filter has only single output

            CMediaSample sample = null;
            int i = (int)obj;
            Result result = new ResultOK();
            while (true)
            {
                while (!filters[i-1].IsOutputMediaReady(0))
                {
                    filters[i - 1].WaitForOutputMedia();
                }

                result = filters[i - 1].ReadSample(0, out sample);
                if (result.Failed())
                {
                    CGlobalErrorReporter.ReportError(result.GetDetails());
                    // A read failure is reported and ends this link's thread.
                    return;
                }

                while (!filters[i].IsInputMediaReady(0))
                {
                    filters[i].WaitForInputMedia();
                }

                this.DebugSampleDurations(sample, i, "input");

                // A null sample is written on as well before the loop breaks, so end of stream
                // reaches every filter in turn.
                result = filters[i].WriteSample(0, sample);

                

                if (result.Failed())
                {
                    CGlobalErrorReporter.ReportError(result.GetDetails());
                    return;
                }

                if (sample != null)
                {
                    sample.Dispose();
                }

                if (sample == null || result.Failed())
                {
                    break;
                }
            }            
        }        
    }
}
