// Stand-in for the native media engine (Obratia.Dib): codebook property names, plain string constants holding each property's dotted name.
namespace Obratia.Dib
{
    public static class CodeBookProperty
    {
        public static class AppleProResCompressor
        {
            public const string PreserveAlpha = "AppleProResCompressor.PreserveAlpha";
        }

        public static class AudioCompressor
        {
            public const string BitRate = "AudioCompressor.BitRate";
        }

        public static class AudioConverter
        {
            public const string Channels = "AudioConverter.Channels";
            public const string SampleRate = "AudioConverter.SampleRate";

            public static string GetChannelLabel(int i)
            {
                return "AudioConverter.ChannelLabel" + i;
            }
        }

        public static class AudioTrimConverter
        {
            public const string LeadingSilence = "AudioTrimConverter.LeadingSilence";
            public const string Start = "AudioTrimConverter.Start";
            public const string Stop = "AudioTrimConverter.Stop";
            public const string TrailingSilence = "AudioTrimConverter.TrailingSilence";
        }

        public static class AvidDNxHDCompressor
        {
            public const string BitDepth = "AvidDNxHDCompressor.BitDepth";
            public const string CompressionId = "AvidDNxHDCompressor.CompressionId";
            public const int DNX444 = 5;
            public const int DNXHQX = 4;
            public const int DNXHR_HQ = 3;
            public const int DNXHR_LB = 1;
            public const int DNXHR_SQ = 2;
        }

        public static class CaptionBitmapConverter
        {
            public const string CaptionChannel = "CaptionBitmapConverter.CaptionChannel";
        }

        public static class CiemAnalyzer
        {
            public const string CaptionOffsetTime = "CiemAnalyzer.CaptionOffsetTime";
            public const string CaptionOutputDropFrame = "CiemAnalyzer.CaptionOutputDropFrame";
            public const string CaptionOutputFrameRate = "CiemAnalyzer.CaptionOutputFrameRate";
            public const string CaptionRetimeRate = "CiemAnalyzer.CaptionRetimeRate";
            public const string CaptionRetimeStartTime = "CiemAnalyzer.CaptionRetimeStartTime";
            public const string CaptionRippleTimecode = "CiemAnalyzer.CaptionRippleTimecode";
            public const string DropFrame = "CiemAnalyzer.DropFrame";
            public const string EnableBitmapOutput = "CiemAnalyzer.EnableBitmapOutput";
            public const string EnableCaptionOutput = "CiemAnalyzer.EnableCaptionOutput";
            public const string SourceIsCaptions = "CiemAnalyzer.SourceIsCaptions";
            public const string StartFrame = "CiemAnalyzer.StartFrame";
            public const string StartingTimecodeMode = "CiemAnalyzer.StartingTimecodeMode";
            public const int StartingTimecodeMode_FromPrimary = 1;
            public const int StartingTimecodeMode_None = 0;
            public const string SubtitleApplyWatermark = "CiemAnalyzer.SubtitleApplyWatermark";
            public const string SubtitleBitmapHeight = "CiemAnalyzer.SubtitleBitmapHeight";
            public const string SubtitleBitmapWidth = "CiemAnalyzer.SubtitleBitmapWidth";
            public const string SubtitleCaptionChannel = "CiemAnalyzer.SubtitleCaptionChannel";
            public const string SubtitleDvbAncillaryPageNumber = "CiemAnalyzer.SubtitleDvbAncillaryPageNumber";
            public const string SubtitleDvbColorDepth = "CiemAnalyzer.SubtitleDvbColorDepth";
            public const string SubtitleDvbPageNumber = "CiemAnalyzer.SubtitleDvbPageNumber";
            public const string SubtitleDvbType = "CiemAnalyzer.SubtitleDvbType";
            public const string SubtitleLanguageCode = "CiemAnalyzer.SubtitleLanguageCode";
            public const string SubtitleLanguageTag = "CiemAnalyzer.SubtitleLanguageTag";
            public const string SubtitleNormalizeColors = "CiemAnalyzer.SubtitleNormalizeColors";
            public const string SubtitlePositionSnapping = "CiemAnalyzer.SubtitlePositionSnapping";
            public const string SubtitleRegionBackgroundColor = "CiemAnalyzer.SubtitleRegionBackgroundColor";
            public const string SubtitleRegionBackgroundColorOverrideMode = "CiemAnalyzer.SubtitleRegionBackgroundColorOverrideMode";
            public const string SubtitleRegionFontScale = "CiemAnalyzer.SubtitleRegionFontScale";
            public const string SubtitleRegionFontScaleSecondary = "CiemAnalyzer.SubtitleRegionFontScaleSecondary";
            public const string SubtitleRegionMarginBottom = "CiemAnalyzer.SubtitleRegionMarginBottom";
            public const string SubtitleRegionMarginLeft = "CiemAnalyzer.SubtitleRegionMarginLeft";
            public const string SubtitleRegionMarginRight = "CiemAnalyzer.SubtitleRegionMarginRight";
            public const string SubtitleRegionMarginTop = "CiemAnalyzer.SubtitleRegionMarginTop";
            public const string SubtitleSourceEncoding = "CiemAnalyzer.SubtitleSourceEncoding";
            public const string SubtitleStringBackgroundColor = "CiemAnalyzer.SubtitleStringBackgroundColor";
            public const string SubtitleStringBackgroundColorOverrideMode = "CiemAnalyzer.SubtitleStringBackgroundColorOverrideMode";
            public const string SubtitleStringBackgroundPaddingType = "CiemAnalyzer.SubtitleStringBackgroundPaddingType";
            public const string SubtitleStringDropShadow = "CiemAnalyzer.SubtitleStringDropShadow";
            public const string SubtitleStringDropShadowAngle = "CiemAnalyzer.SubtitleStringDropShadowAngle";
            public const string SubtitleStringDropShadowBlurRadius = "CiemAnalyzer.SubtitleStringDropShadowBlurRadius";
            public const string SubtitleStringDropShadowColor = "CiemAnalyzer.SubtitleStringDropShadowColor";
            public const string SubtitleStringDropShadowDistance = "CiemAnalyzer.SubtitleStringDropShadowDistance";
            public const string SubtitleStringFontFamily = "CiemAnalyzer.SubtitleStringFontFamily";
            public const string SubtitleStringFontFamilySecondary = "CiemAnalyzer.SubtitleStringFontFamilySecondary";
            public const string SubtitleStringForceBold = "CiemAnalyzer.SubtitleStringForceBold";
            public const string SubtitleStringForegroundColor = "CiemAnalyzer.SubtitleStringForegroundColor";
            public const string SubtitleStringOutlineColor = "CiemAnalyzer.SubtitleStringOutlineColor";
            public const string SubtitleStringOutlineSize = "CiemAnalyzer.SubtitleStringOutlineSize";
            public const string SubtitleTeletextDisplayStandard = "CiemAnalyzer.SubtitleTeletextDisplayStandard";
            public const string SubtitleTeletextFillType = "CiemAnalyzer.SubtitleTeletextFillType";
            public const string SubtitleTeletextHeight = "CiemAnalyzer.SubtitleTeletextHeight";
            public const string SubtitleTeletextNationalOption = "CiemAnalyzer.SubtitleTeletextNationalOption";
            public const string SubtitleTeletextPage = "CiemAnalyzer.SubtitleTeletextPage";
            public const string SubtitleTeletextVancLine1 = "CiemAnalyzer.SubtitleTeletextVancLine1";
            public const string SubtitleTeletextVancLine2 = "CiemAnalyzer.SubtitleTeletextVancLine2";
            public const string SubtitleTeletextVbiLine1 = "CiemAnalyzer.SubtitleTeletextVbiLine1";
            public const string SubtitleTeletextVbiLine2 = "CiemAnalyzer.SubtitleTeletextVbiLine2";
            public const string SubtitleTrimRanges = "CiemAnalyzer.SubtitleTrimRanges";
            public const string SubtitleTtmlProfile = "CiemAnalyzer.SubtitleTtmlProfile";
            public const string SubtitleWebVttTimestampMap = "CiemAnalyzer.SubtitleWebVttTimestampMap";
            public const string TtmlForceIncludeFrameRate = "CiemAnalyzer.TtmlForceIncludeFrameRate";
            public const string TtmlTimeExpressionMode = "CiemAnalyzer.TtmlTimeExpressionMode";
            public const string XdsCgms = "CiemAnalyzer.XdsCgms";
            public const string XdsProgramName = "CiemAnalyzer.XdsProgramName";
            public const string XdsRating = "CiemAnalyzer.XdsRating";
        }

