// Stand-in for the native media engine (Obratia.Dib): media samples, their data and metadata.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Obratia.Dib
{
    public class CDataReference : CObject
    {
        public const int ReadOnly = 1;
        public const uint Type = 0x44524546;

        internal readonly CByteArray bytes;

        internal CDataReference(CByteArray bytes)
        {
            this.bytes = bytes ?? new CByteArray(new byte[0]);
        }

        public override uint GetCObjectType()
        {
            return Type;
        }
    }

    public class CBufferDataReference : CDataReference
    {
        public new const uint Type = 0x42554646;

        public CBufferDataReference(CByteArray bytes)
            : base(bytes)
        {
        }

        public override uint GetCObjectType()
        {
            return Type;
        }
    }

    public class CPixelBufferDataReference : CDataReference
    {
        public new const uint Type = 0x50495842;

        private readonly int stride;
        private readonly Area32 area;

        public CPixelBufferDataReference(CByteArray bytes, int stride, int width, int height)
            : base(bytes)
        {
            this.stride = stride;
            area = new Area32(width, height);
        }

        public static CPixelBufferDataReference Upcast(CDataReference reference)
        {
            return reference as CPixelBufferDataReference;
        }

        public override uint GetCObjectType()
        {
            return Type;
        }

        public int GetStride()
        {
            return stride;
        }

        public Area32 GetArea()
        {
            return area;
        }
    }

    public class CLockedDataReference : CObject
    {
        private readonly CByteArray bytes;

        internal CLockedDataReference(CByteArray bytes)
        {
            this.bytes = bytes;
        }

        public IntPtr GetData()
        {
            return bytes.GetData();
        }

        public int GetLength()
        {
            return bytes.GetLength();
        }

        public override void Dispose()
        {
            bytes.Dispose();
        }
    }

    public class CMetadataElement : CObject
    {
        private readonly uint type;
        internal byte[] payload;

        internal CMetadataElement(uint type)
        {
            this.type = type;
        }

        internal CMetadataElement(uint type, byte[] payload)
        {
            this.type = type;
            this.payload = payload;
        }

        public override uint GetCObjectType()
        {
            return type;
        }
    }

    public class CTimeCodeMetadata : CMetadataElement
    {
        public const uint Type = MetadataType.TimeCode;

        private CTimeCode timeCode;
        private bool displayOrder = true;

        public CTimeCodeMetadata()
            : base(Type)
        {
        }

        public static CTimeCodeMetadata Upcast(CMetadataElement element)
        {
            return element as CTimeCodeMetadata;
        }

        public Result SetTimeCode(CTimeCode timeCode)
        {
            if (timeCode == null)
            {
                return new ResultNullPointer("timeCode");
            }
            this.timeCode = timeCode.Copy();
            return new ResultOK();
        }

        // The same time code label, read at the given rate.
        public CTimeCode GetTimeCode(Rational64 frameRate)
        {
            return GetTimeCode(frameRate.numerator, frameRate.denominator, 0);
        }

        public CTimeCode GetTimeCode(long timeScale, long frameDuration, int field)
        {
            if (timeCode == null)
            {
                return null;
            }
            CTimeCode result = new CTimeCode(timeScale, frameDuration, timeCode.IsDropFrame());
            result.FromString(timeCode.ToString());
            return result;
        }

        public bool IsDisplayOrder()
        {
            return displayOrder;
        }
    }

    public class CMpeg2GopTimeCode : CMetadataElement
    {
        public const uint Type = MetadataType.Mpeg2GopTimeCode;

        private readonly CTimeCode timeCode;

        internal CMpeg2GopTimeCode(CTimeCode timeCode)
            : base(Type)
        {
            this.timeCode = timeCode;
        }

        public static CMpeg2GopTimeCode Upcast(CMetadataElement element)
        {
            return element as CMpeg2GopTimeCode;
        }

        public CTimeCode GetTimeCode()
        {
            return timeCode;
        }
    }

    public class CMasteringDisplayColorVolume : CMetadataElement
    {
        private PointU16 red;
        private PointU16 green;
        private PointU16 blue;
        private PointU16 whitePoint;
        private RangeU32 luminance;

        public CMasteringDisplayColorVolume()
            : base(0x4D444356)
        {
        }

        public Result SetRedPrimary(PointU16 value)
        {
            red = value;
            return new ResultOK();
        }

        public Result SetGreenPrimary(PointU16 value)
        {
            green = value;
            return new ResultOK();
        }

        public Result SetBluePrimary(PointU16 value)
        {
            blue = value;
            return new ResultOK();
        }

        public Result SetWhitePoint(PointU16 value)
        {
            whitePoint = value;
            return new ResultOK();
        }

        public Result SetLuminanceLevels(RangeU32 value)
        {
            luminance = value;
            return new ResultOK();
        }
    }

    public class CContentLightLevel : CMetadataElement
    {
        private ushort maxContentLightLevel;
        private ushort maxFrameAverageLightLevel;

        public CContentLightLevel()
            : base(0x434C4C49)
        {
        }

        public Result SetMaxContentLightLevel(ushort value)
        {
            maxContentLightLevel = value;
            return new ResultOK();
        }

        public Result SetMaxFrameAverageLightLevel(ushort value)
        {
            maxFrameAverageLightLevel = value;
            return new ResultOK();
        }
    }

    public class CMetadata : CObject
    {
        private readonly List<CMetadataElement> elements = new List<CMetadataElement>();

        internal IEnumerable<CMetadataElement> Elements
        {
            get { return elements; }
        }

        public Result AddElement(CMetadataElement element)
        {
            if (element == null)
            {
                return new ResultNullPointer("element");
            }
            elements.Add(element);
            return new ResultOK();
        }

        public CMetadataElement GetElement(uint type)
        {
            return elements.FirstOrDefault(e => e.GetCObjectType() == type);
        }

        // Takes the element of this type out of the set.
        public Result Extract(uint type, ref CMetadataElement element)
        {
            CMetadataElement found = GetElement(type);
            if (found == null)
            {
                return new ResultFalse();
            }
            elements.Remove(found);
            element = found;
            return new ResultOK();
        }

        public bool ContainsElement(uint type)
        {
            return elements.Any(e => e.GetCObjectType() == type);
        }

        public Result RemoveElement(uint type)
        {
            int removed = elements.RemoveAll(e => e.GetCObjectType() == type);
            return removed > 0 ? (Result)new ResultOK() : new ResultFalse();
        }

        // Elements of the other set replace those of the same type here.
        public Result Merge(CMetadata other)
        {
            if (other == null)
            {
                return new ResultNullPointer("other");
            }
            foreach (CMetadataElement element in other.elements.ToList())
            {
                RemoveElement(element.GetCObjectType());
            }
            elements.AddRange(other.elements);
            return new ResultOK();
        }

        // Carries the sample's metadata over into the stream properties.
        public Result Attach(CMediaProperties properties, CMediaSample sample)
        {
            if (properties == null || sample == null)
            {
                return new ResultNullPointer("properties or sample");
            }
            sample.SetMetadata(this);
            return new ResultOK();
        }

        public Result Detach(CVideoProperties properties, CMediaSample sample)
        {
            if (sample == null)
            {
                return new ResultNullPointer("sample");
            }
            if (sample.GetMetadata() == this)
            {
                sample.SetMetadata(null);
            }
            return new ResultOK();
        }
    }

    public class CMediaSample : CObject
    {
        public const uint Exclude = 1;
        public const uint Reuse = 2;

        private long time;
        private long duration;
        private uint hint;
        private CMetadata metadata;
        private CDataReference dataReference;
        private readonly PropertyStore store = new PropertyStore();
        private GCHandle handle;
        private int references = 1;

        protected CMediaSample(long duration)
        {
            this.duration = duration;
        }

        public static CMediaSample Upcast(CMediaSample sample)
        {
            return sample;
        }

        public static HandleRef getCPtr(CMediaSample sample)
        {
            if (sample == null)
            {
                return new HandleRef(null, IntPtr.Zero);
            }
            if (!sample.handle.IsAllocated)
            {
                sample.handle = GCHandle.Alloc(sample);
            }
            return new HandleRef(sample, GCHandle.ToIntPtr(sample.handle));
        }

        public Result Acquire()
        {
            references++;
            return new ResultOK();
        }

        public override void Dispose()
        {
            references--;
            if (references <= 0 && handle.IsAllocated)
            {
                handle.Free();
            }
        }

        public long GetTime()
        {
            return time;
        }

        public Result SetTime(long time)
        {
            this.time = time;
            return new ResultOK();
        }

        public long GetDuration()
        {
            return duration;
        }

        public Result SetDuration(long duration)
        {
            this.duration = duration;
            return new ResultOK();
        }

        public long GetCompositionDuration()
        {
            return duration;
        }

        public uint GetHint()
        {
            return hint;
        }

        public Result SetHint(uint hint)
        {
            this.hint = hint;
            return new ResultOK();
        }

        public CMetadata GetMetadata()
        {
            return metadata;
        }

        public Result SetMetadata(CMetadata metadata)
        {
            this.metadata = metadata;
            return new ResultOK();
        }

        public bool HasDataReference()
        {
            return dataReference != null;
        }

        public CDataReference GetDataReference()
        {
            return dataReference;
        }

        public Result SetDataReference(CDataReference dataReference)
        {
            this.dataReference = dataReference;
            return new ResultOK();
        }

        public CLockedDataReference GetLockedDataReference()
        {
            return GetLockedDataReference(0);
        }

        public CLockedDataReference GetLockedDataReference(int mode)
        {
            return dataReference == null ? null : new CLockedDataReference(dataReference.bytes);
        }

        public Result SetProperty(PropertyName name, float value)
        {
            return store.Set(name, value);
        }

        public CVariant GetProperty(PropertyName name)
        {
            return store.Get(name);
        }

        // The trim set through the StartTrim and EndTrim properties.
        public Range32 GetTrim()
        {
            CVariant start = store.Get("StartTrim");
            CVariant end = store.Get("EndTrim");
            return new Range32(start == null ? 0 : (int)start.ToFloat(), end == null ? 0 : (int)end.ToFloat());
        }

        // The text the sample carries: a caption payload element of its metadata, else its data.
        internal string Payload
        {
            get
            {
                if (metadata != null)
                {
                    CMetadataElement element = metadata.Elements.FirstOrDefault(e => e.payload != null);
                    if (element != null)
                    {
                        return Encoding.UTF8.GetString(element.payload);
                    }
                }
                return dataReference == null ? string.Empty : Encoding.UTF8.GetString(dataReference.bytes.Bytes);
            }
        }

        internal virtual CMediaSample CopyAs(CMediaSample target)
        {
            target.time = time;
            target.duration = duration;
            target.hint = hint;
            target.metadata = metadata;
            target.dataReference = dataReference;
            target.store.Merge(store);
            return target;
        }
    }

    public class CVideoSample : CMediaSample
    {
        public const int I = 1;

        private readonly int pictureType;
        private readonly long compositionOffset;

        public CVideoSample(int pictureType, long duration)
            : this(pictureType, duration, 0)
        {
        }

        public CVideoSample(int pictureType, long duration, long compositionOffset)
            : base(duration)
        {
            this.pictureType = pictureType;
            this.compositionOffset = compositionOffset;
        }

        public CVideoSample(CVideoSample other)
            : this(other == null ? I : other.pictureType, other == null ? 0 : other.GetDuration(), other == null ? 0 : other.compositionOffset)
        {
            if (other != null)
            {
                other.CopyAs(this);
            }
        }

        public static new CVideoSample Upcast(CMediaSample sample)
        {
            return sample as CVideoSample;
        }

        public int GetPictureType()
        {
            return pictureType;
        }

        public int GetCompositionOffset()
        {
            return (int)compositionOffset;
        }
    }

    public class CAudioSample : CMediaSample
    {
        public CAudioSample(long duration)
            : base(duration)
        {
        }

        public static new CAudioSample Upcast(CMediaSample sample)
        {
            return sample as CAudioSample;
        }
    }

    public class CSubtitleSample : CMediaSample
    {
        public CSubtitleSample(long duration)
            : base(duration)
        {
        }

        public static new CSubtitleSample Upcast(CMediaSample sample)
        {
            return sample as CSubtitleSample;
        }
    }

    public class CMemoryStream : CObject
    {
        internal readonly byte[] bytes;
        private long position;

        public CMemoryStream(CByteArray bytes)
        {
            this.bytes = bytes == null ? new byte[0] : bytes.Bytes;
        }

        // origin: 0 from the start, 1 from the current position, 2 from the end.
        public Result Seek(int offset, int origin, out long newPosition)
        {
            long basePosition = origin == 0 ? 0 : origin == 1 ? position : bytes.Length;
            long target = basePosition + offset;
            if (target < 0 || target > bytes.Length)
            {
                newPosition = position;
                return new ResultInvalidOperation("seek out of range");
            }
            position = target;
            newPosition = position;
            return new ResultOK();
        }
    }
}
