/*
 * Declares, inside the partial Capability class, the enums that name XAVC and XDCAM encoding
 * profiles, and maps each member through XmlEnum to the text XmlSerializer writes and reads in its
 * place. The numeric values never reach the XML; they matter only to code that stores, compares or
 * casts the enum as a number. Each XDCAM enum marked Obsolete has a "Formatted" counterpart that
 * keeps the same member names and numbers. The counterpart uses different XML text and adds a
 * NotDefined member at 0. Several XDCAM codes exceed uint.MaxValue (4294967295), which is why
 * these enums are based on ulong.
 */
using System;
using System.Xml.Serialization;

namespace Obratia.Soa.Facility.Transcoder
{
    public partial class Capability
    {
        /// <summary>
        /// Each code is 4, then the class number from the XML text, then a two-digit index within
        /// that class: 414005 is the fifth Class 140 entry, and 418801 is the first Class 188
        /// entry. The numbers in member names differ from the class in the text (Xavc4k35 entries
        /// say Class 140), so choose members by their XmlEnum string. No member is 0, so a field
        /// left at its default holds a value that has no XML text, and XmlSerializer refuses to
        /// write it.
        /// </summary>
        public enum Xavc4KProfiles : ulong
        {
            [XmlEnum("Class 100 3840p 23.98 4:2:2 (3840 x 2160)")]
            Xavc4k100_2160p2398 = 410001,
            [XmlEnum("Class 100 3840p 25 4:2:2 (3840 x 2160)")]
            Xavc4k100_2160p25 = 410002,
            [XmlEnum("Class 100 3840p 29.97 4:2:2 (3840 x 2160)")]
            Xavc4k100_2160p2997 = 410003,
            [XmlEnum("Class 140 3840p 23.98 4:2:2 (3840 x 2160)")]
            Xavc4k35_2160p2398 = 414001,
            [XmlEnum("Class 140 3840p 25 4:2:2 (3840 x 2160)")]
            Xavc4k35_2160p25 = 414002,
            [XmlEnum("Class 140 3840p 29.97 4:2:2 (3840 x 2160)")]
            Xavc4k35_2160p2997 = 414003,
            [XmlEnum("Class 140 3840p 50 4:2:2 (3840 x 2160)")]
            Xavc4k35_2160p50 = 414004,
            [XmlEnum("Class 140 3840p 59.94 4:2:2 (3840 x 2160)")]
            Xavc4k35_2160p5994 = 414005,
            [XmlEnum("Class 188 3840p 23.98 4:2:0 (3840 x 2160)")]
            Xavc4k200_2160p2398 = 418801,
            [XmlEnum("Class 188 3840p 25 4:2:0 (3840 x 2160)")]
            Xavc4k200_2160p25 = 418802,
            [XmlEnum("Class 188 3840p 29.97 4:2:0 (3840 x 2160)")]
            Xavc4k200_2160p2997 = 418803,
            [XmlEnum("Class 200 3840p 23.98 4:2:2 (3840 x 2160)")]
            Xavc4k50_2160p2398 = 420001,
            [XmlEnum("Class 200 3840p 25 4:2:2 (3840 x 2160)")]
            Xavc4k50_2160p25 = 420002,
            [XmlEnum("Class 200 3840p 29.97 4:2:2 (3840 x 2160)")]
            Xavc4k50_2160p2997 = 420003,
            [XmlEnum("Class 200 3840p 50 4:2:2 (3840 x 2160)")]
            Xavc4k50_2160p50 = 420004,
            [XmlEnum("Class 200 3840p 59.94 4:2:2 (3840 x 2160)")]
            Xavc4k50_2160p5994 = 420005,
            /// <summary>
            /// Class 300 has only the 50 and 59.94 rates, so its index runs from 01 to 02.
            /// </summary>
            [XmlEnum("Class 300 3840p 50 4:2:0 (3840 x 2160)")]
            Xavc4k300_3840p50 = 430001,
            [XmlEnum("Class 300 3840p 59.94 4:2:0 (3840 x 2160)")]
            Xavc4k300_3840p5994 = 430002,
        }

