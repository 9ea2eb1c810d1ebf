// Stand-in for the native media engine (Obratia.Dib): constant tables of formats, filter types and modes.
using System;
using System.Linq;
using System.Reflection;

namespace Obratia.Dib
{
    // Looks up the constants of a table by name and by value (for the text containers).
    internal static class Tables
    {
        public static string NameOf(Type table, uint value)
        {
            FieldInfo field = table.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.IsLiteral && f.FieldType == typeof(uint) && (uint)f.GetRawConstantValue() == value);
            return field == null ? null : field.Name;
        }

        // The display names of the containers whose names the project's writers compare against.
        public static string ContainerName(uint format)
        {
            switch (format)
            {
                case ContainerFormat.SCC: return "Scenarist Closed Caption";
                case ContainerFormat.MCC: return "MacCaption MCC VANC data file";
                case ContainerFormat.MOV: return "QuickTime Movie";
                default: return NameOf(typeof(ContainerFormat), format) ?? "Text";
            }
        }

        public static uint ValueOf(Type table, string name)
        {
            FieldInfo field = table.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.IsLiteral && f.FieldType == typeof(uint) && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            return field == null ? 0 : (uint)field.GetRawConstantValue();
        }
    }

    public static class VideoFormat
    {
        public const uint AVC = 0x1001;
        public const uint AVCIntra100_1080i50 = 0x1002;
        public const uint AVCIntra100_1080i60 = 0x1003;
        public const uint AVCIntra100_1080p25 = 0x1004;
        public const uint AVCIntra100_1080p30 = 0x1005;
        public const uint AVCIntra100_720p50 = 0x1006;
        public const uint AVCIntra100_720p60 = 0x1007;
        public const uint AVCIntra200_1080i50 = 0x1008;
        public const uint AVCIntra200_1080i60 = 0x1009;
        public const uint AVCIntra200_1080p25 = 0x100A;
        public const uint AVCIntra200_1080p30 = 0x100B;
        public const uint AVCIntra200_720p50 = 0x100C;
        public const uint AVCIntra200_720p60 = 0x100D;
        public const uint AVCIntra50_1080i50 = 0x100E;
        public const uint AVCIntra50_1080i60 = 0x100F;
        public const uint AVCIntra50_1080p25 = 0x1010;
        public const uint AVCIntra50_1080p30 = 0x1011;
        public const uint AVCIntra50_720p50 = 0x1012;
        public const uint AVCIntra50_720p60 = 0x1013;
        public const uint AVCIntraVBR = 0x1014;
        public const uint AppleRLE = 0x1015;
        public const uint DNxHD = 0x1016;
        public const uint DNxHD_10HQ = 0x1017;
        public const uint DNxHD_444 = 0x1018;
        public const uint DNxHD_8HQ = 0x1019;
        public const uint DNxHD_8LQ = 0x101A;
        public const uint DNxHD_8S1 = 0x101B;
        public const uint DNxHD_8SQ = 0x101C;
        public const uint DNxHR = 0x101D;
        public const uint DVC25_NTSC = 0x101E;
        public const uint DVC25_PAL = 0x101F;
        public const uint DVCPRO25_NTSC = 0x1020;
        public const uint DVCPRO25_PAL = 0x1021;
        public const uint DVCPRO50_NTSC = 0x1022;
        public const uint DVCPRO50_PAL = 0x1023;
        public const uint DVCPROHD_1080i50 = 0x64766835;
        public const uint DVCPROHD_1080i60 = 0x64766836;
        public const uint DVCPROHD_1080p25 = 0x64766832;
        public const uint DVCPROHD_1080p30 = 0x64766833;
        public const uint DVCPROHD_720p30 = 0x64766834;
        public const uint DVCPROHD_720p50 = 0x64766871;
        public const uint DVCPROHD_720p60 = 0x64766870;
        public const uint Epitome = 0x102B;
        public const uint H264 = 0x102C;
        public const uint H265 = 0x102D;
        public const uint IMX30_NTSC = 0x102E;
        public const uint IMX30_PAL = 0x102F;
        public const uint IMX40_NTSC = 0x1030;
        public const uint IMX40_PAL = 0x1031;
        public const uint IMX50_NTSC = 0x1032;
        public const uint IMX50_PAL = 0x1033;
        public const uint JPEG = 0x1034;
        public const uint MJPEG2000 = 0x1035;
        public const uint MPEG1 = 0x1036;
        public const uint MPEG2 = 0x1037;
        public const uint Packed422UYVY = 0x1038;
        public const uint Packed422UYVY_10 = 0x1039;
        public const uint Packed422UYVY_16 = 0x103A;
        public const uint Packed422YUYV = 0x103B;
        public const uint Packed444AYUV_16 = 0x103C;
        public const uint Packed444AYUV_32f = 0x103D;
        public const uint Packed444UYVA = 0x103E;
        public const uint Packed444VYU = 0x103F;
        public const uint PackedARGB = 0x1040;
        public const uint PackedARGB_64 = 0x1041;
        public const uint PackedARGB_64B = 0x1042;
        public const uint PackedBGR = 0x1043;
        public const uint PackedBGRA = 0x1044;
        public const uint PackedBGRA_64 = 0x1045;
        public const uint PackedBGRA_R = 0x1046;
        public const uint PackedRGB = 0x1047;
        public const uint PackedRGBA = 0x1048;
        public const uint PackedRGBA_32f = 0x1049;
        public const uint PackedRGBA_5551_16bit_LE = 0x104A;
        public const uint PackedRGBA_64 = 0x104B;
        public const uint PackedRGB_48 = 0x104C;
        public const uint PackedRGB_48B = 0x104D;
        public const uint Planar411YUV = 0x104E;
        public const uint Planar411YVU = 0x104F;
        public const uint Planar420YUV = 0x1050;
        public const uint Planar420YUVA = 0x1051;
        public const uint Planar420YUV_10L = 0x1052;
        public const uint Planar420YUV_12L = 0x1053;
        public const uint Planar420YVU = 0x1054;
        public const uint Planar422YUV = 0x1055;
        public const uint Planar422YUVA = 0x1056;
        public const uint Planar422YUV_10L = 0x1057;
        public const uint Planar422YVU = 0x1058;
        public const uint Planar444YUV = 0x1059;
        public const uint Planar444YUVA = 0x105A;
        public const uint Planar444YUVA_16L = 0x105B;
        public const uint Planar444YUV_12L = 0x105C;
        public const uint Planar444YVU = 0x105D;
        public const uint Png = 0x105E;
        public const uint ProRes = 0x105F;
        public const uint ProRes422_HQ = 0x1060;
        public const uint ProRes422_LT = 0x1061;
        public const uint ProRes422_Proxy = 0x1062;
        public const uint ProRes422_SQ = 0x1063;
        public const uint ProRes4444 = 0x1064;
        public const uint ProRes4444_XQ = 0x1065;
        public const uint RGB = 0x1066;
        public const uint VP9 = 0x1067;
        public const uint XDCAM = 0x1068;
        public const uint XDCAM_EX_1080i60 = 0x1069;
        public const uint YUV = 0x106A;
        // The family of an uncompressed format (RGB or YUV); other formats are their own family.
        public static uint GetCanonicalFormat(uint format)
        {
            string name = Tables.NameOf(typeof(VideoFormat), format) ?? string.Empty;
            if (!name.StartsWith("Packed") && !name.StartsWith("Planar"))
            {
                return format;
            }
            return name.Contains("RGB") || name.Contains("BGR") ? RGB : YUV;
        }

        // True for formats whose every frame stands alone: uncompressed formats and intra-only codecs.
        public static bool IsIntraFormat(uint format)
        {
            string name = Tables.NameOf(typeof(VideoFormat), format) ?? string.Empty;
            string[] intra = { "Packed", "Planar", "AVCIntra", "DNx", "DVC", "IMX", "ProRes", "JPEG", "MJPEG2000", "Png", "AppleRLE" };
            return intra.Any(prefix => name.StartsWith(prefix));
        }
    }

    public static class AudioFormat
    {
        public const uint Unknown = 0;
        public const uint DTSX = 0x2001;
        public const uint Float32B = 0x2002;
        public const uint Float32L = 0x2003;
        public const uint Float64B = 0x2004;
        public const uint Float64L = 0x2005;
        public const uint Int16B = 0x2006;
        public const uint Int16L = 0x2007;
        public const uint Int20B = 0x2008;
        public const uint Int20L = 0x2009;
        public const uint Int24B = 0x200A;
        public const uint Int24L = 0x200B;
        public const uint Int32B = 0x200C;
        public const uint Int32L = 0x200D;
        public const uint Int8 = 0x200E;
        public const uint UInt8 = 0x200F;
    }

    public static class SubtitleFormat
    {
        public const uint BMAP = 0x3001;
        public const uint C608 = 0x3002;
        public const uint C708 = 0x3003;
        public const uint DVB = 0x3004;
        public const uint DVBT = 0x3005;
        public const uint MCC = 0x3006;
        public const uint SCC = 0x3007;
        public const uint STL = 0x3008;
        public const uint TTML = 0x3009;
        public const uint VTT = 0x300A;
        public const uint SRT = 0x300B;
    }

    public static class ContainerFormat
    {
        public const uint AC3 = 0x4001;
        public const uint AVI = 0x4002;
        public const uint C890 = 0x4003;
        public const uint CHEETAH = 0x4004;
        public const uint DCP_SUBTITLE = 0x4005;
        public const uint DV = 0x4006;
        public const uint DirectShow = 0x4007;
        public const uint EDL = 0x4008;
        public const uint GXF = 0x4009;
        public const uint LXF = 0x400A;
        public const uint LambdaCAP = 0x400B;
        public const uint MCC = 0x400C;
        public const uint MOV = 0x400D;
        public const uint MPEG2_PS = 0x400E;
        public const uint MPEG2_TS = 0x400F;
        public const uint MPEG2_VIDEO = 0x4010;
        public const uint MPEG4 = 0x4011;
        public const uint MXF_IMF = 0x4012;
        public const uint MXF_OP1A = 0x4013;
        public const uint MXF_OP1B_EXT = 0x4014;
        public const uint MXF_OPATOM = 0x4015;
        public const uint Manzanita = 0x4016;
        public const uint PAC = 0x4017;
        public const uint SCC = 0x4018;
        public const uint SRT = 0x4019;
        public const uint SSF = 0x401A;
        public const uint STL = 0x401B;
        public const uint SubtitleDocument = 0x401C;
        public const uint TIFO = 0x401D;
        public const uint TTML = 0x401E;
        public const uint VTT = 0x401F;
        public const uint WAV = 0x4020;
        public const uint Y4M = 0x4021;
    }

    public static class FilterType
    {
        public const uint AacCompressor = 0x5001;
        public const uint AacDecompressor = 0x5002;
        public const uint AjaH265Compressor = 0x5003;
        public const uint AnimationCompressor = 0x5004;
        public const uint AnimationDecompressor = 0x5005;
        public const uint AplFanInConverter = 0x5006;
        public const uint AppleImaAdpcmDecompressor = 0x5007;
        public const uint AppleLosslessCompressor = 0x5008;
        public const uint AppleLosslessDecompressor = 0x5009;
        public const uint AppleProResCompressor = 0x500A;
        public const uint AppleProResDecompressor = 0x500B;
        public const uint AudioFormatConverter = 0x500C;
        public const uint AudioOffsetAnalyzer = 0x500D;
        public const uint AudioPeakLimiterAnalyzer = 0x500E;
        public const uint AudioPsnrAnalyzer = 0x500F;
        public const uint AudioTrimConverter = 0x5010;
        public const uint AvidDNxHDCompressor = 0x5011;
        public const uint AvidDNxHDDecompressor = 0x5012;
        public const uint BlackDetectionAnalyzer = 0x5013;
        public const uint CaptionAnalyzer = 0x5014;
        public const uint CaptionBitmapConverter = 0x5015;
        public const uint CaptionSubtitleConverter = 0x5016;
        public const uint CiemAnalyzer = 0x5017;
        public const uint CineFormCompressor = 0x5018;
        public const uint CineFormDecompressor = 0x5019;
        public const uint ColorLevelsAnalyzer = 0x501A;
        public const uint ColorSpaceConverter = 0x501B;
        public const uint CombineConverter = 0x501C;
        public const uint ComprimatoJpeg2000Compressor = 0x501D;
        public const uint ComprimatoJpeg2000Decompressor = 0x501E;
        public const uint CrossFadeConverter = 0x501F;
        public const uint CurtainDetectionAnalyzer = 0x5020;
        public const uint DeinterlacerConverter = 0x5021;
        public const uint DeinterleaveConverter = 0x5022;
        public const uint DolbyAtmosConverter = 0x5023;
        public const uint DolbyECompressor = 0x5024;
        public const uint DolbyEDecompressor = 0x5025;
        public const uint DolbyEDetectionAnalyzer = 0x5026;
        public const uint DolbyVisionPostprocessor = 0x5027;
        public const uint DolbyVisionPreprocessor = 0x5028;
        public const uint DpxDecompressor = 0x5029;
        public const uint DtsHdCompressor = 0x502A;
        public const uint DtsXCompressor = 0x502B;
        public const uint EBUR128Analyzer = 0x502C;
        public const uint Ec3Compressor = 0x502D;
        public const uint Ec3Decompressor = 0x502E;
        public const uint Ec3JocCompressor = 0x502F;
        public const uint EpitomeCompressor = 0x5030;
        public const uint EpitomeDecompressor = 0x5031;
        public const uint FadeConverter = 0x5032;
        public const uint FlacDecompressor = 0x5033;
        public const uint FrameRateConverter = 0x5034;
        public const uint H262Compressor = 0x5035;
        public const uint H264Compressor = 0x5036;
        public const uint H264FanOutCompressor = 0x5037;
        public const uint H265Compressor = 0x5038;
        public const uint HalideVplConverter = 0x5039;
        public const uint InsertConverter = 0x503A;
        public const uint InterlacingDetectionAnalyzer = 0x503B;
        public const uint JpegCompressor = 0x503C;
        public const uint JpegDecompressor = 0x503D;
        public const uint KantarWatermarkConverter = 0x503E;
        public const uint LambdaBitmapConverter = 0x503F;
        public const uint LegacyNexGuardVideoWatermarkConverter = 0x5040;
        public const uint LetterboxDetectionAnalyzer = 0x5041;
        public const uint LevelGamutAnalyzer = 0x5042;
        public const uint MacroblockDetectionAnalyzer = 0x5043;
        public const uint MainConceptAacCompressor = 0x5044;
        public const uint MainConceptAacDecompressor = 0x5045;
        public const uint MainConceptDvCompressor = 0x5046;
        public const uint MainConceptDvDecompressor = 0x5047;
        public const uint MainConceptH264Compressor = 0x5048;
        public const uint MainConceptH264Decompressor = 0x5049;
        public const uint MainConceptH265Decompressor = 0x504A;
        public const uint MainConceptLayer2Compressor = 0x504B;
        public const uint MainConceptMpeg2Compressor = 0x504C;
        public const uint MainConceptMpeg2Decompressor = 0x504D;
        public const uint MainConceptMpeg4Part2Decompressor = 0x504E;
        public const uint MainConceptMpegDecompressor = 0x504F;
        public const uint McwH264Compressor = 0x5050;
        public const uint McwH265Compressor = 0x5051;
        public const uint MediaFoundationVideoDecompressor = 0x5052;
        public const uint MergeFanInConverter = 0x5053;
        public const uint MixConverter = 0x5054;
        public const uint Mp3Decompressor = 0x5055;
        public const uint MplConverter = 0x5056;
        public const uint NabletH264Compressor = 0x5057;
        public const uint NexGuardAudioWatermarkConverter = 0x5058;
        public const uint NexGuardVideoWatermarkConverter = 0x5059;
        public const uint NielsenTsWatermarkConverter = 0x505A;
        public const uint NielsenWaterMarkConverter = 0x505B;
        public const uint NielsenWatermarkAnalyzer = 0x505C;
        public const uint NonPcmAes3Converter = 0x505D;
        public const uint NvidiaCompressor = 0x505E;
        public const uint OpenCLFormatConverter = 0x505F;
        public const uint OpusCompressor = 0x5060;
        public const uint OverlayConverter = 0x5061;
        public const uint PacBitmapConverter = 0x5062;
        public const uint PngCompressor = 0x5063;
        public const uint PngDecompressor = 0x5064;
        public const uint PreviewConverter = 0x5065;
        public const uint PsdDecompressor = 0x5066;
        public const uint PsnrAnalyzer = 0x5067;
        public const uint QualityIndexAnalyzer = 0x5068;
        public const uint QuickSyncDecompressor = 0x5069;
        public const uint QuickSyncH264Compressor = 0x506A;
        public const uint ResizeConverter = 0x506B;
        public const uint SampleRateConverter = 0x506C;
        public const uint SccAnalyzer = 0x506D;
        public const uint SceneChangeAnalyzer = 0x506E;
        public const uint SilenceDetectionAnalyzer = 0x506F;
        public const uint SlateDetectionAnalyzer = 0x5070;
        public const uint Smpte302Decompressor = 0x5071;
        public const uint Smpte331Decompressor = 0x5072;
        public const uint Smpte337Ac3Decompressor = 0x5073;
        public const uint SonyMpeg4StPDecompressor = 0x5074;
        public const uint SonyRawDecompressor = 0x5075;
        public const uint SsimAnalyzer = 0x5076;
        public const uint SsimWaveAnalyzer = 0x5077;
        public const uint StlBitmapConverter = 0x5078;
        public const uint SubtitleAttacher = 0x5079;
        public const uint TachyonDarkEnergyConverter = 0x507A;
        public const uint TargaDecompressor = 0x507B;
        public const uint TelecineCadenceAnalyzer = 0x507C;
        public const uint TelecineDetectionAnalyzer = 0x507D;
        public const uint TeletraxWatermarkConverter = 0x507E;
        public const uint TimeCodeBitmapConverter = 0x507F;
        public const uint TimecodeOverlayConverter = 0x5080;
        public const uint TtmlBitmapConverter = 0x5081;
        public const uint VideoFormatConverter = 0x5082;
        public const uint VideoOverlayConverter = 0x5083;
        public const uint VideoPropertiesConverter = 0x5084;
        public const uint VplConverter = 0x5085;
        public const uint VpxCompressor = 0x5086;
        public const uint VttBitmapConverter = 0x5087;
        public const uint WmaDecompressor = 0x5088;
        public const uint WmvDecompressor = 0x5089;
        public const uint XavcCompressor = 0x508A;
    }

    public static class MetadataType
    {
        public const uint A53AfdUserData = 0x6001;
        public const uint A53C708UserData = 0x6002;
        public const uint A72AfdUserData = 0x6003;
        public const uint A72C708UserData = 0x6004;
        public const uint Afd = 0x6005;
        public const uint Ancillary = 0x6006;
        public const uint AvcHdUserData = 0x6007;
        public const uint AvcIntraUmidUserData = 0x6008;
        public const uint AvcIntraVancUserData = 0x6009;
        public const uint Bar = 0x600A;
        public const uint C608 = 0x600B;
        public const uint C608Field1 = 0x600C;
        public const uint C608Field2 = 0x600D;
        public const uint C708 = 0x600E;
        public const uint DifC608 = 0x600F;
        public const uint DifTimeCode = 0x6010;
        public const uint DivicomUserData = 0x6011;
        public const uint DolbyVision = 0x6012;
        public const uint DolbyVisionReferencePictureUnit = 0x6013;
        public const uint EsiUserData = 0x6014;
        public const uint GxfAncillary = 0x6015;
        public const uint GxfC608UserData = 0x6016;
        public const uint GxfStripedTimeCode = 0x6017;
        public const uint GxfTimeCode = 0x6018;
        public const uint GxfTrackTimeCode = 0x6019;
        public const uint GxfVbi = 0x601A;
        public const uint Id3 = 0x601B;
        public const uint LtcTimeCode = 0x601C;
        public const uint LxfAncillary = 0x601D;
        public const uint LxfTimeCode = 0x601E;
        public const uint LxfVbi = 0x601F;
        public const uint MovC608 = 0x6020;
        public const uint MovCdp = 0x6021;
        public const uint MovTimeCode = 0x6022;
        public const uint Mpeg2GopTimeCode = 0x6023;
        public const uint MxfAncillary = 0x6024;
        public const uint MxfMaterialPackageTimeCode = 0x6025;
        public const uint MxfSystemItemTimeCode = 0x6026;
        public const uint MxfTimeCode = 0x6027;
        public const uint ObratiaUserData = 0x6028;
        public const uint Scte20UserData = 0x6029;
        public const uint Scte21UserData = 0x602A;
        public const uint Scte35 = 0x602B;
        public const uint SeiPictureTiming = 0x602C;
        public const uint TifoAtom = 0x602D;
        public const uint TifoTimeCode = 0x602E;
        public const uint TimeCode = 0x602F;
        public const uint Vbi = 0x6030;
        public const uint Vitc1TimeCode = 0x6031;
        public const uint Vitc2TimeCode = 0x6032;
        public const uint VitcTimeCode = 0x6033;
    }

    public enum Rounding
    {
        Normal = 0,
        Cumulative = 1,
        Down = 2,
    }

    public enum VC_INTERLACINGMODE
    {
        VC_NONE = 0,
        ADVANCED_MOTIONADAPTIVE = 1,
        INDEPENDENT_FIELDS = 2,
        KEEP_ALL = 3,
        KEEP_BLEND_BOTH = 4,
        KEEP_FIELD = 5,
        KEEP_RESIZE_BOTH = 6,
        MAP = 7,
        MCDIONEREFERENCEFIELD = 8,
        MCDIZEROMOTION = 9,
        VC_REDUCTION_FILTERED_SUBSAMPLING = 10,
        VC_REDUCTION_SUBSAMPLING = 11,
        WOSTON3FIELDMOTION = 12,
        YADIFMODE = 13,
    }

    public enum VC_TELECINEPATTERNMODE
    {
        VC_TELECINEPATTERNMODE_UNKNOWN = 0,
        VC_TELECINEPATTERNMODE_3223 = 1,
        VC_TELECINEPATTERNMODE_3322 = 2,
    }

    public enum VC_TELECINEPATTERNS
    {
        VC_TELECINEPATTERN_3223 = 0,
        VC_TELECINEPATTERN_3322 = 1,
    }

    public enum VC_FRAMEMODENAME
    {
        FRM_INPUT_UNKNOW = 0,
    }

    public enum TranscoderFunction
    {
        TF_AdmMetadataReadyOutput = 0,
        TF_AdmSubtitleReadyOutput = 1,
        TF_AdmUltReadyOutput = 2,
        TF_AdmVideoReadyOutput = 3,
    }

    public enum TranscoderCallback
    {
        TC_AdmMetadataReadyInput = 0,
        TC_AdmSubtitleReadyInput = 1,
        TC_AdmUltReadyInput = 2,
        TC_AdmVideoReadyInput = 3,
    }

    public enum TTMLProfile
    {
        TTML_ProfileIMSC1 = 0,
    }

    public static class CVplConstants
    {
        public enum EnumTransform
        {
            transformNone = 0,
            transformRotate90 = 1,
            transformRotate180 = 2,
            transformRotate270 = 3,
            transformFlipHorizontally = 4,
            transformFlipVertically = 5,
        }
    }

    public static class CColorSpace
    {
        public enum EnumLutConversionType
        {
            Rec601 = 0,
            Rec709 = 1,
            Rec2020 = 2,
            Rec601_Studio = 3,
            Rec709_Studio = 4,
            Rec2020_Studio = 5,
        }
    }

    public static class CResize
    {
        public static class EnumResize
        {
            public enum UserResizeKernelChoice_enum
            {
                userresize_bilinear = 0,
                userresize_gaussian = 1,
                userresize_lanczos = 2,
            }
        }
    }
}
