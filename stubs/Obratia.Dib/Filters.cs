// Stand-in for the native media engine (Obratia.Dib): media filters; each passes its samples through unchanged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obratia.Dib
{
    // A filter is a property bag that keeps the properties set on it; it takes its input media and
    // hands every sample written to input i back, unchanged, from output i. A null sample marks the
    // end of the stream.
    public class CMediaFilter : CProperties
    {
        public delegate int GetInputSample(IntPtr outputSample, int index, IntPtr context1, IntPtr context2);

        private readonly uint filterType;
        private readonly List<CMediaProperties> inputs = new List<CMediaProperties>();
        private readonly List<CMediaProperties> outputs = new List<CMediaProperties>();
        private readonly Dictionary<int, Queue<CMediaSample>> queues = new Dictionary<int, Queue<CMediaSample>>();
        private readonly HashSet<int> ended = new HashSet<int>();
        private uint outputFormat;
        private bool begun;
        private GetInputSample inputCallback;
        private IntPtr callbackContext1;
        private IntPtr callbackContext2;

        internal CMediaFilter(uint filterType)
        {
            this.filterType = filterType;
        }

        public override uint GetCObjectType()
        {
            return filterType;
        }

        public Result AddInputMedia(CMediaProperties properties)
        {
            if (properties == null)
            {
                return new ResultNullPointer("properties");
            }
            inputs.Add(properties.Copy());
            RebuildOutputs();
            return new ResultOK();
        }

        public int GetInputMediaCount()
        {
            return inputs.Count;
        }

        public CMediaProperties GetInputMedia(int index)
        {
            return index >= 0 && index < inputs.Count ? inputs[index] : null;
        }

        public CMediaProperties GetOutputMedia(int index)
        {
            return index >= 0 && index < outputs.Count ? outputs[index] : null;
        }

        public Result SetOutputFormat(uint format)
        {
            outputFormat = format;
            RebuildOutputs();
            return new ResultOK();
        }

        public uint GetOutputFormat()
        {
            return outputFormat != 0 ? outputFormat : (inputs.Count > 0 ? inputs[0].GetFormat() : 0);
        }

        public Result SetGetInputSample(GetInputSample callback, IntPtr context1, IntPtr context2)
        {
            inputCallback = callback;
            callbackContext1 = context1;
            callbackContext2 = context2;
            return new ResultOK();
        }

        public Result Begin()
        {
            RebuildOutputs();
            begun = true;
            ended.Clear();
            return new ResultOK();
        }

        public Result End()
        {
            foreach (int index in queues.Keys.ToList())
            {
                ended.Add(index);
            }
            begun = false;
            return new ResultOK();
        }

        public Result Flush()
        {
            foreach (Queue<CMediaSample> queue in queues.Values)
            {
                queue.Clear();
            }
            return new ResultOK();
        }

        public bool IsInputMediaReady(int index)
        {
            return begun && !ended.Contains(index);
        }

        public bool IsOutputMediaReady(int index)
        {
            return Queue(index).Count > 0 || ended.Contains(index);
        }

        public Result WaitForInputMedia()
        {
            return new ResultOK();
        }

        public Result WaitForOutputMedia()
        {
            return new ResultOK();
        }

        public Result WriteSample(int index, CMediaSample sample)
        {
            if (sample == null)
            {
                ended.Add(index);
                return new ResultOK();
            }
            Queue(index).Enqueue(Pass(sample));
            return new ResultOK();
        }

        public Result ReadSample(int index, out CMediaSample sample)
        {
            Queue<CMediaSample> queue = Queue(index);
            if (queue.Count > 0)
            {
                sample = queue.Dequeue();
                return new ResultOK();
            }
            sample = null;
            return ended.Contains(index) ? (Result)new ResultEndOfStream() : new ResultFalse();
        }

        // The sample as it leaves the filter: the same sample.
        internal virtual CMediaSample Pass(CMediaSample sample)
        {
            return sample;
        }

        internal Result SetInput(CMediaProperties properties)
        {
            if (properties == null)
            {
                return new ResultNullPointer("properties");
            }
            inputs.Clear();
            inputs.Add(properties.Copy());
            RebuildOutputs();
            return new ResultOK();
        }

        internal Result ReadTyped<T>(int index, out T sample) where T : CMediaSample
        {
            CMediaSample next;
            Result result = ReadSample(index, out next);
            sample = next as T;
            return result;
        }

        private Queue<CMediaSample> Queue(int index)
        {
            Queue<CMediaSample> queue;
            if (!queues.TryGetValue(index, out queue))
            {
                queue = new Queue<CMediaSample>();
                queues[index] = queue;
            }
            return queue;
        }

        protected virtual CMediaProperties OutputFor(CMediaProperties input)
        {
            return input.Copy();
        }

        private void RebuildOutputs()
        {
            outputs.Clear();
            foreach (CMediaProperties input in inputs)
            {
                CMediaProperties output = OutputFor(input);
                if (outputFormat != 0)
                {
                    output.SetFormat(outputFormat);
                }
                outputs.Add(output);
            }
        }
    }

    public interface CVideoTransformFilterInherit
    {
        Result SetInputProperties(CVideoProperties properties);

        Result SetOutputFormat(uint format);

        CMediaProperties GetOutputProperties();
    }

    public class CVideoFilter : CMediaFilter
    {
        internal CVideoFilter(uint filterType)
            : base(filterType)
        {
        }

        public Result SetInputProperties(CVideoProperties properties)
        {
            return SetInput(properties);
        }

        public Result WriteSample(CVideoSample sample)
        {
            return WriteSample(0, sample);
        }

        public Result ReadSample(out CVideoSample sample)
        {
            return ReadTyped(0, out sample);
        }

        public Result ReadSample(int index, out CVideoSample sample)
        {
            return ReadTyped(index, out sample);
        }
    }

    public class CVideoConverter : CVideoFilter, CVideoTransformFilterInherit
    {
        internal CVideoConverter(uint filterType)
            : base(filterType)
        {
        }

        public CVideoProperties GetOutputProperties()
        {
            return GetOutputMedia(0) as CVideoProperties;
        }

        CMediaProperties CVideoTransformFilterInherit.GetOutputProperties()
        {
            return GetOutputProperties();
        }

        // A converter takes every uncompressed format.
        public CFourList GetInputFormats()
        {
            CFourList formats = new CFourList();
            foreach (System.Reflection.FieldInfo field in typeof(VideoFormat).GetFields())
            {
                if (field.IsLiteral && (field.Name.StartsWith("Packed") || field.Name.StartsWith("Planar")))
                {
                    formats.AddValue((uint)field.GetRawConstantValue());
                }
            }
            return formats;
        }

        // Non-zero when the converter takes media of these properties.
        public int Evaluate(CVideoProperties properties)
        {
            return properties != null && properties.GetFormat() != 0 ? 1 : 0;
        }
    }

    public class CVideoCompressor : CVideoFilter, CVideoTransformFilterInherit
    {
        internal CVideoCompressor(uint filterType)
            : base(filterType)
        {
        }

        public CMediaProperties GetOutputProperties()
        {
            return GetOutputMedia(0);
        }
    }

    public class CVideoFanOutCompressor : CVideoCompressor
    {
        internal CVideoFanOutCompressor(uint filterType)
            : base(filterType)
        {
        }
    }

    public class CVideoDecompressor : CVideoFilter, CVideoTransformFilterInherit
    {
        internal CVideoDecompressor(uint filterType)
            : base(filterType)
        {
        }

        public CVideoProperties GetOutputProperties()
        {
            return GetOutputMedia(0) as CVideoProperties;
        }

        CMediaProperties CVideoTransformFilterInherit.GetOutputProperties()
        {
            return GetOutputProperties();
        }

        // A pass-through decompressor gives out its input's format.
        public CFourList GetOutputFormats()
        {
            CFourList formats = new CFourList();
            CMediaProperties input = GetInputMedia(0);
            if (input != null)
            {
                formats.AddValue(input.GetFormat());
            }
            return formats;
        }

        public uint GetOutputFormat(int index)
        {
            uint format;
            GetOutputFormats().GetValue(index, out format);
            return format;
        }

        public bool IsType(uint filterType)
        {
            return GetCObjectType() == filterType;
        }
    }

    public class CAudioConverter : CMediaFilter
    {
        internal CAudioConverter(uint filterType)
            : base(filterType)
        {
        }

        public Result SetInputProperties(CAudioProperties properties)
        {
            return SetInput(properties);
        }

        public CAudioProperties GetOutputProperties()
        {
            return GetOutputMedia(0) as CAudioProperties;
        }
    }

    public class CAudioFanInConverter : CAudioConverter
    {
        internal CAudioFanInConverter(uint filterType)
            : base(filterType)
        {
        }

        public Result WriteSample(int index, CAudioSample sample)
        {
            return WriteSample(index, (CMediaSample)sample);
        }

        public Result ReadSample(ref CAudioSample sample)
        {
            return ReadTyped(0, out sample);
        }
    }

    public class CAudioCompressor : CMediaFilter
    {
        internal CAudioCompressor(uint filterType)
            : base(filterType)
        {
        }

        public Result WriteSample(CAudioSample sample)
        {
            return WriteSample(0, sample);
        }

        public Result ReadSample(out CAudioSample sample)
        {
            return ReadTyped(0, out sample);
        }
    }

    public class CAudioDecompressor : CMediaFilter
    {
        internal CAudioDecompressor(uint filterType)
            : base(filterType)
        {
        }

        public Result SetInputProperties(CAudioProperties properties)
        {
            return SetInput(properties);
        }

        public CAudioProperties GetOutputProperties()
        {
            return GetOutputMedia(0) as CAudioProperties;
        }

        public CFourList GetOutputFormats()
        {
            CFourList formats = new CFourList();
            CMediaProperties input = GetInputMedia(0);
            if (input != null)
            {
                formats.AddValue(input.GetFormat());
            }
            return formats;
        }

        public Result WriteSample(CAudioSample sample)
        {
            return WriteSample(0, sample);
        }

        public Result ReadSample(out CAudioSample sample)
        {
            return ReadTyped(0, out sample);
        }
    }

    public class CMetadataConverter : CMediaFilter
    {
        private CMediaSample pendingUnit;

        internal CMetadataConverter(uint filterType)
            : base(filterType)
        {
        }

        public Result SetInputProperties(CVideoProperties properties)
        {
            return SetInput(properties);
        }

        public CVideoProperties GetInputProperties()
        {
            return GetInputMedia(0) as CVideoProperties;
        }

        public Result WriteSample(CMediaSample sample)
        {
            return WriteSample(0, sample);
        }

        public Result ReadSample(out CMediaSample sample)
        {
            return ReadSample(0, out sample);
        }

        // A unit written to input 1 is held; the next frame written to input 0 comes out carrying
        // the unit's metadata. Without a held unit a frame gives no output.
        public Result Convert(CMediaSample input, int inputIndex, ref CMediaSample output, ref int actionNeeded)
        {
            actionNeeded = 0;
            if (inputIndex != 0)
            {
                pendingUnit = input;
                return new ResultOK();
            }
            if (input == null || pendingUnit == null)
            {
                output = null;
                return new ResultFalse();
            }
            CMetadata metadata = new CMetadata();
            if (input.GetMetadata() != null)
            {
                metadata.Merge(input.GetMetadata());
            }
            if (pendingUnit.GetMetadata() != null)
            {
                metadata.Merge(pendingUnit.GetMetadata());
            }
            output = input;
            output.SetMetadata(metadata);
            pendingUnit = null;
            return new ResultOK();
        }
    }

    // An analyzer hands back each sample written to it as a sample of its output kind: a subtitle
    // sample when the output format is a subtitle format other than the in-picture 608/708
    // captions, else a video sample.
    public class CMetadataAnalyzer : CMediaFilter
    {
        // Analysis results stay in the cache; ResetCache rewinds the reading position to the first.
        private readonly List<CMediaSample> results = new List<CMediaSample>();
        private int next;

        internal CMetadataAnalyzer(uint filterType)
            : base(filterType)
        {
        }

        public Result SetInputProperties(CVideoProperties properties)
        {
            return SetInput(properties);
        }

        public CVideoProperties GetInputProperties()
        {
            return GetInputMedia(0) as CVideoProperties;
        }

        // Caption and subtitle outputs are described by subtitle properties, video outputs by
        // video properties.
        public CMediaProperties GetOutputProperties()
        {
            return GetOutputMedia(0);
        }

        protected override CMediaProperties OutputFor(CMediaProperties input)
        {
            return IsSubtitleOutput() ? new CSubtitleProperties(input) : input.Copy();
        }

        private bool IsSubtitleOutput()
        {
            uint format = GetOutputFormat();
            return Tables.NameOf(typeof(SubtitleFormat), format) != null
                && format != SubtitleFormat.C608 && format != SubtitleFormat.C708;
        }

        public Result WriteSample(CMediaSample sample)
        {
            if (sample != null)
            {
                results.Add(AsOutputKind(sample));
            }
            return new ResultOK();
        }

        public Result GetAnalysisResult(ref CMediaSample sample)
        {
            if (next >= results.Count)
            {
                sample = null;
                return new ResultFalse();
            }
            sample = results[next++];
            return new ResultOK();
        }

        public Result ResetCache()
        {
            next = 0;
            return new ResultOK();
        }

        private CMediaSample AsOutputKind(CMediaSample sample)
        {
            bool subtitle = IsSubtitleOutput();
            if (subtitle && !(sample is CSubtitleSample))
            {
                return sample.CopyAs(new CSubtitleSample(sample.GetDuration()));
            }
            if (!subtitle && !(sample is CVideoSample))
            {
                return sample.CopyAs(new CVideoSample(CVideoSample.I, sample.GetDuration()));
            }
            return sample;
        }
    }

    public class CSubtitleConverter : CMediaFilter
    {
        internal CSubtitleConverter(uint filterType)
            : base(filterType)
        {
        }
    }

    public class CVideoDecompressorList : CObject
    {
        private readonly List<CVideoDecompressor> items;

        internal CVideoDecompressorList(List<CVideoDecompressor> items)
        {
            this.items = items;
        }

        public CVideoDecompressor Get(int index)
        {
            return index >= 0 && index < items.Count ? items[index] : null;
        }
    }

    public class CAudioDecompressorList : CObject
    {
        private readonly List<CAudioDecompressor> items;

        internal CAudioDecompressorList(List<CAudioDecompressor> items)
        {
            this.items = items;
        }

        public CAudioDecompressor Get(int index)
        {
            return index >= 0 && index < items.Count ? items[index] : null;
        }
    }
}
