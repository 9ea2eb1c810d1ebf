/*
 * Declares, inside the partial Capability class, the fixed choice sets for transcoder settings,
 * from audio downmix and encoder presets through to telecine cadence. Each member pairs a number,
 * which is what a cast to or from the enum's underlying integer type yields, with an XmlEnum
 * label, which is the only text XmlSerializer writes and accepts for that member. The two are
 * independent. Changing a label changes the stored XML and makes older documents that use the old
 * text fail to deserialize. Renumbering changes what casts produce but leaves the XML untouched.
 * There are no methods or shared state here.
 */
namespace Obratia.Soa.Facility.Transcoder{
    using System.Xml.Serialization;

    public partial class Capability{ 
        /// <summary>
        /// The XML carries the label, not the member name, so value 1 is written as "Surround". The
        /// uint base keeps all four values (0–3) non-negative.
        /// </summary>
        public enum Ec3JocPreferredStereoDownmixEnum : uint {
            [XmlEnum("Not indicated")]
            ATMOS_STORAGE_DDP_DMIXMOD_NOT_INDICATED = 0,
            [XmlEnum("Surround")]
            ATMOS_STORAGE_DDP_DMIXMOD_PRO_LOGIC_DOWNMIX = 1,
            [XmlEnum("Stereo")]
            ATMOS_STORAGE_DDP_DMIXMOD_STEREO_DOWNMIX = 2,
            [XmlEnum("Pro Logic II")]
            ATMOS_STORAGE_DDP_DMIXMOD_PRO_LOGIC_II_DOWNMIX = 3,
        }
        
        /// <summary>
        /// Values run 0–6 without gaps, so any int in that range casts to a declared preset. Other
        /// ints still cast without error but match no member, and XmlSerializer refuses to write
        /// such a value.
        /// </summary>
        public enum EncoderPreset : int {
            [XmlEnum("Default")]
            NV_ENC_PRESET_DEFAULT = 0,
            [XmlEnum("Low Latency Default")]
            NV_ENC_PRESET_LOW_LATENCY_DEFAULT = 1,
            [XmlEnum("HP")]
            NV_ENC_PRESET_HP = 2,
            [XmlEnum("HQ")]
            NV_ENC_PRESET_HQ = 3,
            [XmlEnum("BD")]
            NV_ENC_PRESET_BD = 4,
            [XmlEnum("Low Latency HQ")]
            NV_ENC_PRESET_LOW_LATENCY_HQ = 5,
            [XmlEnum("Low Latency HP")]
            NV_ENC_PRESET_LOW_LATENCY_HP = 6,
        }
        
        /// <summary>
        /// The values are sparse (66, 77, 100), so a cast of a small index such as 0, 1 or 2 yields
        /// no member. Callers must use these exact numbers.
        /// </summary>
        public enum EncoderProfile : int {
            [XmlEnum("Baseline")]
            BASELINE = 66,
            [XmlEnum("Main")]
            MAIN = 77,
            [XmlEnum("High")]
            HIGH = 100,
        }
        
        /// <summary>
        /// The numbers rise with strictness, so a comparison such as value &gt;= FailOnErrors
        /// selects both failing modes. The default, 0, is DoNotFail.
        /// </summary>
        public enum ErrorBehavior : int {
            [XmlEnum("Always complete")]
            DoNotFail = 0,
            [XmlEnum("Fail on error")]
            FailOnErrors = 1,
            [XmlEnum("Fail on warning or error")]
            FailOnWarnings = 2,
        }
        
        /// <summary>
        /// Each value equals the kernel's side length, so (int)SevenBySeven is 7 and the kernel
        /// covers 7 * 7 = 49 samples. No member has the value 0.
        /// </summary>
        public enum FilterKernelSizes : int {
            [XmlEnum("3x3")]
            ThreeByThree = 3,
            [XmlEnum("5x5")]
            FiveByFive = 5,
            [XmlEnum("7x7")]
            SevenBySeven = 7,
            [XmlEnum("9x9")]
            NineByNine = 9,
        }
        
        /// <summary>
        /// Numbering starts at 1, so an unset field holds 0, which is not a member and cannot be
        /// serialized. HDFrameType reuses 1 and 3 with the same meanings.
        /// </summary>
        public enum FrameType : int {
            [XmlEnum("Interlaced Upper Field First")]
            InterlacedUpperFieldFirst = 1,
            [XmlEnum("Interlaced Lower Field First")]
            InterlacedLowerFieldFirst = 2,
            [XmlEnum("Progressive")]
            Progressive = 3,
        }
        
