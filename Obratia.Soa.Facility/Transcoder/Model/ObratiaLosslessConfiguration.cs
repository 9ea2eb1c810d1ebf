/*
 * Holds a video transcoding configuration that reads width, height and interlace mode from its
 * parameter list and builds a compressor filter for it. The constructor scans the parameters once,
 * and the dimensions fall back to 1920 by 1080 when no parameter sets them. CreateCompressor makes
 * a ProRes compressor, gives it the converter's destination properties, sets the output format and
 * starts it. It then writes the compressor's output properties into every output stream model. The
 * uncompressed input format is planar 4:2:2 YUV.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obratia.Dib;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class ObratiaLosslessConfiguration : VideoTranscoderConfiguration
    {
        private Capability.FrameType frameType;

        /// <summary>
        /// These defaults hold only when the parameter list has no Width or Height entry.
        /// </summary>
        private int width = 1920;

        private int height = 1080;

        public ObratiaLosslessConfiguration(IEnumerable<Filter> filters,
            IEnumerable<AssembleFilter> assembleFilters,
            IEnumerable<ParameterSetCollection> parameterSetCollections,
            IEnumerable<Parameter> parameters)
            : base(parameters, filters, assembleFilters, parameterSetCollections, null)
        {
            // Later parameters with the same identifier overwrite earlier ones, so the last Width,
            // Height or interlace entry wins.
            foreach (var parameter in parameters)
            {
                if (parameter.Identifier == Vocabulary.Width)
                {
                    width = (int) parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.Height)
                {
                    height = (int) parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.InterlaceMode)
                {
                    // A parsed value outside these three cases leaves frameType at its earlier
                    // value.
                    switch (EnumUtils.Parse<Capability.FrameType>(parameter))
                    {
                        case Capability.FrameType.Progressive:
                            frameType = Capability.FrameType.Progressive;
                            break;

                        case Capability.FrameType.InterlacedUpperFieldFirst:
                            frameType = Capability.FrameType.InterlacedUpperFieldFirst;
                            break;

                        case Capability.FrameType.InterlacedLowerFieldFirst:
                            frameType = Capability.FrameType.InterlacedLowerFieldFirst;
                            break;
                    }
                }
            }
        }

        public int Width => width;

        public int Height => height;

        public Capability.FrameType FrameType => frameType;

        public override uint UncompressedFormat => VideoFormat.Planar422YUV;

        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties,
            Dictionary<global::Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams,
            CVariant vplStream)
        {
            // The output format set below is ProRes 422 HQ, which the ProRes compressor makes.
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.AppleProResCompressor);

            ((CVideoTransformFilterInherit)compressor).SetInputProperties(converterDestProperties);

            foreach (var pair in outputStreams)
            {
                var enabledParameters = pair.Key.SelectedCodec?.Parameters.Where(p => p.Enabled);

                if (pair.Key.SelectedCodec != null)
                {
                    foreach (var parameter in enabledParameters)
                    {
                        if (pair.Key.SelectedCodec.Identifier == Vocabulary.ObratiaLosslessCodecIdentifier)
                        {
                        }
                    }
                }
            }

            ((CVideoTransformFilterInherit)compressor).SetOutputFormat(VideoFormat.ProRes422_HQ);

            // If the start fails, the error goes to the console and null is returned with no
            // stream properties updated, so callers must check for null.
            if (compressor.Begin().Failed())
            {
                Console.WriteLine("ERROR! ObratiaLosslessConfiguration::CreateCompressor() - compressor.Begin() failed!\n");
                return null;
            }

            // Output properties are read only after Begin succeeds, and every stream gets the same
            // properties from this one compressor.
            foreach (var pair in outputStreams)
            {
                pair.Value.Properties = ((CVideoTransformFilterInherit)compressor).GetOutputProperties();
            }

            return compressor;
        }

        /// <summary>
        /// Returns the same value as the Width property.
        /// </summary>
        public int GetWidthPixels()
        {
            return width;
        }

        public int GetHeightPixels()
        {
            return height;
        }
    }
}