        /// <summary>
        /// Codes run from 0 to 20 with no gaps. Because the first member is 0, an unset field of
        /// this type reads as XavcHDIntra_50mbps_1080i50 rather than as "not set".
        /// </summary>
        public enum XavcHDIntraProfiles : ulong
        {
            /// <summary>
            /// Codes 0 to 4 are the only 1440 x 1080 4:2:0 entries in this enum; every code from 5
            /// on is 4:2:2.
            /// </summary>
            [XmlEnum("Class 50 1080i 25 4:2:0 (1440 x 1080)")]
            XavcHDIntra_50mbps_1080i50 = 0,
            [XmlEnum("Class 50 1080i 29.97 4:2:0 (1440 x 1080)")]
            XavcHDIntra_50mbps_1080i60 = 1,
            [XmlEnum("Class 50 1080p 23.98 4:2:0 (1440 x 1080)")]
            XavcHDIntra_50mbps_1080p24 = 2,
            [XmlEnum("Class 50 1080p 25 4:2:0 (1440 x 1080)")]
            XavcHDIntra_50mbps_1080p25 = 3,
            [XmlEnum("Class 50 1080p 30 4:2:0 (1440 x 1080)")]
            XavcHDIntra_50mbps_1080p30 = 4,
            /// <summary>
            /// Codes 5 and 6 are the only 720p entries, both at Class 100.
            /// </summary>
            [XmlEnum("Class 100 720p 50 4:2:2 (1280 x 720)")]
            XavcHDIntra_100mbps_720p50 = 5,
            [XmlEnum("Class 100 720p 60 4:2:2 (1280 x 720)")]
            XavcHDIntra_100mbps_720p60 = 6,
            [XmlEnum("Class 100 1080i 25 4:2:2 (1920 x 1080)")]
            XavcHDIntra_100mbps_1080i50 = 7,
            [XmlEnum("Class 100 1080i 29.97 4:2:2 (1920 x 1080)")]
            XavcHDIntra_100mbps_1080i60 = 8,
            [XmlEnum("Class 100 1080p 23.98 4:2:2 (1920 x 1080)")]
            XavcHDIntra_100mbps_1080p24 = 9,
            [XmlEnum("Class 100 1080p 25 4:2:2 (1920 x 1080)")]
            XavcHDIntra_100mbps_1080p25 = 10,
            [XmlEnum("Class 100 1080p 30 4:2:2 (1920 x 1080)")]
            XavcHDIntra_100mbps_1080p30 = 11,
            [XmlEnum("Class 100 1080p 50 4:2:2 (1920 x 1080)")]
            XavcHDIntra_100mbps_1080p50 = 12,
            [XmlEnum("Class 100 1080p 60 4:2:2 (1920 x 1080)")]
            XavcHDIntra_100mbps_1080p60 = 13,
            [XmlEnum("Class 200 1080i 25 4:2:2 (1920 x 1080)")]
            XavcHDIntra_200mbps_1080i50 = 14,
            [XmlEnum("Class 200 1080i 29.97 4:2:2 (1920 x 1080)")]
            XavcHDIntra_200mbps_1080i60 = 15,
            [XmlEnum("Class 200 1080p 23.98 4:2:2 (1920 x 1080)")]
            XavcHDIntra_200mbps_1080p24 = 16,
            [XmlEnum("Class 200 1080p 25 4:2:2 (1920 x 1080)")]
            XavcHDIntra_200mbps_1080p25 = 17,
            [XmlEnum("Class 200 1080p 30 4:2:2 (1920 x 1080)")]
            XavcHDIntra_200mbps_1080p30 = 18,
            [XmlEnum("Class 200 1080p 50 4:2:2 (1920 x 1080)")]
            XavcHDIntra_200mbps_1080p50 = 19,
            [XmlEnum("Class 200 1080p 60 4:2:2 (1920 x 1080)")]
            XavcHDIntra_200mbps_1080p60 = 20,
        }