        public static class ColorSpaceConverter
        {
            public const string ColorPrimaries = "ColorSpaceConverter.ColorPrimaries";
            public const string MatrixCoefficients = "ColorSpaceConverter.MatrixCoefficients";
            public const string TransferCharacteristics = "ColorSpaceConverter.TransferCharacteristics";
            public const string VideoRange = "ColorSpaceConverter.VideoRange";
        }

        public static class ComprimatoJpeg2000Compressor
        {
            public const string BitDepth = "ComprimatoJpeg2000Compressor.BitDepth";
            public const string BitRate = "ComprimatoJpeg2000Compressor.BitRate";
            public const string CodeblockHeight = "ComprimatoJpeg2000Compressor.CodeblockHeight";
            public const string CodeblockWidth = "ComprimatoJpeg2000Compressor.CodeblockWidth";
            public const string ComputeMode = "ComprimatoJpeg2000Compressor.ComputeMode";
            public const string DeviceIndex = "ComprimatoJpeg2000Compressor.DeviceIndex";
            public const string EnableMCT = "ComprimatoJpeg2000Compressor.EnableMCT";
            public const string EncodingMode = "ComprimatoJpeg2000Compressor.EncodingMode";
            public const string InsertEPHMarkers = "ComprimatoJpeg2000Compressor.InsertEPHMarkers";
            public const string InsertSOPMarkers = "ComprimatoJpeg2000Compressor.InsertSOPMarkers";
            public const string InsertTLMMarkers = "ComprimatoJpeg2000Compressor.InsertTLMMarkers";
            public const string Level = "ComprimatoJpeg2000Compressor.Level";
            public const string Lossless = "ComprimatoJpeg2000Compressor.Lossless";
            public const string MemoryLimit = "ComprimatoJpeg2000Compressor.MemoryLimit";
            public const string PlatformIndex = "ComprimatoJpeg2000Compressor.PlatformIndex";
            public const string PrecinctHeight = "ComprimatoJpeg2000Compressor.PrecinctHeight";
            public const string PrecinctWidth = "ComprimatoJpeg2000Compressor.PrecinctWidth";
            public const string Profile = "ComprimatoJpeg2000Compressor.Profile";
            public const string Progression = "ComprimatoJpeg2000Compressor.Progression";
            public const string Quantization = "ComprimatoJpeg2000Compressor.Quantization";
            public const string QueueSize = "ComprimatoJpeg2000Compressor.QueueSize";
            public const string ResolutionCount = "ComprimatoJpeg2000Compressor.ResolutionCount";
            public const string SubLevel = "ComprimatoJpeg2000Compressor.SubLevel";
            public const string Threads = "ComprimatoJpeg2000Compressor.Threads";
            public const string TileHeight = "ComprimatoJpeg2000Compressor.TileHeight";
            public const string TileLimit = "ComprimatoJpeg2000Compressor.TileLimit";
            public const string TileWidth = "ComprimatoJpeg2000Compressor.TileWidth";

            public enum COMPUTE_MODE
            {
                COMPUTE_MODE_CPU = 0,
                COMPUTE_MODE_CUDA = 1,
                COMPUTE_MODE_OPENCL = 2,
            }

            public enum PROGRESSION
            {
                PROGRESSION_RES_COMP = 0,
            }
        }

        public static class CrossFadeConverter
        {
            public const string FadeIn = "CrossFadeConverter.FadeIn";
            public const string FadeOut = "CrossFadeConverter.FadeOut";
        }

        public static class DolbyVisionPostprocessor
        {
            public const string Level1Filter = "DolbyVisionPostprocessor.Level1Filter";
            public const string MaxCLL = "DolbyVisionPostprocessor.MaxCLL";
            public const string MaxFALL = "DolbyVisionPostprocessor.MaxFALL";
        }

        public static class DolbyVisionPreprocessor
        {
            public const string MaxSceneFrames = "DolbyVisionPreprocessor.MaxSceneFrames";
        }

        public static class DtsHdCompressor
        {
            public const string BitRate = "DtsHdCompressor.BitRate";
        }

        public static class DtsXCompressor
        {
            public const string BitRate = "DtsXCompressor.BitRate";
            public const string EnableT1CC = "DtsXCompressor.EnableT1CC";
            public const string FrameRate = "DtsXCompressor.FrameRate";
            public const string LKFS = "DtsXCompressor.LKFS";
            public const string LoudnessMeasurement = "DtsXCompressor.LoudnessMeasurement";
            public const string StartTimeCode = "DtsXCompressor.StartTimeCode";
            public const string SyncInterval = "DtsXCompressor.SyncInterval";
        }

        public static class Ec3Compressor
        {
            public const string AnalogToDigitalConverterType = "Ec3Compressor.AnalogToDigitalConverterType";
            public const string BitRate = "Ec3Compressor.BitRate";
            public const string BitstreamMode = "Ec3Compressor.BitstreamMode";
            public const string ByteOrder = "Ec3Compressor.ByteOrder";
            public const string ChannelConfiguration = "Ec3Compressor.ChannelConfiguration";
            public const string CopyrightProtected = "Ec3Compressor.CopyrightProtected";
            public const string DialogNormalization = "Ec3Compressor.DialogNormalization";
            public const string DolbySurroundMode = "Ec3Compressor.DolbySurroundMode";
            public const string DrcLineModeProfile = "Ec3Compressor.DrcLineModeProfile";
            public const string DrcRfModeProfile = "Ec3Compressor.DrcRfModeProfile";
            public const string EnableLfeLowPassFilter = "Ec3Compressor.EnableLfeLowPassFilter";
            public const string EvolutionEnable = "Ec3Compressor.EvolutionEnable";
            public const string LoRoCenterMixLevel = "Ec3Compressor.LoRoCenterMixLevel";
            public const string LoRoSurroundMixLevel = "Ec3Compressor.LoRoSurroundMixLevel";
            public const string LtRtCenterMixLevel = "Ec3Compressor.LtRtCenterMixLevel";
            public const string LtRtSurroundMixLevel = "Ec3Compressor.LtRtSurroundMixLevel";
            public const string MixingLevel = "Ec3Compressor.MixingLevel";
            public const string NinetyDegreePhaseShift = "Ec3Compressor.NinetyDegreePhaseShift";
            public const string OriginalBitstream = "Ec3Compressor.OriginalBitstream";
            public const string Profile = "Ec3Compressor.Profile";
            public const string RoomType = "Ec3Compressor.RoomType";
            public const string StereoDownmixPreference = "Ec3Compressor.StereoDownmixPreference";
            public const string SurroundExMode = "Ec3Compressor.SurroundExMode";
            public const string ThreeDecibelAttenuation = "Ec3Compressor.ThreeDecibelAttenuation";
        }

