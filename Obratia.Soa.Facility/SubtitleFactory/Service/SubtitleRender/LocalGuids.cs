/*
 * Holds fixed Guid keys for the subtitle render code. First come identifiers for container writers
 * and readers, each followed by the identifier of the container it goes with. Then come keys for
 * subtitle and caption parameters, and last, keys for option collections. The static initializer
 * parses every key from a braced string literal when the class is first used, so each key has the
 * same value on every run. Guid equality is by value, so two separate parses of one literal
 * compare equal. A malformed literal would make Guid's constructor throw, which surfaces as a
 * TypeInitializationException on first access to any field.
 */
using System;

namespace Obratia.Soa.Facility.SubtitleFactory.Service.SubtitleRender
{
	internal class LocalGuids
	{
		/// <summary>
		/// In each writer pair the writer identifier comes first, followed by its container
		/// identifier; the MXF OP47, EBU STL and teletext VBI pairs all keep this order.
		/// </summary>
		public static Guid MxfOp47ContainerWriterIdentifier = new Guid("{33C5C89C-AB70-4214-B99A-24367CB7C8C1}");

		public static Guid MxfOp47ContainerIdentifier = new Guid("{79C1D5AC-167D-449F-9DE2-B77096338FD9}");

		public static Guid EbuStlContainerWriterIdentifier = new Guid("{76598E44-B55D-4707-AE8D-7C0D8968A7AA}");

		public static Guid EbuStlContainerIdentifier = new Guid("{42A6B4A2-0015-4151-8CBC-204045DB280F}");

		public static Guid TeletextVbiContainerWriterIdentifier = new Guid("{F8C8AB37-3D7D-47EF-BBB2-47966C938599}");

		public static Guid TeletextVbiContainerIdentifier = new Guid("{C2B554AC-D740-4511-AC85-CC6218000495}");

		/// <summary>
		/// From here through the Cheetah pair the entries are reader identifiers, each again
		/// followed by its container identifier.
		/// </summary>
		public static Guid DcpContainerReaderIdentifier = new Guid("{55794B47-FA59-4482-BC5B-6D849877F685}");

		public static Guid DcpContainerIdentifier = new Guid("{B003F9F7-D3FA-4075-BF9C-54E028D0DCA6}");

		public static Guid DvbContainerReaderIdentifier = new Guid("{22DB919B-C560-44C4-BF50-A25344AB2575}");

		public static Guid DvbContainerIdentifier = new Guid("{3EF99ACC-BEEA-426C-846D-FC30C72BB282}");

		/// <summary>
		/// The names are close, so pick by pairing: DvbTeletextContainerReaderIdentifier pairs with
		/// DvbTeletextReaderContainerIdentifier, and DvbTeletextContainerWriterIdentifier pairs
		/// with DvbTeletextContainerIdentifier. The two container keys hold different values, so
		/// swapping one for the other matches a different entry.
		/// </summary>
		public static Guid DvbTeletextContainerReaderIdentifier = new Guid("{9295AF45-28A8-498D-92B5-412A68E2655C}");

		public static Guid DvbTeletextReaderContainerIdentifier = new Guid("{C96CD7B2-ED26-4CB4-A638-A9CD6672F8A1}");

		public static Guid SpruceContainerReaderIdentifier = new Guid("{32FCC8F9-635B-47EE-93A6-FA8F98E59FB9}");

		public static Guid SpruceContainerIdentifier = new Guid("{6EE4E69B-0ED0-42E2-946B-C27B918654F7}");

		/// <summary>
		/// A writer pair placed among the readers; its container key is a separate value from
		/// DvbTeletextReaderContainerIdentifier above.
		/// </summary>
		public static Guid DvbTeletextContainerWriterIdentifier = new Guid("{69FD31DC-980A-4F64-965A-5DD96E917372}");

		public static Guid DvbTeletextContainerIdentifier = new Guid("{AE698E96-DF7D-4ADC-9EA0-BF8310C48EDC}");

		public static Guid ImfContainerReaderIdentifier = new Guid("{7A47F77C-5DDF-41BC-B3B9-13A7109D2497}");

		public static Guid ImfContainerIdentifier = new Guid("{98910795-A361-4764-B84E-6AAFAA0D20B1}");

		public static Guid CheetahContainerReaderIdentifier = new Guid("{B6FF4293-59A6-4F16-85BD-61874DAC36D7}");

