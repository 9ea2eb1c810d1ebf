/*
 * Describes a video output that is written without compression. The constructor keeps only the
 * colour space parameter. UncompressedFormat then picks the raw frame layout from that colour
 * space and from the IsMxf flag, which is set through its setter after construction.
 * CreateCompressor creates no filter at all and simply gives each output stream the converter's
 * destination properties.
 */
using System.Collections.Generic;
using Obratia.Soa.Vocabulary;
using static Obratia.Soa.Facility.Transcoder.Capability;
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class UncompressedConfiguration : VideoTranscoderConfiguration
    {
        /// <summary>
        /// Stays at the enum's default value when no colour space parameter is given.
        /// </summary>
        private UncompressedColorSpaces colorSpace;
        /// <summary>
        /// False until IsMxf is set, so UncompressedFormat uses the non-MXF layouts unless a caller
        /// sets the flag before reading the property.
        /// </summary>
        private bool mxf;

        public UncompressedConfiguration(IEnumerable<Filter> filters,
            IEnumerable<AssembleFilter> assembleFilters,
            IEnumerable<ParameterSetCollection> parameterSetCollections, 
            IEnumerable<Parameter> parameters)
            : base(parameters, filters, assembleFilters, parameterSetCollections, null)
        {
            foreach (Parameter param in parameters)
            {
                if (param.Identifier == Vocabulary.UncompressedColorSpace)
                    colorSpace = EnumUtils.Parse<UncompressedColorSpaces>(param);
            }
        }

        public bool IsMxf
        {
            get { return this.mxf; }
            set { this.mxf = value; }
        }

        public override uint UncompressedFormat
        {
            get
            {
                // MXF output uses packed layouts for 4:4:4 and 4:2:2, while other output uses
                // packed RGB for 4:4:4 and planar 4:2:2. Both branches fall back to planar 4:2:0
                // for 4:2:0 or any unlisted value.
                if (mxf)
                {
                    switch (colorSpace)
                    {
                        case UncompressedColorSpaces.ColorSpace444:
                            return VideoFormat.Packed444VYU;
                        case UncompressedColorSpaces.ColorSpace422:
                            return VideoFormat.Packed422UYVY;
                        case UncompressedColorSpaces.ColorSpace420:
                        default:
                            return VideoFormat.Planar420YUV;
                    }
                }
                else
                {
                    switch (colorSpace)
                    {
                        case UncompressedColorSpaces.ColorSpace444:
                            return VideoFormat.PackedRGB;
                        case UncompressedColorSpaces.ColorSpace422:
                            return VideoFormat.Planar422YUV;
                        case UncompressedColorSpaces.ColorSpace420:
                        default:
                            return VideoFormat.Planar420YUV;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null instead of a filter. Frames leave the converter as they are, so the
        /// converter's destination properties are what each output stream is given.
        /// </summary>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties,
            Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            foreach (KeyValuePair<Stream, StreamModel> pair in outputStreams)
            {
                pair.Value.Properties = converterDestProperties;
            }

            return null;
        }
    }
}
