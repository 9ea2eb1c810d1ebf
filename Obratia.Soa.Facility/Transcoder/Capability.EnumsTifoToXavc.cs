/*
 * Nested enums of the Capability class give each transcoder setting a fixed set of choices. Each
 * choice has a numeric value for code and, through XmlEnum, a display text that XmlSerializer
 * writes and reads in place of the member name. When XML is read, only a text that exactly matches
 * one of the listed XmlEnum strings becomes a value, and any other text makes the serializer
 * throw. Enums that share member names do not always share numbers, so converting a choice between
 * two encoders' enums must go by name, not by casting the number. A field of any of these types
 * starts at 0, and where no member has 0 the serializer cannot write it until a real choice is
 * assigned.
 */
using System.Xml.Serialization;

namespace Obratia.Soa.Facility.Transcoder
{
    public partial class Capability
    {
        /// <summary>
        /// Each value equals the version digit in its text, so casting Version4 to int gives 4. No
        /// member has 0, so a field of this type must be given a version before it is serialized.
        /// </summary>
        public enum TifoVersion
        {
            [XmlEnum("Version 3")]
            Version3 = 3,
            [XmlEnum("Version 4")]
            Version4 = 4,
            [XmlEnum("Version 5")]
            Version5 = 5,
        }

        /// <summary>
        /// BigEndian is 0, so a field left unassigned reads as big endian.
        /// </summary>
        public enum TimestampByteOrder
        {
            [XmlEnum("Big endian")]
            BigEndian = 0,
            [XmlEnum("Little endian")]
            LittleEndian = 1,
        }

        /// <summary>
        /// Rotation0 is 0, so an unassigned field means no transform. The rotations take 1 to 3 in
        /// quarter turns, with Rotation270 at 3, and the two flips follow at 4 and 5, so any value
        /// above 3 is a flip rather than a rotation.
        /// </summary>
        public enum TransformEnum : uint
        {
            [XmlEnum("None")]
            Rotation0 = 0u,
            [XmlEnum("Rotate 90 Degrees")]
            Rotation90 = 1u,
            [XmlEnum("Rotate 180 Degrees")]
            Rotation180 = 2u,
            [XmlEnum("Rotate 270 Degrees")]
            Rotation270 = 3u,
            [XmlEnum("Flip Horizontally")]
            FlipHorizontally = 4u,
            [XmlEnum("Flip Vertically")]
            FlipVertically = 5u,
        }

        /// <summary>
        /// None is 0 and the ratings then rise by one in list order, from TV-Y at 1 to TV-MA at 6,
        /// so comparing values follows the order of the list.
        /// </summary>
        public enum USTVRatings
        {
            [XmlEnum("None")]
            None = 0,
            [XmlEnum("TV-Y")]
            TV_Y = 1,
            [XmlEnum("TV-Y7")]
            TV_Y7 = 2,
            [XmlEnum("TV-G")]
            TV_G = 3,
            [XmlEnum("TV-PG")]
            TV_PG = 4,
            [XmlEnum("TV-14")]
            TV_14 = 5,
            [XmlEnum("TV-MA")]
            TV_MA = 6,
        }

        /// <summary>
        /// ColorSpace420 is 0, so an unassigned field means 4:2:0 sampling.
        /// </summary>
        public enum UncompressedColorSpaces
        {
            [XmlEnum("4:2:0")]
            ColorSpace420 = 0,
            [XmlEnum("4:2:2")]
            ColorSpace422 = 1,
            [XmlEnum("4:4:4")]
            ColorSpace444 = 2,
        }