		public static Guid CheetahContainerIdentifier = new Guid("{6B59F717-5B82-4975-91ED-F7B2D3D2B19A}");

		/// <summary>
		/// Parameter keys start here. Most carry a Param suffix, but CaptionSkipVideoData,
		/// TempFileGuid and the drop-shadow entries do not, so the suffix alone does not find every
		/// key in this group.
		/// </summary>
		public static Guid SubtitleProfileParam = new Guid("{411177AC-0578-457E-BAC7-8B1699E208D7}");

		public static Guid SubtitleLanguageTagParam = new Guid("{39EE216C-3565-481C-A61B-0173E200A965}");

		public static Guid SubtitleLanguageCodeParam = new Guid("{7C7C8DA3-7779-4E39-8EBF-DB265DA5136E}");

		public static Guid SubtitleDisplayStandardParam = new Guid("{7E261A0B-2E9F-4E27-8B72-5264FCA66D0C}");

		public static Guid SubtitleDoubleHeightModeParam = new Guid("{F833C9DE-82B8-4AAD-8750-27C38FE109CD}");

		/// <summary>
		/// Field 1 and field 2 each have their own key for VANC lines and again for VBI lines, so
		/// setting one field's line leaves the other unaddressed.
		/// </summary>
		public static Guid SubtitleVancLineF1Param = new Guid("{A532019A-E8A0-4803-BDEC-217BCF0EEAA4}");

		public static Guid SubtitleVancLineF2Param = new Guid("{DAF7D94E-AF71-401E-ADD6-67DEF21E1AD4}");

		public static Guid SubtitleVbiLineF1Param = new Guid("{095510BD-2C3E-46F2-8FA2-AEE6C163A4CB}");

		public static Guid SubtitleVbiLineF2Param = new Guid("{9281FF0D-E770-427C-A456-7DACBA7D62B0}");

		public static Guid SubtitleTeletextFillerTypeParam = new Guid("{A0BA2006-CA57-46BD-9068-7574705016E9}");

		public static Guid SubtitleTeletextNationalOptionParam = new Guid("{C2CAF339-44DA-4E2E-8B0A-4E290303446B}");

		public static Guid SubtitleOutputChannelParam = new Guid("{749D90E2-608F-4922-B0BB-90509513F6F0}");

		public static Guid SubtitleDvbAncillaryPageNumberParam = new Guid("{68CD2F14-0B58-470C-950A-6140783D1657}");

		public static Guid SubtitleXdsRatingParam = new Guid("{5C83510F-B7FB-4B24-878C-1835E9807A27}");

		/// <summary>
		/// The four V-chip keys are independent values, one per letter, with no shared base to
		/// derive them from.
		/// </summary>
		public static Guid SubtitleVchipVParam = new Guid("{2EC4707E-2568-4EA0-B08D-879353CA3B69}");

		public static Guid SubtitleVchipSParam = new Guid("{0D2BC4C2-4C15-401A-97F3-849ED4DF612E}");

		public static Guid SubtitleVchipLParam = new Guid("{AB3AC11B-19F9-4B57-8213-C25D4D14D495}");

		public static Guid SubtitleVchipDParam = new Guid("{D66BBC5A-9000-4DB7-89F1-9A2796CCFEFB}");

		public static Guid SubtitleXdsProgramNameParam = new Guid("{89FAAC19-B7D9-43C0-8C4B-5172737DDD91}");

		public static Guid SubtitleXdsCgmsParam = new Guid("{FDCDAC41-3AB6-4446-9906-6E157B146305}");

		public static Guid SubtitleXdsCgmsApsParam = new Guid("{7330B74F-0F4F-487D-A6B0-028D3ACC8925}");

		public static Guid SubtitleXdsCgmsAsbParam = new Guid("{402665EE-31F1-4BB6-BBE7-1A1669D4ADE8}");

		public static Guid SubtitleSnapToTopParam = new Guid("{06D0E1AA-1501-4507-B2FC-CAE01C540AD0}");

		public static Guid SubtitleSnapToBottomParam = new Guid("{EB56D120-F02A-46AB-9AFD-2F69B31AD1FC}");

		public static Guid SubtitleFrameRateParam = new Guid("{F7E9E14A-618E-4147-827D-CB3A3EF41D31}");

