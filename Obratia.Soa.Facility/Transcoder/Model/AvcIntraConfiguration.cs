/*
 * Turns transcoder parameters into settings for an AVC-Intra HD video encode and builds the
 * matching compressor filter. A constructor scans either the plain parameter list or a codec's
 * parameter list for the profile, and the first one also reads the optional color settings. The
 * profile is the central piece of state. GetFormat maps it to an output VideoFormat code, and the
 * width, height, interlace, aspect-ratio and uncompressed-format answers come from that code,
 * while frame rate and constraint class are switched on the profile itself. CreateCompressor
 * applies any non-Auto color settings to the converter's destination properties, then builds,
 * configures and starts one of two compressor filters and copies its output properties onto each
 * output stream model. An unset or unmapped profile makes most getters log to the console and
 * return 0 rather than throw.
 */
using System;
using System.Collections.Generic;

using Obratia.Soa.Vocabulary;
using Obratia.Soa.Facility.Transcoder.Model;

using Obratia.Dib;
using static Obratia.Dib.CodeBookProperty;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Configuration specific to AvcIntraConfiguration Transcoder.
    /// </summary>
    public class AvcIntraConfiguration : VideoTranscoderConfiguration
    {
        // Input Properties    
        private System.Nullable<Capability.XavcHDIntraProfiles> avcIntraHdProfile = null;

        /// <summary>
        /// Set only by the first constructor, from a parameter whose Value must unbox to bool.
        /// </summary>
        private System.Nullable<bool> avcIntraConstrainedBytesPerGOP = null;

        ///  boolean for switching between compressors
        private bool useX264Compressor = true;	// true: Nablet H264 compressor,  false: Mainconcept h264 compressor

        // Optional Input Properties
        private ColorPrimaries colorPrimiaries = ColorPrimaries.Auto;
        /// <summary>
        /// Each color override starts at Auto. CreateCompressor writes a value onto the destination
        /// properties only when it differs from Auto, so Auto leaves those properties as they
        /// already are.
        /// </summary>
        private ColorTransferFunction colorTransferFunction = ColorTransferFunction.Auto;
        private ColorMatrix colorMatrix = ColorMatrix.Auto;

        /// <summary>
        /// Encapsulates the configuration of an Xavc capable Transcoder.
        /// </summary>
        /// <param name="filters">List of filters</param>
        /// <param name="assembleFilters">List of assemble filters</param>
        /// <param name="parameterSetCollections">List of ParameterSetCollections </param>
        /// <param name="parameters">List of Parameters (used by this class or pass to lower levels)</param>
        public AvcIntraConfiguration(IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, IEnumerable<Parameter> parameters, InitInfo initInfo = null)
            : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {
            //
            //  Look through the list of parameters
            //
            foreach (Parameter parameter in parameters)
            {
                // Each parameter is compared against one identifier after another, and parameters
                // with other identifiers are ignored. If the same identifier appears twice, the
                // later value overwrites the earlier one. The whole list is also handed to the
                // base constructor.
                if (parameter.Identifier == Vocabulary.XavcHDIntraVideoProfile)
                {
                    // Assigning the parsed enum makes HasValue true, which is the gate the getters
                    // check before deriving a format or rate.
                    this.avcIntraHdProfile = EnumUtils.Parse<Capability.XavcHDIntraProfiles>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.XavcConstrainedBytesPerGOP)
                {
                    // This is an unboxing cast: a Value that is not a boxed bool throws
                    // InvalidCastException, and a null Value throws NullReferenceException, so
                    // construction fails.
                    this.avcIntraConstrainedBytesPerGOP = (bool)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.ColorPrimariesParam)
                {
                    // The three color values are kept as enums and later cast to byte in
                    // CreateCompressor, so their numeric values are what reach the video
                    // properties.
                    colorPrimiaries = EnumUtils.Parse<ColorPrimaries>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.ColorTransferFuncParam)
                {
                    colorTransferFunction = EnumUtils.Parse<ColorTransferFunction>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.ColorMatrixParam)
                {
                    colorMatrix = EnumUtils.Parse<ColorMatrix>(parameter);
                }

            }
             
        }

        /// <summary>
        /// Encapsulates the configuration of an Avc Intra capable Transcoder.
        /// </summary>
        /// <param name="filters">List of filters</param>
        /// <param name="assembleFilters">List of assemble filters</param>
        /// <param name="parameterSetCollections">List of ParameterSetCollections </param>
        /// <param name="parameters">List of Parameters (used by this class or pass to lower levels)</param>
        /// <param name="codec">Codec Parameters</param>
        public AvcIntraConfiguration(IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, IEnumerable<Parameter> parameters, Codec codec, InitInfo initInfo = null)
            : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {
            //
            //  Look through the list of parameters
            //
            if (codec != null)
            {
                // This overload reads the profile only from codec.Parameters, under the
                // AvcIntraHDVideoProfile identifier rather than XavcHDIntraVideoProfile. The plain
                // parameter list only goes to the base class, so the color settings stay Auto. A
                // null codec leaves the profile unset, and the getters then return their error
                // values.
                foreach (Parameter parameter in codec.Parameters)
                {
                    //
                    //  Extract profile value
                    //
                    if (parameter.Identifier == Vocabulary.AvcIntraHDVideoProfile)
                    {
                        // If several codec parameters carry this identifier, the last one wins.
                        this.avcIntraHdProfile = EnumUtils.Parse<Capability.XavcHDIntraProfiles>(parameter);
                    }
                }
            }
        }

        // Private member functions

        //
        //  GetFormat() returns the output format as indicated by the Xavc profile.
        //  Return zero if a problem is encountered.
        //
        private UInt32 GetFormat()
        {
            // Width, height, interlace, aspect ratio, UncompressedFormat and both compressor
            // builders all branch on this result, so a 0 here turns into a no-match case in each
            // of them.
            if (avcIntraHdProfile.HasValue)
            {
                // Several profiles share one format code; for example, 50mbps 1080p24 and 1080p30
                // both give AVCIntra50_1080p30, so the format alone cannot separate them.
                // GetFrameRateDoubleHDIntra and GetConstraintClassHDIntra switch on the profile
                // instead and keep that difference.
                switch (avcIntraHdProfile)
                {
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i50:
                        return VideoFormat.AVCIntra50_1080i50;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i60:
                        return VideoFormat.AVCIntra50_1080i60;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p25:
                        return VideoFormat.AVCIntra50_1080p25;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p24:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p30:
                        return VideoFormat.AVCIntra50_1080p30;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p50:
                        return VideoFormat.AVCIntra100_720p50;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p60:
                        return VideoFormat.AVCIntra100_720p60;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i50:
                        return VideoFormat.AVCIntra100_1080i50;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i60:
                        return VideoFormat.AVCIntra100_1080i60;

                    // The p50 profiles are grouped with p25 here, and the p60 profiles with p30
                    // below. So XavcHDIntra_100mbps_1080p50 yields AVCIntra100_1080p25, while
                    // GetFrameRateDoubleHDIntra reports 50.0 for it.
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p25:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p50:
                        return VideoFormat.AVCIntra100_1080p25;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p24:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p30:
                        return VideoFormat.AVCIntra100_1080p30;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i50:
                        return VideoFormat.AVCIntra200_1080i50;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i60:
                        return VideoFormat.AVCIntra200_1080i60;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p25:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p50:
                        return VideoFormat.AVCIntra200_1080p25;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p24:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p30:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p60:
                        return VideoFormat.AVCIntra200_1080p30;

                    // Reached for a profile value that has no case in this switch; it logs and
                    // returns 0.
                    default:
                        Console.WriteLine("ERROR! XavcConfiguration::GetFormat() - unrecognized Xavc profile value.\n");
                        return 0;
                }
            }


            // Reached when no profile was set. The message is the same as in the unmapped case, so
            // the console output does not tell the two apart.
            Console.WriteLine("ERROR! XavcConfiguration::GetFormat() - unrecognized Xavc profile value.\n");
            return 0;
        }
        //
        //  public GetWidthPixels returns the width in pixels of the output stream given the current profile value.
        //  Returns zero if a problem is encountered.
        //
        public int GetWidthPixels()
        {
            // Comparing a Nullable with null is the same as testing !HasValue. A profile that is
            // set but unmapped still passes here; GetFormat then logs once and the helper logs a
            // second time before returning 0.
            if(avcIntraHdProfile != null)
            {
                return GetWidthPixelsHDIntra();
            }



            // A 0 width therefore means either no profile at all or a profile GetFormat cannot
            // map.
            Console.WriteLine("ERROR! XavcConfiguration::GetWidthPixels() - no profile value has been set.\n");
            return 0;
        }
        //
        //  GetWidthPixelsHD() returns the number of pixels per scanline as indicated by the output profile.
        //  Return zero if a problem is encountered.
        //
        private int GetWidthPixelsHDIntra()
        {
            // Worked example: XavcHDIntra_50mbps_1080i50 gives AVCIntra50_1080i50 and so 1440,
            // while XavcHDIntra_100mbps_720p60 gives AVCIntra100_720p60 and so 1280.
            UInt32 format = GetFormat();

            if (format == VideoFormat.AVCIntra50_720p50 ||
                format == VideoFormat.AVCIntra50_720p60)
                return 960;

            if (format == VideoFormat.AVCIntra50_1080i50 ||
                format == VideoFormat.AVCIntra50_1080i60 ||
                format == VideoFormat.AVCIntra50_1080p25 ||
                format == VideoFormat.AVCIntra50_1080p30)
                return 1440;

            if (format == VideoFormat.AVCIntra100_720p60 ||
                format == VideoFormat.AVCIntra100_720p50 ||
                format == VideoFormat.AVCIntra200_720p50 ||
                format == VideoFormat.AVCIntra200_720p60)
                return 1280;

            // The 100 and 200 1080-line formats share the 1920 width, unlike the 50 formats, which
            // are 1440 wide.
            if (format == VideoFormat.AVCIntra100_1080p25 ||
                format == VideoFormat.AVCIntra100_1080p30 ||
                format == VideoFormat.AVCIntra100_1080i50 ||
                format == VideoFormat.AVCIntra100_1080i60 ||
                format == VideoFormat.AVCIntra200_1080p25 ||
                format == VideoFormat.AVCIntra200_1080p30 ||
                format == VideoFormat.AVCIntra200_1080i50 ||
                format == VideoFormat.AVCIntra200_1080i60)
                return 1920;

            // Reached when GetFormat returned 0, after it has already logged, or for any code not
            // in the lists above.
            Console.WriteLine("ERROR! XavcConfiguration::GetWidthPixelsHD() - unrecognized Video Format value.\n");
            return 0;
        }

        //
        //  GetHeightPixels() returns the number of scanlines per frame as indicated by the output profile.
        //  Return zero if a problem is encountered.
        //
        public int GetHeightPixels()
        {
            // Same pattern as GetWidthPixels: a 0 height covers both an unset profile and an
            // unmapped one.
            if(avcIntraHdProfile != null)
            {
                return GetHeightPixelsHDIntra();
            }


            Console.WriteLine("ERROR! XavcConfiguration::GetHeightPixels() - no profile value has been set.\n");
            return 0;
        }
        //
        //  GetHeightPixelsHD() returns the number of scanlines per frame as indicated by the output profile.
        //  Return zero if a problem is encountered.
        //
        private int GetHeightPixelsHDIntra()
        {
            // Height depends only on the line count of the format code: every listed 1080 format
            // gives 1080 whatever its bitrate or scan, and AVCIntra100_720p50 gives 720.
            UInt32 format = GetFormat();

            if (format == VideoFormat.AVCIntra50_1080i50 ||
                format == VideoFormat.AVCIntra50_1080i60 ||
                format == VideoFormat.AVCIntra50_1080p25 ||
                format == VideoFormat.AVCIntra50_1080p30 ||
                format == VideoFormat.AVCIntra100_1080p25 ||
                format == VideoFormat.AVCIntra100_1080p30 ||
                format == VideoFormat.AVCIntra100_1080i50 ||
                format == VideoFormat.AVCIntra100_1080i60 ||
                format == VideoFormat.AVCIntra200_1080p25 ||
                format == VideoFormat.AVCIntra200_1080p30 ||
                format == VideoFormat.AVCIntra200_1080i50 ||
                format == VideoFormat.AVCIntra200_1080i60)
                return 1080;

            if (format == VideoFormat.AVCIntra50_720p50 ||
                format == VideoFormat.AVCIntra50_720p60 ||
                format == VideoFormat.AVCIntra100_720p60 ||
                format == VideoFormat.AVCIntra100_720p50 ||
                format == VideoFormat.AVCIntra200_720p50 ||
                format == VideoFormat.AVCIntra200_720p60)
                return 720;

            Console.WriteLine("ERROR! XavcConfiguration::GetHeightPixelsHD() - unrecognized Video Format value.\n");
            return 0;
        }
        //
        //  public GetFrameRateDouble() returns the frame rate as indicated by the selected profile.
        //  Returns zero if a problem is encountered.
        //
        public double GetFrameRateDouble()
        {
            // A caller sees 0.0 when no profile is set, but 1.0 from the helper when a profile is
            // set and not matched by its switch.
            if(avcIntraHdProfile != null)
            {
                return GetFrameRateDoubleHDIntra();
            }

            Console.WriteLine("ERROR! XavcConfiguration::GetFrameRateDouble() - no profile value has been set.\n");
            return 0.0;
        }


        //
        //  GetFrameRateDoubleHD() returns the frame rate as indicated by the selected profile.
        //  Returns one if a problem is encountered.
        //
        private double GetFrameRateDoubleHDIntra()
        {
            if (avcIntraHdProfile != null)
            {
                // This switches on the profile rather than the format code, so profiles that share
                // a code keep distinct rates. For example, 100mbps 1080p50 gives 50.0 even though
                // its format code is the 1080p25 one.
                switch (avcIntraHdProfile)
                {
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p50:
                        return 50.0;

                    // 59.94005994005994 equals 60000/1001. Likewise 29.97002997… below equals
                    // 30000/1001, and 23.976023976… equals 24000/1001.
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p60:
                        return 59.94005994005994;

                    // Interlaced profiles report the frame rate, not the field rate: 1080i50 gives
                    // 25.0 and 1080i60 gives 30000/1001.
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p25:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p25:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p25:
                        return 25.0;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p30:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p30:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p30:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i60:
                        return 29.970029970029970;

                    // Only the p24 profiles reach 24000/1001; their format codes are the p30 ones.
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p24:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p24:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p24:
                        return 23.976023976023978;

                    default:
                        Console.WriteLine("ERROR! XavcConfiguration::GetFrameRateDoubleHDintra() - unrecognized Xavc Profile value.\n");
                        return 1.0;
                }
            }
            Console.WriteLine("ERROR! XavcConfiguration::GetFrameRateDoubleHDintra() - unrecognized Xavc Profile value.\n");
            return 1.0;
        }

        //
        //  public GetInterlaceMode() returns the interlacing as indicated by the selected profile.
        //  Returns zero if a problem is encountered.
        //
        public Obratia.Soa.Facility.Transcoder.Capability.FrameType GetInterlaceMode()
        {
            if(avcIntraHdProfile.HasValue)
            {
                return GetInterlaceModeHDIntra();
            }

            // The literal 0 converts implicitly to any enum type, so this returns whatever
            // FrameType has the value 0, not a chosen mode.
            Console.WriteLine("ERROR! XavcConfiguration::GetInterlaceMode() - video profile is not specified.\n");
            return 0;
        }




        //
        //  GetInterlaceModeHD() returns the interlacing mode as indicated by the selected profile.
        //  Returns zero if a problem is encountered.
        //
        private Obratia.Soa.Facility.Transcoder.Capability.FrameType GetInterlaceModeHDIntra()
        {
            // Interlace is read from the format code: the i formats give InterlacedUpperFieldFirst
            // and the p formats give Progressive. For example, XavcHDIntra_200mbps_1080i60 gives
            // AVCIntra200_1080i60 and so InterlacedUpperFieldFirst.
            UInt32 format = GetFormat();

            if (format == VideoFormat.AVCIntra50_1080i50 ||
                format == VideoFormat.AVCIntra50_1080i60 ||
                format == VideoFormat.AVCIntra100_1080i50 ||
                format == VideoFormat.AVCIntra100_1080i60 ||
                format == VideoFormat.AVCIntra200_1080i50 ||
                format == VideoFormat.AVCIntra200_1080i60)

                return Capability.FrameType.InterlacedUpperFieldFirst;

            // A 1080p50 or 1080p60 profile lands here through its p25 or p30 code, so it is
            // reported as Progressive.
            if (format == VideoFormat.AVCIntra50_720p50 ||
                format == VideoFormat.AVCIntra50_720p60 ||
                format == VideoFormat.AVCIntra50_1080p25 ||
                format == VideoFormat.AVCIntra50_1080p30 ||
                format == VideoFormat.AVCIntra100_1080p25 ||
                format == VideoFormat.AVCIntra100_1080p30 ||
                format == VideoFormat.AVCIntra100_720p60 ||
                format == VideoFormat.AVCIntra100_720p50 ||
                format == VideoFormat.AVCIntra200_720p50 ||
                format == VideoFormat.AVCIntra200_720p60 ||
                format == VideoFormat.AVCIntra200_1080p25 ||
                format == VideoFormat.AVCIntra200_1080p30)

                return Capability.FrameType.Progressive;

            // Reached after GetFormat returned 0 or an unlisted code; as in GetInterlaceMode, 0
            // becomes the FrameType value 0.
            Console.WriteLine("ERROR! XavcConfiguration::GetInterlaceModeHdIntra() - unrecognized Video Format value.\n");
            return 0;
        }
        //
        //  public GetAspectRatio() returns the aspect ratio as indicated by the selected profile.
        //  Defaults to AsEncoded if a problem is encountered.
        //
        public Capability.AspectRatio GetAspectRatio()
        {
            //  Only the AVC-Intra 50 formats return 16:9 aspect ratio 
            UInt32 format = GetFormat();

            // This method has no profile check of its own. With no profile, GetFormat logs and
            // returns 0, and the result falls through to AsEncoded. The six codes listed are the
            // AVCIntra50 ones, which GetWidthPixelsHDIntra treats as 1440 or 960 wide; every 100
            // and 200 code also ends at AsEncoded.
            if (format == VideoFormat.AVCIntra50_1080i50 ||
                format == VideoFormat.AVCIntra50_1080i60 ||
                format == VideoFormat.AVCIntra50_720p50 ||
                format == VideoFormat.AVCIntra50_720p60 ||
                format == VideoFormat.AVCIntra50_1080p25 ||
                format == VideoFormat.AVCIntra50_1080p30)

                return Capability.AspectRatio.OutputAspectRatio16x9;

            return Capability.AspectRatio.AsEncoded;
        }
        //
        //  GetConstraintClass() returns the constraint subclass as indicated by the selected profile.
        //  Return zero if a problem is encountered.
        //
        private NabletH264Compressor.ConstraintType GetConstraintClass()
        {
            // The result fills the Constraint property in CreateCompressorX264; a 0 from here is
            // passed on as (int)0 without a further check.
            if(avcIntraHdProfile.HasValue)
            {
                return GetConstraintClassHDIntra();
            }

            Console.WriteLine("ERROR! XavcConfiguration::GetConstraintClass() - Video Profile is not set.\n");
            return 0;
        }
        //
        //  GetConstraintClassHD() returns the constraint subclass as indicated by the selected profile.
        //  Return zero if a problem is encountered.
        //
        private NabletH264Compressor.ConstraintType GetConstraintClassHDIntra()
        {
            // The constraint class follows only the bitrate in the profile: each listed 50mbps
            // profile gives XavcIntra_50, each 100mbps profile gives XavcIntra_100, and each
            // 200mbps profile gives XavcIntra_200, whatever the resolution or rate.
            if (avcIntraHdProfile != null)
            {
                switch (avcIntraHdProfile)
                {
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p24:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p25:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p30:
                        return NabletH264Compressor.ConstraintType.XavcIntra_50;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p24:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p25:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p30:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p60:
                        return NabletH264Compressor.ConstraintType.XavcIntra_100;

                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p24:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p25:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p30:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p50:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p60:
                        return NabletH264Compressor.ConstraintType.XavcIntra_200;

                    // An unlisted profile value logs and yields the ConstraintType value 0.
                    default:
                        Console.WriteLine("ERROR! XavcConfiguration::GetConstraintClassHDIntra() - unrecognized Video Profile value.\n");
                        return 0;
                }
            }

            Console.WriteLine("ERROR! XavcConfiguration::GetConstraintClassHDIntra() - unrecognized Video Profile value.\n");
            return 0;

        }


        /// <summary>
        /// The uncompressed format we should generate from source, prior to compression.
        /// </summary>		    
        public override UInt32 UncompressedFormat
        {
            // This is the pixel format the upstream conversion is asked to produce. Both this
            // getter and CreateCompressor read useX264Compressor, so they pick the same compressor
            // path.
            get
            {
                // useX264Compressor is initialised to true, so the FilterType.NabletH264Compressor
                // path and its 10-bit formats apply unless the field is changed.
                if (useX264Compressor)
                {
                    UInt32 format = GetFormat();

                    // Example: any 50mbps profile gives planar 4:2:0 10-bit, and 100 or 200
                    // profiles give planar 4:2:2 10-bit. With no profile, GetFormat logs and
                    // returns 0, and the result falls through to 4:2:2 10-bit.
                    if (format == VideoFormat.AVCIntra50_1080i50 ||
                        format == VideoFormat.AVCIntra50_1080i60 ||
                        format == VideoFormat.AVCIntra50_720p50 ||
                        format == VideoFormat.AVCIntra50_720p60 ||
                        format == VideoFormat.AVCIntra50_1080p25 ||
                        format == VideoFormat.AVCIntra50_1080p30)
                        return VideoFormat.Planar420YUV_10L;

                    return VideoFormat.Planar422YUV_10L;
                }
                // The other compressor path asks for Planar422YUV whatever the profile, and never
                // calls GetFormat here.
                return VideoFormat.Planar422YUV;
            }
        }



        /// <summary>
        /// Create the compressor for the output xavc stream.
        /// </summary>
        /// <param name="converterDestProperties">The uncompressed pixel format of the output stream.</param>
        /// <returns>The created compressor.</returns>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream)
        {

            // The overrides are written onto converterDestProperties before either helper passes
            // that object to SetInputProperties. Each enum is cast to byte, so only its low 8 bits
            // are passed.
            if (colorPrimiaries != ColorPrimaries.Auto)
                converterDestProperties.SetColorPrimaries((byte)colorPrimiaries);
            if (colorTransferFunction != ColorTransferFunction.Auto)
                converterDestProperties.SetTransferCharacteristics((byte)colorTransferFunction);
            if (colorMatrix != ColorMatrix.Auto)
                converterDestProperties.SetMatrixCoefficients((byte)colorMatrix);

            // The same flag that chose UncompressedFormat chooses the filter here; both helpers
            // get the same arguments.
            if (useX264Compressor)
            {
                return CreateCompressorX264(converterDestProperties, outputStreams, vplStream);
            }
            else
            {
                return CreateCompressorMC(converterDestProperties, outputStreams, vplStream);
            }
        }


        /// <summary>
        /// Create the Transform compressor with NABLET.
        /// </summary>
        private CMediaFilter CreateCompressorX264(CVideoProperties converterDestProperties, Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream)
        {

            // The steps run in this order: create the filter, set the input properties, set the
            // Constraint property from the profile, set the output format code, then call Begin;
            // output properties are read only after Begin succeeds.
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.NabletH264Compressor);

            //
            //  Set compressor input
            //
            ((CVideoTransformFilterInherit)compressor).SetInputProperties(converterDestProperties);

            //
            //  Set compressor properties
            //
            compressor.SetProperty(NabletH264Compressor.Constraint, (int)this.GetConstraintClass());

            //
            //  Set compressor output format type
            //
            ((CVideoTransformFilterInherit)compressor).SetOutputFormat(GetFormat());

            // Now init the filter
            Result result = compressor.Begin();
            // On a failed Begin, non-empty details are thrown as an Exception message, while null
            // or empty details make this method return null. So CreateCompressor can either throw
            // or return null when the filter fails to start.
            if (result.Failed())
            {
                Console.WriteLine("ERROR! XavcConfiguration::CreateCompressorX264() - compressor.Begin() failed!\n");
                if (!String.IsNullOrEmpty(result.GetDetails()))
                    throw new Exception(result.GetDetails());
                return null;
            }

            // Set the output properties from compressor
            foreach (KeyValuePair<Stream, StreamModel> kvp in outputStreams)
                kvp.Value.Properties = ((CVideoTransformFilterInherit)compressor).GetOutputProperties();

            // Reached only after a successful Begin. Each entry in outputStreams has its
            // Properties replaced with GetOutputProperties(); with an empty dictionary nothing is
            // written and the compressor is still returned.
            return compressor;
        }
        //
        //  CreateCompressorMC() - Create an H.264 compressor using the MainConcept libraries.
        //
        private CMediaFilter CreateCompressorMC(CVideoProperties converterDestProperties, Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream)
        {


            // The sequence is the same as in CreateCompressorX264, except that no Constraint
            // property is set, so the profile reaches this filter only through GetFormat's output
            // format code.
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.MainConceptH264Compressor);

            //
            //  Set compressor input
            //
            ((CVideoTransformFilterInherit)compressor).SetInputProperties(converterDestProperties);

            //
            //  Set compressor output format type
            //
            ((CVideoTransformFilterInherit)compressor).SetOutputFormat(GetFormat());

            // Now init the filter
            Result result = compressor.Begin();
            if (result.Failed())
            {
                Console.WriteLine("ERROR! XavcConfiguration::CreateCompressorMC() - compressor.Begin() failed!\n");
                string details = result.GetDetails();
                // This builder tests the details only for null: an empty string still throws, with
                // an empty message, and only null details return null.
                if (details != null)
                {
                    throw new Exception(details);
                }
                else return null;
            }

            // Set the output properties from compressor
            foreach (KeyValuePair<Stream, StreamModel> kvp in outputStreams)
                kvp.Value.Properties = ((CVideoTransformFilterInherit)compressor).GetOutputProperties();

            // As in the other builder, each output stream model now carries the compressor's
            // output properties.
            return compressor;
        }

    }
}