        /// <summary>
        /// Numbering starts at BT.601 = 0. LUTColorSpaceChoice shifts the same standards up by one,
        /// so casting directly between the two is off by one. For example, rec709 here is 1, which
        /// in the LUT enum is rec601.
        /// </summary>
        public enum GamutColorSpaceChoice : int {
            [XmlEnum("BT.601")]
            rec601 = 0,
            [XmlEnum("BT.709")]
            rec709 = 1,
            [XmlEnum("BT.2020")]
            rec2020 = 2,
        }
        
        /// <summary>
        /// Values rise from speed (0) to quality (2), and the default is Fastest.
        /// </summary>
        public enum GoodBestBetter : int {
            [XmlEnum("Fastest Processing")]
            Fastest = 0,
            [XmlEnum("Balance Speed and Quality")]
            Balanced = 1,
            [XmlEnum("Highest Quality")]
            Quality = 2,
        }
        
        /// <summary>
        /// The default value 0 is OpenGOP.
        /// </summary>
        public enum GopConfiguration : int {
            [XmlEnum("Open GOP")]
            OpenGOP = 0,
            [XmlEnum("Closed GOP")]
            ClosedGOP = 1,
        }
        
        /// <summary>
        /// Auto is 1, the numbered versions take 2–15, and Custom is 21, so 16–20 are unused.
        /// MpegEncoderVersion gives the same labels different numbers (v8.8.0 is 7 here but 3
        /// there), so the two enums cannot be cast into each other; match them by label.
        /// </summary>
        public enum H264EncoderVersion : int {
            [XmlEnum("Auto")]
            Auto = 1,
            [XmlEnum("MainConcept v7.4 (32 bit only)")]
            Mainconcept_7_4 = 2,
            [XmlEnum("MainConcept v8.1.0 (32 bit only)")]
            Mainconcept_8_1_0 = 3,
            [XmlEnum("MainConcept v8.5.0 (32 bit only)")]
            Mainconcept_8_5_0 = 4,
            [XmlEnum("MainConcept v8.5.1 (32 bit only)")]
            Mainconcept_8_5_1 = 5,
            [XmlEnum("MainConcept v8.6.0 (32 bit only)")]
            Mainconcept_8_6_0 = 6,
            [XmlEnum("MainConcept v8.8.0")]
            Mainconcept_8_8_0 = 7,
            [XmlEnum("MainConcept v9.0.0")]
            Mainconcept_9_0_0 = 8,
            [XmlEnum("MainConcept v9.1.0")]
            Mainconcept_9_1_0 = 9,
            [XmlEnum("MainConcept v9.5.0")]
            Mainconcept_9_5_0 = 10,
            [XmlEnum("MainConcept v9.6.0")]
            Mainconcept_9_6_0 = 11,
            [XmlEnum("MainConcept v9.7.0")]
            Mainconcept_9_7_0 = 12,
            [XmlEnum("MainConcept v9.7.1")]
            Mainconcept_9_7_1 = 13,
            [XmlEnum("MainConcept v9.8")]
            Mainconcept_9_8 = 14,
            [XmlEnum("MainConcept v9.9")]
            Mainconcept_9_9 = 15,
            [XmlEnum("Custom")]
            Custom = 21,
        }
        
        /// <summary>
        /// This is a subset of FrameType with equal values. Casting a FrameType into it keeps the
        /// meaning for 1 and 3 but gives an undefined value for 2, lower field first.
        /// </summary>
        public enum HDFrameType : int {
            [XmlEnum("Interlaced Upper Field First")]
            InterlacedUpperFieldFirst = 1,
            [XmlEnum("Progressive")]
            Progressive = 3,
        }
        
        /// <summary>
        /// The ulong base only changes the cast type; the values are just 0 and 1.
        /// </summary>
        public enum ImxAspectRatio : ulong {
            [XmlEnum("4:3")]
            Aspect4by3 = 0,
            [XmlEnum("16:9")]
            Aspect16by9 = 1,
        }
        