        /// <summary>
        /// Class 25 and Class 35 codes are the class followed by a two-digit index, so 3507 is the
        /// seventh Class 35 entry, while Class 50 codes start at 5101. Within each class the index
        /// runs 1080i 25, then 1080i 29.97, then 1080p rates in ascending order, and 720p comes
        /// last. No member is 0, so a default value has no XML text.
        /// </summary>
        public enum XavcHDProfiles : ulong
        {
            [XmlEnum("Class 25 1080i 25 4:2:2 (1920 x 1080)")]
            XavcHD_L2_1080i50 = 2501,
            [XmlEnum("Class 25 1080i 29.97 4:2:2 (1920 x 1080)")]
            XavcHD_L2_1080i5994 = 2502,
            /// <summary>
            /// XavcHD_L2, XavcHD_35 and XavcHD_50 have no rate suffix, but by their XML text each
            /// one is 1080p 23.98.
            /// </summary>
            [XmlEnum("Class 25 1080p 23.98 4:2:2 (1920 x 1080)")]
            XavcHD_L2 = 2503,
            [XmlEnum("Class 25 1080p 25 4:2:2 (1920 x 1080)")]
            XavcHD_L2_1080p25 = 2504,
            [XmlEnum("Class 25 1080p 29.97 4:2:2 (1920 x 1080)")]
            XavcHD_L2_1080p2997 = 2505,
            [XmlEnum("Class 35 1080i 25 4:2:2 (1920 x 1080)")]
            XavcHD_35_1080i50 = 3501,
            [XmlEnum("Class 35 1080i 29.97 4:2:2 (1920 x 1080)")]
            XavcHD_35_1080i5994 = 3502,
            [XmlEnum("Class 35 1080p 23.98 4:2:2 (1920 x 1080)")]
            XavcHD_35 = 3503,
            /// <summary>
            /// XmlSerializer matches XmlEnum text exactly, so stored documents must spell this
            /// entry as "25p", even though its neighbours write plain rates.
            /// </summary>
            [XmlEnum("Class 35 1080p 25p 4:2:2 (1920 x 1080)")]
            XavcHD_35_1080p25 = 3504,
            [XmlEnum("Class 35 1080p 29.97 4:2:2 (1920 x 1080)")]
            XavcHD_35_1080p2997 = 3505,
            [XmlEnum("Class 35 1080p 50 4:2:2 (1920 x 1080)")]
            XavcHD_35_50 = 3506,
            [XmlEnum("Class 35 1080p 59.94 4:2:2 (1920 x 1080)")]
            XavcHD_35_60 = 3507,
            [XmlEnum("Class 50 1080i 25 4:2:2 (1920 x 1080)")]
            XavcHD_50_1080i50 = 5101,
            [XmlEnum("Class 50 1080i 29.97 4:2:2 (1920 x 1080)")]
            XavcHD_50_1080i5994 = 5102,
            [XmlEnum("Class 50 1080p 23.98 4:2:2 (1920 x 1080)")]
            XavcHD_50 = 5103,
            [XmlEnum("Class 50 1080p 25 4:2:2 (1920 x 1080)")]
            XavcHD_50_1080p25 = 5104,
            [XmlEnum("Class 50 1080p 29.97 4:2:2 (1920 x 1080)")]
            XavcHD_50_1080p2997 = 5105,
            [XmlEnum("Class 50 1080p 50 4:2:2 (1920 x 1080)")]
            XavcHD_50_1080p50 = 5106,
            [XmlEnum("Class 50 1080p 59.94 4:2:2 (1920 x 1080)")]
            XavcHD_50_1080p5994 = 5107,
            /// <summary>
            /// Only the Class 50 group has 720p entries at 1280 x 720, with codes 5108 and 5109.
            /// </summary>
            [XmlEnum("Class 50 720p 50 4:2:2 (1280 x 720)")]
            XavcHD_720p50 = 5108,
            [XmlEnum("Class 50 720p 59.94 4:2:2 (1280 x 720)")]
            XavcHD_720p5994 = 5109,
        }

