// Stand-in for the native media engine (Obratia.Dib): the caption engine (CCiem) and its caption caches.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obratia.Dib
{
    // One cached caption: where it starts and how long it lasts, in seconds, and its payload text.
    internal class CaptionEntry
    {
        public double Start;
        public double Duration;
        public string Payload;

        public CaptionEntry Copy()
        {
            return new CaptionEntry { Start = Start, Duration = Duration, Payload = Payload };
        }
    }

    internal class CaptionEntries
    {
        public readonly List<CaptionEntry> Items = new List<CaptionEntry>();

        public CaptionEntries()
        {
        }

        public CaptionEntries(CaptionEntries other)
        {
            if (other != null)
            {
                Items.AddRange(other.Items.Select(e => e.Copy()));
            }
        }

        public static double Seconds(CTimeCode tc)
        {
            return (double)tc.GetTime() / tc.GetTimeScale();
        }

        // Keeps the entries that start at or after start and before end.
        public Result Trim(CTimeCode start, CTimeCode end)
        {
            if (start == null || end == null)
            {
                return new ResultNullPointer("start or end");
            }
            double from = Seconds(start) - 1e-9;
            double to = Seconds(end) - 1e-9;
            Items.RemoveAll(e => e.Start < from || e.Start >= to);
            return new ResultOK();
        }

        public Result Shift(double seconds)
        {
            foreach (CaptionEntry entry in Items)
            {
                entry.Start += seconds;
            }
            return new ResultOK();
        }

        public Result Append(CaptionEntries other)
        {
            if (other == null)
            {
                return new ResultNullPointer("other");
            }
            Items.AddRange(other.Items.Select(e => e.Copy()));
            return new ResultOK();
        }
    }

    public class CUltCache : CObject
    {
        internal readonly CaptionEntries entries;

        internal CUltCache()
        {
            entries = new CaptionEntries();
        }

        public CUltCache(CUltCache other)
        {
            entries = new CaptionEntries(other == null ? null : other.entries);
        }

        public int GetCount()
        {
            return entries.Items.Count;
        }

        public Result Trim(CTimeCode start, CTimeCode end)
        {
            return entries.Trim(start, end);
        }

        // Moves every entry by offsetSeconds. The stand-in makes no further 23.976 adjustment.
        public Result ApplyTimingAdjustment(int mode, double offsetSeconds, int field, bool adjust23976)
        {
            return entries.Shift(offsetSeconds);
        }

        public Result Append(CUltCache other)
        {
            return entries.Append(other == null ? null : other.entries);
        }
    }

    public class CSubtitleCache : CObject
    {
        internal readonly CaptionEntries entries;

        internal CSubtitleCache()
        {
            entries = new CaptionEntries();
        }

        public CSubtitleCache(CSubtitleCache other)
        {
            entries = new CaptionEntries(other == null ? null : other.entries);
        }

        public int GetCount()
        {
            return entries.Items.Count;
        }

        public Result Trim(CTimeCode start, CTimeCode end)
        {
            return entries.Trim(start, end);
        }

        // Moves every entry by offsetSeconds.
        public Result ApplyTimingAdjustment(int mode, double offsetSeconds, int field)
        {
            return entries.Shift(offsetSeconds);
        }

        public Result Append(CSubtitleCache other)
        {
            return entries.Append(other == null ? null : other.entries);
        }
    }

    public class CCiemConfiguration : CObject
    {
        private readonly Dictionary<int, byte> inputServices = new Dictionary<int, byte>();
        private readonly Dictionary<int, byte> outputServices = new Dictionary<int, byte>();

        internal CCiemConfiguration()
        {
        }

        public Result SetTranscoderInputService(int channel, byte function)
        {
            inputServices[channel] = function;
            return new ResultOK();
        }

        public Result SetTranscoderOutputService(int channel, byte callback)
        {
            outputServices[channel] = callback;
            return new ResultOK();
        }
    }

    // Samples written to the ciem go, by their time and payload, into its ULT cache (caption
    // sources) or its subtitle cache (SourceIsCaptions false). End turns the caches back into
    // samples of the ciem's format at the output rate, read with ReadSample: video samples for
    // 608/708/SCC/MCC captions, subtitle samples otherwise.
    public class CCiem : CMediaFilter
    {
        private readonly CCiemConfiguration configuration = new CCiemConfiguration();
        private readonly List<CMediaPropertiesExtension> extensions = new List<CMediaPropertiesExtension>();
        private readonly Queue<CMediaSample> output = new Queue<CMediaSample>();
        private uint format;
        private Rational64 frameRate = new Rational64(30000, 1001);
        private CTimeCode startTimecode;
        private CUltCache ultCache = new CUltCache();
        private CSubtitleCache subtitleCache = new CSubtitleCache();

        public CCiem()
            : base(FilterType.CiemAnalyzer)
        {
        }

        public Result SetFormat(uint format)
        {
            this.format = format;
            return new ResultOK();
        }

        public Result SetFrameRate(Rational64 rate)
        {
            if (rate == null || rate.numerator <= 0 || rate.denominator <= 0)
            {
                return new ResultInvalidOperation("bad frame rate");
            }
            frameRate = new Rational64(rate.numerator, rate.denominator);
            return new ResultOK();
        }

        // The output rate: OutputFrameRate.numerator/denominator when set, else the input rate.
        public Rational64 GetFrameRate()
        {
            long numerator = 0;
            long denominator = 0;
            if (GetProperty("OutputFrameRate.numerator", ref numerator).Succeeded()
                && GetProperty("OutputFrameRate.denominator", ref denominator).Succeeded()
                && numerator > 0 && denominator > 0)
            {
                return new Rational64(numerator, denominator);
            }
            return new Rational64(frameRate.numerator, frameRate.denominator);
        }

        public CCiemConfiguration GetConfiguration()
        {
            return configuration;
        }

        public Result AddExtension(CMediaPropertiesExtension extension)
        {
            if (extension == null)
            {
                return new ResultNullPointer("extension");
            }
            extensions.Add(extension);
            return new ResultOK();
        }

        public Result SetStartTimecode(CTimeCode timecode)
        {
            if (timecode == null)
            {
                return new ResultNullPointer("timecode");
            }
            startTimecode = timecode.Copy();
            return new ResultOK();
        }

        public new Result Begin()
        {
            output.Clear();
            return base.Begin();
        }

        public Result WriteSample(CMediaSample sample)
        {
            if (sample == null)
            {
                return new ResultOK();
            }
            CaptionEntry entry = new CaptionEntry
            {
                Start = (double)sample.GetTime() / frameRate.numerator,
                Duration = (double)sample.GetCompositionDuration() / frameRate.numerator,
                Payload = sample.Payload,
            };
            if (SourceIsCaptions())
            {
                ultCache.entries.Items.Add(entry);
            }
            else
            {
                subtitleCache.entries.Items.Add(entry);
            }
            return new ResultOK();
        }

        public new Result End()
        {
            Rational64 rate = GetFrameRate();
            double framesPerSecond = rate.ToDouble();
            long startFrame = 0;
            if (GetProperty("StartFrame", ref startFrame).Failed())
            {
                double ripple = 0;
                GetProperty(CodeBookProperty.CiemAnalyzer.CaptionRippleTimecode, ref ripple);
                startFrame = (long)Math.Round(ripple * framesPerSecond);
            }
            else
            {
                // StartFrame counts frames of the rate given with SetFrameRate.
                startFrame = (long)Math.Round((double)startFrame * rate.numerator * frameRate.denominator / ((double)rate.denominator * frameRate.numerator));
            }
            bool dropFrame = OutputDropFrame(rate);
            bool captions = format == SubtitleFormat.C608 || format == SubtitleFormat.C708
                || format == SubtitleFormat.SCC || format == SubtitleFormat.MCC;
            IEnumerable<CaptionEntry> entries = SourceIsCaptions() ? ultCache.entries.Items : subtitleCache.entries.Items;
            foreach (CaptionEntry entry in entries.OrderBy(e => e.Start))
            {
                long frame = startFrame + (long)Math.Round(entry.Start * framesPerSecond);
                long frames = Math.Max(1, (long)Math.Round(entry.Duration * framesPerSecond));
                CMediaSample sample = captions
                    ? (CMediaSample)new CVideoSample(CVideoSample.I, frames * rate.denominator)
                    : new CSubtitleSample(frames * rate.denominator);
                sample.SetTime(frame * rate.denominator);
                byte[] payload = Encoding.UTF8.GetBytes(entry.Payload ?? string.Empty);
                CByteArray bytes;
                CByteArray.FromByteArray(payload, payload.Length, out bytes);
                sample.SetDataReference(new CBufferDataReference(bytes));
                CMetadata metadata = new CMetadata();
                CTimeCode tc = new CTimeCode(rate.numerator, rate.denominator, dropFrame);
                tc.FromTime(sample.GetTime());
                CTimeCodeMetadata timecode = new CTimeCodeMetadata();
                timecode.SetTimeCode(tc);
                metadata.AddElement(timecode);
                if (captions)
                {
                    metadata.AddElement(new CMetadataElement(format == SubtitleFormat.C608 ? MetadataType.C608 : MetadataType.C708, payload));
                }
                sample.SetMetadata(metadata);
                output.Enqueue(sample);
            }
            return base.End();
        }

        public Result ReadSample(ref CMediaSample sample)
        {
            if (output.Count == 0)
            {
                sample = null;
                return new ResultEndOfStream();
            }
            sample = output.Dequeue();
            return new ResultOK();
        }

        public CUltCache GetUltCache()
        {
            return ultCache;
        }

        public Result SetUltCache(CUltCache cache)
        {
            if (cache == null)
            {
                return new ResultNullPointer("cache");
            }
            ultCache = cache;
            return new ResultOK();
        }

        public CSubtitleCache GetSubtitleCache()
        {
            return subtitleCache;
        }

        public Result SetSubtitleCache(CSubtitleCache cache)
        {
            if (cache == null)
            {
                return new ResultNullPointer("cache");
            }
            subtitleCache = cache;
            return new ResultOK();
        }

        private bool SourceIsCaptions()
        {
            bool captions = true;
            GetProperty(CodeBookProperty.CiemAnalyzer.SourceIsCaptions, ref captions);
            return captions;
        }

        private bool OutputDropFrame(Rational64 rate)
        {
            bool dropFrame = false;
            if (GetProperty(CodeBookProperty.SccAnalyzer.OutputDropFrame, ref dropFrame).Succeeded())
            {
                return dropFrame;
            }
            if (GetProperty("InputDropFrame", ref dropFrame).Succeeded())
            {
                return dropFrame;
            }
            return startTimecode != null && startTimecode.IsDropFrame();
        }
    }
}