        public static class Ec3Decompressor
        {
            public const string DrcBoost = "Ec3Decompressor.DrcBoost";
            public const string DrcCut = "Ec3Decompressor.DrcCut";
            public const string DrcMode = "Ec3Decompressor.DrcMode";
        }

        public static class Ec3JocCompressor
        {
            public const string BitRate = "Ec3JocCompressor.BitRate";
            public const string DownMixMode = "Ec3JocCompressor.DownMixMode";
            public const string DynamicRangeLineModeProfile = "Ec3JocCompressor.DynamicRangeLineModeProfile";
            public const string DynamicRangeRFModeProfile = "Ec3JocCompressor.DynamicRangeRFModeProfile";
            public const string EndTime = "Ec3JocCompressor.EndTime";
            public const string IntegratedLevelGatedLoudness = "Ec3JocCompressor.IntegratedLevelGatedLoudness";
            public const string IntegratedLoudness = "Ec3JocCompressor.IntegratedLoudness";
            public const string IntegratedLoudnessGating = "Ec3JocCompressor.IntegratedLoudnessGating";
            public const string IntegratedLoudnessRange = "Ec3JocCompressor.IntegratedLoudnessRange";
            public const string IntegratedSpeechGatedLoudness = "Ec3JocCompressor.IntegratedSpeechGatedLoudness";
            public const string IntegratedSpeechPercentage = "Ec3JocCompressor.IntegratedSpeechPercentage";
            public const string LoRoCenterMixLevel = "Ec3JocCompressor.LoRoCenterMixLevel";
            public const string LoRoSurroundMixLevel = "Ec3JocCompressor.LoRoSurroundMixLevel";
            public const string LtRtCenterMixLevel = "Ec3JocCompressor.LtRtCenterMixLevel";
            public const string LtRtSurroundMixLevel = "Ec3JocCompressor.LtRtSurroundMixLevel";
            public const string SamplePeak = "Ec3JocCompressor.SamplePeak";
            public const string StartTime = "Ec3JocCompressor.StartTime";
            public const string TruePeak = "Ec3JocCompressor.TruePeak";
        }

        public static class FrameRateConverter
        {
            public const string FrameDuration = "FrameRateConverter.FrameDuration";
            public const string TimeScale = "FrameRateConverter.TimeScale";
        }

        public static class H262Compressor
        {
            public const string AdaptiveQuantizationStrength = "H262Compressor.AdaptiveQuantizationStrength";
            public const string BufferDelay = "H262Compressor.BufferDelay";
            public const string Chroma = "H262Compressor.Chroma";
            public const string CommandLine = "H262Compressor.CommandLine";
            public const string EnableBAdapt = "H262Compressor.EnableBAdapt";
            public const string EnableFastPSkip = "H262Compressor.EnableFastPSkip";
            public const string GopLength = "H262Compressor.GopLength";
            public const string IPRatio = "H262Compressor.IPRatio";
            public const string InterIPFrames = "H262Compressor.InterIPFrames";
            public const string IntraDCPrecision = "H262Compressor.IntraDCPrecision";
            public const string Level = "H262Compressor.Level";
            public const string Lookahead = "H262Compressor.Lookahead";
            public const string OpenGop = "H262Compressor.OpenGop";
            public const string PBRatio = "H262Compressor.PBRatio";
            public const string Preset = "H262Compressor.Preset";
            public const string Profile = "H262Compressor.Profile";
            public const string Quantizer = "H262Compressor.Quantizer";
            public const string RateControlMethod = "H262Compressor.RateControlMethod";
            public const string RateFactor = "H262Compressor.RateFactor";
            public const string SceneCutThreshold = "H262Compressor.SceneCutThreshold";
            public const string StrictGopStructure = "H262Compressor.StrictGopStructure";
            public const string Threads = "H262Compressor.Threads";
            public const string Tune = "H262Compressor.Tune";
            public const string VBVBufferSize = "H262Compressor.VBVBufferSize";
            public const string VBVInitialFill = "H262Compressor.VBVInitialFill";
            public const string VBVMaxRate = "H262Compressor.VBVMaxRate";
        }

        public static class H264Compressor
        {
            public const string AdaptiveBFrames = "H264Compressor.AdaptiveBFrames";
            public const string AqStrength = "H264Compressor.AqStrength";
            public const string BFramePyramid = "H264Compressor.BFramePyramid";
            public const string CommandLine = "H264Compressor.CommandLine";
            public const string FixedIdrFrameInterval = "H264Compressor.FixedIdrFrameInterval";
            public const string ForcePicStruct = "H264Compressor.ForcePicStruct";
            public const string IpFactor = "H264Compressor.IpFactor";
            public const string Level = "H264Compressor.Level";
            public const string MaxKeyFrameInterval = "H264Compressor.MaxKeyFrameInterval";
            public const string MaxReferenceFrames = "H264Compressor.MaxReferenceFrames";
            public const string MinKeyFrameInterval = "H264Compressor.MinKeyFrameInterval";
            public const string NalHrdMode = "H264Compressor.NalHrdMode";
            public const string NumBFrames = "H264Compressor.NumBFrames";
            public const string NumLookaheadFrames = "H264Compressor.NumLookaheadFrames";
            public const string NumSlices = "H264Compressor.NumSlices";
            public const string OpenGop = "H264Compressor.OpenGop";
            public const string Preset = "H264Compressor.Preset";
            public const string Profile = "H264Compressor.Profile";
            public const string QpConstant = "H264Compressor.QpConstant";
            public const string RateControlMethod = "H264Compressor.RateControlMethod";
            public const string RateFactorConstant = "H264Compressor.RateFactorConstant";
            public const string RemoveOptionsSei = "H264Compressor.RemoveOptionsSei";
            public const string SceneChangeThreshold = "H264Compressor.SceneChangeThreshold";
            public const string StatFileIn = "H264Compressor.StatFileIn";
            public const string StatFileOut = "H264Compressor.StatFileOut";
            public const string StatRead = "H264Compressor.StatRead";
            public const string StatWrite = "H264Compressor.StatWrite";
            public const string Threads = "H264Compressor.Threads";
            public const string Tune = "H264Compressor.Tune";
            public const string VariableFramerate = "H264Compressor.VariableFramerate";
            public const string VbvBufferInit = "H264Compressor.VbvBufferInit";
            public const string VbvMaxBitrate = "H264Compressor.VbvMaxBitrate";
            public const string VbvSize = "H264Compressor.VbvSize";
            public const string VideoFormat = "H264Compressor.VideoFormat";
            public const string WriteAud = "H264Compressor.WriteAud";
        }