        /// <summary>
        /// These are large fixed constants, not indexes, so they must be kept exactly. Each is
        /// below int.MaxValue (2147483647), so a cast to int does not overflow.
        /// </summary>
        public enum ImxProfiles : ulong {
            [XmlEnum("IMX 30 NTSC")]
            Imx30_NTSC = 1836594030,
            [XmlEnum("IMX 40 NTSC")]
            Imx40_NTSC = 1836594286,
            [XmlEnum("IMX 50 NTSC")]
            Imx50_NTSC = 1836594542,
            [XmlEnum("IMX 30 PAL")]
            Imx30_PAL = 1836594032,
            [XmlEnum("IMX 40 PAL")]
            Imx40_PAL = 1836594288,
            [XmlEnum("IMX 50 PAL")]
            Imx50_PAL = 1836594544,
        }
        
        /// <summary>
        /// Starts at 1, so the default 0 is not a member.
        /// </summary>
        public enum InputMemType : int {
            [XmlEnum("Video Memory")]
            VIDEO_MEMORY = 1,
            [XmlEnum("System Memory")]
            SYSTEM_MEMORY = 2,
        }
        
        /// <summary>
        /// Each value equals the number in its label, so (int)Ten is 10. Casting 0–7 yields no
        /// member.
        /// </summary>
        public enum IntraDCPrecision : int {
            [XmlEnum("8")]
            Eight = 8,
            [XmlEnum("9")]
            Nine = 9,
            [XmlEnum("10")]
            Ten = 10,
            [XmlEnum("11")]
            Eleven = 11,
        }
        
        /// <summary>
        /// Value n stands for a block of side 2^(n+1): 1 gives 4x4 and 5 gives 64x64.
        /// JPEG2000PrecinctSize uses the same numbers for 1–5, so a cast between them keeps the
        /// size in that range.
        /// </summary>
        public enum JPEG2000CodedBlockSize : int {
            [XmlEnum("4x4")]
            JPEG2000_4x4 = 1,
            [XmlEnum("8x8")]
            JPEG2000_8x8 = 2,
            [XmlEnum("16x16")]
            JPEG2000_16x16 = 3,
            [XmlEnum("32x32")]
            JPEG2000_32x32 = 4,
            [XmlEnum("64x64")]
            JPEG2000_64x64 = 5,
        }
        
        /// <summary>
        /// Values 0–4 without gaps, and the default is LRCP.
        /// </summary>
        public enum JPEG2000PacketProgression : int {
            [XmlEnum("LRCP")]
            JPEG2000_LRCP = 0,
            [XmlEnum("RLCP")]
            JPEG2000_RLCP = 1,
            [XmlEnum("RPCL")]
            JPEG2000_RPCL = 2,
            [XmlEnum("PCRL")]
            JPEG2000_PCRL = 3,
            [XmlEnum("CPRL")]
            JPEG2000_CPRL = 4,
        }
        
        /// <summary>
        /// Starts at 1, so the default 0 is not a member.
        /// </summary>
        public enum JPEG2000PixelFormat : int {
            [XmlEnum("YUV 4:2:2 8bit")]
            YUV422_8bit = 1,
            [XmlEnum("YUV 4:2:2 10bit")]
            YUV422_10bit = 2,
            [XmlEnum("YUV 4:2:2 16bit")]
            YUV422_16bit = 3,
            [XmlEnum("RGB 4:4:4 8bit")]
            RGB444_8bit = 4,
            [XmlEnum("ARGB 4:4:4:4 16bit")]
            ARGB4444_16bit = 5,
        }
        
        /// <summary>
        /// Continues the 2^(n+1) pattern up to 9 (2^10 = 1024). The extra value 0, "not supplied",
        /// is the default.
        /// </summary>
        public enum JPEG2000PrecinctSize : int {
            [XmlEnum("not supplied")]
            JPEG2000_notSupplied = 0,
            [XmlEnum("4x4")]
            JPEG2000_4x4 = 1,
            [XmlEnum("8x8")]
            JPEG2000_8x8 = 2,
            [XmlEnum("16x16")]
            JPEG2000_16x16 = 3,
            [XmlEnum("32x32")]
            JPEG2000_32x32 = 4,
            [XmlEnum("64x64")]
            JPEG2000_64x64 = 5,
            [XmlEnum("128x128")]
            JPEG2000_128x128 = 6,
            [XmlEnum("256x256")]
            JPEG2000_256x256 = 7,
            [XmlEnum("512x512")]
            JPEG2000_512x512 = 8,
            [XmlEnum("1024x1024")]
            JPEG2000_1024x1024 = 9,
        }
        
