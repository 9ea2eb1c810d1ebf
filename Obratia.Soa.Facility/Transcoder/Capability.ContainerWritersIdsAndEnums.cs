/*
 * Describes what several container writers accept by filling a Container's categories, parameters
 * and selections: a transport-stream writer, TIFO, keyframe image capture and Matroska. Each
 * Add…Parameters method appends to the container it is given. The keyframe and transport-stream
 * methods first add a "General Settings" category that their parameters point to by identifier.
 * TIFO and Matroska hand their HDR static-metadata parameters to AddStaticHdrMetadata, and TIFO
 * fills its version choices through AddEnumParameterValues. The rest of the file holds shared
 * static identifiers, bit-rate and frame-rate tables, a GOP descriptor and enumerations whose
 * XmlEnum labels are the text XmlSerializer reads and writes in place of member names.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Media;
using System.Xml.Serialization;

namespace Obratia.Soa.Facility.Transcoder
{
    public partial class Capability
    {
        /// <summary>
        /// Adds the category before the parameters because each parameter names
        /// Vocabulary.GeneralSettingsCategory as its Category, so the identifiers must match for
        /// the parameters to land under "General Settings" (Order 1). Every parameter here sets
        /// Value and DefaultValue to the same starting number, except the last.
        /// </summary>
        protected void AddSyntacticContainerWriterParameters(Container container)
        {
            Category category;

            category = new Category(Vocabulary.GeneralSettingsCategory) { Name = "General Settings", Order = 1 };
            container.Categories.Add(category);

            // Starts on "ts", which is also the first of the three optional values, so the initial
            // choice is always one of the listed extensions.
            Parameter p = new Parameter(Vocabulary.FileExtension, typeof(String), true) { Value = "ts", DefaultValue = "ts", Name = "File Extension", Description = "Sets the file extension.", IsExclusive = true, Category = Vocabulary.GeneralSettingsCategory };
            p.AddOptionalValue("ts");
            p.AddOptionalValue("mpg");
            p.AddOptionalValue("m2t");
            container.Parameters.Add(p);
            // Starts at 480 and is limited to 17 through 8190 in steps of 1, which stays inside
            // the 13-bit PID space of an MPEG transport stream (largest value 8191).
            p = new Parameter(Vocabulary.ProgramMapPIDParam, typeof(Int32), true) { Value = 480, DefaultValue = 480, MinimumValue = 17, MaximumValue = 8190, IncrementValue = 1, Name = "Program Map Table PID", Description = "The PID used for the Program Map Table.", Category = Vocabulary.GeneralSettingsCategory };
            container.Parameters.Add(p);
            // Boolean, off by default, so PMT and PAT repeat unless a user checks it; the PSI
            // period below sets how often.
            p = new Parameter(Vocabulary.PmtPatOnceParam, typeof(bool), true) { Value = false, DefaultValue = false, Name = "Single Program Map Table", Description = "Check to only insert a single PMT and PAT.", Category = Vocabulary.GeneralSettingsCategory };
            container.Parameters.Add(p);
            // Milliseconds between PSI repeats, 0 to 1000; the default 40 gives 1000 / 40 = 25
            // repetitions per second.
            p = new Parameter(Vocabulary.PsiPeriodParam, typeof(Int32), true) { Value = 40, DefaultValue = 40, MinimumValue = 0, MaximumValue = 1000, IncrementValue = 1, Unit = "milliseconds", Name = "PSI Period", Description = "Specifies the repetition rate of the Program Specific Information in this transport stream", Category = Vocabulary.GeneralSettingsCategory };
            container.Parameters.Add(p);
            // Expressed in milliseconds as the Unit says, not in PTS clock ticks; the default 1000
            // sits in a range of 0 to 100000.
            p = new Parameter(Vocabulary.InitialPtsParam, typeof(Int32), true) { Value = 1000, DefaultValue = 1000, MinimumValue = 0, MaximumValue = 100000, IncrementValue = 1, Unit = "milliseconds", Name = "Initial PTS", Description = "The initial PTS used for this transport stream.", Category = Vocabulary.GeneralSettingsCategory };
            container.Parameters.Add(p);
            // Program Clock Reference offset in milliseconds, 500 by default and capped at 1000,
            // the same ceiling as the PSI period.
            p = new Parameter(Vocabulary.PcrOffsetParam, typeof(Int32), true) { Value = 500, DefaultValue = 500, MinimumValue = 0, MaximumValue = 1000, IncrementValue = 1, Unit = "milliseconds", Name = "PCR Offset", Description = "The Program Clock Reference offset used for this transport stream.", Category = Vocabulary.GeneralSettingsCategory };
            container.Parameters.Add(p);
            // Boolean toggle that starts off; its description limits it to use as directed by
            // support.
            p = new Parameter(Vocabulary.UseMediaFrameworkParam, typeof(bool),  true) { Value = false, Name = "Use alternative writer", Description = "Uses an alternative writer implementation (use only as directed by Obratia support).", Category = Vocabulary.GeneralSettingsCategory };
            container.Parameters.Add(p);
        }

        /// <summary>
        /// Adds no category, so neither TIFO parameter has a Category set. The version comes first,
        /// then a file extension with a single choice, then the HDR metadata parameters.
        /// </summary>
        protected void AddTifoContainerWriterParameters(Container container)
        {
            Parameter p = new Parameter(Vocabulary.TifoVersionParameter, typeof(string)) { Name = "Version", Description = "Specifies the version of the TIFO file to be created.  Version 3 does not include a duration, and hence will not display a progress bar if used as an input file." };
            // Fills the string-typed version parameter from the TifoVersion enumeration with
            // Version5 as the chosen member; the two false flags are passed to
            // AddEnumParameterValues as they stand.
            AddEnumParameterValues(p, typeof(Capability.TifoVersion), Capability.TifoVersion.Version5, false, false);
            // Set after the enumeration values are filled in, so it applies to the finished
            // parameter.
            p.Bindable = true;
            container.Parameters.Add(p);
            // "tifo" is the only optional value and the parameter is then hidden with IsBrowsable
            // = false, so the extension is fixed rather than user-selectable.
            p = new Parameter(Vocabulary.FileExtension, typeof(string), true) { Value = "tifo", DefaultValue = "tifo", Name = "File Extension", Description = "Sets the file extension.", IsExclusive = true };
            p.AddOptionalValue("tifo");
            p.IsBrowsable = false;
            container.Parameters.Add(p);
            int count = 0;
            // Passes 0 as the count together with the descriptions for the SMPTE 2086
            // mastering-display and CTA-861.3 content-light-level switches; the same pair is used
            // for Matroska below.
            AddStaticHdrMetadata(container, count, "Enables or disables SMPTE 2086 Master display metadata", "Enables or disables CTA-861.3 Content Light Level metadata");
            count += 1;
        }

        /// <summary>
        /// Builds two groups: flat image parameters under the "General Settings" category (Order
        /// 1), and a "Capture Mode" selection (Order 2) of three alternative collections.
        /// Parameters inside a collection are added to that collection, not to
        /// container.Parameters.
        /// </summary>
        protected void AddKeyframeContainerWriterParameters(Container container)
        {
            Category category;

            category = new Category(Vocabulary.GeneralSettingsCategory) { Name = "General Settings", Order = 1 };
            container.Categories.Add(category);
            
            // Default "jpg" is listed second among the optional values, after "jpeg"; "png" is
            // offered even though the width, height and quality descriptions speak of JPEG.
            Parameter p = new Parameter(Vocabulary.FileExtension, typeof(string), true) { Value = "jpg", DefaultValue = "jpg", Name = "File Extension", Description = "Sets the file extension.", Category = Vocabulary.GeneralSettingsCategory, IsExclusive = true };
            p.AddOptionalValue("jpeg");
            p.AddOptionalValue("jpg");
            p.AddOptionalValue("png");
            container.Parameters.Add(p);

            // Width 0 to 4096 with default 720; together with the 480 height below the default
            // output is 720 x 480.
            p = new Parameter(Vocabulary.KeyframeFrameWidth, typeof(Int32), true) { Value = 720, DefaultValue = 720, MinimumValue = 0, MaximumValue = 4096, IncrementValue = 1, Unit = "wide", Name = "Frame Width", Description = "Width of the encoded JPEG.", Category = Vocabulary.GeneralSettingsCategory };
            container.Parameters.Add(p);

            p = new Parameter(Vocabulary.KeyframeFrameHeight, typeof(Int32), true) { Value = 480, DefaultValue = 480, MinimumValue = 0, MaximumValue = 4096, IncrementValue = 1, Unit = "high", Name = "Frame Height", Description = "Height of the encoded JPEG.", Category = Vocabulary.GeneralSettingsCategory };
            container.Parameters.Add(p);

            // Quality 1 to 100 percent, default 80; zero is excluded by the minimum.
            p = new Parameter(Vocabulary.KeyframeImageQuality, typeof(Int32), true) { Value = 80, DefaultValue = 80, MinimumValue = 1, MaximumValue = 100, IncrementValue = 1, Unit = "%", Name = "Image Quality", Description = "Compression ratio of the JPEG.", Category = Vocabulary.GeneralSettingsCategory };
            container.Parameters.Add(p);

            Selection selection;
            // Only one collection of a selection is meant to be active, so each capture mode keeps
            // its own parameter set.
            selection = new Selection() { Name = "Capture Mode", Description = "Indicates the method used to capture keyframes.", Order = 2 };
            container.Selections.Add(selection);

            Collection collection = new Collection() { Name = "Single Keyframe", Identifier = Vocabulary.KeyframeSingleCollection };
            selection.Collections.Add(collection);
            // The first collection is marked selected before the others exist, so single-keyframe
            // capture is the starting mode; later collections are added but never selected here.
            selection.SelectedCollection = collection;
            // Every timecode parameter in the three collections starts from new TimeCode(29.97,
            // false) and uses the drop-frame timecode editor.
            p = new Parameter(Vocabulary.KeyframeSingleTimeParam, typeof(TimeCode), true) { Value = new TimeCode(29.97, false), Editor = EditorType.DropFrameTimecode, Name = "Capture Time", Description = "Indicates the time in the source media at which a single keyframe should be captured." };
            collection.Parameters.Add(p);

            collection = new Collection() { Name = "Repeating Keyframe", Identifier = Vocabulary.KeyframeRepeatingCollection };
            selection.Collections.Add(collection);
            // Unlike the single capture time, this timecode is a distance between captures, not a
            // position in the source.
            p = new Parameter(Vocabulary.KeyframeRepeatingTimeParam, typeof(TimeCode), true) { Value = new TimeCode(29.97, false), Editor = EditorType.DropFrameTimecode, Name = "Capture Interval", Description = "Indicates the time between keyframes." };
            collection.Parameters.Add(p);

            collection = new Collection() { Name = "Scene Changes", Identifier = Vocabulary.KeyframeSceneChangesCollection };
            selection.Collections.Add(collection);
            p = new Parameter(Vocabulary.KeyframeSceneChangeMinInterval, typeof(TimeCode), true) { Value = new TimeCode(29.97, false), Editor = EditorType.DropFrameTimecode, Name = "Minimum Interval", Description = "Indicates the minimum interval between keyframes." };
            collection.Parameters.Add(p);
            // Percentage from 0 to 100 with default 50; per its description, higher values produce
            // more keyframes. No IncrementValue is set, unlike the integer parameters above.
            p = new Parameter(Vocabulary.KeyframeSceneChangeSensibility, typeof(Int32), true) { Value = 50, Unit = "%", DefaultValue = 50, MinimumValue = 0, MaximumValue = 100, Name = "Scene Change Sensitivity", Description = "Indicates the frequency of keyframes generation. The higher number the more frames are generated." };
            collection.Parameters.Add(p);
        }

        /// <summary>
        /// Same shape as the TIFO extension (one choice, "mkv") but IsBrowsable is left untouched,
        /// so the extension stays visible; the HDR parameters follow.
        /// </summary>
        protected void AddMatroskaContainerWriterParameters(Container container)
        {
            Parameter p = new Parameter(Vocabulary.FileExtension, typeof(string), true) { Value = "mkv", DefaultValue = "mkv", Name = "File Extension", Description = "Sets the file extension.", IsExclusive = true };
            p.AddOptionalValue("mkv");
            container.Parameters.Add(p);
            int count = 0;
            AddStaticHdrMetadata(container, count, "Enables or disables SMPTE 2086 Master display metadata", "Enables or disables CTA-861.3 Content Light Level metadata");
            count += 1;
        }

        #region ID's
        /// <summary>
        /// Fixed identifiers shared through the class, each parsed once from its braced string when
        /// the type initializes.
        /// </summary>
        public static Guid VideoStreamX = new Guid("{8B29B973-0000-4E43-8778-93688B58D895}");
        public static Guid DefaultVideoStream = new Guid("{BCEFE25A-0001-49D8-B66D-B6DDCB666B10}");
        public static Guid AudioChannelX = new Guid("{7F36325D-0000-4650-8EA5-00193FF44820}");
        public static Guid AudioStreamX = new Guid("{D5C72D36-0000-4E43-9FA7-9CA60CBB6C99}");
        public static Guid AudioStreams = new Guid("{7E2C001D-0000-40E8-A75E-A78135A8CB15}");
        public static Guid Ac3TranscoderIdentifier = new Guid("{E7B08ADF-A757-42B0-A301-100E7829BB3A}");
        /// <summary>
        /// Matches VideoStreamX in every group except the second, which is 0001 instead of 0000.
        /// </summary>
        public static Guid VideoStream1 = new Guid("{8B29B973-0001-4E43-8778-93688B58D895}");
        public static Guid VancStream = new Guid("{90539A67-4504-469A-B063-4D140BD5194C}");
        public static Guid DoviStream = new Guid("{9978568A-CE1C-42A9-B454-125CBDB938DF}");
        public static Guid AtmosStream = new Guid("{5D873A4B-9054-49D8-A987-9E26FB405C8F}");
        public static Guid Mpeg2TranscoderIdentifier = new Guid("{EECB564D-F9CE-4A8E-823E-70C5DA5283A4}");
        public static Guid Mpeg4ContainerIdentifier = new Guid("{FE48D4CF-861E-4437-B63F-5FE393B94589}");
        public static Guid StillImageContainerReaderIdentifier = new Guid("{EA281318-F0C0-4E28-9EB5-31B5E043E552}");
        public static Guid StillImageContainerIdentifier = new Guid("{FBB8FC77-78FB-49F1-BAA8-483EA8B55163}");
        public static Guid TifoContainerIdentifier = new Guid("{391BC4DF-627A-44F8-9D14-A5059E1E59C4}");
        public static Guid MatroskaContainerIdentifier = new Guid("{C510D59E-33F6-4297-AFB6-53F7388024F4}");
        public static Guid AdvancedTitlerProcessorIdentifier = new Guid("{A3CC0524-C598-490B-854E-8A9FFA88F38E}");
        public static Guid AdvancedTitlerVariablesFileParameter = new Guid("{3BF23797-8781-4BBA-BAB6-C4BC44B10BE0}");
        public static Guid ComprimatoProcessorIdentifier = new Guid("{3E963DFD-CE92-46FF-8639-BB290F80ED79}");
        public static Guid MovContainerIdentifier = new Guid("{1216B8F3-61E6-4710-BE95-0483961770F5}");
        public static Guid MxfOp1aContainerIdentifier = new Guid("{9716B01D-0AF0-499D-A592-1F246D7672ED}");
        public static Guid Scte35ChroniclerIdentifier = new Guid("{46A9BCBA-CE94-402A-B351-17EB3ACE3797}");
        #endregion

        #region Misc arrays

        /// <summary>
        /// 27 ascending entries from 8 to 1024; units are not stated in this file.
        /// </summary>
        public static int[] AacTargetBitRates = new int[] { 8, 12, 16, 20, 24, 28, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384, 448, 512, 640, 768, 896, 1024 };
        /// <summary>
        /// On a scale 1000 times larger than the AAC table: 384000 here lines up with 384 there.
        /// </summary>
        public static int[] Ec3JocTargetBitRatesOptions = new int[] { 384000, 448000, 640000, 768000 };
        /// <summary>
        /// Three entries, all of which also appear in AacTargetBitRates.
        /// </summary>
        public static int[] AacTargetBitRates_restricted = new int[] { 64, 96, 128 };
        /// <summary>
        /// 16 ascending rates; the final 60 is an int literal that the compiler converts to 60.0 in
        /// this double array.
        /// </summary>
        public static double[] BindableFrameRates = new double[] { 1.0, 6.0, 6.25, 7.5, 10.0, 12.0, 12.5, 15.0, 23.976, 24.0, 25.0, 29.97, 30.0, 50.0, 59.94, 60 };
        //All frame rates for DNXHR
        public static double[] DNXHRFrameRates = new double[] { 1.0, 6.0, 6.25, 7.5, 10.0, 12.0, 12.5, 15.0, 23.976, 24.0, 25.0, 29.97, 30.0, 47.952, 48.0, 50.0, 59.94, 60 };
        /// <summary>
        /// Same eight rates as Jpeg2000FrameRates and Rdd25FrameRates, yet each is a separate
        /// array, so changing one leaves the others as they are.
        /// </summary>
        public static double[] Mpeg2FrameRates = new double[] { 23.976, 24.0, 25.0, 29.97, 30.0, 50.0, 59.94, 60 };
        public static double[] Jpeg2000FrameRates = new double[] { 23.976, 24.0, 25.0, 29.97, 30.0, 50.0, 59.94, 60 };
        /// <summary>
        /// The first 23 entries of AacTargetBitRates, stopping at 512.
        /// </summary>
        public static int[] OpusTargetBitRates = new int[] { 8, 12, 16, 20, 24, 28, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384, 448, 512 };
        public static int[] DTSHDBitRates = new int[] { 255, 384, 768 };
        public static int[] DTSXBitRates = new int[] { 160, 192, 224, 256, 288, 320, 384, 448 };
        /// <summary>
        /// Five ascending entries; like the bit-rate tables, no unit is given here.
        /// </summary>
        public static int[] OpusSampleRates = new int[] { 8, 12, 16, 24, 48 };
        public static double[] Rdd25FrameRates = new double[] { 23.976, 24.0, 25.0, 29.97, 30.0, 50.0, 59.94, 60 };
        #endregion

        /// <summary>
        /// Value type that pairs an identifier and display name with two window sizes; its default
        /// value has an empty Guid, a null name and zero sizes.
        /// </summary>
        public struct GopStructure
        {
            public Guid Identifier;
            public string Name;
            public int WindowSize;
            public int SubWindowSize;

            /// <summary>
            /// Assigns all four fields with no checks, so zero or negative window sizes are stored
            /// as given.
            /// </summary>
            public GopStructure(Guid identifier, string name, int windowSize, int subWindowSize)
            {
                this.Name = name;
                this.Identifier = identifier;
                this.WindowSize = windowSize;
                this.SubWindowSize = subWindowSize;
            }
        }

        #region Enums
        /// <summary>
        /// The numbers 2, 5 and 133 are explicit and not contiguous, so casting any other integer
        /// yields a value with no named member and no XML label.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum AacObjectType
        {
            [XmlEnum("Low Complexity (LC)")]
            LowComplexity = 2,
            [XmlEnum("High Efficiency (HE v1)")]
            HighEfficiencyV1 = 5,
            [XmlEnum("High Efficiency (HE v2)")]
            HighEfficiencyV2 = 133
        }

        /// <summary>
        /// Values run 1 through 7 with no gaps; Surround8 is 7, so the number in a member name is
        /// not its value.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum AacChannelConfiguration
        {
            [XmlEnum("Mono")]
            Mono = 1,
            [XmlEnum("Stereo")]
            Stereo = 2,
            [XmlEnum("3.0 (C L R)")]
            Surround3 = 3,
            [XmlEnum("3/1 (C L R BC)")]
            Surround4 = 4,
            [XmlEnum("3/2 (C L R BL BR)")]
            Surround5 = 5,
            [XmlEnum("5.1 (C L R BL BR LFE)")]
            Surround6 = 6,
            [XmlEnum("7.1 (C L R SL SR BL BR LFE)")]
            Surround8 = 7,
        }

        /// <summary>
        /// Its single member Stereo has the value 2, the same as Stereo in AacChannelConfiguration,
        /// so an integer cast between the two keeps its meaning.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum AacChannelConfiguration_HEV2
        {
            [XmlEnum("Stereo")]
            Stereo = 2,
        }

        /// <summary>
        /// Mono = 1 and Stereo = 2 match AacChannelConfiguration, so either value casts across
        /// unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum AacChannelConfiguration_Restricted
        {
            [XmlEnum("Mono")]
            Mono = 1,
            [XmlEnum("Stereo")]
            Stereo = 2,
        }

        /// <summary>
        /// EC3 is 0, so default(Ac3Profile) and an uninitialized field mean EAC-3, not AC-3.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3Profile
        {
            [XmlEnum("Dolby Digital Plus (EAC-3)")]
            EC3 = 0,
            [XmlEnum("Dolby Digital (AC-3)")]
            AC3 = 1
        }

        /// <summary>
        /// Byte order written by the Ec3 compressor. Only MXF is set; other codecs keep the
        /// compressor's default order (0).
        /// </summary>
        public enum Ac3ByteOrder
        {
            MXF = 1
        }

        /// <summary>
        /// Eight contiguous values, 0 to 7, each with its own label.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3BitstreamMode
        {
            [XmlEnum("Complete main")]
            CM = 0,
            [XmlEnum("Music and effects")]
            ME = 1,
            [XmlEnum("Visually impaired")]
            VI = 2,
            [XmlEnum("Hearing impaired")]
            HI = 3,
            [XmlEnum("Dialogue")]
            D = 4,
            [XmlEnum("Commentary")]
            C = 5,
            [XmlEnum("Emergency")]
            E = 6,
            [XmlEnum("Karaoke / Voice over")]
            VO = 7,
        }
        /// <summary>
        /// Values 0 to 2; Minus6 is 2 here but 1 in Ac3SurroundMixLevel, so convert between these
        /// enums by name, never by number.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3CenterMixLevel
        {
            [XmlEnum("0.707 (-3.0 dB)")]
            Minus3 = 0,
            [XmlEnum("0.595 (-4.5 dB)")]
            Minus4 = 1,
            [XmlEnum("0.500 (-6.0 dB)")]
            Minus6 = 2,
        }

        /// <summary>
        /// Pairs differ by LFE in the low bit: 6/7, 8/9, 10/11, 12/13, 14/15 and 0x2A/0x2B (42/43)
        /// are the same layout without and with LFE. DualChannel 0, Mono 2 and Stereo 4 have no LFE
        /// partner.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3ChannelConfiguration
        {
            [XmlEnum("1+1")]
            DualChannel = 0,
            [XmlEnum("Mono (C1)")]
            Mono = 2,
            [XmlEnum("Stereo (L R)")]
            Stereo = 4,
            [XmlEnum("3.0 (L R C)")]
            Surround3_0 = 6,
            [XmlEnum("3.0 (L R C Lfe)")]
            Surround3_0_LFE = 7,
            [XmlEnum("2/1 (L R BC)")]
            Surround2_1 = 8,
            [XmlEnum("2/1 (L R Lfe BC)")]
            Surround2_1_LFE = 9,
            [XmlEnum("3/1 (L R C BC)")]
            Surround3_1 = 10,
            [XmlEnum("3/1 (L R C Lfe BC)")]
            Surround3_1_LFE = 11,
            [XmlEnum("2/2 (L R BL BR)")]
            Surround2_2 = 12,
            [XmlEnum("4.1 (L R BL BR Lfe)")]
            Surround4_1 = 13,
            [XmlEnum("5.0 (L R C BL BR)")]
            Surround5_0 = 14,
            [XmlEnum("5.1 (L R C BL BR Lfe)")]
            Surround5_1 = 15,
            [XmlEnum("7.0 (L R C SL SR BL BR)")]
            Surround7_0 = 0x2A,
            [XmlEnum("7.1 (L R C SL SR BL BR Lfe)")]
            Surround7_1 = 0x2B
        }

        /// <summary>
        /// Uses the same numbers 0 to 15 as Ac3ChannelConfiguration but has no 7.0 or 7.1 members,
        /// and several labels order channels differently, such as "3.0 (L C R)" versus "3.0 (L R
        /// C)". XML written with one enum's labels is therefore not always recognized by the other.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3OldChannelConfiguration
        {
            [XmlEnum("1+1")]
            DualChannel = 0,
            [XmlEnum("Mono (C1)")]
            Mono = 2,
            [XmlEnum("Stereo (L R)")]
            Stereo = 4,
            [XmlEnum("3.0 (L C R)")]
            Surround3_0 = 6,
            [XmlEnum("3.0 (L R C Lfe)")]
            Surround3_0_LFE = 7,
            [XmlEnum("2/1 (L R BC)")]
            Surround2_1 = 8,
            [XmlEnum("2/1 (L R Lfe BC)")]
            Surround2_1_LFE = 9,
            [XmlEnum("3/1 (L C R BC)")]
            Surround3_1 = 10,
            [XmlEnum("3/1 (L R C Lfe BC)")]
            Surround3_1_LFE = 11,
            [XmlEnum("2/2 (L R BL BR)")]
            Surround2_2 = 12,
            [XmlEnum("4.1 (L R BL BR LFE)")]
            Surround4_1 = 13,
            [XmlEnum("5.0 (L C R BL BR)")]
            Surround5_0 = 14,
            [XmlEnum("5.1 (L C R BL BR LFE)")]
            Surround5_1 = 15
        }

        /// <summary>
        /// Zero has the value 2 and is labelled 0.000, so the numbers are not the gains.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3SurroundMixLevel
        {
            [XmlEnum("0.707 (-3.0 dB)")]
            Minus3 = 0,
            [XmlEnum("0.500 (-6.0 dB)")]
            Minus6 = 1,
            [XmlEnum("0.000 (-0.0 dB)")]
            Zero = 2,
        }

        /// <summary>
        /// NotIndicated is 0 and so is the default.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3RoomType
        {
            [XmlEnum("Not Indicated")]
            NotIndicated = 0,
            [XmlEnum("Large Room")]
            LargeRoom = 1,
            [XmlEnum("Small Room")]
            SmallRoom = 2,
        }

        /// <summary>
        /// Same 0/1/2 shape as Ac3SurroundExMode: 0 not indicated, 1 off, 2 on.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3DolbySurroundMode
        {

            [XmlEnum("Not indicated")]
            NotIndicated = 0,

            [XmlEnum("Not Surround encoded")]
            Disabled = 1,

            [XmlEnum("Surround encoded")]
            Enabled = 2,

        }

        /// <summary>
        /// The labels differ from Ac3DolbySurroundMode, so the two enums cannot share XML text even
        /// though the numbers line up.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3SurroundExMode
        {

            [XmlEnum("Not indicated")]
            NotIndicated = 0,

            [XmlEnum("Not Dolby EX encoded")]
            Disabled = 1,

            [XmlEnum("Dolby EX encoded")]
            Enabled = 2,

        }

        /// <summary>
        /// Eight contiguous values from +3 dB down to silence at 7.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3LRCenterMixLevel
        {
            [XmlEnum("1.414 (3.0 dB)")]
            Plus3 = 0,
            [XmlEnum("1.189 (1.5 dB)")]
            Plus1_5 = 1,
            [XmlEnum("1.000 (0 dB)")]
            Plus1 = 2,
            [XmlEnum("0.841 (-1.5 dB)")]
            Minus1_5 = 3,
            [XmlEnum("0.707 (-3.0 dB)")]
            Minus3 = 4,
            [XmlEnum("0.595 (-4.5 dB)")]
            Minus4_5 = 5,
            [XmlEnum("0.500 (-6.0 dB)")]
            Minus6 = 6,
            [XmlEnum("0.0 (-inf dB)")]
            MinusInf = 7,
        }

        /// <summary>
        /// Starts at 3, and members 3 to 7 carry the same numbers and labels as
        /// Ac3LRCenterMixLevel, so those cast across directly. Values 0 to 2, including the default
        /// 0, have no member here.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3LRSurroundMixLevel
        {
            [XmlEnum("0.841 (-1.5 dB)")]
            Minus1_5 = 3,
            [XmlEnum("0.707 (-3.0 dB)")]
            Minus3 = 4,
            [XmlEnum("0.595 (-4.5 dB)")]
            Minus4_5 = 5,
            [XmlEnum("0.500 (-6.0 dB)")]
            Minus6 = 6,
            [XmlEnum("0.0 (-inf dB)")]
            MinusInf = 7,
        }

        /// <summary>
        /// NotIndicated is 0, so an unset preference reads as not indicated.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3StereoDownmixPreference
        {
            [XmlEnum("Not indicated")]
            NotIndicated = 0,

            [XmlEnum("Dolby Surround (Lt/Rt Legacy)")]
            ProLogic = 1,

            [XmlEnum("Stereo Lo/Ro")]
            Stereo = 2,
        }

        /// <summary>
        /// Standard is 0 and therefore the default.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3AnalogToDigitalConverterType
        {
            [XmlEnum("Standard")]
            Standard = 0,
            [XmlEnum("HDCD")]
            HDCD = 1,
        }

        /// <summary>
        /// None is 0, so the default applies no compression profile.
        /// </summary>
        [SuppressMessage("Microsoft.ReliabilityMessage", "CA1816: RequestCultureInfo", Justification = "providing enumeration values - does not use cultured values anywhere")]
        public enum Ac3CompressionProfile
        {
            [XmlEnum("None")]
            None = 0,
            [XmlEnum("Film Standard")]
            FilmStandard = 1,
            [XmlEnum("Film Light")]
            FilmLight = 2,
            [XmlEnum("Music Standard")]
            MusicStandard = 3,
            [XmlEnum("Music Light")]
            MusicLight = 4,
            [XmlEnum("Speech")]
            Speech = 5,
        }

        /// <summary>
        /// Empty attribute class with no AttributeUsage, so it can be applied to any target; it
        /// carries no data and acts only where code checks for its presence.
        /// </summary>
        public class InvisisbleEntry : Attribute { }

        /// <summary>
        /// Same shape as InvisisbleEntry: a marker with no members and default attribute usage.
        /// </summary>
        public class ExcludeAttrib : Attribute { }
        #endregion

        #region Accelerated JPEG2000 Read Enumerations
        /// <summary>
        /// Zero means all available devices, so the default selects every device; the labels "1"
        /// and "2" are the serialized text.
        /// </summary>
        public enum AcceleratedJPEG2000NumberOfDevices
        {
            [XmlEnum("All Available")]
            JPEG2000_All_Devices = 0,
            [XmlEnum("1")]
            JPEG2000_1_Device = 1,
            [XmlEnum("2")]
            JPEG2000_2_Devices = 2,
        }

        /// <summary>
        /// Starts at 1, so default(AcceleratedJPEG2000PixelFormat), which is 0, matches no named
        /// format.
        /// </summary>
        public enum AcceleratedJPEG2000PixelFormat
        {
            [XmlEnum("YUV 4:2:2 8bit")]
            YUV422_8bit = 1,
            [XmlEnum("YUV 4:2:2 10bit")]
            YUV422_10bit = 2,
            [XmlEnum("RGB 4:4:4 8bit")]
            RGB444_8bit = 3,
        }

        #endregion
    }
}