        /// <summary>
        /// Obsolete is used without its error flag, so code that uses this enum still builds but
        /// gets a warning. Its names and values match XdcamExProfilesFormatted one for one, so a
        /// cast between the two keeps the profile. The XML text differs, for example "1080 60i"
        /// here and "1080i 29.97" there, so XML written through one enum cannot be read through the
        /// other.
        /// </summary>
        [Obsolete("Please use 'formatted' alternative listed below for newly added XDCAM and AVC50/100 profiles")]
        public enum XdcamExProfiles : ulong
        {
            /// <summary>
            /// These codes are above uint.MaxValue, so narrowing them to int or uint loses the
            /// value.
            /// </summary>
            [XmlEnum("35 Mbps HD 1080 60i VBR (1920 x 1080)")]
            XdcamEx35Mbps1920x1080at60iVbr = 6314817122,
            [XmlEnum("35 Mbps HD 1080 50i VBR (1920 x 1080)")]
            XdcamEx35Mbps1920x1080at50iVbr = 10609784419,
            [XmlEnum("35 Mbps HD 1080 30p VBR (1920 x 1080)")]
            XdcamEx35Mbps1920x1080at30pVbr = 14904751718,
            [XmlEnum("35 Mbps HD 1080 25p VBR (1920 x 1080)")]
            XdcamEx35Mbps1920x1080at25pVbr = 19199719013,
            [XmlEnum("35 Mbps HD 1080 24p VBR (1920 x 1080)")]
            XdcamEx35Mbps1920x1080at24pVbr = 23494686308,
            [XmlEnum("35 Mbps HD 720 60p VBR (1280 x 720)")]
            XdcamEx35Mbps1280x720at60pVbr = 27789653561,
            [XmlEnum("35 Mbps HD 720 50p VBR (1280 x 720)")]
            XdcamEx35Mbps1280x720at50pVbr = 32084620897,
            [XmlEnum("35 Mbps HD 720 30p VBR (1280 x 720)")]
            XdcamEx35Mbps1280x720at30pVbr = 36379588145,
            [XmlEnum("35 Mbps HD 720 25p VBR (1280 x 720)")]
            XdcamEx35Mbps1280x720at25pVbr = 40674555445,
            [XmlEnum("35 Mbps HD 720 24p VBR (1280 x 720)")]
            XdcamEx35Mbps1280x720at24pVbr = 44969522740,
        }

        /// <summary>
        /// NotDefined at 0 gives a field left at its default a member of its own, so that field
        /// serializes as "Not Defined". Enum.GetValues and Enum.GetNames return members in numeric
        /// order, not in declared order. After NotDefined, that order starts with 1080i 29.97
        /// (6314817122), not with 720p 24.
        /// </summary>
        public enum XdcamExProfilesFormatted : ulong
        {
            /// <summary>
            /// In each Formatted enum, the Capability.InvisisbleEntry mark is placed on the
            /// NotDefined member and on no other member.
            /// </summary>
            [Capability.InvisisbleEntry]
            [XmlEnum("Not Defined")]
            NotDefined = 0,
            [XmlEnum("35 Mbps 720p 24 VBR (1280 x 720)")]
            XdcamEx35Mbps1280x720at24pVbr = 44969522740,
            [XmlEnum("35 Mbps 720p 25 VBR (1280 x 720)")]
            XdcamEx35Mbps1280x720at25pVbr = 40674555445,
            [XmlEnum("35 Mbps 720p 30 VBR (1280 x 720)")]
            XdcamEx35Mbps1280x720at30pVbr = 36379588145,
            [XmlEnum("35 Mbps 720p 50 VBR (1280 x 720)")]
            XdcamEx35Mbps1280x720at50pVbr = 32084620897,
            [XmlEnum("35 Mbps 720p 60 VBR (1280 x 720)")]
            XdcamEx35Mbps1280x720at60pVbr = 27789653561,
            /// <summary>
            /// The member name says 50i and the XML text says 1080i 25; the value is the one the
            /// obsolete enum gives to the same name.
            /// </summary>
            [XmlEnum("35 Mbps 1080i 25 VBR (1920 x 1080)")]
            XdcamEx35Mbps1920x1080at50iVbr = 10609784419,
            [XmlEnum("35 Mbps 1080i 29.97 VBR (1920 x 1080)")]
            XdcamEx35Mbps1920x1080at60iVbr = 6314817122,
            [XmlEnum("35 Mbps 1080p 24 VBR (1920 x 1080)")]
            XdcamEx35Mbps1920x1080at24pVbr = 23494686308,
            [XmlEnum("35 Mbps 1080p 25 VBR (1920 x 1080)")]
            XdcamEx35Mbps1920x1080at25pVbr = 19199719013,
            [XmlEnum("35 Mbps 1080p 30 VBR (1920 x 1080)")]
            XdcamEx35Mbps1920x1080at30pVbr = 14904751718,
        }

