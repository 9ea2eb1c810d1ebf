/*
 * Translates job parameters and selected option collections into entries in the namedProperties
 * bag inherited from SubtitleConfiguration, which caption and subtitle processing reads later. The
 * constructor first calls the base constructor and creates a fresh message list. It then walks the
 * selections and hands each selected collection, by identifier, to one static handler, which
 * writes that collection's parameters into the same bag. Last, it walks the top-level parameters
 * and maps each recognised identifier to a property, turning some fixed display strings into
 * numeric codes. Because parameters are applied after collections, a top-level parameter that
 * targets the same property as a collection parameter replaces the collection's value.
 */
using System;
using System.Collections.Generic;

using Obratia.Dib;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender;

namespace Obratia.Soa.Facility.Transcoder.Model
{
	/// <summary>
	/// Adds no fields of its own; all translated settings land in the inherited namedProperties and
	/// messages members.
	/// </summary>
	class CiemConfiguration : SubtitleConfiguration
	{
		/// <summary>
		/// selections may be null because it is checked, but parameters is enumerated directly and
		/// so must not be null. Identifiers that match no branch are ignored without any message.
		/// </summary>
		public CiemConfiguration(IEnumerable<Obratia.Soa.Vocabulary.Parameter> parameters,
			IEnumerable<Obratia.Soa.Vocabulary.Selection> selections,
			IEnumerable<ParameterSetCollection> parameterSetCollections) : base(parameters, selections, parameterSetCollections)
		{
			// List to track results of parameter translation
			messages = new MessageList();

			// A null selection list skips the whole collection pass and leaves only the parameter
			// pass.
			if (selections != null)
			{
				// Check all selections for types that needs to be added to any specific namedProperty objects
				foreach (Selection selection in selections)
				{
					// A selection with no collection chosen contributes nothing and is skipped.
					Collection c = selection.SelectedCollection;
					if (c == null) continue;

					// Check for retiming options
					if(c.Identifier == Vocabulary.ClosedCaptionRetimingCollection)
					{
						// Each handler receives the shared namedProperties, so all collections and
						// parameters accumulate into one bag. Only the first matching identifier
						// in this chain runs, and any other collection identifier is ignored.
						ProcessClosedCaptionRetimeCollection(c, namedProperties);
					}
					// Check for closed captions frame rate
					else if(c.Identifier == Vocabulary.ClosedCaptionFrameRateOutputCollection)
					{
						ProcessClosedCaptionFrameRateCollection(c, namedProperties);
					}
					// Check for subtitle styling options
					else if(c.Identifier == Vocabulary.SubtitleStyleCollection)
					{
						ProcessSubtitleStyleCollection(c, namedProperties);
					}
					else if (c.Identifier == LocalGuids.TeletextOptionsCollection)
					{
						ProcessTeletextOptionsCollection(c, namedProperties);
					}
					else if (c.Identifier == LocalGuids.XdsOptionsCollection)
					{
						ProcessXdsOptionsCollection(c, namedProperties);
					}
				}
			}

			// This loop runs after the collection pass. For example, if SubtitleStyleCollection
			// set Subtitle.OverlayWidth to 720 and a top-level SubtitleWidthParam of 1280 is also
			// present, the bag ends up with 1280.
			foreach (Obratia.Soa.Vocabulary.Parameter param in parameters)
			{
				// The else-if chain means each parameter sets at most one property. Each branch
				// reads the value with the type its property expects (bool, int, string or
				// double).
				if(param.Identifier == Vocabulary.UseCaptionsForOutputParam)
				{
					// Use captions for output
					namedProperties.SetProperty(PropertyName.Create("UseCaptionsForOutput"), param.GetValueAs<bool>());
				}
				// experimental restriction
				else if (param.Identifier == Vocabulary.RestrictedIdentifier)
				{
					namedProperties.SetProperty(PropertyName.Create("Restricted"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == Vocabulary.SubtitleSourceCharacterSetParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleSourceEncoding, param.GetValueAs<string>());
				}
				else if (param.Identifier == Vocabulary.SubtitleCaptionChannelParam)
				{
					// For this combo box list of items, the property it effects has type int
					int channel = 0;
					// channel starts at 0 and is always overwritten through ref. For example,
					// "CC3" gives 2, "Service 2" gives 11, and a string that matches no name and
					// is not an integer gives 0.
					ParseSubtitleCaptionChannelValue(param.GetValueAs<string>(), ref channel);                    
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleCaptionChannel, channel);
				}
				else if (param.Identifier == Vocabulary.SubtitleDvbColorDepthParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbColorDepth, param.GetValueAs<int>());
				}
				else if (param.Identifier == Vocabulary.SubtitleDvbPageNumberParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbPageNumber, param.GetValueAs<int>());
				}
				else if (param.Identifier == LocalGuids.SubtitleDvbAncillaryPageNumberParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbAncillaryPageNumber, param.GetValueAs<int>());
				}
				else if (param.Identifier == LocalGuids.SubtitleDvbTypeParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleDvbType, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleProfileParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTtmlProfile, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleLanguageTagParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleLanguageTag, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleLanguageCodeParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleLanguageCode, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleDisplayStandardParam)
				{
					// Only the exact strings "Open Subtitling" (stored as 0) and "Teletext Level
					// 1" (stored as 1) set the display standard. The comparison is case-sensitive,
					// and any other value, including null, leaves the property unset. The value is
					// stored as a byte rather than an int.
					string value = param.GetValueAs<string>();
					if (value == "Open Subtitling")
					{
						// open subtitling mode
						namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextDisplayStandard, (byte)0);
					}
					if (value == "Teletext Level 1")
					{
						namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextDisplayStandard, (byte)1);
					}
				}
				else if (param.Identifier == LocalGuids.SubtitleDoubleHeightModeParam)
				{
					// ProcessTeletextOptionsCollection sets the same property, and this top-level
					// value overrides it when both are present.
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextHeight, param.GetValueAs<bool>());
				}
				else if (param.Identifier == Vocabulary.SubtitleWidthParam)
				{
					// ProcessSubtitleStyleCollection writes this same key, and the later top-level
					// write wins.
					namedProperties.SetProperty(PropertyName.Create("Subtitle.OverlayWidth"), param.GetValueAs<int>());
				}
				else if (param.Identifier == Vocabulary.SubtitleHeightParam)
				{
					// Shares its key with the style collection handler in the same way as the
					// width above.
					namedProperties.SetProperty(PropertyName.Create("Subtitle.OverlayHeight"), param.GetValueAs<int>());
				}
				else if (param.Identifier == Vocabulary.TimeCodeParam)
				{
					// Closed Caption Time and Frame Rate
					namedProperties.SetProperty(PropertyName.Create("Container.TimeCode"), param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleVttTimestampMapParam)
				{
					// The timestamp map string is passed through unchanged, with no parsing or
					// checking here.
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleWebVttTimestampMap, param.GetValueAs<string>());
				}
				else if(param.Identifier == Vocabulary.Language)
				{
					// Language for different caption types
					namedProperties.SetProperty(PropertyName.Create("subtitle.stream_language"), param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.CaptionWideModeParam)
				{
					// Wide mode for CEA708 captions
					namedProperties.SetProperty(MetadataProperty.C608ToC708MetadataTranslator.Encode708WideMode, param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleTtmlTimeModeParam)
				{
					// The time expression mode is stored as its raw string, not converted to a
					// code.
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.TtmlTimeExpressionMode, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleTtmlIncludeFrameRateParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.TtmlForceIncludeFrameRate, param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleNormalizeColorsParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleNormalizeColors, param.GetValueAs<bool>());
				}
			}
		}		
		/// <summary>
		/// Maps retiming options into the bag. The start, offset and ripple time codes are read as
		/// TimeCode and stored as strings through ToString. The negative offset and ripple flags
		/// are stored as separate booleans, not folded into the time values.
		/// </summary>
		public static void ProcessClosedCaptionRetimeCollection(Collection collection, CProperties namedProperties)
		{
			foreach(Obratia.Soa.Vocabulary.Parameter param in collection.Parameters)
			{
				if(param.Identifier == Vocabulary.ClosedCaptionRetimeRateParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionRetimeRate, param.GetValueAs<double>());
				}
				else if(param.Identifier == Vocabulary.ClosedCaptionRetimeStartTimeParam)
				{
					// The property stores the string form of the time code, so whatever reads it
					// must parse that text format.
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionRetimeStartTime, param.GetValueAs<Obratia.Soa.Media.TimeCode>().ToString());
				}
				else if(param.Identifier == Vocabulary.ClosedCaptionRetimeOffsetParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionOffsetTime, param.GetValueAs<Obratia.Soa.Media.TimeCode>().ToString());
				}
				else if(param.Identifier == Vocabulary.ClosedCaptionNegativeOffsetParam)
				{
					namedProperties.SetProperty(PropertyName.Create("CaptionNegativeOffset"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == Vocabulary.ClosedCaptionStartingTimecode)
				{
					// value starts at 1, so any mode string other than the three known ones,
					// including null, behaves like "First Frame of Input". For example, "Nearest
					// Hour to Zero" gives 2 and "Specified" gives 1.
					string mode = param.GetValueAs<string>();
					int value = 1;	// default to first frame
					if (mode == "Specified Timecode")
					{
						value = 0;
					}
					else if (mode == "First Frame of Input")
					{
						value = 1;
					}
					else if (mode == "Nearest Hour to Zero")
					{
						value = 2;
					}
					// Set whenever the mode parameter is present, even when the string was not
					// recognised.
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.StartingTimecodeMode, value);
				}
				else if (param.Identifier == Vocabulary.ClosedCaptionSpecifiedStartingTimecode)
				{
					// Only meaningful together with mode 0, but it is stored regardless of which
					// mode was chosen.
					namedProperties.SetProperty(PropertyName.Create("SpecifiedStartingTimecode"), param.GetValueAs<Obratia.Soa.Media.TimeCode>().ToString());
				}
				else if (param.Identifier == LocalGuids.CaptionRippleTimecodeParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionRippleTimecode, param.GetValueAs<Obratia.Soa.Media.TimeCode>().ToString());
				}
				else if (param.Identifier == LocalGuids.CaptionNegativeRippleParam)
				{
					namedProperties.SetProperty(PropertyName.Create("CaptionNegativeRipple"), param.GetValueAs<bool>());
				}
			}
		}
		/// <summary>
		/// Copies the output frame rate as a double and the drop-frame flag as a bool. Other
		/// parameters in the collection are ignored.
		/// </summary>
		public static void ProcessClosedCaptionFrameRateCollection(Collection collection, CProperties namedProperties)
		{
			foreach (Obratia.Soa.Vocabulary.Parameter param in collection.Parameters)
			{
				if(param.Identifier == Vocabulary.ClosedCaptionFrameRateOutputParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionOutputFrameRate, param.GetValueAs<double>());
				}
				else if(param.Identifier == Vocabulary.ClosedCaptionDropFrameOutputParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.CaptionOutputDropFrame, param.GetValueAs<bool>());
				}
			}		
		}
		/// <summary>
		/// Copies styling parameters one-to-one into the bag. Colours, padding type and override
		/// mode stay as strings, while sizes, margins, scales, opacities and shadow geometry are
		/// read as doubles. Some entries use CodeBook keys and others use plain names made with
		/// PropertyName.Create. A parameter that appears more than once is simply written again.
		/// </summary>
		public static void ProcessSubtitleStyleCollection(Collection collection, CProperties namedProperties)
		{
			foreach (Obratia.Soa.Vocabulary.Parameter param in collection.Parameters)
			{
				if (param.Identifier == Vocabulary.SubtitleFontParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringFontFamily, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleStringSecondaryFontParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringFontFamilySecondary, param.GetValueAs<string>());
				}
				else if (param.Identifier == Vocabulary.SubtitleForegroundColorEnabledParam)
				{
					namedProperties.SetProperty(PropertyName.Create("Subtitle.ForegroundEnabled"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == Vocabulary.SubtitleForegroundColorParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringForegroundColor, param.GetValueAs<string>());
				}
				else if (param.Identifier == Vocabulary.SubtitleOutlineEnabledParam)
				{
					namedProperties.SetProperty(PropertyName.Create("Subtitle.OutlineEnabled"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == Vocabulary.SubtitleOutlineColorParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringOutlineColor, param.GetValueAs<string>());
				}
				else if (param.Identifier == Vocabulary.SubtitleOutlineSizeParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringOutlineSize, param.GetValueAs<double>());
				}
				else if (param.Identifier == Vocabulary.SubtitleWidthParam)
				{
					// The same keys are written by the constructor's parameter pass, which runs
					// later and takes precedence.
					namedProperties.SetProperty(PropertyName.Create("Subtitle.OverlayWidth"), param.GetValueAs<int>());
				}
				else if (param.Identifier == Vocabulary.SubtitleHeightParam)
				{
					namedProperties.SetProperty(PropertyName.Create("Subtitle.OverlayHeight"), param.GetValueAs<int>());
				}
				else if (param.Identifier == Vocabulary.SubtitleBackgroundColorEnabledParam)
				{
					namedProperties.SetProperty(PropertyName.Create("Subtitle.BackgroundEnabled"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleBackgroundPaddingTypeParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringBackgroundPaddingType, param.GetValueAs<string>());
				}
				else if (param.Identifier == Vocabulary.SubtitleBackgroundColorParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringBackgroundColor, param.GetValueAs<string>());
				}
				else if (param.Identifier == Vocabulary.SubtitleBackgroundOpacityParam)
				{
					namedProperties.SetProperty(PropertyName.Create("Subtitle.BackgroundOpacity"), param.GetValueAs<double>());
				}
				else if (param.Identifier == Vocabulary.SubtitleMarginLeftParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginLeft, param.GetValueAs<double>());
				}
				else if (param.Identifier == Vocabulary.SubtitleMarginRightParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginRight, param.GetValueAs<double>());
				}
				else if (param.Identifier == Vocabulary.SubtitleMarginTopParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginTop, param.GetValueAs<double>());
				}
				else if (param.Identifier == Vocabulary.SubtitleMarginBottomParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionMarginBottom, param.GetValueAs<double>());
				}
				else if (param.Identifier == Vocabulary.SubtitleFontScaleParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionFontScale, param.GetValueAs<double>());
				}
				else if (param.Identifier == LocalGuids.SubtitleFontUnitParam)
				{
					// The font unit is stored under a plain name as a string, separate from the
					// font scale number.
					namedProperties.SetProperty(PropertyName.Create("FontUnit"), param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleStringSecondaryFontScaleParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleRegionFontScaleSecondary, param.GetValueAs<double>());
				}
				else if (param.Identifier == LocalGuids.SubtitleStringSecondaryFontUnitParam)
				{
					namedProperties.SetProperty(PropertyName.Create("FontUnitSecondary"), param.GetValueAs<string>());
				}
				else if (param.Identifier == Vocabulary.SubtitleForceBoldParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringForceBold, param.GetValueAs<bool>());
				}
				else if (param.Identifier == Vocabulary.SubtitleDropShadowEnableParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadow, param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleStringDropShadowColor)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowColor, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleStringDropShadowOpacity)
				{
					// Shadow opacity uses a created key, while the other drop shadow settings use
					// CodeBook keys.
					namedProperties.SetProperty(PropertyName.Create("subtitle.drop_shadow.opacity"), param.GetValueAs<double>());
				}
				else if (param.Identifier == LocalGuids.SubtitleStringDropShadowAngle)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowAngle, param.GetValueAs<double>());
				}
				else if (param.Identifier == LocalGuids.SubtitleStringDropShadowDistance)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowDistance, param.GetValueAs<double>());
				}
				else if (param.Identifier == LocalGuids.SubtitleStringDropShadowBlurRadius)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringDropShadowBlurRadius, param.GetValueAs<double>());
				}
				else if (param.Identifier == LocalGuids.SubtitleSnapToTopParam)
				{
					namedProperties.SetProperty(PropertyName.Create("subtitle.snap_top"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleSnapToBottomParam)
				{
					namedProperties.SetProperty(PropertyName.Create("subtitle.snap_bottom"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleBackgroundOverrideModeParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleStringBackgroundColorOverrideMode, param.GetValueAs<string>());
				}
			}
		}
		/// <summary>
		/// Copies teletext line numbers and page as ints, and turns the filler type and national
		/// option display strings into integer codes. The language tag and double height entries
		/// here share keys with top-level parameters, which the constructor applies afterwards.
		/// </summary>
		public static void ProcessTeletextOptionsCollection(Collection collection, CProperties namedProperties)
		{
			foreach(Obratia.Soa.Vocabulary.Parameter param in collection.Parameters)
			{
				if (param.Identifier == LocalGuids.SubtitleVancLineF1Param)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVancLine1, param.GetValueAs<int>());
				}
				else if (param.Identifier == LocalGuids.SubtitleVancLineF2Param)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVancLine2, param.GetValueAs<int>());
				}
				else if (param.Identifier == LocalGuids.SubtitleVbiLineF1Param)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVbiLine1, param.GetValueAs<int>());
				}
				else if (param.Identifier == LocalGuids.SubtitleVbiLineF2Param)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextVbiLine2, param.GetValueAs<int>());
				}
				else if (param.Identifier == LocalGuids.SubtitleTeletextFillerTypeParam)
				{
					// 0 is the code for any filler string other than the two listed below. For
					// example, "Null Page Headers" gives 1 and "None (no filler)" gives 2.
					int value = 0;
					string fillType = param.GetValueAs<string>();
					if (fillType == "Null Page Headers")
					{
						value = 1;
					}
					else if (fillType == "None (no filler)")
					{
						value = 2;
					}
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextFillType, value);
				}
				else if (param.Identifier == LocalGuids.SubtitleTeletextNationalOptionParam)
				{
					// Unrecognised countries, including null, keep 0. The codes are not in list
					// order: German 1, Italian 3, French 4, Portuguese/Spanish 5.
					int value = 0;
					string countryType = param.GetValueAs<string>();
					if (countryType == "Portuguese/Spanish")
					{
						value = 5;
					}
					else if (countryType == "German")
					{
						value = 1;
					}
					else if (countryType == "Italian")
					{
						value = 3;
					}
					else if (countryType == "French")
					{
						value = 4;
					}
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextNationalOption, value);
				}
				else if (param.Identifier == LocalGuids.SubtitleLanguageTagParam)
				{
					// Overwritten if a top-level SubtitleLanguageTagParam is also supplied.
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleLanguageTag, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleDoubleHeightModeParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextHeight, param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleOutputChannelParam)
				{
					// SubtitleOutputChannelParam is stored as the teletext page number.
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.SubtitleTeletextPage, param.GetValueAs<int>());
				}
			}
		}
		/// <summary>
		/// Copies rating, V-chip flags and CGMS settings into the bag. Only the program name and
		/// the CGMS value depend on the parameter's Enabled flag; every other entry here is written
		/// whatever its Enabled state.
		/// </summary>
		public static void ProcessXdsOptionsCollection(Collection collection, CProperties namedProperties)
		{
			foreach(Obratia.Soa.Vocabulary.Parameter param in collection.Parameters)
			{
				if (param.Identifier == LocalGuids.SubtitleXdsRatingParam)
				{
					namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.XdsRating, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleVchipVParam)
				{
					namedProperties.SetProperty(PropertyName.Create("vchip.v"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleVchipSParam)
				{
					namedProperties.SetProperty(PropertyName.Create("vchip.s"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleVchipLParam)
				{
					namedProperties.SetProperty(PropertyName.Create("vchip.l"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleVchipDParam)
				{
					namedProperties.SetProperty(PropertyName.Create("vchip.d"), param.GetValueAs<bool>());
				}
				else if (param.Identifier == LocalGuids.SubtitleXdsProgramNameParam)
				{
					// A disabled program name leaves the property unset instead of storing an
					// empty or default value.
					if (param.Enabled)
						namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.XdsProgramName, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleXdsCgmsParam)
				{                    
					// The CGMS value follows the same rule and is skipped when disabled. The APS
					// and ASB entries below are written regardless.
					if(param.Enabled)
						namedProperties.SetProperty(CodeBookProperty.CiemAnalyzer.XdsCgms, param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleXdsCgmsApsParam)
				{
					namedProperties.SetProperty(PropertyName.Create("xds.cgms.aps"), param.GetValueAs<string>());
				}
				else if (param.Identifier == LocalGuids.SubtitleXdsCgmsAsbParam)
				{
					namedProperties.SetProperty(PropertyName.Create("xds.cgms.asb"), param.GetValueAs<bool>());
				}
			}
		}

		/// <summary>
		/// Every path assigns channel, so its incoming value never survives. Named entries match
		/// exactly and case-sensitively: CC1 to CC4 give 0 to 3, Service 1 to 6 give 10 to 15, and
		/// the Teletext names give their page number, for example 888. Any other text is parsed as
		/// a decimal integer, so "7" gives 7.
		/// </summary>
		public static void ParseSubtitleCaptionChannelValue(string param, ref int channel)
		{
			if (param == "CC1")
			{
				channel = 0;
			}
			else if (param == "CC2")
			{
				channel = 1;
			}
			else if (param == "CC3")
			{
				channel = 2;
			}
			else if (param == "CC4")
			{
				channel = 3;
			}
			else if (param == "Service 1")
			{
				channel = 10;
			}
			else if (param == "Service 2")
			{
				channel = 11;
			}
			else if (param == "Service 3")
			{
				channel = 12;
			}
			else if (param == "Service 4")
			{
				channel = 13;
			}
			else if (param == "Service 5")
			{
				channel = 14;
			}
			else if (param == "Service 6")
			{
				channel = 15;
			}
			else if (param == "Teletext 801")
			{
				channel = 801;
			}
			else if (param == "Teletext 802")
			{
				channel = 802;
			}
			else if (param == "Teletext 888")
			{
				channel = 888;
			}
			else if (param == "Teletext 889")
			{
				channel = 889;
			}
			else
			{
				// Int32.Parse throws on null (ArgumentNullException), on non-numeric text such as
				// "CC5" (FormatException) and on values beyond int range such as "99999999999"
				// (OverflowException). All of these are caught and give 0, so CC5 silently becomes
				// CC1.
				try
				{
					// Parse uses the current culture and accepts surrounding whitespace and a
					// sign, so " -3" gives -3.
					channel = Int32.Parse(param);
				}
				catch(Exception)
				{
					// Something failed, default to the first option
					channel = 0;
				}

			}
		}
	}
}
