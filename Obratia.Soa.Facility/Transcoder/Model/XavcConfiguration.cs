/*
 * Turns XAVC transcoding parameters into the values an H.264 compressor needs, then builds and
 * starts that compressor. Construction fills one of four nullable profile fields: HD intra, HD, 4K
 * intra or 4K. The parameter-list constructor also reads a constrained-bytes-per-GOP flag and
 * three color overrides. Most getters dispatch on the first non-null profile field, checked in the
 * fixed order HD intra, HD, 4K intra, 4K, so a later field is ignored whenever an earlier one is
 * set. For HD intra, size, scan mode and aspect ratio come from the format code that GetFormat
 * derives, while frame rate and constraint class come from the profile itself. CreateCompressor
 * writes the color overrides into the caller's destination properties, starts a compressor with
 * them and copies its output properties into every output stream.
 */
using System;
using System.Collections.Generic;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Facility.Transcoder;
using SFilter = Obratia.Soa.Vocabulary.Filter;
using Dib = Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Holds the profile selection and the compressor options for XAVC output. When a profile is
    /// unset or unrecognized, each getter prints an ERROR line to the console and returns a
    /// fallback instead of throwing. The fallback is 0 or the enum's zero value, except that the
    /// frame-rate helpers return 1 on a miss.
    /// </summary>
    public class XavcConfiguration : VideoTranscoderConfiguration
    {
        /// <summary>
        /// Each profile field stays null until a matching parameter arrives, and null is what every
        /// dispatching method tests to choose a branch.
        /// </summary>
        private Capability.XavcHDIntraProfiles? xavcHdIntraProfile = null;
        private Capability.Xavc4KIntraProfiles? xavc4kIntraProfile = null;
        private Capability.XavcHDProfiles? xavcHdProfile = null;
        private Capability.Xavc4KProfiles? xavc4kProfile = null;
        /// <summary>
        /// Read only by GetConstraintClass4kIntra; null and false both lead to the RDD36 constraint
        /// classes there.
        /// </summary>
        private bool? xavcConstrainedBytesPerGOP = null;

        /// <summary>
        /// Selects between CreateCompressorX264 and CreateCompressorMC and changes what
        /// UncompressedFormat reports; it starts true and neither constructor assigns it.
        /// </summary>
        private Boolean useX264Compressor = true;
        /// <summary>
        /// The three color fields start at Auto, which CreateCompressor treats as leaving the
        /// destination properties untouched; any other value is cast to byte and written over them.
        /// </summary>
        private ColorPrimaries colorPrimiaries = ColorPrimaries.Auto;
        private ColorTransferFunction colorTransferFunction = ColorTransferFunction.Auto;
        private ColorMatrix colorMatrix = ColorMatrix.Auto;
        
        /// <summary>
        /// The base constructor receives the same parameter list first, and this loop then scans it
        /// again for XAVC-specific identifiers. The if/else chain lets each parameter set at most
        /// one field. When an identifier repeats, the later parameter overwrites the earlier one,
        /// and parameters with unrelated identifiers are skipped.
        /// </summary>
        public XavcConfiguration(IEnumerable<SFilter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, IEnumerable<Parameter> parameters, InitInfo initInfo = null )
            :base( parameters, filters, assembleFilters, parameterSetCollections, initInfo )
        {
            foreach( Parameter param in parameters )
            {                
                if ( param.Identifier == Vocabulary.XavcHDIntraVideoProfile )
                {
                    xavcHdIntraProfile =  EnumUtils.Parse<Capability.XavcHDIntraProfiles>( param );
                }
                else if ( param.Identifier == Vocabulary.Xavc4kIntraVideoProfile )
                {
                    xavc4kIntraProfile = EnumUtils.Parse<Capability.Xavc4KIntraProfiles>( param );
                }
                else if ( param.Identifier == Vocabulary.XavcHDVideoProfile )
                {
                    xavcHdProfile = EnumUtils.Parse<Capability.XavcHDProfiles>( param );
                }
                else if ( param.Identifier == Vocabulary.Xavc4kVideoProfile )
                {
                    xavc4kProfile = EnumUtils.Parse<Capability.Xavc4KProfiles>( param );
                }                
                else if ( param.Identifier == Vocabulary.XavcConstrainedBytesPerGOP )
                {
                    // Unlike the other branches, the value is cast straight to bool rather than
                    // parsed through EnumUtils.
                    xavcConstrainedBytesPerGOP = (bool)param.Value;
                }
                else if ( param.Identifier == Vocabulary.ColorPrimariesParam )
                {
                    this.colorPrimiaries = EnumUtils.Parse<ColorPrimaries>( param );
                }
                else if ( param.Identifier == Vocabulary.ColorTransferFuncParam )
                {
                    this.colorTransferFunction = EnumUtils.Parse<ColorTransferFunction>( param );
                }
                else if ( param.Identifier == Vocabulary.ColorMatrixParam )
                {
                    this.colorMatrix = EnumUtils.Parse<ColorMatrix>( param );
                }
            }
            
        }

        /// <summary>
        /// Takes the profile from codec.Parameters instead of from the parameter list, which only
        /// the base sees here. A null codec leaves all four profile fields null, so the
        /// profile-based getters log an error and return their fallbacks.
        /// </summary>
        public XavcConfiguration( IEnumerable<SFilter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, IEnumerable<Parameter> parameters, Codec codec, InitInfo initInfo = null )
            : base( parameters, filters, assembleFilters, parameterSetCollections, initInfo )
        {
            if( codec != null )
            {
                // Only the four profile identifiers are recognized here; the GOP flag and the
                // color fields keep their defaults whatever codec.Parameters holds.
                foreach( Parameter param in codec.Parameters )
                {
                    if( param.Identifier == Vocabulary.XavcHDIntraVideoProfile )
                    {
                        xavcHdIntraProfile = EnumUtils.Parse<Capability.XavcHDIntraProfiles>( param );
                    }
                    else if( param.Identifier == Vocabulary.Xavc4kIntraVideoProfile )
                    {
                        xavc4kIntraProfile = EnumUtils.Parse<Capability.Xavc4KIntraProfiles>( param );
                    }
                    else if( param.Identifier == Vocabulary.XavcHDVideoProfile )
                    {
                        xavcHdProfile = EnumUtils.Parse<Capability.XavcHDProfiles>( param );
                    }
                    else if( param.Identifier == Vocabulary.Xavc4kVideoProfile )
                    {
                        xavc4kProfile = EnumUtils.Parse<Capability.Xavc4KProfiles>( param );
                    }
                }
            }
        }

        #region Methods

        /// <summary>
        /// Maps the selected profile to a Dib.VideoFormat code. Only HD intra profiles get distinct
        /// AVC-Intra codes. HD and 4K profiles share H264, and every 4K intra profile gives
        /// AVCIntraVBR. If the HD intra switch finds no case, control drops to the remaining
        /// profile checks instead of failing at once.
        /// </summary>
        private uint GetFormat()
        {
            if( xavcHdIntraProfile != null )
            {
                switch( xavcHdIntraProfile )
                {
                    // Example: XavcHDIntra_50mbps_1080i60 returns AVCIntra50_1080i60.
                    // GetWidthPixelsHDIntra turns that into 1440, GetHeightPixelsHDIntra into 1080
                    // and GetInterlaceModeHDIntra into InterlacedUpperFieldFirst.
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i50:
                        return Dib.VideoFormat.AVCIntra50_1080i50;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i60:
                        return Dib.VideoFormat.AVCIntra50_1080i60;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p25:
                        return Dib.VideoFormat.AVCIntra50_1080p25;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p30:
                    // The XavcHDIntra_50mbps_1080p24 profile is treated as a 1080p30 format for
                    // encoding. Its frame rate, set separately, is 24000/1001.
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p24:
                        return Dib.VideoFormat.AVCIntra50_1080p30;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p50:
                        return Dib.VideoFormat.AVCIntra100_720p50;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p60:
                        return Dib.VideoFormat.AVCIntra100_720p60;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i50:
                        return Dib.VideoFormat.AVCIntra100_1080i50;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i60:
                        return Dib.VideoFormat.AVCIntra100_1080i60;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p25:
                    // The 100 Mbps 1080p50 and 1080p60 profiles are given the 1080p25 and 1080p30 format
                    // codes. Every size and scan mode derived from GetFormat follows these codes.
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p50:
                        return Dib.VideoFormat.AVCIntra100_1080p25;
                    // 1080p60 and 1080p24 share the 1080p30 code, so their progressive 1920x1080
                    // shape comes from here. Their actual rates, 60000/1001 and 24000/1001, come
                    // from GetFrameRateDoubleHDIntra.
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p30:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p24:
                        return Dib.VideoFormat.AVCIntra100_1080p30;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i50:
                        return Dib.VideoFormat.AVCIntra200_1080i50;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i60:
                        return Dib.VideoFormat.AVCIntra200_1080i60;
                    // The 200 Mbps tier folds the same way as 100 Mbps: p50 goes to the p25 code,
                    // and p60 and p24 go to the p30 code.
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p25:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p50:
                        return Dib.VideoFormat.AVCIntra200_1080p25;
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p30:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p60:
                    case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p24:
                        return Dib.VideoFormat.AVCIntra200_1080p30;
                    default:
                        break;
                }
            }
            // Reached when no HD intra profile is set and also when the HD intra value matched no
            // case; in the second case a set HD, 4K intra or 4K field still decides the result.
            if( xavcHdProfile != null )
            {
                return Dib.VideoFormat.H264;
            }
            else if( xavc4kIntraProfile != null )
            {
                // All 4K intra profiles share this one code, so the 4K intra helpers below switch
                // on the profile itself rather than on the format.
                return Dib.VideoFormat.AVCIntraVBR;
            }
            else if( xavc4kProfile != null )
            {
                return Dib.VideoFormat.H264;
            }
            Console.WriteLine( "ERROR! XavcConfiguration::GetFormat() - unrecognized Xavc profile value.\n" );
            // This 0 reaches callers unchanged, including the SetOutputFormat calls in both
            // compressor builders.
            return 0; // no value.
        }
      
        /// <summary>
        /// Chooses the width helper for the first non-null profile. The HD intra helper derives
        /// width from GetFormat's code, while the other helpers switch on their own profile value.
        /// </summary>
        public int GetWidthPixels()
        {
            if( xavcHdIntraProfile != null )
            {
                return GetWidthPixelsHDIntra();
            }
            else if( xavcHdProfile != null )
            {
                return GetWidthPixelsHD();
            }
            else if( xavc4kIntraProfile != null )
            {
                return GetWidthPixels4KIntra();
            }
            else if( xavc4kProfile != null )
            {
                return GetWidthPixels4K();
            }
            Console.WriteLine( "ERROR! XavcConfiguration::GetWidthPixels() - no profile value has been set.\n" );
            return 0;
        }       

        /// <summary>
        /// Groups the AVC-Intra codes by width. The 50 Mbps codes use the reduced widths 960 for
        /// 720 lines and 1440 for 1080 lines, while 100 and 200 Mbps use the full 1280 or 1920.
        /// Because GetFormat folds p50 and p60 into the p25 and p30 codes, those profiles also
        /// report 1920 here.
        /// </summary>
        private int GetWidthPixelsHDIntra()
        {
            uint videoFormat = GetFormat();
            if( videoFormat == Dib.VideoFormat.AVCIntra50_720p50 ||
                videoFormat == Dib.VideoFormat.AVCIntra50_720p60 )
            {
                return 960;
            }
            else if( videoFormat == Dib.VideoFormat.AVCIntra50_1080i50 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra50_1080i60 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra50_1080p25 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra50_1080p30 )
            {
                return 1440;
            }
            else if( videoFormat == Dib.VideoFormat.AVCIntra100_720p60 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra100_720p50 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra200_720p50 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra200_720p60 )
            {
                return 1280;
            }
            else if( videoFormat == Dib.VideoFormat.AVCIntra100_1080p25 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra100_1080p30 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra100_1080i50 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra100_1080i60 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra200_1080p25 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra200_1080p30 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra200_1080i50 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra200_1080i60 )
            {
                return 1920;
            }
            // Reached when GetFormat returned a code outside every list above, for example H264
            // after the HD intra switch missed and an HD profile was also set.
            Console.WriteLine( "ERROR! XavcConfiguration::GetWidthPixelsHD() - unrecognized Video Format value.\n" );
            return 0;
        }

        /// <summary>
        /// Only the two 720-line HD profiles are 1280 wide. Every other value, including ones the
        /// switch does not list, yields 1920 with no error message.
        /// </summary>
        private int GetWidthPixelsHD()
        {
            switch( xavcHdProfile )
            {
                case Capability.XavcHDProfiles.XavcHD_720p50:
                case Capability.XavcHDProfiles.XavcHD_720p5994:
                    return 1280;
                default:
                    break;
            }
            return 1920;
        }

        /// <summary>
        /// The plain 2160 profiles and their Alpha variants are 3840 wide, and the 420 variants,
        /// with or without Alpha, are 4096 wide; anything else logs and returns 0.
        /// </summary>
        private int GetWidthPixels4KIntra()
        {
            switch( xavc4kIntraProfile )
            {
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p5994:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p5994:
                    return 3840;
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p24:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p5994:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p24:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p5994:
                    return 4096;
                default:
                    break;
            }

            Console.WriteLine( "ERROR! XavcConfiguration::GetWidthPixels4K() - unrecognized Video Profile value.\n" );
            return 0;
        }

        private int GetWidthPixels4K()
        {
            // all 4K xavc profiles are 3840x2160
            return 3840;
        }
        
        /// <summary>
        /// Uses the same dispatch order as GetWidthPixels, so width and height always describe the
        /// same profile field.
        /// </summary>
        public int GetHeightPixels()
        {
            if( xavcHdIntraProfile != null )          
                return GetHeightPixelsHDIntra();
            else if( xavcHdProfile != null )           
                return GetHeightPixelsHD();
            else if( xavc4kIntraProfile != null )
                return GetHeightPixels4KIntra();
            else if( xavc4kProfile != null )
                return GetHeightPixels4K();          
            Console.WriteLine( "ERROR! XavcConfiguration::GetHeightPixels() - no profile value has been set.\n" );
            return 0;
        }
        
        /// <summary>
        /// Returns 1080 for every 1080i and 1080p AVC-Intra code and 720 for the 720-line codes;
        /// any other code logs and returns 0. The code lists match those in GetWidthPixelsHDIntra,
        /// so a code that yields a width also yields a height.
        /// </summary>
        private int GetHeightPixelsHDIntra()
        {
            uint videoFormat = GetFormat();
            if( videoFormat == Dib.VideoFormat.AVCIntra50_1080i50 ||
                videoFormat == Dib.VideoFormat.AVCIntra50_1080i60 ||
                videoFormat == Dib.VideoFormat.AVCIntra50_1080p25 ||
                videoFormat == Dib.VideoFormat.AVCIntra50_1080p30 ||
                videoFormat == Dib.VideoFormat.AVCIntra100_1080p25 ||
                videoFormat == Dib.VideoFormat.AVCIntra100_1080p30 ||
                videoFormat == Dib.VideoFormat.AVCIntra100_1080i50 ||
                videoFormat == Dib.VideoFormat.AVCIntra100_1080i60 ||
                videoFormat == Dib.VideoFormat.AVCIntra200_1080p25 ||
                videoFormat == Dib.VideoFormat.AVCIntra200_1080p30 ||
                videoFormat == Dib.VideoFormat.AVCIntra200_1080i50 ||
                videoFormat == Dib.VideoFormat.AVCIntra200_1080i60)
            {
                return 1080;
            }
            else if( videoFormat == Dib.VideoFormat.AVCIntra50_720p50 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra50_720p60 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra100_720p60 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra100_720p50 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra200_720p50 ||
                                          videoFormat == Dib.VideoFormat.AVCIntra200_720p60 )
            {
                return 720;
            }
            Console.WriteLine( "ERROR! XavcConfiguration::GetHeightPixelsHD() - unrecognized Video Format value.\n" );
            return 0;
        }

        /// <summary>
        /// Mirrors GetWidthPixelsHD: only the 720-line profiles differ, and the 1080 default also
        /// covers values the switch does not list.
        /// </summary>
        private int GetHeightPixelsHD()
        {
            switch( xavcHdProfile )
            {
                case Capability.XavcHDProfiles.XavcHD_720p50:
                case Capability.XavcHDProfiles.XavcHD_720p5994:
                    return 720;
                default:
                    break;
            }
            return 1080;
        }

        /// <summary>
        /// Every 4K intra and 4K value reports 2160 without any check. An unrecognized 4K intra
        /// profile therefore still gets a height here, while GetWidthPixels4KIntra logs and returns
        /// 0 for it.
        /// </summary>
        private int GetHeightPixels4KIntra()
        {
            return 2160;
        }

        private int GetHeightPixels4K()
        {
            return 2160;
        }
        
        /// <summary>
        /// Returns frames per second as a double. The non-integer constants are 24000/1001,
        /// 30000/1001 and 60000/1001 written out to double precision. With no profile set the
        /// result is 0.0, while a set but unrecognized profile gets 1 from its helper.
        /// </summary>
        public double GetFrameRateDouble()
        {
            if( xavcHdIntraProfile != null )
                return GetFrameRateDoubleHDIntra();                       
            else if( xavcHdProfile != null )
                return GetFrameRateDoubleHD();
            else if( xavc4kIntraProfile != null )
                return GetFrameRateDouble4KIntra();
            else if( xavc4kProfile != null )
                return GetFrameRateDouble4K();
            Console.WriteLine( "ERROR! XavcConfiguration::GetFrameRateDouble() - no profile value has been set.\n" );
            return 0.0;
        }

        /// <summary>
        /// Reads the profile directly instead of GetFormat, because GetFormat folds several rates
        /// into one code. For example, XavcHDIntra_100mbps_1080p50 has format AVCIntra100_1080p25
        /// but a rate of 50 here. The 1080i50 and 1080i60 profiles report 25 and 30000/1001, the
        /// same values as the matching p25 and p30 profiles.
        /// </summary>
        private double GetFrameRateDoubleHDIntra()
        {
            switch( xavcHdIntraProfile )
            {
                case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i50:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p25:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i50:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p25:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p25:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i50:
                    return 25;
                case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i60:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p30:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i60:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p30:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p30:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i60:
                    return 29.97002997002997;
                case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p24:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p24:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p24:
                    return 23.976023976023978;
                // The 720p50 profile shares the 50 group, and 720p60 shares the 60000/1001 group
                // below.
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p50:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p50:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p50:
                    return 50;
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p60:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p60:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p60:
                    return 59.94005994005994;
                default:
                    break;
            }
            Console.WriteLine( "ERROR! XavcConfiguration::GetFrameRateDoubleHDintra() - unrecognized Xavc Profile value.\n" );
            // A miss returns 1 rather than 0, unlike GetFrameRateDouble's own no-profile case.
            return 1;
        }

        /// <summary>
        /// Profiles without a rate suffix (XavcHD_50, XavcHD_35, XavcHD_L2) are treated as
        /// 24000/1001. XavcHD_35_50 and XavcHD_35_60 give 50 and 60000/1001, the same values as the
        /// 50-family p50 and p5994 profiles.
        /// </summary>
        private double GetFrameRateDoubleHD()
        {
            switch( xavcHdProfile )
            {
                case Capability.XavcHDProfiles.XavcHD_50_1080i50:
                case Capability.XavcHDProfiles.XavcHD_50_1080p25:
                case Capability.XavcHDProfiles.XavcHD_35_1080i50:
                case Capability.XavcHDProfiles.XavcHD_35_1080p25:
                case Capability.XavcHDProfiles.XavcHD_L2_1080i50:
                case Capability.XavcHDProfiles.XavcHD_L2_1080p25:
                    return 25;
                case Capability.XavcHDProfiles.XavcHD_50_1080i5994:
                case Capability.XavcHDProfiles.XavcHD_50_1080p2997:
                case Capability.XavcHDProfiles.XavcHD_35_1080i5994:
                case Capability.XavcHDProfiles.XavcHD_35_1080p2997:
                case Capability.XavcHDProfiles.XavcHD_L2_1080i5994:
                case Capability.XavcHDProfiles.XavcHD_L2_1080p2997:
                    return 29.97002997002997;
                case Capability.XavcHDProfiles.XavcHD_50:
                case Capability.XavcHDProfiles.XavcHD_35:
                case Capability.XavcHDProfiles.XavcHD_L2:
                    return 23.976023976023978;
                case Capability.XavcHDProfiles.XavcHD_50_1080p50:
                case Capability.XavcHDProfiles.XavcHD_35_50:
                case Capability.XavcHDProfiles.XavcHD_720p50:
                    return 50;
                case Capability.XavcHDProfiles.XavcHD_50_1080p5994:
                case Capability.XavcHDProfiles.XavcHD_35_60:
                case Capability.XavcHDProfiles.XavcHD_720p5994:
                    return 59.94005994005994;
                default:
                    break;
            }
            Console.WriteLine( "ERROR! XavcConfiguration::GetFrameRateDoubleHD() - unrecognized Xavc Profile value.\n" );
            return 1;
        }

        /// <summary>
        /// Groups the profiles by rate suffix whatever their chroma or Alpha variant; only the 420
        /// variants offer an exact 24.
        /// </summary>
        private double GetFrameRateDouble4KIntra()
        {
            switch( xavc4kIntraProfile )
            {
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p2398:
                    return 23.976023976023978;
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p24:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p24:
                    return 24;
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p25:
                    return 25;
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p2997:
                    return 29.97002997002997;
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p50:
                    return 50;
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p5994:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p5994:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p5994:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p5994:
                    return 59.94005994005994;
                default:
                    break;
            }

            Console.WriteLine( "ERROR! XavcConfiguration::GetWidthPixels4KIntra() - unrecognized Video Profile value.\n" );
            // Unrecognized values return 1.0, as in the other rate helpers.
            return 1.0;
        }

        /// <summary>
        /// The 300 level appears only under 50 and 60000/1001, and the 100 and 200 levels only
        /// under 24000/1001, 25 and 30000/1001. The 35 and 50 levels cover all five rates.
        /// </summary>
        private double GetFrameRateDouble4K()
        {
            switch( xavc4kProfile )
            {
                case Capability.Xavc4KProfiles.Xavc4k35_2160p2398:
                case Capability.Xavc4KProfiles.Xavc4k50_2160p2398:
                case Capability.Xavc4KProfiles.Xavc4k100_2160p2398:
                case Capability.Xavc4KProfiles.Xavc4k200_2160p2398:
                    return 23.976023976023978;
                case Capability.Xavc4KProfiles.Xavc4k35_2160p25:
                case Capability.Xavc4KProfiles.Xavc4k50_2160p25:
                case Capability.Xavc4KProfiles.Xavc4k100_2160p25:
                case Capability.Xavc4KProfiles.Xavc4k200_2160p25:
                    return 25;
                case Capability.Xavc4KProfiles.Xavc4k35_2160p2997:
                case Capability.Xavc4KProfiles.Xavc4k50_2160p2997:
                case Capability.Xavc4KProfiles.Xavc4k100_2160p2997:
                case Capability.Xavc4KProfiles.Xavc4k200_2160p2997:
                    return 29.97002997002997;
                case Capability.Xavc4KProfiles.Xavc4k35_2160p50:
                case Capability.Xavc4KProfiles.Xavc4k50_2160p50:
                case Capability.Xavc4KProfiles.Xavc4k300_3840p50:
                    return 50;
                case Capability.Xavc4KProfiles.Xavc4k35_2160p5994:
                case Capability.Xavc4KProfiles.Xavc4k50_2160p5994:
                case Capability.Xavc4KProfiles.Xavc4k300_3840p5994:
                    return 59.94005994005994;
                default:
                    break;
            }

            Console.WriteLine( "ERROR! XavcConfiguration::GetWidthPixels4K() - unrecognized Video Profile value.\n" );
            return 1.0;
        }

        /// <summary>
        /// Maps the profile to Progressive or InterlacedUpperFieldFirst; with no profile set it
        /// logs and returns FrameType cast from 0.
        /// </summary>
        public Capability.FrameType GetInterlaceMode()
        {
            if( xavcHdIntraProfile != null )
                return GetInterlaceModeHDIntra();
            else if( xavcHdProfile != null )
                return GetInterlaceModeHD();
            else if( xavc4kIntraProfile != null )
                return GetInterlaceMode4kIntra();
            else if( xavc4kProfile != null )
                return GetInterlaceMode4k();
           
            Console.WriteLine( "ERROR! XavcConfiguration::GetInterlaceMode() - video profile is not specified.\n" );
            return (Capability.FrameType)0;
        }

        /// <summary>
        /// Works from the format code, so the folded p50, p60 and p24 profiles inherit Progressive
        /// from the p25 and p30 codes. Only the 1080i codes are interlaced.
        /// </summary>
        private Capability.FrameType GetInterlaceModeHDIntra()
        {
            uint video_format = GetFormat();
            if( video_format == Dib.VideoFormat.AVCIntra50_1080i50 ||
                video_format == Dib.VideoFormat.AVCIntra50_1080i60 ||
                video_format == Dib.VideoFormat.AVCIntra100_1080i50 ||
                video_format == Dib.VideoFormat.AVCIntra100_1080i60 ||
                video_format == Dib.VideoFormat.AVCIntra200_1080i50 ||
                video_format == Dib.VideoFormat.AVCIntra200_1080i60 )
            {
                return Capability.FrameType.InterlacedUpperFieldFirst;
            }
            else if( video_format == Dib.VideoFormat.AVCIntra50_720p50 ||
                video_format == Dib.VideoFormat.AVCIntra50_720p60 ||
                video_format == Dib.VideoFormat.AVCIntra50_1080p25 ||
                video_format == Dib.VideoFormat.AVCIntra50_1080p30 ||
                video_format == Dib.VideoFormat.AVCIntra100_1080p25 ||
                video_format == Dib.VideoFormat.AVCIntra100_1080p30 ||
                video_format == Dib.VideoFormat.AVCIntra100_720p60 ||
                video_format == Dib.VideoFormat.AVCIntra100_720p50 ||
                video_format == Dib.VideoFormat.AVCIntra200_720p50 ||
                video_format == Dib.VideoFormat.AVCIntra200_720p60 ||
                video_format == Dib.VideoFormat.AVCIntra200_1080p25 ||
                video_format == Dib.VideoFormat.AVCIntra200_1080p30 )
            {
                return Capability.FrameType.Progressive;
            }
            Console.WriteLine( "ERROR! XavcConfiguration::GetInterlaceModeHdIntra() - unrecognized Video Format value.\n" );
            return (Capability.FrameType)0;
        }

        /// <summary>
        /// Only profiles with an i rate suffix are interlaced, always upper field first. The
        /// suffix-less, 35_50, 35_60 and 720 profiles are all progressive.
        /// </summary>
        private Capability.FrameType GetInterlaceModeHD()
        {
            switch( xavcHdProfile )
            {
                case Capability.XavcHDProfiles.XavcHD_50_1080i50:
                case Capability.XavcHDProfiles.XavcHD_50_1080i5994:
                case Capability.XavcHDProfiles.XavcHD_35_1080i50:
                case Capability.XavcHDProfiles.XavcHD_35_1080i5994:
                case Capability.XavcHDProfiles.XavcHD_L2_1080i50:
                case Capability.XavcHDProfiles.XavcHD_L2_1080i5994:
                    return Capability.FrameType.InterlacedUpperFieldFirst;
                case Capability.XavcHDProfiles.XavcHD_50:
                case Capability.XavcHDProfiles.XavcHD_50_1080p25:
                case Capability.XavcHDProfiles.XavcHD_50_1080p2997:
                case Capability.XavcHDProfiles.XavcHD_50_1080p50:
                case Capability.XavcHDProfiles.XavcHD_50_1080p5994:
                case Capability.XavcHDProfiles.XavcHD_35:
                case Capability.XavcHDProfiles.XavcHD_35_1080p25:
                case Capability.XavcHDProfiles.XavcHD_35_1080p2997:
                case Capability.XavcHDProfiles.XavcHD_35_50:
                case Capability.XavcHDProfiles.XavcHD_35_60:
                case Capability.XavcHDProfiles.XavcHD_720p50:
                case Capability.XavcHDProfiles.XavcHD_720p5994:
                case Capability.XavcHDProfiles.XavcHD_L2:
                case Capability.XavcHDProfiles.XavcHD_L2_1080p25:
                case Capability.XavcHDProfiles.XavcHD_L2_1080p2997:
                    return Capability.FrameType.Progressive;
                default:
                    break;
            }
            Console.WriteLine( "ERROR! XavcConfiguration::GetInterlaceModeHd() - unrecognized Video Profile value.\n" );
            return (Capability.FrameType)0;
        }

        /// <summary>
        /// Every 4K intra and 4K profile is progressive, so neither of these helpers logs an error.
        /// </summary>
        private Capability.FrameType GetInterlaceMode4kIntra()
        {
            return Capability.FrameType.Progressive;
        }

        private Capability.FrameType GetInterlaceMode4k()
        {
            return Capability.FrameType.Progressive;
        }

        /// <summary>
        /// Has no dispatch of its own and relies on GetFormat. Only the 50 Mbps AVC-Intra codes,
        /// the ones given 960 or 1440 widths, force 16:9 output, and HD, 4K and other intra codes
        /// keep the encoded ratio. Example: XavcHDIntra_50mbps_1080p25 has a width of 1440, a
        /// height of 1080 and reports OutputAspectRatio16x9.
        /// </summary>
        public Capability.AspectRatio GetAspectRatio()
        {
            uint video_format = GetFormat();
            if( video_format == Dib.VideoFormat.AVCIntra50_1080i50 ||
                video_format == Dib.VideoFormat.AVCIntra50_1080i60 ||
                video_format == Dib.VideoFormat.AVCIntra50_720p50 ||
                video_format == Dib.VideoFormat.AVCIntra50_720p60 ||
                video_format == Dib.VideoFormat.AVCIntra50_1080p25 ||
                video_format == Dib.VideoFormat.AVCIntra50_1080p30 )
            {
                return Capability.AspectRatio.OutputAspectRatio16x9;
            }

            return Capability.AspectRatio.AsEncoded;
        }

        /// <summary>
        /// Supplies the value that CreateCompressorX264 writes to the Constraint property. It uses
        /// the usual dispatch order and returns the enum's zero value when no profile is set.
        /// </summary>
        private Dib.CodeBookProperty.NabletH264Compressor.ConstraintType GetConstraintClass()
        {
            if( xavcHdIntraProfile != null )
                return GetConstraintClassHDIntra();
            else if( xavcHdProfile != null )
                return GetConstraintClassHD();
            else if( xavc4kIntraProfile != null )
                return GetConstraintClass4kIntra();
            else if( xavc4kProfile != null )
                return GetConstraintClass4k();

            Console.WriteLine( "ERROR! XavcConfiguration::GetConstraintClass() - Video Profile is not set.\n" );
            return 0;
        }

        /// <summary>
        /// The class depends only on the bit-rate tier in the profile name (50, 100 or 200 Mbps),
        /// not on raster, scan or rate.
        /// </summary>
        private Dib.CodeBookProperty.NabletH264Compressor.ConstraintType GetConstraintClassHDIntra()
        {
            switch( xavcHdIntraProfile )
            {
                case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i50:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080i60:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p25:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p30:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_50mbps_1080p24:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_50_HD_INTRA_CLASS;
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p50:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_720p60:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i50:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080i60:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p25:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p30:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p24:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p60:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_100mbps_1080p50:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_100_HD_INTRA_CLASS;
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i50:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080i60:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p25:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p30:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p50:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p60:
                case Capability.XavcHDIntraProfiles.XavcHDIntra_200mbps_1080p24:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_200_HD_INTRA_CLASS;
                default:
                    break;
            }

            Console.WriteLine( "ERROR! XavcConfiguration::GetConstraintClassHDIntra() - unrecognized Video Profile value.\n" );
            return 0;
        }

        /// <summary>
        /// Groups the HD profiles by family, each family mapping to one class. The L2 profiles form
        /// one family, and the 35 family includes XavcHD_35_50 and XavcHD_35_60. The 50 family
        /// shares its class with both 720-line profiles.
        /// </summary>
        private Dib.CodeBookProperty.NabletH264Compressor.ConstraintType GetConstraintClassHD()
        {
            switch( xavcHdProfile )
            {
                case Capability.XavcHDProfiles.XavcHD_L2:
                case Capability.XavcHDProfiles.XavcHD_L2_1080i50:
                case Capability.XavcHDProfiles.XavcHD_L2_1080i5994:
                case Capability.XavcHDProfiles.XavcHD_L2_1080p25:
                case Capability.XavcHDProfiles.XavcHD_L2_1080p2997:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_35_50_60_HD_CLASS;
                case Capability.XavcHDProfiles.XavcHD_35:
                case Capability.XavcHDProfiles.XavcHD_35_1080i50:
                case Capability.XavcHDProfiles.XavcHD_35_1080i5994:
                case Capability.XavcHDProfiles.XavcHD_35_1080p25:
                case Capability.XavcHDProfiles.XavcHD_35_1080p2997:
                case Capability.XavcHDProfiles.XavcHD_35_50:
                case Capability.XavcHDProfiles.XavcHD_35_60:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_50_HD_RDD36_CLASS;
                case Capability.XavcHDProfiles.XavcHD_50:
                case Capability.XavcHDProfiles.XavcHD_50_1080i50:
                case Capability.XavcHDProfiles.XavcHD_50_1080i5994:
                case Capability.XavcHDProfiles.XavcHD_50_1080p25:
                case Capability.XavcHDProfiles.XavcHD_50_1080p2997:
                case Capability.XavcHDProfiles.XavcHD_50_1080p50:
                case Capability.XavcHDProfiles.XavcHD_50_1080p5994:
                case Capability.XavcHDProfiles.XavcHD_720p50:
                case Capability.XavcHDProfiles.XavcHD_720p5994:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_35_50_60_720_HD_CLASS;
                default:
                    break;
            }
            Console.WriteLine( "ERROR! XavcConfiguration::GetConstraintClassHD() - unrecognized Video Profile value.\n" );
            return 0;
        }

        /// <summary>
        /// Non-Alpha profiles choose between the ULTRA_HD classes and Alpha profiles between the 4K
        /// classes. In both groups the non-RDD36 class is used only when xavcConstrainedBytesPerGOP
        /// is explicitly true. Example: XavcHD_L_420_2160p25 gives XAVC_ULTRA_HD_INTRA_RDD36_CLASS
        /// with the flag unset and XAVC_ULTRA_HD_INTRA_CLASS with the flag true.
        /// </summary>
        private Dib.CodeBookProperty.NabletH264Compressor.ConstraintType GetConstraintClass4kIntra()
        {
            switch( xavc4kIntraProfile )
            {
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_2160p5994:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p24:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_420_2160p5994:
                    // A null or false flag passes both nested checks without returning and reaches
                    // the RDD36 return.
                    if( xavcConstrainedBytesPerGOP != null )
                        if( xavcConstrainedBytesPerGOP == true )
                            return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_ULTRA_HD_INTRA_CLASS;                                       
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_ULTRA_HD_INTRA_RDD36_CLASS;                    

                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_2160p5994:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p2398:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p24:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p25:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p2997:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p50:
                case Capability.Xavc4KIntraProfiles.XavcHD_L_Alpha_420_2160p5994:
                    if( xavcConstrainedBytesPerGOP != null )
                        if( xavcConstrainedBytesPerGOP == true )
                            return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_4K_INTRA_CLASS;
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_4K_INTRA_RDD36_CLASS;                    
                default:
                    break;
            }

            Console.WriteLine( "ERROR! XavcConfiguration::GetConstraintClass4kIntra() - unrecognized Video Profile value.\n" );
            return 0;
        }

        /// <summary>
        /// The class follows the bit-rate level in the profile name (35, 50, 100, 200 or 300); the
        /// rate suffix does not affect it.
        /// </summary>
        private Dib.CodeBookProperty.NabletH264Compressor.ConstraintType GetConstraintClass4k()
        {
            switch( xavc4kProfile )
            {
                case Capability.Xavc4KProfiles.Xavc4k35_2160p2398:
                case Capability.Xavc4KProfiles.Xavc4k35_2160p25:
                case Capability.Xavc4KProfiles.Xavc4k35_2160p2997:
                case Capability.Xavc4KProfiles.Xavc4k35_2160p50:
                case Capability.Xavc4KProfiles.Xavc4k35_2160p5994:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_4K_35_CLASS;
                case Capability.Xavc4KProfiles.Xavc4k50_2160p2398:
                case Capability.Xavc4KProfiles.Xavc4k50_2160p25:
                case Capability.Xavc4KProfiles.Xavc4k50_2160p2997:
                case Capability.Xavc4KProfiles.Xavc4k50_2160p50:
                case Capability.Xavc4KProfiles.Xavc4k50_2160p5994:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_4K_50_CLASS;
                case Capability.Xavc4KProfiles.Xavc4k100_2160p2398:
                case Capability.Xavc4KProfiles.Xavc4k100_2160p25:
                case Capability.Xavc4KProfiles.Xavc4k100_2160p2997:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_4K_100_CLASS;
                case Capability.Xavc4KProfiles.Xavc4k200_2160p2398:
                case Capability.Xavc4KProfiles.Xavc4k200_2160p25:
                case Capability.Xavc4KProfiles.Xavc4k200_2160p2997:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_4K_200_CLASS;
                case Capability.Xavc4KProfiles.Xavc4k300_3840p50:
                case Capability.Xavc4KProfiles.Xavc4k300_3840p5994:
                    return Dib.CodeBookProperty.NabletH264Compressor.ConstraintType.XAVC_4K_300_CLASS;
                default:
                    break;
            }

            Console.WriteLine( "ERROR! XavcConfiguration::GetConstraintClass4k() - unrecognized Video Profile value.\n" );
            return 0;
        }
        #endregion

        #region CreateCompressor

        /// <summary>
        /// Reports the raw picture layout the compressor takes as input. With useX264Compressor
        /// set, the 50 Mbps AVC-Intra codes give Planar420YUV_10L and the 4K 200 and 300 levels
        /// give Planar420YUV. Everything else gives Planar422YUV_10L. Example:
        /// XavcHDIntra_100mbps_1080i50 maps to AVCIntra100_1080i50, fails the first test, has no 4K
        /// profile and returns Planar422YUV_10L.
        /// </summary>
        public override uint UncompressedFormat
        {
            get
            {
                if( useX264Compressor )
                {
                    uint videoFormat = GetFormat();
                    if( videoFormat == Dib.VideoFormat.AVCIntra50_1080i50 ||
                        videoFormat == Dib.VideoFormat.AVCIntra50_1080i60 ||
                        videoFormat == Dib.VideoFormat.AVCIntra50_720p50 ||
                        videoFormat == Dib.VideoFormat.AVCIntra50_720p60 ||
                        videoFormat == Dib.VideoFormat.AVCIntra50_1080p25 ||
                        videoFormat == Dib.VideoFormat.AVCIntra50_1080p30 )
                    {
                        return Dib.VideoFormat.Planar420YUV_10L;
                    }
                    else if( xavc4kProfile != null )
                    {
                        switch( xavc4kProfile )
                        {
                            case Capability.Xavc4KProfiles.Xavc4k200_2160p2398:
                            case Capability.Xavc4KProfiles.Xavc4k200_2160p25:
                            case Capability.Xavc4KProfiles.Xavc4k200_2160p2997:
                            case Capability.Xavc4KProfiles.Xavc4k300_3840p50:
                            case Capability.Xavc4KProfiles.Xavc4k300_3840p5994:
                                return Dib.VideoFormat.Planar420YUV;
                        }
                    }
                    return Dib.VideoFormat.Planar422YUV_10L;
                }
                else  // MainConcept Compressor
                {
                    // This path tests no profile at all: every selection gets Planar422YUV.
                    return Dib.VideoFormat.Planar422YUV;
                }

            }
        }

        /// <summary>
        /// Expects converterDestProperties already filled by the caller. Non-Auto color values are
        /// written into that same object before it becomes the compressor's input properties, so
        /// they reach the compressor and stay in the caller's object. Each enum is cast to byte, so
        /// its numeric value is what the setters receive.
        /// </summary>
        public override Dib.CMediaFilter CreateCompressor( Dib.CVideoProperties converterDestProperties, Dictionary<Soa.Vocabulary.Stream, StreamModel> outputStreams, Dib.CVariant vplStream )
        {
            if( colorPrimiaries != ColorPrimaries.Auto )
            {
                converterDestProperties.SetColorPrimaries( (byte)colorPrimiaries );
            }

            if( colorTransferFunction != ColorTransferFunction.Auto )
            {
                converterDestProperties.SetTransferCharacteristics( (byte)colorTransferFunction );
            }

            if( colorMatrix != ColorMatrix.Auto )
            {
                converterDestProperties.SetMatrixCoefficients( (byte)colorMatrix );
            }

            // On a failed Begin, each builder either throws or returns null, depending on the
            // result details.
            if( useX264Compressor )
            {
                return CreateCompressorX264( converterDestProperties, outputStreams, vplStream );
            }
            else
            {
                return CreateCompressorMC( converterDestProperties, outputStreams, vplStream );
            }
        }

        /*
         * Create configured output compressor with outputStream. (x264 version)
         * Returns the created CVideoCompressor.
         */
        private Dib.CMediaFilter CreateCompressorX264( Dib.CVideoProperties converterDestProperties, Dictionary<Soa.Vocabulary.Stream, StreamModel> outputStreams, Dib.CVariant vplStream )
        {
            // Input properties, constraint class and output format are all set before Begin, and
            // Begin's result decides whether the output properties are read at all.
            Dib.CVideoCompressor compressor = Dib.CVideoCompressorInventory.CreateInstance( Dib.FilterType.NabletH264Compressor );

            compressor.SetInputProperties( converterDestProperties );

            // The constraint enum is cast to int; when no profile resolves, the zero value is
            // written after GetConstraintClass has logged an error.
            compressor.SetProperty( Dib.CodeBookProperty.NabletH264Compressor.Constraint, (int)GetConstraintClass() );
            
            compressor.SetOutputFormat( GetFormat() );
            Dib.Result result = compressor.Begin();
            if( result.Failed() )
            {
                Console.WriteLine( "ERROR! XavcConfiguration::CreateCompressorX264() - compressor.Begin() failed!\n" );
                // A failure with non-empty details throws an Exception carrying that text. A
                // failure with null or empty details returns null, so the caller receives no
                // compressor.
                if( !String.IsNullOrEmpty( result.GetDetails() ) )
                {
                    throw new Exception( result.GetDetails() );
                }
                else
                {
                    return null;
                }
            }

            // Each output stream gets its own GetOutputProperties call; an empty dictionary
            // returns the started compressor with no stream updated.
            foreach( var stream in outputStreams )
            {
                stream.Value.Properties = compressor.GetOutputProperties();
            }

            return compressor;
        }

        /*
         * Create configured output compressor with outputStream. (MainConcept version)
         * Returns the created CVideoCompressor.
         */
        private Dib.CMediaFilter CreateCompressorMC( Dib.CVideoProperties converterDestProperties, Dictionary<Soa.Vocabulary.Stream, StreamModel> outputStreams, Dib.CVariant vplStream )
        {
            // Follows the same sequence as CreateCompressorX264 except that no constraint class is
            // set, so the profile reaches this compressor only through GetFormat.
            Dib.CVideoCompressor compressor = Dib.CVideoCompressorInventory.CreateInstance( Dib.FilterType.MainConceptH264Compressor );

            compressor.SetInputProperties( converterDestProperties );

            compressor.SetOutputFormat( GetFormat() );
            Dib.Result result = compressor.Begin();
            if( result.Failed() )
            {
                Console.WriteLine( "ERROR! XavcConfiguration::CreateCompressorMC() - compressor.Begin() failed!\n" );
                // Tests only for null, so an empty details string throws an Exception with an
                // empty message, whereas CreateCompressorX264 returns null in that case.
                if( result.GetDetails() != null )
                {
                    throw new Exception( result.GetDetails() );
                }
                else
                {
                    return null;
                }
            }

            // As in CreateCompressorX264, every stream's Properties is overwritten with the
            // started compressor's output properties.
            foreach( var stream in outputStreams )
            {
                stream.Value.Properties = compressor.GetOutputProperties();
            }

            return compressor;
        }

        #endregion
    }
}