        /// <summary>
        /// Holds fifteen 1440 x 1080 profiles at 35, 25 and 18 Mbps. These codes differ from the
        /// XdcamEx codes for the same rate, for example 6314817074 here and 6314817122 there, so a
        /// value from one family does not match a member of the other.
        /// </summary>
        [Obsolete("Please use 'formatted' alternative listed below for newly added XDCAM and AVC50/100 profiles")]
        public enum XdcamHd420Profiles : ulong
        {
            [XmlEnum("35 Mbps HD 1080 60i VBR (1440 x 1080)")]
            XdcamHd420p35Mbps1440x1080at60iVbr = 6314817074,
            [XmlEnum("35 Mbps HD 1080 50i VBR (1440 x 1080)")]
            XdcamHd420p35Mbps1440x1080at50iVbr = 10609784371,
            [XmlEnum("35 Mbps HD 1080 30p VBR (1440 x 1080)")]
            XdcamHd420p35Mbps1440x1080at30pVbr = 14904751672,
            [XmlEnum("35 Mbps HD 1080 25p VBR (1440 x 1080)")]
            XdcamHd420p35Mbps1440x1080at25pVbr = 19199718967,
            [XmlEnum("35 Mbps HD 1080 24p VBR (1440 x 1080)")]
            XdcamHd420p35Mbps1440x1080at24pVbr = 23494686262,
            /// <summary>
            /// The 25 Mbps entries say CBR and the 35 and 18 Mbps entries say VBR, and XML input
            /// must use the same word to match.
            /// </summary>
            [XmlEnum("25 Mbps HD 1080 60i CBR (1440 x 1080)")]
            XdcamHd420p25Mbps1440x1080at60iCbr = 27789653554,
            [XmlEnum("25 Mbps HD 1080 50i CBR (1440 x 1080)")]
            XdcamHd420p25Mbps1440x1080at50iCbr = 32084620851,
            [XmlEnum("25 Mbps HD 1080 30p CBR (1440 x 1080)")]
            XdcamHd420p25Mbps1440x1080at30pCbr = 36379588152,
            [XmlEnum("25 Mbps HD 1080 25p CBR (1440 x 1080)")]
            XdcamHd420p25Mbps1440x1080at25pCbr = 40674555447,
            [XmlEnum("25 Mbps HD 1080 24p CBR (1440 x 1080)")]
            XdcamHd420p25Mbps1440x1080at24pCbr = 44969522742,
            [XmlEnum("18 Mbps HD 1080 60i VBR (1440 x 1080)")]
            XdcamHd420p18Mbps1440x1080at60iVbr = 49264490034,
            [XmlEnum("18 Mbps HD 1080 50i VBR (1440 x 1080)")]
            XdcamHd420p18Mbps1440x1080at50iVbr = 53559457331,
            [XmlEnum("18 Mbps HD 1080 30p VBR (1440 x 1080)")]
            XdcamHd420p18Mbps1440x1080at30pVbr = 57854424632,
            [XmlEnum("18 Mbps HD 1080 25p VBR (1440 x 1080)")]
            XdcamHd420p18Mbps1440x1080at25pVbr = 62149391927,
            [XmlEnum("18 Mbps HD 1080 24p VBR (1440 x 1080)")]
            XdcamHd420p18Mbps1440x1080at24pVbr = 66444359222,
        }

