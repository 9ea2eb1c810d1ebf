/*
 * Holds a bounded queue of media samples between a producer that calls Submit and a worker thread,
 * started by Start, that runs DequeueThread and writes each sample to the registered targets.
 * Submit blocks while the queue exceeds any enabled cap on seconds, sample count or bytes, and
 * both sides update those counters while holding the monitor on the samples queue. A null sample
 * ends the stream: the worker stops, sets EndOfStream and sends the targets a final null write.
 * Targets must be added before Start, because Start creates the worker only when at least one
 * target exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;

using Obratia.Dib;
using Obratia.Soa.Media;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class StreamModel
    {
        /// <summary>
        /// Unset, true or false; unset is kept apart so HavePreanalysisMode can report whether a
        /// value was ever assigned.
        /// </summary>
        private bool? preanalysisMode;
        private bool disallowPreanalysisMode = false;
        public bool DisallowPreanalysisMode { get { return disallowPreanalysisMode; } set { disallowPreanalysisMode = value; } }
        public bool HavePreanalysisMode { get { return preanalysisMode.HasValue; } }
        public bool PreanalysisMode
        {
            // Returns true when unset or set to true and false when set to false, but false in
            // every case once DisallowPreanalysisMode is true.
            get { return disallowPreanalysisMode ? false : (preanalysisMode == false) ? false : true; }
            set { preanalysisMode = value; }
        }

        /// <summary>
        /// A cap of zero turns that limit off, because Submit tests each cap only when it is
        /// greater than zero.
        /// </summary>
        public static StreamModel Create(Obratia.Soa.Vocabulary.Stream stream, int maxSamples, double maxSeconds = 0.0, long maxBytes = 0)
        {
            return new StreamModel(stream.Identifier, maxSamples, maxSeconds, maxBytes) { stream = stream };
        }

        /// <summary>
        /// A value of -1 means counting has not begun; the first UpdateFramesPerSecond call starts
        /// the stopwatch.
        /// </summary>
        private int framesPerSecondCounter = -1;
        private Stopwatch framePerSecondStopwatch = new Stopwatch();
        /// <summary>
        /// Runs only while one sample is being distributed and is reset afterwards, so DequeueStall
        /// reports time spent in the current distribution.
        /// </summary>
        private Stopwatch dequeueStallStopwatch = new Stopwatch();

        private class TargetInfo
        {
            public IStreamTarget target;

            /// <summary>
            /// Cleared when the target returns RC_NoMoreDataNeeded; after that the target receives
            /// only the null end marker.
            /// </summary>
            public bool bDownstreamNeedsData = true;
        }

        /// <summary>
        /// Also serves as the monitor object that guards the queue and the duration and byte
        /// counters.
        /// </summary>
        private Queue<Obratia.Dib.CMediaSample> samples = new Queue<Obratia.Dib.CMediaSample>();

        private List<TargetInfo> targets = new List<TargetInfo>();

        private Obratia.Dib.CMediaProperties properties;

        private Thread thread;

        private int maxSamples;
        private double maxSeconds;
        /// <summary>
        /// Seconds of queued media, kept only when maxSeconds is nonzero and properties are set.
        /// </summary>
        private double queueDuration = 0;

        private long byteCount = 0;
        private long maxBytes = 0;

        private Obratia.Soa.Vocabulary.Stream stream = null;

        private StreamModel(Guid identifier, int maxSamples, double maxSeconds, long maxBytes)
        {
            this.maxSamples = maxSamples;
            this.maxSeconds = maxSeconds;
            this.maxBytes = maxBytes;
        }

        /// <summary>
        /// Sum of dequeued sample durations in timescale units.
        /// </summary>
        long elapsed;

        int totalFrames = 0;

        int framesPerSecond;
        
        bool endOfStream = false;

        bool emptyStream = false;

        /// <summary>
        /// A long so that Interlocked.Read and Interlocked.Decrement can be used when the worker
        /// lowers it.
        /// </summary>
        long activeTargets = 0;

        /// <summary>
        /// Number of one-second waits in the Submit call currently in progress; reset to zero once
        /// a sample is enqueued.
        /// </summary>
        int enqueueStall = 0;

        Obratia.Soa.Vocabulary.MessageList messages = null;

        public void MarkAsEmpty()
        {
            emptyStream = true;
            // The null marker is queued even with no targets, because Submit drops only non-null
            // samples in that case.
            Submit(null);
        }

        public bool EmptyStream { get { return emptyStream; } }

        /// <summary>
        /// Looks up the stream's own parameter first and then the selected codec's; a disabled
        /// parameter yields null, and so does a missing stream.
        /// </summary>
        public Parameter this[Guid identifier]
        {
            get
            {
                Parameter prop = null;

                if (stream == null) return null;

                prop = stream[identifier];
                if (prop == null && stream.SelectedCodec != null)
                    prop = stream.SelectedCodec[identifier];

                if (prop != null && !prop.Enabled) return null;

                return prop;                
            }
        }

        public IEnumerable<Filter> EnabledFilters
        {
            get { return stream.EnabledFilters; }
        }

        public String Name
        {
            get { return stream.Name; }
        }

        public Guid Identifier
        {
            get { return stream.Identifier; }
        }

        public void InitializeAutoStream()
        {
            // Appends the identifier each time it is called, so a second call adds it again.
            stream.Name = stream.Name + stream.Identifier.ToString();
        }

        public void AddTarget(IStreamTarget target)
        {
            var ti = new TargetInfo();
            ti.target = target;
            targets.Add(ti);
            ++activeTargets;
        }

        public Obratia.Soa.Vocabulary.EssenceType Essence
        {
            get
            {
                if (stream == null)
                {
                    if (properties is CVideoProperties) return Obratia.Soa.Vocabulary.EssenceType.Video;
                    if (properties is CAudioProperties) return Obratia.Soa.Vocabulary.EssenceType.Audio;
                    if (properties is CSubtitleProperties) return Obratia.Soa.Vocabulary.EssenceType.Subtitle;
                }

                return stream.Essence;
            }
        }

        public int FramesPerSecond
        {
            get
            {
                // After more than 5 seconds without a recalculation the rate is recomputed, so it
                // falls when samples stop arriving.
                if (framePerSecondStopwatch.Elapsed.TotalMilliseconds > 5000)
                    UpdateFramesPerSecond(true);

                return framesPerSecond;
            }
        }

        void UpdateFramesPerSecond(bool force)
        {
            if (framesPerSecondCounter == -1)
            {
                framesPerSecondCounter = 0;
                framePerSecondStopwatch.Start();
            }

            // The counter is tested before it is incremented, so a window closes on its 102nd
            // call; for example, 102 calls over 2000 ms give 102*1000/2000 = 51.
            if (framesPerSecondCounter++ > 100 || force)
            {
                // Skipped when under one millisecond has passed, which leaves the previous rate in
                // place and avoids a division by zero.
                if ((int)framePerSecondStopwatch.Elapsed.TotalMilliseconds > 0)
                    framesPerSecond = framesPerSecondCounter * 1000 / (int)framePerSecondStopwatch.Elapsed.TotalMilliseconds;

                framesPerSecondCounter = 0;
                framePerSecondStopwatch.Reset();
                framePerSecondStopwatch.Start();
            }            
        }

        public int StreamIndex
        {
            get
            {
                if (stream == null) return 0;
                byte[] guidBytes = stream.Identifier.ToByteArray();
                // Fifth byte of the identifier's byte array, in the range 0 to 255.
                return guidBytes[4];
            }
        }

        public void Submit(Obratia.Dib.CMediaSample sample)
        {
            // Counted toward the frame rate even when the sample is then dropped.
            UpdateFramesPerSecond(false);

            if (targets.Count == 0 && sample != null) return;

            Monitor.Enter(samples);
            // Caps are strict and are checked before enqueueing, so the queue can pass a cap by
            // one; with maxSamples 10 a sample is still accepted while 10 are queued. The null
            // marker waits under the same caps.
            while ((maxSeconds > 0 && queueDuration > maxSeconds) || (maxSamples > 0 && samples.Count > maxSamples) || (maxBytes > 0 && byteCount > maxBytes))
            {
                Monitor.Wait(samples, 1000);
                ++enqueueStall;
            }

            samples.Enqueue(sample);

            if (sample != null && properties != null)
            {
                if (maxSeconds != 0)
                {
                    // For example, a duration of 1001 with a timescale of 30000 adds about 0.0334
                    // seconds.
                    queueDuration += (double)sample.GetDuration() / (double)properties.GetTimeScale();
                }

                if (sample.HasDataReference())
                {
                    CLockedDataReference dataRef = sample.GetLockedDataReference();
                    byteCount += dataRef.GetLength();
                    dataRef.Dispose();
                }
            }

            enqueueStall = 0;

            // Wakes the worker if it is waiting for a sample.
            Monitor.Pulse(samples);
            Monitor.Exit(samples);
        }

        public bool DownstreamNeedsData()
        {
            return Interlocked.Read(ref activeTargets) > 0;
        }

        /// <summary>
        /// Returns null when there are no targets; otherwise returns the worker thread so the
        /// caller can join it.
        /// </summary>
        public Thread Start()
        {
            if (targets.Count > 0)
            {
                thread = new Thread(DequeueThread);
                thread.Name = Name + " DequeueThread";
                thread.Start();
            }

            return thread;
        }

        public bool EndOfStream { get { return endOfStream; } }

        public bool HasTargets { get { return targets.Count() > 0; } }

        public List<IStreamTarget> Targets { get { return targets.Select(ti => ti.target).ToList(); } }

        void DistributeSample(Obratia.Dib.CMediaSample sample)
        {
            MessageList output = null;
            foreach (var trg in targets)
            {
                // The null marker goes to every target, including those that asked for no more
                // data.
                if (sample == null || trg.bDownstreamNeedsData)
                {
                    TResult result = trg.target.Write(this, sample, out output);
                    ErrorUtils.CheckMessage(Name, "output", "write", result, ref output);

                    if (result.resultCode == TResult.EResultCodes.RC_NoMoreDataNeeded)
                    {
                        trg.bDownstreamNeedsData = false;
                        // Interlocked keeps the count consistent for DownstreamNeedsData readers
                        // on other threads.
                        Interlocked.Decrement(ref activeTargets);
                    }

                    // Keeps the first target's messages; a later target that reports none does
                    // not replace them.
                    if (messages == null || messages.Count == 0)
                        messages = output;
                }
            }
        }

        public Obratia.Soa.Vocabulary.MessageList Messages { get { return messages; } }

        /// <summary>
        /// Worker loop: pops samples until the null terminator arrives, then sends targets one
        /// final null write unless a target has reported messages.
        /// </summary>
        public void DequeueThread()
        {
            while (true)
            {
                CMediaSample sample = null;

                Monitor.Enter(samples);
                while (samples.Count == 0)
                {
                    // The one-second timeout makes the worker re-check the queue even if no pulse
                    // arrives.
                    Monitor.Wait(samples, 1000);
                }

                sample = samples.Dequeue();

                if (sample != null && properties != null)
                {
                    if (maxSeconds != 0)
                    {
                        queueDuration -= (double)sample.GetDuration() / (double)properties.GetTimeScale();
                    }

                    if (sample.HasDataReference())
                    {
                        CLockedDataReference dataRef = sample.GetLockedDataReference();
                        byteCount -= dataRef.GetLength();
                        dataRef.Dispose();
                    }
                }

                // Wakes a producer that is blocked on a cap.
                Monitor.Pulse(samples);
                Monitor.Exit(samples);

                // The null marker ends the loop and is not disposed.
                if (sample == null)
                    break;

                dequeueStallStopwatch.Start();

                // Once a target has reported messages, the rest of the queue is only drained and
                // disposed, so a producer held back by a cap is never left waiting.
                if (Messages == null || Messages.Count == 0)
                    DistributeSample(sample);

                dequeueStallStopwatch.Reset();

                // Counted even when the sample was not distributed, so Progress and
                // PercentComplete keep advancing while the queue drains.
                elapsed += sample.GetDuration();
                ++totalFrames;

                sample.Dispose();
            }

            // Set before the final null write, so targets see EndOfStream as true during that
            // write.
            endOfStream = true;

            if (properties != null)
                Console.WriteLine("Stream {0}, Timescale {1}, Duration {2}, Elapsed {3}", Name, properties.GetTimeScale(), properties.GetDuration(), elapsed);

            if (Messages == null || Messages.Count == 0)
                DistributeSample(null);
        }

        public CMediaProperties Properties
        {
            get { return properties; }
            set
            {
                properties = value;
            }
        }

        public void Begin(Obratia.Soa.Vocabulary.MessageList messages)
        {
            // Every target is initialized before any target begins, and Begin passes the current
            // properties, so Properties should be set before Begin is called.
            foreach (var target in targets.Select(t => t.target))
            {
                target.Initialize(this, messages);
            }
            foreach (var target in targets.Select(t => t.target))
            {
                target.Begin(this, properties, messages);
            }
        }

        public void Invalidate()
        {
            // Only targets that implement IAutoStreamTarget are invalidated; the others are
            // skipped.
            foreach (var autoTarget in targets.Select(t => t.target).OfType<IAutoStreamTarget>())
            {
                autoTarget.Invalidate(this);
            }
        }

        public int PercentComplete
        {
            get
            {
                if (properties == null || properties.GetDuration() == 0)
                    return 0;
                // Integer arithmetic on timescale units; elapsed 45000 of a 90000 duration gives
                // 50.
                return (int)(elapsed * 100 / properties.GetDuration());
            }
        }

        public double Duration
        {
            get
            {
                if (properties == null)
                    return 0;
                // For example, a duration of 900000 with a timescale of 30000 is 30 seconds.
                return (double)properties.GetDuration() / (double)properties.GetTimeScale();
            }
        }

        public double Progress
        {
            get
            {
                if (properties == null)
                    return 0;
                return (double)elapsed / (double)properties.GetTimeScale();
            }
        }

        /// <summary>
        /// Truncated to whole seconds of the distribution currently in progress.
        /// </summary>
        public int DequeueStall { get { return (int)dequeueStallStopwatch.Elapsed.TotalSeconds; } }

        public int EnqueueStall { get { return enqueueStall; } }

        public int TotalFrames
        {
            get { return totalFrames; }
        }
  
    }
}
