/*
 * Turns transcoding parameters into settings for an NVIDIA HEVC compressor filter. The constructor
 * scans the request parameters and then the codec parameters, keeping each recognised value in a
 * nullable field so that options that were not given stay null. CreateCompressor later creates the
 * compressor, applies a set of fixed defaults plus only the options that were given, starts it,
 * and copies its output properties onto every output stream. UncompressedFormat tells the pipeline
 * which raw frame layout to feed the compressor, chosen by the profile.
 */
using System.Collections.Generic;
using Obratia.Dib;
using Obratia.Soa.Vocabulary;
using static Obratia.Soa.Facility.Transcoder.Capability;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class NvidiaConfiguration : VideoTranscoderConfiguration
    {
        // optional settings
        private int? bitRate;
        private int? gopLength;
        private int? numBFrames;
        private FrameType? interlaced;
        private NvidiaHevcProfiles? profile;
        private InputMemType? inputMem;
        private DeviceMemType? deviceMem;
        private EncoderPreset? encPreset;
        private MVPrecision? mvprecision;
        private NvencRateControlMethod? rateControl;
        private AspectRatio? aspectRatio;

        public NvidiaConfiguration(IEnumerable<Parameter> parameters,
            IEnumerable<Filter> filters,
            IEnumerable<AssembleFilter> assembleFilters,
            IEnumerable<ParameterSetCollection> parameterSetCollections, Codec codec)
            : base(parameters, filters, assembleFilters, parameterSetCollections, null)
        {
            // Parameters with unrecognised identifiers are ignored; if an identifier appears more
            // than once, the last occurrence wins.
            foreach (Parameter param in parameters)
            {
                // This test sits outside the else-if chain below, so an aspect ratio parameter is
                // also compared against the remaining identifiers, none of which match it.
                if (param.Identifier == Vocabulary.AspectRatio)
                    aspectRatio = EnumUtils.Parse<AspectRatio>(param);
                // The value is multiplied by 1000 before it is stored, so a parameter of 4500
                // becomes 4,500,000. The cast unboxes Value, so Value must hold an int.
                if (param.Identifier == Vocabulary.Bitrate)
                    bitRate = ((int) param.Value) * 1000;
                else if (param.Identifier == Vocabulary.InterlaceMode)
                    interlaced = EnumUtils.Parse<FrameType>(param);
                else if (param.Identifier == Vocabulary.EncoderProfile)
                    profile = EnumUtils.Parse<NvidiaHevcProfiles>(param);
                else if (param.Identifier == Vocabulary.InputMemType)
                    inputMem = EnumUtils.Parse<InputMemType>(param);
                else if (param.Identifier == Vocabulary.DeviceMemType)
                    deviceMem = EnumUtils.Parse<DeviceMemType>(param);
                else if (param.Identifier == Vocabulary.EncoderPreset)
                    encPreset = EnumUtils.Parse<EncoderPreset>(param);
                else if (param.Identifier == Vocabulary.MVPrecision)
                    mvprecision = EnumUtils.Parse<MVPrecision>(param);
                else if (param.Identifier == Vocabulary.GopLength)
                    gopLength = (int) param.Value;
                else if (param.Identifier == Vocabulary.NumBFrames)
                    numBFrames = (int) param.Value;
                else if (param.Identifier == Vocabulary.RateControl)
                    rateControl = EnumUtils.Parse<NvencRateControlMethod>(param);
            }

            // Runs after the request parameters, so a bitrate on the codec overrides one given
            // above, with the same scaling by 1000.
            foreach (Parameter param in codec.Parameters)
            {
                if (param.Identifier == Vocabulary.Bitrate)
                    bitRate = ((int)param.Value) * 1000;
            }
        }

        /// <summary>
        /// Returns a started compressor that produces H.265 output; the result of Begin is passed
        /// to ErrorUtils.ThrowDibError along with its details.
        /// </summary>
        public override Obratia.Dib.CMediaFilter CreateCompressor(CVideoProperties converterDestProperties,
            Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.NvidiaCompressor);
            compressor.SetInputProperties(converterDestProperties);

            if (rateControl.HasValue)
                compressor.SetProperty(CodeBookProperty.NvidiaCompressor.RateControlMode, (int) rateControl.Value);
            // Intra refresh is switched off, the frame rate is marked fixed and SPS/PPS headers
            // stay enabled, whatever the parameters say.
            compressor.SetProperty(CodeBookProperty.NvidiaCompressor.EnableIntraRefresh, 0);
            compressor.SetProperty(CodeBookProperty.NvidiaCompressor.IntraRefreshDuration, 0);
            compressor.SetProperty(CodeBookProperty.NvidiaCompressor.IntraRefreshPeriod, 0);
            compressor.SetProperty(CodeBookProperty.NvidiaCompressor.FixedFrameRate, true);
            compressor.SetProperty(CodeBookProperty.NvidiaCompressor.DisableSPSPPS, false);

            if (bitRate.HasValue)
                compressor.SetProperty(CodeBookProperty.VideoCompressor.BitRate, bitRate.Value);

            if (interlaced.HasValue)
            {
                // Maps the frame type onto FieldOrder codes: Progressive to 1, upper field first
                // to 2, lower field first to 3. Any other FrameType value sets no field order.
                switch (interlaced.Value)
                {
                    case Obratia.Soa.Facility.Transcoder.Capability.FrameType.Progressive:
                        compressor.SetProperty(CodeBookProperty.VideoConverter.FieldOrder, 1);
                        break;
                    case Obratia.Soa.Facility.Transcoder.Capability.FrameType.InterlacedUpperFieldFirst:
                        compressor.SetProperty(CodeBookProperty.VideoConverter.FieldOrder, 2);
                        break;
                    case Obratia.Soa.Facility.Transcoder.Capability.FrameType.InterlacedLowerFieldFirst:
                        compressor.SetProperty(CodeBookProperty.VideoConverter.FieldOrder, 3);
                        break;
                }
            }

            if (profile.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.NvidiaCompressor.Profile, (int)profile.Value);
            }

            // A zero or negative GOP length is treated as not set. The same value also goes to the
            // IDR interval, so a GOP length of 60 sets both properties to 60.
            if (gopLength.HasValue && gopLength.Value > 0)
            {
                compressor.SetProperty(CodeBookProperty.NvidiaCompressor.GopLength, gopLength.Value);
                compressor.SetProperty(CodeBookProperty.NvidiaCompressor.IdrInterval, gopLength.Value);
            }
            if (aspectRatio.HasValue)
            {
                // Only 16:9 and 4:3 set a display aspect ratio; any other value leaves both
                // display aspect properties unset.
                if (aspectRatio.Value == AspectRatio.OutputAspectRatio16x9) {
                    compressor.SetProperty(CodeBookProperty.NvidiaCompressor.DisplayAspectRatioWidth, 16);
                    compressor.SetProperty(CodeBookProperty.NvidiaCompressor.DisplayAspectRatioHeight, 9);
                }
                else if (aspectRatio.Value == AspectRatio.OutputAspectRatio4x3)
                {
                    compressor.SetProperty(CodeBookProperty.NvidiaCompressor.DisplayAspectRatioWidth, 4);
                    compressor.SetProperty(CodeBookProperty.NvidiaCompressor.DisplayAspectRatioHeight, 3);
                }
            }

            // The stream is set only when one was supplied.
            if (vplStream != null)
                compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);

            // Every property is set before Begin is called.
            compressor.SetOutputFormat(VideoFormat.H265);
            Result res = compressor.Begin();

            ErrorUtils.ThrowDibError(res, "Error creating GPU compressor: " + res.GetDetails());


            // Every output stream receives the output properties read from the started compressor,
            // so this loop has to run after Begin.
            foreach (KeyValuePair<Stream, StreamModel> pair in outputStreams)
            {
                pair.Value.Properties = compressor.GetOutputProperties();
            }

            return compressor;
        }

        public override uint UncompressedFormat
        {
            get
            {
                // The Main10 profile selects the Planar420YUV_10L layout; any other profile, or no
                // profile, selects Planar420YUV.
                if (profile != null && profile.Value == NvidiaHevcProfiles.Main10)
                    return VideoFormat.Planar420YUV_10L;
                return VideoFormat.Planar420YUV;
            }
        }
    }
}
