using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obratia.Dib;
using static Obratia.Dib.CodeBookProperty;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
	/// <summary>
	/// Configures the H.264 compressor from the job's parameters, codec selections and output
	/// streams. The constructor only reads options. Initialize builds the property sets, and
	/// CreateCompressor applies them to a new compressor instance.
	/// </summary>
	public class McwH264Configuration : VideoTranscoderConfiguration
	{
		#region Constructors
		public McwH264Configuration(IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, IEnumerable<Parameter> parameters, IEnumerable<Selection> parameterSelections, Obratia.Soa.Vocabulary.Codec codec, InitInfo initInfo = null)
			: base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
		{
			// Skip timecode filter if disabled
			if (filters.Where(f => f.Identifier == Vocabulary.TimeCodeFilterIdentifier && f.Enabled).FirstOrDefault() != null)
			{
				bEnableSeiTimecode = true;
			}

			foreach (var parameter in parameters)
			{
				if (parameter.Identifier == Vocabulary.X264Profile)
					profile = EnumUtils.Parse<Capability.X264Profiles>(parameter);
				if (parameter.Identifier == Vocabulary.X264Level)
					level = EnumUtils.Parse<Capability.X264Levels>(parameter);
				else if (parameter.Identifier == Vocabulary.X264Preset)
					preset = EnumUtils.Parse<Capability.X264Presets>(parameter);
				else if (parameter.Identifier == Vocabulary.X264Tuning)
					tuning = EnumUtils.Parse<Capability.X264Tuning>(parameter);
				else if (parameter.Identifier == Vocabulary.X264BAdapt)
					badapt = EnumUtils.Parse<Capability.X264BAdapt>(parameter);
				else if (parameter.Identifier == Vocabulary.X264BPyramid)
					bpyramid = EnumUtils.Parse<Capability.X264BPyramid>(parameter);
				else if (parameter.Identifier == Vocabulary.X264VideoFormat)
					videoFormat = EnumUtils.Parse<Capability.X264VideoFormat>(parameter);
				else if (parameter.Identifier == Vocabulary.X264ColorPrimaries)
					colorPrimaries = EnumUtils.Parse<Capability.X264ColorPrimaries>(parameter);
				else if (parameter.Identifier == Vocabulary.X264TransferCharacteristics)
					transfer = EnumUtils.Parse<Capability.X264TransferCharacteristics>(parameter);
				else if (parameter.Identifier == Vocabulary.X264ColorMatrix)
					colorMatrix = EnumUtils.Parse<Capability.X264ColorMatrix>(parameter);
				else if (parameter.Identifier == Vocabulary.X264Lookahead)
					lookAhead = (int)parameter.Value;
				else if (parameter.Identifier == Vocabulary.X264Keyint)
				{
					// A disabled key-frame interval is stored as null, so no maximum interval is
					// sent to the compressor.
					if (parameter.Enabled)
							keyFrameInterval = (int)parameter.Value;
					else
						keyFrameInterval = null;
				}
				else if (parameter.Identifier == Vocabulary.X264FixedKeyint)
				{
					// A disabled fixed interval is stored as -1 rather than null. HasValue is
					// therefore true, and CreateCompressor still passes -1 to the compressor.
					if (parameter.Enabled)
					{
						FixedKeyFrameInterval = (int)parameter.Value;
						// The fixed interval is also handed to the watermark properties, so both
						// use the same IDR spacing.
						nexGuardG2Properties.SetProperty(NexGuardVideoWatermarkConverter.FixedIdrFrameInterval, (int)parameter.Value);
					}
					else
						FixedKeyFrameInterval = -1;
				}
				else if (parameter.Identifier == Vocabulary.X264SceneCutThreshold)
				{
					sceneCutThreshold = (int)parameter.Value;
					// The threshold is read even when the parameter is disabled. In that case
					// noSceneCut makes Initialize replace it with 0.
					noSceneCut = !parameter.Enabled;
				}
				else if (parameter.Identifier == Vocabulary.X264BFrames)
					bFrames = (int)parameter.Value;
				else if (parameter.Identifier == Vocabulary.X264ReferenceFrames)
					referenceFrames = (int)parameter.Value;
				else if (parameter.Identifier == Vocabulary.FrameTypesPath && parameter.Enabled)
				{
					Uri frameTypesFilePath = parameter.Value as Uri;
					// The path is stored only when the value is a Uri. Any other value leaves the
					// previous path unchanged.
					if (frameTypesFilePath != null)
					{
						frameTypesPositionsPath = frameTypesFilePath.LocalPath;
					}
				}
				else if (parameter.Identifier == Vocabulary.X264Slices)
					numSlices = (int)parameter.Value;
				else if (parameter.Identifier == Vocabulary.X264IPRatio)
					ipRatio = (double)parameter.Value;
				else if (parameter.Identifier == Vocabulary.X264AdapativeQuantizationStrength)
					adaptiveQuantizationStrength = (double)parameter.Value;
				else if (parameter.Identifier == Vocabulary.X264OpenGop)
					openGop = (bool)parameter.Value;
				else if (parameter.Identifier == Vocabulary.X264CommandLine)
					commandLine = parameter.ToString();
				else if (parameter.Identifier == Vocabulary.PpsInEveryFrame)
					ppsInEveryFrame = (bool)parameter.Value;
				else if (parameter.Identifier == Vocabulary.DisableOpitionsSei)
					disableOptionsSei = (bool)parameter.Value;
			}

			// Codec-level aspect settings are applied first. The parameter selections below run
			// afterwards and take precedence.
			if (codec != null)
			{
				foreach (var selection in codec.ParameterSelections)
				{
					foreach (var param_col in selection.Collections)
					{
						if (param_col.Identifier == Vocabulary.AspectRatioDisplayCollection)
						{
							foreach (var param in param_col.Parameters)
							{
								if (param.Name == "Aspect Ratio")
								{
									aspect = EnumUtils.Parse<Capability.AspectRatio>(param);
								}
							}
						}
						else if (param_col.Identifier == Vocabulary.AspectRatioSampleCollection)
						{
							foreach (var param in param_col.Parameters)
							{
								if (param.Identifier == Vocabulary.SampleAspectRatioWidth)
								{
									SARwidth = (int)param.Value;
								}
								if (param.Identifier == Vocabulary.SampleAspectRatioHeight)
								{
									SARheight = (int)param.Value;
								}
							}
						}
					}
				}
			}

			foreach (var parameterSelection in parameterSelections)
			{
				// Only the selected collection counts here. Both sample-aspect entries must be
				// present, or the indexer lookup fails.
				if (parameterSelection.Name == "Aspect Ratio")
				{
					if (parameterSelection.SelectedCollection.Identifier == Vocabulary.AspectRatioDisplayCollection)
					{
						aspect = EnumUtils.Parse<Capability.AspectRatio>(parameterSelection.SelectedCollection[Vocabulary.AspectRatio]);
					}
					else if (parameterSelection.SelectedCollection.Identifier == Vocabulary.AspectRatioSampleCollection)
					{
						SARwidth = (int)parameterSelection.SelectedCollection[Vocabulary.SampleAspectRatioWidth].Value;
						SARheight = (int)parameterSelection.SelectedCollection[Vocabulary.SampleAspectRatioHeight].Value;
					}
				}
			}
		}
		#endregion

		public Capability.AspectRatio GetAspectRatio()
		{
			return aspect;
		}

		#region Properties
		public override UInt32 UncompressedFormat 
		{ 
			get
			{ 
				// 10-bit profiles need a 10-bit planar input. All other profiles, and an unset
				// profile, use 8-bit 4:2:0.
				if ( profile.HasValue && profile.Value == Capability.X264Profiles.High10 )
					return VideoFormat.Planar420YUV_10L;
				else if ( profile.HasValue && profile.Value == Capability.X264Profiles.High422 )
					return VideoFormat.Planar422YUV_10L;
				else
					return VideoFormat.Planar420YUV; 
			}
		}
		public bool DisableOptionsSei
		{
			set { this.disableOptionsSei = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shared by all instances and keyed by input stream, so configurations of the same input
		/// can see each other's splits.
		/// </summary>
		static Dictionary<StreamModel, FanOutInfo> fanOuts = new Dictionary<StreamModel, FanOutInfo>();
		struct SplitInfo
		{
			public SplitInfo(Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams, CProperties splitProperties, int width, int height)
			{
				this.outputStreams = outputStreams;
				this.splitProperties = splitProperties;
				this.width = width;
				this.height = height;
				this.driver = false;
			}

			public Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams;
			public CProperties splitProperties;
			public int width, height;
			public bool driver;
		}
		struct FanOutInfo
		{
			public List<SplitInfo> splits;
		}

		#region Additional properties
		/// <summary>
		/// Sets number of frames to look ahead when analyzing frames for
		/// b-frame / key frames / scene change detection.  Only applicable
		/// when less than 100% speed.
		/// </summary>
		private int? lookAhead;

		/// <summary>
		/// Specifies minimum number of frames in which a keyframe must occur. If the GOP size is smaller it will be discarded.
		/// </summary>
		private int?	FixedKeyFrameInterval;

		/// <summary>
		/// Specifies maximum number of frames in which a keyframe must occur. If the GOP size is larger the next frame output will be forced to be an idr frame.
		/// </summary>
		private int?	keyFrameInterval;

		/// <summary>
		/// Specifies minimum number of frames in which a keyframe must occur.
		/// </summary>
		private int?	MinKeyFrameInterval;

		/// <summary>
		/// Sets number of b-frames to allow between P-frames.  For example,
		/// 0 allows no b-frames, and therefore no frame reordering.
		/// </summary>
		private int?  bFrames;


		/// <summary>
		/// Specifies maximum number of frames in which the encoder will
		/// look backward to reference as "previous frames" when encoding.
		/// </summary>
		private int?	referenceFrames;

		/// <summary>
		/// Filepath of a file containing picttype (character sequence) of frame types for each frame.
		/// The sequence must contain at most as many elements as there are frames in the media to convert.
		/// Subsequently, every frame type in output media will follow the corresponding frame type in the picttype sequence.
		/// </summary>
		public string	frameTypesPositionsPath;


		private int? numSlices;
		/// <summary>
		/// Overrides scene cut sensitivity.
		/// </summary>
		private int? sceneCutThreshold;

		/// <summary>
		/// Disables scene cuts, converting all frames types to meet the
		/// requirements of the pattern and disabling all adaptive
		/// i-frame decisions.
		/// </summary>
		private bool? noSceneCut;

		/// <summary>
		/// Turns off multi-thread processing, which increases performance
		/// for higher resolution media but costs efficiency.  Should be
		/// enabled for SD/low resolution content.
		/// </summary>
		private bool? lightspeed;

		/// <summary>
		/// x264 Preset
		/// </summary>
		private Capability.X264Presets? preset;

		/// <summary>
		/// Set output profile.  The profile must be able to support all the encoding
		/// options configured by your settings.
		/// </summary>
		private Capability.X264Profiles? profile;

		/// <summary>
		/// Specifies output level to conform to.
		/// </summary>
		private Capability.X264Levels? level;

		/// <summary>
		/// Tune the encoding settings for a particular type of source.
		/// </summary>
		private Capability.X264Tuning? tuning;

		/// <summary>
		/// Specifies algorithm to use when drawing B frames.
		/// </summary>
		private Capability.X264BAdapt? badapt;

		/// <summary>
		/// Specifies how video frames will be assigned to B frames.
		/// </summary>
		private Capability.X264BPyramid? bpyramid;

		/// <summary>
		/// Specifies maximum quantization difference allowed between a key-frame and its corresponding p-frame for the same scene.
		/// </summary>
		private double? ipRatio;

		/// <summary>
		/// Adaptive quantization strength.
		/// </summary>
		private double? adaptiveQuantizationStrength;

		/// <summary>
		/// Allow open GOP.
		/// </summary>
		private bool? openGop;

		/// <summary>
		/// Specifies video format that will appear in the encoded data.
		/// </summary>
		private Capability.X264VideoFormat? videoFormat;
		/// <summary>
		/// Specifies color primaries that will appear in the encoded data.  This
		/// effectively specifies the white-point color reference.
		/// </summary>
		private Capability.X264ColorPrimaries? colorPrimaries;

		/// <summary>
		/// Specifies transfer function that will apply to the encoded data.
		/// This sepcifies the transfer curve.
		/// </summary>
		private Capability.X264TransferCharacteristics? transfer;

		/// <summary>
		/// Specifies matrix conversion that will apply to the encoded data.
		/// Transform from the R'G'B' representation used to the YCbCr representation defined in SMPTE 170M.
		/// </summary>
		private Capability.X264ColorMatrix? colorMatrix;

		private Capability.AspectRatio aspect = Capability.AspectRatio.AsEncoded;

		private string commandLine;

		/// <summary>
		/// Emit sequence and picture parameter sets in every frame.
		/// </summary>
		private bool? ppsInEveryFrame;


		private bool? disableOptionsSei;


		private bool bEnableSeiTimecode;

		private FanOutInfo localFanOut;

		private CVariantArray variantArray;
		#endregion

		#region Compression methods

		/// <summary>
		/// Reports whether these output streams drive the shared encoder for this input.
		/// </summary>
		public bool IsDriving(StreamModel inputStream, Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams)
		{
			// Once Initialize has run on this instance, localFanOut.splits is non-null, and this
			// configuration always reports itself as driving.
			if (localFanOut.splits != null)
			{
				return true;
			}

			FanOutInfo fanOut;
			if (fanOuts.TryGetValue(inputStream, out fanOut) == true)
			{
				// The driver is the split with the largest frame area. Ties go to the earliest
				// split. The comparison below checks reference identity of the dictionaries, not
				// their contents.
				SplitInfo driver = fanOut.splits.OrderByDescending(s => s.width * s.height).First();

				return (outputStreams == driver.outputStreams);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the output streams of the fan-out for this input, or of this instance's own
		/// split, ordered from the largest split to the smallest. It also rebuilds variantArray in
		/// the same order. Returns null when no split exists.
		/// </summary>
		public Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> GetOutputStreams(StreamModel inputStream)
		{
			FanOutInfo fanOut;
			if (fanOuts.TryGetValue(inputStream, out fanOut) == false)
			{
				fanOut = localFanOut;
			}

			if (fanOut.splits == null)
			{
				return null;
			}

			// LINQ's OrderByDescending is stable, so splits with equal width*height keep their
			// insertion order. The split with the largest area comes first, and its streams are
			// added to the result first. CreateCompressor relies on this order, because output
			// media index 0 must belong to the highest-resolution stream.
			fanOut.splits = fanOut.splits.OrderByDescending(s => s.width * s.height).ToList();

			Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams = new Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel>();
			variantArray = new CVariantArray(fanOut.splits.Count());
			int i = 0;
			foreach (var split in fanOut.splits)
			{
				using (CVariant qualityVariant = new CVariant(split.splitProperties))
				{
					((CVariantArrayInherit)variantArray).Set(i++, qualityVariant);
				}

				// SOAT-7101: check that highest res output strem is always first in the list so that this one
				// can drive the gpu encoder with GetOutputMedia(.)
				foreach (var stream in split.outputStreams)
				{
					// Dictionary.Add throws if the same Stream key appears in more than one split.
					// A stream must therefore belong to exactly one split.
					outputStreams.Add(stream.Key, stream.Value);
				}
			}
			return outputStreams;
		}

		/// <summary>
		/// Builds a single split from this configuration for the given frame size, with one quality
		/// variant per output stream.
		/// </summary>
		public void Initialize(StreamModel inputStream, int width, int height, Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams)
		{
			// FanOutInfo is a struct, so localFanOut receives a copy. That copy still shares the
			// same List instance, so the split added below is also visible through localFanOut.
			FanOutInfo localSplit = new FanOutInfo();
			localSplit.splits = new List<SplitInfo>();
			localFanOut = localSplit;

			CProperties localSplitProperties = new CProperties();
			SplitInfo localSplitInfo = new SplitInfo(outputStreams, localSplitProperties, width, height);
			localSplit.splits.Add(localSplitInfo);

			localSplitProperties.SetProperty(McwH264Compressor.Width, width);
			localSplitProperties.SetProperty(McwH264Compressor.Height, height);

			if (bEnableSeiTimecode == true)
			{
				// This sits inside the enabled check, so the value written here is always 1.
				localSplitProperties.SetProperty(McwH264Compressor.ForcePicStruct, bEnableSeiTimecode ? 1 : 0);
				localSplitProperties.SetProperty(McwH264Compressor.WriteSeiMessages, 1);
			}

			// compression & x264
				if (preset.HasValue)
				{
					// -1 means the preset is not set
					McwH264Compressor.PresetType preset_value = (McwH264Compressor.PresetType)(-1);
					switch (preset.Value)
					{
						case Capability.X264Presets.Placebo:	preset_value = McwH264Compressor.PresetType.Placebo; break;
						case Capability.X264Presets.VerySlow:	preset_value = McwH264Compressor.PresetType.VerySlow; break;
						case Capability.X264Presets.Slower:	preset_value = McwH264Compressor.PresetType.Slower; break;
						case Capability.X264Presets.Slow:	preset_value = McwH264Compressor.PresetType.Slow; break;
						case Capability.X264Presets.Medium:	preset_value = McwH264Compressor.PresetType.Medium; break;
						case Capability.X264Presets.Fast:	preset_value = McwH264Compressor.PresetType.Fast; break;
						case Capability.X264Presets.Faster:	preset_value = McwH264Compressor.PresetType.Faster; break;
						case Capability.X264Presets.VeryFast:	preset_value = McwH264Compressor.PresetType.VeryFast; break;
						case Capability.X264Presets.SuperFast:	preset_value = McwH264Compressor.PresetType.SuperFast; break;
					}

					if (preset_value != (McwH264Compressor.PresetType)(-1))
						localSplitProperties.SetProperty(McwH264Compressor.Preset, (int)preset_value);
				}
				if ( profile.HasValue )
				{
					McwH264Compressor.ProfileType profile_value = (McwH264Compressor.ProfileType)(-1);
					switch ( profile.Value )
					{
						case Capability.X264Profiles.Baseline:	profile_value = McwH264Compressor.ProfileType.Baseline; break;
						case Capability.X264Profiles.Main:	profile_value = McwH264Compressor.ProfileType.Main; break;
						case Capability.X264Profiles.High:	profile_value = McwH264Compressor.ProfileType.High; break;
						case Capability.X264Profiles.High10:	profile_value = McwH264Compressor.ProfileType.High10; break;
						case Capability.X264Profiles.High422:	profile_value = McwH264Compressor.ProfileType.High422; break;
					}

					if ( profile_value != (McwH264Compressor.ProfileType)(-1) )
						localSplitProperties.SetProperty(McwH264Compressor.Profile, (int)profile_value);
				}
				if (tuning.HasValue)
				{
					McwH264Compressor.TuneType tune_value = (McwH264Compressor.TuneType)(-1);
					switch (tuning.Value)
					{
						case Capability.X264Tuning.Film:		tune_value = McwH264Compressor.TuneType.Film; break;
						case Capability.X264Tuning.Animation: tune_value = McwH264Compressor.TuneType.Animation; break;
						case Capability.X264Tuning.Grain:	tune_value = McwH264Compressor.TuneType.Grain; break;
						case Capability.X264Tuning.StillImage:	tune_value = McwH264Compressor.TuneType.StillImage; break;
						case Capability.X264Tuning.PSNR:		tune_value = McwH264Compressor.TuneType.PSNR; break;
						case Capability.X264Tuning.SSIM:		tune_value = McwH264Compressor.TuneType.SSIM; break;
						case Capability.X264Tuning.FastDecode:	tune_value = McwH264Compressor.TuneType.FastDecode; break;
					}

					if (tune_value != (McwH264Compressor.TuneType)(-1))
						localSplitProperties.SetProperty(McwH264Compressor.Tune, (int)tune_value);
				}

				if ( commandLine != null )
				{
					using ( CString cstr = new CString(commandLine) )
						localSplitProperties.SetProperty(McwH264Compressor.CommandLine, cstr);
				}

				if ( badapt.HasValue && badapt.Value != Capability.X264BAdapt.AsPreset )
					localSplitProperties.SetProperty(McwH264Compressor.AdaptiveBFramePlacement, (int)badapt.Value);
				if ( bpyramid.HasValue && bpyramid.Value != Capability.X264BPyramid.AsPreset )
					localSplitProperties.SetProperty(McwH264Compressor.BFramePyramid, (int)bpyramid.Value);

				// Zero or negative counts are not sent, so the preset's value remains in effect.
				// The same applies to look-ahead and reference frames below.
				if ( bFrames.HasValue && bFrames.Value > 0 )
					localSplitProperties.SetProperty(McwH264Compressor.MaxBFrames, (int)bFrames.Value);

				if ( lookAhead.HasValue && lookAhead.Value > 0 )
					localSplitProperties.SetProperty(McwH264Compressor.LookaheadFrames, (int)lookAhead.Value);

				if ( keyFrameInterval.HasValue )
					localSplitProperties.SetProperty(McwH264Compressor.MaxKeyFrameInterval, (int)keyFrameInterval.Value);

				if ( MinKeyFrameInterval.HasValue )
					localSplitProperties.SetProperty(McwH264Compressor.MinKeyFrameInterval, (int)MinKeyFrameInterval.Value);

				// Disabling scene cuts is expressed as a threshold of 0, which overrides any
				// configured threshold.
				if ( noSceneCut.HasValue && noSceneCut.Value )
					sceneCutThreshold = 0;

				if ( sceneCutThreshold.HasValue )
					localSplitProperties.SetProperty(McwH264Compressor.SceneCutThreshold, (int)sceneCutThreshold.Value);

				if ( referenceFrames.HasValue && referenceFrames.Value > 0 )
					localSplitProperties.SetProperty(McwH264Compressor.MaxReferences, (int)referenceFrames.Value);

				// Zero is passed through for slices, unlike B-frames and references. Only negative
				// values are dropped.
				if (numSlices.HasValue && numSlices.Value >= 0)
				{
					localSplitProperties.SetProperty(McwH264Compressor.SliceCount, (int)numSlices.Value);
				}

				if (ipRatio.HasValue)
				{
					localSplitProperties.SetProperty(McwH264Compressor.IPRatio, (float)ipRatio.Value);
				}

				if ( adaptiveQuantizationStrength.HasValue )
					localSplitProperties.SetProperty(McwH264Compressor.AdaptiveQuantizationStrength, (float)adaptiveQuantizationStrength.Value);

				if ( openGop.HasValue && openGop.Value )
					localSplitProperties.SetProperty(McwH264Compressor.EnableOpenGop, (int)(openGop.Value ? 1 : 0) );

			// access unit delimiters are always written
			int bWriteDelimiters = 1;
			// The access unit delimiter property is set to 1 for every configuration.
			localSplitProperties.SetProperty(McwH264Compressor.WriteAccessUnitDelimiters, bWriteDelimiters);

			// codec specific
			if (statisticsFileIn != null)
			{
				int val = 1;

				// When both input and output statistics files exist, StatFile ends up holding the
				// output path. Each variant then overrides StatFile with its own per-stream path.
				localSplitProperties.SetProperty(McwH264Compressor.EnableStatRead, val);
				localSplitProperties.SetProperty(McwH264Compressor.StatFile, statisticsFileIn.LocalPath);
			}
			if (statisticsFileOut != null)
			{
				int val = 1;

				localSplitProperties.SetProperty(McwH264Compressor.EnableStatWrite, val);
				localSplitProperties.SetProperty(McwH264Compressor.StatFile, statisticsFileOut.LocalPath);
			}

			// never use less than 3 threads
			if (desiredThreads < 3)
			{
				desiredThreads = 3;
			}
			localSplitProperties.SetProperty(McwH264Compressor.Threads, desiredThreads);

			if (disableOptionsSei != null)
			{
				// This passes the bool itself, not a 0/1 integer like the other flags.
				localSplitProperties.SetProperty(McwH264Compressor.RemoveOptionsSei, disableOptionsSei.Value);
			}

			List<CProperties> qualityVariantProperties = new List<CProperties>();
			// one quality variant per output stream; statistics files get a per-stream name when there is more than one stream
			Int16 streamIndex = 0;
			// This local variable hides the variantArray field, so the array created here is not
			// the one CreateCompressor uses.
			var variantArray = new CVariantArray(outputStreams.Count);
			foreach (var sm in outputStreams)
			{
				streamIndex++;
				// Each variant starts as a copy of the shared split properties. Anything set on
				// localSplitProperties after this copy does not reach this variant, but it does
				// reach later variants and the split itself.
				CProperties videoQualityPropertySet = new CProperties(localSplitProperties);
				qualityVariantProperties.Add(videoQualityPropertySet);

				if (statisticsFileIn != null)
				{
					string fpath = StatisticsFileIn.LocalPath;
					if (outputStreams.Count > 1)
					{
						// Gives each stream its own statistics file when there is more than one
						// output stream. For example, "pass.log" for the second stream becomes
						// "pass.2.log", because ChangeExtension replaces ".log" with ".2.log".
						// streamIndex starts at 1, and with a single stream the name is left
						// unchanged.
						string streamNumber = "." + streamIndex.ToString() + Path.GetExtension(statisticsFileIn.LocalPath);
						fpath = Path.ChangeExtension(statisticsFileIn.LocalPath, streamNumber);
					}
					videoQualityPropertySet.SetProperty(McwH264Compressor.StatFile, fpath);
				}
				if (statisticsFileOut != null)
				{
					string fpath = StatisticsFileOut.LocalPath;
					if (outputStreams.Count > 1)
					{
						string streamNumber = "." + streamIndex.ToString() + Path.GetExtension(statisticsFileOut.LocalPath);
						fpath = Path.ChangeExtension(statisticsFileOut.LocalPath, streamNumber);
					}
					videoQualityPropertySet.SetProperty(McwH264Compressor.StatFile, fpath);
				}

				if (sm.Key.SelectedCodec != null)
				{
					// Defaults
					double? bitRateCap = null;
					bool nalHRSModel = false;
					int bitRate = 0;
					int? maxRateBuffer = null;

					// overwrite with provided params
					foreach (var selection in sm.Key.SelectedCodec.Selections)
					{
						if (selection.Name == "Rate Control")
						{
							Collection param_col = selection.SelectedCollection;

							if (param_col.Identifier == Vocabulary.X264ConstantRateFactorCollection)
							{
								if (videoQualityPropertySet != null)
								{
									videoQualityPropertySet.SetProperty(McwH264Compressor.RateControlMethod, (int)Capability.X264RateControlMethods.ConstantRateFactor);
								}
								// Rate control is written to both the variant and the shared split
								// properties. With several streams, the split keeps whichever
								// method the last stream selected.
								localSplitProperties.SetProperty(McwH264Compressor.RateControlMethod, (int)Capability.X264RateControlMethods.ConstantRateFactor);
							}
							else if (param_col.Identifier == Vocabulary.X264ConstantQuantizerCollection)
							{
								if (videoQualityPropertySet != null)
								{
									videoQualityPropertySet.SetProperty(McwH264Compressor.RateControlMethod, (int)Capability.X264RateControlMethods.ConstantQuantizer);
								}
								localSplitProperties.SetProperty(McwH264Compressor.RateControlMethod, (int)Capability.X264RateControlMethods.ConstantQuantizer);
							}
							else if (param_col.Identifier == Vocabulary.X264AverageBitRateCollection || param_col.Identifier == Vocabulary.X264ConstantBitRateCollection)
							{
								if (videoQualityPropertySet != null)
								{
									videoQualityPropertySet.SetProperty(McwH264Compressor.RateControlMethod, (int)Capability.X264RateControlMethods.AverageBitRate);
								}
								localSplitProperties.SetProperty(McwH264Compressor.RateControlMethod, (int)Capability.X264RateControlMethods.AverageBitRate);
							}

							foreach (var param in param_col.Parameters)
							{
								if (param.Identifier == Vocabulary.Bitrate)
								{
									// The parameter value is multiplied by 1000 before it is
									// passed on. For example, 5000 becomes 5,000,000.
									bitRate = 1000 * (int)param.Value;
									if (videoQualityPropertySet != null)
									{
										videoQualityPropertySet.SetProperty(McwH264Compressor.BitRate, (int)(bitRate));
									}
								}
								else if (param.Identifier == Vocabulary.X264Quantizer)
								{
									if (videoQualityPropertySet != null)
									{
										videoQualityPropertySet.SetProperty(McwH264Compressor.QP, (int)param.Value);
									}
								}
								else if (param.Identifier == Vocabulary.X264RateFactor)
								{
									if (videoQualityPropertySet != null)
									{
										videoQualityPropertySet.SetProperty(McwH264Compressor.RateFactor, (float)(double)param.Value);
									}
								}
								else if (param.Identifier == Vocabulary.X264VbvMaximumRate)
								{
									if (videoQualityPropertySet != null)
									{
										videoQualityPropertySet.SetProperty(McwH264Compressor.VbvMaxBitRate, 1000*(int)param.Value);
									}
									maxRateBuffer = 1000 * (int)param.Value;
								}
								else if (param.Identifier == Vocabulary.X264VbvBufferSize)
								{
									if (videoQualityPropertySet != null)
									{
										videoQualityPropertySet.SetProperty(McwH264Compressor.VbvBufferSize, 1000*(int)param.Value);
									}
								}
								else if (param.Identifier == Vocabulary.X264VbvInitialFill)
								{
									if (videoQualityPropertySet != null)
									{
										// Converts a percentage to a fraction. For example, 90
										// becomes 0.9.
										videoQualityPropertySet.SetProperty(McwH264Compressor.VbvInitialFill, (Convert.ToSingle(param.Value) / 100.0f));
									}
								}
								else if (param.Identifier == Vocabulary.X264ConstantBitRateWindowSize)
								{
									bitRateCap = (double)param.Value;
								}
								else if (param.Identifier == Vocabulary.X264HrdCompliance)
								{
									nalHRSModel = (bool)param.Value;
								}
							}
						}
					}

					#region Bitrate override from "Rate Control"
					// When a CBR window size is given, the maximum rate is forced to equal the
					// bitrate, and the buffer size becomes window × bitrate. For example, a window
					// of 2.0 at 5,000,000 gives a buffer of 10,000,000. This overrides any VBV
					// maximum rate or buffer size that was read above.
					if (bitRateCap != null)
					{
						if(videoQualityPropertySet != null)
						{
							videoQualityPropertySet.SetProperty(McwH264Compressor.VbvMaxBitRate, bitRate);
						}

						maxRateBuffer = bitRate;
						if (videoQualityPropertySet != null)
						{
							videoQualityPropertySet.SetProperty(McwH264Compressor.VbvBufferSize, (int)((double)bitRateCap * bitRate));
						}
					}
					#endregion
					#region NAL HRD Model
					if (nalHRSModel == true)
					{
						// 1 for vbr, 2 for cbr

						int val = 1;
						// Mode 2 is used only when the maximum rate equals the bitrate. This is
						// always the case after a CBR window override, and otherwise only when the
						// explicit VBV maximum rate matches. Otherwise mode 1 is used.
						if (maxRateBuffer != null && bitRate == maxRateBuffer)
						{
							val = 2;
						}

						if (videoQualityPropertySet != null)
						{
							videoQualityPropertySet.SetProperty(McwH264Compressor.NalHrdModel, val);
						}
						localSplitProperties.SetProperty(McwH264Compressor.NalHrdModel, val);
					}
					#endregion
					#region Bitrate override from "Compression"
					// Bit rate is in Rate Control for Transcoder
					foreach (var param in ((Collection)sm.Key.SelectedCodec).Parameters)
					{
						if (param.Identifier == Vocabulary.Bitrate)
						{
							localSplitProperties.SetProperty(McwH264Compressor.BitRate, (int)param.Value * 1000);
						}
					}
					#endregion
				}
			}
			// Each variant is copied once more into the array. The array is then attached to the
			// split properties, whose copy is kept in localFanOut.
			CVariantArray var_array = new CVariantArray(qualityVariantProperties.Count());
			for (int i = 0; i < qualityVariantProperties.Count; ++i)
			{
				using (CProperties qualityVariantProperties2 = new CProperties(qualityVariantProperties[i]))
					using (CVariant qualityVariant = new CVariant(qualityVariantProperties2))
						((CVariantArrayInherit)var_array).Set(i, qualityVariant);
			}
			localSplitProperties.SetProperty(McwH264Compressor.QualityVariants, var_array);
		}

		public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams, CVariant vplStream)
		{
			CMediaFilter compressor = CVideoFanOutCompressorInventory.CreateInstance(FilterType.McwH264Compressor);

			if (FixedKeyFrameInterval.HasValue)
				compressor.SetProperty(McwH264Compressor.FixedIdrFrameInterval, (int)FixedKeyFrameInterval.Value);

			if (keyFrameInterval.HasValue)
				compressor.SetProperty(McwH264Compressor.MaxKeyFrameInterval, (int)keyFrameInterval.Value);

			if (MinKeyFrameInterval.HasValue)
				compressor.SetProperty(McwH264Compressor.MinKeyFrameInterval, (int)MinKeyFrameInterval.Value);

			if ( commandLine != null )
			{
				using ( CString cstr = new CString(commandLine) )
					compressor.SetProperty(McwH264Compressor.CommandLine, cstr);
			}

			// SOAT-3195
			CVideoProperties properties = new CVideoProperties(converterDestProperties);
			if (colorPrimaries.HasValue && colorPrimaries.Value != Capability.X264ColorPrimaries.NotSet)
				properties.SetColorPrimaries((byte)colorPrimaries.Value);
			if (transfer.HasValue && transfer.Value != Capability.X264TransferCharacteristics.NotSet)
				properties.SetTransferCharacteristics((byte)transfer.Value);
			if (colorMatrix.HasValue && colorMatrix.Value != Capability.X264ColorMatrix.NotSet)
				properties.SetMatrixCoefficients((byte)colorMatrix.Value);

			compressor.AddInputMedia(properties);
			// This must run after GetOutputStreams has filled variantArray. Otherwise it passes
			// whatever the field currently holds.
			compressor.SetProperty(McwH264Compressor.Variants, variantArray);
			// When Begin fails, null is returned and no output media is assigned.
			if (compressor.Begin().Failed())
			{
				Console.WriteLine("ERROR! McwH264Configuration::CreateCompressor() - compressor.Begin() failed!\n");
				return null;
			}

			// All output
			int index = 0;
			foreach (var sm in outputStreams)
			{
				// Output media are fetched by position, in the enumeration order of outputStreams,
				// starting at index 0.
				using (var mediaProperties = compressor.GetOutputMedia(index))
				{
					var outputMedia = CVideoProperties.Upcast(mediaProperties);
					sm.Value.Properties = outputMedia;
				}
				++index;
			}

			return compressor;
		}

		/// <summary>
		/// Returns an estimate in bytes built from fixed pool sizes. It allocates nothing.
		/// </summary>
		public override ulong GetGpuMemUsage(int width, int height)
		{
			// Reference : refcountedSurfPool.cxx

			// If they are closed gop backup surface pools (YUV420 format only)
			long result = 0;

			int numRefernces = 0;
			// When we have less than 2 reference frame we are not using multi pass encoding
			// So we don't need to allocate back up surface pool.
			for (int idx = 0; idx < 128; ++idx)
			{
				// The frame is measured in 16×16 macroblocks, and surfaces are 8 pixels per
				// macroblock. For 1920×1080 this gives 120×67 blocks, 8040 colocated entries and a
				// 960×536 surface.
				int out_w = width >> 4;
				int out_h = height >> 4;

				int colocateSize = out_w * out_h;
				int surfaceWidth = out_w * 8;
				int surfaceHeight = out_h * 8;

				// 32 bit per pixel upper levels
				result += (surfaceWidth * surfaceHeight * 4);

				// Each level adds a 32-bit surface and halves its size. For 1920×1080 the levels
				// add 2,058,240, 514,560, 128,640 and 32,160 bytes, on top of the upper-level
				// surface of 2,058,240 bytes.
				for (int lvl = 0; lvl < 4; ++lvl)
				{
					//	 32 bit per pixel
					result += (surfaceWidth * surfaceHeight * 4);
					surfaceWidth >>= 1;
					surfaceHeight >>= 1;
				}

				// + coloc + qp
				if (lightspeed == true)
				{
					result += width * height; // QP Weight map
					result += ((44 * colocateSize) * 2); // MV and MBLC
				}
			}

			if (lightspeed == true)
			{
				// Only more than two reference frames add replay and backup surfaces. With 0 to 2
				// the count stays at 0.
				if (referenceFrames.HasValue && referenceFrames.Value > 2)
					numRefernces = (int)referenceFrames.Value;

				// Replay and backup surfaces
				for (int idx = 0; idx < (numRefernces * 2); idx++)
				{
					result += (width * height * 4); // Luma celing
					result += (width * height * 4); // Temporal denoise
					result += (width * height * 16); // RGBBA 32bit
				}
			}
			return (ulong)result;
		}
		#endregion
		#endregion
	}
}
