/*
 * Configures DVCPRO HD encoding from the profile parameter carried by the codec. The constructor
 * reads that profile once and stores it. The query methods map the stored value to height, width,
 * frame rate and scan mode; for any value they do not list, they print an error and return zero.
 * CreateCompressor hands the same profile to a DV compressor, starts it, and copies its output
 * properties onto the output stream models.
 */
using System.Collections.Generic;
using Obratia.Soa.Vocabulary;
using Obratia.Dib;
using System;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    public class DvcProHDConfiguration : VideoTranscoderConfiguration
    {
        private uint profile;

        /// <summary>
        /// The base receives null rather than the codec, which is only read here for its profile.
        /// If no parameter matches, profile stays 0 and every getter reports it as unrecognized. If
        /// several parameters match, the last one wins.
        /// </summary>
        public DvcProHDConfiguration(IEnumerable<Parameter> parameters, IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, Codec codec)
            : base(parameters, filters, assembleFilters, parameterSetCollections, null)
        {
            foreach (Parameter parameter in codec.Parameters)
            {
                if (parameter.Identifier == Vocabulary.DvcProHDVideoProfile)
                {
                    // The parsed enum value is cast to uint and later compared against VideoFormat
                    // constants, so the two numberings must line up for the getters to match.
                    this.profile = (uint)EnumUtils.Parse<Capability.DvcProHDProfiles>(parameter);
                }
            }
        }

        public int GetHeightPixels()
        {
            if (this.profile == VideoFormat.DVCPROHD_720p30 ||
                this.profile == VideoFormat.DVCPROHD_720p50 ||
                this.profile == VideoFormat.DVCPROHD_720p60)
			{
				return 720;
			}
			if (this.profile == VideoFormat.DVCPROHD_1080i50 ||
                this.profile == VideoFormat.DVCPROHD_1080i60 ||
                this.profile == VideoFormat.DVCPROHD_1080p25 ||
                this.profile == VideoFormat.DVCPROHD_1080p30)
            {
				return 1080;
			}
            Console.WriteLine("ERROR! DvcProHDConfiguration::GetHeightPixels() - unrecognized Video Format value.\n");
            return 0;
        }

        public int GetWidthPixels()
        {
            if (this.profile == VideoFormat.DVCPROHD_720p30 ||
                this.profile == VideoFormat.DVCPROHD_720p50 ||
                this.profile == VideoFormat.DVCPROHD_720p60)
            {
				// All 720-line profiles report 960 pixels wide. The 1080-line profiles split by
				// rate family: 1080i60 and 1080p30 give 1280, while 1080i50 and 1080p25 give 1440.
				return 960;
			}
            if (this.profile == VideoFormat.DVCPROHD_1080i60 ||
                this.profile == VideoFormat.DVCPROHD_1080p30)
            {
				return 1280;
			}
            if (this.profile == VideoFormat.DVCPROHD_1080i50 ||
                this.profile == VideoFormat.DVCPROHD_1080p25)
            {
				return 1440;
			}
            Console.WriteLine("ERROR! DvcProHDConfiguration::GetWidthPixels() - unrecognized Video Format value.\n");
            return 0;
        }

        public double GetFrameRateDouble()
        {
            if (this.profile == VideoFormat.DVCPROHD_1080i50 ||
                this.profile == VideoFormat.DVCPROHD_1080p25)
            {
                return 25.0;
            }
            if (this.profile == VideoFormat.DVCPROHD_1080i60 ||
                this.profile == VideoFormat.DVCPROHD_1080p30 ||
                this.profile == VideoFormat.DVCPROHD_720p30)
            {
                // This value equals 30000/1001. The 720p60 rate below likewise equals 60000/1001.
                return 29.97002997002997;
            }
            if (this.profile == VideoFormat.DVCPROHD_720p50)
            {
                return 50.0;
            }
            if (this.profile == VideoFormat.DVCPROHD_720p60)
            {
                return 59.94005994005994;
            }
            Console.WriteLine("ERROR! DvcProHDConfiguration::GetFrameRateDouble() - unrecognized Video Format value.\n");
            return 0.0;
        }

        public Capability.AspectRatio GetAspectRatio()
        {
            // Every profile reports 16:9, whatever the stored value is.
            return Capability.AspectRatio.OutputAspectRatio16x9;
        }

        public int GetInterlaceMode()
        {
            if (this.profile == VideoFormat.DVCPROHD_720p30 ||
                this.profile == VideoFormat.DVCPROHD_720p50 ||
                this.profile == VideoFormat.DVCPROHD_720p60 ||
                this.profile == VideoFormat.DVCPROHD_1080p25 ||
                this.profile == VideoFormat.DVCPROHD_1080p30)
            {
                return CVideoProperties.Progressive;
            }
            if (this.profile == VideoFormat.DVCPROHD_1080i50 ||
                this.profile == VideoFormat.DVCPROHD_1080i60)
            {
                // Only the two interlaced 1080 profiles land here, and both report upper field
                // first.
                return CVideoProperties.UpperFieldFirst;
            }
            Console.WriteLine("ERROR! DvcProHDConfiguration::GetInterlaceMode() - unrecognized Video Format value.\n");
            return 0;
        }

        public override uint UncompressedFormat => VideoFormat.Packed422UYVY;

        public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Stream, Model.StreamModel> outputStreams, CVariant vplStream)
        {
            CVideoCompressor compressor = CVideoCompressorInventory.CreateInstance(FilterType.MainConceptDvCompressor);

            // Input properties and the output format are set before Begin, so the compressor
            // starts with the stored profile.
            compressor.SetInputProperties(converterDestProperties);
            compressor.SetOutputFormat(this.profile);
            Result result = compressor.Begin();
            if (result.Failed())
            {
                Console.WriteLine("ERROR! DvcProHDConfiguration::CreateCompressor() - compressor.Begin() failed!\n");
                // A failure that carries details becomes an exception. A failure without details
                // returns null, so callers must handle a missing compressor.
                if (!String.IsNullOrEmpty(result.GetDetails()))
                {
                    throw new Exception(result.GetDetails());
                }
                return null;
            }

            // Every output stream model is overwritten with the compressor's output properties,
            // whichever stream it belongs to.
            foreach (KeyValuePair<Stream, Model.StreamModel> entry in outputStreams)
            {
                Model.StreamModel streamModel = entry.Value;
                streamModel.Properties = compressor.GetOutputProperties();
            }

            return compressor;
        }
    }
}