        public static class H264FanOutCompressor
        {
            public const string BitRate = "H264FanOutCompressor.BitRate";
            public const string Lightspeed = "H264FanOutCompressor.Lightspeed";
            public const string PpsInEveryFrame = "H264FanOutCompressor.PpsInEveryFrame";
            public const string RemoveOptionsSei = "H264FanOutCompressor.RemoveOptionsSei";
            public const string Stream = "H264FanOutCompressor.Stream";
            public const string VbvMaxBitrate = "H264FanOutCompressor.VbvMaxBitrate";
        }

        public static class H265Compressor
        {
            public const string AdaptiveBFrameScheduling = "H265Compressor.AdaptiveBFrameScheduling";
            public const string AdaptiveQuantizationStrength = "H265Compressor.AdaptiveQuantizationStrength";
            public const string AlternativeTransferCharacteristics = "H265Compressor.AlternativeTransferCharacteristics";
            public const string BPyramid = "H265Compressor.BPyramid";
            public const string BufferDelay = "H265Compressor.BufferDelay";
            public const string ColorMatrix = "H265Compressor.ColorMatrix";
            public const string ColorPrimaries = "H265Compressor.ColorPrimaries";
            public const string CommandLine = "H265Compressor.CommandLine";
            public const string FixedIdrFrameInterval = "H265Compressor.FixedIdrFrameInterval";
            public const string HRDCompliance = "H265Compressor.HRDCompliance";
            public const string IPRatio = "H265Compressor.IPRatio";
            public const string Level = "H265Compressor.Level";
            public const string Lookahead = "H265Compressor.Lookahead";
            public const string MasteringDisplayColorVolume = "H265Compressor.MasteringDisplayColorVolume";
            public const string MaxBFrames = "H265Compressor.MaxBFrames";
            public const string MaxCLL = "H265Compressor.MaxCLL";
            public const string MaxFALL = "H265Compressor.MaxFALL";
            public const string MaxKeyFrameInterval = "H265Compressor.MaxKeyFrameInterval";
            public const string MaxRefFrames = "H265Compressor.MaxRefFrames";
            public const string OpenGop = "H265Compressor.OpenGop";
            public const string Preset = "H265Compressor.Preset";
            public const string Profile = "H265Compressor.Profile";
            public const string Quantizer = "H265Compressor.Quantizer";
            public const string RateControlMethod = "H265Compressor.RateControlMethod";
            public const string RateFactor = "H265Compressor.RateFactor";
            public const string SceneCutThreshold = "H265Compressor.SceneCutThreshold";
            public const string StatFile = "H265Compressor.StatFile";
            public const string StatRead = "H265Compressor.StatRead";
            public const string StatWrite = "H265Compressor.StatWrite";
            public const string TransferCharacteristics = "H265Compressor.TransferCharacteristics";
            public const string Tuning = "H265Compressor.Tuning";
            public const string VBVBufferSize = "H265Compressor.VBVBufferSize";
            public const string VBVInitialFill = "H265Compressor.VBVInitialFill";
            public const string VBVMaxRate = "H265Compressor.VBVMaxRate";
            public const string VideoFormat = "H265Compressor.VideoFormat";
        }

        public static class JpegCompressor
        {
            public const string Quality = "JpegCompressor.Quality";
        }

        public static class KantarWatermarkConverter
        {
            public const string AudienceLicensePath = "KantarWatermarkConverter.AudienceLicensePath";
            public const string ChannelName = "KantarWatermarkConverter.ChannelName";
            public const string LicensePath = "KantarWatermarkConverter.LicensePath";
            public const string MetadataFile = "KantarWatermarkConverter.MetadataFile";
            public const string ReportPath = "KantarWatermarkConverter.ReportPath";
            public const string UniqueContentId = "KantarWatermarkConverter.UniqueContentId";

            public static string GetMetadata(int i)
            {
                return "KantarWatermarkConverter.Metadata" + i;
            }
        }

        public static class LegacyNexGuardVideoWatermarkConverter
        {
            public const string Key = "LegacyNexGuardVideoWatermarkConverter.Key";
            public const string Keys = "LegacyNexGuardVideoWatermarkConverter.Keys";
            public const string LicensePath = "LegacyNexGuardVideoWatermarkConverter.LicensePath";
            public const string Payload = "LegacyNexGuardVideoWatermarkConverter.Payload";
            public const string Strength = "LegacyNexGuardVideoWatermarkConverter.Strength";
        }

        public static class MainConceptH264Compressor
        {
            public const string ConfigDll = "MainConceptH264Compressor.ConfigDll";
            public const string ConfigurationFile = "MainConceptH264Compressor.ConfigurationFile";
            public const string EncoderDll = "MainConceptH264Compressor.EncoderDll";
            public const string EnforceMaxFrameSizes = "MainConceptH264Compressor.EnforceMaxFrameSizes";
            public const string KeyFrameInterval = "MainConceptH264Compressor.KeyFrameInterval";
            public const string MotionEstimationFactor = "MainConceptH264Compressor.MotionEstimationFactor";
            public const string VideoPerformanceSetting = "MainConceptH264Compressor.VideoPerformanceSetting";
            public const string VideoType = "MainConceptH264Compressor.VideoType";
        }

        public static class MainConceptMpeg2Compressor
        {
            public const string Analyze = "MainConceptMpeg2Compressor.Analyze";
            public const string AverageBitrate = "MainConceptMpeg2Compressor.AverageBitrate";
            public const string BitrateMode = "MainConceptMpeg2Compressor.BitrateMode";
            public const string Chroma = "MainConceptMpeg2Compressor.Chroma";
            public const string ClosedGop = "MainConceptMpeg2Compressor.ClosedGop";
            public const string ClosedGopInterval = "MainConceptMpeg2Compressor.ClosedGopInterval";
            public const string ConfigDll = "MainConceptMpeg2Compressor.ConfigDll";
            public const string ConfigurationFile = "MainConceptMpeg2Compressor.ConfigurationFile";
            public const string EncoderDll = "MainConceptMpeg2Compressor.EncoderDll";
            public const string IntraDCPrecision = "MainConceptMpeg2Compressor.IntraDCPrecision";
            public const string Level = "MainConceptMpeg2Compressor.Level";
            public const string M = "MainConceptMpeg2Compressor.M";
            public const string MetadataFile = "MainConceptMpeg2Compressor.MetadataFile";
            public const string MotionEstimationFactor = "MainConceptMpeg2Compressor.MotionEstimationFactor";
            public const string N = "MainConceptMpeg2Compressor.N";
            public const string OptimizeForLowBitrates = "MainConceptMpeg2Compressor.OptimizeForLowBitrates";
            public const string PerformanceLevel = "MainConceptMpeg2Compressor.PerformanceLevel";
            public const string Profile = "MainConceptMpeg2Compressor.Profile";
            public const string StartWithIFrame = "MainConceptMpeg2Compressor.StartWithIFrame";
            public const string VbvBufferSize = "MainConceptMpeg2Compressor.VbvBufferSize";
            public const string VbvDelay = "MainConceptMpeg2Compressor.VbvDelay";
        }