        /// <summary>
        /// Values run from 1 to 10 in list order and do not repeat the level in the member name:
        /// Level1_1 is 2 and Level5_1 is 10. The XML text is a frame size and rate, such as
        /// 4096x2176@60 for Level5_1. No member has 0, so a field must be set before XmlSerializer
        /// can write it.
        /// </summary>
        public enum VP9Profiles
        {
            [XmlEnum("256x144@15")]
            Level1 = 1,
            [XmlEnum("384x192@30")]
            Level1_1 = 2,
            [XmlEnum("480x256@30")]
            Level2 = 3,
            [XmlEnum("640x384@30")]
            Level2_1 = 4,
            [XmlEnum("1080x512@30")]
            Level3 = 5,
            [XmlEnum("1280x768@30")]
            Level3_1 = 6,
            [XmlEnum("2048x1088@30")]
            Level4 = 7,
            [XmlEnum("2048x1088@60")]
            Level4_1 = 8,
            [XmlEnum("4096x2176@30")]
            Level5 = 9,
            [XmlEnum("4096x2176@60")]
            Level5_1 = 10,
        }

        /// <summary>
        /// VBR is 0, so it is what an unassigned field holds. Each XML text has the short name
        /// followed by its long form, and the whole string must match when read.
        /// </summary>
        public enum VP9RateControlMode
        {
            [XmlEnum("VBR, Variable Bit Rate")]
            VBR = 0,
            [XmlEnum("CBR, Constant Bit Rate")]
            CBR = 1,
            [XmlEnum("CQ, Constrained Quality")]
            CQ = 2,
            [XmlEnum("Q, Constant Quality")]
            Q = 3,
        }

        /// <summary>
        /// Each value counts only the blanking lines at the top of the frame. VbLines4AtTop is 4
        /// even though its text adds 2 lines at the bottom, so both non-zero choices blank 6 lines
        /// in total and differ only in where those lines sit. A value of 0 means no blanking.
        /// </summary>
        public enum VerticalBlanking486Options
        {
            [XmlEnum("6 lines at top")]
            VbLines6AtTop = 6,
            [XmlEnum("4 lines at top, 2 at bottom")]
            VbLines4AtTop = 4,
            [XmlEnum("No Vertical Blanking (entire frame is active video)")]
            VbLinesNone = 0,
        }

        /// <summary>
        /// Same scheme as the 486 options: VbLines30AtTop is 30 and its text adds 2 lines at the
        /// bottom, giving 32 in total, the same as VbLines32AtTop.
        /// </summary>
        public enum VerticalBlanking512Options
        {
            [XmlEnum("32 lines at top")]
            VbLines32AtTop = 32,
            [XmlEnum("30 lines at top, 2 at bottom")]
            VbLines30AtTop = 30,
            [XmlEnum("No Vertical Blanking (entire frame is active video)")]
            VbLinesNone = 0,
        }

        /// <summary>
        /// Only two choices exist here, 32 top lines or none, and the value again counts the top
        /// lines.
        /// </summary>
        public enum VerticalBlanking608Options
        {
            [XmlEnum("32 lines at top")]
            VbLines32AtTop = 32,
            [XmlEnum("No Vertical Blanking (entire frame is active video)")]
            VbLinesNone = 0,
        }

        /// <summary>
        /// The value repeats the digits of the sampling text, so 4:2:2 is 422. NotSet is 0, which
        /// is also what an unassigned field holds.
        /// </summary>
        public enum X262Chroma
        {
            [XmlEnum("Not Set")]
            NotSet = 0,
            [XmlEnum("4:2:0")]
            i420 = 420,
            [XmlEnum("4:2:2")]
            i422 = 422,
        }