		public static Guid SubtitleVttTimestampMapParam = new Guid("{680EC480-5D9C-499B-83E0-EB3AEAB97BEF}");

		public static Guid CaptionWideModeParam = new Guid("{8010DAFE-B589-4D54-9390-55141330B978}");

		public static Guid CaptionSkipVideoData = new Guid("{C21DE326-E60D-4869-9D6D-E67B8CB850D7}");

		public static Guid SubtitleFontUnitParam = new Guid("{C198B23B-B0D6-49BE-965D-3370DA54145C}");

		public static Guid SubtitleBackgroundOverrideModeParam = new Guid("{C9450330-5B14-4936-92F8-E3EC0E4D6D64}");

		public static Guid SubtitleBackgroundPaddingTypeParam = new Guid("{B3F5296B-166D-41D0-BF1B-2177CBDFB344}");

		/// <summary>
		/// Unlike Guid.NewGuid, this gives the same value on every read and every run, so it cannot
		/// serve as a per-call unique name.
		/// </summary>
		public static Guid TempFileGuid = new Guid("{AD26B684-CDCC-41AD-8F6E-754E664BF28B}");

		/// <summary>
		/// The drop shadow is split into five separate keys: color, opacity, distance, angle and
		/// blur radius.
		/// </summary>
		public static Guid SubtitleStringDropShadowColor = new Guid("{47CE4336-C564-45BA-9352-713B2D5AC57A}");

		public static Guid SubtitleStringDropShadowOpacity = new Guid("{50BECD16-6F9D-49C3-9CA2-0994537D21A2}");

		public static Guid SubtitleStringDropShadowDistance = new Guid("{B767757A-E7EC-4B6A-9C47-DEE68D096E57}");

		public static Guid SubtitleStringDropShadowAngle = new Guid("{5A8560E6-7A07-46FD-B54E-DFF259FCA40A}");

		public static Guid SubtitleStringDropShadowBlurRadius = new Guid("{765440CB-6E85-4F24-B3A1-0E9A9CCAFDDA}");

		/// <summary>
		/// The secondary font has three keys, for the font, its unit and its scale, separate from
		/// SubtitleFontUnitParam above.
		/// </summary>
		public static Guid SubtitleStringSecondaryFontParam = new Guid("{4C914800-810F-4EF8-A89A-556A875355D6}");

		public static Guid SubtitleStringSecondaryFontUnitParam = new Guid("{1B00F1DB-293B-4BB3-9BB2-B5972AE46C8C}");

		public static Guid SubtitleStringSecondaryFontScaleParam = new Guid("{36173998-F94E-4732-BB4D-13D41C9BF106}");

		public static Guid SubtitleDvbTypeParam = new Guid("{98202474-566E-4081-B33E-31D0114C36D0}");

		/// <summary>
		/// Ripple timecode and negative ripple are two distinct keys, so each is addressed on its
		/// own.
		/// </summary>
		public static Guid CaptionRippleTimecodeParam = new Guid("{B103CCC3-A41F-453C-8E48-DAA233EF99CB}");

		public static Guid CaptionNegativeRippleParam = new Guid("{6885AE3F-1F30-4819-92F1-17C34AB773E7}");

		public static Guid SubtitleIgnoreHeaderTimecodeParam = new Guid("{FB634229-5326-45BD-AE8C-B3CFF447CAEA}");

		public static Guid SubtitleTtmlTimeModeParam = new Guid("{9D9C8F41-9749-4647-92D5-3368D8BC0EA3}");

		public static Guid SubtitleTtmlIncludeFrameRateParam = new Guid("{00D446C6-CDDA-4171-8860-5994E028753A}");

		public static Guid SubtitleNormalizeColorsParam = new Guid("{6D3FB6F3-F3EF-4A0C-99ED-52C4AB90932E}");

		/// <summary>
		/// The last three keys name collections rather than single values: teletext options, XDS
		/// options and the subtitle trim set.
		/// </summary>
		public static Guid TeletextOptionsCollection = new Guid("{269E7911-8DDD-4F02-8C21-0D1EF366D96D}");

		public static Guid XdsOptionsCollection = new Guid("{568BA645-9614-414E-99BF-A7F10D80D57A}");

		public static Guid SubtitleTrimSetCollection = new Guid("{96423BB7-14DF-4672-83AD-8FEAEF5EF6BF}");
	}
}