        public static class McwH264Compressor
        {
            public const string AdaptiveBFramePlacement = "McwH264Compressor.AdaptiveBFramePlacement";
            public const string AdaptiveQuantizationStrength = "McwH264Compressor.AdaptiveQuantizationStrength";
            public const string BFramePyramid = "McwH264Compressor.BFramePyramid";
            public const string BitRate = "McwH264Compressor.BitRate";
            public const string CommandLine = "McwH264Compressor.CommandLine";
            public const string EnableOpenGop = "McwH264Compressor.EnableOpenGop";
            public const string EnableStatRead = "McwH264Compressor.EnableStatRead";
            public const string EnableStatWrite = "McwH264Compressor.EnableStatWrite";
            public const string FixedIdrFrameInterval = "McwH264Compressor.FixedIdrFrameInterval";
            public const string ForcePicStruct = "McwH264Compressor.ForcePicStruct";
            public const string Height = "McwH264Compressor.Height";
            public const string IPRatio = "McwH264Compressor.IPRatio";
            public const string LookaheadFrames = "McwH264Compressor.LookaheadFrames";
            public const string MaxBFrames = "McwH264Compressor.MaxBFrames";
            public const string MaxKeyFrameInterval = "McwH264Compressor.MaxKeyFrameInterval";
            public const string MaxReferences = "McwH264Compressor.MaxReferences";
            public const string MinKeyFrameInterval = "McwH264Compressor.MinKeyFrameInterval";
            public const string NalHrdModel = "McwH264Compressor.NalHrdModel";
            public const string Preset = "McwH264Compressor.Preset";
            public const string Profile = "McwH264Compressor.Profile";
            public const string QP = "McwH264Compressor.QP";
            public const string QualityVariants = "McwH264Compressor.QualityVariants";
            public const string RateControlMethod = "McwH264Compressor.RateControlMethod";
            public const string RateFactor = "McwH264Compressor.RateFactor";
            public const string RemoveOptionsSei = "McwH264Compressor.RemoveOptionsSei";
            public const string SceneCutThreshold = "McwH264Compressor.SceneCutThreshold";
            public const string SliceCount = "McwH264Compressor.SliceCount";
            public const string StatFile = "McwH264Compressor.StatFile";
            public const string Threads = "McwH264Compressor.Threads";
            public const string Tune = "McwH264Compressor.Tune";
            public const string Variants = "McwH264Compressor.Variants";
            public const string VbvBufferSize = "McwH264Compressor.VbvBufferSize";
            public const string VbvInitialFill = "McwH264Compressor.VbvInitialFill";
            public const string VbvMaxBitRate = "McwH264Compressor.VbvMaxBitRate";
            public const string Width = "McwH264Compressor.Width";
            public const string WriteAccessUnitDelimiters = "McwH264Compressor.WriteAccessUnitDelimiters";
            public const string WriteSeiMessages = "McwH264Compressor.WriteSeiMessages";

            public enum PresetType
            {
                Fast = 0,
                Faster = 1,
                Medium = 2,
                Placebo = 3,
                Slow = 4,
                Slower = 5,
                SuperFast = 6,
                VeryFast = 7,
                VerySlow = 8,
            }

            public enum ProfileType
            {
                Baseline = 0,
                High = 1,
                High10 = 2,
                High422 = 3,
                Main = 4,
            }

            public enum TuneType
            {
                Animation = 0,
                FastDecode = 1,
                Film = 2,
                Grain = 3,
                PSNR = 4,
                SSIM = 5,
                StillImage = 6,
            }
        }

        public static class MediaFilter
        {
            public const string OutputFormat = "MediaFilter.OutputFormat";
        }

        public static class MetadataConverter
        {
            public const string FieldOrder = "MetadataConverter.FieldOrder";
            public const string FrameDuration = "MetadataConverter.FrameDuration";
            public const string TimeScale = "MetadataConverter.TimeScale";
        }

        public static class MplConverter
        {
            public const string AfdAspectRatio = "MplConverter.AfdAspectRatio";
            public const string AfdValue = "MplConverter.AfdValue";
            public const string DeformatAncToC708 = "MplConverter.DeformatAncToC708";
            public const string Deformatters = "MplConverter.Deformatters";
            public const string DisableUnsupportedOutputCaptionsOptions = "MplConverter.DisableUnsupportedOutputCaptionsOptions";
            public const string Enable608To708 = "MplConverter.Enable608To708";
            public const string Enable708Interpolator = "MplConverter.Enable708Interpolator";
            public const string Enable708To608 = "MplConverter.Enable708To608";
            public const string EnableNearNeighborInterpolator = "MplConverter.EnableNearNeighborInterpolator";
            public const string EnableTimeCodeInterpolator = "MplConverter.EnableTimeCodeInterpolator";
            public const string FormatA53ToC708 = "MplConverter.FormatA53ToC708";
            public const string FormatAncToC708 = "MplConverter.FormatAncToC708";
            public const string FormatDifAncFromAnc = "MplConverter.FormatDifAncFromAnc";
            public const string FormatDifC608ToC608Field1 = "MplConverter.FormatDifC608ToC608Field1";
            public const string FormatDifC608ToC608Field2 = "MplConverter.FormatDifC608ToC608Field2";
            public const string FormatSeiToC708 = "MplConverter.FormatSeiToC708";
            public const string Formatters = "MplConverter.Formatters";
            public const string From = "MplConverter.From";
            public const string IgnoreCaptionsFrameRates = "MplConverter.IgnoreCaptionsFrameRates";
            public const string IgnoreClosedCaptionErrors = "MplConverter.IgnoreClosedCaptionErrors";
            public const string InsertAfd = "MplConverter.InsertAfd";
            public const string InsertDefaultAncillaryDeformatters = "MplConverter.InsertDefaultAncillaryDeformatters";
            public const string InsertDefaultC608Deformatters = "MplConverter.InsertDefaultC608Deformatters";
            public const string InsertDefaultC708Deformatters = "MplConverter.InsertDefaultC708Deformatters";
            public const string InsertDefaultTimeCodeDeformatters = "MplConverter.InsertDefaultTimeCodeDeformatters";
            public const string InsertDestinationVitcTimecode = "MplConverter.InsertDestinationVitcTimecode";
            public const string InsertXds = "MplConverter.InsertXds";
            public const string InterlacedMetadata = "MplConverter.InterlacedMetadata";
            public const string ReorderEnabled = "MplConverter.ReorderEnabled";
            public const string To = "MplConverter.To";
            public const string UseOriginalFramesMode = "MplConverter.UseOriginalFramesMode";
        }

        public static class NabletH264Compressor
        {
            public const string Constraint = "NabletH264Compressor.Constraint";

            public enum ConstraintType
            {
                None = 0,
                AVCIntra100_2k422 = 1,
                AVCIntra100_4k422 = 2,
                Avci100 = 3,
                Avci200 = 4,
                Avci50 = 5,
                LongGop12 = 6,
                LongGop25 = 7,
                LongGop50 = 8,
                LongGop6 = 9,
                XAVC_100_HD_INTRA_CLASS = 10,
                XAVC_200_HD_INTRA_CLASS = 11,
                XAVC_35_50_60_720_HD_CLASS = 12,
                XAVC_35_50_60_HD_CLASS = 13,
                XAVC_4K_100_CLASS = 14,
                XAVC_4K_200_CLASS = 15,
                XAVC_4K_300_CLASS = 16,
                XAVC_4K_35_CLASS = 17,
                XAVC_4K_50_CLASS = 18,
                XAVC_4K_INTRA_CLASS = 19,
                XAVC_4K_INTRA_RDD36_CLASS = 20,
                XAVC_50_HD_INTRA_CLASS = 21,
                XAVC_50_HD_RDD36_CLASS = 22,
                XAVC_ULTRA_HD_INTRA_CLASS = 23,
                XAVC_ULTRA_HD_INTRA_RDD36_CLASS = 24,
                XavcIntra_100 = 25,
                XavcIntra_200 = 26,
                XavcIntra_50 = 27,
            }
        }

