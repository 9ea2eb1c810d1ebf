using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[DebuggerNonUserCode]
	internal class Subtitle
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					ResourceManager resourceManager = (resourceMan = new ResourceManager("Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender.Subtitle", typeof(Subtitle).Assembly));
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_AC3
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_AC3", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_AS02
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_AS02", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_Auto
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_Auto", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_AVI
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_AVI", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_DV
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_DV", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_ElementaryStream
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_ElementaryStream", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_FlipDecoder
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_FlipDecoder", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_GXF
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_GXF", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_LXF
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_LXF", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_MP4
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_MP4", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_OP1A
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_OP1A", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_ProgramStream
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_ProgramStream", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_QuickTime
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_QuickTime", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_SCC
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_SCC", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_TIFO
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_TIFO", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_TransportStream
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_TransportStream", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_Wave
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_Wave", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Input_Y4M
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Input_Y4M", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Output_MPEG4
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Output_MPEG4", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Output_TIFO
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Output_TIFO", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Transcoder_AAC
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Transcoder_AAC", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Transcoder_AC3
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Transcoder_AC3", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Transcoder_MPEGAudio
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Transcoder_MPEGAudio", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Transcoder_PCM
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Transcoder_PCM", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_Common_Vocabulary_Transcoder_X265
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_Common_Vocabulary_Transcoder_X265", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_890
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_890", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_CheetahCAP
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_CheetahCAP", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_DCP
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_DCP", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_DVBTeletext
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_DVBTeletext", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_DVBTS
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_DVBTS", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_EBUSTL
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_EBUSTL", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_IMF_Subtitles
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_IMF_Subtitles", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_LambdaCAP
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_LambdaCAP", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_MCC
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_MCC", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_Media
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_Media", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_PAC
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_PAC", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_SCC
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_SCC", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_Spruce_STL
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_Spruce_STL", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_SRT
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_SRT", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_TTML
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_TTML", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Input_WebVTT
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Input_WebVTT", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_DVBSubtitles
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_DVBSubtitles", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_DVBTeletext
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_DVBTeletext", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_EBU_STL
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_EBU_STL", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_MCC
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_MCC", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_OP42
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_OP42", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_OP47
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_OP47", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_SameAsSource
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_SameAsSource", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_SCC
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_SCC", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_SRT
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_SRT", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_SubtitleOverlay
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_SubtitleOverlay", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_TTML
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_TTML", resourceCulture);
			}
		}

		internal static string Obratia_Soa_Facility_TimedText_Vocabulary_Output_WebVTT
		{
			get
			{
				return ResourceManager.GetString("Obratia_Soa_Facility_TimedText_Vocabulary_Output_WebVTT", resourceCulture);
			}
		}

		internal Subtitle()
		{
		}
	}
}