        /// <summary>
        /// Matches XdcamHd420Profiles in every one of its fifteen names and values, with NotDefined
        /// added. Members are declared by bitrate (18, 25, 35) and, within each bitrate, 1080i
        /// before 1080p. Moving a declaration changes neither its value nor its XML text.
        /// </summary>
        public enum XdcamHd420ProfilesFormatted : ulong
        {
            [Capability.InvisisbleEntry]
            [XmlEnum("Not Defined")]
            NotDefined = 0,
            [XmlEnum("18 Mbps 1080i 25 VBR (1440 x 1080)")]
            XdcamHd420p18Mbps1440x1080at50iVbr = 53559457331,
            [XmlEnum("18 Mbps 1080i 29.97 VBR (1440 x 1080)")]
            XdcamHd420p18Mbps1440x1080at60iVbr = 49264490034,
            [XmlEnum("18 Mbps 1080p 24 VBR (1440 x 1080)")]
            XdcamHd420p18Mbps1440x1080at24pVbr = 66444359222,
            [XmlEnum("18 Mbps 1080p 25 VBR (1440 x 1080)")]
            XdcamHd420p18Mbps1440x1080at25pVbr = 62149391927,
            [XmlEnum("18 Mbps 1080p 30 VBR (1440 x 1080)")]
            XdcamHd420p18Mbps1440x1080at30pVbr = 57854424632,
            [XmlEnum("25 Mbps 1080i 25 CBR (1440 x 1080)")]
            XdcamHd420p25Mbps1440x1080at50iCbr = 32084620851,
            [XmlEnum("25 Mbps 1080i 29.97 CBR (1440 x 1080)")]
            XdcamHd420p25Mbps1440x1080at60iCbr = 27789653554,
            [XmlEnum("25 Mbps 1080p 24 CBR (1440 x 1080)")]
            XdcamHd420p25Mbps1440x1080at24pCbr = 44969522742,
            [XmlEnum("25 Mbps 1080p 25 CBR (1440 x 1080)")]
            XdcamHd420p25Mbps1440x1080at25pCbr = 40674555447,
            [XmlEnum("25 Mbps 1080p 30 CBR (1440 x 1080)")]
            XdcamHd420p25Mbps1440x1080at30pCbr = 36379588152,
            [XmlEnum("35 Mbps 1080i 25 VBR (1440 x 1080)")]
            XdcamHd420p35Mbps1440x1080at50iVbr = 10609784371,
            [XmlEnum("35 Mbps 1080i 29.97 VBR (1440 x 1080)")]
            XdcamHd420p35Mbps1440x1080at60iVbr = 6314817074,
            [XmlEnum("35 Mbps 1080p 24 VBR (1440 x 1080)")]
            XdcamHd420p35Mbps1440x1080at24pVbr = 23494686262,
            [XmlEnum("35 Mbps 1080p 25 VBR (1440 x 1080)")]
            XdcamHd420p35Mbps1440x1080at25pVbr = 19199718967,
            [XmlEnum("35 Mbps 1080p 30 VBR (1440 x 1080)")]
            XdcamHd420p35Mbps1440x1080at30pVbr = 14904751672,
        }

