/*
 * Builds the settings for an H.264 compressor from codec parameters and the user's aspect-ratio
 * selection, then configures and starts that compressor. The constructor stores each optional
 * encoder setting as a nullable field, so CreateCompressor can forward only the ones that were
 * supplied. The encoder version chooses both the uncompressed input format and the paths of the
 * encoder and config DLLs. Statistics files inherited from the base class switch the compressor
 * between analysing and reading metadata.
 */
using static Obratia.Soa.Facility.Transcoder.Capability;
using System;
using System.Collections.Generic;
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
	public class H264Configuration : VideoTranscoderConfiguration
	{
		/// <summary>
		/// Stored in units 1000 times the parameter value; for example, a parameter of 5000 is
		/// stored as 5,000,000.
		/// </summary>
		private int? bitRate;

		private int? motionEstimationFactor;

		private int? videoPerformanceSetting;

		private int? keyFrameInterval;

		private bool? enforceMaxFrameSizes;

		private Uri configurationFile;

		private H264EncoderVersion? h264EncoderVersion;

		/// <summary>
		/// Folder name used to build the encoder DLL paths. It may carry a " (32 bit only)" suffix,
		/// which is stripped when the path is built.
		/// </summary>
		private string h264EncoderVersionString;

		/// <summary>
		/// Stays AsEncoded unless a display aspect ratio collection is selected.
		/// </summary>
		private AspectRatio aspect = AspectRatio.AsEncoded;

		public override UInt32 UncompressedFormat
		{
			get
			{
				// The listed encoder versions from 7.4 through 9.1.0 take planar 4:2:0 input. Any
				// other version, including the one that Auto maps to and an unset version, takes
				// planar 4:2:2.
				H264EncoderVersion? h264EncoderVersion = this.h264EncoderVersion;
				if (!(h264EncoderVersion.GetValueOrDefault() == H264EncoderVersion.Mainconcept_7_4) || h264EncoderVersion == null)
				{
					h264EncoderVersion = this.h264EncoderVersion;
					if (!(h264EncoderVersion.GetValueOrDefault() == H264EncoderVersion.Mainconcept_8_1_0) || h264EncoderVersion == null)
					{
						h264EncoderVersion = this.h264EncoderVersion;
						if (!(h264EncoderVersion.GetValueOrDefault() == H264EncoderVersion.Mainconcept_8_5_0) || h264EncoderVersion == null)
						{
							h264EncoderVersion = this.h264EncoderVersion;
							if (!(h264EncoderVersion.GetValueOrDefault() == H264EncoderVersion.Mainconcept_8_5_1) || h264EncoderVersion == null)
							{
								h264EncoderVersion = this.h264EncoderVersion;
								if (!(h264EncoderVersion.GetValueOrDefault() == H264EncoderVersion.Mainconcept_8_6_0) || h264EncoderVersion == null)
								{
									h264EncoderVersion = this.h264EncoderVersion;
									if (!(h264EncoderVersion.GetValueOrDefault() == H264EncoderVersion.Mainconcept_8_8_0) || h264EncoderVersion == null)
									{
										h264EncoderVersion = this.h264EncoderVersion;
										if (!(h264EncoderVersion.GetValueOrDefault() == H264EncoderVersion.Mainconcept_9_0_0) || h264EncoderVersion == null)
										{
											h264EncoderVersion = this.h264EncoderVersion;
											if (!(h264EncoderVersion.GetValueOrDefault() == H264EncoderVersion.Mainconcept_9_1_0) || h264EncoderVersion == null)
											{
												return VideoFormat.Planar422YUV;
											}
										}
									}
								}
							}
						}
					}
				}
				return VideoFormat.Planar420YUV;
			}
		}

		public H264Configuration(IEnumerable<Obratia.Soa.Vocabulary.Parameter> parameters, IEnumerable<Obratia.Soa.Vocabulary.Filter> filters, IEnumerable<Obratia.Soa.Vocabulary.AssembleFilter> assembleFilters, IEnumerable<Obratia.Soa.Vocabulary.ParameterSetCollection> parameterSetCollections, IEnumerable<Obratia.Soa.Vocabulary.Selection> parameterSelections, Obratia.Soa.Vocabulary.Codec codec, TranscoderConfiguration.InitInfo initInfo = null) : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
		{
			// Each parameter is tested against every identifier independently, and later
			// duplicates overwrite earlier values. The casts expect the exact boxed type, so a
			// value of another type throws.
			foreach (Obratia.Soa.Vocabulary.Parameter parameter in codec.Parameters)
			{
				if (parameter.Identifier == Vocabulary.ConfigurationFileIdentifier)
				{
					this.configurationFile = (parameter.Value as Uri);
				}
				if (parameter.Identifier == Vocabulary.H264EncoderVersion)
				{
					this.h264EncoderVersion = new H264EncoderVersion?(EnumUtils.Parse<H264EncoderVersion>(parameter));
					// Auto is replaced with Mainconcept_9_9 and a fixed folder name, so after
					// construction the stored version is never Auto.
					if (this.h264EncoderVersion.Value == H264EncoderVersion.Auto)
					{
						this.h264EncoderVersion = new H264EncoderVersion?(H264EncoderVersion.Mainconcept_9_9);
						this.h264EncoderVersionString = "MainConcept v9.9";
					}
					else
					{
						this.h264EncoderVersionString = parameter.ValueString;
					}
				}
				if (parameter.Identifier == Vocabulary.Bitrate)
				{
					this.bitRate = new int?((int)parameter.Value * 1000);
				}
				if (parameter.Identifier == Vocabulary.MotionEstimationFactor)
				{
					this.motionEstimationFactor = new int?((int)parameter.Value);
				}
				if (parameter.Identifier == Vocabulary.VideoPerformanceSetting)
				{
					this.videoPerformanceSetting = new int?((int)parameter.Value);
				}
				if (parameter.Identifier == Vocabulary.KeyFrameInterval)
				{
					this.keyFrameInterval = new int?((int)parameter.Value);
				}
				if (parameter.Identifier == Vocabulary.EnforceMaxFrameSizes)
				{
					this.enforceMaxFrameSizes = new bool?((bool)parameter.Value);
				}
			}
			foreach (Obratia.Soa.Vocabulary.Selection current in parameterSelections)
			{
				// Only the selection named "Aspect Ratio" is read. A display collection sets the
				// enum aspect, while a sample collection sets the base class's SAR width and
				// height instead.
				bool flag = current.Name == "Aspect Ratio";
				if (flag)
				{
					if (current.SelectedCollection.Identifier == Vocabulary.AspectRatioDisplayCollection)
					{
						this.aspect = EnumUtils.Parse<AspectRatio>(current.SelectedCollection[Vocabulary.AspectRatio]);
					}
					else
					{
						if (current.SelectedCollection.Identifier == Vocabulary.AspectRatioSampleCollection)
						{
							this.SARwidth = (int)current.SelectedCollection[Vocabulary.SampleAspectRatioWidth].Value;
							this.SARheight = (int)current.SelectedCollection[Vocabulary.SampleAspectRatioHeight].Value;
						}
					}
				}
			}
		}

		public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams, CVariant vplStream)
		{
			CVideoCompressor cMediaFilter = CVideoCompressorInventory.CreateInstance(Obratia.Dib.FilterType.MainConceptH264Compressor);
			((CVideoTransformFilterInherit)cMediaFilter).SetInputProperties(converterDestProperties);
			// Settings left unset are not sent, so the compressor keeps its own defaults for them.
			if (this.motionEstimationFactor.HasValue)
			{
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptH264Compressor.MotionEstimationFactor, this.motionEstimationFactor.Value);
			}
			if (this.videoPerformanceSetting.HasValue)
			{
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptH264Compressor.VideoPerformanceSetting, this.videoPerformanceSetting.Value);
			}
			if (this.keyFrameInterval.HasValue)
			{
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptH264Compressor.KeyFrameInterval, this.keyFrameInterval.Value);
			}
			if (this.enforceMaxFrameSizes.HasValue)
			{
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptH264Compressor.EnforceMaxFrameSizes, this.enforceMaxFrameSizes.Value);
			}
			if (this.bitRate.HasValue)
			{
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.VideoCompressor.BitRate, (long)this.bitRate.Value);
			}
			if (this.configurationFile != null)
			{
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptH264Compressor.ConfigurationFile, this.configurationFile.LocalPath);
			}
			// Builds "H264\<version folder>\<dll>". For example, a folder string "X (32 bit only)"
			// with version 8.1.0 in a 32-bit process gives "H264\X\mc_enc_avc.dll" and
			// "H264\X\mc_config_avc.dll".
			if (this.h264EncoderVersion.HasValue && this.h264EncoderVersionString != null)
			{
				if (this.h264EncoderVersion.Value != H264EncoderVersion.Auto)
				{
					// An 8-byte pointer means the process is 64-bit, where a version marked 32-bit
					// only is refused with an exception.
					bool is64BitProcess = IntPtr.Size == 8;
					string encoderDll = "H264\\";
					string configDll = null;
					int suffixIndex = this.h264EncoderVersionString.IndexOf(" (32 bit only)");
					if (suffixIndex != -1)
					{
						if (is64BitProcess)
						{
							throw new SystemException("Selected H264 encoder version is only supported in 32 bit mode. Please enable \"Run as 32 bit process\".");
						}
						encoderDll += this.h264EncoderVersionString.Substring(0, suffixIndex);
					}
					else
					{
						encoderDll += this.h264EncoderVersionString;
					}
					encoderDll += "\\";
					// The config DLL path is taken before the encoder file name is appended, so
					// both files sit in the same folder.
					configDll = encoderDll + "mc_config_avc.dll";
					switch (this.h264EncoderVersion.Value)
					{
					case H264EncoderVersion.Mainconcept_8_1_0:
					case H264EncoderVersion.Mainconcept_8_5_0:
					case H264EncoderVersion.Mainconcept_8_5_1:
					case H264EncoderVersion.Mainconcept_8_6_0:
						encoderDll += "mc_enc_avc.dll";
						break;
					case H264EncoderVersion.Mainconcept_8_8_0:
					case H264EncoderVersion.Mainconcept_9_0_0:
					case H264EncoderVersion.Mainconcept_9_1_0:
						encoderDll += "mc_bc_enc_avc.dll";
						break;
					case H264EncoderVersion.Mainconcept_7_4:
						encoderDll += "mch264vout.dll";
						break;
					// Versions not listed, including Mainconcept_9_9, use the same encoder file as
					// 8.8.0 through 9.1.0.
					default:
						encoderDll += "mc_bc_enc_avc.dll";
						break;
					}
					((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptH264Compressor.EncoderDll, encoderDll);
					((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptH264Compressor.ConfigDll, configDll);
				}
			}
			// An input statistics file takes precedence: the compressor reads it with analysis
			// off. Only when there is none does an output file turn analysis on and receive the
			// metadata.
			if (this.statisticsFileIn != null)
			{
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.Analyze, false);
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.MetadataFile, this.statisticsFileIn.LocalPath);
			}
			else if (this.statisticsFileOut != null)
			{
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.Analyze, true);
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.MainConceptMpeg2Compressor.MetadataFile, this.statisticsFileOut.LocalPath);
			}
			// The stream value is forwarded only when one is given.
			if ((object)vplStream != null)
			{
				((IProperties)cMediaFilter).SetProperty(CodeBookProperty.H264FanOutCompressor.Stream, vplStream);
			}
			((CVideoTransformFilterInherit)cMediaFilter).SetOutputFormat(VideoFormat.H264);
			Result result = ((CMediaFilter)cMediaFilter).Begin();
			// On a failed Begin this logs and returns null without throwing.
			if (result.Failed())
			{
				Console.WriteLine("ERROR! H264Configuration::CreateCompressor() - compressor.Begin() failed!\n");
				return null;
			}
			// Every output stream receives the compressor's output properties, each from its own
			// GetOutputProperties call.
			using (Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel>.Enumerator enumerator = outputStreams.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<Obratia.Soa.Vocabulary.Stream, StreamModel> entry = enumerator.Current;
					entry.Value.Properties = ((CVideoTransformFilterInherit)cMediaFilter).GetOutputProperties();
				}
			}
			return cMediaFilter;
		}

		public AspectRatio GetAspectRatio()
		{
			return this.aspect;
		}
	}
}