        /// <summary>
        /// Values fall as the list goes on, from LOW at 10 down to HIGHP at 2, so a smaller number
        /// means a later entry. A test such as value &lt; MAIN picks High 1440, High and High P,
        /// and also NotSet, because NotSet is -1. No member has 0.
        /// </summary>
        public enum X262Levels
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("Low")]
            LOW = 10,
            [XmlEnum("Main")]
            MAIN = 8,
            [XmlEnum("High 1440")]
            HIGH_1440 = 6,
            [XmlEnum("High")]
            HIGH = 4,
            [XmlEnum("High P")]
            HIGHP = 2,
        }

        /// <summary>
        /// Presets run from SuperFast at 1 to Placebo at 9, so a higher number means a later entry
        /// in this list. Medium is 5 here and in X265Presets but 4 in X264Presets. No member has 0.
        /// </summary>
        public enum X262Presets
        {
            [XmlEnum("Super Fast")]
            SuperFast = 1,
            [XmlEnum("Very Fast")]
            VeryFast = 2,
            [XmlEnum("Faster")]
            Faster = 3,
            [XmlEnum("Fast")]
            Fast = 4,
            [XmlEnum("Medium")]
            Medium = 5,
            [XmlEnum("Slow")]
            Slow = 6,
            [XmlEnum("Slower")]
            Slower = 7,
            [XmlEnum("Very Slow")]
            VerySlow = 8,
            [XmlEnum("Placebo")]
            Placebo = 9,
        }

        /// <summary>
        /// NotSet is -1 and Simple takes 0, the value of an unassigned field. The numbers skip 1,
        /// so Main is 2 and P422 is 3, and the XML text for P422 is just 422.
        /// </summary>
        public enum X262Profiles
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("Simple")]
            Simple = 0,
            [XmlEnum("Main")]
            Main = 2,
            [XmlEnum("422")]
            P422 = 3,
            [XmlEnum("High")]
            High = 4,
        }

        /// <summary>
        /// This enum has the same four modes as X264RateControl under other numbers: ABR is 0 here
        /// but 2 there, and CQP is 1 here but 0 there. A cast between the two therefore changes the
        /// mode, and only CBR at 3 agrees. X265RateControl uses this enum's numbering.
        /// </summary>
        public enum X262RateControl
        {
            [XmlEnum("Average Bit Rate")]
            ABR = 0,
            [XmlEnum("Constant Quantizer")]
            CQP = 1,
            [XmlEnum("Constant Rate Factor")]
            CRF = 2,
            [XmlEnum("Constant Bit Rate")]
            CBR = 3,
        }

        /// <summary>
        /// AsPreset is -1, not 0, so an unassigned field means Disabled rather than leaving the
        /// choice to the preset.
        /// </summary>
        public enum X264BAdapt
        {
            [XmlEnum("As preset")]
            AsPreset = -1,
            [XmlEnum("Disabled")]
            Disabled = 0,
            [XmlEnum("Fast")]
            Fast = 1,
            [XmlEnum("Optimal")]
            Optimal = 2,
        }

        /// <summary>
        /// As with X264BAdapt, an unassigned field is 0, which here is None, so AsPreset must be
        /// assigned explicitly.
        /// </summary>
        public enum X264BPyramid
        {
            [XmlEnum("As preset")]
            AsPreset = -1,
            [XmlEnum("None")]
            None = 0,
            [XmlEnum("Strict")]
            Strict = 1,
            [XmlEnum("Normal")]
            Normal = 2,
        }

        /// <summary>
        /// No member has 3, so the values jump from Undef at 2 to FCC at 4. GBR takes 0, the value
        /// of an unassigned field. X265ColorMatrix has the same names and numbers, so a cast
        /// between the two keeps the choice.
        /// </summary>
        public enum X264ColorMatrix
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("GBR")]
            GBR = 0,
            [XmlEnum("BT.709")]
            BT709 = 1,
            [XmlEnum("Undef")]
            Undef = 2,
            [XmlEnum("FCC")]
            FCC = 4,
            [XmlEnum("BT.470BG")]
            BT470BG = 5,
            [XmlEnum("SMPTE 170M")]
            SMPTE170M = 6,
            [XmlEnum("SMPTE 240M")]
            SMPTE240M = 7,
            [XmlEnum("YCgCo")]
            YCgCo = 8,
            [XmlEnum("BT.2020NC")]
            BT2020NC = 9,
            /// <summary>
            /// Unlike BT.2020NC above, this XML text has no dot, and XML being read must spell it
            /// the same way.
            /// </summary>
            [XmlEnum("BT2020C")]
            BT2020C = 10,
        }

        /// <summary>
        /// Neither 0 nor 3 has a member, so an unassigned field holds a value with no XML text. It
        /// must be set, for example to NotSet, before serializing. Names and numbers match
        /// X265ColorPrimaries.
        /// </summary>
        public enum X264ColorPrimaries
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("BT.709")]
            BT709 = 1,
            [XmlEnum("Undef")]
            Undef = 2,
            [XmlEnum("BT.470M")]
            BT470M = 4,
            [XmlEnum("BT.470BG")]
            BT470BG = 5,
            [XmlEnum("SMPTE 170M")]
            SMPTE170M = 6,
            [XmlEnum("SMPTE 240M")]
            SMPTE240M = 7,
            [XmlEnum("Film")]
            Film = 8,
            [XmlEnum("BT.2020")]
            BT2020 = 9,
        }

        /// <summary>
        /// Each value is the level times ten, so 3.1 is 31 and 5 is 50. Level 1b breaks the pattern
        /// with 9, one below Level1 at 10, so sorting by value puts 1b before 1 even though it is
        /// listed after. NotSet is -1 and no member has 0.
        /// </summary>
        public enum X264Levels
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("1")]
            Level1 = 10,
            [XmlEnum("1b")]
            Level1_b = 9,
            [XmlEnum("1.1")]
            Level1_1 = 11,
            [XmlEnum("1.2")]
            Level1_2 = 12,
            [XmlEnum("1.3")]
            Level1_3 = 13,
            [XmlEnum("2")]
            Level2 = 20,
            [XmlEnum("2.1")]
            Level2_1 = 21,
            [XmlEnum("2.2")]
            Level2_2 = 22,
            [XmlEnum("3")]
            Level3 = 30,
            [XmlEnum("3.1")]
            Level3_1 = 31,
            [XmlEnum("3.2")]
            Level3_2 = 32,
            [XmlEnum("4")]
            Level4 = 40,
            [XmlEnum("4.1")]
            Level4_1 = 41,
            [XmlEnum("4.2")]
            Level4_2 = 42,
            [XmlEnum("5")]
            Level5 = 50,
            [XmlEnum("5.1")]
            Level5_1 = 51,
        }

        /// <summary>
        /// Values run from Placebo at 0 to SuperFast at 8, the reverse of the order in X262Presets
        /// and X265Presets. An unassigned field here therefore means Placebo.
        /// </summary>
        public enum X264Presets
        {
            [XmlEnum("Placebo")]
            Placebo = 0,
            [XmlEnum("Very Slow")]
            VerySlow = 1,
            [XmlEnum("Slower")]
            Slower = 2,
            [XmlEnum("Slow")]
            Slow = 3,
            [XmlEnum("Medium")]
            Medium = 4,
            [XmlEnum("Fast")]
            Fast = 5,
            [XmlEnum("Faster")]
            Faster = 6,
            [XmlEnum("Very Fast")]
            VeryFast = 7,
            [XmlEnum("Super Fast")]
            SuperFast = 8,
        }

        /// <summary>
        /// Baseline is 0 and the rest rise by one in list order up to High422 at 4. NotSet is -1.
        /// </summary>
        public enum X264Profiles
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("Baseline")]
            Baseline = 0,
            [XmlEnum("Main")]
            Main = 1,
            [XmlEnum("High")]
            High = 2,
            [XmlEnum("High 10")]
            High10 = 3,
            [XmlEnum("High 4:2:2")]
            High422 = 4,
        }

        /// <summary>
        /// CQP at 0, CRF at 1 and ABR at 2 line up with ConstantQuantizer, ConstantRateFactor and
        /// AverageBitRate below. CBR at 3 has no counterpart there.
        /// </summary>
        public enum X264RateControl
        {
            [XmlEnum("Constant Quantizer")]
            CQP = 0,
            [XmlEnum("Constant Rate Factor")]
            CRF = 1,
            [XmlEnum("Average Bit Rate")]
            ABR = 2,
            [XmlEnum("Constant Bit Rate")]
            CBR = 3,
        }

        /// <summary>
        /// Values of the H.264 compressor's RateControlMethod property, numbered as X264RateControl.
        /// </summary>
        public enum X264RateControlMethods
        {
            /// <summary>
            /// These members carry no XmlEnum attribute, so XmlSerializer writes and reads the
            /// member name itself, such as ConstantRateFactor.
            /// </summary>
            ConstantQuantizer = 0,
            ConstantRateFactor = 1,
            /// <summary>
            /// Nothing is defined at 3, so casting X264RateControl.CBR to this type gives a value
            /// with no member.
            /// </summary>
            AverageBitRate = 2,
        }

        /// <summary>
        /// Values run from 1 to 18, with 3 absent. No member has 0, so an unassigned field must be
        /// set before serializing. X265TransferCharacteristics uses the same names and numbers.
        /// </summary>
        public enum X264TransferCharacteristics
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("BT.709")]
            BT709 = 1,
            [XmlEnum("Undef")]
            Undef = 2,
            [XmlEnum("BT.470M")]
            BT470M = 4,
            [XmlEnum("BT.470BG")]
            BT470BG = 5,
            [XmlEnum("SMPTE 170M")]
            SMPTE170M = 6,
            [XmlEnum("SMPTE 240M")]
            SMPTE240M = 7,
            [XmlEnum("Linear")]
            Linear = 8,
            [XmlEnum("Log100")]
            Log100 = 9,
            [XmlEnum("Log316")]
            Log316 = 10,
            [XmlEnum("IEC61966-2-4")]
            IEC61966_2_4 = 11,
            [XmlEnum("BT1361E")]
            BT1361E = 12,
            [XmlEnum("IEC61966-2-1")]
            IEC61966_2_1 = 13,
            [XmlEnum("BT2020-10")]
            BT2020_10 = 14,
            [XmlEnum("BT2020-12")]
            BT2020_12 = 15,
            [XmlEnum("SMPTE ST 2084")]
            SMPTE2084 = 16,
            [XmlEnum("SMPTE ST 428-1")]
            SMPTE_ST_428_1 = 17,
            /// <summary>
            /// This XML text includes the comma and parentheses, and it must be matched in full
            /// when read.
            /// </summary>
            [XmlEnum("ITU-R BT.2100-0 (HLG), ARIB STD-B67")]
            B67_HLG = 18,
        }

        /// <summary>
        /// Film is 0, so an unassigned field means Film tuning rather than NotSet. X265Tuning
        /// numbers its shared names differently: PSNR is 4 here and 0 there.
        /// </summary>
        public enum X264Tuning
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("Film")]
            Film = 0,
            [XmlEnum("Animation")]
            Animation = 1,
            [XmlEnum("Grain")]
            Grain = 2,
            [XmlEnum("Still Image")]
            StillImage = 3,
            [XmlEnum("PSNR")]
            PSNR = 4,
            [XmlEnum("SSIM")]
            SSIM = 5,
            [XmlEnum("Fast Decode")]
            FastDecode = 6,
        }

        /// <summary>
        /// Component is 0 and the rest rise by one to Undef at 5, the same as in X265VideoFormat.
        /// That enum has no NotSet, so casting NotSet, which is -1, to it gives a value with no
        /// member.
        /// </summary>
        public enum X264VideoFormat
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("Component")]
            Component = 0,
            [XmlEnum("PAL")]
            PAL = 1,
            [XmlEnum("NTSC")]
            NTSC = 2,
            [XmlEnum("SECAM")]
            SECAM = 3,
            [XmlEnum("Mac")]
            Mac = 4,
            [XmlEnum("Undef")]
            Undef = 5,
        }

        /// <summary>
        /// Only -1, 1 and 2 are defined. No member has 0, so a field left unassigned cannot be
        /// written until it is set.
        /// </summary>
        public enum X264VideoRange
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("Broadcast Range")]
            Broadcast = 1,
            [XmlEnum("Full Range")]
            Full = 2,
        }

        /// <summary>
        /// The member for -1 is named NotSet but its XML text is As preset, so XML uses As preset
        /// for it. An unassigned field is 0, which is None.
        /// </summary>
        public enum X265BAdapt
        {
            [XmlEnum("As preset")]
            NotSet = -1,
            [XmlEnum("None")]
            None = 0,
            [XmlEnum("Fast")]
            Fast = 1,
            [XmlEnum("Full (Trellis)")]
            Full = 2,
        }

        /// <summary>
        /// Disabled is 0, the value of an unassigned field, and NotSet is -1.
        /// </summary>
        public enum X265BPyramid
        {
            [XmlEnum("Not Set")]
            NotSet = -1,
            [XmlEnum("Disabled")]
            Disabled = 0,
            [XmlEnum("Enabled")]
            Enabled = 1,
        }

        public enum X265ColorMatrix
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("GBR")]
            GBR = 0,
            [XmlEnum("BT.709")]
            BT709 = 1,
            [XmlEnum("Undef")]
            Undef = 2,
            [XmlEnum("FCC")]
            FCC = 4,
            [XmlEnum("BT.470BG")]
            BT470BG = 5,
            [XmlEnum("SMPTE 170M")]
            SMPTE170M = 6,
            [XmlEnum("SMPTE 240M")]
            SMPTE240M = 7,
            [XmlEnum("YCgCo")]
            YCgCo = 8,
            [XmlEnum("BT.2020NC")]
            BT2020NC = 9,
            [XmlEnum("BT2020C")]
            BT2020C = 10,
        }

        public enum X265ColorPrimaries
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("BT.709")]
            BT709 = 1,
            [XmlEnum("Undef")]
            Undef = 2,
            [XmlEnum("BT.470M")]
            BT470M = 4,
            [XmlEnum("BT.470BG")]
            BT470BG = 5,
            [XmlEnum("SMPTE 170M")]
            SMPTE170M = 6,
            [XmlEnum("SMPTE 240M")]
            SMPTE240M = 7,
            [XmlEnum("Film")]
            Film = 8,
            [XmlEnum("BT.2020")]
            BT2020 = 9,
        }

        /// <summary>
        /// AutoDetect and NotSet share 0, so both texts read back as the same value and code cannot
        /// tell them apart. An unassigned field equals both. Other values are the level times ten,
        /// so 6.2 is 62.
        /// </summary>
        public enum X265Levels
        {
            [XmlEnum("Auto-Detect")]
            AutoDetect = 0,
            [XmlEnum("Not set")]
            NotSet = 0,
            [XmlEnum("1")]
            Level1 = 10,
            [XmlEnum("2")]
            Level2 = 20,
            [XmlEnum("2.1")]
            Level2_1 = 21,
            [XmlEnum("3")]
            Level3 = 30,
            [XmlEnum("3.1")]
            Level3_1 = 31,
            [XmlEnum("4")]
            Level4 = 40,
            [XmlEnum("4.1")]
            Level4_1 = 41,
            [XmlEnum("5")]
            Level5 = 50,
            [XmlEnum("5.1")]
            Level5_1 = 51,
            [XmlEnum("5.2")]
            Level5_2 = 52,
            [XmlEnum("6")]
            Level6 = 60,
            [XmlEnum("6.1")]
            Level6_1 = 61,
            [XmlEnum("6.2")]
            Level6_2 = 62,
        }

        /// <summary>
        /// Shared names carry the same numbers as in X262Presets, which lacks only UltraFast at 0.
        /// A cast between those two enums keeps the preset for every value from 1 to 9.
        /// </summary>
        public enum X265Presets
        {
            [XmlEnum("Ultra Fast")]
            UltraFast = 0,
            [XmlEnum("Super Fast")]
            SuperFast = 1,
            [XmlEnum("Very Fast")]
            VeryFast = 2,
            [XmlEnum("Faster")]
            Faster = 3,
            [XmlEnum("Fast")]
            Fast = 4,
            [XmlEnum("Medium")]
            Medium = 5,
            [XmlEnum("Slow")]
            Slow = 6,
            [XmlEnum("Slower")]
            Slower = 7,
            [XmlEnum("Very Slow")]
            VerySlow = 8,
            [XmlEnum("Placebo")]
            Placebo = 9,
        }

        /// <summary>
        /// The numbers do not follow list order: Main10 is 1, MainStillPicture 2, Main422_10 9 and
        /// Main12 13. Sorting by value therefore puts Main Still Picture before Main 422 10.
        /// </summary>
        public enum X265Profiles
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("Main")]
            Main = 0,
            [XmlEnum("Main 10")]
            Main10 = 1,
            [XmlEnum("Main 422 10")]
            Main422_10 = 9,
            [XmlEnum("Main Still Picture")]
            MainStillPicture = 2,
            [XmlEnum("Main 12")]
            Main12 = 13,
        }

        /// <summary>
        /// The numbering is the same as in X262RateControl, so a cast between those two keeps the
        /// mode, while a cast to X264RateControl does not.
        /// </summary>
        public enum X265RateControl
        {
            [XmlEnum("Average Bit Rate")]
            ABR = 0,
            [XmlEnum("Constant Quantizer")]
            CQP = 1,
            [XmlEnum("Constant Rate Factor")]
            CRF = 2,
            [XmlEnum("Constant Bit Rate")]
            CBR = 3,
        }

        /// <summary>
        /// This enum mirrors X264TransferCharacteristics name for name and number for number, with
        /// no member for 0 or 3, so a field must be set before serializing.
        /// </summary>
        public enum X265TransferCharacteristics
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("BT.709")]
            BT709 = 1,
            [XmlEnum("Undef")]
            Undef = 2,
            [XmlEnum("BT.470M")]
            BT470M = 4,
            [XmlEnum("BT.470BG")]
            BT470BG = 5,
            [XmlEnum("SMPTE 170M")]
            SMPTE170M = 6,
            [XmlEnum("SMPTE 240M")]
            SMPTE240M = 7,
            [XmlEnum("Linear")]
            Linear = 8,
            [XmlEnum("Log100")]
            Log100 = 9,
            [XmlEnum("Log316")]
            Log316 = 10,
            [XmlEnum("IEC61966-2-4")]
            IEC61966_2_4 = 11,
            [XmlEnum("BT1361E")]
            BT1361E = 12,
            [XmlEnum("IEC61966-2-1")]
            IEC61966_2_1 = 13,
            [XmlEnum("BT2020-10")]
            BT2020_10 = 14,
            [XmlEnum("BT2020-12")]
            BT2020_12 = 15,
            [XmlEnum("SMPTE ST 2084")]
            SMPTE2084 = 16,
            [XmlEnum("SMPTE ST 428-1")]
            SMPTE_ST_428_1 = 17,
            [XmlEnum("ITU-R BT.2100-0 (HLG), ARIB STD-B67")]
            B67_HLG = 18,
        }

        /// <summary>
        /// PSNR is 0, so an unassigned field means PSNR. ZeroLatency has no match in X264Tuning,
        /// and Film, Animation and StillImage from that enum have none here.
        /// </summary>
        public enum X265Tuning
        {
            [XmlEnum("Not set")]
            NotSet = -1,
            [XmlEnum("PSNR")]
            PSNR = 0,
            [XmlEnum("SSIM")]
            SSIM = 1,
            [XmlEnum("Grain")]
            Grain = 2,
            [XmlEnum("Zero Latency")]
            ZeroLatency = 3,
            [XmlEnum("Fast-Decode")]
            FastDecode = 4,
        }

        /// <summary>
        /// There is no NotSet member, so Component at 0 is both the first choice and the value of
        /// an unassigned field.
        /// </summary>
        public enum X265VideoFormat
        {
            [XmlEnum("Component")]
            Component = 0,
            [XmlEnum("PAL")]
            PAL = 1,
            [XmlEnum("NTSC")]
            NTSC = 2,
            [XmlEnum("SECAM")]
            SECAM = 3,
            [XmlEnum("Mac")]
            Mac = 4,
            [XmlEnum("Undef")]
            Undef = 5,
        }

        /// <summary>
        /// The enum is backed by ulong, and each value is the class in its text times 100 plus a
        /// running index. So 30007 is class 300, entry 7, and 48011 is class 480, entry 11, and
        /// dividing a value by 100 gives its class. In each class, entries 1 to 5 are 3840 wide and
        /// entries 6 to 11 are 4096 wide. No member has 0.
        /// </summary>
        public enum Xavc4KIntraProfiles : ulong
        {
            [XmlEnum("Class 300 3840p 23.98 4:2:2 (3840 x 2160)")]
            XavcHD_L_2160p2398 = 30001ul,
            [XmlEnum("Class 300 3840p 25 4:2:2 (3840 x 2160)")]
            XavcHD_L_2160p25 = 30002ul,
            [XmlEnum("Class 300 3840p 29.97 4:2:2 (3840 x 2160)")]
            XavcHD_L_2160p2997 = 30003ul,
            [XmlEnum("Class 300 3840p 50 4:2:2 (3840 x 2160)")]
            XavcHD_L_2160p50 = 30004ul,
            [XmlEnum("Class 300 3840p 59.94 4:2:2 (3840 x 2160)")]
            XavcHD_L_2160p5994 = 30005ul,
            [XmlEnum("Class 300 4096p 23.98 4:2:2 (4096 x 2160)")]
            XavcHD_L_420_2160p2398 = 30006ul,
            [XmlEnum("Class 300 4096p 24 4:2:2 (4096 x 2160)")]
            XavcHD_L_420_2160p24 = 30007ul,
            [XmlEnum("Class 300 4096p 25 4:2:2 (4096 x 2160)")]
            XavcHD_L_420_2160p25 = 30008ul,
            [XmlEnum("Class 300 4096p 29.97 4:2:2 (4096 x 2160)")]
            XavcHD_L_420_2160p2997 = 30009ul,
            [XmlEnum("Class 300 4096p 50 4:2:2 (4096 x 2160)")]
            XavcHD_L_420_2160p50 = 30010ul,
            [XmlEnum("Class 300 4096p 59.94 4:2:2 (4096 x 2160)")]
            XavcHD_L_420_2160p5994 = 30011ul,
            [XmlEnum("Class 480 3840p 23.98 4:2:2 (3840 x 2160)")]
            XavcHD_L_Alpha_2160p2398 = 48001ul,
            [XmlEnum("Class 480 3840p 25 4:2:2 (3840 x 2160)")]
            XavcHD_L_Alpha_2160p25 = 48002ul,
            [XmlEnum("Class 480 3840p 29.97 4:2:2 (3840 x 2160)")]
            XavcHD_L_Alpha_2160p2997 = 48003ul,
            [XmlEnum("Class 480 3840p 50 4:2:2 (3840 x 2160)")]
            XavcHD_L_Alpha_2160p50 = 48004ul,
            [XmlEnum("Class 480 3840p 59.94 4:2:2 (3840 x 2160)")]
            XavcHD_L_Alpha_2160p5994 = 48005ul,
            [XmlEnum("Class 480 4096p 23.98 4:2:2 (4096 x 2160)")]
            XavcHD_L_Alpha_420_2160p2398 = 48006ul,
            [XmlEnum("Class 480 4096p 24 4:2:2 (4096 x 2160)")]
            XavcHD_L_Alpha_420_2160p24 = 48007ul,
            [XmlEnum("Class 480 4096p 25 4:2:2 (4096 x 2160)")]
            XavcHD_L_Alpha_420_2160p25 = 48008ul,
            [XmlEnum("Class 480 4096p 29.97 4:2:2 (4096 x 2160)")]
            XavcHD_L_Alpha_420_2160p2997 = 48009ul,
            [XmlEnum("Class 480 4096p 50 4:2:2 (4096 x 2160)")]
            XavcHD_L_Alpha_420_2160p50 = 48010ul,
            [XmlEnum("Class 480 4096p 59.94 4:2:2 (4096 x 2160)")]
            XavcHD_L_Alpha_420_2160p5994 = 48011ul,
        }
    }
}