        /// <summary>
        /// Declared out of numeric order. PROFILE2 comes first in the source but is 2, and the
        /// default 0 is PROFILE0. Enum.GetValues lists members by value, not by declaration.
        /// </summary>
        public enum JPEG2000Profile : int {
            [XmlEnum("PROFILE2")]
            JPEG2000_PROFILE2 = 2,
            [XmlEnum("PROFILE0")]
            JPEG2000_PROFILE0 = 0,
            [XmlEnum("PROFILE1")]
            JPEG2000_PROFILE1 = 1,
            [XmlEnum("PART2")]
            JPEG2000_PART2 = 3,
            [XmlEnum("CINEMA2K")]
            JPEG2000_CINEMA2K = 4,
            [XmlEnum("CINEMA4K")]
            JPEG2000_CINEMA4K = 5,
            [XmlEnum("BROADCAST")]
            JPEG2000_BROADCAST = 6,
        }
        
        /// <summary>
        /// Values 0–2, and the default is Single.
        /// </summary>
        public enum KeyframeCaptureMode : int {
            [XmlEnum("Single")]
            Single = 0,
            [XmlEnum("Repeating")]
            Repeating = 1,
            [XmlEnum("Scene Changes")]
            SceneChanges = 2,
        }
        
        /// <summary>
        /// Values run from sharpest (0) to smoothest (2).
        /// </summary>
        public enum LanczosSensitivity : int {
            [XmlEnum("Preserve Details (sharp)")]
            Details = 0,
            [XmlEnum("Balanced")]
            Balanced = 1,
            [XmlEnum("Avoid Visual Artifacts (smooth)")]
            Smooth = 2,
        }
        
        /// <summary>
        /// These are large uint constants that must be kept exactly. The third member carries a
        /// leading underscore because a C# identifier cannot begin with a digit; its XML text is
        /// still "331M".
        /// </summary>
        public enum LpcmTransportType : uint {
            [XmlEnum("BWF")]
            BWF = 1113015840,
            [XmlEnum("AES3")]
            AES3 = 1095062323,
            [XmlEnum("331M")]
            _331M = 858992973,
        }
        
        public enum LUTColorSpaceChoice : int {
            [XmlEnum("Auto-Detect")]
            AutoDetect = 0,
            [XmlEnum("BT.601")]
            rec601 = 1,
            [XmlEnum("BT.709")]
            rec709 = 2,
            [XmlEnum("BT.2020")]
            rec2020 = 3,
            [XmlEnum("BT.601 (studio range)")]
            rec601_studio = 4,
            [XmlEnum("BT.709 (studio range)")]
            rec709_studio = 5,
            [XmlEnum("BT.2020 (studio range)")]
            rec2020_studio = 6,
        }
        
        /// <summary>
        /// NA (0) is the default and is distinct from NotRated (7).
        /// </summary>
        public enum MPARatings : int {
            [XmlEnum("N/A")]
            NA = 0,
            [XmlEnum("G")]
            G = 1,
            [XmlEnum("PG")]
            PG = 2,
            [XmlEnum("PG-13")]
            PG13 = 3,
            [XmlEnum("R")]
            R = 4,
            [XmlEnum("NC-17")]
            NC17 = 5,
            [XmlEnum("X")]
            X = 6,
            [XmlEnum("Not Rated")]
            NotRated = 7,
        }
        
        /// <summary>
        /// The values 2 and 4 differ from the channel counts the labels describe (1 and 2), so a
        /// cast to int is not a channel count.
        /// </summary>
        public enum MpegLayer2ChannelConfiguration : int {
            [XmlEnum("Mono (C1)")]
            Mono = 2,
            [XmlEnum("Stereo (L R)")]
            Stereo = 4,
        }
        
        /// <summary>
        /// Starts at 1, so the default 0 is not a member.
        /// </summary>
        public enum MVPrecision : int {
            [XmlEnum("Full")]
            FULLPXL = 1,
            [XmlEnum("Half")]
            HALFPXL = 2,
            [XmlEnum("Quarter")]
            QRTRPXL = 3,
        }
        
        /// <summary>
        /// Starts at 1, so the default 0 is not a member.
        /// </summary>
        public enum Mpeg2Chroma : int {
            [XmlEnum("4:2:0")]
            Chroma420 = 1,
            [XmlEnum("4:2:2")]
            Chroma422 = 2,
        }
        
