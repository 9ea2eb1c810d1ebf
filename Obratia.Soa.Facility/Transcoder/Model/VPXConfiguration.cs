/*
 * Gathers VP9 encoder settings from parameter selections and plain parameters, then applies them
 * to a VPX compressor for the output streams. The constructor walks each selection in turn: first
 * the selection's own parameters, then a rate-control mode chosen from the identifier of its first
 * nested selection, then that nested collection's parameters. The top-level parameters come last,
 * so later sources overwrite earlier ones. CreateCompressor sets only the options that were found,
 * and then lets each output stream's selected codec override rate control, bitrate and tile
 * columns before it fixes the VP9 output format and begins the compressor.
 */
using Obratia.Dib;
using Obratia.Soa.Vocabulary;
using System.Collections.Generic;
using System.Linq;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    using Obratia.Soa.Media;

    public class VPXConfiguration : VideoTranscoderConfiguration
    {
        /// <summary>
        /// Each option is nullable, so an option missing from every parameter source is never set
        /// on the compressor.
        /// </summary>
        private int? bitRate = null;
        private int? threads = null;
        private int? speed = null;
        private bool? frameParallel = null;
        private int? tileColumns = null;
        private int? rateControlMode = null;
        private int? constrainedLevel = null;
        private int? constQualityLevel = null;
        private int? maxKeyframe = null;

        /// <summary>
        /// Read from the parameters and exposed through the properties below; they stay zero when
        /// absent and are not applied to the compressor here.
        /// </summary>
        private int height = 0;
        private int width = 0;
        private double framerate = 0.0;

        /// <summary>
        /// A selection whose ParameterSelections is empty makes FirstOrDefault return null, and the
        /// chained access then throws.
        /// </summary>
        public VPXConfiguration(IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, IEnumerable<Selection> selections, IEnumerable<Parameter> parameters) :
            base(parameters, filters, assembleFilters, parameterSetCollections, null)
        {
            foreach (Selection selection in selections)
            {
                SetParameters(selection.SelectedCollection.Parameters);

                // Rate-control mapping: constant quality 3, constrained quality 2, constant bit
                // rate 1, variable bit rate 0. Any other identifier keeps the mode from an earlier
                // selection, or leaves it unset.
                if (selection.SelectedCollection.ParameterSelections.FirstOrDefault().SelectedCollection.Identifier == Vocabulary.VP9ConstantQualityCollection)
                    rateControlMode = 3;
                else if (selection.SelectedCollection.ParameterSelections.FirstOrDefault().SelectedCollection.Identifier == Vocabulary.VP9ConstrainedQualityCollection)
                    rateControlMode = 2;
                else if (selection.SelectedCollection.ParameterSelections.FirstOrDefault().SelectedCollection.Identifier == Vocabulary.VP9ConstantBitRateCollection)
                    rateControlMode = 1;
                else if (selection.SelectedCollection.ParameterSelections.FirstOrDefault().SelectedCollection.Identifier == Vocabulary.VP9VariableBitRateCollection)
                    rateControlMode = 0;

                SetParameters(selection.SelectedCollection.ParameterSelections.FirstOrDefault().SelectedCollection.Parameters);
            }

            // Applied last, so a top-level value replaces the same option taken from any
            // selection.
            SetParameters(parameters);
        }

        public int Width
        {
            get { return this.width; }
        }

        public int Height
        {
            get { return this.height; }
        }

        public double FrameRate
        {
            get { return this.framerate; }
        }

        /// <summary>
        /// Each call overwrites only the fields whose identifiers appear in the list. Bitrate
        /// arrives in thousands and is stored multiplied by 1000, so a value of 2500 becomes
        /// 2,500,000.
        /// </summary>
        private void SetParameters(IEnumerable<Parameter> parameters)
        {
            foreach (Parameter parameter in parameters)
            {
                if (parameter.Identifier == Vocabulary.VP9ThreadsParameter)
                    threads = (int)parameter.Value;
                else if (parameter.Identifier == Vocabulary.VP9SpeedParameter)
                    speed = (int)parameter.Value;
                else if (parameter.Identifier == Vocabulary.VP9MaxKeyframeParameter)
                    maxKeyframe = (int)parameter.Value;
                else if (parameter.Identifier == Vocabulary.VP9TileColumnParameter)
                    tileColumns = (int)parameter.Value;
                else if (parameter.Identifier == Vocabulary.VP9FrameParallelParameter)
                    frameParallel = (bool)parameter.Value;
                else if (parameter.Identifier == Vocabulary.Bitrate)
                    bitRate = (int)parameter.Value * 1000;
                else if (parameter.Identifier == Vocabulary.VP9ConstrainedQualityLevel)
                    constrainedLevel = (int)parameter.Value;
                else if (parameter.Identifier == Vocabulary.VP9ConstQualityLevel)
                    constQualityLevel = (int)parameter.Value;

                // Dimensions and frame rate are tracked only for the public properties.
                if (parameter.Identifier == Vocabulary.Height)
                    this.height = (int)parameter.Value;

                if (parameter.Identifier == Vocabulary.Width)
                    this.width = (int)parameter.Value;

                if (parameter.Identifier == Vocabulary.FrameRate)
                    this.framerate = (double)parameter.Value;
            }
        }

        /// <summary>
        /// Frames must reach this compressor as planar 4:2:0 YUV.
        /// </summary>
        public override uint UncompressedFormat
        {
            get
            {
                return VideoFormat.Planar420YUV;
            }
        }

        /// <summary>
        /// One compressor instance serves every entry of outputStreams. Begin, and reading the
        /// output properties into the stream, happen once per entry. With an empty dictionary the
        /// compressor is returned with its properties set but never begun.
        /// </summary>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            var compressor = CVideoCompressorInventory.CreateInstance(FilterType.VpxCompressor);
            compressor.SetInputProperties(converterDestProperties);

            // Minimum and maximum GOP length both get this value, which fixes the keyframe
            // interval; 120 gives a keyframe every 120 frames.
            if (maxKeyframe.HasValue)
            {
                compressor.SetProperty(CodeBookProperty.VpxCompressor.MaxGopLength, maxKeyframe.Value);
                compressor.SetProperty(CodeBookProperty.VpxCompressor.MinGopLength, maxKeyframe.Value);
            }

            if (threads.HasValue)
                compressor.SetProperty(CodeBookProperty.VpxCompressor.Threads, threads.Value);

            if (rateControlMode.HasValue)
                compressor.SetProperty(CodeBookProperty.VpxCompressor.RateControlMode, rateControlMode.Value);

            if (frameParallel.HasValue)
                compressor.SetProperty(CodeBookProperty.VpxCompressor.ParallelDecoding, frameParallel.Value);

            if (speed.HasValue)
                compressor.SetProperty(CodeBookProperty.VpxCompressor.Speed, speed.Value);

            if (tileColumns.HasValue)
                compressor.SetProperty(CodeBookProperty.VpxCompressor.TileColums, tileColumns.Value);

            if (constrainedLevel.HasValue)
                compressor.SetProperty(CodeBookProperty.VpxCompressor.ConstrainedQualityLevel, constrainedLevel.Value);

            if (constQualityLevel.HasValue)
                compressor.SetProperty(CodeBookProperty.VpxCompressor.ConstrainedQualityLevel, constQualityLevel.Value);

            if (bitRate.HasValue)
                compressor.SetProperty(CodeBookProperty.VpxCompressor.BitRate, bitRate.Value);

            // Settings from the stream's selected codec are applied after the configuration's own
            // values, so they take precedence. The Rate Control and Preset selections are matched
            // by their display names.
            foreach (KeyValuePair<Obratia.Soa.Vocabulary.Stream, StreamModel> pair in outputStreams)
            {
                if (pair.Key.SelectedCodec != null)
                {
                    foreach (Selection selection in pair.Key.SelectedCodec.Selections)
                    {
                        if (selection.Name == "Rate Control")
                        {
                            Collection selectedRateControlCollection = selection.SelectedCollection;

                            if (selectedRateControlCollection.Identifier == Vocabulary.VP9ConstantQualityCollection)
                                compressor.SetProperty(CodeBookProperty.VpxCompressor.RateControlMode, 3);
                            else if (selectedRateControlCollection.Identifier == Vocabulary.VP9ConstrainedQualityCollection)
                                compressor.SetProperty(CodeBookProperty.VpxCompressor.RateControlMode, 2);
                            else if (selectedRateControlCollection.Identifier == Vocabulary.VP9VariableBitRateCollection)
                                compressor.SetProperty(CodeBookProperty.VpxCompressor.RateControlMode, 0);
                            else if (selectedRateControlCollection.Identifier == Vocabulary.VP9ConstantBitRateCollection)
                                compressor.SetProperty(CodeBookProperty.VpxCompressor.RateControlMode, 1);

                            foreach (Parameter param in selectedRateControlCollection.Parameters)
                            {
                                if (param.Identifier == Vocabulary.Bitrate)
                                {
                                    // Uses the same thousands-to-units scaling as SetParameters,
                                    // but through the general video compressor bitrate key.
                                    compressor.SetProperty(CodeBookProperty.VideoCompressor.BitRate, ((int)param.Value) * 1000);
                                }
                            }
                        }

                        if (selection.Name == "Preset")
                        {
                            foreach (Parameter param in selection.SelectedCollection.Parameters)
                            {
                                if (param.Identifier == Vocabulary.VP9TileColumnParameter)
                                    compressor.SetProperty(CodeBookProperty.VpxCompressor.TileColums, (int)param.Value);
                            }
                        }
                    }

                    Collection x264Collection = pair.Key.SelectedCodec;
                    foreach (Parameter parameter in x264Collection.Parameters)
                    {
                        if (parameter.Identifier == Vocabulary.X264Lightspeed)
                            bool.Parse(parameter.ValueString);
                    }
                }

                if (vplStream != null)
                {
                    compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);
                }

                // The output format is fixed before Begin. The output properties read after Begin
                // become the stream's properties.
                compressor.SetOutputFormat(VideoFormat.VP9);
                compressor.Begin();
                pair.Value.Properties = compressor.GetOutputProperties();
            }

            return compressor;
        }
    }
}
