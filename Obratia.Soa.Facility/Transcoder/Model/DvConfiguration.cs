using System;
using System.Collections.Generic;

using Obratia.Soa.Vocabulary;
using Obratia.Soa.Facility.Transcoder.Model;

using Obratia.Dib;
using static Obratia.Dib.CodeBookProperty;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Configuration specific to Dv Transcoder.
    /// </summary>
    public class DvConfiguration : VideoTranscoderConfiguration
    {
        // Input Properties    
        private System.Nullable<Capability.DvProfiles> DvProfile = null;
        /// <summary>
        /// The field shares its name with its enum type, so inside this class Capability.DvQuality
        /// must stay fully qualified to mean the type.
        /// </summary>
        private System.Nullable<Capability.DvQuality> DvQuality = null;



        /// <summary>
        /// Encapsulates the configuration of a Dv Transcoder.
        /// </summary>
        /// <param name="filters">List of filters</param>
        /// <param name="assembleFilters">List of assemble filters</param>
        /// <param name="parameterSetCollections">List of ParameterSetCollections </param>
        /// <param name="parameters">List of Parameters (used by this class or pass to lower levels)</param>
        public DvConfiguration(IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, IEnumerable<Parameter> parameters, InitInfo initInfo = null)
            : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {
            //
            //  Look through the list of parameters
            //
            foreach (Parameter parameter in parameters)
            {
                // Later parameters with the same identifier overwrite earlier ones.
                if (parameter.Identifier == Vocabulary.DvVideoProfile)
                {
                    this.DvProfile = EnumUtils.Parse<Capability.DvProfiles>(parameter);
                }
                else if (parameter.Identifier == Vocabulary.DvQuality)
                {
                    this.DvQuality = EnumUtils.Parse<Capability.DvQuality>(parameter);
                }
            }
        }
        //
        //  GetFormat() returns the output format as indicated by the DV quality and profile.
        //  Return zero if a problem is encountered.
        //
        private UInt32 GetFormat()
        {
            // Without a quality value this returns 0, even when a profile is set.
            if (DvQuality.HasValue)
            {
                switch (DvQuality)
                {
                    case Capability.DvQuality.Dv:
                        // Any profile other than Dv_NTSC, including no profile at all, selects the
                        // PAL format.
                        if (DvProfile == Capability.DvProfiles.Dv_NTSC)
                            return VideoFormat.DVC25_NTSC;
                        else
                            return VideoFormat.DVC25_PAL;

                    case Capability.DvQuality.DvcPro_25:
                        if (DvProfile == Capability.DvProfiles.Dv_NTSC)
                            return VideoFormat.DVCPRO25_NTSC;
                        else
                            return VideoFormat.DVCPRO25_PAL;

                    case Capability.DvQuality.DvcPro_50:
                        if (DvProfile == Capability.DvProfiles.Dv_NTSC)
                            return VideoFormat.DVCPRO50_NTSC;
                        else
                            return VideoFormat.DVCPRO50_PAL;

                    default:
                        Console.WriteLine("ERROR! DvConfiguration::GetFormat() - unrecognized Dv Quality value.\n");
                        return 0;
                }
            }
            Console.WriteLine("ERROR! DvConfiguration::GetFormat() - unrecognized Dv Quality value.\n");
            return 0;
        }
        //
        //  GetWidthPixels() returns the width in pixels of the output stream, always 720 for DV.
        //
        public int GetWidthPixels()
        {
            // This value is fixed and does not depend on the profile or quality, so it never
            // reports an error.
            return 720;
        }
        //
        //  GetHeightPixels() returns the number of scanlines per frame as indicated by the output profile.
        //  Return zero if a problem is encountered.
        //
        public int GetHeightPixels()
        {
            // Unlike GetFormat, which falls back to PAL, this returns 0 when no profile is set.
            if (DvProfile != null)
            {
                switch (DvProfile)
                {
                    case Capability.DvProfiles.Dv_NTSC:
                        return 480;

                    case Capability.DvProfiles.Dv_PAL:
                        return 576;

                    default:
                        Console.WriteLine("ERROR! DvConfiguration::GetHeightPixels() - inidentified profile value.\n");
                        return 0;
                }
            }
            Console.WriteLine("ERROR! DvConfiguration::GetHeightPixels() - inidentified profile value.\n");
            return 0;
        }
        //
        //  GetFrameRateDouble() returns the frame rate as indicated by the selected profile.
        //  Returns zero if a problem is encountered.
        //
        public double GetFrameRateDouble()
        {
            if (DvProfile != null)
            {
                switch (DvProfile)
                {
                    case Capability.DvProfiles.Dv_NTSC:
                        // This is 30000/1001.
                        return 29.970029970029970;

                    case Capability.DvProfiles.Dv_PAL:
                        return 25.0;

                    default:
                        Console.WriteLine("ERROR! DvConfiguration::GetFrameRateDouble() - inidentified profile value.\n");
                        return 0.0;
                }
            }
            Console.WriteLine("ERROR! DvConfiguration::GetFrameRateDouble() - inidentified profile value.\n");
            return 0.0;
        }


        /// <summary>
        /// The value is fixed for every profile, including NTSC, and is returned without any check.
        /// </summary>
        public Capability.FrameType GetInterlaceMode()
        {
            return Capability.FrameType.InterlacedLowerFieldFirst;
        }
        //
        //  GetAspectRatio() returns always 4:3 for DV.
        //
        public Capability.AspectRatio GetAspectRatio() { return Capability.AspectRatio.OutputAspectRatio4x3; }


        /// <summary>
        /// The uncompressed format we should generate from source, 'Packed422YUYV' required by new media filter
        /// </summary>		    
        public override UInt32 UncompressedFormat
        {
            get { 
                // This format is fixed regardless of profile or quality, so the converter always
                // targets packed 4:2:2.
                return VideoFormat.Packed422YUYV; 
            }
        }



        /// <summary>
        /// Create the compressor for the output Dv stream.
        /// </summary>
        /// <param name="converterDestProperties">The uncompressed pixel format of the output stream.</param>
        /// <returns>The created compressor.</returns>
        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Stream, StreamModel> outputStreams, CVariant vplStream)
        {

            // No colour metadata is set on this path. converterDestProperties is passed through
            // unchanged.
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.MainConceptDvCompressor);


            //
            //  Set compressor input
            //
            ((CVideoTransformFilterInherit)compressor).SetInputProperties(converterDestProperties);

            //
            //  Set compressor output format type
            //
            ((CVideoTransformFilterInherit)compressor).SetOutputFormat(GetFormat());

            // Now init the filter
            Result result = compressor.Begin();
            if (result.Failed())
            {
                Console.WriteLine("ERROR! DvConfiguration::CreateCompressor() - compressor.Begin() failed!\n");
                // A non-empty detail string becomes the exception message. Otherwise the method
                // returns null and the caller must handle it.
                if (!String.IsNullOrEmpty(result.GetDetails()))
                    throw new Exception(result.GetDetails());
                return null;
            }

            // Set the output properties from compressor
            foreach (KeyValuePair<Stream, StreamModel> kvp in outputStreams)
                kvp.Value.Properties = ((CVideoTransformFilterInherit)compressor).GetOutputProperties();

            return compressor;
        }
    }
}