        /// <summary>
        /// The numbers do not follow label order: High is 4, High 1440 is 6 and Main is 8. A
        /// numeric comparison does not rank these levels.
        /// </summary>
        public enum Mpeg2Level : int {
            [XmlEnum("Main Level")]
            Main = 8,
            [XmlEnum("High Level")]
            High = 4,
            [XmlEnum("High 1440")]
            High1440 = 6,
        }
        
        /// <summary>
        /// The values are 1, 4 and 7 and do not follow declaration order. The default 0 is not a
        /// member.
        /// </summary>
        public enum Mpeg2Profile : int {
            [XmlEnum("Main Profile")]
            Main = 4,
            [XmlEnum("High Profile")]
            High = 1,
            [XmlEnum("4:2:2 Profile")]
            FourTwoTwo = 7,
        }
        
        /// <summary>
        /// Auto is 1, versions take 2–11, and Custom is 21, matching H264EncoderVersion only at
        /// Auto and Custom.
        /// </summary>
        public enum MpegEncoderVersion : int {
            [XmlEnum("Auto")]
            Auto = 1,
            [XmlEnum("MainConcept v8.6.0 (32 bit only)")]
            Mainconcept_8_6_0 = 2,
            [XmlEnum("MainConcept v8.8.0")]
            Mainconcept_8_8_0 = 3,
            [XmlEnum("MainConcept v9.0.0")]
            Mainconcept_9_0_0 = 4,
            [XmlEnum("MainConcept v9.1.0")]
            Mainconcept_9_1_0 = 5,
            [XmlEnum("MainConcept v9.5.0")]
            Mainconcept_9_5_0 = 6,
            [XmlEnum("MainConcept v9.6.0")]
            Mainconcept_9_6_0 = 7,
            [XmlEnum("MainConcept v9.7.0")]
            Mainconcept_9_7_0 = 8,
            [XmlEnum("MainConcept v9.7.1")]
            Mainconcept_9_7_1 = 9,
            [XmlEnum("MainConcept v9.8")]
            Mainconcept_9_8 = 10,
            [XmlEnum("MainConcept v9.9")]
            Mainconcept_9_9 = 11,
            [XmlEnum("Custom")]
            Custom = 21,
        }
        
        /// <summary>
        /// The enum has no [Flags] attribute, so each value is one whole choice. A bitwise OR of
        /// members matches no declared value, and XmlSerializer rejects it.
        /// </summary>
        public enum MxfPartitionStrategy : int {
            [XmlEnum("Automatic")]
            HeaderIndexAutomatic = 0,
            [XmlEnum("Place Essence Container and Index Table in Header Partition")]
            HeaderIndexHeaderEssence = 7,
            [XmlEnum("Place Essence Container and Index Table in Header Partition + RIP")]
            HeaderIndexHeaderEssenceAndIndexLeadsEssenceAndRip = 263,
            [XmlEnum("Place Essence Container and Index Table in Header Partition, Index Table in the footer + RIP")]
            HeaderEssenceFooterIndexAndRip = 326,
            [XmlEnum("Place essence container in the body partition, the Index Tables are placed in the partition following essence partitions, mark footer partion index table as complete + RIP")]
            BodyEssenceTrailingIndexRipCompleteFooter = 856,
        }
        
        /// <summary>
        /// This enum uses the same labels as RateControlMethod with different numbers: here 0 is
        /// Constant QP and 2 is Constant, and there it is the reverse. Only Variable (1) survives a
        /// direct cast between them.
        /// </summary>
        public enum NvencRateControlMethod : int {
            [XmlEnum("Constant QP")]
            NV_ENC_PARAMS_RC_CONSTQP = 0,
            [XmlEnum("Variable")]
            NV_ENC_PARAMS_RC_VBR = 1,
            [XmlEnum("Constant")]
            NV_ENC_PARAMS_RC_CBR = 2,
        }
        
        /// <summary>
        /// Values 0–3, and the default is Linear Gamma Corrected.
        /// </summary>
        public enum NexGuardTransferCharacteristics : int {
            [XmlEnum("Linear Gamma Corrected")]
            LGC = 0,
            [XmlEnum("DPX Cineon")]
            DPX = 1,
            [XmlEnum("Hybrid Log Gamma")]
            HLG = 2,
            [XmlEnum("Perceptual Quantizer")]
            PQ = 3,
        }
        
