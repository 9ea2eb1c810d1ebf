/*
 * Turns a list of vocabulary parameters and selections into settings for an H.265 compressor and
 * for optional Dolby Vision pre- and postprocessor filters. The constructor walks the parameter
 * list once and stores each recognised identifier in a field, mostly nullable ones. It then takes
 * the aspect ratio from the codec's defaults and lets the user's selections override it.
 * CreateCompressor later reads those fields and pushes only the ones that were set, and not marked
 * NotSet, onto a new compressor. It then applies the first output stream's bitrate and
 * rate-control choice before calling Begin. UncompressedFormat and the two Dolby factory methods
 * derive their pixel formats from the stored profile and from base-class Dolby settings.
 */
using static Obratia.Soa.Facility.Transcoder.Capability;
using Obratia.Soa.Vocabulary;
using System;
using System.Collections.Generic;
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// All fields declared here are written only by the constructor; UncompressedFormat and the
    /// create methods only read them.
    /// </summary>
    public class X265Configuration : VideoTranscoderConfiguration
    {
        /// <summary>
        /// Null means the parameter was absent, and CreateCompressor then leaves the matching
        /// compressor property untouched; the same convention holds for the other nullable fields
        /// below.
        /// </summary>
        private int? keyFrameInterval;

        /// <summary>
        /// Starts at -1 instead of null, so CreateCompressor always sends FixedIdrFrameInterval,
        /// passing -1 unless an enabled parameter supplied a value.
        /// </summary>
        private int? FixedKeyFrameInterval = -1;

        private bool? openGop;

        private int? sceneCutThreshold;

        private bool? noSceneCut;

        private int? maxBFrames;

        private X265BAdapt? badapt;

        private X265BPyramid? bpyramid;

        private int? refFrames;

        /// <summary>
        /// Local file path taken from an enabled FrameTypesPath parameter whose value is a Uri;
        /// stays null for a disabled parameter or a value of any other type.
        /// </summary>
        public string frameTypesPositionsPath;

        private X265VideoFormat? videoFormat;

        private X265ColorPrimaries? colorPrim;

        private X265TransferCharacteristics? transfer;

        private X265TransferCharacteristics? alternativeTransfer;

        private X265ColorMatrix? colorMatrix;

        private int? lookAhead;

        private double? ipRatio;

        private double? aqStrength;

        private X265Profiles? profile;

        private X265Levels? level;

        private X265Tuning? tuning;

        private X265Presets? preset;

        /// <summary>
        /// Extra encoder command-line text, appended after the strict CBR flags when HRD compliance
        /// and the constant bitrate collection are both selected, otherwise passed on its own.
        /// </summary>
        private string commandLine;

        // Mastering Display SEI
        private bool? bMasterDisplayMetadata;

        /// <summary>
        /// Chromaticity coordinates and luminance bounds for the mastering display string; they
        /// default to 0 when no parameter supplies them and are used only when
        /// bMasterDisplayMetadata is true.
        /// </summary>
        private double masterDispRx;

        private double masterDispRy;

        private double masterDispGx;

        private double masterDispGy;

        private double masterDispBx;

        private double masterDispBy;

        private double masterDispWPx;

        private double masterDispWPy;

        private double maxMasterDispLuminance;

        private double minMasterDispLuminance;

        // Content Light Level SEI
        private bool? bAddContentLightLevelMetadata;

        /// <summary>
        /// Content light level values, sent to the compressor only when
        /// bAddContentLightLevelMetadata is true; 0 when no parameter supplies them.
        /// </summary>
        private int maxCLL;

        private int maxFALL;

        /// <summary>
        /// Display aspect ratio; starts as AsEncoded and may be replaced first by the codec's
        /// defaults and then by the user's Aspect Ratio selection.
        /// </summary>
        private AspectRatio aspect = AspectRatio.AsEncoded;

        /// <summary>
        /// Parameters go to the base class in a different order than this signature takes them.
        /// Values are read by unboxing casts, so a parameter whose boxed value is not exactly the
        /// cast type, such as a long for an int field, throws InvalidCastException. When an
        /// identifier occurs more than once the last occurrence wins, because each match overwrites
        /// its field.
        /// </summary>
        public X265Configuration(IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, IEnumerable<Obratia.Soa.Vocabulary.Parameter> parameters, IEnumerable<Selection> parameterSelections, Obratia.Soa.Vocabulary.Codec codec, InitInfo initInfo = null) : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {
            foreach (Obratia.Soa.Vocabulary.Parameter parameter in parameters)
            {
                // The else-if chain stops at the first matching identifier, so each parameter sets
                // at most one field; unmatched identifiers are ignored here.
                if (parameter.Identifier == Vocabulary.X265KeyFrameInt)
                {
                    keyFrameInterval = (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X265FixedKeyFrameInt)
                {
                    // A disabled fixed interval leaves both this field at -1 and the watermark
                    // property untouched.
                    if (parameter.Enabled)
                    {
                        FixedKeyFrameInterval = (int)parameter.Value;
                        // Mirrors the enabled value into the base class's watermark properties, so
                        // the compressor and the watermark converter get the same fixed IDR
                        // interval.
                        nexGuardG2Properties.SetProperty(CodeBookProperty.NexGuardVideoWatermarkConverter.FixedIdrFrameInterval, (int)parameter.Value);
                    }
                }                
                else if ((parameter.Identifier == Vocabulary.FrameTypesPath) && parameter.Enabled)
                {
                    // as returns null for a non-Uri value instead of throwing, and the null check
                    // then skips the assignment.
                    Uri frameTypesPositionsPathUri = parameter.Value as Uri;
                    if (frameTypesPositionsPathUri != null)
                    {
                        frameTypesPositionsPath = frameTypesPositionsPathUri.LocalPath;
                    }
                }
                else if (parameter.Identifier == Vocabulary.X265OpenGop)
                {
                    openGop = (bool)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X265SceneCutThreshold)
                {
                    // Enabled doubles as the scene-cut switch. A disabled parameter gives
                    // noSceneCut true and a threshold of 0 whatever its Value, while an enabled
                    // one with Value 40 gives false and 40. CreateCompressor sends whichever
                    // threshold results.
                    noSceneCut = !parameter.Enabled;
                    sceneCutThreshold = noSceneCut.Value ? 0 : (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X265BFrames)
                {
                    maxBFrames = (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X265BAdapt)
                {
                    badapt = EnumUtils.Parse<X265BAdapt>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X265BPyramid)
                {
                    bpyramid = EnumUtils.Parse<X265BPyramid>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X265ReferenceFrames)
                {
                    refFrames = (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X265VideoFormat)
                {
                    videoFormat = EnumUtils.Parse<X265VideoFormat>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X265ColorPrimaries)
                {
                    colorPrim = EnumUtils.Parse<X265ColorPrimaries>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X265TransferCharacteristics)
                {
                    transfer = EnumUtils.Parse<X265TransferCharacteristics>(parameter);
                }
                else if (parameter.Enabled && (parameter.Identifier == Vocabulary.AlternativeTransferCharacteristics))
                {
                    alternativeTransfer = EnumUtils.Parse<X265TransferCharacteristics>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X265ColorMatrix)
                {
                    colorMatrix = EnumUtils.Parse<X265ColorMatrix>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X265Lookahead)
                {
                    lookAhead = (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X265IPRatio)
                {
                    ipRatio = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X265AdapativeQuantizationStrength)
                {
                    aqStrength = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X265Profile)
                {
                    profile = EnumUtils.Parse<X265Profiles>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X265Level)
                {
                    level = EnumUtils.Parse<X265Levels>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X265Preset)
                {
                    preset = EnumUtils.Parse<X265Presets>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X265Tuning)
                {
                    tuning = EnumUtils.Parse<X265Tuning>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X265CommandLine)
                {
                    // Uses the parameter's ToString rather than its Value, so the stored text is
                    // whatever that conversion yields.
                    commandLine = parameter.ToString();
                }
                else if (parameter.Identifier == Vocabulary.AddMasterDisplayMetadata)
                {
                    bMasterDisplayMetadata = (bool)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataRxCoordinate)
                {
                    masterDispRx = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataRyCoordinate)
                {
                    masterDispRy = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataGxCoordinate)
                {
                    masterDispGx = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataGyCoordinate)
                {
                    masterDispGy = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataBxCoordinate)
                {
                    masterDispBx = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataByCoordinate)
                {
                    masterDispBy = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataWPxCoordinate)
                {
                    masterDispWPx = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataWPyCoordinate)
                {
                    masterDispWPy = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataMinMasterLuminance)
                {
                    minMasterDispLuminance = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataMaxMasterLuminance)
                {
                    maxMasterDispLuminance = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.AddCTA8613ContentLightLevelMetadata)
                {
                    bAddContentLightLevelMetadata = (bool)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataMaxCLL)
                {
                    maxCLL = (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.HdrMetadataMaxFALL)
                {
                    maxFALL = (int)parameter.Value;
                }
            }

            // Codec defaults are read first so that the user selections in the loop below can
            // override them; a null codec leaves aspect at AsEncoded and the sample ratio
            // untouched.
            if (codec != null)
            {
                foreach (var selection in codec.ParameterSelections)
                {
                    foreach (var collection in selection.Collections)
                    {
                        if (collection.Identifier == Vocabulary.AspectRatioDisplayCollection)
                        {
                            foreach (var param in collection.Parameters)
                            {
                                // Inside the display collection the parameter is matched by its
                                // Name text, while the sample collection below matches by
                                // Identifier.
                                if (param.Name == "Aspect Ratio")
                                {
                                    this.aspect = EnumUtils.Parse<AspectRatio>(param);
                                }
                            }
                        }
                        else if (collection.Identifier == Vocabulary.AspectRatioSampleCollection)
                        {
                            foreach (var param in collection.Parameters)
                            {
                                // SARwidth and SARheight are base-class members; they are written
                                // here and overwritten again if the user's selection below picks
                                // the sample collection.
                                if (param.Identifier == Vocabulary.SampleAspectRatioWidth)
                                {
                                    this.SARwidth = (int)param.Value;
                                }
                                if (param.Identifier == Vocabulary.SampleAspectRatioHeight)
                                {
                                    this.SARheight = (int)param.Value;
                                }
                            }
                        }
                    }
                }
            }
            // override with user settings...
            foreach (var selection in parameterSelections)
            {
                // Only the selection named Aspect Ratio is considered, and its SelectedCollection
                // decides which representation is set; a selected collection with any other
                // identifier changes nothing.
                if (selection.Name == "Aspect Ratio")
                {
                    if (selection.SelectedCollection.Identifier == Vocabulary.AspectRatioDisplayCollection)
                    {
                        this.aspect = EnumUtils.Parse<AspectRatio>(selection.SelectedCollection[Vocabulary.AspectRatio]);
                    }
                    else if (selection.SelectedCollection.Identifier == Vocabulary.AspectRatioSampleCollection)
                    {
                        // Width and height are both unboxed as int, so a selected sample
                        // collection whose values have another type throws here.
                        this.SARwidth = (int)selection.SelectedCollection[Vocabulary.SampleAspectRatioWidth].Value;
                        this.SARheight = (int)selection.SelectedCollection[Vocabulary.SampleAspectRatioHeight].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the ratio resolved by the constructor: the user selection if present, else the
        /// codec default, else AsEncoded.
        /// </summary>
        public AspectRatio GetAspectRatio()
        {
            return this.aspect;
        }

        /// <summary>
        /// Creates, configures and starts a Dolby Vision preprocessor for the given source. Main10
        /// gives Planar420YUV_10L output and Main422_10 gives Planar422YUV_10L. Any other stored
        /// profile throws, and with no profile SetOutputFormat is not called at all. Begin has
        /// already been called on the returned filter.
        /// </summary>
        public CVideoConverter CreateDolbyVisionPreprocessorHEVCConverter(CVideoProperties sourceProperties)
        {
            CVideoConverter dolbyPreFilter = CVideoConverterInventory.CreateInstance(FilterType.DolbyVisionPreprocessor);

            Result result = dolbyPreFilter.SetInputProperties(sourceProperties);
            // Each Result is handed to ErrorUtils.ThrowDibError with its details before the next
            // configuration step runs.
            ErrorUtils.ThrowDibError(result, result.GetDetails());
            if (profile.HasValue)
            {
                if (this.profile.Value == X265Profiles.Main10)
                    dolbyPreFilter.SetOutputFormat(VideoFormat.Planar420YUV_10L);
                else if (this.profile.Value == X265Profiles.Main422_10)
                    dolbyPreFilter.SetOutputFormat(VideoFormat.Planar422YUV_10L);
                else
                    throw new Exception("Incorrect configuration: DolbyVision HEVC filter must only be enabled with Main 10 or Main 422 10 profiles");
            }
            // A value of 0 means MaxSceneFrames is not set; any nonzero value, negative ones
            // included, is passed on.
            if (dolbyVisionHEVCMaxSceneChange != 0)
                dolbyPreFilter.SetProperty(CodeBookProperty.DolbyVisionPreprocessor.MaxSceneFrames, dolbyVisionHEVCMaxSceneChange);

            result = dolbyPreFilter.Begin();
            ErrorUtils.ThrowDibError(result, result.GetDetails());

            return dolbyPreFilter;
        }

        /// <summary>
        /// Creates, configures and starts a Dolby Vision postprocessor for the given source. It
        /// uses the base-class MaxCLL and MaxFALL values and always sets Level1Filter to 0 before
        /// Begin.
        /// </summary>
        public CVideoConverter CreateDolbyVisionPostrocessorHEVCConverter(CVideoProperties sourceProperties)
        {
            CVideoConverter dolbyPostFilter = CVideoConverterInventory.CreateInstance(FilterType.DolbyVisionPostprocessor);

            Result result = dolbyPostFilter.SetInputProperties(sourceProperties);
            ErrorUtils.ThrowDibError(result, result.GetDetails());
            // Negative values skip the property, while 0 and above are sent; MaxCLL 0 is set,
            // MaxCLL -1 is not.
            if (dolbyVisionHEVCMaxCLL >= 0)
                dolbyPostFilter.SetProperty(CodeBookProperty.DolbyVisionPostprocessor.MaxCLL, dolbyVisionHEVCMaxCLL);
            if (dolbyVisionHEVCMaxFALL >= 0)
                dolbyPostFilter.SetProperty(CodeBookProperty.DolbyVisionPostprocessor.MaxFALL, dolbyVisionHEVCMaxFALL);
            dolbyPostFilter.SetProperty(CodeBookProperty.DolbyVisionPostprocessor.Level1Filter, 0);
           
            result = dolbyPostFilter.Begin();
            ErrorUtils.ThrowDibError(result, result.GetDetails());

            return dolbyPostFilter;
        }
        /// <summary>
        /// Pixel format the compressor input must have. The Dolby Vision flag takes precedence and
        /// gives PackedRGB_48. Otherwise Main10, Main12 and Main422_10 select their planar layouts,
        /// and every other case, no profile included, falls back to Planar420YUV.
        /// </summary>
        public override uint UncompressedFormat
        {
            get
            {
                if (this.bDolbyVisionHEVCFilter == true)
                {
                        return VideoFormat.PackedRGB_48;
                }
                if (this.profile != null)
                {
                    if (this.profile == X265Profiles.Main10)
                    {
                        return VideoFormat.Planar420YUV_10L;
                    }
                    else if (this.profile == X265Profiles.Main12)
                    {
                        return VideoFormat.Planar420YUV_12L;
                    }
                    else if (this.profile == X265Profiles.Main422_10)
                    {
                        return VideoFormat.Planar422YUV_10L;
                    }
                }

                return VideoFormat.Planar420YUV;
            }
        }

        /// <summary>
        /// Builds an H.265 compressor from the stored fields, then configures and starts it for the
        /// first entry of outputStreams and stores that stream's output properties in its
        /// StreamModel. With an empty outputStreams the loop never runs, so the compressor is
        /// returned with its codec-level properties but without input properties, output format or
        /// Begin.
        /// </summary>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.H265Compressor);
            if (keyFrameInterval.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.MaxKeyFrameInterval, keyFrameInterval.Value);
            }

            if (FixedKeyFrameInterval.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.FixedIdrFrameInterval, FixedKeyFrameInterval.Value);
            }
            
            if (openGop.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.OpenGop, openGop.Value);
            }
            if (sceneCutThreshold.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.SceneCutThreshold, sceneCutThreshold.Value);
            }
            // Zero or negative B-frame and reference counts are treated like absent ones and leave
            // the compressor's setting alone.
            if (maxBFrames.HasValue && maxBFrames.Value > 0)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.MaxBFrames, maxBFrames.Value);
            }
            // For the enum fields NotSet acts as a second unset marker alongside null, and either
            // one leaves the property untouched; videoFormat and preset below have no NotSet check
            // and are sent whenever present.
            if (badapt.HasValue && (badapt != X265BAdapt.NotSet))
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.AdaptiveBFrameScheduling, (int)badapt.Value);
            }
            if (bpyramid.HasValue && (bpyramid != X265BPyramid.NotSet))
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.BPyramid, (int)bpyramid.Value);
            }
            if (refFrames.HasValue && refFrames.Value > 0)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.MaxRefFrames, refFrames.Value);
            }
            if (videoFormat.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.VideoFormat, (int)videoFormat);
            }
            if (colorPrim.HasValue && (colorPrim != X265ColorPrimaries.NotSet))
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.ColorPrimaries, (int)colorPrim.Value);
            }
            if (transfer.HasValue && (transfer != X265TransferCharacteristics.NotSet))
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.TransferCharacteristics, (int)transfer.Value);
            }
            if (colorMatrix.HasValue && (colorMatrix != X265ColorMatrix.NotSet))
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.ColorMatrix, (int)colorMatrix.Value);
            }
            if (alternativeTransfer.HasValue && (alternativeTransfer != X265TransferCharacteristics.NotSet))
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.AlternativeTransferCharacteristics, (int)alternativeTransfer.Value);
            }
            if (lookAhead.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.Lookahead, lookAhead.Value);
            }
            if (ipRatio.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.IPRatio, ipRatio.Value);
            }
            if (aqStrength.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.AdaptiveQuantizationStrength, aqStrength.Value);
            }
            if (profile != null && profile != X265Profiles.NotSet)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.Profile, (int)profile);
            }
            if (tuning.HasValue && tuning.Value != X265Tuning.NotSet)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.Tuning, (int)tuning);
            }
            // Level is tested against its underlying value 0 rather than against a named member.
            if (level != null && (int)level != 0)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.Level, (int)level);
            }
            if (preset != null)
            {
                compressor.SetProperty(CodeBookProperty.H265Compressor.Preset, (int)preset);
            }
            // Mastering Display SEI
            if (bMasterDisplayMetadata != null && bMasterDisplayMetadata == true)
            {
                // Each coordinate becomes an integer count of 0.00002 steps and each luminance a
                // count of 0.0001 steps. Adding half a step before the truncating int cast rounds
                // to the nearest step for non-negative input. Gx 0.265 gives 0.26501 / 0.00002 =
                // 13250.5, truncated to 13250, and a maximum luminance of 1000 gives 10000000. The
                // string lists G, B, R, the white point, then maximum and minimum luminance.
                string masteringDisplaySeiString = "G(" + (int)((masterDispGx + 0.00001) / 0.00002) + "," + (int)((masterDispGy + 0.00001) / 0.00002) + ")B(" + (int)((masterDispBx + 0.00001) / 0.00002) + "," + (int)((masterDispBy + 0.00001) / 0.00002) + ")R(" + (int)((masterDispRx + 0.00001) / 0.00002) + "," + (int)((masterDispRy + 0.00001) / 0.00002) + ")WP(" + (int)((masterDispWPx + 0.00001) / 0.00002) + "," + (int)((masterDispWPy + 0.00001) / 0.00002) + ")L(" + (int)((maxMasterDispLuminance + 0.00005) / 0.0001) + "," + (int)((minMasterDispLuminance + 0.00005) / 0.0001) + ")";
                compressor.SetProperty(CodeBookProperty.H265Compressor.MasteringDisplayColorVolume, masteringDisplaySeiString);
            }
            // Content Light Level SEI
            if (bAddContentLightLevelMetadata != null && bAddContentLightLevelMetadata == true)
            {
                // Both values are sent together once the flag is true; if only one parameter was
                // supplied, the other goes as 0.
                compressor.SetProperty(CodeBookProperty.H265Compressor.MaxCLL, maxCLL);
                compressor.SetProperty(CodeBookProperty.H265Compressor.MaxFALL, maxFALL);
            }
            // A read and a write statistics file both set StatFile, and when both URIs are present
            // the write path is set last. Each CString is disposed as soon as SetProperty returns.
            if (this.statisticsFileIn != null)
            {
                int flag = 1;
                compressor.SetProperty(CodeBookProperty.H265Compressor.StatRead, flag);

                using (CString statFileName = new CString(this.statisticsFileIn.LocalPath))
                {
                    compressor.SetProperty(CodeBookProperty.H265Compressor.StatFile, statFileName);
                }
            }

            if (this.statisticsFileOut != null)
            {
                int flag = 1;
                compressor.SetProperty(CodeBookProperty.H265Compressor.StatWrite, flag);

                using (CString statFileName = new CString(this.statisticsFileOut.LocalPath))
                {
                    compressor.SetProperty(CodeBookProperty.H265Compressor.StatFile, statFileName);
                }
            }
            // Only the first stream is configured: the break at the end of the body leaves the
            // loop after one pass, so later streams in the dictionary are ignored.
            foreach (KeyValuePair<Obratia.Soa.Vocabulary.Stream, StreamModel> kv in outputStreams)
            {
                // Bitrate from the stream's first codec is multiplied by 1000, so 5000 becomes
                // 5000000; a Bitrate inside the chosen rate-control collection below is set later
                // and replaces it.
                foreach (var param in kv.Key.Codecs[0].Parameters)
                {
                    if (param.Identifier == Vocabulary.Bitrate)
                    {
                        compressor.SetProperty(CodeBookProperty.VideoCompressor.BitRate, (int)param.Value * 1000);
                    }
                }

                bool bIsVbv = false;
                bool bHrd = false;
                foreach (var selection in kv.Key.SelectedCodec.Selections)
                {
                    // The selected rate-control collection picks the RateControlMethod code:
                    // constant quantizer 1, rate factor 2, average bitrate 0, constant bitrate 3.
                    // Only the constant bitrate choice marks the stream as VBV.
                    if (selection.Name == "Rate Control")
                    {
                        var collection = selection.SelectedCollection;
                        if (collection.Identifier == Vocabulary.X265ConstantQuantizerCollection)
                        {
                            compressor.SetProperty(CodeBookProperty.H265Compressor.RateControlMethod, 1);
                        }
                        else if (collection.Identifier == Vocabulary.X265ConstantRateFactorCollection)
                        {
                            compressor.SetProperty(CodeBookProperty.H265Compressor.RateControlMethod, 2); // Crf
                        }
                        else if (collection.Identifier == Vocabulary.X265AverageBitRateCollection)
                        {
                            compressor.SetProperty(CodeBookProperty.H265Compressor.RateControlMethod, 0);
                        }
                        else if (collection.Identifier == Vocabulary.X265ConstantBitRateCollection)
                        {
                            compressor.SetProperty(CodeBookProperty.H265Compressor.RateControlMethod, 3);
                            bIsVbv = true;
                        }
                        // Every parameter of the selected collection is applied whatever the
                        // method, so a collection carrying both Quantizer and RateFactor sets both
                        // properties.
                        foreach (var param in collection.Parameters)
                        {
                            if (param.Identifier == Vocabulary.Bitrate)
                            {
                                compressor.SetProperty(CodeBookProperty.VideoCompressor.BitRate, (int)param.Value * 1000);
                            }
                            else if (param.Identifier == Vocabulary.X265Quantizer)
                            {
                                compressor.SetProperty(CodeBookProperty.H265Compressor.Quantizer, (int)param.Value);
                            }
                            else if (param.Identifier == Vocabulary.X265RateFactor)
                            {
                                compressor.SetProperty(CodeBookProperty.H265Compressor.RateFactor, (double)param.Value);
                            }
                            else if (param.Identifier == Vocabulary.X265VBVBufferSize)
                            {
                                compressor.SetProperty(CodeBookProperty.H265Compressor.VBVBufferSize, (int)param.Value);
                            }
                            else if (param.Identifier == Vocabulary.X265VBVInitialFill)
                            {
                                compressor.SetProperty(CodeBookProperty.H265Compressor.VBVInitialFill, (int)param.Value);
                            }
                            else if (param.Identifier == Vocabulary.X265VBVMaximumRate)
                            {
                                compressor.SetProperty(CodeBookProperty.H265Compressor.VBVMaxRate, (int)param.Value);
                            }
                            else if (param.Identifier == Vocabulary.X265HRDCompliance)
                            {
                                compressor.SetProperty(CodeBookProperty.H265Compressor.HRDCompliance, (bool)param.Value);
                                // The last HRD parameter seen decides bHrd, which together with
                                // the constant bitrate collection selects the strict command line
                                // below.
                                bHrd = (bool)param.Value;
                            }
                            else if (param.Identifier == Vocabulary.X265BufferDelay)
                            {
                                compressor.SetProperty(CodeBookProperty.H265Compressor.BufferDelay, (double)param.Value);
                            }
                        }
                    }
                }
                if (bIsVbv && bHrd)
                {
                    // The trailing space separates the fixed flags from the user text. With
                    // commandLine "--foo" the result is "--aud --strict-cbr --no-info --strict-vbv
                    // --foo", and with no user text the flags are sent alone.
                    string cl = "--aud --strict-cbr --no-info --strict-vbv ";
                    if (this.commandLine != null)
                    {
                        cl += this.commandLine;
                    }
                    using (CString cmd = new CString(cl))
                    {
                        compressor.SetProperty(CodeBookProperty.H265Compressor.CommandLine, cmd);
                    }
                }
                else
                {
                    // Without the strict CBR case the user command line is sent unchanged, and
                    // nothing is sent when there is none.
                    if (this.commandLine != null)
                    {
                        using (CString cmd = new CString(this.commandLine))
                        {
                            compressor.SetProperty(CodeBookProperty.H265Compressor.CommandLine, cmd);
                        }
                    }
                }

                // The optional stream variant is attached under the H264FanOutCompressor property
                // key before the input properties are set.
                if (vplStream != null)
                {
                    compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);
                }
                // Input properties and output format are set after all encoder properties and just
                // before Begin.
                compressor.SetInputProperties(converterDestProperties);
                compressor.SetOutputFormat(VideoFormat.H265);

                // A failed Begin is reported on the console and returns null, so callers must
                // check the result; the StreamModel's properties are left unchanged in that case.
                if (compressor.Begin().Failed())
                {
                    System.Console.WriteLine("ERROR! X265Configuration::CreateCompressor() - compressor.Begin() failed!\n");
                    return null;
                }
                // Stores the started compressor's output properties on the stream's StreamModel.
                kv.Value.Properties = compressor.GetOutputProperties();

                // just one output stream
                break;
            }
            return compressor;
        }
    }
}
