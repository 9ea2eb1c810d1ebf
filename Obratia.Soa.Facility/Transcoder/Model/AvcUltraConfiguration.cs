/*
 * Turns an AVC-Ultra profile choice into concrete encoder settings. The constructors scan
 * vocabulary parameters for up to eight profile identifiers and store each match in its own
 * nullable field. Every query then derives its answer from whichever field is set: output format,
 * width, height, frame rate, field order, constraint class or uncompressed input layout. The
 * width, height, frame rate, field order and constraint queries test the fields in one fixed
 * order: intra 2k 4:2:2, intra 4k 4:2:2, intra 2k 4:4:4, intra 4k 4:4:4, then long-GOP 50, 25, 12
 * and 6. CreateCompressor ties these together by building the H.264 compressor, applying the
 * derived constraint and output format, starting it and copying its output properties onto each
 * output stream.
 */
using System;
using System.Collections.Generic;
using Obratia.Soa.Vocabulary;
using Obratia.Dib;

using VideoProperty = Obratia.Dib.CodeBookProperty.NabletH264Compressor;
using VocabularyParameter = Obratia.Soa.Vocabulary.Parameter;
using VocabularyFilter = Obratia.Soa.Vocabulary.Filter;
using VocabularyAssembleFilter = Obratia.Soa.Vocabulary.AssembleFilter;
using VocabularyParameterSetCollection = Obratia.Soa.Vocabulary.ParameterSetCollection;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Adds AVC-Ultra profile handling on top of the shared video transcoder configuration. The
    /// base class receives all filters, assemble filters, parameter set collections and parameters
    /// unchanged. This class only parses the profile fields and answers profile-driven questions
    /// from them.
    /// </summary>
    public class AvcUltraConfiguration : VideoTranscoderConfiguration
    {
        /// <summary>
        /// Each field stays null unless a constructor found the matching profile identifier.
        /// Nothing here stops several fields being set at once; in that case each query's test
        /// order decides which one counts. For example, with both profileIntra4k422 and
        /// profileLongG25 set, GetWidthPixels answers from the 4k field, while IsLongGop is still
        /// true and GetFormat returns H264.
        /// </summary>
        Capability.AvcUltraIntra2k422Profiles? profileIntra2k422;
        Capability.AvcUltraIntra4k422Profiles? profileIntra4k422;
        Capability.AvcUltraIntra2k444Profiles? profileIntra2k444;
        Capability.AvcUltraIntra4k444Profiles? profileIntra4k444;
        Capability.AvcUltraLongG50Profiles? profileLongG50;
        Capability.AvcUltraLongG25Profiles? profileLongG25;
        Capability.AvcUltraLongG12Profiles? profileLongG12;
        Capability.AvcUltraLongG6Profiles? profileLongG6;

        /// <summary>
        /// Reads profiles from the same parameter list that is handed to the base. Identifiers that
        /// match none of the eight profile constants are skipped here and left to the base. If one
        /// identifier appears twice, the later parameter overwrites the earlier one, because each
        /// match simply assigns its field. Converting the parameter to the enum is left entirely to
        /// EnumUtils.Parse.
        /// </summary>
        public AvcUltraConfiguration(IEnumerable<VocabularyFilter> filters,
                                     IEnumerable<VocabularyAssembleFilter> assembleFilters,
                                     IEnumerable<VocabularyParameterSetCollection> parameterSetCollections,
                                     IEnumerable<VocabularyParameter> parameters,
                                     TranscoderConfiguration.InitInfo initInfo = null)
            : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {
            foreach (VocabularyParameter param in parameters)
            {
                // The else-if chain means one parameter sets at most one field: testing stops at
                // the first identifier that matches.
                if (param.Identifier == Vocabulary.AvcUltraIntra2k422VideoProfile)
                    profileIntra2k422 = EnumUtils.Parse<Capability.AvcUltraIntra2k422Profiles>(param);
                else if (param.Identifier == Vocabulary.AvcUltraIntra4k422VideoProfile)
                    profileIntra4k422 = EnumUtils.Parse<Capability.AvcUltraIntra4k422Profiles>(param);
                else if (param.Identifier == Vocabulary.AvcUltraIntra2k444VideoProfile)
                    profileIntra2k444 = EnumUtils.Parse<Capability.AvcUltraIntra2k444Profiles>(param);
                else if (param.Identifier == Vocabulary.AvcUltraIntra4k444VideoProfile)
                    profileIntra4k444 = EnumUtils.Parse<Capability.AvcUltraIntra4k444Profiles>(param);
                else if (param.Identifier == Vocabulary.AvcUltraLongG50VideoProfile)
                    profileLongG50 = EnumUtils.Parse<Capability.AvcUltraLongG50Profiles>(param);
                else if (param.Identifier == Vocabulary.AvcUltraLongG25VideoProfile)
                    profileLongG25 = EnumUtils.Parse<Capability.AvcUltraLongG25Profiles>(param);
                else if (param.Identifier == Vocabulary.AvcUltraLongG12VideoProfile)
                    profileLongG12 = EnumUtils.Parse<Capability.AvcUltraLongG12Profiles>(param);
                else if (param.Identifier == Vocabulary.AvcUltraLongG6VideoProfile)
                    profileLongG6 = EnumUtils.Parse<Capability.AvcUltraLongG6Profiles>(param);
            }
        }

        /// <summary>
        /// Differs from the first constructor only in where profiles come from. The base still
        /// receives parameters, but profile identifiers are read from codec.Parameters alone. A
        /// profile placed only in parameters is therefore ignored by this overload.
        /// </summary>
        public AvcUltraConfiguration(IEnumerable<VocabularyFilter> filters,
                                     IEnumerable<VocabularyAssembleFilter> assembleFilters,
                                     IEnumerable<VocabularyParameterSetCollection> parameterSetCollections,
                                     IEnumerable<VocabularyParameter> parameters,
                                     Obratia.Soa.Vocabulary.Codec codec,
                                     TranscoderConfiguration.InitInfo initInfo = null)
            : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {
            // A null codec is accepted and leaves every profile field null. The object is still
            // built, but the later queries then fall back to their error results, and GetFormat
            // falls back to AVCIntraVBR.
            if (codec != null)
            {
                // Same matching rules as the first constructor: the last occurrence of an
                // identifier wins, and identifiers outside the eight profiles are ignored.
                foreach (VocabularyParameter param in codec.Parameters)
                {
                    if (param.Identifier == Vocabulary.AvcUltraIntra2k422VideoProfile)
                        profileIntra2k422 = EnumUtils.Parse<Capability.AvcUltraIntra2k422Profiles>(param);
                    else if (param.Identifier == Vocabulary.AvcUltraIntra4k422VideoProfile)
                        profileIntra4k422 = EnumUtils.Parse<Capability.AvcUltraIntra4k422Profiles>(param);
                    else if (param.Identifier == Vocabulary.AvcUltraIntra2k444VideoProfile)
                        profileIntra2k444 = EnumUtils.Parse<Capability.AvcUltraIntra2k444Profiles>(param);
                    else if (param.Identifier == Vocabulary.AvcUltraIntra4k444VideoProfile)
                        profileIntra4k444 = EnumUtils.Parse<Capability.AvcUltraIntra4k444Profiles>(param);
                    else if (param.Identifier == Vocabulary.AvcUltraLongG50VideoProfile)
                        profileLongG50 = EnumUtils.Parse<Capability.AvcUltraLongG50Profiles>(param);
                    else if (param.Identifier == Vocabulary.AvcUltraLongG25VideoProfile)
                        profileLongG25 = EnumUtils.Parse<Capability.AvcUltraLongG25Profiles>(param);
                    else if (param.Identifier == Vocabulary.AvcUltraLongG12VideoProfile)
                        profileLongG12 = EnumUtils.Parse<Capability.AvcUltraLongG12Profiles>(param);
                    else if (param.Identifier == Vocabulary.AvcUltraLongG6VideoProfile)
                        profileLongG6 = EnumUtils.Parse<Capability.AvcUltraLongG6Profiles>(param);
                }
            }
        }

        /// <summary>
        /// Maps the profile to the compressor's output format code. Only the intra 2k 4:2:2 profile
        /// is resolved to a per-raster, per-rate code. Any long-GOP profile gives the generic H264
        /// code. Everything else gives AVCIntraVBR: the intra 4k 4:2:2 profile, both 4:4:4
        /// profiles, and no profile at all. The final return of 0 is reached only when
        /// profileIntra2k422 holds a value that none of its cases lists.
        /// </summary>
        uint GetFormat()
        {
            if (profileIntra2k422.HasValue)
            {
                // Each raster splits its rates into two groups. For example, _720p_25 and _720p_50
                // both give AVCIntra100_720p50, while the 23.98, 29.97 and 59.94 variants all give
                // AVCIntra100_720p60.
                switch (profileIntra2k422)
                {
                    case Capability.AvcUltraIntra2k422Profiles._720p_25:
                    case Capability.AvcUltraIntra2k422Profiles._720p_50:
                        return VideoFormat.AVCIntra100_720p50;

                    case Capability.AvcUltraIntra2k422Profiles._720p_23_98:
                    case Capability.AvcUltraIntra2k422Profiles._720p_29_97:
                    case Capability.AvcUltraIntra2k422Profiles._720p_59_94:
                        return VideoFormat.AVCIntra100_720p60;

                    // Interlaced 1080 lines map one-to-one: the 50 name to the i50 code and the
                    // 59.94 name to the i60 code.
                    case Capability.AvcUltraIntra2k422Profiles._1080i_50:
                        return VideoFormat.AVCIntra100_1080i50;

                    case Capability.AvcUltraIntra2k422Profiles._1080i_59_94:
                        return VideoFormat.AVCIntra100_1080i60;

                    // The progressive 1080 rows follow the same two-way split. _1080p_25 and
                    // _1080p_50 give AVCIntra100_1080p25, and the three 1000/1001-rate variants
                    // give AVCIntra100_1080p30.
                    case Capability.AvcUltraIntra2k422Profiles._1080p_25:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_50:
                        return VideoFormat.AVCIntra100_1080p25;

                    case Capability.AvcUltraIntra2k422Profiles._1080p_23_98:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_29_97:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_59_94:
                        return VideoFormat.AVCIntra100_1080p30;
                }
            }
            else if (IsLongGop())
                return VideoFormat.H264;
            else
                return VideoFormat.AVCIntraVBR;
            return 0;
        }

        /// <summary>
        /// Looks only at the four long-GOP fields; the intra fields play no part. It returns true
        /// as soon as any long-GOP identifier was parsed, whatever its value.
        /// </summary>
        bool IsLongGop()
        {
            return profileLongG6 != null || profileLongG12 != null || profileLongG25 != null || profileLongG50 != null;
        }

        /// <summary>
        /// Returns the horizontal size implied by the first profile field that produces a match,
        /// checked in the fixed order. A set field whose value is not among its cases does not end
        /// the search: control falls out of that switch and the next field is tried. For example,
        /// profileIntra2k444 = _2048x1080p_24, with both 4:2:2 fields null, skips the first two
        /// blocks and returns 2048. If nothing matches, it writes to the console and returns 0.
        /// </summary>
        public int GetWidthPixels()
        {
            uint format = GetFormat();
            if (profileIntra2k422.HasValue)
            {
                switch (profileIntra2k422)
                {
                    // Width follows the raster: every 720-line variant here is 1280 wide, and
                    // every 1080-line variant, interlaced or progressive, is 1920 wide.
                    case Capability.AvcUltraIntra2k422Profiles._720p_23_98:
                    case Capability.AvcUltraIntra2k422Profiles._720p_25:
                    case Capability.AvcUltraIntra2k422Profiles._720p_29_97:
                    case Capability.AvcUltraIntra2k422Profiles._720p_50:
                    case Capability.AvcUltraIntra2k422Profiles._720p_59_94:
                        return 1280;

                    case Capability.AvcUltraIntra2k422Profiles._1080i_50:
                    case Capability.AvcUltraIntra2k422Profiles._1080i_59_94:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_23_98:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_25:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_29_97:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_50:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_59_94:
                        return 1920;
                }
            }
            // The 4k and 4:4:4 enum names carry the width in the name itself. The result is read
            // from it: 3840 or 4096 for the 2160-line profiles.
            if (profileIntra4k422.HasValue)
            {
                switch (profileIntra4k422)
                {
                    case Capability.AvcUltraIntra4k422Profiles._3840x2160p_23_98:
                    case Capability.AvcUltraIntra4k422Profiles._3840x2160p_25:
                    case Capability.AvcUltraIntra4k422Profiles._3840x2160p_29_97:
                    case Capability.AvcUltraIntra4k422Profiles._3840x2160p_50:
                    case Capability.AvcUltraIntra4k422Profiles._3840x2160p_59_94:
                        return 3840;

                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_23_98:
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_24:
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_25:
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_29_97:
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_50:
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_59_94:
                        return 4096;
                }
            }
            // The intra 2k 4:4:4 names likewise carry their width, giving 1920 or 2048 for the
            // 1080-line rasters.
            if (profileIntra2k444.HasValue)
            {
                switch (profileIntra2k444)
                {
                    case Capability.AvcUltraIntra2k444Profiles._1920x1080p_23_98:
                    case Capability.AvcUltraIntra2k444Profiles._1920x1080p_25:
                    case Capability.AvcUltraIntra2k444Profiles._1920x1080p_29_97:
                    case Capability.AvcUltraIntra2k444Profiles._1920x1080p_50:
                    case Capability.AvcUltraIntra2k444Profiles._1920x1080p_59_94:
                        return 1920;

                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_23_98:
                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_24:
                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_25:
                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_29_97:
                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_50:
                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_59_94:
                        return 2048;
                }
            }
            // This switch lists only the 23.98, 25, 29.97 and, for 4096, 24 variants. Any other
            // value of this field falls through to the long-GOP checks and, if none of those is
            // set, to the zero result.
            if (profileIntra4k444.HasValue)
            {
                switch (profileIntra4k444)
                {
                    case Capability.AvcUltraIntra4k444Profiles._3840x2160p_23_98:
                    case Capability.AvcUltraIntra4k444Profiles._3840x2160p_25:
                    case Capability.AvcUltraIntra4k444Profiles._3840x2160p_29_97:
                        return 3840;

                    case Capability.AvcUltraIntra4k444Profiles._4096x2160p_23_98:
                    case Capability.AvcUltraIntra4k444Profiles._4096x2160p_24:
                    case Capability.AvcUltraIntra4k444Profiles._4096x2160p_25:
                    case Capability.AvcUltraIntra4k444Profiles._4096x2160p_29_97:
                        return 4096;
                }
            }
            // The long-GOP blocks use the same 1280/1920 split by raster. They are consulted only
            // when no intra field has produced a width, and are tried from 50 down to 6.
            if (profileLongG50.HasValue)
            {
                switch (profileLongG50)
                {
                    case Capability.AvcUltraLongG50Profiles._720p_50:
                    case Capability.AvcUltraLongG50Profiles._720p_59_94:
                        return 1280;

                    case Capability.AvcUltraLongG50Profiles._1080i_50:
                    case Capability.AvcUltraLongG50Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG50Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG50Profiles._1080p_25:
                    case Capability.AvcUltraLongG50Profiles._1080p_29_97:
                        return 1920;
                }
            }
            // Same mapping as the 50 block, with 1080p_50 and 1080p_59_94 also listed for this
            // field.
            if (profileLongG25.HasValue)
            {
                switch (profileLongG25)
                {
                    case Capability.AvcUltraLongG25Profiles._720p_50:
                    case Capability.AvcUltraLongG25Profiles._720p_59_94:
                        return 1280;

                    case Capability.AvcUltraLongG25Profiles._1080i_50:
                    case Capability.AvcUltraLongG25Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG25Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG25Profiles._1080p_25:
                    case Capability.AvcUltraLongG25Profiles._1080p_29_97:
                    case Capability.AvcUltraLongG25Profiles._1080p_50:
                    case Capability.AvcUltraLongG25Profiles._1080p_59_94:
                        return 1920;
                }
            }
            if (profileLongG12.HasValue)
            {
                switch (profileLongG12)
                {
                    case Capability.AvcUltraLongG12Profiles._720p_50:
                    case Capability.AvcUltraLongG12Profiles._720p_59_94:
                        return 1280;

                    case Capability.AvcUltraLongG12Profiles._1080i_50:
                    case Capability.AvcUltraLongG12Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG12Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG12Profiles._1080p_25:
                    case Capability.AvcUltraLongG12Profiles._1080p_29_97:
                    case Capability.AvcUltraLongG12Profiles._1080p_50:
                    case Capability.AvcUltraLongG12Profiles._1080p_59_94:
                        return 1920;
                }
            }
            if (profileLongG6.HasValue)
            {
                switch (profileLongG6)
                {
                    case Capability.AvcUltraLongG6Profiles._720p_50:
                    case Capability.AvcUltraLongG6Profiles._720p_59_94:
                        return 1280;

                    case Capability.AvcUltraLongG6Profiles._1080i_50:
                    case Capability.AvcUltraLongG6Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG6Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG6Profiles._1080p_25:
                    case Capability.AvcUltraLongG6Profiles._1080p_29_97:
                    case Capability.AvcUltraLongG6Profiles._1080p_50:
                    case Capability.AvcUltraLongG6Profiles._1080p_59_94:
                        return 1920;
                }
            }
            // Reached both when every field is null and when the set fields hold values with no
            // case above. The caller receives 0 either way.
            Console.WriteLine("ERROR! AvcUltraConfiguration::GetWidthPixels() - no profile value has been set.\n");
            return 0;
        }

        /// <summary>
        /// Mirrors GetWidthPixels in test order and in falling through to the next field on an
        /// unlisted value. The intra 4k fields and the intra 2k 4:4:4 field need no switch, because
        /// all their values share one height.
        /// </summary>
        public int GetHeightPixels()
        {
            uint format = GetFormat();
            if (profileIntra2k422.HasValue)
            {
                switch (profileIntra2k422)
                {
                    case Capability.AvcUltraIntra2k422Profiles._720p_23_98:
                    case Capability.AvcUltraIntra2k422Profiles._720p_25:
                    case Capability.AvcUltraIntra2k422Profiles._720p_29_97:
                    case Capability.AvcUltraIntra2k422Profiles._720p_50:
                    case Capability.AvcUltraIntra2k422Profiles._720p_59_94:
                        return 720;

                    case Capability.AvcUltraIntra2k422Profiles._1080i_50:
                    case Capability.AvcUltraIntra2k422Profiles._1080i_59_94:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_23_98:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_25:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_29_97:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_50:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_59_94:
                        return 1080;
                }
            }
            // Any value of the intra 4k 4:2:2 field gives 2160 without inspecting the value. This
            // also ends the search, so the long-GOP fields are never consulted once this field is
            // set.
            if (profileIntra4k422.HasValue)
                return 2160;
            // Every intra 2k 4:4:4 name is a 1080-line raster, so 1080 is returned for any value.
            if (profileIntra2k444.HasValue)
                return 1080;
            if (profileIntra4k444.HasValue)
                return 2160;
            // From here on, as in the intra 2k 4:2:2 block, a value that is not listed falls
            // through to the next field rather than ending the search.
            if (profileLongG50.HasValue)
            {
                switch (profileLongG50)
                {
                    case Capability.AvcUltraLongG50Profiles._720p_50:
                    case Capability.AvcUltraLongG50Profiles._720p_59_94:
                        return 720;

                    case Capability.AvcUltraLongG50Profiles._1080i_50:
                    case Capability.AvcUltraLongG50Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG50Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG50Profiles._1080p_25:
                    case Capability.AvcUltraLongG50Profiles._1080p_29_97:
                        return 1080;
                }
            }
            if (profileLongG25.HasValue)
            {
                switch (profileLongG25)
                {
                    case Capability.AvcUltraLongG25Profiles._720p_50:
                    case Capability.AvcUltraLongG25Profiles._720p_59_94:
                        return 720;

                    case Capability.AvcUltraLongG25Profiles._1080i_50:
                    case Capability.AvcUltraLongG25Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG25Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG25Profiles._1080p_25:
                    case Capability.AvcUltraLongG25Profiles._1080p_29_97:
                    case Capability.AvcUltraLongG25Profiles._1080p_50:
                    case Capability.AvcUltraLongG25Profiles._1080p_59_94:
                        return 1080;
                }
            }
            if (profileLongG12.HasValue)
            {
                switch (profileLongG12)
                {
                    case Capability.AvcUltraLongG12Profiles._720p_50:
                    case Capability.AvcUltraLongG12Profiles._720p_59_94:
                        return 720;

                    case Capability.AvcUltraLongG12Profiles._1080i_50:
                    case Capability.AvcUltraLongG12Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG12Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG12Profiles._1080p_25:
                    case Capability.AvcUltraLongG12Profiles._1080p_29_97:
                    case Capability.AvcUltraLongG12Profiles._1080p_50:
                    case Capability.AvcUltraLongG12Profiles._1080p_59_94:
                        return 1080;
                }
            }
            if (profileLongG6.HasValue)
            {
                switch (profileLongG6)
                {
                    case Capability.AvcUltraLongG6Profiles._720p_50:
                    case Capability.AvcUltraLongG6Profiles._720p_59_94:
                        return 720;

                    case Capability.AvcUltraLongG6Profiles._1080i_50:
                    case Capability.AvcUltraLongG6Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG6Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG6Profiles._1080p_25:
                    case Capability.AvcUltraLongG6Profiles._1080p_29_97:
                    case Capability.AvcUltraLongG6Profiles._1080p_50:
                    case Capability.AvcUltraLongG6Profiles._1080p_59_94:
                        return 1080;
                }
            }
            // Zero has the same meaning as in GetWidthPixels: no field produced a height.
            Console.WriteLine("ERROR! AvcUltraConfiguration::GetHeightPixels() - no profile value has been set.\n");
            return 0;
        }

        /// <summary>
        /// Returns frames per second as a double, taken from the rate in the profile name. Rates
        /// named 23.98, 29.97 and 59.94 are computed as 24, 30 and 60 times 1000/1001. For example,
        /// 30.0*1000.0/1001.0 = 29.97002997..., rather than the rounded figure in the name. It does
        /// not call GetFormat, and uses the same field order and fall-through as the size queries.
        /// </summary>
        public double GetFrameRateDouble()
        {
            if (profileIntra2k422.HasValue)
            {
                switch (profileIntra2k422)
                {
                    case Capability.AvcUltraIntra2k422Profiles._720p_50:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_50:
                        return 50.0;

                    // Interlaced names carry the field rate, so _1080i_50 joins the 25.0 group: 50
                    // fields per second make 25 frames. Likewise _1080i_59_94 further down gives
                    // 30000/1001, about 29.97 frames, not 59.94.
                    case Capability.AvcUltraIntra2k422Profiles._720p_25:
                    case Capability.AvcUltraIntra2k422Profiles._1080i_50:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_25:
                        return 25.0;

                    case Capability.AvcUltraIntra2k422Profiles._720p_59_94:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_59_94:
                        return 60.0*1000.0/1001.0;

                    case Capability.AvcUltraIntra2k422Profiles._720p_29_97:
                    case Capability.AvcUltraIntra2k422Profiles._1080i_59_94:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_29_97:
                        return 30.0*1000.0/1001.0;

                    case Capability.AvcUltraIntra2k422Profiles._720p_23_98:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_23_98:
                        return 24.0*1000.0/1001.0;
                }
            }
            // The 4k and 4:4:4 names end in the rate, so the 3840 and 4096 variants of one rate
            // always share a result.
            if (profileIntra4k422.HasValue)
            {
                switch (profileIntra4k422)
                {
                    case Capability.AvcUltraIntra4k422Profiles._3840x2160p_23_98:
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_23_98:
                        return 24.0*1000.0/1001.0;

                    // The integer 24 rate is kept apart from 23.98. Among these names it occurs
                    // only on the 4096-wide rasters and, for 2k 4:4:4, on the 2048-wide one.
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_24:
                        return 24.0;

                    case Capability.AvcUltraIntra4k422Profiles._3840x2160p_25:
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_25:
                        return 25.0;

                    case Capability.AvcUltraIntra4k422Profiles._3840x2160p_29_97:
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_29_97:
                        return 30.0*1000.0/1001.0;

                    case Capability.AvcUltraIntra4k422Profiles._3840x2160p_50:
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_50:
                        return 50.0;

                    case Capability.AvcUltraIntra4k422Profiles._3840x2160p_59_94:
                    case Capability.AvcUltraIntra4k422Profiles._4096x2160p_59_94:
                        return 60.0*1000.0/1001.0;
                }
            }
            if (profileIntra2k444.HasValue)
            {
                switch (profileIntra2k444)
                {
                    case Capability.AvcUltraIntra2k444Profiles._1920x1080p_23_98:
                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_23_98:
                        return 24.0*1000.0/1001.0;

                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_24:
                        return 24.0;

                    case Capability.AvcUltraIntra2k444Profiles._1920x1080p_25:
                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_25:
                        return 25.0;

                    case Capability.AvcUltraIntra2k444Profiles._1920x1080p_29_97:
                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_29_97:
                        return 30.0*1000.0/1001.0;

                    case Capability.AvcUltraIntra2k444Profiles._1920x1080p_50:
                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_50:
                        return 50.0;

                    case Capability.AvcUltraIntra2k444Profiles._1920x1080p_59_94:
                    case Capability.AvcUltraIntra2k444Profiles._2048x1080p_59_94:
                        return 60.0*1000.0/1001.0;
                }
            }
            // Only the 23.98, 24, 25 and 29.97 names are mapped for intra 4k 4:4:4. Any other
            // value falls on to the long-GOP fields.
            if (profileIntra4k444.HasValue)
            {
                switch (profileIntra4k444)
                {
                    case Capability.AvcUltraIntra4k444Profiles._3840x2160p_23_98:
                    case Capability.AvcUltraIntra4k444Profiles._4096x2160p_23_98:
                        return 24.0*1000.0/1001.0;

                    case Capability.AvcUltraIntra4k444Profiles._4096x2160p_24:
                        return 24.0;

                    case Capability.AvcUltraIntra4k444Profiles._3840x2160p_25:
                    case Capability.AvcUltraIntra4k444Profiles._4096x2160p_25:
                        return 25.0;

                    case Capability.AvcUltraIntra4k444Profiles._3840x2160p_29_97:
                    case Capability.AvcUltraIntra4k444Profiles._4096x2160p_29_97:
                        return 30.0*1000.0/1001.0;
                }
            }
            // The long-GOP switches halve interlaced names in the same way: _1080i_50 becomes
            // 25.0, and _1080i_59_94 becomes about 29.97.
            if (profileLongG50.HasValue)
            {
                switch (profileLongG50)
                {
                    case Capability.AvcUltraLongG50Profiles._1080p_23_98:
                        return 24.0*1000.0/1001.0;

                    case Capability.AvcUltraLongG50Profiles._1080i_50:
                    case Capability.AvcUltraLongG50Profiles._1080p_25:
                        return 25.0;

                    case Capability.AvcUltraLongG50Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG50Profiles._1080p_29_97:
                        return 30.0*1000.0/1001.0;

                    case Capability.AvcUltraLongG50Profiles._720p_50:
                        return 50.0;

                    case Capability.AvcUltraLongG50Profiles._720p_59_94:
                        return 60.0*1000.0/1001.0;
                }
            }
            if (profileLongG25.HasValue)
            {
                switch (profileLongG25)
                {
                    case Capability.AvcUltraLongG25Profiles._1080p_23_98:
                        return 24.0*1000.0/1001.0;
                    case Capability.AvcUltraLongG25Profiles._1080i_50:
                    case Capability.AvcUltraLongG25Profiles._1080p_25:
                        return 25.0;
                    case Capability.AvcUltraLongG25Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG25Profiles._1080p_29_97:
                        return 30.0*1000.0/1001.0;
                    case Capability.AvcUltraLongG25Profiles._720p_50:
                    case Capability.AvcUltraLongG25Profiles._1080p_50:
                        return 50.0;
                    case Capability.AvcUltraLongG25Profiles._720p_59_94:
                    case Capability.AvcUltraLongG25Profiles._1080p_59_94:
                        return 60.0*1000.0/1001.0;
                }
            }
            if (profileLongG12.HasValue)
            {
                switch (profileLongG12)
                {
                    case Capability.AvcUltraLongG12Profiles._1080p_23_98:
                        return 24.0*1000.0/1001.0;
                    case Capability.AvcUltraLongG12Profiles._1080i_50:
                    case Capability.AvcUltraLongG12Profiles._1080p_25:
                        return 25.0;
                    case Capability.AvcUltraLongG12Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG12Profiles._1080p_29_97:
                        return 30.0*1000.0/1001.0;
                    case Capability.AvcUltraLongG12Profiles._720p_50:
                    case Capability.AvcUltraLongG12Profiles._1080p_50:
                        return 50.0;
                    case Capability.AvcUltraLongG12Profiles._720p_59_94:
                    case Capability.AvcUltraLongG12Profiles._1080p_59_94:
                        return 60.0*1000.0/1001.0;
                }
            }
            if (profileLongG6.HasValue)
            {
                switch (profileLongG6)
                {
                    case Capability.AvcUltraLongG6Profiles._1080p_23_98:
                        return 24.0*1000.0/1001.0;
                    case Capability.AvcUltraLongG6Profiles._1080i_50:
                    case Capability.AvcUltraLongG6Profiles._1080p_25:
                        return 25.0;
                    case Capability.AvcUltraLongG6Profiles._1080i_59_94:
                    case Capability.AvcUltraLongG6Profiles._1080p_29_97:
                        return 30.0*1000.0/1001.0;
                    case Capability.AvcUltraLongG6Profiles._720p_50:
                    case Capability.AvcUltraLongG6Profiles._1080p_50:
                        return 50.0;
                    case Capability.AvcUltraLongG6Profiles._720p_59_94:
                    case Capability.AvcUltraLongG6Profiles._1080p_59_94:
                        return 60.0*1000.0/1001.0;
                }
            }
            // Zero here means no frame rate could be derived; it is not a usable rate.
            Console.WriteLine("ERROR! AvcUltraConfiguration::GetFrameRateDouble() - no profile value has been set.\n");
            return 0;
        }

        /// <summary>
        /// Derives field order from the profile. Names with an i raster give
        /// InterlacedUpperFieldFirst, and all other listed names give Progressive. The intra 4k
        /// 4:2:2 field and both 4:4:4 fields return Progressive for any value, because every one of
        /// their names is a progressive raster.
        /// </summary>
        public Capability.FrameType GetInterlaceMode()
        {
            uint format = GetFormat();
            if (profileIntra2k422.HasValue)
            {
                switch (profileIntra2k422)
                {
                    case Capability.AvcUltraIntra2k422Profiles._720p_23_98:
                    case Capability.AvcUltraIntra2k422Profiles._720p_25:
                    case Capability.AvcUltraIntra2k422Profiles._720p_29_97:
                    case Capability.AvcUltraIntra2k422Profiles._720p_50:
                    case Capability.AvcUltraIntra2k422Profiles._720p_59_94:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_23_98:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_25:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_29_97:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_50:
                    case Capability.AvcUltraIntra2k422Profiles._1080p_59_94:
                        return Capability.FrameType.Progressive;

                    case Capability.AvcUltraIntra2k422Profiles._1080i_50:
                    case Capability.AvcUltraIntra2k422Profiles._1080i_59_94:
                        return Capability.FrameType.InterlacedUpperFieldFirst;
                }
            }
            if (profileIntra4k422.HasValue)
                return Capability.FrameType.Progressive;

            if (profileIntra2k444.HasValue)
                return Capability.FrameType.Progressive;

            if (profileIntra4k444.HasValue)
                return Capability.FrameType.Progressive;

            // Each long-GOP field contributes the same split: the two 1080i names are upper field
            // first, and every 720p and 1080p name listed is progressive.
            if (profileLongG50.HasValue)
            {
                switch (profileLongG50)
                {
                    case Capability.AvcUltraLongG50Profiles._720p_50:
                    case Capability.AvcUltraLongG50Profiles._720p_59_94:
                    case Capability.AvcUltraLongG50Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG50Profiles._1080p_25:
                    case Capability.AvcUltraLongG50Profiles._1080p_29_97:
                        return Capability.FrameType.Progressive;

                    case Capability.AvcUltraLongG50Profiles._1080i_50:
                    case Capability.AvcUltraLongG50Profiles._1080i_59_94:
                        return Capability.FrameType.InterlacedUpperFieldFirst;
                }
            }
            if (profileLongG25.HasValue)
            {
                switch (profileLongG25)
                {
                    case Capability.AvcUltraLongG25Profiles._720p_50:
                    case Capability.AvcUltraLongG25Profiles._720p_59_94:
                    case Capability.AvcUltraLongG25Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG25Profiles._1080p_25:
                    case Capability.AvcUltraLongG25Profiles._1080p_29_97:
                    case Capability.AvcUltraLongG25Profiles._1080p_50:
                    case Capability.AvcUltraLongG25Profiles._1080p_59_94:
                        return Capability.FrameType.Progressive;

                    case Capability.AvcUltraLongG25Profiles._1080i_50:
                    case Capability.AvcUltraLongG25Profiles._1080i_59_94:
                        return Capability.FrameType.InterlacedUpperFieldFirst;
                }
            }
            if (profileLongG12.HasValue)
            {
                switch (profileLongG12)
                {
                    case Capability.AvcUltraLongG12Profiles._720p_50:
                    case Capability.AvcUltraLongG12Profiles._720p_59_94:
                    case Capability.AvcUltraLongG12Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG12Profiles._1080p_25:
                    case Capability.AvcUltraLongG12Profiles._1080p_29_97:
                    case Capability.AvcUltraLongG12Profiles._1080p_50:
                    case Capability.AvcUltraLongG12Profiles._1080p_59_94:
                        return Capability.FrameType.Progressive;

                    case Capability.AvcUltraLongG12Profiles._1080i_50:
                    case Capability.AvcUltraLongG12Profiles._1080i_59_94:
                        return Capability.FrameType.InterlacedUpperFieldFirst;
                }
            }
            if (profileLongG6.HasValue)
            {
                switch (profileLongG6)
                {
                    case Capability.AvcUltraLongG6Profiles._720p_50:
                    case Capability.AvcUltraLongG6Profiles._720p_59_94:
                    case Capability.AvcUltraLongG6Profiles._1080p_23_98:
                    case Capability.AvcUltraLongG6Profiles._1080p_25:
                    case Capability.AvcUltraLongG6Profiles._1080p_29_97:
                    case Capability.AvcUltraLongG6Profiles._1080p_50:
                    case Capability.AvcUltraLongG6Profiles._1080p_59_94:
                        return Capability.FrameType.Progressive;

                    case Capability.AvcUltraLongG6Profiles._1080i_50:
                    case Capability.AvcUltraLongG6Profiles._1080i_59_94:
                        return Capability.FrameType.InterlacedUpperFieldFirst;
                }
            }
            // With no match the method logs and returns default(Capability.FrameType), which is
            // the enum's zero value.
            Console.WriteLine("ERROR! AvcUltraConfiguration::GetInterlaceMode() - video profile is not specified.\n");
            return default(Capability.FrameType);
        }

        /// <summary>
        /// Independent of the profile fields: it returns AsEncoded whatever was parsed.
        /// </summary>
        public Capability.AspectRatio GetAspectRatio()
        {
            return Capability.AspectRatio.AsEncoded;
        }

        /// <summary>
        /// Chooses the constraint class that CreateCompressor writes into the
        /// VideoProperty.Constraint property. It looks only at which field is set, never at the
        /// profile value. The two 4:4:4 intra fields throw an Exception instead of returning, so a
        /// compressor cannot be created for a 4:4:4 profile. With no field set it logs and returns
        /// the enum's zero value.
        /// </summary>
        VideoProperty.ConstraintType GetConstraintClass()
        {
            if (profileIntra2k422.HasValue)
                return VideoProperty.ConstraintType.AVCIntra100_2k422;
            if (profileIntra4k422.HasValue)
                return VideoProperty.ConstraintType.AVCIntra100_4k422;
            // These throws come before the long-GOP checks, so a 4:4:4 field throws even when a
            // long-GOP field is also set.
            if (profileIntra2k444.HasValue)
            {
                throw new Exception("Avc Ultra Intra 2k 444 isn't supported.");
            }
            if (profileIntra4k444.HasValue)
            {
                throw new Exception("Avc Ultra Intra 4k 444 isn't supported.");
            }
            // Long-GOP classes are tried from 50 down to 6. For example, with both LongG25 and
            // LongG6 set, the result is LongGop25.
            if (profileLongG50.HasValue)
                return VideoProperty.ConstraintType.LongGop50;
            if (profileLongG25.HasValue)
                return VideoProperty.ConstraintType.LongGop25;
            if (profileLongG12.HasValue)
                return VideoProperty.ConstraintType.LongGop12;
            if (profileLongG6.HasValue)
                return VideoProperty.ConstraintType.LongGop6;
            Console.WriteLine("ERROR! AvcUltraConfiguration::GetConstraintClass() - Video Profile is not set.\n");
            return default(VideoProperty.ConstraintType);
        }

        /// <summary>
        /// Picks the raw frame layout named for the compressor's input, using its own test order.
        /// Either 4:4:4 intra field gives Planar444YUV_12L, checked first. Long-GOP 12 or 6 gives
        /// Planar420YUV. Every other case gives Planar422YUV_10L: intra 4:2:2, long-GOP 50 and 25,
        /// and no profile at all. For example, with a 4:4:4 field and LongG6 both set, the answer
        /// is Planar444YUV_12L.
        /// </summary>
        public override uint UncompressedFormat
        {
            get
            {
                if (profileIntra2k444.HasValue || profileIntra4k444.HasValue)
                    return VideoFormat.Planar444YUV_12L;
                if (profileLongG12.HasValue || profileLongG6.HasValue)
                    return VideoFormat.Planar420YUV;
                return VideoFormat.Planar422YUV_10L;
            }
        }

        /// <summary>
        /// Builds, configures and starts the compressor for this profile, then returns it as a
        /// media filter. Input properties, constraint and output format are all applied before
        /// Begin is called. Output properties are read from the compressor only after Begin reports
        /// success. A 4:4:4 profile makes GetConstraintClass throw before Begin, so no compressor
        /// is returned in that case.
        /// </summary>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            // create the ultra compressor
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.NabletH264Compressor);
            compressor.SetInputProperties(converterDestProperties);

            // Set the constraint type property.
            ((IProperties)compressor).SetProperty(VideoProperty.Constraint, (int)GetConstraintClass());

            // The output code comes from GetFormat. Intra 2k 4:2:2 gives a specific AVCIntra100
            // code, any long-GOP profile gives H264, and intra 4k 4:2:2 gives AVCIntraVBR.
            compressor.SetOutputFormat(GetFormat());
            Result result = compressor.Begin();
            // A failed Begin becomes an Exception when the result carries details, so the reason
            // reaches the caller. Without details the method returns null, and only the console
            // message records the failure. Callers therefore see either a thrown Exception or a
            // null return on failure.
            if (result.Failed())
            {
                Console.WriteLine("ERROR! AvcUltraConfiguration::CreateCompressor() - compressor.Begin() failed!\n");
                if (!string.IsNullOrEmpty(result.GetDetails()))
                    throw new Exception(result.GetDetails());
                return null;
            }

            // Each output stream's Properties is overwritten with the compressor's output
            // properties, and GetOutputProperties is called once per stream. An empty dictionary
            // assigns nothing, and the started compressor is still returned.
            foreach (KeyValuePair<Obratia.Soa.Vocabulary.Stream, StreamModel> kvp in outputStreams)
                kvp.Value.Properties = compressor.GetOutputProperties();
            return compressor;
        }
    }
}
