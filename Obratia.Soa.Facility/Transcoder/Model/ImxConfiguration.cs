/*
 * Describes IMX video output for the transcoder. The constructor reads a profile and an aspect
 * ratio from the codec's parameters, and the getters derive frame size, frame rate, field order
 * and clean aperture from them. CreateCompressor sets up an MPEG-2 compressor filter with the
 * stored profile as its output format, starts it, and copies the resulting output properties onto
 * every output stream. The uncompressed input format is always planar 4:2:2 YUV.
 */
using System;
using System.Collections.Generic;
using Obratia.Dib;
using static Obratia.Soa.Facility.Transcoder.Capability;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class ImxConfiguration : VideoTranscoderConfiguration
    {
        /// <summary>
        /// Zero until a profile parameter is parsed. A value that matches no PAL or NTSC constant
        /// makes GetHeightPixels return 0 and GetFrameRateDouble return 1.0.
        /// </summary>
        private uint profile = 0;
        /// <summary>
        /// Stays 4:3 unless the codec carries an aspect parameter that parses to 16:9.
        /// </summary>
        private AspectRatio aspect = AspectRatio.OutputAspectRatio4x3;

        public ImxConfiguration(IEnumerable<Parameter> parameters,
                                 IEnumerable<Filter> filters,
                                 IEnumerable<AssembleFilter> assembleFilters,
                                 IEnumerable<ParameterSetCollection> parameterSetCollections,
                                 Codec codec)
            : base(parameters, filters, assembleFilters, parameterSetCollections, null)
        {
            // Parameters are read in order, so a repeated identifier leaves its last value in
            // place. Identifiers other than the two tested here are ignored.
            foreach (var parameter in codec.Parameters)
            {
                if (parameter.Identifier == Vocabulary.ImxVideoProfile)
                {
                    // The parsed enum is cast straight to the code passed to SetOutputFormat, so
                    // its numeric values must line up with the VideoFormat profile constants
                    // compared in the getters.
                    this.profile = (uint)EnumUtils.Parse<ImxProfiles>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.ImxAspectRatio)
                {
                    if (EnumUtils.Parse<ImxAspectRatio>(parameter) == ImxAspectRatio.Aspect16by9)
                    {
                        this.aspect = AspectRatio.OutputAspectRatio16x9;
                    }
                    else
                    {
                        this.aspect = AspectRatio.OutputAspectRatio4x3;
                    }
                }
            }
        }

        public int GetWidthPixels()
        {
            return 720;
        }

        public int GetHeightPixels() 
        {
            // PAL profiles give 608 lines and NTSC profiles give 512; any other profile falls
            // through to 0.
            if (this.profile == VideoFormat.IMX30_PAL || 
                this.profile == VideoFormat.IMX40_PAL || 
                this.profile == VideoFormat.IMX50_PAL) 
            {
                return 608;
            }
            else if (this.profile == VideoFormat.IMX30_NTSC || 
                     this.profile == VideoFormat.IMX40_NTSC || 
                     this.profile == VideoFormat.IMX50_NTSC) 
            {
                return 512;
            }
            return 0;
        }

        public double GetFrameRateDouble()
        {
            if (this.profile == VideoFormat.IMX30_PAL ||
                this.profile == VideoFormat.IMX40_PAL ||
                this.profile == VideoFormat.IMX50_PAL) {
                return 25.0;
            }
            else if (this.profile == VideoFormat.IMX30_NTSC ||
                     this.profile == VideoFormat.IMX40_NTSC ||
                     this.profile == VideoFormat.IMX50_NTSC) {
                return 29.97002997002997;
            }
            return 1.0;    
        }

        public AspectRatio GetAspectRatio()
        {
            return this.aspect;
        }

        public FrameType GetInterlaceMode()
        {
            return FrameType.InterlacedUpperFieldFirst;
        }

        public Rectangle32 GetCleanAperture()
        {
            // Built from fixed values plus the width from GetWidthPixels, so a change to the width
            // carries into the aperture.
            return new Rectangle32( 30, 2, 0, GetWidthPixels() );
        }

        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream)
        {
            var compressor = CVideoCompressorInventory.CreateInstance(FilterType.MainConceptMpeg2Compressor);

            compressor.SetInputProperties(converterDestProperties);

            if( vplStream != null )
            {
                compressor.SetProperty( CodeBookProperty.H264FanOutCompressor.Stream, vplStream );
            }

            compressor.SetOutputFormat(this.profile);
            Result result = compressor.Begin();

            // A failure with details throws with that text. A failure without details only logs
            // and returns null, so callers must check for null.
            if (result.Failed())
            {
                System.Console.WriteLine("ERROR! ImxConfiguration::CreateCompressor() - compressor.Begin() failed!\n");

                if (!String.IsNullOrEmpty(result.GetDetails()))
                {
                    throw new Exception(result.GetDetails());
                }

                return null;
            }

            // Each output stream gets the same property set, read after a successful Begin.
            foreach (var outputStreamEntry in outputStreams)
            {
                outputStreamEntry.Value.Properties = compressor.GetOutputProperties();
            }

            return compressor;
        }

        public override uint UncompressedFormat
        {
            get
            {
                return Obratia.Dib.VideoFormat.Planar422YUV;
            }
        }

    }
}
