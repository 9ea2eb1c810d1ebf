/*
 * Turns parameters, filters and selections into property settings for an H.264 compressor media
 * filter. The constructor scans its inputs once and keeps each recognised value in a nullable
 * field, where null means "not given" and the compressor default is left alone. CreateCompressor
 * picks the compressor kind and applies those fields as global properties. It then builds
 * per-stream variant settings for rate control, VBV, HRD and statistics files, begins the
 * compressor, and writes its output media properties back into each stream model. GetGpuMemUsage
 * reads the lightspeed flag, which only CreateCompressor sets, so calling it first gives the
 * estimate without lightspeed terms.
 */
using Obratia.Dib;
using Obratia.Soa.Vocabulary;
using static Obratia.Soa.Facility.Transcoder.Capability;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Stream = Obratia.Soa.Vocabulary.Stream;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Most settings are nullable fields filled by the constructor. CreateCompressor turns each
    /// field into a compressor property only when it is non-null, and some fields also need a value
    /// in range or other than NotSet or AsPreset.
    /// </summary>
    public class X264Configuration : VideoTranscoderConfiguration
    {
        /// <summary>
        /// Sent to the compressor only when greater than zero, so zero and negative values fall
        /// back to the compressor's own look-ahead.
        /// </summary>
        private int? lookAhead = null;
        /// <summary>
        /// Holds the parameter value when the parameter is enabled and -1 when it is disabled.
        /// CreateCompressor sends any non-null value, so -1 reaches the compressor as an explicit
        /// setting.
        /// </summary>
        private int? FixedKeyFrameInterval = null;

        /// <summary>
        /// Same scheme as the fixed interval: the value when enabled, -1 when disabled. Any
        /// non-null value, -1 included, is sent as MaxKeyFrameInterval.
        /// </summary>
        private int? keyFrameInterval = null;
        private int? MinKeyFrameInterval = null;
        private int? bFrames = null;
        private int? referenceFrames = null;
        /// <summary>
        /// Filled with the local path of a Uri only when the frame types parameter is enabled and
        /// its value is a Uri. Otherwise it stays null.
        /// </summary>
        public string frameTypesPositionsPath;
        private int? numSlices = null;
        private int? sceneCutThreshold = null;
        /// <summary>
        /// True when the scene cut parameter is disabled. CreateCompressor then sends a threshold
        /// of 0 whatever value was stored.
        /// </summary>
        private bool? noSceneCut = null;
        /// <summary>
        /// Set inside CreateCompressor from the per-stream codec parameters, so a later stream
        /// overwrites an earlier one. GetGpuMemUsage adds extra memory only when this is true.
        /// </summary>
        private bool? lightspeed = null;
        private X264Presets? preset = null;
        private X264Profiles? profile = null;
        private X264Levels? level = null;
        private X264Tuning? tuning = null;
        /// <summary>
        /// Starts as AsEncoded. The codec's display aspect collection can overwrite it, and then an
        /// "Aspect Ratio" selection passed to the constructor can overwrite it again.
        /// </summary>
        private AspectRatio aspect = AspectRatio.AsEncoded;
        private X264BAdapt? badapt = null;
        private X264BPyramid? bpyramid = null;
        private double? ipRatio = null;
        private double? adaptiveQuantizationStrength = null;
        private bool? openGop = null;
        private X264VideoFormat? videoFormat = null;
        private X264ColorPrimaries? colorPrimaries = null;
        private X264TransferCharacteristics? transfer = null;
        private X264ColorMatrix? colorMatrix = null;
        private X264VideoRange? videoRange = null;
        /// <summary>
        /// Text from the parameter's ToString, passed unchanged as the compressor's CommandLine
        /// property when non-null.
        /// </summary>
        private string commandLine = null;

        private bool? ppsInEveryFrame = null;
        private bool? disableOptionsSei = null;
        /// <summary>
        /// True when the filter list holds an enabled time code filter. It makes CreateCompressor
        /// set ForcePicStruct.
        /// </summary>
        bool bEnableSeiTimecode = false;
        /// <summary>
        /// Parsed from the parameters in the constructor. If either HDR metadata object is
        /// non-null, InsertMetadata is turned on.
        /// </summary>
        public CMasteringDisplayColorVolume hdrMetadata2086 = null;
        public CContentLightLevel hdrMetadataCTA861 = null;

        /// <summary>
        /// Reads the inputs in a fixed order: the filters, then the HDR metadata, then each
        /// parameter, then the codec's collections, then the explicit selections. A later source
        /// overwrites an earlier one for the aspect and sample aspect values, and a repeated
        /// parameter identifier keeps its last value.
        /// </summary>
        public X264Configuration(IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, IEnumerable<Parameter> parameters,
            IEnumerable<Selection> parameterSelections, Codec codec, InitInfo initInfo = null)
            : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {

            // Any enabled filter with the time code identifier is enough. Disabled ones are
            // ignored.
            if (filters.Where(f => f.Identifier == Vocabulary.TimeCodeFilterIdentifier && f.Enabled).FirstOrDefault() != null)
            {
                bEnableSeiTimecode = true;
            }

            hdrMetadata2086 = CUIUtils.ParseMasterDisplayMetadata(parameters);
            hdrMetadataCTA861 = CUIUtils.ParserHdrLighLevel(parameters);
            if (hdrMetadata2086 != null || hdrMetadataCTA861 != null)
                InsertMetadata = true;
            // Each parameter is matched by identifier. Values are unboxed with casts such as (int)
            // or (double), so a parameter whose boxed Value has a different type throws
            // InvalidCastException here.
            foreach (var parameter in parameters)
            {
                // Profile is checked in its own if, apart from the else-if chain that begins with
                // level. A profile parameter still runs through the chain but matches nothing
                // else.
                if(parameter.Identifier == Vocabulary.X264Profile)
                {
                    profile = EnumUtils.Parse<X264Profiles>(parameter);
                }
                if (parameter.Identifier == Vocabulary.X264Level)
                {
                    level = EnumUtils.Parse<X264Levels>(parameter);
                    
                }
                else if (parameter.Identifier == Vocabulary.X264Preset)
                {
                    preset = EnumUtils.Parse<X264Presets>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X264Tuning)
                {
                    tuning = EnumUtils.Parse<X264Tuning>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X264BAdapt)
                {
                    badapt = EnumUtils.Parse<X264BAdapt>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X264BPyramid)
                {
                    bpyramid = EnumUtils.Parse<X264BPyramid>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X264VideoFormat)
                {
                    videoFormat = EnumUtils.Parse<X264VideoFormat>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X264ColorPrimaries)
                {
                    colorPrimaries = EnumUtils.Parse<X264ColorPrimaries>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X264TransferCharacteristics)
                {
                    transfer = EnumUtils.Parse<X264TransferCharacteristics>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X264ColorMatrix)
                {
                    colorMatrix = EnumUtils.Parse<X264ColorMatrix>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X264VideoRange)
                {
                    videoRange = EnumUtils.Parse<X264VideoRange>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.X264Lookahead)
                {
                    lookAhead = (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X264Keyint)
                {
                    // A disabled key frame interval parameter becomes -1 rather than null, so the
                    // compressor is told explicitly instead of left at its default.
                    if (parameter.Enabled)
                    {
                        keyFrameInterval = (int)parameter.Value;
                    }
                    else
                    {
                        keyFrameInterval = -1;
                    }
                }
                else if (parameter.Identifier == Vocabulary.X264FixedKeyint)
                {
                    if (parameter.Enabled)
                    {
                        FixedKeyFrameInterval = (int)parameter.Value;
                        // The enabled fixed interval is also copied into the base class's
                        // watermark property set under its fixed IDR interval key.
                        this.nexGuardG2Properties.SetProperty(CodeBookProperty.NexGuardVideoWatermarkConverter.FixedIdrFrameInterval, (int)parameter.Value);
                    }
                    else
                    {
                        FixedKeyFrameInterval = -1;
                    }
                }
                else if (parameter.Identifier == Vocabulary.X264SceneCutThreshold)
                {
                    // The threshold is stored even when the parameter is disabled. The disabled
                    // flag then forces 0 in CreateCompressor. For example, a disabled parameter
                    // with value 40 sends 0.
                    sceneCutThreshold = (int)parameter.Value;
                    noSceneCut = !parameter.Enabled;
                }
                else if (parameter.Identifier == Vocabulary.X264BFrames)
                {
                    bFrames = (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X264ReferenceFrames)
                {
                    referenceFrames = (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.FrameTypesPath)
                {
                    if (parameter.Enabled)
                    {
                        // The as cast gives null for a non-Uri value, which leaves the path unset
                        // instead of throwing.
                        var value = parameter.Value as Uri;
                        if (value != null)
                        {
                            frameTypesPositionsPath = value.LocalPath;
                        }
                    }
                }
                else if (parameter.Identifier == Vocabulary.X264Slices)
                {
                    numSlices = (int)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X264IPRatio)
                {
                    ipRatio = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X264AdapativeQuantizationStrength)
                {
                    adaptiveQuantizationStrength = (double)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X264OpenGop)
                {
                    openGop = (bool)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.X264CommandLine)
                {
                    commandLine = parameter.ToString();
                }
                else if (parameter.Identifier == Vocabulary.PpsInEveryFrame)
                {
                    ppsInEveryFrame = (bool)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.DisableOpitionsSei)
                {
                    disableOptionsSei = (bool)parameter.Value;
                }
            }

            // With a null codec, the codec-level aspect and sample aspect collections are skipped
            // and only the selections below can set them.
            if(codec != null)
            {
                foreach(var selection in codec.ParameterSelections)
                {
                    foreach (var collection in selection.Collections)
                    {
                        if(collection.Identifier == Vocabulary.AspectRatioDisplayCollection)
                        {
                            foreach (var parameter in collection.Parameters)
                            {
                                // The display aspect parameter is matched by its Name text, not by
                                // identifier, so renaming that parameter stops it from being read.
                                if (parameter.Name == "Aspect Ratio")
                                {
                                    aspect = EnumUtils.Parse<AspectRatio>(parameter);
                                }
                            }
                        }
                        else if (collection.Identifier == Vocabulary.AspectRatioSampleCollection)
                        {
                            foreach (var parameter in collection.Parameters)
                            {
                                // Width and height use two separate ifs. Each one can be set on
                                // its own, and a missing one keeps the base class value.
                                if (parameter.Identifier == Vocabulary.SampleAspectRatioWidth)
                                {
                                    this.SARwidth = (int)parameter.Value;
                                }
                                if (parameter.Identifier == Vocabulary.SampleAspectRatioHeight)
                                {
                                    this.SARheight = (int)parameter.Value;
                                }
                            }
                        }
                    }
                }
            }

            // Selections run after the codec collections, so a selection named "Aspect Ratio"
            // overrides the codec's values. Its SelectedCollection is read by identifier, and the
            // sample branch expects both width and height entries.
            foreach (var selection in parameterSelections)
            {
                if (selection.Name == "Aspect Ratio")
                {
                    if (selection.SelectedCollection.Identifier == Vocabulary.AspectRatioDisplayCollection)
                    {
                        aspect = EnumUtils.Parse<AspectRatio>(selection.SelectedCollection[Vocabulary.AspectRatio]);
                    }
                    else if (selection.SelectedCollection.Identifier == Vocabulary.AspectRatioSampleCollection)
                    {
                        this.SARwidth = (int)selection.SelectedCollection[Vocabulary.SampleAspectRatioWidth].Value;
                        this.SARheight = (int)selection.SelectedCollection[Vocabulary.SampleAspectRatioHeight].Value;
                    }
                }
            }
        }

        /// <summary>
        /// Both High10 and High422 map to their own 10L planar format. A null profile or any other
        /// profile gives Planar420YUV.
        /// </summary>
        public override uint UncompressedFormat
        {
            get
            {
                if ((this.profile != null) && (this.profile.Value == X264Profiles.High10))
                {
                    return VideoFormat.Planar420YUV_10L;
                }
                if ((this.profile != null) && (this.profile== X264Profiles.High422))
                {
                    return VideoFormat.Planar422YUV_10L;
                }

              return VideoFormat.Planar420YUV;
            }
        }

        /// <summary>
        /// Write-only. It replaces the value read from the parameters and only matters if set
        /// before CreateCompressor runs.
        /// </summary>
        public bool DisableOptionsSei
        {
            set
            {
                disableOptionsSei = value;
            }
        }

        public AspectRatio GetAspectRatio()
        {
            return this.aspect;
        }

        /// <summary>
        /// Builds, configures and begins the compressor, then gives each output stream model its
        /// video properties. It returns null if Begin fails. The call also writes to fields:
        /// lightspeed, sceneCutThreshold when scene cut is disabled, and desiredThreads.
        /// </summary>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            CMediaFilter compressor = null;

            // For the HE transcoder type, High10 and High422 get the plain H.264 compressor and
            // every other profile gets the fan-out compressor. Any other transcoder type always
            // gets the plain one.
            if (this.transcoderType == TranscoderType.HE)
            {
                if (
                    ((profile != null) && (profile.Value == X264Profiles.High10)) ||
                    ((profile != null) && (profile.Value == X264Profiles.High422))
                    )                
                {
                    compressor = CVideoCompressorInventory.CreateInstance(FilterType.H264Compressor);
                }
                else
                {
                    compressor = CVideoFanOutCompressorInventory.CreateInstance(FilterType.H264FanOutCompressor);
                }
            }
            else
            {
                compressor = CVideoCompressorInventory.CreateInstance(FilterType.H264Compressor);
            }

            // Apply the colour settings to the input
            CVideoProperties inputVideoProperties = new CVideoProperties(converterDestProperties);
            // Each colour field changes the input properties only when it is set and not NotSet.
            // The enum's numeric value is cast to byte and passed through as the code.
            if (colorPrimaries != null && colorPrimaries != X264ColorPrimaries.NotSet)
            {
                inputVideoProperties.SetColorPrimaries((byte)colorPrimaries);
            }
            if (transfer != null && transfer != X264TransferCharacteristics.NotSet)
            {
                inputVideoProperties.SetTransferCharacteristics((byte)transfer);
            }
            if (colorMatrix != null && colorMatrix != X264ColorMatrix.NotSet)
            {
                inputVideoProperties.SetMatrixCoefficients((byte)colorMatrix);
            }
            if (videoRange != null && videoRange != X264VideoRange.NotSet)
            {
                inputVideoProperties.SetVideoRange((int)videoRange);
            }

            // The input media must be added with its colour settings before Begin is called
            // further down.
            compressor.AddInputMedia(inputVideoProperties);

            if(bEnableSeiTimecode)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.ForcePicStruct, bEnableSeiTimecode);
            }

            // Maps the preset enum to the lower-case name the compressor takes. An enum value with
            // no case leaves the name null, and then no Preset property is sent.
            if(this.preset != null)
            {
                string presetName = null;
                switch (this.preset)
                {
                    case X264Presets.Placebo:
                        presetName = "placebo";
                        break;
                    case X264Presets.VerySlow:
                        presetName = "veryslow";
                        break;
                    case X264Presets.Slower:
                        presetName = "slower";
                        break;
                    case X264Presets.Slow:
                        presetName = "slow";
                        break;
                    case X264Presets.Medium:
                        presetName = "medium";
                        break;
                    case X264Presets.Fast:
                        presetName = "fast";
                        break;
                    case X264Presets.Faster:
                        presetName = "faster";
                        break;
                    case X264Presets.VeryFast:
                        presetName = "veryfast";
                        break;
                    case X264Presets.SuperFast:
                        presetName = "superfast";
                        break;
                }
                if(!string.IsNullOrEmpty(presetName))
                {
                    // The CString wrapper exists only for the SetProperty call and is disposed as
                    // soon as it returns.
                    using (var preset = new CString(presetName))
                    {
                        compressor.SetProperty(CodeBookProperty.H264Compressor.Preset, preset);
                    }
                }
            }
            // Same mapping scheme as the preset. The profile chosen here also decided the
            // compressor kind above and UncompressedFormat.
            if(this.profile != null)
            {
                string profileName = null;
                switch(this.profile)
                {
                    case X264Profiles.Baseline:
                        profileName = "baseline";
                        break;
                    case X264Profiles.Main:
                        profileName = "main";
                        break;
                    case X264Profiles.High:
                        profileName = "high";
                        break;
                    case X264Profiles.High10:
                        profileName = "high10";
                        break;
                    case X264Profiles.High422:
                        profileName = "high422";
                        break;
                }
                if (!string.IsNullOrEmpty(profileName))
                {
                    using (var profile = new CString(profileName))
                    {
                        compressor.SetProperty(CodeBookProperty.H264Compressor.Profile, profile);
                    }
                }
            }
            // Level is sent as the enum's integer value unless it is NotSet.
            if(this.level != null && this.level != X264Levels.NotSet)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.Level, (int)level);
            }
            // Tuning maps to the compressor's tune name, and values with no case are not sent.
            if(this.tuning != null)
            {
                string tuningName = null;
                switch(this.tuning)
                {
                    case X264Tuning.Film:
                        tuningName = "film";
                        break;
                    case X264Tuning.Animation:
                        tuningName = "animation";
                        break;
                    case X264Tuning.Grain:
                        tuningName = "grain";
                        break;
                    case X264Tuning.StillImage:
                        tuningName = "stillimage";
                        break;
                    case X264Tuning.PSNR:
                        tuningName = "psnr";
                        break;
                    case X264Tuning.SSIM:
                        tuningName = "ssim";
                        break;
                    case X264Tuning.FastDecode:
                        tuningName = "fastdecode";
                        break;
                }
                if(!string.IsNullOrEmpty(tuningName))
                {
                    using (var tuning = new CString(tuningName))
                    {
                        compressor.SetProperty(CodeBookProperty.H264Compressor.Tune, tuning);
                    }
                }
            }
            if(this.commandLine != null)
            {
                using (var commandLine = new CString(this.commandLine))
                {
                    compressor.SetProperty(CodeBookProperty.H264Compressor.CommandLine, commandLine);
                }
            }
            // AsPreset leaves adaptive B-frames and the B-pyramid to the preset. Any other value
            // is sent as its integer.
            if(badapt != null && badapt != X264BAdapt.AsPreset)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.AdaptiveBFrames, (int)badapt);
            }
            if(bpyramid != null && bpyramid != X264BPyramid.AsPreset)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.BFramePyramid , (int)bpyramid);
            }
            // Only a positive count is sent, so a value of 0 cannot override the preset's B-frame
            // count through this field.
            if (bFrames != null && bFrames > 0)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.NumBFrames, bFrames.Value);
            }
            if (lookAhead != null && lookAhead > 0)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.NumLookaheadFrames, lookAhead.Value);
            }
            // Sent whenever the parameter was seen, -1 included for a disabled parameter.
            if (keyFrameInterval != null)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.MaxKeyFrameInterval, keyFrameInterval.Value);
            }
            if (FixedKeyFrameInterval != null)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.FixedIdrFrameInterval, FixedKeyFrameInterval.Value);
            }
            if (MinKeyFrameInterval != null)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.MinKeyFrameInterval, MinKeyFrameInterval.Value);
            }
            // Overwrites the stored threshold field itself, so the 0 also persists on this object
            // after the call.
            if (noSceneCut != null && noSceneCut.Value)
            {
                sceneCutThreshold = 0;
            }
            if (sceneCutThreshold != null)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.SceneChangeThreshold, sceneCutThreshold.Value);
            }
            if (referenceFrames != null && referenceFrames > 0)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.MaxReferenceFrames, referenceFrames.Value);
            }
            // Unlike the B-frame and reference counts, zero slices is accepted and sent.
            if (numSlices != null && numSlices >= 0)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.NumSlices, numSlices.Value);
            }
            if(ipRatio != null)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.IpFactor, (float)ipRatio.Value);
            }
            if(adaptiveQuantizationStrength != null)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.AqStrength, (float)adaptiveQuantizationStrength.Value);
            }
            // Only a true value is ever sent, so the ternary always yields 1 here. A false
            // open-GOP setting leaves the compressor default.
            if(openGop != null && openGop.Value)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.OpenGop, openGop.Value ? 1 : 0);
            }
            if(videoFormat != null && videoFormat != X264VideoFormat.NotSet)
            {
                compressor.SetProperty(CodeBookProperty.H264Compressor.VideoFormat, (int)videoFormat);
            }
            // This is written through the fan-out compressor's property key even when a plain
            // compressor was created.
            if (ppsInEveryFrame != null && ppsInEveryFrame.Value)
            {
                compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.PpsInEveryFrame, ppsInEveryFrame.Value);
            }
            int writeAud = 1;  // prevents the colour information being missing from the stream
            compressor.SetProperty(CodeBookProperty.H264Compressor.WriteAud, writeAud);
	
            // When the base class forces temporal interpolation, variable frame rate is turned off
            // (0). Otherwise it is turned on (1).
            int variablerate = forceTemporalInterpolate ? 0 : 1;
            compressor.SetProperty(CodeBookProperty.H264Compressor.VariableFramerate, variablerate);

            // The statistics files are set globally here. For a fan-out compressor each variant
            // also gets its own file name in the stream loop.
            if(this.statisticsFileIn != null)
            {
                int statRead = 1;
                compressor.SetProperty(CodeBookProperty.H264Compressor.StatRead, statRead);
                compressor.SetProperty(CodeBookProperty.H264Compressor.StatFileIn, statisticsFileIn.LocalPath);
            }
            if (this.statisticsFileOut != null)
            {
                int statWrite = 1;
                compressor.SetProperty(CodeBookProperty.H264Compressor.StatWrite, statWrite);
                compressor.SetProperty(CodeBookProperty.H264Compressor.StatFileOut, statisticsFileOut.LocalPath);
            }

            // Raises the shared desiredThreads field itself, so a configured value of 1 becomes 3
            // and stays 3 on this object.
            if (desiredThreads < 3)
            {
                desiredThreads = 3;
            }
            compressor.SetProperty(CodeBookProperty.H264Compressor.Threads, desiredThreads);// Use at least three threads to allow for pilot video decode, so set the minimum to three here.

            // Non-null only when the created compressor is a CVideoFanOutCompressor. Per-variant
            // settings reach the compressor only in that case.
            var fanOut = compressor as CVideoFanOutCompressor;

            // One entry per output stream, in enumeration order, filled only for a fan-out
            // compressor. Its count sets the size of the Variants array and decides which branch
            // the post-Begin loop takes.
            List<CProperties> fanOutVariantPropertyList = new List<CProperties>();
            // Becomes true once any stream asks for HRD compliance. It picks H264 over AVC as the
            // output format.
            var progressive = false;

            // One-based, because it is incremented before use. It numbers the per-stream
            // statistics files.
            int streamIndex = 0;
            foreach(var outVid in outputStreams)
            {
                streamIndex++;

                // A new property set is made for every stream. When the compressor is not fan-out,
                // it is filled but never added to the list, so only the global properties take
                // effect.
                CProperties variantProperties = new CProperties();

                if (fanOut != null)
                {
                    fanOutVariantPropertyList.Add(variantProperties);

                    if(this.disableOptionsSei != null)
                    {
                        variantProperties.SetProperty(CodeBookProperty.H264FanOutCompressor.RemoveOptionsSei, disableOptionsSei.Value);
                    }

                    if(this.statisticsFileIn != null)
                    {
                        // With several outputs each stream gets its own file. For example,
                        // "stats.log" for stream 2 becomes Path.ChangeExtension(path, ".2.log"),
                        // which is "stats.2.log". With one output the path is used unchanged.
                        string fileName = StatisticsFileIn.LocalPath;
                        if(outputStreams.Count > 1)
                        {
                            string extn = Path.GetExtension(statisticsFileIn.LocalPath);
                            string suffix = "." + streamIndex.ToString() + extn;
                            fileName = Path.ChangeExtension(statisticsFileIn.LocalPath, suffix);
                        }
                        variantProperties.SetProperty(CodeBookProperty.H264Compressor.StatFileIn, fileName);
                    }
                    if (this.statisticsFileOut != null)
                    {
                        string fileName = StatisticsFileOut.LocalPath;
                        if (outputStreams.Count > 1)
                        {
                            string extn = Path.GetExtension(statisticsFileOut.LocalPath);
                            string suffix = "." + streamIndex.ToString() + extn;
                            fileName = Path.ChangeExtension(statisticsFileOut.LocalPath, suffix);
                        }
                        variantProperties.SetProperty(CodeBookProperty.H264Compressor.StatFileOut, fileName);
                    }
                }
                // A stream without a selected codec gets no rate control, VBV or HRD settings. Its
                // variant set then holds only the statistics and SEI entries.
                if (outVid.Key.SelectedCodec != null)
                {
                    // These per-stream values start fresh for each stream. They carry the bitrate,
                    // max rate, window ratio and HRD flag from the parameter loop to the steps
                    // after it.
                    double? vbvfillRatio = null;
                    var hrd = false;
                    int? maxrate = null;
                    int bitrate = 0;
                    foreach (var selection in outVid.Key.SelectedCodec.Selections)
                    {
                        // The collection identifier picks the method: 1 for constant rate factor,
                        // 0 for constant quantizer, and 2 for both average and constant bitrate.
                        // Each value is written to the variant and to the compressor, so the
                        // compressor's global value ends up as the last stream's.
                        if (selection.Name == "Rate Control")
                        {
                            var collection = selection.SelectedCollection;
                            if (collection.Identifier == Vocabulary.X264ConstantRateFactorCollection)
                            {
                                if (variantProperties != null)
                                {
                                    variantProperties.SetProperty(CodeBookProperty.H264Compressor.RateControlMethod, 1);// Crf
                                }
                                compressor.SetProperty(CodeBookProperty.H264Compressor.RateControlMethod, 1);// Crf
                            }
                            else if (collection.Identifier == Vocabulary.X264ConstantQuantizerCollection)
                            {
                                if (variantProperties != null)
                                {
                                    variantProperties.SetProperty(CodeBookProperty.H264Compressor.RateControlMethod, 0);// Constant Quantizer
                                }
                                compressor.SetProperty(CodeBookProperty.H264Compressor.RateControlMethod, 0);// Constant quantizer
                            }
                            else if ((collection.Identifier == Vocabulary.X264AverageBitRateCollection) || (collection.Identifier == Vocabulary.X264ConstantBitRateCollection))
                            {
                                if (variantProperties != null)
                                {
                                    variantProperties.SetProperty(CodeBookProperty.H264Compressor.RateControlMethod, 2);// Bitrate
                                }
                                compressor.SetProperty(CodeBookProperty.H264Compressor.RateControlMethod, 2);// Bitrate
                            }

                            foreach (var parameter in  collection.Parameters)
                            {
                                if (parameter.Identifier == Vocabulary.Bitrate)
                                {
                                    // The parameter value is multiplied by 1000. For example, 5000
                                    // becomes 5000000. It is also kept for the window-size and HRD
                                    // steps below.
                                    bitrate = ((int)parameter.Value) * 1000;
                                    if (variantProperties != null)
                                    {
                                        variantProperties.SetProperty(CodeBookProperty.H264FanOutCompressor.BitRate, bitrate);
                                    }
                                    compressor.SetProperty(CodeBookProperty.VideoCompressor.BitRate, bitrate);
                                }
                                else if (parameter.Identifier == Vocabulary.X264Quantizer)
                                {
                                    if (variantProperties != null)
                                    {
                                        variantProperties.SetProperty(CodeBookProperty.H264Compressor.QpConstant, (int)parameter.Value);
                                    }
                                    compressor.SetProperty(CodeBookProperty.H264Compressor.QpConstant, (int)parameter.Value);
                                }
                                else if (parameter.Identifier == Vocabulary.X264RateFactor)
                                {
                                    if (variantProperties != null)
                                    {
                                        // The value is unboxed as double and then narrowed to
                                        // float. A boxed float or int would fail the unbox.
                                        variantProperties.SetProperty(CodeBookProperty.H264Compressor.RateFactorConstant, (float)(double)parameter.Value);
                                    }
                                    compressor.SetProperty(CodeBookProperty.H264Compressor.RateFactorConstant, (float)(double)parameter.Value);
                                }
                                else if (parameter.Identifier == Vocabulary.X264VbvMaximumRate)
                                {
                                    if (variantProperties != null)
                                    {
                                        variantProperties.SetProperty(CodeBookProperty.H264Compressor.VbvMaxBitrate, (int)parameter.Value * 1000);
                                    }
                                    compressor.SetProperty(CodeBookProperty.H264Compressor.VbvMaxBitrate, (int)parameter.Value * 1000);
                                    // The scaled max rate is remembered so the HRD step can
                                    // compare it with the bitrate.
                                    maxrate = (int)parameter.Value * 1000;
                                }
                                else if (parameter.Identifier == Vocabulary.X264VbvBufferSize)
                                {
                                    if (variantProperties != null)
                                    {
                                        variantProperties.SetProperty(CodeBookProperty.H264Compressor.VbvSize, (int)parameter.Value * 1000);
                                    }
                                    compressor.SetProperty(CodeBookProperty.H264Compressor.VbvSize, (int)parameter.Value * 1000);
                                }
                                else if (parameter.Identifier == Vocabulary.X264VbvInitialFill)
                                {
                                    if (variantProperties != null)
                                    {
                                        // Unlike the rate and size values, the initial fill is
                                        // passed without scaling by 1000.
                                        variantProperties.SetProperty(CodeBookProperty.H264Compressor.VbvBufferInit, (int)parameter.Value);
                                    }
                                    compressor.SetProperty(CodeBookProperty.H264Compressor.VbvBufferInit, (int)parameter.Value);
                                }
                                else if (parameter.Identifier == Vocabulary.X264ConstantBitRateWindowSize)
                                {
                                    // Only stored here and applied after the loop, once the
                                    // bitrate is known whatever order the parameters came in.
                                    vbvfillRatio = (double)parameter.Value;
                                }
                                else if (parameter.Identifier == Vocabulary.X264HrdCompliance)
                                {
                                    hrd = (bool)parameter.Value;
                                }
                            }
                        }
                    }
                    // A window size makes the max rate equal the bitrate and sets the buffer size
                    // to ratio times bitrate. For example, 1.5 × 4000000 gives 6000000. Both
                    // override any explicit VBV values from the loop, and with no bitrate
                    // parameter both become 0.
                    if (vbvfillRatio != null)
                    {
                        // use vbv.buffer.size as the windows size
                        if (variantProperties != null)
                        {
                            variantProperties.SetProperty(CodeBookProperty.H264FanOutCompressor.VbvMaxBitrate, bitrate);
                        }
                        compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.VbvMaxBitrate, bitrate);
                        maxrate = bitrate;
                        if (variantProperties != null)
                        {
                            variantProperties.SetProperty(CodeBookProperty.H264Compressor.VbvSize, (int) (vbvfillRatio.Value * bitrate));
                        }
                        compressor.SetProperty(CodeBookProperty.H264Compressor.VbvSize, (int)(vbvfillRatio.Value * bitrate));
                    }
                    // HRD uses NAL mode 1, or 2 when a max rate was set and equals the bitrate.
                    // For example, a window-size stream has max rate equal to bitrate and gets 2,
                    // while a 6000000 max rate with a 4000000 bitrate stays at 1.
                    if (hrd)
                    {
                        progressive = true;
                        int value = 1;  // Only need NAL HRD as we are only doing progressive

                        if (maxrate != null && bitrate == maxrate)
                        {
                            value = 2;
                        }
                        if (variantProperties != null)
                        {
                            variantProperties.SetProperty(CodeBookProperty.H264Compressor.NalHrdMode, value);
                        }
                        compressor.SetProperty(CodeBookProperty.H264Compressor.NalHrdMode, value);
                    }

                    // Written to the global compressor once per stream that has a codec, with the
                    // same value each time.
                    if (this.disableOptionsSei != null)
                    {
                        compressor.SetProperty(CodeBookProperty.H264Compressor.RemoveOptionsSei, disableOptionsSei.Value);
                    }

                    // These codec-level parameters sit outside the selections. bool.Parse accepts
                    // only "True" or "False" in any case and throws FormatException otherwise.
                    // Lightspeed also switches the stream model's preanalysis mode.
                    foreach (Soa.Vocabulary.Parameter p in outVid.Key.SelectedCodec.Parameters)
                    {
                        if (p.Identifier == Vocabulary.X264Lightspeed)
                        {
                            bool enable = bool.Parse(p.ValueString);
                            lightspeed = enable;
                            if (variantProperties != null)
                            {
                                variantProperties.SetProperty(CodeBookProperty.H264FanOutCompressor.Lightspeed, enable);
                            }
                            outVid.Value.PreanalysisMode = enable;
                        }
                        else if (p.Identifier == Vocabulary.Bitrate)
                        {
                            // A codec-level bitrate is also multiplied by 1000 but goes only to
                            // the global compressor. It can overwrite a bitrate set from the rate
                            // control collection.
                            compressor.SetProperty(CodeBookProperty.VideoCompressor.BitRate, ((int)p.Value)*1000);
                        }
                    }
                }
            }

            // The array is built and set even when the list is empty, as it is for a plain
            // compressor. Each wrapper is disposed right after it is stored at its index.
            CVariantArray variants = new CVariantArray(fanOutVariantPropertyList.Count());
            for (int i = 0; i < fanOutVariantPropertyList.Count; ++i)
            {
                using (var pl = new CProperties(fanOutVariantPropertyList[i]))
                using (var variantPropertyList = new CVariant(pl))
                {
                    variants.Set(i, variantPropertyList);
                }
            }
            compressor.SetProperty(CodeBookProperty.McwH264Compressor.Variants, variants);

            if (vplStream != null)
            {
                compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);
            }

            // Any HRD stream gives H264 and otherwise the output is AVC. ForceStartcodes then
            // forces H264 whatever was chosen.
            compressor.SetProperty(CodeBookProperty.MediaFilter.OutputFormat, (progressive == true) ? VideoFormat.H264 : VideoFormat.AVC);
            if(this.ForceStartcodes)
            {
                // override when startcodes are forced to be used
                compressor.SetProperty(CodeBookProperty.MediaFilter.OutputFormat, VideoFormat.H264);
            }
            // On failure the stream models get no properties and the caller receives null, so
            // callers must check the result.
            if (compressor.Begin().Failed())
            {
                Console.WriteLine("ERROR! X264Configuration::CreateCompressor() - compressor.Begin() failed!\n");
                return null;
            }

            // The stream models get their properties only after Begin, paired with outputs in the
            // same enumeration order as the variants.
            int idx = 0;
            int nalHrdMode = -1;
            foreach (KeyValuePair<Stream, StreamModel> varStream in outputStreams)
            {
                // Reset for each stream, so a null property lookup in the plain-compressor branch
                // leaves -1 instead of the previous stream's mode.
                nalHrdMode = -1;

                // video properties have to be created after start, not all properties are established by then
                if (idx < fanOutVariantPropertyList.Count)
                {
                    // A fan-out stream reads its own NAL HRD mode from its variant set and takes
                    // the output media at the same index.
                    fanOutVariantPropertyList[idx].GetProperty(CodeBookProperty.H264Compressor.NalHrdMode, out nalHrdMode);
                    using (var compressorOutputMedia = compressor.GetOutputMedia(idx))
                    {
                        CVideoProperties vp = CVideoProperties.Upcast(compressorOutputMedia);
                        if (nalHrdMode != -1)
                        {
                            // Any mode other than -1, so 1 or 2, marks the stream's properties
                            // with gir.hrd set to 1.
                            vp.SetProperty(PropertyName.Create("gir.hrd"), 1);
                        }
                        varStream.Value.Properties = vp;
                    }
                }
                else
                {
                    // With no variant entry, the global NAL HRD mode is read instead and every
                    // stream takes output 0.
                    using (var nalHdrMode = compressor.GetProperty(CodeBookProperty.H264Compressor.NalHrdMode))
                    {
                        if (nalHdrMode != null)
                        {
                            nalHrdMode = nalHdrMode.ToInt32();
                        }
                    }

                    using (var compressorOutputMedia = compressor.GetOutputMedia(0))
                    {
                        CVideoProperties vp = CVideoProperties.Upcast(compressorOutputMedia);
                        if (nalHrdMode != -1)
                        {
                            vp.SetProperty(PropertyName.Create("gir.hrd"), 1);
                        }
                        varStream.Value.Properties = vp;
                    }
                }
                ++idx;
            }

            return compressor;
        }

        /// <summary>
        /// Adds up a fixed amount for 128 frames, plus lightspeed amounts. The sum goes into an
        /// Int64, but each product is worked out in int and only widened when added. For 1920×1080,
        /// each frame adds 4791840 and the 128 frames total 613355520.
        /// </summary>
        public override UInt64 GetGpuMemUsage(int width, int height)
        {
            Int64 gpuMem = 0;
            int lookaheadFrames = 0;

            int maxframes = 128;

            // fixed amounts
            for (int i = 0; i < maxframes; ++i)
            {
                // Sixteen-pixel blocks, rounded down. For example, 1080 >> 4 is 67, and each
                // padded dimension is eight times the block count (960 × 536 for 1920×1080).
                int mcWidth = width >> 4;
                int mcHeight = height >> 4;

                int paddedWidth = mcWidth * 8;
                int paddedHeight = mcHeight * 8;

                // lowres
                gpuMem += paddedWidth * paddedHeight * 4;

                // Four levels, halving both dimensions each time. For 960×536 the sizes are
                // 960×536, 480×268, 240×134 and 120×67, adding 2733600 on top of the 2058240
                // low-resolution term.
                for (int j = 0; j < 4; ++j)
                {
                    gpuMem += paddedWidth * paddedHeight * 4;

                    paddedWidth >>= 1;
                    paddedHeight >>= 1;
                }

                // assume number of SATD frames*2 are available, each one 44 bytes per mc
                // tunable but default
                if (lightspeed != null && lightspeed.Value)
                {
                    gpuMem += width * height; // ds-by-8
                    gpuMem += 44 * 2 * (mcWidth * mcHeight); // assume dscale, intra, inter and lowres satd are all non-zero
                }
            }

            // Extra history buffers are counted only when lightspeed is on. The frame count is
            // twice referenceFrames when that is above 2 and zero otherwise. For example, 4
            // reference frames at 1920×1080 give 8 iterations of 49766400 each.
            if (lightspeed != null && lightspeed.Value)
            {
                // cost history
                if (referenceFrames != null && referenceFrames.Value > 2)
                {
                    lookaheadFrames = referenceFrames.Value;
                }
                for (int i = 0; i < (lookaheadFrames * 2); ++i)
                {
                    gpuMem += width * height * 4; // ds-by-4
                    gpuMem += width * height * 4; // ds-by-4 mb dct
                    gpuMem += width * height * 16; // stored mbtcs
                }
            }

            return (ulong)gpuMem;
        }
    }
}
