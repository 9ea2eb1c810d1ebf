/*
 * Collects MPEG-1 and MPEG-2 encoder settings from a codec description and applies them to an
 * MPEG-2 compressor filter. The constructor reads VBV values from the codec's selected parameter
 * collections and all other settings from its direct parameters, storing each in a nullable field.
 * It then fixes MPEG-1 defaults and applies any GOP structure override. CreateCompressor sends
 * only the fields that were set to a new compressor, chooses the encoder DLLs and the statistics
 * file, starts the compressor, and copies its output properties onto every output stream.
 * UncompressedFormat tells the caller which planar YUV layout to feed in, based on encoder version
 * and chroma.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obratia.Dib;
using static Obratia.Soa.Facility.Transcoder.Capability;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class Mpeg2Configuration : VideoTranscoderConfiguration
    {
        /// <summary>
        /// A nullable setting stays null when the codec lacks its parameter, and CreateCompressor
        /// then sends nothing for it.
        /// </summary>
        private int? windowSize;
        private int? subWindowSize;
        private GopConfiguration? closedGopInterval;
        private int? bitRate;
        private uint? videoFormat;
        private bool? startWithIFrame;
        private int? motionEstimationFactor;
        private int? videoPerformanceSetting;
        private bool? optimizeForLowBitrates;
        private Mpeg2Profile? profile;
        private Mpeg2Level? level;
        private Mpeg2Chroma? chroma;
        private IntraDCPrecision? intraDCPrecision;
        private int? vbvBufferSize;
        private int? vbvDelay;
        private Uri configurationFile;
        private MpegEncoderVersion? mpegEncoderVersion;
        /// <summary>
        /// Display text of the chosen version, later used as a DLL folder name; it may carry a "
        /// (32 bit only)" suffix.
        /// </summary>
        private string mpegEncoderVersionString;
        /// <summary>
        /// When true, the GOPStructureN and GOPStructureM values replace the window sizes read from
        /// the GopStructure complex.
        /// </summary>
        private bool gopStructureOverrideActive;
        private bool maintainGOPStructure;
        private int? gopStructureOverrideNValue;
        private int? gopStructureOverrideMValue;

        public Mpeg2Configuration(
            IEnumerable<Parameter> parameters,
            IEnumerable<Filter> filters,
            IEnumerable<AssembleFilter> assembleFilters,
            IEnumerable<ParameterSetCollection> parameterSetCollections,
            Codec codec,
            InitInfo initInfo = null)
            : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {
            // Flattens the chosen parameter collection of every selection. Only the two VBV
            // identifiers are read here, and a later occurrence overwrites an earlier one.
            foreach (var parameter in from s in codec.Selections from parameter in s.SelectedCollection.Parameters select parameter)
            {
                if (parameter.Identifier == Vocabulary.VbvDelay)
                {
                    vbvDelay = (int)parameter.Value;
                }

                if (parameter.Identifier == Vocabulary.VbvBufferSize)
                {
                    // Scaled by 1000 before it reaches the compressor; for example, a parameter of
                    // 1835 becomes 1835000.
                    vbvBufferSize = 1000 * (int)parameter.Value;
                }
            }

            foreach (var parameter in codec.Parameters)
            {
                if( parameter.Identifier == Vocabulary.Mpeg2SetGopTimecode )
                {
                    // Adds a stage pairing the VITC timecode and MPEG-2 GOP timecode metadata
                    // types to the inherited formatters. Only the presence of the parameter
                    // matters, not its value, and each occurrence adds one stage.
                    formatters.Add( CDibUtils.CreateStage( MetadataType.Vitc1TimeCode, MetadataType.Mpeg2GopTimeCode ) );
                }

                if (parameter.Identifier == Vocabulary.ConfigurationFileIdentifier)
                {
                    // Ends up null if the value is not a Uri.
                    this.configurationFile = parameter.Value as Uri;
                }

                if (parameter.Identifier == Vocabulary.MpegEncoderVersion)
                {
                    this.mpegEncoderVersion = EnumUtils.Parse<MpegEncoderVersion>( parameter );
                    // Auto is resolved here to a fixed version with a matching display string, so
                    // the field is not left holding Auto after construction. Other versions keep
                    // the parameter's own text.
                    if(this.mpegEncoderVersion.Value == MpegEncoderVersion.Auto)
                    {
                        this.mpegEncoderVersion = MpegEncoderVersion.Mainconcept_9_9;
                        this.mpegEncoderVersionString = "MainConcept v9.9";
                    }

                    else
                    {
                        this.mpegEncoderVersionString = parameter.ValueString;
                    }
                }

                if (parameter.Identifier == Vocabulary.Bitrate)
                {
                    // Multiplied by 1000, so 8000 becomes 8000000; CreateCompressor later passes
                    // it as a long.
                    this.bitRate = (int)parameter.Value * 1000;
                }

                if( parameter.Identifier == Vocabulary.GOPStructureOverride )
                {
                    this.gopStructureOverrideActive = (bool)parameter.Value;
                }

                if (parameter.Identifier == Vocabulary.MaintainGOPStructure )
                {
                    this.maintainGOPStructure = (bool)parameter.Value;
                }

                if (parameter.Identifier == Vocabulary.GopStructure)
                {
                    // The value must be a Complex, and only its window and sub-window properties
                    // are taken.
                    foreach (var property in (parameter.Value as Complex).Properties)
                    {
                        if (property.Identifier == Vocabulary.GopWindowSize)
                        {
                            this.windowSize = (int)property.Value;
                        }

                        if (property.Identifier == Vocabulary.GopSubWindowSize)
                        {
                            this.subWindowSize = (int)property.Value;
                        }
                    }
                }

                if (parameter.Identifier == Vocabulary.GopConfiguration)
                {
                    this.closedGopInterval = EnumUtils.Parse<GopConfiguration>(parameter);
                }

                if (parameter.Identifier == Vocabulary.StartWithIFrame)
                {
                    this.startWithIFrame = (bool)parameter.Value;
                }

                if (parameter.Identifier == Vocabulary.MotionEstimationFactor)
                {
                    this.motionEstimationFactor = (int)parameter.Value;
                }

                if (parameter.Identifier == Vocabulary.VideoPerformanceSetting)
                {
                    this.videoPerformanceSetting = (int)parameter.Value;
                }

                if (parameter.Identifier == Vocabulary.OptimizeForLowBitrates)
                {
                    this.optimizeForLowBitrates = (bool)parameter.Value;
                }

                if (parameter.Identifier == Vocabulary.Mpeg2Profile)
                {
                    this.profile = EnumUtils.Parse<Mpeg2Profile>(parameter);
                }

                if (parameter.Identifier == Vocabulary.Mpeg2Level)
                {
                    this.level = EnumUtils.Parse<Mpeg2Level>(parameter);
                }

                if (parameter.Identifier == Vocabulary.Mpeg2Chroma)
                {
                    this.chroma = EnumUtils.Parse<Mpeg2Chroma>(parameter);
                }

                if (parameter.Identifier == Vocabulary.IntraDcPrecision)
                {
                    this.intraDCPrecision = EnumUtils.Parse<IntraDCPrecision>(parameter);
                }

                if( parameter.Identifier == Vocabulary.GOPStructureN )
                {
                    this.gopStructureOverrideNValue = (int)parameter.Value;
                }

                if (parameter.Identifier == Vocabulary.GOPStructureM)
                {
                    this.gopStructureOverrideMValue = (int)parameter.Value;
                }
            }

            // Runs after the loop, so MPEG-1 always gets eight-bit intra DC precision and 4:2:0
            // chroma, whatever the parameters said.
            if (codec.Identifier == Vocabulary.Mpeg1CodecIdentifier)
            {
                this.videoFormat = VideoFormat.MPEG1;
                this.intraDCPrecision = IntraDCPrecision.Eight;
                this.chroma = Mpeg2Chroma.Chroma420;
            }

            else
            {
                this.videoFormat = VideoFormat.MPEG2;
            }

            // Applied after all parameters are read, so the override wins whatever the parameter
            // order. A missing N or M leaves that size as it was read from GopStructure.
            if( this.gopStructureOverrideActive )
            {
                if( this.gopStructureOverrideNValue.HasValue )
                {
                    this.windowSize = this.gopStructureOverrideNValue.Value;
                }
                
                if( this.gopStructureOverrideMValue.HasValue )
                {
                    this.subWindowSize = this.gopStructureOverrideMValue.Value;
                }
            }
        }

        /// <summary>
        /// Lets callers change the start-with-I-frame choice after construction; null means the
        /// property is not sent to the compressor.
        /// </summary>
        public bool? StartWithIFrame
        {
            get { return this.startWithIFrame; }
            set { this.startWithIFrame = value; }
        }

        public override CMediaFilter CreateCompressor( CVideoProperties converterDestProperties, Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream )
        {
            // The same compressor type serves MPEG-1; the output format set near the end tells the
            // two apart.
            var compressor = CVideoCompressorInventory.CreateInstance(FilterType.MainConceptMpeg2Compressor);

            compressor.SetInputProperties(converterDestProperties);

            // Only true turns key frame adjustment on; false sends nothing.
            if (this.maintainGOPStructure)
            {
                compressor.SetProperty(CodeBookProperty.VideoCompressor.EnableKeyFrameAdjustment, true);
            }

            // Window size is sent as the compressor's N property and sub-window size as its M
            // property.
            if (this.windowSize != null)
            {
                compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.N, this.windowSize.Value);
            }

            if (this.subWindowSize != null)
            {
                compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.M, this.subWindowSize.Value);
            }

            if (this.closedGopInterval != null)
            {
                compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.ClosedGopInterval, (int)this.closedGopInterval.Value);
            }

            if(this.startWithIFrame != null)
            {
                // Booleans go to the compressor as the integers 1 or 0 here, unlike key frame
                // adjustment, which is sent as true.
                compressor.SetProperty( CodeBookProperty.MainConceptMpeg2Compressor.StartWithIFrame,
                    this.startWithIFrame.Value ? 1 : 0);
            }

            if(this.motionEstimationFactor != null)
            {
                compressor.SetProperty( CodeBookProperty.MainConceptMpeg2Compressor.MotionEstimationFactor,
                    this.motionEstimationFactor.Value);
            }

            if(this.videoPerformanceSetting != null)
            {
                compressor.SetProperty( CodeBookProperty.MainConceptMpeg2Compressor.PerformanceLevel,
                    this.videoPerformanceSetting.Value);
            }

            if(this.optimizeForLowBitrates != null)
            {
                compressor.SetProperty( CodeBookProperty.MainConceptMpeg2Compressor.OptimizeForLowBitrates,
                    this.optimizeForLowBitrates.Value ? 1 : 0);
            }

            if(this.profile != null)
            {
                compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.Profile, (int)this.profile.Value);
            }

            if(this.level != null)
            {
                compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.Level, (int)this.level.Value);
            }

            if (this.chroma != null)
            {
                compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.Chroma, (int)this.chroma.Value);
            }

            if (this.intraDCPrecision != null)
            {
                compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.IntraDCPrecision, (int)this.intraDCPrecision.Value);
            }

            if (this.vbvBufferSize.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.VbvBufferSize, this.vbvBufferSize.Value);
            }

            if (this.vbvDelay.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.VbvDelay, this.vbvDelay.Value);
            }

            if (this.bitRate != null)
            {
                compressor.SetProperty(CodeBookProperty.VideoCompressor.BitRate, (long)this.bitRate.Value);
            }

            if (this.configurationFile != null)
            {
                compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.ConfigurationFile, this.configurationFile.LocalPath);
            }

            // Builds DLL paths of the form MPEG\<version>\<dll>. For example, the version text "V
            // (32 bit only)" gives MPEG\V\mc_enc_mp2v.dll in a 32-bit process and throws in a
            // 64-bit one.
            if ( this.mpegEncoderVersion != null && this.mpegEncoderVersionString != null)
            {
                if (this.mpegEncoderVersion != MpegEncoderVersion.Auto)
                {
                    // A pointer size of 8 bytes means a 64-bit process.
                    bool is64bit = IntPtr.Size == 8;

                    string versionString = "MPEG\\";

                    //if mpegEncoderString contains "(32 bit only)"
                    if( this.mpegEncoderVersionString.IndexOf( " (32 bit only)" ) != -1 )
                    {
                        if (is64bit == true)
                        {
                            throw new SystemException( "Selected MPEG encoder version is only supported in 32 bit mode. Please enable \"Run as 32 bit process\"." );
                        }

                        versionString += this.mpegEncoderVersionString.Substring( 0, this.mpegEncoderVersionString.IndexOf( " (32 bit only)" ) );
                    }

                    else
                    {
                        versionString += this.mpegEncoderVersionString;
                    }

                    versionString += "\\";
   
                    // The config DLL sits in the same folder as the encoder DLL, so its path is
                    // taken before the encoder file name is appended.
                    string configDll = versionString + "mc_config_mp2v.dll";
                    versionString += "mc_enc_mp2v.dll";

                    compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.EncoderDll, versionString);

                    // The config DLL is sent for every version except the four listed.
                    if ((this.mpegEncoderVersion != MpegEncoderVersion.Mainconcept_9_9)
                        && (this.mpegEncoderVersion != MpegEncoderVersion.Mainconcept_9_8)
                        && (this.mpegEncoderVersion != MpegEncoderVersion.Mainconcept_9_7_1)
                        && (this.mpegEncoderVersion != MpegEncoderVersion.Mainconcept_9_7_0))
                    {
                        compressor.SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.ConfigDll, configDll);
                    }
                }
            }

            // An input statistics file takes precedence and is used with analysis off. Only when
            // there is none does an output statistics file turn analysis on and become the
            // metadata file.
            if (this.statisticsFileIn != null)
            {
                compressor.SetProperty( CodeBookProperty.MainConceptMpeg2Compressor.Analyze, false );
                compressor.SetProperty( CodeBookProperty.MainConceptMpeg2Compressor.MetadataFile, this.statisticsFileIn.LocalPath );
            }
            else if (this.statisticsFileOut != null)
            {
                compressor.SetProperty( CodeBookProperty.MainConceptMpeg2Compressor.Analyze, true );
                compressor.SetProperty( CodeBookProperty.MainConceptMpeg2Compressor.MetadataFile, this.statisticsFileOut.LocalPath );
            }

            // Falls back to MPEG-2 so that the Value read by SetOutputFormat is present.
            if (this.videoFormat == null)
            {
                this.videoFormat = VideoFormat.MPEG2;
            }

            if( vplStream != null )
            {
                compressor.SetProperty( CodeBookProperty.H264FanOutCompressor.Stream, vplStream );
            }

            // All properties above are set before Begin starts the compressor.
            compressor.SetOutputFormat(this.videoFormat.Value);

            Result result = compressor.Begin();

            // A failure with details throws; a failure without details only logs and returns null,
            // so callers must check for null.
            if (result.Failed())
            {
                System.Console.WriteLine("ERROR! Mpeg2Configuration::CreateCompressor() - compressor.Begin() failed!\n");

                if (!String.IsNullOrEmpty(result.GetDetails()))
                {
                    throw new Exception( result.GetDetails() );
                }

                return null;
            }

            // store actual properties on output stream
            foreach (var outputStreamEntry in outputStreams)
            {
                // Every stream receives the same properties, read after a successful Begin.
                outputStreamEntry.Value.Properties = compressor.GetOutputProperties();
            }

            return compressor;
        }

        public override uint UncompressedFormat
        {
            get
            {
                // The two versions tested here always take 4:2:0 input, whatever the chroma
                // setting.
                if (this.mpegEncoderVersion == MpegEncoderVersion.Mainconcept_8_8_0 || this.mpegEncoderVersion == MpegEncoderVersion.Mainconcept_8_6_0)
                {
                    return Obratia.Dib.VideoFormat.Planar420YUV;
                }

                // Unset chroma falls to the default branch, so both unset and 4:2:2 give planar
                // 4:2:2; only 4:2:0 gives planar 4:2:0.
                switch (this.chroma)
                {
                    case Capability.Mpeg2Chroma.Chroma420:
                        return Obratia.Dib.VideoFormat.Planar420YUV;
                    case Capability.Mpeg2Chroma.Chroma422:
                    default:
                        return Obratia.Dib.VideoFormat.Planar422YUV;
                }

            }
        }
    }
}
