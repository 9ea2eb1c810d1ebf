/*
 * Declares enums nested in Capability that serve as fixed choice lists: AfdProfile codes,
 * AVC-Intra and AVC-Ultra profile codes, aspect-ratio handling, assemble format, audio type and
 * channel assignments, aperture, and Atmos output layout. Each member pairs a numeric value used
 * in code with an XmlEnum text that XmlSerializer writes and reads in place of the member name.
 * The numbers and the texts are two separate contracts. Code that casts integers into these enums
 * depends on the values, while stored XML depends on the exact texts, spacing included. Several
 * enums repeat the same number for the same profile or channel, so a value cast from one enum to
 * another keeps its meaning wherever both define it.
 */
namespace Obratia.Soa.Facility.Transcoder
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;


    public partial class Capability
    {
        /// <summary>
        /// The number in brackets at the start of each text equals the member's value; for example,
        /// "(10) ..." is 10. The values 1, 5, 6, 7 and 12 have no member. Casting one of them gives
        /// a value XmlSerializer has no text for, so serializing it throws
        /// InvalidOperationException. Single-digit codes are followed by two spaces in the text,
        /// and reading XML needs that exact spacing. Unknown = 0 is also what an unset field of
        /// this type holds.
        /// </summary>
        public enum AfdProfileSD
        {
            [System.Xml.Serialization.XmlEnum("(0)  Unknown")]
            Unknown = 0,
            [System.Xml.Serialization.XmlEnum("(2)  Letterbox 16:9 at Top of Coded Frame")]
            Letterbox16by9 = 2,
            [System.Xml.Serialization.XmlEnum("(3)  Letterbox 14:9 at Top of Coded Frame")]
            Letterbox14by9 = 3,
            [System.Xml.Serialization.XmlEnum("(4)  Letterbox Aspect > 16:9 Vertically Centered")]
            Letterbox4by3 = 4,
            [System.Xml.Serialization.XmlEnum("(8)  Full Frame 4:3 Same as Coded Frame (Preferred)")]
            FullFrame4by3Preferred = 8,
            [System.Xml.Serialization.XmlEnum("(9)  Full Frame 4:3 Same as Coded Frame")]
            FullFrame4by3 = 9,
            [System.Xml.Serialization.XmlEnum("(10) Letterbox 16:9 Vertically Centered Image Areas Protected")]
            Letterbox16by9VerticallyCentered = 10,
            [System.Xml.Serialization.XmlEnum("(11) Letterbox 14:9 Vertically Centered")]
            Letterbox14by9VerticallyCentered = 11,
            [System.Xml.Serialization.XmlEnum("(13) Full Frame 4:3 Alternative 14:9 Center")]
            FullFrame4by3Alternative14by9 = 13,
            [System.Xml.Serialization.XmlEnum("(14) Letterbox 16:9 Alternative 14:9 Center")]
            Letterbox16by9Alternative14by9 = 14,
            [System.Xml.Serialization.XmlEnum("(15) Letterbox 16:9 Alternative 4:3 Center")]
            Letterbox16by9Alternative4by3 = 15,
        };


        /// <summary>
        /// Uses the same code set as AfdProfileSD (0, 2–4, 8–11, 13–15), so every integer valid
        /// here is valid there too. The labels differ, though, so a cast between the two enums
        /// keeps the code but not the description.
        /// </summary>
        public enum AfdProfileHD
        {
            [System.Xml.Serialization.XmlEnum("(0)  Unknown")]
            Unknown = 0,
            [System.Xml.Serialization.XmlEnum("(2)  Full Frame 16:9 Same as Coded Frame")]
            FullFrame16by9 = 2,
            [System.Xml.Serialization.XmlEnum("(3)  Pillarbox 14:9 Horizontally Centered")]
            Pillarbox14by9 = 3,
            [System.Xml.Serialization.XmlEnum("(4)  Letterbox > 16:9 Vertically Centered")]
            Letterbox16y9 = 4,
            [System.Xml.Serialization.XmlEnum("(8)  Full Frame 16:9 Same as Coded Frame (Preferred)")]
            FullFrame16by9Preferred = 8,
            [System.Xml.Serialization.XmlEnum("(9)  Pillarbox 4:3 Horizontally Centered")]
            Pilliarbox4by3 = 9,
            [System.Xml.Serialization.XmlEnum("(10) Full Frame 16:9 Image Areas Protected")]
            FullFrame16by9Protected = 10,
            [System.Xml.Serialization.XmlEnum("(11) Pillarbox 14:9 Horizontally Centered (Preferred)")]
            Pillarbox14by9Preferred = 11,
            [System.Xml.Serialization.XmlEnum("(13) Pillarbox 4:3 Alternative 14:9 Center")]
            Pillarbox4by3Alternative14by9 = 13,
            [System.Xml.Serialization.XmlEnum("(14) Full Frame 16:9 Alternative 14:9 Center")]
            FullFrame16by9Alternative14by9 = 14,
            [System.Xml.Serialization.XmlEnum("(15) Full Frame 16:9 Alternative 4:3 Center")]
            FullFrame16by9Alternative4by3 = 15,
        };


        /// <summary>
        /// The Obsolete mark only raises a compiler warning wherever the type is used. The type
        /// still serializes and deserializes as before, so existing XML that uses these texts can
        /// still be read through it.
        /// </summary>
        [System.Obsolete("Please use 'formatted' alternative listed below for newly added XDCAM and AVC50/100 profiles")]
        public enum Avci50Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("50 Mbps 4:2:0 50p (960 x 720)")]
            Avci50_720p50 = 1634284913ul,
            [System.Xml.Serialization.XmlEnum("50 Mbps 4:2:0 60p (960 x 720)")]
            Avci50_720p60 = 1634284912ul,
            [System.Xml.Serialization.XmlEnum("50 Mbps 4:2:0 50i (1440 x 1080)")]
            Avci50_1080i50 = 1634284853ul,
            [System.Xml.Serialization.XmlEnum("50 Mbps 4:2:0 60i (1440 x 1080)")]
            Avci50_1080i60 = 1634284854ul,
            [System.Xml.Serialization.XmlEnum("50 Mbps 4:2:0 25p (1440 x 1080)")]
            Avci50_1080p25 = 1634284850ul,
            [System.Xml.Serialization.XmlEnum("50 Mbps 4:2:0 30p (1440 x 1080)")]
            Avci50_1080p30 = 1634284851ul,
        }


        /// <summary>
        /// Each of the six values equals the same-named member of Avci100ProfilesFormatted and
        /// Avci100AbekasProfilesFormatted. A numeric cast therefore moves an old selection to the
        /// new lists without changing the profile. The XML texts differ ("100 Mbps ..." against
        /// "Class 100 ..."), so documents stored with these texts still need this enum to be read.
        /// </summary>
        [System.Obsolete("Please use 'formatted' alternative listed below for newly added XDCAM and AVC50/100 profiles")]
        public enum Avci100Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("100 Mbps 4:2:2 50p (1280 x 720)")]
            Avci100_720p50 = 1634283889ul,
            [System.Xml.Serialization.XmlEnum("100 Mbps 4:2:2 60p (1280 x 720)")]
            Avci100_720p60 = 1634283888ul,
            [System.Xml.Serialization.XmlEnum("100 Mbps 4:2:2 50i (1920 x 1080)")]
            Avci100_1080i50 = 1634283829ul,
            [System.Xml.Serialization.XmlEnum("100 Mbps 4:2:2 60i (1920 x 1080)")]
            Avci100_1080i60 = 1634283830ul,
            [System.Xml.Serialization.XmlEnum("100 Mbps 4:2:2 25p (1920 x 1080)")]
            Avci100_1080p25 = 1634283826ul,
            [System.Xml.Serialization.XmlEnum("100 Mbps 4:2:2 30p (1920 x 1080)")]
            Avci100_1080p30 = 1634283827ul,
        }


        /// <summary>
        /// NotDefined = 0 is what an unset field holds, and it carries the
        /// Capability.InvisisbleEntry attribute. Avci100_720p24 and Avci100_1080p24 appear in
        /// neither the obsolete list nor the Abekas list. Casting those two values into either enum
        /// gives an undefined value that cannot be serialized.
        /// </summary>
        public enum Avci100ProfilesFormatted : ulong
        {
            [Capability.InvisisbleEntry]
            [System.Xml.Serialization.XmlEnum("Not Defined")]
            NotDefined = 0,

            /// <summary>
            /// The member name says 24 while the text says 23.98. Only the text reaches XML, so
            /// renaming the member leaves stored data untouched, but editing the quoted text breaks
            /// reading documents written before.
            /// </summary>
            [System.Xml.Serialization.XmlEnum("Class 100 720p 23.98 4:2:2 (1280 x 720)")]
            Avci100_720p24 = 1634283898,

            [System.Xml.Serialization.XmlEnum("Class 100 720p 50 4:2:2 (1280 x 720)")]
            Avci100_720p50 = 1634283889,

            [System.Xml.Serialization.XmlEnum("Class 100 720p 60 4:2:2 (1280 x 720)")]
            Avci100_720p60 = 1634283888,


            /// <summary>
            /// Same number as Avci100_1080i50 in the obsolete, Abekas and ZDF_ARD lists. That
            /// shared value is what lets a plain numeric cast carry this selection between those
            /// enums.
            /// </summary>
            [System.Xml.Serialization.XmlEnum("Class 100 1080i 25 4:2:2 (1920 x 1080)")]
            Avci100_1080i50 = 1634283829,

            [System.Xml.Serialization.XmlEnum("Class 100 1080i 29.97 4:2:2 (1920 x 1080)")]
            Avci100_1080i60 = 1634283830,


            [System.Xml.Serialization.XmlEnum("Class 100 1080p 23.98 4:2:2 (1920 x 1080)")]
            Avci100_1080p24 = 1634283897,

            [System.Xml.Serialization.XmlEnum("Class 100 1080p 25 4:2:2 (1920 x 1080)")]
            Avci100_1080p25 = 1634283826,

            [System.Xml.Serialization.XmlEnum("Class 100 1080p 30 4:2:2 (1920 x 1080)")]
            Avci100_1080p30 = 1634283827,
        }


        /// <summary>
        /// The formatted Avci100 list without its two 23.98 entries. Every value and text here
        /// matches a member of Avci100ProfilesFormatted, so a cast from this enum to that one
        /// always yields a defined member. The reverse fails for 1634283898 and 1634283897, where
        /// Enum.IsDefined returns false.
        /// </summary>
        public enum Avci100AbekasProfilesFormatted : ulong
        {
            [Capability.InvisisbleEntry]
            [System.Xml.Serialization.XmlEnum("Not Defined")]
            NotDefined = 0,

            [System.Xml.Serialization.XmlEnum("Class 100 720p 50 4:2:2 (1280 x 720)")]
            Avci100_720p50 = 1634283889,

            [System.Xml.Serialization.XmlEnum("Class 100 720p 60 4:2:2 (1280 x 720)")]
            Avci100_720p60 = 1634283888,


            [System.Xml.Serialization.XmlEnum("Class 100 1080i 25 4:2:2 (1920 x 1080)")]
            Avci100_1080i50 = 1634283829,

            [System.Xml.Serialization.XmlEnum("Class 100 1080i 29.97 4:2:2 (1920 x 1080)")]
            Avci100_1080i60 = 1634283830,


            [System.Xml.Serialization.XmlEnum("Class 100 1080p 25 4:2:2 (1920 x 1080)")]
            Avci100_1080p25 = 1634283826,

            [System.Xml.Serialization.XmlEnum("Class 100 1080p 30 4:2:2 (1920 x 1080)")]
            Avci100_1080p30 = 1634283827,
        }


        /// <summary>
        /// Holds two members whose values and texts equal the 720p50 and 1080i50 entries of
        /// Avci100ProfilesFormatted. It has no zero member, so default(Avci100_ZDF_ARD_Profiles) is
        /// 0, which has no XML text and must be replaced before serializing.
        /// </summary>
        public enum Avci100_ZDF_ARD_Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("Class 100 720p 50 4:2:2 (1280 x 720)")]
            Avci100_720p50 = 1634283889ul,
            [System.Xml.Serialization.XmlEnum("Class 100 1080i 25 4:2:2 (1920 x 1080)")]
            Avci100_1080i50 = 1634283829ul,
        }


        /// <summary>
        /// Same layout as Avci100ProfilesFormatted: NotDefined = 0 plus eight profiles at the same
        /// resolutions and rates. None of its numbers equals any Avci100 or Avci50 value, so a
        /// class 200 code cast into an Avci100 enum is never a defined member.
        /// </summary>
        public enum Avci200ProfilesFormatted : ulong
        {
            [Capability.InvisisbleEntry]
            [System.Xml.Serialization.XmlEnum("Not Defined")]
            NotDefined = 0,

            [System.Xml.Serialization.XmlEnum("Class 200 720p 23.98 4:2:2 (1280 x 720)")]
            Avci200_720p24 = 1634284154,

            [System.Xml.Serialization.XmlEnum("Class 200 720p 50 4:2:2 (1280 x 720)")]
            Avci200_720p50 = 1634284145,

            [System.Xml.Serialization.XmlEnum("Class 200 720p 60 4:2:2 (1280 x 720)")]
            Avci200_720p60 = 1634284144,



            [System.Xml.Serialization.XmlEnum("Class 200 1080i 25 4:2:2 (1920 x 1080)")]
            Avci200_1080i50 = 1634284085,

            [System.Xml.Serialization.XmlEnum("Class 200 1080i 29.97 4:2:2 (1920 x 1080)")]
            Avci200_1080i60 = 1634284086,


            [System.Xml.Serialization.XmlEnum("Class 200 1080p 23.98 4:2:2 (1920 x 1080)")]
            Avci200_1080p24 = 1634284153,

            [System.Xml.Serialization.XmlEnum("Class 200 1080p 25 4:2:2 (1920 x 1080)")]
            Avci200_1080p25 = 1634284082,

            [System.Xml.Serialization.XmlEnum("Class 200 1080p 30 4:2:2 (1920 x 1080)")]
            Avci200_1080p30 = 1634284083,
        }


        /// <summary>
        /// Values run 61001 through 61009 in declaration order, one per format. There is no zero
        /// member, so an unset field holds a value with no XML text.
        /// </summary>
        public enum AvcUltraLongG6Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("Class 6 720p 50 4:2:0 (1280 x 720)")]
            _720p_50 = 61001,
            [System.Xml.Serialization.XmlEnum("Class 6 720p 59.94 4:2:0 (1280 x 720)")]
            _720p_59_94 = 61002,
            [System.Xml.Serialization.XmlEnum("Class 6 1080i 25 4:2:0 (1920 x 1080)")]
            _1080i_50 = 61003,
            [System.Xml.Serialization.XmlEnum("Class 6 1080i 29.97 4:2:0 (1920 x 1080)")]
            _1080i_59_94 = 61004,
            [System.Xml.Serialization.XmlEnum("Class 6 1080p 23.98 4:2:0 (1920 x 1080)")]
            _1080p_23_98 = 61005,
            [System.Xml.Serialization.XmlEnum("Class 6 1080p 25 4:2:0 (1920 x 1080)")]
            _1080p_25 = 61006,
            [System.Xml.Serialization.XmlEnum("Class 6 1080p 29.97 4:2:0 (1920 x 1080)")]
            _1080p_29_97 = 61007,
            [System.Xml.Serialization.XmlEnum("Class 6 1080p 50 4:2:0 (1920 x 1080)")]
            _1080p_50 = 61008,
            [System.Xml.Serialization.XmlEnum("Class 6 1080p 59.94 4:2:0 (1920 x 1080)")]
            _1080p_59_94 = 61009,
        }


        /// <summary>
        /// Lists the same nine formats in the same order as the G6 list, so subtracting each enum's
        /// base lines them up. For example, 12005 − 12000 = 5 and 61005 − 61000 = 5 are both 1080p
        /// 23.98. The same holds for the G25 list at 51000.
        /// </summary>
        public enum AvcUltraLongG12Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("Class 12 720p 50 4:2:0 (1280 x 720)")]
            _720p_50 = 12001,
            [System.Xml.Serialization.XmlEnum("Class 12 720p 59.94 4:2:0 (1280 x 720)")]
            _720p_59_94 = 12002,
            [System.Xml.Serialization.XmlEnum("Class 12 1080i 25 4:2:0 (1920 x 1080)")]
            _1080i_50 = 12003,
            [System.Xml.Serialization.XmlEnum("Class 12 1080i 29.97 4:2:0 (1920 x 1080)")]
            _1080i_59_94 = 12004,
            [System.Xml.Serialization.XmlEnum("Class 12 1080p 23.98 4:2:0 (1920 x 1080)")]
            _1080p_23_98 = 12005,
            [System.Xml.Serialization.XmlEnum("Class 12 1080p 25 4:2:0 (1920 x 1080)")]
            _1080p_25 = 12006,
            [System.Xml.Serialization.XmlEnum("Class 12 1080p 29.97 4:2:0 (1920 x 1080)")]
            _1080p_29_97 = 12007,
            [System.Xml.Serialization.XmlEnum("Class 12 1080p 50 4:2:0 (1920 x 1080)")]
            _1080p_50 = 12008,
            [System.Xml.Serialization.XmlEnum("Class 12 1080p 59.94 4:2:0 (1920 x 1080)")]
            _1080p_59_94 = 12009,
        }


        /// <summary>
        /// Uses the same numbers, 51001–51007, for the same formats as AvcUltraLongG50Profiles, so
        /// a bare stored number does not say which class it came from; the enum type it is read
        /// into decides the label. 51008 and 51009 exist only here, and casting either into the G50
        /// enum gives a value with no text.
        /// </summary>
        public enum AvcUltraLongG25Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("Class 25 720p 50 4:2:2 (1280 x 720)")]
            _720p_50 = 51001,
            [System.Xml.Serialization.XmlEnum("Class 25 720p 59.94 4:2:2 (1280 x 720)")]
            _720p_59_94 = 51002,
            [System.Xml.Serialization.XmlEnum("Class 25 1080i 25 4:2:2 (1920 x 1080)")]
            _1080i_50 = 51003,
            [System.Xml.Serialization.XmlEnum("Class 25 1080i 29.97 4:2:2 (1920 x 1080)")]
            _1080i_59_94 = 51004,
            [System.Xml.Serialization.XmlEnum("Class 25 1080p 23.98 4:2:2 (1920 x 1080)")]
            _1080p_23_98 = 51005,
            [System.Xml.Serialization.XmlEnum("Class 25 1080p 25 4:2:2 (1920 x 1080)")]
            _1080p_25 = 51006,
            [System.Xml.Serialization.XmlEnum("Class 25 1080p 29.97 4:2:2 (1920 x 1080)")]
            _1080p_29_97 = 51007,
            [System.Xml.Serialization.XmlEnum("Class 25 1080p 50 4:2:2 (1920 x 1080)")]
            _1080p_50 = 51008,
            [System.Xml.Serialization.XmlEnum("Class 25 1080p 59.94 4:2:2 (1920 x 1080)")]
            _1080p_59_94 = 51009,
        }


        /// <summary>
        /// Has seven members, with no 1080p 50 or 59.94 entry. Its numbers equal the G25 list but
        /// its texts say "Class 50", so XML written from one of the two enums does not read back as
        /// the other.
        /// </summary>
        public enum AvcUltraLongG50Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("Class 50 720p 50 4:2:2 (1280 x 720)")]
            _720p_50 = 51001,
            [System.Xml.Serialization.XmlEnum("Class 50 720p 59.94 4:2:2 (1280 x 720)")]
            _720p_59_94 = 51002,
            [System.Xml.Serialization.XmlEnum("Class 50 1080i 25 4:2:2 (1920 x 1080)")]
            _1080i_50 = 51003,
            [System.Xml.Serialization.XmlEnum("Class 50 1080i 29.97 4:2:2 (1920 x 1080)")]
            _1080i_59_94 = 51004,
            [System.Xml.Serialization.XmlEnum("Class 50 1080p 23.98 4:2:2 (1920 x 1080)")]
            _1080p_23_98 = 51005,
            [System.Xml.Serialization.XmlEnum("Class 50 1080p 25 4:2:2 (1920 x 1080)")]
            _1080p_25 = 51006,
            [System.Xml.Serialization.XmlEnum("Class 50 1080p 29.97 4:2:2 (1920 x 1080)")]
            _1080p_29_97 = 51007,
        }


        /// <summary>
        /// Twelve values, 10001–10012, grouped as 720p, then 1080i, then 1080p. Because 720p 23.98,
        /// 25 and 29.97 are included, positions do not line up with the Long G lists: 10005 is 720p
        /// 59.94, whereas 61005 is 1080p 23.98. The texts carry a "p" or "i" after the rate, and
        /// that letter is part of the stored value.
        /// </summary>
        public enum AvcUltraIntra2k422Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("Class 100 720p 23.98p 4:2:2 (1280 x 720)")]
            _720p_23_98 = 10001,
            [System.Xml.Serialization.XmlEnum("Class 100 720p 25p 4:2:2 (1280 x 720)")]
            _720p_25 = 10002,
            [System.Xml.Serialization.XmlEnum("Class 100 720p 29.97p 4:2:2 (1280 x 720)")]
            _720p_29_97 = 10003,
            [System.Xml.Serialization.XmlEnum("Class 100 720p 50p 4:2:2 (1280 x 720)")]
            _720p_50 = 10004,
            [System.Xml.Serialization.XmlEnum("Class 100 720p 59.94p 4:2:2 (1280 x 720)")]
            _720p_59_94 = 10005,
            [System.Xml.Serialization.XmlEnum("Class 100 1080i 25i 4:2:2 (1920 x 1080)")]
            _1080i_50 = 10006,
            [System.Xml.Serialization.XmlEnum("Class 100 1080i 29.97i 4:2:2 (1920 x 1080)")]
            _1080i_59_94 = 10007,
            [System.Xml.Serialization.XmlEnum("Class 100 1080p 23.98p 4:2:2 (1920 x 1080)")]
            _1080p_23_98 = 10008,
            [System.Xml.Serialization.XmlEnum("Class 100 1080p 25p 4:2:2 (1920 x 1080)")]
            _1080p_25 = 10009,
            [System.Xml.Serialization.XmlEnum("Class 100 1080p 29.97p 4:2:2 (1920 x 1080)")]
            _1080p_29_97 = 10010,
            [System.Xml.Serialization.XmlEnum("Class 100 1080p 50p 4:2:2 (1920 x 1080)")]
            _1080p_50 = 10011,
            [System.Xml.Serialization.XmlEnum("Class 100 1080p 59.94p 4:2:2 (1920 x 1080)")]
            _1080p_59_94 = 10012,
        }


        /// <summary>
        /// 22001–22005 cover the 1920-wide frame and 22006–22011 the 2048-wide one. Exact 24
        /// appears only at 2048 (22007). Both widths start with "Class 220 1080p", so in XML only
        /// the bracketed size tells a pair like 22001 and 22006 apart.
        /// </summary>
        public enum AvcUltraIntra2k444Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 23.98 4:4:4 (1920 x 1080)")]
            _1920x1080p_23_98 = 22001,
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 25 4:4:4 (1920 x 1080)")]
            _1920x1080p_25 = 22002,
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 29.97 4:4:4 (1920 x 1080)")]
            _1920x1080p_29_97 = 22003,
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 50 4:4:4 (1920 x 1080)")]
            _1920x1080p_50 = 22004,
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 59.94 4:4:4 (1920 x 1080)")]
            _1920x1080p_59_94 = 22005,
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 23.98 4:4:4 (2048 x 1080)")]
            _2048x1080p_23_98 = 22006,
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 24 4:4:4 (2048 x 1080)")]
            _2048x1080p_24 = 22007,
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 25 4:4:4 (2048 x 1080)")]
            _2048x1080p_25 = 22008,
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 29.97 4:4:4 (2048 x 1080)")]
            _2048x1080p_29_97 = 22009,
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 50 4:4:4 (2048 x 1080)")]
            _2048x1080p_50 = 22010,
            [System.Xml.Serialization.XmlEnum("Class 220 1080p 59.94 4:4:4 (2048 x 1080)")]
            _2048x1080p_59_94 = 22011,
        }


        /// <summary>
        /// Splits the same way as the 2k 4:4:4 list: 30001–30005 for 3840 wide and 30006–30011 for
        /// 4096 wide, where the extra 24 entry sits at 30007.
        /// </summary>
        public enum AvcUltraIntra4k422Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("Class 300 3840p 23.98 4:2:2 (3840 x 2160)")]
            _3840x2160p_23_98 = 30001,
            [System.Xml.Serialization.XmlEnum("Class 300 3840p 25 4:2:2 (3840 x 2160)")]
            _3840x2160p_25 = 30002,
            [System.Xml.Serialization.XmlEnum("Class 300 3840p 29.97 4:2:2 (3840 x 2160)")]
            _3840x2160p_29_97 = 30003,
            [System.Xml.Serialization.XmlEnum("Class 300 3840p 50 4:2:2 (3840 x 2160)")]
            _3840x2160p_50 = 30004,
            [System.Xml.Serialization.XmlEnum("Class 300 3840p 59.94 4:2:2 (3840 x 2160)")]
            _3840x2160p_59_94 = 30005,
            [System.Xml.Serialization.XmlEnum("Class 300 4096p 23.98 4:2:2 (4096 x 2160)")]
            _4096x2160p_23_98 = 30006,
            [System.Xml.Serialization.XmlEnum("Class 300 4096p 24 4:2:2 (4096 x 2160)")]
            _4096x2160p_24 = 30007,
            [System.Xml.Serialization.XmlEnum("Class 300 4096p 25 4:2:2 (4096 x 2160)")]
            _4096x2160p_25 = 30008,
            [System.Xml.Serialization.XmlEnum("Class 300 4096p 29.97 4:2:2 (4096 x 2160)")]
            _4096x2160p_29_97 = 30009,
            [System.Xml.Serialization.XmlEnum("Class 300 4096p 50 4:2:2 (4096 x 2160)")]
            _4096x2160p_50 = 30010,
            [System.Xml.Serialization.XmlEnum("Class 300 4096p 59.94 4:2:2 (4096 x 2160)")]
            _4096x2160p_59_94 = 30011,
        }


        /// <summary>
        /// Seven members with no 50 or 59.94 rates: 60001–60003 for 3840 wide and 60004–60007 for
        /// 4096 wide.
        /// </summary>
        public enum AvcUltraIntra4k444Profiles : ulong
        {
            [System.Xml.Serialization.XmlEnum("Class 600 3840p 23.98 4:4:4 (3840 x 2160)")]
            _3840x2160p_23_98 = 60001,
            [System.Xml.Serialization.XmlEnum("Class 600 3840p 25 4:4:4 (3840 x 2160)")]
            _3840x2160p_25 = 60002,
            [System.Xml.Serialization.XmlEnum("Class 600 3840p 29.97 4:4:4 (3840 x 2160)")]
            _3840x2160p_29_97 = 60003,
            [System.Xml.Serialization.XmlEnum("Class 600 4096p 23.98 4:4:4 (4096 x 2160)")]
            _4096x2160p_23_98 = 60004,
            [System.Xml.Serialization.XmlEnum("Class 600 4096p 24 4:4:4 (4096 x 2160)")]
            _4096x2160p_24 = 60005,
            [System.Xml.Serialization.XmlEnum("Class 600 4096p 25 4:4:4 (4096 x 2160)")]
            _4096x2160p_25 = 60006,
            [System.Xml.Serialization.XmlEnum("Class 600 4096p 29.97 4:4:4 (4096 x 2160)")]
            _4096x2160p_29_97 = 60007,
        }


        /// <summary>
        /// AsEncoded is −1 and no member is 0, so an unset field holds 0, which has no XML text; it
        /// must be set to one of the three before serializing. Values 1 and 2 equal the same-named
        /// members of AspectRatioForceOptions.
        /// </summary>
        public enum AspectRatio
        {
            [System.Xml.Serialization.XmlEnum("As encoded")]
            AsEncoded = -1,
            [System.Xml.Serialization.XmlEnum("Display aspect ratio is 4:3")]
            OutputAspectRatio4x3 = 1,
            [System.Xml.Serialization.XmlEnum("Display aspect ratio is 16:9")]
            OutputAspectRatio16x9 = 2
        }


        /// <summary>
        /// Automatic = 0 is what an unset field holds. A cast to AspectRatio keeps 1 and 2, but 0
        /// and 3 (14:9) have no AspectRatio member, and AspectRatio.AsEncoded (−1) has no member
        /// here.
        /// </summary>
        public enum AspectRatioForceOptions
        {
            [System.Xml.Serialization.XmlEnum("Automatic")]
            Automatic = 0,
            [System.Xml.Serialization.XmlEnum("Output display aspect ratio is 4:3")]
            OutputAspectRatio4x3 = 1,
            [System.Xml.Serialization.XmlEnum("Output display aspect ratio is 16:9")]
            OutputAspectRatio16x9 = 2,
            [System.Xml.Serialization.XmlEnum("Output display aspect ratio is 14:9")]
            OutputAspectRatio14x9 = 3
        }


        /// <summary>
        /// Declaration order is not numeric order. Crop is 0, so an unset field means Crop, not
        /// Pad; Pad is 1 and Stretch is 2.
        /// </summary>
        public enum AspectRatioMethod
        {
            [System.Xml.Serialization.XmlEnum("Pad (add letterboxing or pillars)")]
            Pad = 1,
            [System.Xml.Serialization.XmlEnum("Crop (center cut or trimming)")]
            Crop = 0,
            [System.Xml.Serialization.XmlEnum("Stretch")]
            Stretch = 2
        }


        /// <summary>
        /// Only ASSEMBLE_MATTE is zero: a matte (black) insert has no format choice and keeps 0.
        /// It has no XmlEnum name, so it is never offered as a choice and cannot be serialized.
        /// </summary>
        public enum AssembleFormat
        {
            ASSEMBLE_MATTE = 0,

            [System.Xml.Serialization.XmlEnum("Same as input (Legacy)")]
            SameAsInput = 1,

            [System.Xml.Serialization.XmlEnum("Same as output")]
            SameAsOutput = 2
        }

        /// <summary>
        /// The underlying type is uint and neither member is 0. default(AudioType) therefore has no
        /// XML text, and a field must be assigned ATSC or DVB before it is serialized.
        /// </summary>
        public enum AudioType : uint
        {
            [System.Xml.Serialization.XmlEnum("ATSC")]
            ATSC = 1096045379,
            [System.Xml.Serialization.XmlEnum("DVB")]
            DVB = 1146503712
        }


        /// <summary>
        /// Each value is built as low byte | (high byte &lt;&lt; 8). For example, LeftCenter = 34 |
        /// (2 &lt;&lt; 8) = 34 + 512 = 546 = 0x222, and RightTotal = 64 | (4 &lt;&lt; 8) = 1088 =
        /// 0x440. Every member equals the same-named AudioChannel member, so casting between the
        /// two keeps the channel. The texts match too, except None: "Not Assigned" here against
        /// "Not Used" there, so a None element written with one enum fails to read with the other.
        /// </summary>
        public enum AudioChannel_V1
        {
            [System.Xml.Serialization.XmlEnum("Not Assigned")]
            None = 0,
            [System.Xml.Serialization.XmlEnum("Left")]
            Left = (((byte)(1)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Right")]
            Right = (((byte)(2)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Center")]
            Center = (((byte)(4)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Low Frequency Effects")]
            LowFrequencyEffects = (((byte)(8)) | (((byte)(0)) << 8)),
            /// <summary>
            /// LeftBack and LeftSurround are both 16, and RightBack and RightSurround are both 32.
            /// An == test cannot tell the two names apart, and a check against either name matches
            /// values set with the other.
            /// </summary>
            [System.Xml.Serialization.XmlEnum("Back Left")]
            LeftBack = (((byte)(16)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Back Right")]
            RightBack = (((byte)(32)) | (((byte)(0)) << 8)),
            /// <summary>
            /// The enum has no [Flags], yet values share bits: 0x222 contains Right (0x2),
            /// RightBack (0x20) and LeftSide (0x200). A mask test such as (v &amp; LeftSide) != 0
            /// is therefore also true for LeftCenter and LeftTotal, so channels are compared with
            /// == rather than by bit.
            /// </summary>
            [System.Xml.Serialization.XmlEnum("Left Center")]
            LeftCenter = (((byte)(34)) | (((byte)(2)) << 8)),
            [System.Xml.Serialization.XmlEnum("Right Center")]
            RightCenter = (((byte)(68)) | (((byte)(4)) << 8)),
            [System.Xml.Serialization.XmlEnum("Side Left")]
            LeftSide = (((byte)(0)) | (((byte)(2)) << 8)),
            [System.Xml.Serialization.XmlEnum("Side Right")]
            RightSide = (((byte)(0)) | (((byte)(4)) << 8)),
            [System.Xml.Serialization.XmlEnum("Mono")]
            Mono = (((byte)(36)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Left Surround")]
            LeftSurround = (((byte)(16)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Right Surround")]
            RightSurround = (((byte)(32)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Left Total")]
            LeftTotal = (((byte)(32)) | (((byte)(2)) << 8)),
            [System.Xml.Serialization.XmlEnum("Right Total")]
            RightTotal = (((byte)(64)) | (((byte)(4)) << 8)),
            [System.Xml.Serialization.XmlEnum("Left Rear Surround")]
            LeftRearSurround = (((byte)(0)) | (((byte)(8)) << 8)),
            [System.Xml.Serialization.XmlEnum("Right Rear Surround")]
            RightRearSurround = (((byte)(0)) | (((byte)(16)) << 8)),
            /// <summary>
            /// 39321 is 0x9999, the same as AudioChannel.Unassigned. Its bits include Left,
            /// LowFrequencyEffects, LeftBack, LeftRearSurround and RightRearSurround, so the same
            /// caution about mask tests applies here.
            /// </summary>
            [System.Xml.Serialization.XmlEnum("Unassigned")]
            Unassigned = 39321
        }


        /// <summary>
        /// Nine members, each equal in value and text to the same-named AudioChannel member, None's
        /// "Not Used" included. A cast from this enum to AudioChannel is always defined. The
        /// reverse fails for channels absent here, such as LeftCenter (546) or Mono (36).
        /// </summary>
        public enum AudioChannelConcise
        {
            [System.Xml.Serialization.XmlEnum("Not Used")]
            None = (((byte)(0)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Left")]
            Left = (((byte)(1)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Right")]
            Right = (((byte)(2)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Center")]
            Center = (((byte)(4)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Low Frequency Effects")]
            LowFrequencyEffects = (((byte)(8)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Left Surround")]
            LeftSurround = (((byte)(16)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Right Surround")]
            RightSurround = (((byte)(32)) | (((byte)(0)) << 8)),
            [System.Xml.Serialization.XmlEnum("Left Rear Surround")]
            LeftRearSurround = (((byte)(0)) | (((byte)(8)) << 8)),
            [System.Xml.Serialization.XmlEnum("Right Rear Surround")]
            RightRearSurround = (((byte)(0)) | (((byte)(16)) << 8))
        }


        /// <summary>
        /// Holds the same numbers as AudioChannel_V1, written in hex. With no [Flags],
        /// XmlSerializer maps only exact member values. An OR of two channels, such as Left | Right
        /// = 3, has no member and throws when serialized.
        /// </summary>
        public enum AudioChannel
        {
            [System.Xml.Serialization.XmlEnum("Not Used")]
            None = 0,						//    0x000000
            [System.Xml.Serialization.XmlEnum("Left")]
            Left = 0x00000001,              //    0x000001
            [System.Xml.Serialization.XmlEnum("Right")]
            Right = 0x00000002,             //    0x000002
            [System.Xml.Serialization.XmlEnum("Center")]
            Center = 0x00000004,            //    0x000004
            [System.Xml.Serialization.XmlEnum("Low Frequency Effects")]
            LowFrequencyEffects = 0x00000008,//    0x000008
            [System.Xml.Serialization.XmlEnum("Back Left")]
            LeftBack = 0x00000010,			//    0x000010
            [System.Xml.Serialization.XmlEnum("Back Right")]
            RightBack = 0x00000020,			//    0x000020
            [System.Xml.Serialization.XmlEnum("Left Center")]
            LeftCenter = 0x00000222,        //    0x000222
            [System.Xml.Serialization.XmlEnum("Right Center")]
            RightCenter = 0x00000444,       //    0x000444
            [System.Xml.Serialization.XmlEnum("Side Left")]
            LeftSide = 0x00000200,			//    0x000200
            [System.Xml.Serialization.XmlEnum("Side Right")]
            RightSide = 0x00000400,			//    0x000400
            [System.Xml.Serialization.XmlEnum("Mono")]
            Mono = 0x00000024,				//    0x000024
            [System.Xml.Serialization.XmlEnum("Left Surround")]
            LeftSurround = 0x00000010,      //    0x000010
            [System.Xml.Serialization.XmlEnum("Right Surround")]
            RightSurround = 0x00000020,     //    0x000020
            [System.Xml.Serialization.XmlEnum("Left Total")]
            LeftTotal = 0x00000220,         //    0x000220
            [System.Xml.Serialization.XmlEnum("Right Total")]
            RightTotal = 0x00000440,        //    0x000440
            [System.Xml.Serialization.XmlEnum("Left Rear Surround")]
            LeftRearSurround = 0x00000800,	//    0x000800
            [System.Xml.Serialization.XmlEnum("Right Rear Surround")]
            RightRearSurround = 0x00001000, //    0x001000
            [System.Xml.Serialization.XmlEnum("Unassigned")]
            Unassigned = 0x00009999,        //    0x009999
        }


        /// <summary>
        /// Disabled = 0 is what an unset field holds. The other four options take the consecutive
        /// values 1–4 in declaration order.
        /// </summary>
        public enum Aperture
        {
            [System.Xml.Serialization.XmlEnum("Disabled")]
            Disabled = 0,
            [System.Xml.Serialization.XmlEnum( "Classic" )]
            Classic = 1,
            [System.Xml.Serialization.XmlEnum("Clean Aperture")]
            CleanAperture = 2,
            [System.Xml.Serialization.XmlEnum("Production Aperture")]
            ProductionAperture = 3,
            [System.Xml.Serialization.XmlEnum("Encoded Pixels")]
            EncodedPixels = 4,
        }


        /// <summary>
        /// Stereo = 0 is what an unset field holds. XML stores the texts "5.1" and "7.1", not the
        /// member names FiveOne and SevenOne, so input must use those exact strings.
        /// </summary>
        public enum AtmosOutputConfig
        {
            [System.Xml.Serialization.XmlEnum("Stereo")]
            Stereo = 0,
            [System.Xml.Serialization.XmlEnum("5.1")]
            FiveOne = 1,
            [System.Xml.Serialization.XmlEnum("7.1")]
            SevenOne = 2,
        }
    }
}
