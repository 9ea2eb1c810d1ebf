/*
 * Builds the encoder setup for DNxHR video output. The constructor reads a quality parameter from
 * the codec and maps it to a compression id, and for some levels also to a compressor bit depth.
 * UncompressedFormat uses that id to decide the pixel layout the compressor expects as input. The
 * HQX layout can be replaced through SetHQXFormat, which only matters if it is called before
 * UncompressedFormat is read. CreateCompressor passes the id and bit depth to a new compressor,
 * starts it, and gives its output properties to each output stream.
 */
using System;
using System.Collections.Generic;
using Obratia.Dib;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Facility.Transcoder.Model;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class DNxHRConfiguration : VideoTranscoderConfiguration
    {
        /// <summary>
        /// Stays 0 when the codec is null or has no recognised quality parameter, so
        /// UncompressedFormat returns its default layout.
        /// </summary>
        private int compressionId = 0;
        private uint ShqxFormat = 0;


        public DNxHRConfiguration(
                         IEnumerable<Filter> filters,
                         IEnumerable<AssembleFilter> assembleFilters,
                         IEnumerable<ParameterSetCollection> parameterSetCollections,
                         IEnumerable<Parameter> parameters, Codec codec,
                         InitInfo initInfo = null) : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {
            // This is the starting layout for HQX levels, and SetHQXFormat can overwrite it later.
            ShqxFormat = Dib.VideoFormat.Packed422UYVY_10;

            if (codec != null)
            {
                // Each matching parameter overwrites compressionId, so if several quality
                // parameters are present, the last recognised one decides.
                foreach (Parameter param in codec.Parameters)
                {
                    if (param.Identifier == Vocabulary.DNxHRQuality)
                    {
                        // HQX and HQX12 share one compression id and differ only in bit depth, 10
                        // versus 12, and the same holds for DNX444 and DNX44412. HQ, SQ and LB
                        // leave CompressorBitDepth as the base class set it.
                        switch (EnumUtils.Parse<Capability.DNxHRQuality>(param))
                        {
                            case Capability.DNxHRQuality.DNX444:
                                compressionId = CodeBookProperty.AvidDNxHDCompressor.DNX444;
                                CompressorBitDepth = 10;
                                break;

                            case Capability.DNxHRQuality.HQX:
                                compressionId = CodeBookProperty.AvidDNxHDCompressor.DNXHQX;
                                CompressorBitDepth = 10;
                                break;

                            case Capability.DNxHRQuality.HQ:
                                compressionId = CodeBookProperty.AvidDNxHDCompressor.DNXHR_HQ;
                                break;

                            case Capability.DNxHRQuality.SQ:
                                compressionId = CodeBookProperty.AvidDNxHDCompressor.DNXHR_SQ;
                                break;

                            case Capability.DNxHRQuality.LB:
                                compressionId = CodeBookProperty.AvidDNxHDCompressor.DNXHR_LB;
                                break;

                            case Capability.DNxHRQuality.HQX12:
                                compressionId = CodeBookProperty.AvidDNxHDCompressor.DNXHQX;
                                CompressorBitDepth = 12;
                                break;

                            case Capability.DNxHRQuality.DNX44412:
                                compressionId = CodeBookProperty.AvidDNxHDCompressor.DNX444;
                                CompressorBitDepth = 12;
                                break;
                        }
                    }
                }
            }
        }

        public void SetHQXFormat(uint format)
        {
            // Only read by UncompressedFormat, and only when the compression id is DNXHQX.
            ShqxFormat = format;
        }

        public override uint UncompressedFormat
        {
            get
            {
                // For example, HQX12 maps to DNXHQX and returns ShqxFormat, while LB reaches the
                // default and returns packed 4:2:2 UYVY.
                switch (compressionId)
                {
                    case CodeBookProperty.AvidDNxHDCompressor.DNX444:
                        return VideoFormat.PackedBGRA_64;
                    case CodeBookProperty.AvidDNxHDCompressor.DNXHQX:
                        return ShqxFormat;
                    default:
                        return VideoFormat.Packed422UYVY;
                }
            }
        }

        public int CompressionId
        {
            get 
            {
                return compressionId;
            }
        }

        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Soa.Vocabulary.Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.AvidDNxHDCompressor);
            // The compression id, input properties and output format are all set before Begin, so
            // the compressor starts with them.
            compressor.SetProperty(CodeBookProperty.AvidDNxHDCompressor.CompressionId, compressionId);
            compressor.SetInputProperties(converterDestProperties);

            if (vplStream != null)
                compressor.SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);
            compressor.SetOutputFormat(VideoFormat.DNxHR);
            // A bit depth of zero or less means the property is never set on the compressor.
            if (CompressorBitDepth > 0)
            {
                compressor.SetProperty(CodeBookProperty.AvidDNxHDCompressor.BitDepth, CompressorBitDepth);
            }
            // On failure the method returns null and leaves outputStreams unchanged.
            if (compressor.Begin().Failed())
            {
                Console.WriteLine("ERROR! DNxHRConfiguration::CreateCompressor() - compressor.Begin() failed!\n");
                return null;
            }

            // Runs only after a successful start, giving each output stream the compressor's
            // output properties.
            foreach(var keyValue in outputStreams)
            {
                keyValue.Value.Properties = compressor.GetOutputProperties();
            }

            return compressor;
        }
    }
}