        /// <summary>
        /// A larger number means a weaker setting, from 0 (Very High) to 4 (Very Low). The default
        /// 0 is the strongest.
        /// </summary>
        public enum NexGuardWatermarkStength : int {
            [XmlEnum("Very High")]
            VeryHigh = 0,
            [XmlEnum("High")]
            High = 1,
            [XmlEnum("Medium")]
            Medium = 2,
            [XmlEnum("Low")]
            Low = 3,
            [XmlEnum("Very Low")]
            VeryLow = 4,
        }
        
        /// <summary>
        /// Auto is 0 and the two profiles are 4 and 5, leaving 1–3 unused.
        /// </summary>
        public enum NvidiaHevcProfiles : int {
            [XmlEnum("Auto")]
            Auto = 0,
            [XmlEnum("Main")]
            Main = 4,
            [XmlEnum("Main 10")]
            Main10 = 5,
        }
        
        /// <summary>
        /// From Mono through 5.1 the value equals the number of channels the label lists (1 to 6).
        /// The last member is 7 while its label lists eight channels, so the value is not a channel
        /// count for it.
        /// </summary>
        public enum OpusChannelConfiguration : int {
            [XmlEnum("Mono")]
            Mono = 1,
            [XmlEnum("Stereo")]
            Stereo = 2,
            [XmlEnum("3.0 (L C R)")]
            Surround3 = 3,
            [XmlEnum("2/2 (L R BL BR)")]
            Surround4 = 4,
            [XmlEnum("3/2 (L C R BL BR)")]
            Surround5 = 5,
            [XmlEnum("5.1 (L C R BL BR LFE)")]
            Surround6 = 6,
            [XmlEnum("7.1 (L C R SL SR BL BR LFE)")]
            Surround8 = 7,
        }
        
        /// <summary>
        /// Values 0–18 run without gaps, then jump to 33 and 34, so 19–32 match no member.
        /// </summary>
        public enum PcmChannelAssignmentTag : int {
            [XmlEnum("None")]
            None = 0,
            [XmlEnum("Left")]
            Left = 1,
            [XmlEnum("Right")]
            Right = 2,
            [XmlEnum("Center")]
            Center = 3,
            [XmlEnum("LFE")]
            LFE = 4,
            [XmlEnum("LeftSurround")]
            LeftSurround = 5,
            [XmlEnum("RightSurround")]
            RightSurround = 6,
            [XmlEnum("LeftCenter")]
            LeftCenter = 7,
            [XmlEnum("RightCenter")]
            RightCenter = 8,
            [XmlEnum("CenterSurround")]
            CenterSurround = 9,
            [XmlEnum("LeftSurroundDirect")]
            LeftSurroundDirect = 10,
            [XmlEnum("RightSurroundDirect")]
            RightSurroundDirect = 11,
            [XmlEnum("TopCenterSurround")]
            TopCenterSurround = 12,
            [XmlEnum("TopFrontLeft")]
            TopFrontLeft = 13,
            [XmlEnum("TopFrontCenter")]
            TopFrontCenter = 14,
            [XmlEnum("TopFrontRight")]
            TopFrontRight = 15,
            [XmlEnum("TopBackLeft")]
            TopBackLeft = 16,
            [XmlEnum("TopBackCenter")]
            TopBackCenter = 17,
            [XmlEnum("TopBackRight")]
            TopBackRight = 18,
            [XmlEnum("LeftTotal")]
            LeftTotal = 33,
            [XmlEnum("RightTotal")]
            RightTotal = 34,
        }
        
        /// <summary>
        /// Each value equals its channel count, so (int)SixChannels is 6 and odd counts above 1
        /// have no member.
        /// </summary>
        public enum PcmChannelConfiguration : int {
            [XmlEnum("Mono")]
            Mono = 1,
            [XmlEnum("Stereo")]
            Stereo = 2,
            [XmlEnum("4 Channels")]
            FourChannels = 4,
            [XmlEnum("6 Channels")]
            SixChannels = 6,
            [XmlEnum("8 Channels")]
            EightChannels = 8,
            [XmlEnum("10 Channels")]
            TenChannels = 10,
            [XmlEnum("12 Channels")]
            TwelveChannels = 12,
            [XmlEnum("14 Channels")]
            FourteenChannels = 14,
            [XmlEnum("16 Channels")]
            SixteenChannels = 16,
            [XmlEnum("32 Channels")]
            ThirtyTwoChannels = 32,
        }
        
