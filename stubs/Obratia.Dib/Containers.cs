// Stand-in for the native media engine (Obratia.Dib): container readers and writers over a plain text format.
//
// The text container format (read by CContainerReader, written by CContainerWriter):
//
//   # a comment line
//   stream=subtitle              starts a stream: video, audio or subtitle (a file without it has one subtitle stream)
//   format=SCC                   the stream's format, by name in SubtitleFormat, VideoFormat or AudioFormat
//   framerate=30000/1001         frame rate as time scale / frame duration (default 30000/1001)
//   timecode=01:00:00;00         the start time code (ContainerProperty.Container.TimeCode); ';' before the frames means drop frame
//   dropframe=true               optional; otherwise taken from the start time code's separator, else true at 29.97 and 59.94
//   01:00:00;00<TAB>payload      one sample: its time code, a tab, its payload text
//
// Any other key=value line is kept as a property of the stream. Sample times count from 00:00:00:00
// in units of 1/timescale seconds; a sample lasts until the next one (the last lasts one frame). In
// a payload, "\n" stands for a line break and "\\" for a backslash.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Obratia.Dib
{
    /// <summary>
    /// Reads and writes a line-based text container. The reader's BeginIndex must run before any
    /// read. It parses the text into one TextStream per stream and turns each sample line's time
    /// code into a time. A sample's duration is the gap to the next later sample, or one frame.
    /// Samples are then handed out in order. The data and metadata calls find a sample's payload by
    /// its position in its stream, so they accept only samples that came from that stream. The
    /// writer keeps copies of the added properties and collects each media's samples. It writes the
    /// whole file in EndIndex, which fails unless BeginIndex came first.
    /// </summary>
    internal class TextStream
    {
        public string Kind = "subtitle";
        public uint Format;
        public long TimeScale = 30000;
        public long FrameDuration = 1001;
        public bool? DropFrame;
        public string StartTimeCode;
        public readonly List<KeyValuePair<string, string>> Properties = new List<KeyValuePair<string, string>>();
        public readonly List<KeyValuePair<string, string>> Lines = new List<KeyValuePair<string, string>>();
        public readonly List<CMediaSample> Samples = new List<CMediaSample>();
        public CMediaProperties MediaProperties;
        public int Next;
        public CMediaSample Current;
        public bool Ended;

        public bool IsDropFrame()
        {
            if (DropFrame.HasValue)
            {
                return DropFrame.Value;
            }
            if (!string.IsNullOrEmpty(StartTimeCode))
            {
                return StartTimeCode.Contains(";") || StartTimeCode.Contains(".");
            }
            double rate = (double)TimeScale / FrameDuration;
            return Math.Abs(rate - 29.97) < 0.01 || Math.Abs(rate - 59.94) < 0.01;
        }

        public static string Escape(string text)
        {
            return (text ?? string.Empty).Replace("\\", "\\\\").Replace("\r", "").Replace("\n", "\\n").Replace("\t", " ");
        }

        public static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    i++;
                    result.Append(text[i] == 'n' ? '\n' : text[i]);
                }
                else
                {
                    result.Append(text[i]);
                }
            }
            return result.ToString();
        }
    }

    public class CContainerDirectoryContext : CObject
    {
        internal readonly string path;

        public CContainerDirectoryContext(CString directory, CString file)
        {
            string dir = directory == null ? string.Empty : directory.GetChars();
            path = Path.Combine(dir, file == null ? string.Empty : file.GetChars());
        }
    }

    public class CContainerStreamContext : CObject
    {
        internal readonly CMemoryStream stream;

        public CContainerStreamContext(CMemoryStream stream)
        {
            this.stream = stream;
        }
    }

    public class CContainerReader : CMediaFilter
    {
        private string path;
        private byte[] memory;
        private readonly List<TextStream> streams = new List<TextStream>();

        private CContainerReader(uint format, string path)
            : base(format)
        {
            this.path = path;
        }

        public static CContainerReader Create(string path)
        {
            return Create(path, FormatFromExtension(path));
        }

        public static CContainerReader Create(CString path)
        {
            return path == null ? null : Create(path.GetChars());
        }

        public static CContainerReader Create(CString path, uint format)
        {
            return path == null ? null : Create(path.GetChars(), format);
        }

        public static CContainerReader Create(CContainerDirectoryContext context)
        {
            return context == null ? null : Create(context.path);
        }

        internal static CContainerReader Create(CMemoryStream stream)
        {
            if (stream == null)
            {
                return null;
            }
            CContainerReader reader = new CContainerReader(0, null);
            reader.memory = stream.bytes;
            return reader;
        }

        private static CContainerReader Create(string path, uint format)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            return new CContainerReader(format, path);
        }

        internal static uint FormatFromExtension(string path)
        {
            string extension = Path.GetExtension(path ?? string.Empty).TrimStart('.');
            return extension.Length == 0 ? 0 : Tables.ValueOf(typeof(ContainerFormat), extension);
        }

        public Result SetContext(CContainerStreamContext context)
        {
            if (context == null || context.stream == null)
            {
                return new ResultNullPointer("context");
            }
            memory = context.stream.bytes;
            path = null;
            return new ResultOK();
        }

        public string GetFormatName()
        {
            return Tables.ContainerName(GetCObjectType());
        }

        public Result BeginIndex()
        {
            string[] lines;
            try
            {
                lines = memory != null
                    ? Encoding.UTF8.GetString(memory).Split('\n')
                    : File.ReadAllLines(path, Encoding.UTF8);
            }
            catch (Exception e)
            {
                return new ResultError(e.Message);
            }
            streams.Clear();
            TextStream current = null;
            foreach (string raw in lines)
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                int tab = line.IndexOf('\t');
                int equals = line.IndexOf('=');
                if (current == null || (tab < 0 && equals > 0 && line.Substring(0, equals).Trim() == "stream" && current.Lines.Count + current.Properties.Count > 0))
                {
                    current = new TextStream();
                    streams.Add(current);
                }
                if (tab >= 0)
                {
                    current.Lines.Add(new KeyValuePair<string, string>(line.Substring(0, tab).Trim(), TextStream.Unescape(line.Substring(tab + 1))));
                }
                else if (equals > 0)
                {
                    Result result = SetKey(current, line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
                    if (result.Failed())
                    {
                        return result;
                    }
                }
                else
                {
                    return new ResultError("line is neither key=value nor time code and payload: " + line);
                }
            }
            foreach (TextStream stream in streams)
            {
                Result result = Build(stream);
                if (result.Failed())
                {
                    return result;
                }
            }
            TextStream first = streams.FirstOrDefault(s => !string.IsNullOrEmpty(s.StartTimeCode));
            if (first != null)
            {
                SetProperty(ContainerProperty.Container.TimeCode, new CString(first.StartTimeCode));
            }
            return new ResultOK();
        }

        public Result EndIndex()
        {
            foreach (TextStream stream in streams)
            {
                stream.Ended = true;
            }
            return new ResultOK();
        }

        public bool WaitForMedia(int timeout)
        {
            return true;
        }

        public int GetVideoMediaCount()
        {
            return Streams("video").Count;
        }

        public int GetAudioMediaCount()
        {
            return Streams("audio").Count;
        }

        public int GetSubtitleMediaCount()
        {
            return Streams("subtitle").Count;
        }

        public CVideoProperties GetVideoProperties(int index)
        {
            TextStream stream = Stream("video", index);
            return stream == null ? null : (CVideoProperties)stream.MediaProperties;
        }

        public CAudioProperties GetAudioProperties(int index)
        {
            TextStream stream = Stream("audio", index);
            return stream == null ? null : (CAudioProperties)stream.MediaProperties;
        }

        public CSubtitleProperties GetSubtitleProperties(int index)
        {
            TextStream stream = Stream("subtitle", index);
            return stream == null ? null : (CSubtitleProperties)stream.MediaProperties;
        }

        public bool IsVideoReady(int index)
        {
            return IsReady(Stream("video", index));
        }

        public bool IsAudioReady(int index)
        {
            return IsReady(Stream("audio", index));
        }

        public bool IsSubtitleReady(int index)
        {
            return IsReady(Stream("subtitle", index));
        }

        public Result ReadVideoSample(int index, out CVideoSample sample)
        {
            CMediaSample next;
            Result result = ReadNext(Stream("video", index), out next);
            sample = next as CVideoSample;
            return result;
        }

        public Result ReadAudioSample(int index, out CAudioSample sample)
        {
            CMediaSample next;
            Result result = ReadNext(Stream("audio", index), out next);
            sample = next as CAudioSample;
            return result;
        }

        // A subtitle sample comes with its time code in its metadata.
        public Result ReadSubtitleSample(int index, out CSubtitleSample sample)
        {
            TextStream stream = Stream("subtitle", index);
            CMediaSample next;
            Result result = ReadNext(stream, out next);
            sample = next as CSubtitleSample;
            if (sample != null)
            {
                AttachTimeCode(stream, sample);
            }
            return result;
        }

        public Result ReadVideoData(int index, CVideoSample sample)
        {
            return ReadData(Stream("video", index), sample);
        }

        public Result ReadAudioData(int index, CAudioSample sample)
        {
            return ReadData(Stream("audio", index), sample);
        }

        // Captions travel in the sample's metadata as well, as they do on video frames.
        public Result ReadSubtitleData(int index, CSubtitleSample sample)
        {
            TextStream stream = Stream("subtitle", index);
            Result result = ReadData(stream, sample);
            if (result.Succeeded())
            {
                if (sample.GetMetadata() == null)
                {
                    sample.SetMetadata(new CMetadata());
                }
                string payload = stream.Lines[stream.Samples.IndexOf(sample)].Value;
                sample.GetMetadata().AddElement(new CMetadataElement(MetadataType.C708, Encoding.UTF8.GetBytes(payload)));
            }
            return result;
        }

        // A video frame's metadata: its time code and its caption payload.
        public Result ReadVideoMetadata(int index, CVideoSample sample)
        {
            TextStream stream = Stream("video", index);
            if (stream == null || sample == null || sample != stream.Current)
            {
                return new ResultInvalidOperation("no current video sample");
            }
            AttachTimeCode(stream, sample);
            string payload = stream.Lines[stream.Samples.IndexOf(sample)].Value;
            sample.GetMetadata().AddElement(new CMetadataElement(MetadataType.C708, Encoding.UTF8.GetBytes(payload)));
            return new ResultOK();
        }

        private Result SetKey(TextStream stream, string key, string value)
        {
            switch (key)
            {
                case "stream":
                    if (value != "video" && value != "audio" && value != "subtitle")
                    {
                        return new ResultError("unknown stream kind: " + value);
                    }
                    stream.Kind = value;
                    break;
                case "format":
                    stream.Format = Tables.ValueOf(typeof(SubtitleFormat), value);
                    if (stream.Format == 0)
                    {
                        stream.Format = Tables.ValueOf(typeof(VideoFormat), value);
                    }
                    if (stream.Format == 0)
                    {
                        stream.Format = Tables.ValueOf(typeof(AudioFormat), value);
                    }
                    break;
                case "framerate":
                    string[] parts = value.Split('/');
                    long timeScale;
                    long frameDuration = 1;
                    if (!long.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out timeScale)
                        || (parts.Length > 1 && !long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out frameDuration))
                        || timeScale <= 0 || frameDuration <= 0)
                    {
                        return new ResultError("bad frame rate: " + value);
                    }
                    stream.TimeScale = timeScale;
                    stream.FrameDuration = frameDuration;
                    break;
                case "timecode":
                    stream.StartTimeCode = value;
                    break;
                case "dropframe":
                    stream.DropFrame = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || value == "1";
                    break;
                default:
                    stream.Properties.Add(new KeyValuePair<string, string>(key, value));
                    break;
            }
            return new ResultOK();
        }

        private Result Build(TextStream stream)
        {
            bool dropFrame = stream.IsDropFrame();
            List<long> times = new List<long>();
            foreach (KeyValuePair<string, string> line in stream.Lines)
            {
                CTimeCode tc = new CTimeCode(stream.TimeScale, stream.FrameDuration, dropFrame);
                Result result = tc.FromString(line.Key, false);
                if (result.Failed())
                {
                    return result;
                }
                times.Add(tc.GetTime());
            }
            for (int i = 0; i < times.Count; i++)
            {
                long duration = i + 1 < times.Count && times[i + 1] > times[i] ? times[i + 1] - times[i] : stream.FrameDuration;
                CMediaSample sample;
                if (stream.Kind == "video")
                {
                    sample = new CVideoSample(CVideoSample.I, duration);
                }
                else if (stream.Kind == "audio")
                {
                    sample = new CAudioSample(duration);
                }
                else
                {
                    sample = new CSubtitleSample(duration);
                }
                sample.SetTime(times[i]);
                stream.Samples.Add(sample);
            }

            CMediaProperties properties;
            if (stream.Kind == "video")
            {
                CVideoProperties video = new CVideoProperties();
                video.SetFrameRate(new Rational64(stream.TimeScale, stream.FrameDuration));
                properties = video;
            }
            else if (stream.Kind == "audio")
            {
                properties = new CAudioProperties();
                properties.SetTimeScale(stream.TimeScale);
            }
            else
            {
                properties = new CSubtitleProperties();
                properties.SetTimeScale(stream.TimeScale);
            }
            properties.SetFormat(stream.Format);
            if (stream.Samples.Count > 0)
            {
                CMediaSample last = stream.Samples[stream.Samples.Count - 1];
                properties.SetDuration(last.GetTime() + last.GetDuration() - stream.Samples[0].GetTime());
            }
            foreach (KeyValuePair<string, string> property in stream.Properties)
            {
                properties.SetProperty(property.Key, property.Value);
            }
            stream.MediaProperties = properties;
            return new ResultOK();
        }

        private List<TextStream> Streams(string kind)
        {
            return streams.Where(s => s.Kind == kind).ToList();
        }

        private TextStream Stream(string kind, int index)
        {
            List<TextStream> list = Streams(kind);
            return index >= 0 && index < list.Count ? list[index] : null;
        }

        // Ready while the index is open: the next read returns at once, with a sample or, after
        // the last one, with no sample and end of stream (as the engine reports a finished track).
        private static bool IsReady(TextStream stream)
        {
            return stream != null && !stream.Ended;
        }

        private static Result ReadNext(TextStream stream, out CMediaSample sample)
        {
            if (stream == null)
            {
                sample = null;
                return new ResultInvalidOperation("no such stream");
            }
            if (stream.Ended || stream.Next >= stream.Samples.Count)
            {
                sample = null;
                return new ResultEndOfStream();
            }
            sample = stream.Samples[stream.Next++];
            stream.Current = sample;
            return new ResultOK();
        }

        private static Result ReadData(TextStream stream, CMediaSample sample)
        {
            if (stream == null || sample == null)
            {
                return new ResultNullPointer("stream or sample");
            }
            int index = stream.Samples.IndexOf(sample);
            if (index < 0)
            {
                return new ResultInvalidOperation("the sample was not read from this stream");
            }
            CByteArray bytes;
            byte[] payload = Encoding.UTF8.GetBytes(stream.Lines[index].Value);
            CByteArray.FromByteArray(payload, payload.Length, out bytes);
            sample.SetDataReference(new CBufferDataReference(bytes));
            return new ResultOK();
        }

        private static void AttachTimeCode(TextStream stream, CMediaSample sample)
        {
            CTimeCode tc = new CTimeCode(stream.TimeScale, stream.FrameDuration, stream.IsDropFrame());
            tc.FromTime(sample.GetTime());
            CTimeCodeMetadata element = new CTimeCodeMetadata();
            element.SetTimeCode(tc);
            if (sample.GetMetadata() == null)
            {
                sample.SetMetadata(new CMetadata());
            }
            sample.GetMetadata().RemoveElement(CTimeCodeMetadata.Type);
            sample.GetMetadata().AddElement(element);
        }
    }

    public class CContainerWriter : CMediaFilter
    {
        private readonly string path;
        private readonly List<KeyValuePair<string, CMediaProperties>> media = new List<KeyValuePair<string, CMediaProperties>>();
        private readonly Dictionary<int, List<CMediaSample>> written = new Dictionary<int, List<CMediaSample>>();
        private bool indexing;

        internal CContainerWriter(string path, uint format)
            : base(format)
        {
            this.path = path;
        }

        public static CContainerWriter Create(CString path, uint format)
        {
            if (CString.IsNullOrEmpty(path))
            {
                return null;
            }
            return new CContainerWriter(path.GetChars(), format);
        }

        public string GetFormatName()
        {
            return Tables.ContainerName(GetCObjectType());
        }

        public Result AddVideoMedia(CVideoProperties properties)
        {
            return AddMedia("video", properties);
        }

        public Result AddAudioMedia(CAudioProperties properties)
        {
            return AddMedia("audio", properties);
        }

        public Result AddSubtitleMedia(CSubtitleProperties properties)
        {
            return AddMedia("subtitle", properties);
        }

        public int GetVideoMediaCount()
        {
            return media.Count(m => m.Key == "video");
        }

        public int GetAudioMediaCount()
        {
            return media.Count(m => m.Key == "audio");
        }

        public int GetSubtitleMediaCount()
        {
            return media.Count(m => m.Key == "subtitle");
        }

        public Result BeginIndex()
        {
            written.Clear();
            indexing = true;
            return new ResultOK();
        }

        public Result WriteVideoSample(int index, CVideoSample sample)
        {
            return Write("video", index, sample);
        }

        public Result WriteAudioSample(int index, CAudioSample sample)
        {
            return Write("audio", index, sample);
        }

        public Result WriteSubtitleSample(int index, CSubtitleSample sample)
        {
            return Write("subtitle", index, sample);
        }

        // Writes the file: each stream's keys, then one line per sample.
        public Result EndIndex()
        {
            if (!indexing)
            {
                return new ResultInvalidOperation("EndIndex without BeginIndex");
            }
            indexing = false;
            StringBuilder text = new StringBuilder();
            for (int m = 0; m < media.Count; m++)
            {
                string kind = media[m].Key;
                CMediaProperties properties = media[m].Value;
                long timeScale;
                long frameDuration;
                Rate(properties, out timeScale, out frameDuration);
                bool dropFrame = DropFrame(properties, timeScale, frameDuration);
                List<CMediaSample> samples;
                written.TryGetValue(m, out samples);
                samples = samples ?? new List<CMediaSample>();

                text.Append("stream=").Append(kind).Append('\n');
                string format = Tables.NameOf(typeof(SubtitleFormat), properties.GetFormat())
                    ?? Tables.NameOf(typeof(VideoFormat), properties.GetFormat())
                    ?? Tables.NameOf(typeof(AudioFormat), properties.GetFormat());
                if (format != null)
                {
                    text.Append("format=").Append(format).Append('\n');
                }
                text.Append("framerate=").Append(timeScale).Append('/').Append(frameDuration).Append('\n');
                if (samples.Count > 0)
                {
                    text.Append("timecode=").Append(Label(samples[0], timeScale, frameDuration, dropFrame)).Append('\n');
                }
                text.Append("dropframe=").Append(dropFrame ? "true" : "false").Append('\n');
                foreach (CMediaSample sample in samples)
                {
                    text.Append(Label(sample, timeScale, frameDuration, dropFrame)).Append('\t')
                        .Append(TextStream.Escape(sample.Payload)).Append('\n');
                }
            }
            try
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
            }
            catch (Exception e)
            {
                return new ResultError(e.Message);
            }
            return new ResultOK();
        }

        private Result AddMedia(string kind, CMediaProperties properties)
        {
            if (properties == null)
            {
                return new ResultNullPointer("properties");
            }
            media.Add(new KeyValuePair<string, CMediaProperties>(kind, properties.Copy()));
            return new ResultOK();
        }

        private Result Write(string kind, int index, CMediaSample sample)
        {
            int position = -1;
            for (int m = 0, n = 0; m < media.Count; m++)
            {
                if (media[m].Key == kind && n++ == index)
                {
                    position = m;
                    break;
                }
            }
            if (position < 0)
            {
                return new ResultInvalidOperation("no " + kind + " media " + index);
            }
            if (sample == null)
            {
                return new ResultOK();
            }
            List<CMediaSample> samples;
            if (!written.TryGetValue(position, out samples))
            {
                samples = new List<CMediaSample>();
                written[position] = samples;
            }
            samples.Add(sample);
            return new ResultOK();
        }

        // A video stream's rate is its frame rate; a stream that has only a time scale is read as
        // a 1001 rate above 1000 (30000 gives 30000/1001), else as whole frames.
        private static void Rate(CMediaProperties properties, out long timeScale, out long frameDuration)
        {
            timeScale = properties.GetTimeScale() > 0 ? properties.GetTimeScale() : 30000;
            CVideoProperties video = properties as CVideoProperties;
            if (video != null && video.GetFrameDuration() > 0)
            {
                frameDuration = video.GetFrameDuration();
            }
            else
            {
                frameDuration = timeScale > 1000 ? 1001 : 1;
            }
        }

        private bool DropFrame(CMediaProperties properties, long timeScale, long frameDuration)
        {
            bool dropFrame = false;
            if (GetProperty(ContainerProperty.SccContainerWriter.DropFrame, ref dropFrame).Succeeded())
            {
                return dropFrame;
            }
            if (properties.GetProperty(ContainerProperty.SccContainerWriter.DropFrame, ref dropFrame).Succeeded())
            {
                return dropFrame;
            }
            double rate = (double)timeScale / frameDuration;
            return Math.Abs(rate - 29.97) < 0.01 || Math.Abs(rate - 59.94) < 0.01;
        }

        private static string Label(CMediaSample sample, long timeScale, long frameDuration, bool dropFrame)
        {
            CTimeCode tc = new CTimeCode(timeScale, frameDuration, dropFrame);
            tc.FromTime(sample.GetTime());
            return tc.Label();
        }
    }

    public class CPackage : CContainerWriter
    {
        internal CPackage(string path, uint format)
            : base(path, format)
        {
        }
    }

    public class CIndexerTraverser : CObject
    {
        private readonly CContainerReader reader;

        internal CIndexerTraverser(CContainerReader reader)
        {
            this.reader = reader;
        }

        public Result ReadSubtitleSample(int index, ref CSubtitleSample sample)
        {
            CSubtitleSample next;
            Result result = reader.ReadSubtitleSample(index, out next);
            if (next != null)
            {
                reader.ReadSubtitleData(index, next);
            }
            sample = next;
            return result;
        }
    }
}