        public static class NexGuardAudioWatermarkConverter
        {
            public const string Watermark = "NexGuardAudioWatermarkConverter.Watermark";
        }

        public static class NexGuardVideoWatermarkConverter
        {
            public const string FixedIdrFrameInterval = "NexGuardVideoWatermarkConverter.FixedIdrFrameInterval";
            public const string License = "NexGuardVideoWatermarkConverter.License";
            public const string LicensePath = "NexGuardVideoWatermarkConverter.LicensePath";
            public const string Payload = "NexGuardVideoWatermarkConverter.Payload";
            public const string Preset = "NexGuardVideoWatermarkConverter.Preset";
            public const string PresetName = "NexGuardVideoWatermarkConverter.PresetName";
            public const string Presets = "NexGuardVideoWatermarkConverter.Presets";
            public const string Strength = "NexGuardVideoWatermarkConverter.Strength";
        }

        public static class NielsenWatermarkAnalyzer
        {
            public const string AudioCodec = "NielsenWatermarkAnalyzer.AudioCodec";
            public const string Channel = "NielsenWatermarkAnalyzer.Channel";
            public const string DeviceId = "NielsenWatermarkAnalyzer.DeviceId";
            public const string DistributorId = "NielsenWatermarkAnalyzer.DistributorId";
            public const string SystemVersion = "NielsenWatermarkAnalyzer.SystemVersion";
            public const string VendorId = "NielsenWatermarkAnalyzer.VendorId";
        }

        public static class NvidiaCompressor
        {
            public const string DisableSPSPPS = "NvidiaCompressor.DisableSPSPPS";
            public const string DisplayAspectRatioHeight = "NvidiaCompressor.DisplayAspectRatioHeight";
            public const string DisplayAspectRatioWidth = "NvidiaCompressor.DisplayAspectRatioWidth";
            public const string EnableIntraRefresh = "NvidiaCompressor.EnableIntraRefresh";
            public const string FixedFrameRate = "NvidiaCompressor.FixedFrameRate";
            public const string GopLength = "NvidiaCompressor.GopLength";
            public const string IdrInterval = "NvidiaCompressor.IdrInterval";
            public const string IntraRefreshDuration = "NvidiaCompressor.IntraRefreshDuration";
            public const string IntraRefreshPeriod = "NvidiaCompressor.IntraRefreshPeriod";
            public const string Profile = "NvidiaCompressor.Profile";
            public const string RateControlMode = "NvidiaCompressor.RateControlMode";
        }

        public static class OpenCLConverter
        {
            public const string ComputeIndex = "OpenCLConverter.ComputeIndex";
            public const string DisallowGPU = "OpenCLConverter.DisallowGPU";
            public const string GpuCurMemSize = "OpenCLConverter.GpuCurMemSize";
            public const string GpuCurMemSizeLog = "OpenCLConverter.GpuCurMemSizeLog";
            public const string GpuSingleNode = "OpenCLConverter.GpuSingleNode";
            public const string MxPAPath = "OpenCLConverter.MxPAPath";
            public const string UseOriginalFrames = "OpenCLConverter.UseOriginalFrames";
        }

        public static class OpusCompressor
        {
            public const string BitRate = "OpusCompressor.BitRate";
            public const string Complexity = "OpusCompressor.Complexity";
        }

        public static class ResizeConverter
        {
            public const string Height = "ResizeConverter.Height";
            public const string Width = "ResizeConverter.Width";
        }

        public static class SccAnalyzer
        {
            public const string OutputDropFrame = "SccAnalyzer.OutputDropFrame";
            public const string SubtitleSCCField = "SccAnalyzer.SubtitleSCCField";
        }

        public static class SubtitleAttacher
        {
            public const string InsertA53 = "SubtitleAttacher.InsertA53";
            public const string InsertScte20 = "SubtitleAttacher.InsertScte20";
            public const string InsertScte21 = "SubtitleAttacher.InsertScte21";
            public const string InsertSeiUserData = "SubtitleAttacher.InsertSeiUserData";
        }

        public static class SubtitleBitmapConverter
        {
            public const string BitmapHeight = "SubtitleBitmapConverter.BitmapHeight";
            public const string BitmapWidth = "SubtitleBitmapConverter.BitmapWidth";
            public const string Immediate = "SubtitleBitmapConverter.Immediate";
        }

        public static class TeletraxWatermarkConverter
        {
            public const string ActiveProgram = "TeletraxWatermarkConverter.ActiveProgram";
            public const string CustomerId = "TeletraxWatermarkConverter.CustomerId";
            public const string Duration = "TeletraxWatermarkConverter.Duration";
            public const string EncodationLogFilename = "TeletraxWatermarkConverter.EncodationLogFilename";
            public const string MetadataFields = "TeletraxWatermarkConverter.MetadataFields";
            public const string RootPath = "TeletraxWatermarkConverter.RootPath";
        }

        public static class TimeCodeBitmapConverter
        {
            public const string BitmapHeight = "TimeCodeBitmapConverter.BitmapHeight";
            public const string BitmapWidth = "TimeCodeBitmapConverter.BitmapWidth";
            public const string FontSize = "TimeCodeBitmapConverter.FontSize";
            public const string RegionBackgroundColor = "TimeCodeBitmapConverter.RegionBackgroundColor";
            public const string StringForegroundColor = "TimeCodeBitmapConverter.StringForegroundColor";
        }

        public static class VideoCompressor
        {
            public const string BitRate = "VideoCompressor.BitRate";
            public const string EnableKeyFrameAdjustment = "VideoCompressor.EnableKeyFrameAdjustment";
        }

        public static class VideoConverter
        {
            public const string FieldOrder = "VideoConverter.FieldOrder";
            public const string FrameDuration = "VideoConverter.FrameDuration";
            public const string Height = "VideoConverter.Height";
            public const string HorizontalPixelAspectRatio = "VideoConverter.HorizontalPixelAspectRatio";
            public const string TimeScale = "VideoConverter.TimeScale";
            public const string VerticalPixelAspectRatio = "VideoConverter.VerticalPixelAspectRatio";
            public const string Width = "VideoConverter.Width";
        }

        public static class VideoFormatConverter
        {
            public const string MatrixCoefficients = "VideoFormatConverter.MatrixCoefficients";
            public const string RoundingMode = "VideoFormatConverter.RoundingMode";
            public const string VideoRange = "VideoFormatConverter.VideoRange";
        }

        public static class VideoPropertiesConverter
        {
            public const string FrameDuration = "VideoPropertiesConverter.FrameDuration";
            public const string TimeScale = "VideoPropertiesConverter.TimeScale";
        }