        /// <summary>
        /// This repeats PcmChannelConfiguration with equal values but without 32 channels. Every
        /// member here therefore casts to a declared member there, while 32 cast back yields no
        /// member.
        /// </summary>
        public enum PcmChannelConfiguration16 : int {
            [XmlEnum("Mono")]
            Mono = 1,
            [XmlEnum("Stereo")]
            Stereo = 2,
            [XmlEnum("4 Channels")]
            FourChannels = 4,
            [XmlEnum("6 Channels")]
            SixChannels = 6,
            [XmlEnum("8 Channels")]
            EightChannels = 8,
            [XmlEnum("10 Channels")]
            TenChannels = 10,
            [XmlEnum("12 Channels")]
            TwelveChannels = 12,
            [XmlEnum("14 Channels")]
            FourteenChannels = 14,
            [XmlEnum("16 Channels")]
            SixteenChannels = 16,
        }
        
        /// <summary>
        /// A two-member subset with values equal to the larger configuration enums.
        /// </summary>
        public enum PcmChannelConfigurationMxfADR_ZDF : int {
            [XmlEnum("8 Channels")]
            EightChannels = 8,
            [XmlEnum("16 Channels")]
            SixteenChannels = 16,
        }
        
        /// <summary>
        /// A three-member subset with the same values as PcmChannelConfiguration.
        /// </summary>
        public enum PcmChannelConfigurationXdcamHD : int {
            [XmlEnum("4 Channels")]
            FourChannels = 4,
            [XmlEnum("8 Channels")]
            EightChannels = 8,
            [XmlEnum("16 Channels")]
            SixteenChannels = 16,
        }
        
        /// <summary>
        /// These are large uint constants that must be kept exactly. PcmFormatsStandard repeats the
        /// 16- and 24-bit members with identical values.
        /// </summary>
        public enum PcmFormats : uint {
            [XmlEnum("16 Bit Little Endian")]
            Int16Little = 1936684916,
            [XmlEnum("16 Bit Big Endian")]
            Int16Big = 1953984371,
            [XmlEnum("20 Bit Little Endian")]
            Int20Little = 808611433,
            [XmlEnum("20 Bit Big Endian")]
            Int20Big = 1768829488,
            [XmlEnum("24 Bit Little Endian")]
            Int24Little = 875720297,
            [XmlEnum("24 Bit Big Endian")]
            Int24Big = 1768829492,
        }
        
        /// <summary>
        /// Each value also appears in PcmFormats, so a cast into PcmFormats always lands on a
        /// member. The reverse gives no member for the two 20-bit formats.
        /// </summary>
        public enum PcmFormatsStandard : uint {
            [XmlEnum("16 Bit Little Endian")]
            Int16Little = 1936684916,
            [XmlEnum("16 Bit Big Endian")]
            Int16Big = 1953984371,
            [XmlEnum("24 Bit Little Endian")]
            Int24Little = 875720297,
            [XmlEnum("24 Bit Big Endian")]
            Int24Big = 1768829492,
        }
        
        /// <summary>
        /// The values are indexes 0–9, not ratios, so a cast to int gives the position and not the
        /// aspect.
        /// </summary>
        public enum PixelAspectRatioEnum : int {
            [XmlEnum("1:1")]
            PAR_1_1 = 0,
            [XmlEnum("4:3")]
            PAR_4_3 = 1,
            [XmlEnum("8:9")]
            PAR_8_9 = 2,
            [XmlEnum("10:11")]
            PAR_10_11 = 3,
            [XmlEnum("12:11")]
            PAR_12_11 = 4,
            [XmlEnum("16:11")]
            PAR_16_11 = 5,
            [XmlEnum("16:15")]
            PAR_16_15 = 6,
            [XmlEnum("32:27")]
            PAR_32_27 = 7,
            [XmlEnum("40:43")]
            PAR_40_33 = 8,
            [XmlEnum("64:45")]
            PAR_64_45 = 9,
        }
        
        /// <summary>
        /// The default 0 is Unspecified.
        /// </summary>
        public enum PrecisionResolution : int {
            [XmlEnum("Unspecified")]
            Unspecified = 0,
            [XmlEnum("Conform to Codec Resolution")]
            ConformResolution = 1,
        }
        
