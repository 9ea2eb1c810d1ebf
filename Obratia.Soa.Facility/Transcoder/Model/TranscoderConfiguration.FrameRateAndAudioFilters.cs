/*
 * Translates filter choices from the vocabulary model into named converter and analyzer
 * properties, and copies stored property sets onto media filters. The static Process methods read
 * a Parameter or Filter, match collection and parameter identifiers, and write integer, boolean,
 * float or string values into the CProperties objects passed in; they keep no state of their own.
 * The instance Set methods hand a property set held by the configuration to a CMediaFilter through
 * SetProperties, so values reach a filter only when one of them is called. The private enums
 * supply the integer codes written into some of those properties.
 */
using System;
using System.Linq;
using Obratia.Dib;
using Obratia.Soa.Vocabulary;
using static System.String;
using Collection = Obratia.Soa.Vocabulary.Collection;

namespace Obratia.Soa.Facility.Transcoder.Model
{
	using static Capability;

	public abstract partial class TranscoderConfiguration 
	{

		protected enum LutConversionTypeEnum
		{
			BT601ToRGB,
			BT709ToRGB,
			BT2020toRGB,
			AutoDetect,
			BT601ToRGB_Studio,
			BT709ToRGB_Studio,
			BT2020toRGB_Studio
		};
		
		private enum DeinterlaceMode
		{
			None,FieldDecimation,FieldSeparation,FieldInterpolation,InverseTelecine,MotionAdaptive,AdvancedMotionAdaptive,ZeroMotionCompensated,MotionCompensated,InverseTelecineUserConfiguredE,Blend,Weston3Field,Yadif
		};
		
		private enum InterlaceMode
		{
			None,Reinterlace,Subsampling,FilteredSubSampling,MotionAdaptive
		};

		private enum TelecinePatternMode
		{
			None,Telecine3232,Telecine3322
		}

		
		private enum InterpolationMode
		{
			None, NearestPixel, Interlace, Telecine, WeightedAverage, MotionCompensated
		}

		public class InitInfo 
		{
			public TranscoderType transcoderType;
			public string mxpaPath;
		}

		/// <summary>
		/// Maps a reinterlace choice onto two integer properties, an interlace mode and a telecine
		/// pattern, using the ordinal values of the private enums. The telecine choices switch
		/// interlacing off (None, 0) and pick pattern 1 or 2; every other choice leaves the pattern
		/// at None (0). For example, FilteredSubsampling writes interlace mode 3 and pattern 0.
		/// </summary>
		public static void ProcessReinterlacedMode (Parameter parameter, CProperties namedProperties) 
		{
			ReinterlaceMode mode = parameter.Parse<ReinterlaceMode>();

			InterlaceMode iMode;
			TelecinePatternMode tcMode = TelecinePatternMode.None;

			switch (mode)
			{
				case (ReinterlaceMode.FilteredSubsampling):
					iMode = InterlaceMode.FilteredSubSampling;
					break;

				case ReinterlaceMode.MotionAdaptive:
					iMode = InterlaceMode.MotionAdaptive;
					break;

				case ReinterlaceMode.Telecine3232:
					tcMode = TelecinePatternMode.Telecine3232;
					iMode = InterlaceMode.None;
					break;

				case ReinterlaceMode.Telecine3322:
					tcMode = TelecinePatternMode.Telecine3322;
					iMode = InterlaceMode.None;
					break;

				// Any reinterlace value not listed above falls here and writes Subsampling, 2.
				default:
					iMode = InterlaceMode.Subsampling;
					break;
			}
			 
			// Both properties are written on every call, so values from an earlier call are
			// replaced.
			namedProperties.SetProperty(CodeBookProperty.VplConverter.UserIntToIntInterlaceMode, (int)iMode);
			namedProperties.SetProperty(CodeBookProperty.VplConverter.UserTelecinePattern, (int)tcMode);

		} 
 