        public static class VplConverter
        {
            public const string A = "VplConverter.A";
            public const string AnchorFrame = "VplConverter.AnchorFrame";
            public const string AutoDetectFrameRateConversion = "VplConverter.AutoDetectFrameRateConversion";
            public const string AutoDetectInterlacedToInterlacedConversion = "VplConverter.AutoDetectInterlacedToInterlacedConversion";
            public const string AutoDetectInterlacedToProgressiveConversion = "VplConverter.AutoDetectInterlacedToProgressiveConversion";
            public const string AutoDetectProgressiveToInterlacedConversion = "VplConverter.AutoDetectProgressiveToInterlacedConversion";
            public const string AutomaticCropAndMask = "VplConverter.AutomaticCropAndMask";
            public const string Cb = "VplConverter.Cb";
            public const string ChangeColorSpaceBeforeGamma = "VplConverter.ChangeColorSpaceBeforeGamma";
            public const string Cr = "VplConverter.Cr";
            public const string CustomMinStageQueueSize = "VplConverter.CustomMinStageQueueSize";
            public const string EvaluationLogo = "VplConverter.EvaluationLogo";
            public const string LinesAtTop486 = "VplConverter.LinesAtTop486";
            public const string LinesAtTop512 = "VplConverter.LinesAtTop512";
            public const string LinesAtTop608 = "VplConverter.LinesAtTop608";
            public const string TreatHDInputAs14x9 = "VplConverter.TreatHDInputAs14x9";
            public const string TreatSDInputAs16x9 = "VplConverter.TreatSDInputAs16x9";
            public const string UserAlphaMask = "VplConverter.UserAlphaMask";
            public const string UserApplyCautiousInverseTelecine = "VplConverter.UserApplyCautiousInverseTelecine";
            public const string UserApplyFixedCadenceInverseTelecine = "VplConverter.UserApplyFixedCadenceInverseTelecine";
            public const string UserApplyInverseTelecine = "VplConverter.UserApplyInverseTelecine";
            public const string UserAspectRatioChangeAlgorithm = "VplConverter.UserAspectRatioChangeAlgorithm";
            public const string UserAutoDetectFRConversionQualityLevel = "VplConverter.UserAutoDetectFRConversionQualityLevel";
            public const string UserAutoDetectIntToIntConvQualityLevel = "VplConverter.UserAutoDetectIntToIntConvQualityLevel";
            public const string UserAutoDetectIntToProgConvQualityLevel = "VplConverter.UserAutoDetectIntToProgConvQualityLevel";
            public const string UserAutoDetectProgToIntConvQualityLevel = "VplConverter.UserAutoDetectProgToIntConvQualityLevel";
            public const string UserBlurAmount = "VplConverter.UserBlurAmount";
            public const string UserBlurKernelWidth = "VplConverter.UserBlurKernelWidth";
            public const string UserClampingMaximumU = "VplConverter.UserClampingMaximumU";
            public const string UserClampingMaximumV = "VplConverter.UserClampingMaximumV";
            public const string UserClampingMaximumY = "VplConverter.UserClampingMaximumY";
            public const string UserClampingMinimumU = "VplConverter.UserClampingMinimumU";
            public const string UserClampingMinimumV = "VplConverter.UserClampingMinimumV";
            public const string UserClampingMinimumY = "VplConverter.UserClampingMinimumY";
            public const string UserContrastAmount = "VplConverter.UserContrastAmount";
            public const string UserCropValues_Bottom = "VplConverter.UserCropValues_Bottom";
            public const string UserCropValues_Left = "VplConverter.UserCropValues_Left";
            public const string UserCropValues_Right = "VplConverter.UserCropValues_Right";
            public const string UserCropValues_Top = "VplConverter.UserCropValues_Top";
            public const string UserDisableColorspaceConversion = "VplConverter.UserDisableColorspaceConversion";
            public const string UserDynamicRangeAmount = "VplConverter.UserDynamicRangeAmount";
            public const string UserFadeInTime = "VplConverter.UserFadeInTime";
            public const string UserFadeOutTime = "VplConverter.UserFadeOutTime";
            public const string UserFirstRepeatedFieldPosition = "VplConverter.UserFirstRepeatedFieldPosition";
            public const string UserForceTemporalInterpolate = "VplConverter.UserForceTemporalInterpolate";
            public const string UserGammaCorrectionAmount = "VplConverter.UserGammaCorrectionAmount";
            public const string UserGrayscaleImage = "VplConverter.UserGrayscaleImage";
            public const string UserInputChromaSiting = "VplConverter.UserInputChromaSiting";
            public const string UserInputColorSpace = "VplConverter.UserInputColorSpace";
            public const string UserInputColorSpaceV1 = "VplConverter.UserInputColorSpaceV1";
            public const string UserInputFrameType = "VplConverter.UserInputFrameType";
            public const string UserIntToIntDeinterlaceDecimationKeepUppers = "VplConverter.UserIntToIntDeinterlaceDecimationKeepUppers";
            public const string UserIntToIntDeinterlaceMode = "VplConverter.UserIntToIntDeinterlaceMode";
            public const string UserIntToIntInterlaceMode = "VplConverter.UserIntToIntInterlaceMode";
            public const string UserIntToIntMotionAdaptiveDeinterlaceFieldThreshold = "VplConverter.UserIntToIntMotionAdaptiveDeinterlaceFieldThreshold";
            public const string UserIntToIntMotionAdaptiveDeinterlaceFrameThreshold = "VplConverter.UserIntToIntMotionAdaptiveDeinterlaceFrameThreshold";
            public const string UserIntToIntMotionCompensatedNoiseThreshold = "VplConverter.UserIntToIntMotionCompensatedNoiseThreshold";
            public const string UserIntToProgDeinterlaceDecimationKeepUppers = "VplConverter.UserIntToProgDeinterlaceDecimationKeepUppers";
            public const string UserIntToProgDeinterlaceMode = "VplConverter.UserIntToProgDeinterlaceMode";
            public const string UserIntToProgMotionAdaptiveDeinterlaceFieldThreshold = "VplConverter.UserIntToProgMotionAdaptiveDeinterlaceFieldThreshold";
            public const string UserIntToProgMotionAdaptiveDeinterlaceFrameThreshold = "VplConverter.UserIntToProgMotionAdaptiveDeinterlaceFrameThreshold";
            public const string UserIntToProgMotionCompensatedNoiseThreshold = "VplConverter.UserIntToProgMotionCompensatedNoiseThreshold";
            public const string UserInterpolationModeChoice = "VplConverter.UserInterpolationModeChoice";
            public const string UserInvertedMapping = "VplConverter.UserInvertedMapping";
            public const string UserLanczosSensitivity = "VplConverter.UserLanczosSensitivity";
            public const string UserLutConversionType = "VplConverter.UserLutConversionType";
            public const string UserLutInverseConversionType = "VplConverter.UserLutInverseConversionType";
            public const string UserLutPath = "VplConverter.UserLutPath";
            public const string UserMaskColor = "VplConverter.UserMaskColor";
            public const string UserMaskValues_Bottom = "VplConverter.UserMaskValues_Bottom";
            public const string UserMaskValues_Left = "VplConverter.UserMaskValues_Left";
            public const string UserMaskValues_Right = "VplConverter.UserMaskValues_Right";
            public const string UserMaskValues_Top = "VplConverter.UserMaskValues_Top";
            public const string UserNoiseReductionKernelWidth = "VplConverter.UserNoiseReductionKernelWidth";
            public const string UserOutputAspectRatio = "VplConverter.UserOutputAspectRatio";
            public const string UserOutputChromaSiting = "VplConverter.UserOutputChromaSiting";
            public const string UserOutputColorPrimaries = "VplConverter.UserOutputColorPrimaries";
            public const string UserOutputColorSpace = "VplConverter.UserOutputColorSpace";
            public const string UserOutputColorSpaceV1 = "VplConverter.UserOutputColorSpaceV1";
            public const string UserOutputDimensionMultiple = "VplConverter.UserOutputDimensionMultiple";
            public const string UserOutputFrameType = "VplConverter.UserOutputFrameType";
            public const string UserOutputMatrixCoefficients = "VplConverter.UserOutputMatrixCoefficients";
            public const string UserOutputTransferCharacteristics = "VplConverter.UserOutputTransferCharacteristics";
            public const string UserOutputVideoRange = "VplConverter.UserOutputVideoRange";
            public const string UserPipelineOverlayFrames = "VplConverter.UserPipelineOverlayFrames";
            public const string UserPrecisionDithering = "VplConverter.UserPrecisionDithering";
            public const string UserProgToIntInterlaceMode = "VplConverter.UserProgToIntInterlaceMode";
            public const string UserRGBInverted = "VplConverter.UserRGBInverted";
            public const string UserResizeKernel = "VplConverter.UserResizeKernel";
            public const string UserRotation = "VplConverter.UserRotation";
            public const string UserRoundingMode = "VplConverter.UserRoundingMode";
            public const string UserSaturationAmount = "VplConverter.UserSaturationAmount";
            public const string UserSharpenAmount = "VplConverter.UserSharpenAmount";
            public const string UserSharpenKernelWidth = "VplConverter.UserSharpenKernelWidth";
            public const string UserSmoothInterpolation = "VplConverter.UserSmoothInterpolation";
            public const string UserSnapFrameThreshold = "VplConverter.UserSnapFrameThreshold";
            public const string UserTelecinePattern = "VplConverter.UserTelecinePattern";
            public const string UserTelecinePatternMode = "VplConverter.UserTelecinePatternMode";
            public const string UserUseExplicitMatrix = "VplConverter.UserUseExplicitMatrix";
            public const string UserVerticalLowpassFiltering = "VplConverter.UserVerticalLowpassFiltering";
            public const string UserYadifSpatialInterlacingCheck = "VplConverter.UserYadifSpatialInterlacingCheck";
            public const string Y = "VplConverter.Y";

