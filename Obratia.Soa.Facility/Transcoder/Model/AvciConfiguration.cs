/*
 * Builds the settings for an AVC-Intra compressor from a codec's parameters. Exactly one of three
 * profile families (50, 100 or 200) is expected to be chosen. The constructor records each
 * profile, fails when none is set, and then rewrites six specific profile values to a 1080p30 or
 * 720p60 variant, setting a 24 fps flag. GetFormat picks the active profile's numeric value, which
 * the width, height, frame-rate and interlace queries compare against VideoFormat codes.
 * CreateCompressor uses that value as the compressor's output format, and the output properties it
 * gets back are copied to every output stream.
 */
using static Obratia.Soa.Facility.Transcoder.Capability;
using System;
using System.Collections.Generic;
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
	public class AvciConfiguration : VideoTranscoderConfiguration
	{
		/// <summary>
		/// Set only by the constructor's rewrite of the six specific profile values. For the
		/// 1080p30 and 720p60 formats it makes GetFrameRateDouble report 24000/1001 instead of the
		/// 30000/1001 or 60000/1001 rate.
		/// </summary>
		private bool is24fps;

		/// <summary>
		/// The three profile fields start at NotDefined rather than null. The checks below test
		/// them for NotDefined, so NotDefined is what marks a family as unused.
		/// </summary>
		private Avci200ProfilesFormatted? avci200Profile = new Avci200ProfilesFormatted?(Avci200ProfilesFormatted.NotDefined);

		private Avci100ProfilesFormatted? avci100Profile = new Avci100ProfilesFormatted?(Avci100ProfilesFormatted.NotDefined);

		private Avci50ProfilesFormatted? avci50Profile = new Avci50ProfilesFormatted?(Avci50ProfilesFormatted.NotDefined);

		/// <summary>
		/// Cleared only when the Abekas variant of the 100 profile parameter is seen;
		/// GetFrameRateDouble then returns null instead of a rate.
		/// </summary>
		private bool allowFrameRateOverride = true;

		public override UInt32 UncompressedFormat
		{
			get
			{
				// Gives 4:2:0 10-bit input when a 50 profile is set and 4:2:2 10-bit for the 100
				// and 200 profiles, whose fields are not consulted here.
				Avci50ProfilesFormatted? avci50ProfilesFormatted = this.avci50Profile;
				if (!(avci50ProfilesFormatted.GetValueOrDefault() == Avci50ProfilesFormatted.NotDefined) || avci50ProfilesFormatted == null)
				{
					return VideoFormat.Planar420YUV_10L;
				}
				return VideoFormat.Planar422YUV_10L;
			}
		}

		public AvciConfiguration(IEnumerable<Obratia.Soa.Vocabulary.Parameter> parameters, IEnumerable<Obratia.Soa.Vocabulary.Filter> filters, IEnumerable<Obratia.Soa.Vocabulary.AssembleFilter> assembleFilters, IEnumerable<Obratia.Soa.Vocabulary.ParameterSetCollection> parameterSetCollections, Obratia.Soa.Vocabulary.Codec codec, TranscoderConfiguration.InitInfo initInfo = null) : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
		{
			foreach (Obratia.Soa.Vocabulary.Parameter parameter in codec.Parameters)
			{
				if (parameter.Identifier == Vocabulary.Avci200VideoProfile)
				{
					// Later matching parameters overwrite earlier ones, so the last profile
					// parameter of each family wins.
					this.avci200Profile = new Avci200ProfilesFormatted?(EnumUtils.Parse<Avci200ProfilesFormatted>(parameter));
				}
				else
				{
					if (parameter.Identifier == Vocabulary.Avci100VideoProfile || parameter.Identifier == Vocabulary.Avci100AbekasVideoProfile)
					{
						this.avci100Profile = new Avci100ProfilesFormatted?(EnumUtils.Parse<Avci100ProfilesFormatted>(parameter));
						Avci100ProfilesFormatted? avci100ProfilesFormatted = this.avci100Profile;
						Avci100ProfilesFormatted avci100ProfilesFormatted2 = Avci100ProfilesFormatted.NotDefined;
						// If parsing as the formatted enum yields NotDefined, the parameter is
						// parsed again as the plain Avci100Profiles enum. That value is cast by
						// number, so the two enums must share numeric values for the result to
						// match a VideoFormat code.
						if (avci100ProfilesFormatted.GetValueOrDefault() == avci100ProfilesFormatted2 && avci100ProfilesFormatted != null)
						{
							this.avci100Profile = new Avci100ProfilesFormatted?((Avci100ProfilesFormatted)EnumUtils.Parse<Avci100Profiles>(parameter));
						}
						if (parameter.Identifier == Vocabulary.Avci100AbekasVideoProfile)
						{
							// Only the Abekas identifier turns off frame-rate reporting; the
							// regular 100 identifier leaves it on.
							this.allowFrameRateOverride = false;
						}
					}
					else
					{
						if (parameter.Identifier == Vocabulary.Avci50VideoProfile)
						{
							this.avci50Profile = new Avci50ProfilesFormatted?(EnumUtils.Parse<Avci50ProfilesFormatted>(parameter));
							Avci50ProfilesFormatted? avci50ProfilesFormatted = this.avci50Profile;
							Avci50ProfilesFormatted avci50ProfilesFormatted2 = Avci50ProfilesFormatted.NotDefined;
							// Same fallback as for the 100 family, this time through the plain
							// Avci50Profiles enum.
							if (avci50ProfilesFormatted.GetValueOrDefault() == avci50ProfilesFormatted2 && avci50ProfilesFormatted != null)
							{
								this.avci50Profile = new Avci50ProfilesFormatted?((Avci50ProfilesFormatted)EnumUtils.Parse<Avci50Profiles>(parameter));
							}
						}
					}
				}
			}
			// Throws only when all three families are still NotDefined. A parameter that is
			// present but parses to NotDefined through both enums also ends up here.
			if ((this.avci200Profile.GetValueOrDefault() == Avci200ProfilesFormatted.NotDefined && this.avci200Profile.HasValue) && (this.avci100Profile.GetValueOrDefault() == Avci100ProfilesFormatted.NotDefined && this.avci100Profile.HasValue))
			{
				if (this.avci50Profile.GetValueOrDefault() == Avci50ProfilesFormatted.NotDefined && this.avci50Profile != null)
				{
					throw new Exception("Error configuring Avci Transcoder - Avci profile has not be specified.");
				}
			}
			// Picks the profile with the same priority as GetFormat: 50 first, then 100, then 200.
			// The chosen value is cast to the 200 enum only so that one numeric comparison covers
			// all three families. For example, with only a 100 profile set, the 50 test sees
			// NotDefined and the 100 value is taken.
			Avci50ProfilesFormatted? avci50ProfilesFormatted3 = this.avci50Profile;
			Avci50ProfilesFormatted avci50ProfilesFormatted4 = Avci50ProfilesFormatted.NotDefined;
			Avci200ProfilesFormatted avci200ProfilesFormatted;
			if (avci50ProfilesFormatted3.GetValueOrDefault() == avci50ProfilesFormatted4 && avci50ProfilesFormatted3 != null)
			{
				Avci100ProfilesFormatted? avci100ProfilesFormatted = this.avci100Profile;
				Avci100ProfilesFormatted avci100ProfilesFormatted2 = Avci100ProfilesFormatted.NotDefined;
				avci200ProfilesFormatted = ((avci100ProfilesFormatted.GetValueOrDefault() == avci100ProfilesFormatted2 && avci100ProfilesFormatted != null) ? this.avci200Profile.Value : ((Avci200ProfilesFormatted)this.avci100Profile.Value));
			}
			else
			{
				avci200ProfilesFormatted = (Avci200ProfilesFormatted)this.avci50Profile.Value;
			}

			// Each of the six constants below names one specific profile value. A match sets
			// is24fps and replaces that family's profile with its 1080p30 or 720p60 counterpart,
			// so format lookups treat it as that geometry while the frame rate becomes 24000/1001.
			UInt32 num = (UInt32)avci200ProfilesFormatted;
			if (num == 1634283897u)
			{
				this.is24fps = true;
				this.avci100Profile = new Avci100ProfilesFormatted?(Avci100ProfilesFormatted.Avci100_1080p30);
				return;
			}
			if (num == 1634283898u)
			{
				this.is24fps = true;
				this.avci100Profile = new Avci100ProfilesFormatted?(Avci100ProfilesFormatted.Avci100_720p60);
				return;
			}
			if (num == 1634284153u)
			{
				this.is24fps = true;
				this.avci200Profile = new Avci200ProfilesFormatted?(Avci200ProfilesFormatted.Avci200_1080p30);
				return;
			}
			if (num == 1634284154u)
			{
				this.is24fps = true;
				this.avci200Profile = new Avci200ProfilesFormatted?(Avci200ProfilesFormatted.Avci200_720p60);
				return;
			}
			if (num == 1634284921u)
			{
				this.is24fps = true;
				this.avci50Profile = new Avci50ProfilesFormatted?(Avci50ProfilesFormatted.Avci50_1080p30);
				return;
			}
			// Any other value leaves the profile as parsed and is24fps false.
			if (num != 1634284922u)
			{
				return;
			}
			this.is24fps = true;
			this.avci50Profile = new Avci50ProfilesFormatted?(Avci50ProfilesFormatted.Avci50_720p60);
		}

		/// <summary>
		/// Returns the active profile's numeric value, which is compared against VideoFormat codes
		/// and passed as the compressor's output format. The 200 profile is the fallback, so it
		/// yields NotDefined's value when nothing was set.
		/// </summary>
		private UInt32 GetFormat()
		{
			Avci50ProfilesFormatted? avci50ProfilesFormatted = this.avci50Profile;
			if (avci50ProfilesFormatted.GetValueOrDefault() == Avci50ProfilesFormatted.NotDefined && avci50ProfilesFormatted != null)
			{
				Avci100ProfilesFormatted? avci100ProfilesFormatted = this.avci100Profile;
				if (avci100ProfilesFormatted.GetValueOrDefault() == Avci100ProfilesFormatted.NotDefined && avci100ProfilesFormatted != null)
				{
					return (UInt32)this.avci200Profile.Value;
				}
				return (UInt32)this.avci100Profile.Value;
			}
			else
			{
				return (UInt32)this.avci50Profile.Value;
			}
		}

		/// <summary>
		/// Frame width for the active format. The 50 profiles give 1440 for 1080 lines and 960 for
		/// 720 lines, while the 100 and 200 profiles give full 1920 or 1280. An unrecognised format
		/// returns 0.
		/// </summary>
		public int GetWidthPixels()
		{
			UInt32 format = this.GetFormat();
			if (format == VideoFormat.AVCIntra50_1080p25 || format == VideoFormat.AVCIntra50_1080p30 || format == VideoFormat.AVCIntra50_1080i50 || format == VideoFormat.AVCIntra50_1080i60)
			{
				return 1440;
			}
			if (format == VideoFormat.AVCIntra50_720p60 || format == VideoFormat.AVCIntra50_720p50)
			{
				return 960;
			}
			if (format == VideoFormat.AVCIntra100_1080p25 || format == VideoFormat.AVCIntra100_1080p30 || format == VideoFormat.AVCIntra100_1080i50 || format == VideoFormat.AVCIntra100_1080i60)
			{
				return 1920;
			}
			if (format == VideoFormat.AVCIntra100_720p60 || format == VideoFormat.AVCIntra100_720p50)
			{
				return 1280;
			}
			if (format == VideoFormat.AVCIntra200_1080p25 || format == VideoFormat.AVCIntra200_1080p30 || format == VideoFormat.AVCIntra200_1080i50 || format == VideoFormat.AVCIntra200_1080i60)
			{
				return 1920;
			}
			if (format == VideoFormat.AVCIntra200_720p60 || format == VideoFormat.AVCIntra200_720p50)
			{
				return 1280;
			}
			return 0;
		}

		/// <summary>
		/// Frame height is 1080 or 720 and does not depend on the family; an unrecognised format
		/// returns 0.
		/// </summary>
		public int GetHeightPixels()
		{
			UInt32 format = this.GetFormat();
			if (format == VideoFormat.AVCIntra50_1080p25 || format == VideoFormat.AVCIntra50_1080p30 || format == VideoFormat.AVCIntra50_1080i50 || format == VideoFormat.AVCIntra50_1080i60)
			{
				return 1080;
			}
			if (format == VideoFormat.AVCIntra50_720p60 || format == VideoFormat.AVCIntra50_720p50)
			{
				return 720;
			}
			if (format == VideoFormat.AVCIntra100_1080p25 || format == VideoFormat.AVCIntra100_1080p30 || format == VideoFormat.AVCIntra100_1080i50 || format == VideoFormat.AVCIntra100_1080i60)
			{
				return 1080;
			}
			if (format == VideoFormat.AVCIntra100_720p60 || format == VideoFormat.AVCIntra100_720p50)
			{
				return 720;
			}
			if (format == VideoFormat.AVCIntra200_1080p25 || format == VideoFormat.AVCIntra200_1080p30 || format == VideoFormat.AVCIntra200_1080i50 || format == VideoFormat.AVCIntra200_1080i60)
			{
				return 1080;
			}
			if (format == VideoFormat.AVCIntra200_720p60 || format == VideoFormat.AVCIntra200_720p50)
			{
				return 720;
			}
			return 0;
		}

		public double? GetFrameRateDouble()
		{
			// A null result means no rate is imposed, which happens when the Abekas profile
			// parameter disabled the override.
			bool? flag = new bool?(!this.allowFrameRateOverride);
			if (flag.HasValue && flag.Value)
			{
				return null;
			}
			UInt32 format = this.GetFormat();
			if (format == VideoFormat.AVCIntra50_1080p25 || format == VideoFormat.AVCIntra100_1080p25 || format == VideoFormat.AVCIntra200_1080p25)
			{
				return new double?(25.0);
			}
			if (format == VideoFormat.AVCIntra50_1080p30 || format == VideoFormat.AVCIntra100_1080p30 || format == VideoFormat.AVCIntra200_1080p30)
			{
				// 23.976023976023978 is 24000/1001 and 29.97002997002997 is 30000/1001.
				flag = new bool?(this.is24fps);
				if (flag.HasValue && flag.Value)
				{
					return new double?(23.976023976023978);
				}
				return new double?(29.97002997002997);
			}
			else if (format == VideoFormat.AVCIntra50_720p50 || format == VideoFormat.AVCIntra100_720p50 || format == VideoFormat.AVCIntra200_720p50)
			{
				return new double?(50.0);
			}
			else
			{
				if (format == VideoFormat.AVCIntra50_720p60 || format == VideoFormat.AVCIntra100_720p60 || format == VideoFormat.AVCIntra200_720p60)
				{
					flag = new bool?(this.is24fps);
					if (flag.HasValue && flag.Value)
					{
						return new double?(23.976023976023978);
					}
					return new double?(59.94005994005994);
				}
				else
				{
					if (format == VideoFormat.AVCIntra50_1080i50 || format == VideoFormat.AVCIntra100_1080i50 || format == VideoFormat.AVCIntra200_1080i50)
					{
						return new double?(25.0);
					}
					// Interlaced formats report their frame rate, not their field rate: 25 for i50
					// and 30000/1001 for i60.
					if (format == VideoFormat.AVCIntra50_1080i60 || format == VideoFormat.AVCIntra100_1080i60 || format == VideoFormat.AVCIntra200_1080i60)
					{
						return new double?(29.97002997002997);
					}
					// Unrecognised formats fall back to 1.0 rather than null.
					return new double?(1.0);
				}
			}
		}

		public FrameType GetInterlaceMode()
		{
			UInt32 format = this.GetFormat();
			if (format == VideoFormat.AVCIntra50_1080i50 || format == VideoFormat.AVCIntra50_1080i60 || format == VideoFormat.AVCIntra100_1080i50 || format == VideoFormat.AVCIntra100_1080i60 || format == VideoFormat.AVCIntra200_1080i50 || format == VideoFormat.AVCIntra200_1080i60)
			{
				return FrameType.InterlacedUpperFieldFirst;
			}
			if (format == VideoFormat.AVCIntra50_1080p25 || format == VideoFormat.AVCIntra50_1080p30 || format == VideoFormat.AVCIntra50_720p60 || format == VideoFormat.AVCIntra50_720p50 || format == VideoFormat.AVCIntra100_1080p25 || format == VideoFormat.AVCIntra100_1080p30 || format == VideoFormat.AVCIntra100_720p60 || format == VideoFormat.AVCIntra100_720p50 || format == VideoFormat.AVCIntra200_1080p25 || format == VideoFormat.AVCIntra200_1080p30 || format == VideoFormat.AVCIntra200_720p60 || format == VideoFormat.AVCIntra200_720p50)
			{
				return FrameType.Progressive;
			}
			// Unrecognised formats get FrameType's default value.
			return default(FrameType);
		}

		/// <summary>
		/// Maps the active family to the compressor's constraint class. The order here is 200, then
		/// 50, then 100. If none is set it logs to the console and returns None instead of
		/// throwing.
		/// </summary>
		private CodeBookProperty.NabletH264Compressor.ConstraintType GetConstraintClass()
		{
			Avci200ProfilesFormatted? avci200ProfilesFormatted = this.avci200Profile;
			Avci200ProfilesFormatted avci200ProfilesFormatted2 = Avci200ProfilesFormatted.NotDefined;
			if (!(avci200ProfilesFormatted.GetValueOrDefault() == avci200ProfilesFormatted2 && avci200ProfilesFormatted != null))
			{
				return CodeBookProperty.NabletH264Compressor.ConstraintType.Avci200;
			}
			Avci50ProfilesFormatted? avci50ProfilesFormatted = this.avci50Profile;
			Avci50ProfilesFormatted avci50ProfilesFormatted2 = Avci50ProfilesFormatted.NotDefined;
			if (avci50ProfilesFormatted.GetValueOrDefault() == avci50ProfilesFormatted2 && avci50ProfilesFormatted != null)
			{
				Avci100ProfilesFormatted? avci100ProfilesFormatted = this.avci100Profile;
				Avci100ProfilesFormatted avci100ProfilesFormatted2 = Avci100ProfilesFormatted.NotDefined;
				if (!(avci100ProfilesFormatted.GetValueOrDefault() == avci100ProfilesFormatted2 && avci100ProfilesFormatted != null))
				{
					return CodeBookProperty.NabletH264Compressor.ConstraintType.Avci100;
				}
				Console.WriteLine("ERROR! AvciConfiguration::GetConstraintClass() - Avc Intra profile was not defined.\n");
				return CodeBookProperty.NabletH264Compressor.ConstraintType.None;
			}
			else
			{
				return CodeBookProperty.NabletH264Compressor.ConstraintType.Avci50;
			}
		}

		public override CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel> outputStreams, CVariant vplStream)
		{
			// The property order is input properties, constraint class, then output format, all
			// set before Begin is called.
			CVideoCompressor cMediaFilter = CVideoCompressorInventory.CreateInstance(Obratia.Dib.FilterType.NabletH264Compressor);
			((CVideoTransformFilterInherit)cMediaFilter).SetInputProperties(converterDestProperties);
			((IProperties)cMediaFilter).SetProperty(CodeBookProperty.NabletH264Compressor.Constraint, (int)this.GetConstraintClass());
			((CVideoTransformFilterInherit)cMediaFilter).SetOutputFormat(this.GetFormat());
			Result result = ((CMediaFilter)cMediaFilter).Begin();
			if (result.Failed())
			{
				Console.WriteLine("ERROR! AvciConfiguration::CreateCompressor() - compressor.Begin() failed!\n");
				string details = result.GetDetails();
				// A failed Begin throws only when the result carries details; otherwise the caller
				// receives null.
				if (!string.IsNullOrEmpty(details))
				{
					throw new Exception(result.GetDetails());
				}
				return null;
			}
			else
			{
				// Every output stream receives the output properties, each from its own
				// GetOutputProperties call.
				using (Dictionary<Obratia.Soa.Vocabulary.Stream, StreamModel>.Enumerator enumerator = outputStreams.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<Obratia.Soa.Vocabulary.Stream, StreamModel> current = enumerator.Current;
						current.Value.Properties = ((CVideoTransformFilterInherit)cMediaFilter).GetOutputProperties();
					}
				}
				return cMediaFilter;
			}
		}
	}
}