		/// <summary>
		/// Acts only on the two selections named below and ignores the rest. The selected
		/// collection decides whether frame-rate auto-detection is on and which interpolation code
		/// is written; the codes follow InterpolationMode: none 0, nearest 1, blend 4
		/// (WeightedAverage), motion compensated 5. If both named selections are present, the one
		/// later in Selections overwrites the shared properties. A collection matching none of the
		/// five identifiers writes nothing.
		/// </summary>
		public static void ProcessFrameRateChangesFilter(Filter filter, CProperties namedProperties, CProperties mplProperties)
		{
            foreach (var selection in filter.Selections)
			{
                if (selection.Name == "Conversion Method" || selection.Name == "Rules for interlaced input to interlaced output")
				{
					var collection = selection.SelectedCollection;
					
					if (collection.Identifier == Vocabulary.AutomaticCollection)
					{   
						// Auto-detection runs with interpolation code 0; only the quality level is
						// taken from the user, as the int value of the parsed GoodBestBetter.
						namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectFrameRateConversion, true);
						namedProperties.SetProperty(CodeBookProperty.VplConverter.UserInterpolationModeChoice, 0);
						foreach (var param in collection.Parameters)
						{
							if (param.Identifier == Vocabulary.SpeedQualityParam)
							{
								namedProperties.SetProperty(CodeBookProperty.VplConverter.UserAutoDetectFRConversionQualityLevel, (int)param.Parse<GoodBestBetter>());
							}
						}
					}
					else if (collection.Identifier == Vocabulary.NoneCollection)
					{
						namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectFrameRateConversion, false);
						namedProperties.SetProperty(CodeBookProperty.VplConverter.UserInterpolationModeChoice, 0);
						// Keeping the original frames is flagged in both property sets, the named
						// set and the one passed as mplProperties.
						namedProperties.SetProperty(CodeBookProperty.OpenCLConverter.UseOriginalFrames, true);
						mplProperties.SetProperty(CodeBookProperty.MplConverter.UseOriginalFramesMode, true);
					}
					else if (collection.Identifier == Vocabulary.NearestNeighborCollection)
					{
						namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectFrameRateConversion, false);
						namedProperties.SetProperty(CodeBookProperty.VplConverter.UserInterpolationModeChoice, 1);
					}
					else if (collection.Identifier == Vocabulary.BlendFramesCollection)
					{
						namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectFrameRateConversion, false);
						// Blending uses code 4, WeightedAverage, and the snap threshold parameter,
						// if present, is written as an int.
						namedProperties.SetProperty(CodeBookProperty.VplConverter.UserInterpolationModeChoice, 4);
						foreach (var param in collection.Parameters)
						{
							if (param.Identifier == Vocabulary.SnapFrameParam)
							{
								namedProperties.SetProperty(CodeBookProperty.VplConverter.UserSnapFrameThreshold, (int)param.Value);
							}
						}
					}
					else if (collection.Identifier == Vocabulary.MotionCompensatedCollection)
					{
						namedProperties.SetProperty(CodeBookProperty.VplConverter.AutoDetectFrameRateConversion, false);
						// MotionCompensated is 5 in InterpolationMode.
						namedProperties.SetProperty(CodeBookProperty.VplConverter.UserInterpolationModeChoice, (int)InterpolationMode.MotionCompensated);
					}
				}
			}
		}

		/// <summary>
		/// Reads the fade-in and fade-out parameters as floats from the filter treated as a
		/// collection; either may be absent, leaving its property unset. Any exception, including
		/// the one raised when the filter is not a Collection and the parameter list is null, is
		/// absorbed, and properties already set stay set.
		/// </summary>
		public static void ProcessAudioFadeInFadeOutFilter(Filter filter, CProperties audioFilterProperties)
		{
			try
			{
				var collection = filter as Collection;
				var parameters = collection?.Parameters;

				foreach (var param in parameters)
				{
					if (param.Identifier == Vocabulary.OverlayFadeInParam)
					{
						var fadeIn = param.GetValueAs<float>();
						audioFilterProperties.SetProperty(CodeBookProperty.CrossFadeConverter.FadeIn, fadeIn);
					}
					if (param.Identifier == Vocabulary.OverlayFadeOutParam)
					{
						var fadeOut = param.GetValueAs<float>();
						audioFilterProperties.SetProperty(CodeBookProperty.CrossFadeConverter.FadeOut, fadeOut);
					}
				}
			}
			catch (System.Exception)
			{
			}
		}
		
		/// <summary>
		/// Reads the selection carrying the watermarking method. Only the SNAP collection gets
		/// nested handling: its first parameter selection chooses between a metadata file path and
		/// metadata entries given inline. License, audience license and report path are then read
		/// from the method's collection whichever it is. Any exception ends processing silently,
		/// keeping values set before it.
		/// </summary>
		public static void ProcessKantarWatermarkFilter(Filter filter, CProperties kantarWatermarkFilterProperties)
		{
			try
			{
				var watermarkingMethod = filter.Selections.FirstOrDefault(s => s.Identifier == Vocabulary.KanterWatermarkingMethod);

				if (watermarkingMethod.SelectedCollection.Identifier == Vocabulary.KantarWatermarkCollectionSNAP)
				{
					// Only the first parameter selection of the SNAP collection is consulted.
					var collectionSnap = watermarkingMethod.SelectedCollection.ParameterSelections.FirstOrDefault();

					if (collectionSnap.SelectedCollection.Identifier == Vocabulary.KantarWatermarkMetadataFile)
					{
						var collection = collectionSnap.SelectedCollection;
						// The metadata file property is written only when that parameter exists.
						var parameter = collection.Parameters.FirstOrDefault(p => p.Identifier == Vocabulary.KantarWatermarkMetadataFileParameter);
						if (parameter != null)
						{
							var parameterValue = parameter.GetValueAs<string>();

							kantarWatermarkFilterProperties.SetProperty(CodeBookProperty.KantarWatermarkConverter.MetadataFile, parameterValue);
						}
					} 

					if (collectionSnap.SelectedCollection.Identifier == Vocabulary.KantarWatermarkMetadataEntry)
					{
						var collection = collectionSnap.SelectedCollection;

						foreach (var param in collection.Parameters)
						{
							if (param.Identifier == Vocabulary.KantarWatermarkUniqueIDParameter)
							{
								var uniqueContentIDValue = param.GetValueAs<string>();
								kantarWatermarkFilterProperties.SetProperty(CodeBookProperty.KantarWatermarkConverter.UniqueContentId, uniqueContentIDValue);
							}
							else if (param.Identifier == Vocabulary.KantarWatermarkChannelNameParameter)
							{
								var channelNameValue = param.GetValueAs<string>();
								kantarWatermarkFilterProperties.SetProperty(CodeBookProperty.KantarWatermarkConverter.ChannelName , channelNameValue);
							} 
							else if (param.Identifier == Vocabulary.KantarWatermarkReportPath)
							{
								var reportPath = param.GetValueAs<string>();
								kantarWatermarkFilterProperties.SetProperty(CodeBookProperty.KantarWatermarkConverter.ReportPath , reportPath);
							} 
						}

						// Custom metadata values are keyed by their position within a parameter
						// set.
						foreach (var paramSetCollection in collection.ParameterSetCollections)
						{
							if (paramSetCollection.Identifier == Vocabulary.KantarWatermarkCustomMetadataSetCollection) 
							{
								foreach (var paramSet in paramSetCollection.ParameterSets) 
								{
									// The index restarts at 0 for each parameter set, so with two
									// sets of three values the keys for indices 0 to 2 end up
									// holding the second set's values.
									for (int i = 0; i < paramSet.Parameters.Count(); i++) 
									{
										kantarWatermarkFilterProperties.SetProperty(CodeBookProperty.KantarWatermarkConverter.GetMetadata(i),paramSet.Parameters[i].ValueString);
									} 
								}
							} 
						}
					}

				}

				// A report path read here is written after any one set in the entry loop above, so
				// it replaces that value.
				foreach (var param in watermarkingMethod.SelectedCollection.Parameters) 
				{
					if (param.Identifier == Vocabulary.KantarWatermarkLicense) 
					{
						var licenseValue = param.GetValueAs<string>();

						kantarWatermarkFilterProperties.SetProperty(CodeBookProperty.KantarWatermarkConverter.LicensePath,	licenseValue);
					}
					else if (param.Identifier == Vocabulary.KantarWatermarkAudienceLicense) 
					{
						var audienceLicenseValue = param.GetValueAs<string>();

						kantarWatermarkFilterProperties.SetProperty(CodeBookProperty.KantarWatermarkConverter.AudienceLicensePath, audienceLicenseValue);
					}
					else if (param.Identifier == Vocabulary.KantarWatermarkReportPath)
					{
						var reportPath = param.GetValueAs<string>();

						kantarWatermarkFilterProperties.SetProperty(CodeBookProperty.KantarWatermarkConverter.ReportPath, reportPath);
					} 

				}
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Pushes the watermark property set held by this configuration onto the given filter.
		/// </summary>
		public void SetKantarWatermarkFilterProperties(CMediaFilter filter)
		{
			SetKantarFilterProperties(filter, this.kantarWatermarkFilterProperties);
		}

		/// <summary>
		/// Pushes the audio offset property set held by this configuration onto the given filter.
		/// </summary>
		public void SetAudioOffsetFilterProperties(CMediaFilter filter)
		{
			SetAudioOffsetProperties(filter, this.audioOffsetFilterProperties);
		}

		/// <summary>
		/// Maps the analyzer parameters of a collection filter: the channel is parsed as an
		/// AudioChannel and written as its int value, while device, codec and distributor values
		/// are cast to string. The vendor and system version parameters are not read; fixed values
		/// are written in their place. As in the fade filter, a non-collection filter or any
		/// failure ends processing silently.
		/// </summary>
		public static void ProcessNielsenId3Filter(Filter filter, CProperties nielsenFilterProperties)
		{
			try 
			{
				var collection = filter as Collection;
				var parameters = collection?.Parameters;

				foreach (var param in parameters)
				{
					if (param.Identifier == Vocabulary.NielsenId3ChannelParam)
					{
						var parsedParameter = param.Parse<AudioChannel>();
						nielsenFilterProperties.SetProperty(CodeBookProperty.NielsenWatermarkAnalyzer.Channel, (int)parsedParameter);
					}
					else if (param.Identifier == Vocabulary.NielsenId3DeviceIdParam)
					{
						nielsenFilterProperties.SetProperty(CodeBookProperty.NielsenWatermarkAnalyzer.DeviceId, (string)param.Value);
					}
					else if (param.Identifier == Vocabulary.NielsenId3AudioCodecParam)
					{
						nielsenFilterProperties.SetProperty(CodeBookProperty.NielsenWatermarkAnalyzer.AudioCodec, (string)param.Value);
					}
					else if (param.Identifier == Vocabulary.NielsenId3DistributorIdParam)
					{
						nielsenFilterProperties.SetProperty(CodeBookProperty.NielsenWatermarkAnalyzer.DistributorId, (string)param.Value);
					}
					else if (param.Identifier == Vocabulary.NielsenId3VendorIdParam)
					{
						// nielsen has their own Vendor Id! it cannot be changed though
					} 
					else if (param.Identifier == Vocabulary.NielsenId3SystemVersionParam)
					{
						// nielsen has their own Vantage SystemVersion! it cannot be changed though!
					}

                    // Written inside the loop on every pass, so both properties are set whenever
                    // the collection has at least one parameter and are left unset when it has
                    // none.
                    nielsenFilterProperties.SetProperty(CodeBookProperty.NielsenWatermarkAnalyzer.VendorId, "514");
                    nielsenFilterProperties.SetProperty(CodeBookProperty.NielsenWatermarkAnalyzer.SystemVersion, VantageVersion.CurrentVantageVersion());
                }
			}
			catch(System.Exception)
			{
			}		
		}
 
		/// <summary>
		/// Pushes the analyzer property set held by this configuration onto the given filter.
		/// </summary>
		public void SetNielsenId3FilterProperties(CMediaFilter filter)
		{
			SetFilterProperties(filter, this.nielsenId3FilterProperties);			
		}

		/// <summary>
		/// This helper and the two below it behave the same, handing the whole property set to the
		/// filter in one call.
		/// </summary>
		public void SetFilterProperties (CMediaFilter filter, CProperties dictionary) 
		{
			filter.SetProperties(dictionary);
		} 

		public void SetAudioOffsetProperties (CMediaFilter filter, CProperties dictionary) 
		{
			filter.SetProperties(dictionary);
		}

		public void SetKantarFilterProperties (CMediaFilter filter, CProperties dictionary) 
		{
			filter.SetProperties(dictionary);
		}
	}
}
