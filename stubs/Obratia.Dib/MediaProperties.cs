// Stand-in for the native media engine (Obratia.Dib): media stream properties (video, audio, subtitle).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Obratia.Dib
{
    public class CMediaPropertiesExtension : CObject
    {
        internal readonly PropertyStore store;

        public CMediaPropertiesExtension()
        {
            store = new PropertyStore();
        }
    }

    public class CCaptionProperties : CMediaPropertiesExtension
    {
        public const uint Type = 0x43415054;

        public override uint GetCObjectType()
        {
            return Type;
        }
    }

    public class CDvbSubtitleProperties : CMediaPropertiesExtension
    {
        public const uint Type = 0x44564253;

        public override uint GetCObjectType()
        {
            return Type;
        }
    }

    public class CDvbTeletextProperties : CMediaPropertiesExtension
    {
        public const uint Type = 0x44564254;

        public override uint GetCObjectType()
        {
            return Type;
        }
    }

    public class CStlProperties : CMediaPropertiesExtension
    {
        public const uint Type = 0x53544C20;

        public override uint GetCObjectType()
        {
            return Type;
        }
    }

    public class CTtmlProperties : CMediaPropertiesExtension
    {
        public const uint Type = 0x54544D4C;

        public override uint GetCObjectType()
        {
            return Type;
        }
    }

    public class CVttProperties : CMediaPropertiesExtension
    {
        public const uint Type = 0x56545420;

        public override uint GetCObjectType()
        {
            return Type;
        }
    }

    public class CMediaProperties : CProperties
    {
        // ISO 639-2 "nor" packed five bits a letter, as the callers pack other languages.
        public const ushort LanguageNorwegian = (('n' - 'a' + 1) << 10) | (('o' - 'a' + 1) << 5) | ('r' - 'a' + 1);

        private uint format;
        private long timeScale;
        private long duration;
        private ushort language;
        protected long frameDuration;
        private readonly List<CMediaPropertiesExtension> extensions = new List<CMediaPropertiesExtension>();

        public CMediaProperties()
        {
        }

        public CMediaProperties(CMediaProperties other)
            : base(other)
        {
            if (other != null)
            {
                format = other.format;
                timeScale = other.timeScale;
                duration = other.duration;
                language = other.language;
                frameDuration = other.frameDuration;
                extensions.AddRange(other.extensions);
            }
        }

        public long GetFrameDuration()
        {
            return frameDuration;
        }

        public Result SetFrameDuration(long frameDuration)
        {
            this.frameDuration = frameDuration;
            return new ResultOK();
        }

        public static CMediaProperties Upcast(CMediaProperties properties)
        {
            return properties;
        }

        internal virtual CMediaProperties Copy()
        {
            return new CMediaProperties(this);
        }

        public uint GetFormat()
        {
            return format;
        }

        public Result SetFormat(uint format)
        {
            this.format = format;
            return new ResultOK();
        }

        public long GetTimeScale()
        {
            return timeScale;
        }

        public Result SetTimeScale(long timeScale)
        {
            this.timeScale = timeScale;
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

        public ushort GetLanguage()
        {
            return language;
        }

        public Result SetLanguage(ushort language)
        {
            this.language = language;
            return new ResultOK();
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

        public CMediaPropertiesExtension GetExtension(uint type)
        {
            return extensions.FirstOrDefault(e => e.GetCObjectType() == type);
        }

        public List<CMediaPropertiesExtension> GetExtensions()
        {
            return new List<CMediaPropertiesExtension>(extensions);
        }

        // A language given by its English name, as its ISO 639-1 code packed five bits a letter.
        public static ushort ConvertNameToAlpha2(string name)
        {
            CultureInfo culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                .FirstOrDefault(c => string.Equals(c.EnglishName, name, StringComparison.OrdinalIgnoreCase));
            return culture == null ? (ushort)0 : Pack(culture.TwoLetterISOLanguageName);
        }

        // A two-letter code becomes its ISO 639-2 code; a three-letter code is kept. Packed five bits a letter.
        public static ushort ConvertToAlpha3IfAlpha2(string code)
        {
            if (code != null && code.Length == 2)
            {
                CultureInfo culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                    .FirstOrDefault(c => string.Equals(c.TwoLetterISOLanguageName, code, StringComparison.OrdinalIgnoreCase));
                if (culture == null)
                {
                    return 0;
                }
                code = culture.ThreeLetterISOLanguageName;
            }
            return Pack(code);
        }

        private static ushort Pack(string code)
        {
            int packed = 0;
            foreach (char c in (code ?? string.Empty).ToLowerInvariant())
            {
                packed = (packed << 5) | ((c - 'a' + 1) & 0x1F);
            }
            return (ushort)packed;
        }
    }

    public class CVideoProperties : CMediaProperties
    {
        public const uint Type = 0x56494445;

        public const int Progressive = 0;
        public const int UpperFieldFirst = 1;
        public const int LowerFieldFirst = 2;

        public const int VideoRange_Unspecified = 0;
        public const int VideoRange_Studio = 1;
        public const int VideoRange_Full = 2;

        public const byte ColorPrimaries_Unspecified = 2;
        public const byte MatrixCoefficients_Unspecified = 2;
        public const byte TransferCharacteristics_Unspecified = 2;

        public const int BT601N = 1;
        public const int BT601P = 2;
        public const int BT709 = 3;

        public const int YUV420 = 0;
        public const int YUV422 = 1;
        public const int YUV444 = 2;
        public const int RGB444 = 3;

        // sRGB: BT.709 primaries, RGB (identity) matrix, IEC 61966-2-1 transfer.
        public static readonly ColorSpace sRGB = new ColorSpace(1, 0, 13);

        private int width;
        private int height;
        private int fieldOrder;
        private Rational32 pixelAspectRatio = new Rational32(1, 1);
        private byte colorPrimaries = ColorPrimaries_Unspecified;
        private byte matrixCoefficients = MatrixCoefficients_Unspecified;
        private byte transferCharacteristics = TransferCharacteristics_Unspecified;
        private int videoRange;
        private int bitRate;

        public CVideoProperties()
        {
        }

        public CVideoProperties(CMediaProperties other)
            : base(other)
        {
            CVideoProperties video = other as CVideoProperties;
            if (video != null)
            {
                width = video.width;
                height = video.height;
                fieldOrder = video.fieldOrder;
                pixelAspectRatio = video.pixelAspectRatio;
                colorPrimaries = video.colorPrimaries;
                matrixCoefficients = video.matrixCoefficients;
                transferCharacteristics = video.transferCharacteristics;
                videoRange = video.videoRange;
                bitRate = video.bitRate;
            }
        }

        public static CVideoProperties Upcast(CObject properties)
        {
            return properties as CVideoProperties;
        }

        internal override CMediaProperties Copy()
        {
            return new CVideoProperties(this);
        }

        public override uint GetCObjectType()
        {
            return Type;
        }

        public int GetWidth()
        {
            return width;
        }

        public Result SetWidth(int width)
        {
            this.width = width;
            return new ResultOK();
        }

        public int GetHeight()
        {
            return height;
        }

        public Result SetHeight(int height)
        {
            this.height = height;
            return new ResultOK();
        }

        public Rational64 GetFrameRate()
        {
            return new Rational64(GetTimeScale(), frameDuration);
        }

        public Result SetFrameRate(Rational64 rate)
        {
            if (rate == null)
            {
                return new ResultNullPointer("rate");
            }
            SetTimeScale(rate.numerator);
            frameDuration = rate.denominator;
            return new ResultOK();
        }

        public int GetFieldOrder()
        {
            return fieldOrder;
        }

        public Result SetFieldOrder(int fieldOrder)
        {
            this.fieldOrder = fieldOrder;
            return new ResultOK();
        }

        public Rational32 GetPixelAspectRatio()
        {
            return pixelAspectRatio;
        }

        public Result SetPixelAspectRatio(Rational32 ratio)
        {
            pixelAspectRatio = ratio;
            return new ResultOK();
        }

        public ColorSpace GetColorSpace()
        {
            return new ColorSpace(colorPrimaries, matrixCoefficients, transferCharacteristics);
        }

        public Result SetColorSpace(ColorSpace colorSpace)
        {
            if (colorSpace == null)
            {
                return new ResultNullPointer("colorSpace");
            }
            colorPrimaries = colorSpace.color_primaries;
            matrixCoefficients = colorSpace.matrix_coefficients;
            transferCharacteristics = colorSpace.transfer_characteristics;
            return new ResultOK();
        }

        public byte GetColorPrimaries()
        {
            return colorPrimaries;
        }

        public Result SetColorPrimaries(byte value)
        {
            colorPrimaries = value;
            return new ResultOK();
        }

        public byte GetMatrixCoefficients()
        {
            return matrixCoefficients;
        }

        public Result SetMatrixCoefficients(byte value)
        {
            matrixCoefficients = value;
            return new ResultOK();
        }

        public byte GetTransferCharacteristics()
        {
            return transferCharacteristics;
        }

        public Result SetTransferCharacteristics(byte value)
        {
            transferCharacteristics = value;
            return new ResultOK();
        }

        public int GetVideoRange()
        {
            return videoRange;
        }

        public Result SetVideoRange(int value)
        {
            videoRange = value;
            return new ResultOK();
        }

        public int GetBitRate()
        {
            return bitRate;
        }

        public Result SetBitRate(int value)
        {
            bitRate = value;
            return new ResultOK();
        }

        // Read from the format's name in the VideoFormat table.
        public int GetSubsampling()
        {
            string name = Tables.NameOf(typeof(VideoFormat), GetFormat()) ?? string.Empty;
            if (name.Contains("RGB") || name.Contains("BGR"))
            {
                return RGB444;
            }
            if (name.Contains("444"))
            {
                return YUV444;
            }
            if (name.Contains("422"))
            {
                return YUV422;
            }
            return YUV420;
        }

        // Read from the format's name in the VideoFormat table.
        public int GetBitDepth()
        {
            string name = Tables.NameOf(typeof(VideoFormat), GetFormat()) ?? string.Empty;
            if (name.EndsWith("_64") || name.Contains("16"))
            {
                return 16;
            }
            if (name.Contains("10") || name.Contains("210"))
            {
                return 10;
            }
            if (name.Contains("12"))
            {
                return 12;
            }
            return 8;
        }
    }

    public class CAudioProperties : CMediaProperties
    {
        public const uint Type = 0x41554449;

        public const int Unused = 0;
        public const int Unknown = 1;
        public const int Mono = 2;
        public const int Left = 3;
        public const int Right = 4;
        public const int Center = 5;
        public const int LowFrequencyEffects = 6;
        public const int LeftSurround = 7;
        public const int RightSurround = 8;
        public const int LeftBack = 9;
        public const int RightBack = 10;
        public const int CenterBack = 11;
        public const int LeftSide = 12;
        public const int RightSide = 13;
        public const int LeftCenter = 14;
        public const int RightCenter = 15;
        public const int LeftRearSurround = 16;
        public const int RightRearSurround = 17;
        public const int LeftTotal = 18;
        public const int RightTotal = 19;
        public const int LeftWide = 20;
        public const int RightWide = 21;
        public const int LFE2 = 22;
        public const int TopCenterSurround = 23;
        public const int TopFrontLeft = 24;
        public const int TopFrontCenter = 25;
        public const int TopFrontRight = 26;
        public const int TopBackLeft = 27;
        public const int TopBackCenter = 28;
        public const int TopBackRight = 29;

        private int channels;
        private int sampleRate;
        private int bitsPerSample;
        private int bitRate;
        private readonly Dictionary<int, int> channelLabels = new Dictionary<int, int>();

        public CAudioProperties()
        {
        }

        public CAudioProperties(CMediaProperties other)
            : base(other)
        {
            CAudioProperties audio = other as CAudioProperties;
            if (audio != null)
            {
                channels = audio.channels;
                sampleRate = audio.sampleRate;
                bitsPerSample = audio.bitsPerSample;
                bitRate = audio.bitRate;
                foreach (KeyValuePair<int, int> label in audio.channelLabels)
                {
                    channelLabels[label.Key] = label.Value;
                }
            }
        }

        public static CAudioProperties Upcast(CObject properties)
        {
            return properties as CAudioProperties;
        }

        internal override CMediaProperties Copy()
        {
            return new CAudioProperties(this);
        }

        public override uint GetCObjectType()
        {
            return Type;
        }

        public int GetChannels()
        {
            return channels;
        }

        public Result SetChannels(int channels)
        {
            this.channels = channels;
            return new ResultOK();
        }

        public int GetSampleRate()
        {
            return sampleRate;
        }

        public Result SetSampleRate(int sampleRate)
        {
            this.sampleRate = sampleRate;
            return new ResultOK();
        }

        public int GetBitsPerSample()
        {
            return bitsPerSample;
        }

        public Result SetBitsPerSample(int bitsPerSample)
        {
            this.bitsPerSample = bitsPerSample;
            return new ResultOK();
        }

        public int GetBitRate()
        {
            return bitRate;
        }

        public Result GetChannelLabel(int channel, out int label)
        {
            if (channel < 0 || channel >= channels)
            {
                label = Unused;
                return new ResultInvalidOperation("channel " + channel + " out of range");
            }
            if (!channelLabels.TryGetValue(channel, out label))
            {
                label = Unknown;
            }
            return new ResultOK();
        }

        public Result SetChannelLabel(int channel, int label)
        {
            if (channel < 0)
            {
                return new ResultInvalidOperation("channel " + channel + " out of range");
            }
            channelLabels[channel] = label;
            return new ResultOK();
        }
    }

    public class CSubtitleProperties : CMediaProperties
    {
        public const uint Type = 0x53554254;

        public CSubtitleProperties()
        {
        }

        public CSubtitleProperties(CMediaProperties other)
            : base(other)
        {
        }

        public static CSubtitleProperties Upcast(CObject properties)
        {
            return properties as CSubtitleProperties;
        }

        internal override CMediaProperties Copy()
        {
            return new CSubtitleProperties(this);
        }

        public override uint GetCObjectType()
        {
            return Type;
        }
    }
}