            public static class Gamut
            {
                public const string UserGamutColorSpace = "VplConverter.Gamut.UserGamutColorSpace";
                public const string UserGamutLimit = "VplConverter.Gamut.UserGamutLimit";
                public const string UserGamutLowerThreshold = "VplConverter.Gamut.UserGamutLowerThreshold";
                public const string UserGamutUpperThreshold = "VplConverter.Gamut.UserGamutUpperThreshold";
            }

            public static class Insert
            {
                public static string GetAssembledFormat(int i)
                {
                    return "VplConverter.Insert.AssembledFormat" + i;
                }

                public static string GetEndTime(int i)
                {
                    return "VplConverter.Insert.EndTime" + i;
                }

                public static string GetFadeInTime(int i)
                {
                    return "VplConverter.Insert.FadeInTime" + i;
                }

                public static string GetFormat(int i)
                {
                    return "VplConverter.Insert.Format" + i;
                }

                public static string GetHeight(int i)
                {
                    return "VplConverter.Insert.Height" + i;
                }

                public static string GetId(int i)
                {
                    return "VplConverter.Insert.Id" + i;
                }

                public static string GetLeft(int i)
                {
                    return "VplConverter.Insert.Left" + i;
                }

                public static string GetStartTime(int i)
                {
                    return "VplConverter.Insert.StartTime" + i;
                }

                public static string GetTop(int i)
                {
                    return "VplConverter.Insert.Top" + i;
                }

                public static string GetWidth(int i)
                {
                    return "VplConverter.Insert.Width" + i;
                }
            }

            public static class MovieOverlay
            {
                public static string GetAssembledFormat(int i)
                {
                    return "VplConverter.MovieOverlay.AssembledFormat" + i;
                }

                public static string GetEndTime(int i)
                {
                    return "VplConverter.MovieOverlay.EndTime" + i;
                }

                public static string GetFadeInTime(int i)
                {
                    return "VplConverter.MovieOverlay.FadeInTime" + i;
                }

                public static string GetFormat(int i)
                {
                    return "VplConverter.MovieOverlay.Format" + i;
                }

                public static string GetHeight(int i)
                {
                    return "VplConverter.MovieOverlay.Height" + i;
                }

                public static string GetId(int i)
                {
                    return "VplConverter.MovieOverlay.Id" + i;
                }

                public static string GetLeft(int i)
                {
                    return "VplConverter.MovieOverlay.Left" + i;
                }

                public static string GetOpacity(int i)
                {
                    return "VplConverter.MovieOverlay.Opacity" + i;
                }

                public static string GetScalingFactorX(int i)
                {
                    return "VplConverter.MovieOverlay.ScalingFactorX" + i;
                }

                public static string GetScalingFactorY(int i)
                {
                    return "VplConverter.MovieOverlay.ScalingFactorY" + i;
                }

                public static string GetStartTime(int i)
                {
                    return "VplConverter.MovieOverlay.StartTime" + i;
                }

                public static string GetTop(int i)
                {
                    return "VplConverter.MovieOverlay.Top" + i;
                }

                public static string GetWidth(int i)
                {
                    return "VplConverter.MovieOverlay.Width" + i;
                }
            }

            public static class Overlay
            {
                public static string GetBuffer(int i)
                {
                    return "VplConverter.Overlay.Buffer" + i;
                }

                public static string GetEndTime(int i)
                {
                    return "VplConverter.Overlay.EndTime" + i;
                }

                public static string GetFadeInTime(int i)
                {
                    return "VplConverter.Overlay.FadeInTime" + i;
                }

                public static string GetFadeOutTime(int i)
                {
                    return "VplConverter.Overlay.FadeOutTime" + i;
                }

                public static string GetFormat(int i)
                {
                    return "VplConverter.Overlay.Format" + i;
                }

                public static string GetHeight(int i)
                {
                    return "VplConverter.Overlay.Height" + i;
                }

                public static string GetLeft(int i)
                {
                    return "VplConverter.Overlay.Left" + i;
                }

                public static string GetOpacity(int i)
                {
                    return "VplConverter.Overlay.Opacity" + i;
                }

                public static string GetStartTime(int i)
                {
                    return "VplConverter.Overlay.StartTime" + i;
                }

                public static string GetTop(int i)
                {
                    return "VplConverter.Overlay.Top" + i;
                }

                public static string GetWidth(int i)
                {
                    return "VplConverter.Overlay.Width" + i;
                }
            }
        }

        public static class VpxCompressor
        {
            public const string BitRate = "VpxCompressor.BitRate";
            public const string ConstrainedQualityLevel = "VpxCompressor.ConstrainedQualityLevel";
            public const string MaxGopLength = "VpxCompressor.MaxGopLength";
            public const string MinGopLength = "VpxCompressor.MinGopLength";
            public const string ParallelDecoding = "VpxCompressor.ParallelDecoding";
            public const string RateControlMode = "VpxCompressor.RateControlMode";
            public const string Speed = "VpxCompressor.Speed";
            public const string Threads = "VpxCompressor.Threads";
            public const string TileColums = "VpxCompressor.TileColums";
        }
    }
}