        /// <summary>
        /// Holds the five 1920 x 1080 members of XdcamHd422ProfilesFormatted, with the same names,
        /// values and XML text, and leaves out the 720p ones. A value therefore converts between
        /// the two enums by cast, and the same XML text reads through either.
        /// </summary>
        public enum XdcamHd422FrenchShimProfilesFormatted : ulong
        {
            [Capability.InvisisbleEntry]
            [XmlEnum("Not Defined")]
            NotDefined = 0,
            [XmlEnum("50 Mbps 1080p 24 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at24pCbr = 23494669668,
            [XmlEnum("50 Mbps 1080p 25 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at25pCbr = 19199702373,
            [XmlEnum("50 Mbps 1080p 30 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at30pCbr = 14904735078,
            [XmlEnum("50 Mbps 1080i 25 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at50iCbr = 10609767779,
            [XmlEnum("50 Mbps 1080i 29.97 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at60iCbr = 6314800482,
        }

        /// <summary>
        /// Holds eight 50 Mbps CBR profiles. The 1280 x 720 set covers 24, 50 and 60 but has no 25
        /// or 30, so casting a 720p 25 or 30 code from another enum gives an undefined value here.
        /// </summary>
        [Obsolete("Please use 'formatted' alternative listed below for newly added XDCAM and AVC50/100 profiles")]
        public enum XdcamHd422Profiles : ulong
        {
            [XmlEnum("50 Mbps HD 1080 60i CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at60iCbr = 6314800482,
            [XmlEnum("50 Mbps HD 1080 50i CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at50iCbr = 10609767779,
            [XmlEnum("50 Mbps HD 1080 30p CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at30pCbr = 14904735078,
            [XmlEnum("50 Mbps HD 1080 25p CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at25pCbr = 19199702373,
            [XmlEnum("50 Mbps HD 1080 24p CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at24pCbr = 23494669668,
            [XmlEnum("50 Mbps HD 720 60p CBR (1280 x 720)")]
            XdcamHd422p50Mbps1280x720at60pCbr = 27789636921,
            [XmlEnum("50 Mbps HD 720 50p CBR (1280 x 720)")]
            XdcamHd422p50Mbps1280x720at50pCbr = 32084604257,
            [XmlEnum("50 Mbps HD 720 24p CBR (1280 x 720)")]
            XdcamHd422p50Mbps1280x720at24pCbr = 36379571508,
        }

        /// <summary>
        /// Matches XdcamHd422Profiles name for name and value for value, with NotDefined added at
        /// 0, but its XML text uses the rate form ("1080i 25") instead of the field form ("1080
        /// 50i").
        /// </summary>
        public enum XdcamHd422ProfilesFormatted : ulong
        {
            [Capability.InvisisbleEntry]
            [XmlEnum("Not Defined")]
            NotDefined = 0,
            [XmlEnum("50 Mbps 720p 24 CBR (1280 x 720)")]
            XdcamHd422p50Mbps1280x720at24pCbr = 36379571508,
            [XmlEnum("50 Mbps 720p 50 CBR (1280 x 720)")]
            XdcamHd422p50Mbps1280x720at50pCbr = 32084604257,
            [XmlEnum("50 Mbps 720p 60 CBR (1280 x 720)")]
            XdcamHd422p50Mbps1280x720at60pCbr = 27789636921,
            [XmlEnum("50 Mbps 1080p 24 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at24pCbr = 23494669668,
            [XmlEnum("50 Mbps 1080p 25 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at25pCbr = 19199702373,
            [XmlEnum("50 Mbps 1080p 30 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at30pCbr = 14904735078,
            [XmlEnum("50 Mbps 1080i 25 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at50iCbr = 10609767779,
            [XmlEnum("50 Mbps 1080i 29.97 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at60iCbr = 6314800482,
        }

        /// <summary>
        /// Holds only the 50i entry, with the same value, 10609767779, as in XdcamHd422Profiles.
        /// Any other profile's value cast to this type is not a defined member and has no XML text.
        /// </summary>
        [Obsolete("Please use 'formatted' alternative listed below for newly added XDCAM and AVC50/100 profiles")]
        public enum XdcamHd422_ZDF_ARD_Profiles : ulong
        {
            [XmlEnum("50 Mbps HD 1080 50i CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at50iCbr = 10609767779,
        }

        /// <summary>
        /// The value 10609767779 appears in five enums in this class, so a stored number needs its
        /// enum type to be read back as the right member.
        /// </summary>
        public enum XdcamHd422_ZDF_ARD_ProfilesFormatted : ulong
        {
            [Capability.InvisisbleEntry]
            [XmlEnum("Not Defined")]
            NotDefined = 0,
            [XmlEnum("50 Mbps 1080i 25 CBR (1920 x 1080)")]
            XdcamHd422p50Mbps1920x1080at50iCbr = 10609767779,
        }
    }
}