        /// <summary>
        /// Values 0–3 are the 422 variants and 4–7 the 444/4444 ones, so a check such as value
        /// &gt;= 4 separates the two groups. The default is 0.
        /// </summary>
        public enum ProResQuality : int {
            [XmlEnum("ProRes 422 (HQ)")]
            HQ = 0,
            [XmlEnum("ProRes 422")]
            SQ = 1,
            [XmlEnum("ProRes 422 (LT)")]
            LT = 2,
            [XmlEnum("ProRes 422 (Proxy)")]
            Proxy = 3,
            [XmlEnum("ProRes 444 (HQ)")]
            HQ444 = 4,
            [XmlEnum("ProRes 4444 (HQ + alpha)")]
            HQ444A = 5,
            [XmlEnum("ProRes 4444 (XQ)")]
            XQ444 = 6,
            [XmlEnum("ProRes 4444 (XQ + alpha")]
            XQ444A = 7,
        }
        
        /// <summary>
        /// Values 0–2, with the default 0 as Constant; see the numbering contrast noted on the
        /// other rate-control enum.
        /// </summary>
        public enum RateControlMethod : int {
            [XmlEnum("Constant")]
            CONSTANTBITRATE = 0,
            [XmlEnum("Variable")]
            VARIABLEBITRATE = 1,
            [XmlEnum("Constant QP")]
            CONSTANTQP = 2,
        }
        
        /// <summary>
        /// The two telecine modes are 3 and 4, while TelecineCadenceType gives the same cadences 0
        /// and 1. Subtracting 3 maps between them, for example Telecine3322 (4) minus 3 gives 1,
        /// ThreeThreeTwoTwo.
        /// </summary>
        public enum ReinterlaceMode : int {
            [XmlEnum("Subsampling")]
            Subsampling = 0,
            [XmlEnum("Filtered Subsampling")]
            FilteredSubsampling = 1,
            [XmlEnum("Motion Adaptive Interlacing")]
            MotionAdaptive = 2,
            [XmlEnum("Telecine (3:2:3:2)")]
            Telecine3232 = 3,
            [XmlEnum("Telecine (3:3:2:2)")]
            Telecine3322 = 4,
            [XmlEnum("Weston Three Field")]
            Weston3Field = 5,
        }
        
        /// <summary>
        /// The Image member serializes as "TIFF". Values 0–10 run without gaps.
        /// </summary>
        public enum ReportType : int {
            [XmlEnum("TIFF")]
            Image = 0,
            [XmlEnum("Acrobat (PDF)")]
            Pdf = 1,
            [XmlEnum("HTML")]
            Html = 2,
            [XmlEnum("MHTML")]
            Mhtml = 3,
            [XmlEnum("Microsoft Excel")]
            Xls = 4,
            [XmlEnum("Comma-delimited")]
            Csv = 5,
            [XmlEnum("Rich Text Format")]
            Rtf = 6,
            [XmlEnum("XML Paper Specification (XPS)")]
            Xps = 7,
            [XmlEnum("Microsoft Word 2007")]
            Docx = 8,
            [XmlEnum("Microsoft Excel 2007")]
            Xlsx = 9,
            [XmlEnum("Microsoft PowerPoint 2007")]
            Pptx = 10,
        }
        
        /// <summary>
        /// Values 0–3, and the default is Cumulative.
        /// </summary>
        public enum RoundingModeOptions : int {
            [XmlEnum("Cumulative")]
            Cumulative = 0,
            [XmlEnum("Dynamic")]
            Dynamic = 1,
            [XmlEnum("Normal")]
            Normal = 2,
            [XmlEnum("Round Down")]
            RoundDown = 3,
        }
        
        /// <summary>
        /// Shares the values 3 and 5 with FilterKernelSizes, so a cast between them keeps the
        /// kernel size. Casting 7 or 9 into this enum yields no member.
        /// </summary>
        public enum SmallFilterKernelSizes : int {
            [XmlEnum("3x3")]
            ThreeByThree = 3,
            [XmlEnum("5x5")]
            FiveByFive = 5,
        }
        
        /// <summary>
        /// The XML text is the bare cadence digits, and the default 0 is 3232.
        /// </summary>
        public enum TelecineCadenceType : int {
            [XmlEnum("3232")]
            ThreeTwoThreeTwo = 0,
            [XmlEnum("3322")]
            ThreeThreeTwoTwo = 1,
        }
    }
}
