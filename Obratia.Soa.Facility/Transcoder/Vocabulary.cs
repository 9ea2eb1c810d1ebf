/*
 * Holds the transcoder's identifiers as public static readonly Guid fields of a static class, with
 * some small enums and two nested static classes that hold more identifiers; none of it has
 * behaviour. Each Guid is parsed from its braced literal during static initialization and cannot
 * be reassigned afterwards, so callers compare against these fields by value. The outer fields are
 * listed in ordinal name order, which compares character codes: digits sort before uppercase
 * letters, and uppercase letters sort before lowercase ones. Every enum here starts at 0, so a
 * defaulted variable of any of them reads as its first member.
 */
using System;

namespace Obratia.Soa.Facility.Transcoder
{
    /// <summary>
    /// Identifiers of the transcoder's components, filters, collections, categories and parameters.
    /// Capabilities are built with these values and the models look parameters up by them, so each
    /// value is fixed and distinct from all the others.
    /// </summary>
    public static class Vocabulary
    {
        /// <summary>
        /// The Guid(string) calls run in this class's static initialization, at or before the first
        /// access to any of its fields. The braced, hyphenated form with 32 hex digits is accepted
        /// in either letter case. A literal that failed to parse would throw there, and every later
        /// use of this class, not just that field, would then fail with a
        /// TypeInitializationException.
        /// </summary>
        public static readonly Guid A53ClosedCaptionParam = new Guid("{8D9BC833-BB44-42AD-8094-2DC1C638A82E}");
        /// <summary>
        /// Guid equality compares all 128 bits, so these fields work as dictionary keys and with
        /// ==. Text comparison is different: AacCodecIdentifier.ToString() yields
        /// ee46d7db-a157-4577-b27f-f5e9b50a2456, in lower case and without the braces written here.
        /// </summary>
        public static readonly Guid AacCodecIdentifier = new Guid("{EE46D7DB-A157-4577-B27F-F5E9B50A2456}");
        /// <summary>
        /// The Ac3 names run without a break down to Ac3ThreeDecibelAttenuation. Each one is a
        /// separate field, and nothing in this class collects them, so code that needs the whole
        /// set has to name each one.
        /// </summary>
        public static readonly Guid Ac3AnalogToDigitalConverterType = new Guid("{E804916E-FA65-45B1-88AE-E8A403652709}");
        public static readonly Guid Ac3BitstreamMode = new Guid("{60C59A5F-A0C8-4BCB-9FE5-EEA1F04CAB80}");
        public static readonly Guid Ac3CodecIdentifier = new Guid("{9965F343-0EC4-453D-8E64-0AF9E3E75FFD}");
        public static readonly Guid Ac3CopyrightProtected = new Guid("{B766BC4E-AEC1-4D1D-8571-881713057D6E}");
        public static readonly Guid Ac3DialogNormalization = new Guid("{BD8C600B-C7AF-42D9-833D-3386F758DA22}");
        public static readonly Guid Ac3DolbySurroundMode = new Guid("{70E4A7CF-3732-4896-9792-EA3892114EB4}");
        public static readonly Guid Ac3DrcLineModeProfile = new Guid("{9EFF6A9E-0BC8-4063-893B-2056E58B3771}");
        public static readonly Guid Ac3DrcRfModeProfile = new Guid("{377D98BA-628E-4336-A580-8B59C03FF19D}");
        public static readonly Guid Ac3EnableEvolutionFramework = new Guid("{B06F0A94-C6DD-4E6F-BBA5-15EB9401A02E}");
        public static readonly Guid Ac3EnableLfeLowPassFilter = new Guid("{7BC96A29-39D8-4371-B5EA-1DB674660FF1}");
        public static readonly Guid Ac3LoRoCenterMixLevel = new Guid("{D7B0261A-5660-4556-8D12-A0F2595C5898}");
        public static readonly Guid Ac3LoRoSurroundMixLevel = new Guid("{34FE9B47-B239-4AF5-8528-7ACF2069C2F7}");
        public static readonly Guid Ac3LtRtCenterMixLevel = new Guid("{65170765-E668-4966-95EE-25C60BA5EF0E}");
        public static readonly Guid Ac3LtRtSurroundMixLevel = new Guid("{5D76FE90-5E36-4A53-B1FF-AD3C0657CC7C}");
        public static readonly Guid Ac3MixingLevel = new Guid("{5CC87508-930B-473C-815C-4358414F03BE}");
        /// <summary>
        /// Ac3MxfCodecIdentifier follows Ac3MixingLevel only because of name order: after Ac3M, 'i'
        /// sorts before 'x'.
        /// </summary>
        public static readonly Guid Ac3MxfCodecIdentifier = new Guid("{872F2A44-46DD-4FB4-B3F2-E36680B4F89F}");
        public static readonly Guid Ac3NinetyDegreePhaseShift = new Guid("{FB41EF3F-ACAE-4416-AD3A-37DE746EE81C}");
        public static readonly Guid Ac3OriginalBitstream = new Guid("{42D8247A-518A-49C0-850B-4B88281EEEAE}");
        public static readonly Guid Ac3RoomType = new Guid("{C63EED4D-4C7B-4F48-9FC3-BF0DD62574DD}");
        public static readonly Guid Ac3StereoDownmixPreference = new Guid("{9A164022-9152-4C4E-84D7-C196FA67A112}");
        public static readonly Guid Ac3SurroundExMode = new Guid("{945D367A-FCA3-4BDB-828A-EF0CD718BFF6}");
        public static readonly Guid Ac3ThreeDecibelAttenuation = new Guid("{C70BD1AE-DA29-4B20-8D6E-F62E497AA703}");
        /// <summary>
        /// AddCTA8613ContentLightLevelMetadata comes before AddMasterDisplayMetadata because 'C'
        /// sorts before 'M', and both come before AdultLanguage because 'd' sorts before 'u' at the
        /// third character.
        /// </summary>
        public static readonly Guid AddCTA8613ContentLightLevelMetadata = new Guid("{16D5C6DA-9ED0-4283-99F3-763B55BC9BAB}");
        public static readonly Guid AddMasterDisplayMetadata = new Guid("{AF248456-65A7-45D8-A15C-6A66593FB6A2}");
        public static readonly Guid AdultLanguage = new Guid("{AE0BF886-AE66-4A6A-B740-6261F7B537B4}");
        public static readonly Guid AdvancedMotionAdaptiveCollection = new Guid("{32BD72F9-86D5-43A1-A6C6-1F611865D87D}");
        public static readonly Guid AdvisoryElementsCollection = new Guid("{C7F3D498-2123-426D-88A3-6C8234300835}");
        public static readonly Guid AdvisoryGraphicCompositeSetCollection = new Guid("{B2B86C47-0F61-4E55-B76D-D8563EBA2FD3}");
        /// <summary>
        /// AfdFilterIdentifier and AfdParam share a prefix and are ordered by the next letter, F
        /// before P. A new name goes where its characters put it, not next to related entries.
        /// </summary>
        public static readonly Guid AfdFilterIdentifier = new Guid("{5FF2A6F7-3266-4C00-AED3-352995D06EB4}");
        public static readonly Guid AfdParam = new Guid("{83A79C16-8C56-466D-BEA6-84E0D8314C15}");
        public static readonly Guid AlignAudioPesPacketsParam = new Guid("{8B1FDF24-E2A0-487F-9154-C9314230C7F0}");
        public static readonly Guid AlignVideoPesPacketsParam = new Guid("{B1AB6E63-B5D5-4326-85C3-682C8A573648}");
        public static readonly Guid AllowVplProcessorBypass = new Guid("{2B2EC8A9-FFDC-497C-9A08-445884AC2C24}");
        public static readonly Guid AlphaMaskFilterIdentifier = new Guid("{1455BA42-2C6C-40C6-8268-BFC363E0C614}");
        public static readonly Guid AlternativeTransferCharacteristics = new Guid("{CE320CBA-98A2-4552-8F36-A6B7B5B2BAF4}");
        public static readonly Guid AlwaysUseVirtualFlip = new Guid("{52C8B3EB-DE07-45DC-8EC7-D258519F0A80}");
        public static readonly Guid AnchorFrameCollection = new Guid("{3CDC0FB2-105A-4A40-BB8F-90A1C0B1DA0F}");
        public static readonly Guid AnchorFrameOutputTimeCodeParam = new Guid("{6E76B3E4-4520-4278-B2D2-7C5FF1570551}");
        public static readonly Guid AnchorFrameSourceTimeCodeParam = new Guid("{79720729-FD5B-4FF0-9CD2-2602FAAFEE54}");
        public static readonly Guid AppleLosslessCodecIdentifier = new Guid("{98988097-D794-45D2-8865-F46B84AA711E}");
        /// <summary>
        /// The Apply names are ordered by the word after Apply. ApplyGammaCorrectionCollection
        /// comes before ApplyHDRCollection because 'G' sorts before 'H', and ApplyToChannelsParam
        /// comes last.
        /// </summary>
        public static readonly Guid ApplyBlurCollection = new Guid("{5E051442-7A1B-4152-BB06-1A3E3E7A9BAF}");
        public static readonly Guid ApplyContrastCollection = new Guid("{7857FC6F-C7FA-4C0C-A06A-05E85462BBF3}");
        public static readonly Guid ApplyDynamicRangeCorrectionCollection = new Guid("{4C257BA0-013F-4057-B79A-09F294EB7021}");
        public static readonly Guid ApplyGammaCorrectionCollection = new Guid("{02162C7A-7894-4257-B41C-91AD9D7FD327}");
        public static readonly Guid ApplyHDRCollection = new Guid("{02624C69-CCBF-4C57-9674-ABA77E0172D8}");
        public static readonly Guid ApplyNoiseReductionCollection = new Guid("{39A9CA9A-6428-4872-841C-0EF0C11886FD}");
        public static readonly Guid ApplyPeakLimitsParam = new Guid("{36F9BDEB-DE6E-4649-BF9C-CD177EC444DC}");
        public static readonly Guid ApplyPrecisionDitheringCollection = new Guid("{143ECBEC-71B0-4CE5-99FD-94165FE7185B}");
        public static readonly Guid ApplySaturation = new Guid("{26D25E0B-93AA-45E8-B30E-F94C9D41F112}");
        public static readonly Guid ApplySharpenCollection = new Guid("{73663B9F-470D-4BD5-AD26-7F5F854A929B}");
        public static readonly Guid ApplyToChannelsParam = new Guid("{E2F459A5-9B6F-4883-9CDD-7997977C9876}");
        /// <summary>
        /// AspectRatio comes before AspectRatioDisplayCollection and AspectRatioFilterIdentifier
        /// because a string that is a prefix of another sorts first.
        /// </summary>
        public static readonly Guid AspectRatio = new Guid("{ED60AB93-A026-4355-BA67-A303908F0451}");
        public static readonly Guid AspectRatioDisplayCollection = new Guid("{2349F9DF-3B64-4E1B-AA1C-70F29EE5B1A8}");
        public static readonly Guid AspectRatioFilterIdentifier = new Guid("{6A9664C9-8EBD-4E17-9D80-04CBDD490A7D}");
        public static readonly Guid AspectRatioSampleCollection = new Guid("{16A88D65-DD95-4EDB-B226-AB656469110A}");
        /// <summary>
        /// AssembleFormatParam comes after the AspectRatio names because 'p' sorts before 's' at
        /// the third character.
        /// </summary>
        public static readonly Guid AssembleFormatParam = new Guid("{ADF73E1F-86D8-491D-AA81-1CCDB2986FED}");
        /// <summary>
        /// AudioDescriptor1Param through AudioDescriptor5Param are five separate fields with no
        /// array behind them. Code that needs the n-th one must map n to a field itself, for
        /// example with a switch.
        /// </summary>
        public static readonly Guid AudioAccessUnitsPerPesPacketParam = new Guid("{C1B5D9AF-DB10-433C-85E4-54C8A87EE71F}");
        public static readonly Guid AudioBitrateParam = new Guid("{EDF1829B-5720-4E80-92EB-5F3F6284C934}");
        public static readonly Guid AudioDescriptor1Param = new Guid("{0A4ACB36-0C1E-490C-AD30-947778EB0FE1}");
        public static readonly Guid AudioDescriptor2Param = new Guid("{071F5E1C-E992-46AF-84D8-ACC29FA0F41C}");
        public static readonly Guid AudioDescriptor3Param = new Guid("{CC3EFD66-95D1-41EF-A67C-FF3B23306B32}");
        public static readonly Guid AudioDescriptor4Param = new Guid("{FAC637B7-3E94-4C58-8AE1-2EBE195F1D22}");
        public static readonly Guid AudioDescriptor5Param = new Guid("{96D755F3-CD38-49A2-BECF-766E81EE6AB7}");
        public static readonly Guid AudioFadeInOutFilterIdentifier = new Guid("{76071911-7645-4128-AB45-D0FB69B157DF}");
        public static readonly Guid AudioLevelsFilterIdentifier = new Guid("{CFA6032D-CDC8-483B-B78E-84856510C5FF}");
        public static readonly Guid AudioOffsetFilterIdentifier = new Guid("{73B5B853-36C5-4255-B4A7-54530D8190C3}");
        public static readonly Guid AudioOffsetParam = new Guid("{8350704F-B1CA-4432-BDD8-F7D41A9CE00E}");
        public static readonly Guid AutoAfdPlacementCollection = new Guid("{DDFA505A-871B-435B-A56A-E3077DC2324B}");
        /// <summary>
        /// AutoAfdPlacementCollection comes before AutomaticCollection: after the shared Auto,
        /// uppercase 'A' (code 65) sorts before lowercase 'm' (code 109).
        /// </summary>
        public static readonly Guid AutomaticCollection = new Guid("{19AF69FD-A923-4AEC-BFE3-7BA9409F8A33}");
        public static readonly Guid AvcIntraHDVideoProfile = new Guid("{E69A45A4-993D-4094-B7D5-99E16765316A}");
        public static readonly Guid AvcUltraIntra2k422VideoProfile = new Guid("{C8F5A5CF-C25F-4AA6-ADF1-9A5204A5D7A0}");
        public static readonly Guid AvcUltraIntra2k444VideoProfile = new Guid("{90EC0D6E-3FB7-4E05-9CC4-DF40CB0E48B5}");
        public static readonly Guid AvcUltraIntra4k422VideoProfile = new Guid("{679E16A6-3057-4C32-82BB-9FDDE4F1BA5A}");
        public static readonly Guid AvcUltraIntra4k444VideoProfile = new Guid("{CC784F9A-17B7-445A-858E-A3A5861B8905}");
        public static readonly Guid AvcUltraLongG12VideoProfile = new Guid("{9ABBA1EC-3F3F-4B65-B1D2-D66752EFF23F}");
        public static readonly Guid AvcUltraLongG25VideoProfile = new Guid("{83FB0E44-4BCE-4A98-960C-0CA26162028E}");
        public static readonly Guid AvcUltraLongG50VideoProfile = new Guid("{57FB7AFF-481C-4067-BD36-B031F2DABAB9}");
        public static readonly Guid AvcUltraLongG6VideoProfile = new Guid("{29963C47-DD52-4AD6-B882-8A3C2DAB2118}");
        public static readonly Guid Avci100AbekasVideoProfile = new Guid("{9AC1A927-EA4E-4161-BF39-D7E33CB36EF7}");
        public static readonly Guid Avci100VideoProfile = new Guid("{833B342F-CE96-4F10-94FF-B0EE015AF48F}");
        public static readonly Guid Avci200VideoProfile = new Guid("{F8DA838D-5146-4904-A9DA-A638281DA94A}");
        public static readonly Guid Avci50VideoProfile = new Guid("{9EEB868C-E9ED-4C7C-A6CE-3685014ED7F1}");
        /// <summary>
        /// BindableFrameRate comes before Bitrate because 'n' sorts before 't'. FrameRate, a
        /// separate Guid, sits much further down under F.
        /// </summary>
        public static readonly Guid BindableFrameRate = new Guid("{F4AE376F-D6A2-4847-8942-A65B920BF6D9}");
        public static readonly Guid Bitrate = new Guid("{49F82618-19F5-48EA-BBF5-ABDBB37CE0C4}");
        public static readonly Guid BlendBothCollection = new Guid("{03DF44D4-F56F-40C1-B595-6D48E2614E17}");
        public static readonly Guid BlendFramesCollection = new Guid("{CC79ECA9-9431-4CDC-893F-F28670595B7E}");
        public static readonly Guid BlurMixParam = new Guid("{96161EBD-1191-4570-8F4D-4E37B7C9B273}");
        public static readonly Guid BlurWindowSizeParam = new Guid("{4E509206-0FEA-4040-8AE5-ACE5D79863A8}");
        public static readonly Guid BottomInsetParam = new Guid("{B3A18B9D-C1F8-4DA4-81F8-141D0CF376B3}");
        public static readonly Guid BroadcastColorInput = new Guid("{0CAD1E01-70E8-4FEC-AF67-F9EC03988021}");
        public static readonly Guid BroadcastColorOutput = new Guid("{C5496608-AB8B-4267-B297-BE4F4B6B44E2}");
        public static readonly Guid BroadcastGamutCollection = new Guid("{CAFA4FD5-6D28-459B-9C5A-78900374FAC2}");
        /// <summary>
        /// C608ClosedCaptionParam and C708ClosedCaptionParam come before CanadianEnglishCollection
        /// because digits sort before lowercase letters.
        /// </summary>
        public static readonly Guid C608ClosedCaptionParam = new Guid("{69FE7842-7127-4BDF-AB6B-CF810D39533F}");
        public static readonly Guid C708ClosedCaptionParam = new Guid("{5F8DE94B-6D11-4783-B08B-5226FF16DF79}");
        public static readonly Guid CanadianEnglishCollection = new Guid("{93A97DF6-DAA2-4F09-BA15-46F9DC6DD9A5}");
        public static readonly Guid CanadianFrenchCollection = new Guid("{BC5D883D-240C-4AE5-8C2E-01B06531FF05}");
        /// <summary>
        /// CaptionBurnInFilterIdentifier is followed by CaptionBurnInType and three longer
        /// CaptionBurnInType names. This class does not link them; the shared prefix only keeps
        /// them next to each other.
        /// </summary>
        public static readonly Guid CaptionBurnInFilterIdentifier = new Guid("{883093E0-A6EE-4E24-A052-39FE492BD099}");
        public static readonly Guid CaptionBurnInType = new Guid("{15B9C64C-4406-4914-8117-5CEC904CD349}");
        public static readonly Guid CaptionBurnInType608 = new Guid("{24353B49-61CA-464B-BE1C-FC1A07B2D5DE}");
        public static readonly Guid CaptionBurnInType608Channel = new Guid("{F48A2779-9B01-4520-920D-765B16E0155D}");
        public static readonly Guid CaptionBurnInType708Service = new Guid("{19C1FB45-A159-41BC-9026-4DC951BC3E81}");
        public static readonly Guid CgmsAOptionsParam = new Guid("{DC3D96E6-1350-4F04-B4BD-F3358A6D202D}");
        /// <summary>
        /// The ChannelConfig names with numbers come first, from 21 up to 71, followed by Mono,
        /// OnePlusOne and Stereo, because digits sort before letters. ChannelConfig21Collection
        /// comes before ChannelConfig21LFECollection because 'C' sorts before 'L'.
        /// </summary>
        public static readonly Guid ChannelConfig21Collection = new Guid("{22411910-ACC2-4213-8383-8D15E123A490}");
        public static readonly Guid ChannelConfig21LFECollection = new Guid("{021C4CFF-9A3E-4464-A1A0-A4082A5A20BE}");
        public static readonly Guid ChannelConfig22Collection = new Guid("{4621D485-2280-4546-8B0F-EDF4459FFC10}");
        public static readonly Guid ChannelConfig30Collection = new Guid("{365DC4C0-4648-4F05-82D7-DB14C5EDE1A8}");
        public static readonly Guid ChannelConfig30LFECollection = new Guid("{ABF06024-3FF2-458D-8ACB-7CA46CC1B5CF}");
        public static readonly Guid ChannelConfig31Collection = new Guid("{2BF36672-F4E8-4832-93E3-EC3E57152CFC}");
        public static readonly Guid ChannelConfig31LFECollection = new Guid("{39D5C23C-E3FC-4A50-B4EE-850B2E1A887A}");
        public static readonly Guid ChannelConfig41Collection = new Guid("{C43B6E03-013C-48A8-95E7-19B6690D08B6}");
        public static readonly Guid ChannelConfig50Collection = new Guid("{7E4C4436-85F8-439A-BD65-4C8B3251A7C1}");
        public static readonly Guid ChannelConfig51Collection = new Guid("{599E106D-37EE-4C3A-AFD0-7A1E22930754}");
        public static readonly Guid ChannelConfig70Collection = new Guid("{418B9AA8-A007-4325-94B1-F9632EF8F3AF}");
        public static readonly Guid ChannelConfig71Collection = new Guid("{F643A870-978B-43F1-836E-836C28C6E9E7}");
        public static readonly Guid ChannelConfigMonoCollection = new Guid("{3B1A1629-C7B4-4665-B812-4F146952CB5F}");
        public static readonly Guid ChannelConfigOnePlusOneCollection = new Guid("{D026369D-7744-49BC-A020-2CBFECBF695E}");
        public static readonly Guid ChannelConfigStereoCollection = new Guid("{A70257E2-E7F6-4B61-A76A-89D00D93F745}");
        /// <summary>
        /// ChannelConfiguration comes after ChannelConfigStereoCollection: at the first character
        /// where they differ, uppercase 'S' sorts before lowercase 'u'.
        /// </summary>
        public static readonly Guid ChannelConfiguration = new Guid("{42C74B81-908D-4960-AF47-E76551AB11FB}");
        public static readonly Guid ChannelMapFilterIdentifier = new Guid("{39A54ECB-D21C-4D02-805E-873CC2FAD0F8}");
        public static readonly Guid ChromaSettingsFilterIdentifier = new Guid("{753EFEFF-149A-4E2D-96A3-6571F3976D4F}");
        public static readonly Guid ChromaSitingInput = new Guid("{436469C9-78E5-4A72-91B9-D34BC2CE9708}");
        public static readonly Guid ChromaSitingOutput = new Guid("{5EA263AC-B1DD-4C6A-B621-D47A7985D62D}");
        /// <summary>
        /// ClampingFilterColorRangeSelection comes before ClampingFilterIdentifier because 'C'
        /// sorts before 'I' after the shared ClampingFilter.
        /// </summary>
        public static readonly Guid ClampingFilterColorRangeSelection = new Guid("{00745FEF-E9A7-47D0-A448-D31997E638DD}");
        public static readonly Guid ClampingFilterIdentifier = new Guid("{CA0B764F-5E57-48D7-817B-BD31EE6B6864}");
        /// <summary>
        /// The ClosedCaption names, from here to ClosedCaptionStartingTimecode, are independent
        /// fields. This class does not record which parameter goes with which of them.
        /// </summary>
        public static readonly Guid ClosedCaptionDropFrameOutputParam = new Guid("{DE6DB1C0-A7EA-49B7-8EB2-AF6FF5F3B8E5}");
        public static readonly Guid ClosedCaptionFilterIdentifier = new Guid("{F5086314-3926-483C-9555-6CBA9FF6D733}");
        public static readonly Guid ClosedCaptionFrameRateFilterIdentifier = new Guid("{06517BAB-F7FC-4A5D-90F5-8A53A4BB85AA}");
        public static readonly Guid ClosedCaptionFrameRateOutputCollection = new Guid("{8385E012-0C95-40FA-8C4C-55EE1176FEC1}");
        public static readonly Guid ClosedCaptionFrameRateOutputParam = new Guid("{4A808BB5-801D-489A-B409-49EB389C92CE}");
        public static readonly Guid ClosedCaptionNegativeOffsetParam = new Guid("{506BD0A5-046D-4389-886C-D80D064D3222}");
        public static readonly Guid ClosedCaptionRetimeFilterIdentifier = new Guid("{56F61D58-8D35-4C36-BC7F-D8DAC2F9563A}");
        public static readonly Guid ClosedCaptionRetimeOffsetParam = new Guid("{ABD569F0-A10E-4AE9-BF59-24C5B6533093}");
        public static readonly Guid ClosedCaptionRetimeRateParam = new Guid("{DC8A0692-27FF-4CDD-9494-9A8D4F3C818B}");
        public static readonly Guid ClosedCaptionRetimeStartTimeParam = new Guid("{29BB54AD-FBDD-41AD-BACD-470B7B507D9E}");
        public static readonly Guid ClosedCaptionRetimingCollection = new Guid("{AA3B6C9C-6873-453A-8FA9-9C2D29DB592B}");
        /// <summary>
        /// ClosedCaptionSpecifiedStartingTimecode comes before ClosedCaptionStartingTimecode
        /// because 'p' sorts before 't' after the shared S. The two names are distinct Guids.
        /// </summary>
        public static readonly Guid ClosedCaptionSpecifiedStartingTimecode = new Guid("{6118BCA7-4482-4B81-AE77-19191E3DA691}");
        public static readonly Guid ClosedCaptionStartingTimecode = new Guid("{318750E8-0984-47DB-8058-80AB81697446}");
        public static readonly Guid CmlTimeCodeCollection = new Guid("{900B7028-3B36-461D-8FCC-93443B5F89B7}");
        /// <summary>
        /// The Color names are ordered by the word after Color, so ColorChangeTime comes first and
        /// ColorTransferFuncParam last. ColorSpaceFilterIdentifier, ColorSpaceInput,
        /// ColorSpaceOutput and ColorSpaceParam stay together in between.
        /// </summary>
        public static readonly Guid ColorChangeTime = new Guid("{CB80C87F-E38D-4D78-BBBF-2B406DEA3B27}");
        public static readonly Guid ColorLookupTableCubeParam = new Guid("{33E999F2-68A5-4833-8711-339A6AB3B091}");
        public static readonly Guid ColorLookupTableFilterIdentifier = new Guid("{0703B7EE-AB04-4F2F-9B0B-858B86F0F51D}");
        public static readonly Guid ColorMatrixParam = new Guid("{97BD2DA5-7A83-429F-AB30-D8F651044E54}");
        public static readonly Guid ColorPrimariesParam = new Guid("{7BFA3B00-D51C-40BD-B338-3681CAF2A785}");
        public static readonly Guid ColorSpaceFilterIdentifier = new Guid("{23CB83A6-6D12-492C-8DDC-C2A535095DA2}");
        public static readonly Guid ColorSpaceInput = new Guid("{7F1D1869-1078-4C0F-A81E-DDAAE3369E9F}");
        public static readonly Guid ColorSpaceOutput = new Guid("{91B94F44-A3A3-4E09-97BC-BCF67DF9EA7A}");
        public static readonly Guid ColorSpaceParam = new Guid("{155EDA22-A8A2-4DDE-8E8B-036134F5ABDC}");
        public static readonly Guid ColorTransferFuncParam = new Guid("{EDFD8C7A-C49A-4059-9A39-036607485675}");
        public static readonly Guid ComprimatoComputeMode = new Guid("{33E05CBB-D449-46E4-A672-68414CFEE8C5}");
        public static readonly Guid ComprimatoJpeg2000BitDepth = new Guid("{FC71D26C-EB25-452C-A6FB-5E04C74AEAC5}");
        public static readonly Guid ComprimatoJpeg2000CUDACodecIdentifier = new Guid("{80DC8B36-19C4-4E0B-B7B9-536094412A9C}");
        public static readonly Guid ComprimatoJpeg2000CodedBlockSize = new Guid("{CE3563CD-A186-4F8A-8762-00F823667C05}");
        public static readonly Guid ComprimatoJpeg2000ComputeModeCuda = new Guid("{9E4D3F7F-7E33-448A-9C17-767F1E650E7F}");
        public static readonly Guid ComprimatoJpeg2000ComputeModeOpenCL = new Guid("{ABD37504-2199-44E6-B6C5-9151F3CB892D}");
        public static readonly Guid ComprimatoJpeg2000CudaMemLimit = new Guid("{B7EDC5F6-94CE-4B69-AB54-F9DF1CDD4F67}");
        public static readonly Guid ComprimatoJpeg2000CudaTileLimit = new Guid("{3EC0C413-4C59-4933-BDBA-2A4F853663DD}");
        public static readonly Guid ComprimatoJpeg2000Dci2kResolutions = new Guid("{CDCDF639-F6C6-42C2-B29C-60046A77592C}");
        public static readonly Guid ComprimatoJpeg2000Dci4kResolutions = new Guid("{2BE45766-1310-4D48-B0D7-6356134E1762}");
        public static readonly Guid ComprimatoJpeg2000DeviceIndex = new Guid("{809669AE-2F9C-4826-97DB-E1C1E6DC6FDB}");
        public static readonly Guid ComprimatoJpeg2000EPHMarkers = new Guid("{17148D83-267D-4EFD-96C2-A0F26DDA86F2}");
        public static readonly Guid ComprimatoJpeg2000EncoderQueueSize = new Guid("{7DB4A5C9-B2A0-4650-AB92-4395DE49EB41}");
        public static readonly Guid ComprimatoJpeg2000EncodingMode = new Guid("{5EC4E39D-D16B-433A-BFD0-02EDA6671D5F}");
        public static readonly Guid ComprimatoJpeg2000LosslessCodecIdentifier = new Guid("{260C08E3-89E1-46C3-8A38-39A2E57CA3A3}");
        public static readonly Guid ComprimatoJpeg2000LossyCodecIdentifier = new Guid("{84F3DE7D-C6BD-4D92-A781-C7AA4AE4E2F9}");
        public static readonly Guid ComprimatoJpeg2000MainLevel = new Guid("{5392289C-20FE-4375-A58F-1CA8E2505D4F}");
        public static readonly Guid ComprimatoJpeg2000PRF_DCI_2K = new Guid("{C52238D5-2B01-4443-BE62-3ABB94375A10}");
        public static readonly Guid ComprimatoJpeg2000PRF_DCI_4K = new Guid("{5DFAF4E5-4D52-4C22-B285-25B26C959474}");
        public static readonly Guid ComprimatoJpeg2000PacketProgression = new Guid("{114D3CDC-215E-4DF1-B100-7D23210E50EC}");
        public static readonly Guid ComprimatoJpeg2000PixelFormat = new Guid("{77709C68-7BA7-4B2A-99AC-9CB822E1B019}");
        public static readonly Guid ComprimatoJpeg2000PlatformIndex = new Guid("{ABC38820-B923-431B-8055-775F58F33738}");
        public static readonly Guid ComprimatoJpeg2000PrecinctSize = new Guid("{24BB1CB5-F0CD-4E74-BCC3-6565CFEEF380}");
        public static readonly Guid ComprimatoJpeg2000Profile = new Guid("{7ADF3D78-99F5-45A9-AF4B-D583A2ED9353}");
        public static readonly Guid ComprimatoJpeg2000QuantizationCoefficient = new Guid("{6C577A12-B7F9-4903-B3A4-E3D652657409}");
        public static readonly Guid ComprimatoJpeg2000ResolutionCount = new Guid("{3E5BDA7C-CFA1-4058-9811-6F6C96095637}");
        public static readonly Guid ComprimatoJpeg2000StartOfPacketMarkers = new Guid("{76095FF6-77EF-44BB-AC26-B257F358DED3}");
        public static readonly Guid ComprimatoJpeg2000SubLevel = new Guid("{7AD610CA-71B0-4B10-803D-CD70DBB7D6E2}");
        public static readonly Guid ComprimatoJpeg2000TLMMarkers = new Guid("{3F902DA2-7BB8-4D55-A3D8-71F4F09CD43D}");
        public static readonly Guid ComprimatoJpeg2000TileHeight = new Guid("{F04DE755-F91F-4296-B0CD-E3F1A208BB7E}");
        public static readonly Guid ComprimatoJpeg2000TileWidth = new Guid("{DA588EEB-9F60-46E9-9D4B-31F5E5C1C300}");
        public static readonly Guid ComprimatoSubcodecLossless = new Guid("{67BE3100-F510-47BC-AE5F-D09A6A343174}");
        public static readonly Guid ComprimatoSubcodecLossy = new Guid("{885B4F66-2E79-493D-BDA4-179D89111AFE}");
        public static readonly Guid ConfigurationFileIdentifier = new Guid("{4D328A3A-7CB3-412A-9C89-E77A198245A9}");
        public static readonly Guid ContentAdvisoryFilterIdentifier = new Guid("{24560974-A854-4B0B-A7CA-CB72EA4B74CC}");
        public static readonly Guid ContentAdvisoryRating = new Guid("{F7FA9B64-BF74-461B-99C5-B4CCC5D2934F}");
        public static readonly Guid ContrastAmountParam = new Guid("{13BA6025-413C-4F4A-A304-2CC55B8BF838}");
        public static readonly Guid CopyControlParam = new Guid("{27FFE30C-D615-4F62-A9D2-2488EB9A6892}");
        public static readonly Guid CopyGenerationManagementFilterIdentifier = new Guid("{CBCED4DE-07DC-48CC-93ED-BCA1646B178F}");
        /// <summary>
        /// The Crop names come in pairs, such as CropLeftParam and CropRightParam, but each is a
        /// separate field. Setting one never implies a value for the other.
        /// </summary>
        public static readonly Guid CropBottomParam = new Guid("{44B52984-163C-463F-AE22-9E84C697EF6D}");
        public static readonly Guid CropLeftParam = new Guid("{65217357-36AC-420C-9A22-7FAB39C3574C}");
        public static readonly Guid CropMaskAspectRatioMethodParam = new Guid("{F8B8C729-CA4C-4F51-A01C-817851E51913}");
        public static readonly Guid CropMaskAutomaticCollection = new Guid("{2DD08615-EB9E-4AB0-8C7E-ABB6DD10C5BD}");
        public static readonly Guid CropMaskForceOutputParam = new Guid("{B859E465-2D70-42C3-A68C-4CE5FADBDE42}");
        public static readonly Guid CropMaskHDis149Param = new Guid("{A9EB7F5A-8B3F-4EF9-95FD-4CF1A2597632}");
        public static readonly Guid CropMaskManualCollection = new Guid("{4E327949-17BF-4A8C-8E05-175F3363BA73}");
        public static readonly Guid CropMaskSDis169Param = new Guid("{D26A9E9D-F49C-4F30-89E9-077B54B476B6}");
        public static readonly Guid CropRightParam = new Guid("{3F22233D-5F94-4FCD-A212-74F4545F0361}");
        public static readonly Guid CropTopParam = new Guid("{9AAA230D-0398-4CF1-8E29-634EB6320839}");
        public static readonly Guid CustomCadenceFilterIdentifier = new Guid("{9B875A49-4913-45DA-AF4B-83A7AE4BFE65}");
        public static readonly Guid DNxHD1080i50_Format = new Guid("{A1B6FA04-804B-4A2A-93BC-9021995F2DE2}");
        public static readonly Guid DNxHD1080i59_94_Format = new Guid("{CE727D56-1521-4B89-89D6-FE50BFFE6970}");
        public static readonly Guid DNxHD1080p23_976_Format = new Guid("{A34398DA-B758-4357-A089-DDF55F8BA300}");
        public static readonly Guid DNxHD1080p24_Format = new Guid("{E0E8A7A4-DF1F-4923-AB9E-8D0F23DC0DD5}");
        public static readonly Guid DNxHD1080p25_Format = new Guid("{91019B66-E224-4230-BD04-271C86D7F038}");
        public static readonly Guid DNxHD1080p29_97_Format = new Guid("{4B016141-6CA0-46DF-BDFD-0A5A8B6A7072}");
        public static readonly Guid DNxHD1080p50_Format = new Guid("{1D31C28B-7F9D-430A-A950-CBCA3D7B9ACA}");
        public static readonly Guid DNxHD1080p59_94_Format = new Guid("{E651AB75-6A89-436E-A39D-C14A76AA6126}");
        public static readonly Guid DNxHD1080p60_Format = new Guid("{EB789C20-6198-464B-B17D-335A99259F61}");
        public static readonly Guid DNxHD720p23_976_Format = new Guid("{E9AF0347-2A2B-4E63-9125-DDF811E31F0C}");
        public static readonly Guid DNxHD720p25_Format = new Guid("{ED284A50-CEFA-4FB7-9FE8-DBA9A1E9B36B}");
        public static readonly Guid DNxHD720p29_97_Format = new Guid("{46209A16-ED2C-46B5-BBA8-0C6FC38D4929}");
        public static readonly Guid DNxHD720p50_Format = new Guid("{E64D7539-6C70-4D3F-83AF-776EFEADF7A9}");
        public static readonly Guid DNxHD720p59_94_Format = new Guid("{01326D6C-A6D6-4C86-87B9-4FE851E87C58}");
        public static readonly Guid DNxHDQuality = new Guid("{F9F0341B-7687-4F3E-A62F-87A3245CF076}");
        public static readonly Guid DNxHDResolution = new Guid("{CAB32014-897B-4275-8A66-90557A4E8AAF}");
        public static readonly Guid DNxHDResolutionSelection = new Guid("{3A0BD31E-3DCA-415A-B297-BA92EB24F983}");
        public static readonly Guid DNxHRQuality = new Guid("{DC5D6FEC-C842-45E0-987D-DF567CCD8F70}");
        public static readonly Guid DTSHDCodecIdentifier = new Guid("{24B0E45F-91D7-4318-B8FC-E956A3A307D7}");
        public static readonly Guid DTSXCodecIdentifier = new Guid("{9ADCCC5D-A0B8-47C8-952F-F8BC754A3B29}");
        public static readonly Guid DTSXLkfs = new Guid("{1113FE92-2BCB-4EDA-85B2-B92E7BB8CCE8}");
        public static readonly Guid DTSXLoudnessWithT1CC = new Guid("{C37FFE32-3691-4063-85C4-E8EE01B1BD72}");
        public static readonly Guid DTSXLoudnessWithoutT1CC = new Guid("{53AE4043-54D9-47C0-A5E1-B2D1D13320AA}");
        public static readonly Guid DTSXSyncInterval = new Guid("{7B060A6D-81B3-4EB4-BE61-7487E8533A85}");
        public static readonly Guid DTSXWithT1CC = new Guid("{9B21E915-A117-4A20-B958-BD760CE9F820}");
        public static readonly Guid DeviceMemType = new Guid("{5202515E-A20D-41A9-A20F-ED4C1242F528}");
        public static readonly Guid DisableOpitionsSei = new Guid("{6B287121-3B99-4BD4-B014-A0E74B318869}");
        public static readonly Guid DolbyVisionHEVCFilterIdentifier = new Guid("{70FB4FED-0C3E-4176-A78F-FAFD70095144}");
        public static readonly Guid DolbyVisionHEVCMaxSceneFrames = new Guid("{CD354E06-72D2-4FDE-A161-E5BFFBBAA6E8}");
        public static readonly Guid DolbyVisionHEVCProfile = new Guid("{91FFD4E5-DEE4-45D1-82BC-9A8A5351BC1D}");
        public static readonly Guid DvQuality = new Guid("{1FEDBA0D-C730-42C6-812D-447D2013DD76}");
        public static readonly Guid DvVideoProfile = new Guid("{069A1488-65A0-4BCD-9292-3324FBAD3CC9}");
        public static readonly Guid DvcProHDVideoProfile = new Guid("{0F23F28A-F217-433E-9812-20B33CDF7835}");
        public static readonly Guid DynamicRangeAmountParam = new Guid("{4D16BCA0-67C3-4FA3-8BCB-54A2F87A86C7}");
        /// <summary>
        /// Eac3CodecIdentifier and Eac3StereoDownmixPreference come before
        /// EbuRec103GamutCollection, which comes before the Ec3Joc run, because 'a', 'b' and 'c'
        /// follow each other at the second character.
        /// </summary>
        public static readonly Guid Eac3CodecIdentifier = new Guid("{75303CBB-9E40-41AD-8271-87B73CDFD047}");
        public static readonly Guid Eac3StereoDownmixPreference = new Guid("{1174D268-3289-43F7-B077-4A22D631E76A}");
        public static readonly Guid EbuRec103GamutCollection = new Guid("{4053FE67-1A07-4979-B887-F2BFF987122E}");
        public static readonly Guid Ec3JocCodecIdentifier = new Guid("{52942EF6-B95C-4D60-A254-11EDAF34CD05}");
        public static readonly Guid Ec3JocDialogueLoudness = new Guid("{885EAF66-7A46-4563-B4C6-6AB001B5AA67}");
        public static readonly Guid Ec3JocItuLoudness = new Guid("{C463A89E-ED6C-4CFE-846D-91108354867C}");
        public static readonly Guid Ec3JocLineModeProfile = new Guid("{3505B2BD-3E62-4288-8D95-3D27F19534C2}");
        /// <summary>
        /// Ec3JocLoRoSurround comes before Ec3JocLoRocenter because uppercase 'S' sorts before
        /// lowercase 'c'. The same rule puts Ec3JocLtRtSurround before Ec3JocLtRtcenter.
        /// </summary>
        public static readonly Guid Ec3JocLoRoSurround = new Guid("{5E2F2FD7-97C2-4C35-AD9A-D76E4367FC85}");
        public static readonly Guid Ec3JocLoRocenter = new Guid("{EEF36BBA-67A9-4282-9F86-B041387CDC01}");
        /// <summary>
        /// Ec3JocLoudnessGating comes after the Ec3JocLoRo names because, after Lo, uppercase 'R'
        /// sorts before lowercase 'u'.
        /// </summary>
        public static readonly Guid Ec3JocLoudnessGating = new Guid("{03279E88-C163-45DA-BD77-C19EF34882F0}");
        public static readonly Guid Ec3JocLoudnessRange = new Guid("{AEF24785-B084-4822-8FCF-EAD0C7E0A3AF}");
        public static readonly Guid Ec3JocLtRtSurround = new Guid("{1FB3415F-C3F9-46F6-AEA5-B662351E8136}");
        public static readonly Guid Ec3JocLtRtcenter = new Guid("{C6E6D7AE-2FD8-437B-94D5-BB070F554CBF}");
        public static readonly Guid Ec3JocPreferredStereoDownmix = new Guid("{43F2A2E0-2A2C-4226-B1DC-5875BE124666}");
        public static readonly Guid Ec3JocRFmodeProfile = new Guid("{3999F18D-55C7-4743-9F2C-C924B167F9D7}");
        public static readonly Guid Ec3JocSamplePeak = new Guid("{4B81FEBF-84E7-4D2E-BF84-A416699A99D7}");
        public static readonly Guid Ec3JocSpeechPercentage = new Guid("{10437F1A-C099-4873-A760-7F282D772C00}");
        public static readonly Guid Ec3JocTruePeak = new Guid("{6C5D1FF4-B7E5-43BD-9263-A6AC97327723}");
        public static readonly Guid ElementVersionGuid = new Guid("{29C3CA9F-C831-4F29-95E1-19070D8C33F5}");
        public static readonly Guid EnableAfdInUserData = new Guid("{20324B70-AAA7-4758-B3A9-9D05C4F43078}");
        public static readonly Guid EnableCLAPParam = new Guid("{EF4A470F-9D2D-4546-9B92-BA35C449FA3F}");
        /// <summary>
        /// EncoderPreset and EncoderProfile come before EncodingProfile because 'e' sorts before
        /// 'i' after Encod. Each of the three holds its own Guid.
        /// </summary>
        public static readonly Guid EncoderPreset = new Guid("{8FEA62B6-2880-4B82-B39A-D32E1F6D5390}");
        public static readonly Guid EncoderProfile = new Guid("{CB01B647-C8D7-4F20-B320-DB847B8AFE80}");
        public static readonly Guid EncodingProfile = new Guid("{1C4BDEB6-E7A8-417C-87BC-B2043DD155B2}");
        public static readonly Guid EnforceMaxFrameSizes = new Guid("{7D704C70-CFA7-4917-B4E0-F0E6B8C84F82}");
        public static readonly Guid FLTID_NIELSEN_WATERMARK_LICENSE = new Guid("{FA2422B2-B340-4815-8D81-AC2B7F88C84F}");
        public static readonly Guid FadeInDuration = new Guid("{BFAA8C4F-C278-443B-A593-E5D32AF70283}");
        public static readonly Guid FadeInOutFilterIdentifier = new Guid("{24860031-1465-4AD0-B553-8ACF897F1070}");
        public static readonly Guid FadeOutDuration = new Guid("{D9AEEDD0-13B1-4837-A0BC-12ECAF7BA134}");
        public static readonly Guid FastStartParameter = new Guid("{3F75D38B-9BE7-40B0-8284-ABF6A49945BA}");
        /// <summary>
        /// Field1AfdLineNumber and Field2AfdLineNumber are two separate fields.
        /// ProgressiveAfdLineNumber, a third one, sits under P by name.
        /// </summary>
        public static readonly Guid Field1AfdLineNumber = new Guid("{AA9FF4EB-3C5C-41B2-98DE-5337919D9D2B}");
        public static readonly Guid Field2AfdLineNumber = new Guid("{7EFD3421-24E9-4CAC-895D-4785E987E4FE}");
        public static readonly Guid FieldThresholdParam = new Guid("{15F2FD6F-2D27-49A2-B3E2-85873DA33952}");
        public static readonly Guid FileExtension = new Guid("{3245AE21-F529-4F7F-BB54-61BF563DC9B0}");
        public static readonly Guid FileSourcePathParam = new Guid("{AD28DD84-DCB3-41DC-A7A6-8964C81988E9}");
        public static readonly Guid FilteredSubsampleCollection = new Guid("{081DCB77-2971-4926-B7AA-B5766CBFCCF7}");
        public static readonly Guid FinalPassIdentifier = new Guid("{C24F50D5-8E31-4918-90EF-239E83F37F50}");
        public static readonly Guid FirstRepeatedFieldPositionParam = new Guid("{7BBF1AF5-05F3-446C-93EF-0AEFF8203B7C}");
        public static readonly Guid FontSizeParam = new Guid("{E953EFFA-D8CC-4A66-9292-E90D6E1CD4C8}");
        public static readonly Guid ForceDecoder = new Guid("{500564B3-CED9-4A1F-AA5F-FC5311A9C991}");
        public static readonly Guid FrameModeParam = new Guid("{734183D0-992B-4196-B799-F87F174F0F77}");
        /// <summary>
        /// FrameRate comes before FrameRateChangesFilterIdentifier because a string that is a
        /// prefix of another sorts first.
        /// </summary>
        public static readonly Guid FrameRate = new Guid("{E62764C7-CB6D-4836-A94D-A75873687A16}");
        public static readonly Guid FrameRateChangesFilterIdentifier = new Guid("{61D6F323-CC89-49A0-91B1-706E5C7BFDCB}");
        public static readonly Guid FrameThresholdParam = new Guid("{F98B1BA0-DFC5-436B-AF86-84249F3F74B9}");
        public static readonly Guid FrameTypesPath = new Guid("{B789C869-6EE0-46CE-BDA1-AE7DF91A4C75}");
        public static readonly Guid FullGamutCollection = new Guid("{89625F0B-09E7-4695-B783-811B488806B6}");
        /// <summary>
        /// GOPStructureM, GOPStructureN and GOPStructureOverride come before GammaAmountParam
        /// because uppercase 'O' sorts before lowercase 'a'. GopStructure, spelled in mixed case,
        /// is a different field further on.
        /// </summary>
        public static readonly Guid GOPStructureM = new Guid("{55D6C40D-2667-4476-BD43-C17EF92586AD}");
        public static readonly Guid GOPStructureN = new Guid("{DAC3513F-28E7-49B5-BE57-5348E9601F7D}");
        public static readonly Guid GOPStructureOverride = new Guid("{EDDBDD4A-7D72-450A-8F24-7D7C5461D1D2}");
        public static readonly Guid GammaAmountParam = new Guid("{094500CF-1BA8-4CDC-A658-2DA7ADBFD05D}");
        public static readonly Guid GammaCorrectionFilterIdentifier = new Guid("{159527F2-5454-4725-9146-EC310EA4969F}");
        public static readonly Guid GamutColorSpace = new Guid("{CAA6FC40-4718-4AA5-9D78-BADD54788DEF}");
        public static readonly Guid GeneralSettingsCategory = new Guid("{94D83717-4845-4F76-83C6-1526C6EB6D23}");
        public static readonly Guid GopConfiguration = new Guid("{D143BAAA-13D0-433E-AF81-F2F83D61110A}");
        public static readonly Guid GopLength = new Guid("{758F5A92-117E-4D4F-AF4C-035DB75AB7D2}");
        public static readonly Guid GopManualCollection = new Guid("{512EF4C2-18A2-4A2A-BBC5-A8992CA1F155}");
        public static readonly Guid GopSelection = new Guid("{FB04595D-8990-41A2-B5A7-556B7B360938}");
        public static readonly Guid GopStructure = new Guid("{D2A7796E-09D3-4AFB-85F0-08658E7A3B8D}");
        public static readonly Guid GopSubWindowSize = new Guid("{89C7D74A-7E14-478F-9CD3-460A53717FB2}");
        public static readonly Guid GopWindowSize = new Guid("{586BE2C8-C976-452C-8E14-E4F64456D0BE}");
        public static readonly Guid GrayscaleImageFilterIdentifier = new Guid("{2BA73FAA-9695-4933-BFE4-FC21C0D14782}");
        public static readonly Guid H264EncoderVersion = new Guid("{83843E92-9B24-4388-9DE2-3A13415EF48D}");
        /// <summary>
        /// The twelve HdrMetadata fields run down to HdrMetadataWPyCoordinate. The x and y
        /// coordinate names are separate Guids, and nothing here pairs them.
        /// </summary>
        public static readonly Guid HdrMetadataBxCoordinate = new Guid("{17BFCDFE-DF0F-463B-B4F4-5B7A30FB5410}");
        public static readonly Guid HdrMetadataByCoordinate = new Guid("{A8F15BB4-697E-4D5A-8C4D-3EDCF8BA4C30}");
        public static readonly Guid HdrMetadataGxCoordinate = new Guid("{C7D769CB-C7F3-4857-B44A-2FA2B63024D8}");
        public static readonly Guid HdrMetadataGyCoordinate = new Guid("{55F0E989-9648-4658-BCB7-2C3F96DAF68C}");
        public static readonly Guid HdrMetadataMaxCLL = new Guid("{CAC8D67F-B43A-4EDA-B82E-10D391FBF762}");
        public static readonly Guid HdrMetadataMaxFALL = new Guid("{A56F0CE1-0C51-40D9-B2FA-964FCAFD2933}");
        public static readonly Guid HdrMetadataMaxMasterLuminance = new Guid("{5AF2DE44-8A15-430F-AD34-269A67F9C3F2}");
        public static readonly Guid HdrMetadataMinMasterLuminance = new Guid("{3A159113-B6AC-4080-B089-944CD04190D6}");
        public static readonly Guid HdrMetadataRxCoordinate = new Guid("{7344D5EF-62A6-43E3-8007-E88B7C40D6D3}");
        public static readonly Guid HdrMetadataRyCoordinate = new Guid("{2C71BA05-1863-4B57-B8BD-8FBE84C2DF45}");
        public static readonly Guid HdrMetadataWPxCoordinate = new Guid("{3D178858-9E4F-427A-9DA3-9C666AF18DCE}");
        public static readonly Guid HdrMetadataWPyCoordinate = new Guid("{9ADE45D3-B3A4-405B-94ED-E7F3CD4E0385}");
        /// <summary>
        /// Height and Width are placed by name alone, so Width sits near the end of the list.
        /// </summary>
        public static readonly Guid Height = new Guid("{099B056A-AEBD-4654-A8E8-20E8AD9F4F98}");
        public static readonly Guid IgnoreClosedCaptionErrors = new Guid("{B998F15B-62E8-4688-9A09-FF6735759C49}");
        public static readonly Guid IgnoreMarkinMarkout = new Guid("{121345B3-5F91-4133-9534-EC22E1376336}");
        public static readonly Guid ImageBlurFilterIdentifier = new Guid("{9943197E-28E4-405A-9849-77ED6BEC9728}");
        /// <summary>
        /// The ImageComposite names, from here to ImageCompositeWidthParam, are individual fields.
        /// ImageCompositeSetCollection and ImageCompositeSetTemplate sit among them because of
        /// their names.
        /// </summary>
        public static readonly Guid ImageCompositeEndTimeParam = new Guid("{2CECEC8C-3641-48BD-81B9-899B0EDD7F7F}");
        public static readonly Guid ImageCompositeFadeInTimeParam = new Guid("{38B3D3AF-2F1F-4441-A27B-2976260F3D57}");
        public static readonly Guid ImageCompositeFadeOutTimeParam = new Guid("{BC7FB702-DBFD-42BB-8E18-D071F36E078E}");
        public static readonly Guid ImageCompositeFilenameParam = new Guid("{FD411C4A-457A-4ED7-A33C-53267EF461A0}");
        public static readonly Guid ImageCompositeHeightParam = new Guid("{8ACAAC60-7BF0-4BA6-93EA-5CF85D622B96}");
        public static readonly Guid ImageCompositeLeftParam = new Guid("{81F669FD-49BB-4BFC-B36F-5E88E1D2FF31}");
        public static readonly Guid ImageCompositeOpacityParam = new Guid("{2FE0D69C-5C4C-4EC8-96B4-81F4987F5947}");
        public static readonly Guid ImageCompositeSetCollection = new Guid("{F15780E3-64F9-4FAE-8831-05979E45D9E2}");
        public static readonly Guid ImageCompositeSetTemplate = new Guid("{29922EA5-62C1-4CA1-A8D9-A39E1FC9742C}");
        public static readonly Guid ImageCompositeStartTimeParam = new Guid("{B1903AEC-2BB5-42B3-A3F5-ED9D807DBE15}");
        public static readonly Guid ImageCompositeTopParam = new Guid("{CB653539-5046-4EBB-BF61-3F5966DF607D}");
        public static readonly Guid ImageCompositeUseSourceDimension = new Guid("{7496256D-668B-4A6E-B15B-7FFA432098DC}");
        public static readonly Guid ImageCompositeUseSourceTimecode = new Guid("{8C98E892-2DDB-4F16-8351-1793126C6C15}");
        public static readonly Guid ImageCompositeWidthParam = new Guid("{A436A41A-B078-4D3F-8EEB-6ED80181F967}");
        public static readonly Guid ImageContrastFilterIdentifier = new Guid("{3DCF5C46-12A5-4A53-93C2-C15646DF2ABC}");
        public static readonly Guid ImageDitheringFilterIdentifier = new Guid("{1120C4A3-D4C8-42A6-9E00-3BA740427D5B}");
        public static readonly Guid ImageNoiseReductionFilterIdentifier = new Guid("{7DFD2825-F802-42B9-8D31-8C9F663E962D}");
        public static readonly Guid ImageOverlayFilterIdentifier = new Guid("{F0C58937-C808-4046-BFF7-1D073966A137}");
        public static readonly Guid ImageSharpenFilterIdentifier = new Guid("{AE11140C-38E3-410A-873C-4F08CDA51492}");
        public static readonly Guid ImproveScenChangeQuality = new Guid("{1FF1CC0F-D45B-4762-ADA0-67BAB343442E}");
        public static readonly Guid ImxAspectRatio = new Guid("{211F0890-67BA-415D-BC91-EC5304CF3A64}");
        public static readonly Guid ImxVideoProfile = new Guid("{F77A83B2-5760-4BAE-BEB6-7E6DE6598625}");
        public static readonly Guid IndependentFieldsCollection = new Guid("{F74C590D-3923-4816-BA85-75623328A6B5}");
        public static readonly Guid InitialPtsParam = new Guid("{DCABCEB0-962B-40BD-947A-2B453DD3ABCD}");
        public static readonly Guid InputColorMatrixParam = new Guid("{D456CF2E-71F6-4567-990D-4AD1C327BEDC}");
        public static readonly Guid InputColorPrimariesParam = new Guid("{3696C0AF-980E-4E77-9E35-FF1C9D3D1F57}");
        public static readonly Guid InputColorRange = new Guid("{52F7C958-BD61-4695-B371-3003998AD654}");
        public static readonly Guid InputColorTransferFuncParam = new Guid("{BA3B29F3-43D1-4C02-BF88-45E0D56CB667}");
        public static readonly Guid InputMemType = new Guid("{0483FF4F-0323-4331-B53D-94248822AC12}");
        /// <summary>
        /// These Insert names belong to the outer class. InsertSegmentFilterIdentifiers further
        /// down is a nested class; its fields are reached as
        /// Vocabulary.InsertSegmentFilterIdentifiers.Name and never clash with these.
        /// </summary>
        public static readonly Guid Insert608Param = new Guid("{313AB451-6A56-4234-A40E-13445EE7DE31}");
        public static readonly Guid Insert708Param = new Guid("{FE684E72-4A9A-4420-B679-780B788E50BB}");
        public static readonly Guid InsertAfdParam = new Guid("{2E293DA5-1AED-458F-B16F-09F47EC450DE}");
        public static readonly Guid InsertBlackFilterIdentifier = new Guid("{D7836A5C-C74D-45C5-BBD9-63A16AAE6FBA}");
        public static readonly Guid InsertDurationTimeParam = new Guid("{E10B502E-D439-4734-9016-726AD8D31F5A}");
        public static readonly Guid InsertEndTimeParam = new Guid("{87FCA666-248F-4575-B406-4579BCB3DCC2}");
        public static readonly Guid InsertFilterIdentifier = new Guid("{A0EAE6A2-1AAB-416F-95C7-F35ED3DC2B9B}");
        /// <summary>
        /// InsertHdAfdCollection comes before InsertHeightParam because 'd' sorts before 'e', and
        /// InsertSdAfdCollection comes before InsertSilenceFilterIdentifier for the same reason.
        /// </summary>
        public static readonly Guid InsertHdAfdCollection = new Guid("{140A9E85-FD07-4A61-80BE-6E034B4936ED}");
        public static readonly Guid InsertHeightParam = new Guid("{494D1801-0FA9-4FFD-9353-4C6679796F2E}");
        public static readonly Guid InsertLeftParam = new Guid("{9169A79B-73CE-4865-BE89-9221240C389F}");
        public static readonly Guid InsertOpacityParam = new Guid("{A579954F-B42A-4AE1-BF9F-9A479A2E4F78}");
        public static readonly Guid InsertSdAfdCollection = new Guid("{76A71225-4267-448D-BEA1-E24C446D8BE9}");
        public static readonly Guid InsertSilenceFilterIdentifier = new Guid("{E4859D67-8284-4E13-BF59-DAEC514F6B58}");
        public static readonly Guid InsertStartTimeParam = new Guid("{08C16DEF-D7B5-49B0-AC89-2A58BDF652C3}");
        public static readonly Guid InsertTopParam = new Guid("{E94B7942-8B33-44C4-8FAD-8A47541C7E5E}");
        public static readonly Guid InsertWidthParam = new Guid("{E91DCB84-CDFC-4354-8137-A01568131F38}");
        /// <summary>
        /// InterlaceMode comes before InterlacedAfdPlacementCollection because uppercase 'M' sorts
        /// before lowercase 'd'. InterlacingRulesFilterIdentifier follows both because 'e' sorts
        /// before 'i'.
        /// </summary>
        public static readonly Guid InterlaceMode = new Guid("{C266C6EC-242F-4F29-8C9C-509F7FC15589}");
        public static readonly Guid InterlacedAfdPlacementCollection = new Guid("{4C36DC57-4704-46EC-BDD4-A473EBF1E109}");
        public static readonly Guid InterlacingRulesFilterIdentifier = new Guid("{51C86012-9B1D-41A0-A2BC-4A67CD84B850}");
        public static readonly Guid IntraDcPrecision = new Guid("{9417F26D-F71F-43C9-9780-BAEE165F2227}");
        public static readonly Guid InverseTelecineCadenceParam = new Guid("{C0DE504E-D2ED-45DD-8C13-B43D156FF454}");
        public static readonly Guid InvertedMapping = new Guid("{0C813CF8-CA0F-454B-A557-A6B5630D24DA}");
        public static readonly Guid J2K_GPUContainerIdentifier = new Guid("{07CEA50A-F31B-4D55-8191-43DA1AE41F1F}");
        public static readonly Guid J2K_GPUContainerReaderIdentifier = new Guid("{38B29F7F-625E-47EF-93A7-0567B7322465}");
        public static readonly Guid KantarWatermarkAudienceLicense = new Guid("{3FF4867F-F792-4946-A2A1-20C428B0E818}");
        public static readonly Guid KantarWatermarkChannelNameParameter = new Guid("{05ACC347-95D8-477A-9F25-E101BB9F6DE9}");
        public static readonly Guid KantarWatermarkCollectionSNAP = new Guid("{23C08707-8BA7-413E-AEFA-A9317D067CC0}");
        public static readonly Guid KantarWatermarkCustomMetadataParameter = new Guid("{ECC575D7-1E80-4343-B447-F1215747D00B}");
        public static readonly Guid KantarWatermarkCustomMetadataSetCollection = new Guid("{3F3BD98E-1A44-472E-8E76-71945A5250DD}");
        public static readonly Guid KantarWatermarkCustomMetadataSetTemplate = new Guid("{5054A29E-1D7B-449C-96B4-8482DFD08237}");
        public static readonly Guid KantarWatermarkFilterIdentifier = new Guid("{AB3F6CC6-4C43-4BC6-AE83-C13640DF32E2}");
        public static readonly Guid KantarWatermarkLicense = new Guid("{F5F1148E-CD79-4398-B710-8787C0618027}");
        public static readonly Guid KantarWatermarkMetadataEntry = new Guid("{7E5B51B3-D3A7-4096-9183-EC2F0823F943}");
        public static readonly Guid KantarWatermarkMetadataFile = new Guid("{285DE802-B41C-46AF-AC6C-74E9EEBAA74E}");
        public static readonly Guid KantarWatermarkMetadataFileParameter = new Guid("{96DACEC8-D864-4F2A-8A2C-C9BDEFFCE697}");
        public static readonly Guid KantarWatermarkMetadataSelectionMode = new Guid("{1790C087-FC61-46BC-B65F-8A6CDC8EF5B7}");
        public static readonly Guid KantarWatermarkReportPath = new Guid("{AF169FB7-1F58-4EFA-B347-F7810E38EBA8}");
        public static readonly Guid KantarWatermarkSelectionLicenseLocation = new Guid("{9AFA2D07-068E-410B-A0C1-B67707A08B28}");
        public static readonly Guid KantarWatermarkUniqueIDParameter = new Guid("{D83BE236-C61D-4D08-851E-E4B98467915C}");
        public static readonly Guid KanterWatermarkingMethod = new Guid("{22C51E9B-3FA4-4EFD-AAF7-906DD4437B9B}");
        public static readonly Guid KeepBothCollection = new Guid("{BC0839D2-3A36-4002-BDED-E7543A9A7C59}");
        public static readonly Guid KeepLowersCollection = new Guid("{1F75F83D-7965-4E4F-B59F-C73F03F20712}");
        public static readonly Guid KeepUppersCollection = new Guid("{204214ED-6618-4546-81D8-2BF09D6BD1BC}");
        /// <summary>
        /// KeyFrameInterval comes before the Keyframe names because uppercase 'F' sorts before
        /// lowercase 'f'. The two spellings are different identifiers with different Guids.
        /// </summary>
        public static readonly Guid KeyFrameInterval = new Guid("{2A932722-57D3-4226-BAB0-BE9C04F0CD6C}");
        public static readonly Guid KeyframeFrameHeight = new Guid("{1E3DD00B-7977-42EA-B5AB-369A6B53E595}");
        public static readonly Guid KeyframeFrameWidth = new Guid("{E181E15E-EE53-49E0-B78E-1B0E15EDD59E}");
        public static readonly Guid KeyframeImageQuality = new Guid("{D98502BD-1E86-4B2D-B4F9-04DA52058AD4}");
        public static readonly Guid KeyframeRepeatingCollection = new Guid("{EE64F051-5092-4844-81BA-58F672BA5BF9}");
        public static readonly Guid KeyframeRepeatingTimeParam = new Guid("{C0C693A9-A6BD-41D3-A2AA-7F4B92F881E6}");
        public static readonly Guid KeyframeSceneChangeMinInterval = new Guid("{BB14F60B-28A0-4373-8CC2-DE4D25719AC6}");
        public static readonly Guid KeyframeSceneChangeSensibility = new Guid("{8DC4DB34-FC9C-4441-97B1-D25B7B7AEBA4}");
        public static readonly Guid KeyframeSceneChangesCollection = new Guid("{E2D25DD0-3D3A-459B-84A2-B80A5ABFFE4C}");
        public static readonly Guid KeyframeSingleCollection = new Guid("{BC5C1225-D379-489C-9EDD-2CD817715C9B}");
        public static readonly Guid KeyframeSingleTimeParam = new Guid("{DD6F13B8-8989-4113-8D12-7639936FB061}");
        /// <summary>
        /// LUTColorSpaceInput and LUTColorSpaceOutput come before LanczosSensitivityParam because
        /// uppercase 'U' sorts before lowercase 'a'.
        /// </summary>
        public static readonly Guid LUTColorSpaceInput = new Guid("{6F00B1AD-5986-481F-BAB8-C8EB6A3C9084}");
        public static readonly Guid LUTColorSpaceOutput = new Guid("{17AC244C-E7B1-4E8A-9AA7-7F63A096815B}");
        public static readonly Guid LanczosSensitivityParam = new Guid("{83857BB7-8DC7-4AB2-8884-85DC1D9BB43D}");
        public static readonly Guid Language = new Guid("{48179B09-D93B-471F-9325-08DA8FE42D8A}");
        public static readonly Guid LanguageCode = new Guid("{5A42288C-E7A8-4247-8570-F98F3405E55B}");
        public static readonly Guid LeftInsetParam = new Guid("{11424F1A-0947-4469-993B-1FB58582BD88}");
        public static readonly Guid LegacyColorLookupTableFilterIdentifier = new Guid("{210B9968-A758-4195-8DEF-8291FA258BCB}");
        public static readonly Guid LegacyColorSpaceFilterIdentifier = new Guid("{3051EB6F-81DC-4B14-B932-8C56E2504C75}");
        public static readonly Guid LoopMediaTimeParam = new Guid("{DA9184A3-4595-485D-B6C2-027A54C041DB}");
        public static readonly Guid LoudnessAdjustmentParameterSet = new Guid("{A728EFF8-7076-4CB4-A078-7F6ACACDBDF3}");
        /// <summary>
        /// MVPrecision comes before MaintainGOPStructure by the same rule: 'V' sorts before 'a' at
        /// the second character.
        /// </summary>
        public static readonly Guid MVPrecision = new Guid("{7E6CC34B-935A-488B-98A2-EEFCCF874241}");
        public static readonly Guid MaintainGOPStructure = new Guid("{24CEBD1B-5683-4587-8646-083897F3F4C0}");
        public static readonly Guid ManualCollection = new Guid("{49FE50FC-41C9-4AB4-A4BC-427112072459}");
        public static readonly Guid ManualMasterGain = new Guid("{7C12FD23-7D1B-4132-8968-84EC9D8AFCBC}");
        public static readonly Guid MaskBottomParam = new Guid("{7C9810EC-CC38-450B-B8E2-DF310F01B9E3}");
        public static readonly Guid MaskColorParam = new Guid("{1B89739C-3874-4B81-A358-DA0FA3153700}");
        public static readonly Guid MaskLeftParam = new Guid("{4C2593B7-09AE-4F66-9B3B-0995811681EF}");
        public static readonly Guid MaskRightParam = new Guid("{D77EB20F-68DE-4120-85C6-666A05E3C9C6}");
        public static readonly Guid MaskTopParam = new Guid("{75144E50-BC83-4A21-8492-57CE3C0EB55A}");
        public static readonly Guid MaximumGamutLimit = new Guid("{0276AF3C-FE41-4CC5-88AD-5E57547A4F8B}");
        /// <summary>
        /// MaximumValueU, MaximumValueV and MaximumValueY are three separate fields, and so are the
        /// matching MinimumValue names below. Nothing in this class ties a minimum to its maximum.
        /// </summary>
        public static readonly Guid MaximumValueU = new Guid("{37A3BEE2-9FAE-42CE-8B66-83F4AB51D10A}");
        public static readonly Guid MaximumValueV = new Guid("{A0ABA1B1-403F-4DF8-8C35-1F88B15F5044}");
        public static readonly Guid MaximumValueY = new Guid("{5995382D-9A58-437D-B7B7-D8ACE528C8F7}");
        public static readonly Guid MediaEndTimeParam = new Guid("{9F032D74-F46D-4313-86DD-2192AD23F6A8}");
        public static readonly Guid MediaExpansionConverterIdentifier = new Guid("{677AED6C-3562-439B-8F8E-9E37B3BDD8E8}");
        public static readonly Guid MediaSourceVideoTimingParam = new Guid("{A4322F4E-5B02-425E-BA9B-DB2C46E09C72}");
        public static readonly Guid MediaStartTimeParam = new Guid("{AF778B66-9795-46E7-B9DA-B2FCA98EBEF4}");
        public static readonly Guid MetadataProcessingFilterIdentifier = new Guid("{36219E54-083C-4781-9D19-511EFB43FB58}");
        public static readonly Guid MinimumDialogThresholdParam = new Guid("{3B16FD3F-A3D3-4777-A2F0-FE3D3DAEA423}");
        public static readonly Guid MinimumGamutLimit = new Guid("{3713B458-A78D-4C85-A75F-B414C740BA97}");
        public static readonly Guid MinimumValueU = new Guid("{D93B44E8-72AD-4E43-B1AB-B61D5F75DD45}");
        public static readonly Guid MinimumValueV = new Guid("{6121CAE2-E99E-4339-BE42-7670AEB64D4D}");
        public static readonly Guid MinimumValueY = new Guid("{9944DEBB-ACEC-4555-A2AD-8ABD145E8E6C}");
        public static readonly Guid MotionAdaptiveCollection = new Guid("{EA244F4F-4059-45F7-80BE-38DEC7D3E160}");
        public static readonly Guid MotionCompensatedCollection = new Guid("{9818D566-070A-4BFE-941F-B298440CCF05}");
        public static readonly Guid MotionEstimationFactor = new Guid("{90ECCA03-2200-473D-8DA4-81381B2853C3}");
        /// <summary>
        /// MpaCollection comes before the Mpeg names because 'a' sorts before 'e'.
        /// Mpeg1CodecIdentifier and the Mpeg2 names come before MpegClosedGop because digits sort
        /// before letters.
        /// </summary>
        public static readonly Guid MpaCollection = new Guid("{FF1EDA87-009B-4357-8E81-0D07C7E3EF3B}");
        public static readonly Guid Mpeg1CodecIdentifier = new Guid("{B66F2426-8838-4644-9CD7-76B91CBD7E5E}");
        public static readonly Guid Mpeg2Chroma = new Guid("{43FBE26A-B953-46D5-B6F3-713B459F77B2}");
        public static readonly Guid Mpeg2Level = new Guid("{8CE45753-5474-4539-BEC9-7ADB89F549BC}");
        public static readonly Guid Mpeg2Profile = new Guid("{82676139-514A-4F3F-B02C-A062688FAF76}");
        public static readonly Guid Mpeg2SetGopTimecode = new Guid("{C7D2B690-4284-45D6-B4EE-CA2D8D1FE265}");
        public static readonly Guid MpegClosedGop = new Guid("{85543BBF-385C-46FF-A112-0057696AEA8C}");
        public static readonly Guid MpegEncoderVersion = new Guid("{A8B7F468-DE43-4DDC-BE7B-F62EB28D0D8A}");
        public static readonly Guid MpegLayer2CodecIdentifier = new Guid("{219C414A-12A8-4457-B0C8-32E55C1DE9DA}");
        /// <summary>
        /// The Mxf names are ordered by their next word: MxfAncData, then MxfAudio, then MxfMca,
        /// then MxfOp1a.
        /// </summary>
        public static readonly Guid MxfAncDataEssenceContainerParam = new Guid("{573CD621-A692-42FD-93D8-7130CAE5CBA6}");
        public static readonly Guid MxfAudioAacEssenceContainer = new Guid("{55F67924-7C49-4960-9658-953DC8FC6F1B}");
        public static readonly Guid MxfAudioLangaugeSettings = new Guid("{C448B5F3-7F14-4C17-AAD9-308B4E85D6BB}");
        public static readonly Guid MxfAudioWrapAsBwf = new Guid("{351215FF-51F0-47CF-8281-93453E51FBDF}");
        public static readonly Guid MxfMcaAudioContentKind = new Guid("{014D23B6-7E1E-41CE-AA72-8AEF5D0BD317}");
        public static readonly Guid MxfMcaAudioElementKind = new Guid("{D0586165-CAC8-406C-94F6-EB5468A11FC3}");
        public static readonly Guid MxfMcaContentTitle = new Guid("{E7490B09-D9D5-4AD0-8CA8-53B4098943EF}");
        public static readonly Guid MxfMcaTitleVersion = new Guid("{C0D3A044-B02A-465F-9D4A-0B1E2D6AE30C}");
        public static readonly Guid MxfOp1aPartitionDurationParameter = new Guid("{622D9BA8-BE30-4DC1-B7EA-2CA9415EFC3B}");
        public static readonly Guid MxfOp1aPartitionStrategyParameter = new Guid("{6E2B36A0-5924-4099-A4DA-8D699EC3C164}");
        public static readonly Guid NEXGUARD_WATERMARK_LICENSE = new Guid("{E529179E-DC6F-4DA7-8A5E-AB4251F2F91B}");
        public static readonly Guid NearestNeighborCollection = new Guid("{A18A16F0-2326-4E7F-86EC-5E7764BE1586}");
        public static readonly Guid NexGuardKey = new Guid("{4E638747-D5CE-49EC-85A5-4C0ED5507E8D}");
        public static readonly Guid NexGuardKeyIndexParam = new Guid("{2E3B7D06-085B-4442-BF95-818A57905034}");
        public static readonly Guid NexGuardLicensePathParam = new Guid("{A545D30F-83EA-4304-9342-B101C9AA3739}");
        public static readonly Guid NexGuardWatermarkFilterIdentifier = new Guid("{E1116228-5ECD-4996-8735-D3610409822B}");
        public static readonly Guid NexGuardWatermarkG2FilterIdentifier = new Guid("{4D102386-F97F-4DA1-AE5C-AEF2A0723929}");
        public static readonly Guid NexGuardWatermarkG2Payload = new Guid("{F398382C-52A3-4E78-AE36-570C2CAA63EB}");
        public static readonly Guid NexGuardWatermarkG2Presets = new Guid("{051A6E64-7921-4FC5-81DA-634033BEBC74}");
        public static readonly Guid NexGuardWatermarkIDParam = new Guid("{24F57EBD-A312-48F9-9803-CB8A0B739BD4}");
        public static readonly Guid NexGuardWatermarkLicenseContent = new Guid("{A1566C00-FD6A-4629-B648-2D5A77ED0D16}");
        public static readonly Guid NexGuardWatermarkLicenseContentCollection = new Guid("{0E41EA1B-7E13-44EB-AF32-BAD65F272CAF}");
        public static readonly Guid NexGuardWatermarkLicenseContentSelection = new Guid("{41F33A81-FFBA-4A8C-BCD1-804694476929}");
        public static readonly Guid NexGuardWatermarkLicenseNoContentCollection = new Guid("{0474CCF4-4CB2-448D-B570-977004C14B07}");
        public static readonly Guid NexGuardWatermarkStengthParam = new Guid("{8F31DB9E-E36D-4F42-A5CD-9E560D032219}");
        public static readonly Guid NielsenId3AudioCodecParam = new Guid("{531F116E-62CB-4D45-B366-E707F5782869}");
        public static readonly Guid NielsenId3ChannelParam = new Guid("{ECBC9CCC-5F74-4F15-BBEA-2182AE7D24F9}");
        public static readonly Guid NielsenId3DeviceIdParam = new Guid("{577AA024-2837-4B50-B266-43F546DC9851}");
        public static readonly Guid NielsenId3DistributorIdParam = new Guid("{2DA363B7-2474-4D3A-8564-C67DE7F220D1}");
        public static readonly Guid NielsenId3FilterIdentifier = new Guid("{09CD1C53-BD85-42B1-A6E7-E913DCCA2D2F}");
        public static readonly Guid NielsenId3SystemVersionParam = new Guid("{FD119533-DAF5-4441-9279-7D6DC1B69BF3}");
        public static readonly Guid NielsenId3VendorIdParam = new Guid("{4F8453F9-FF33-48CD-A511-7559B5B8EFF7}");
        /// <summary>
        /// NoBlurCollection through NoSharpenCollection come before NoiseReductionWindowSizeParam
        /// because any uppercase letter sorts before 'i'. NoneCollection follows
        /// NoiseThresholdParam because 'i' sorts before 'n'.
        /// </summary>
        public static readonly Guid NoBlurCollection = new Guid("{454FE44B-37D9-4B34-90A7-E021EA7BDD59}");
        public static readonly Guid NoDynamicRangeCorrectionCollection = new Guid("{267088AF-3D50-4F33-BAFD-CFF460E19289}");
        public static readonly Guid NoGammaCorrectionCollection = new Guid("{DA37D49A-555E-413B-B1A4-7E6872823CA6}");
        public static readonly Guid NoHDRCollection = new Guid("{A237CAE6-CFD0-4251-88F6-C28125CDA42E}");
        public static readonly Guid NoNoiseReductionCollection = new Guid("{37C34250-FF1B-42EB-9FF5-7B8028D93B47}");
        public static readonly Guid NoPrecisionDitheringCollection = new Guid("{3A5A076E-E500-4028-8CCD-86465971BB66}");
        public static readonly Guid NoSaturation = new Guid("{FDA2B49E-9EDB-4116-B3E5-DA664344321D}");
        public static readonly Guid NoSharpenCollection = new Guid("{2CEB0415-27C2-44A5-81D8-0136EC2F0992}");
        public static readonly Guid NoiseReductionWindowSizeParam = new Guid("{A5AAE648-3282-447F-B6F3-7E0FB554FA4D}");
        public static readonly Guid NoiseThresholdParam = new Guid("{C80A9EEA-E19B-4DE3-B8C2-BC5634F31EF1}");
        /// <summary>
        /// NoneCollection and NotEnabledCollection are separate Guids, so a check for one does not
        /// match the other.
        /// </summary>
        public static readonly Guid NoneCollection = new Guid("{A88FC812-4AD2-4B29-8840-936391530FC6}");
        public static readonly Guid NotEnabledCollection = new Guid("{18483A73-D00B-428C-9F68-C495D3B00E46}");
        public static readonly Guid NotLowDelayParam = new Guid("{39DCFBBB-E66D-427A-AFE9-A4783F41640D}");
        public static readonly Guid NumBFrames = new Guid("{95D211BB-9800-4035-8767-BDFFD99D9CCB}");
        public static readonly Guid ObratiaLosslessCodecIdentifier = new Guid("{A9CEB3CF-16A1-49BA-B033-B076E0A4A615}");
        public static readonly Guid OpenFile = new Guid("{F0BAA2B9-83DE-410E-8A32-D6F2F5B70AE4}");
        public static readonly Guid OpenFileTimeout = new Guid("{B4A315F0-6699-4D4B-904F-5A8FAE6825B9}");
        public static readonly Guid OpenSubtitleOverlayFilterIdentifier = new Guid("{5E2A1052-3778-4051-815B-2A6DABD0E1E7}");
        public static readonly Guid OptimizeForLowBitrates = new Guid("{F3C18A6C-8913-44DA-9391-56C6D95C6836}");
        public static readonly Guid OpusCodecIdentifier = new Guid("{AD678D7D-33E5-4045-8E0B-DAD50A406647}");
        public static readonly Guid OpusComplexityParameter = new Guid("{7D64C343-8023-44AE-93AC-42EC905967AF}");
        public static readonly Guid OutputColorMatrixParam = new Guid("{D305B89D-9E62-4880-A51B-A08DA72C61D4}");
        public static readonly Guid OutputColorPrimariesParam = new Guid("{D9CC038B-188F-4062-B154-FFB5779E43BF}");
        public static readonly Guid OutputColorRange = new Guid("{C7670B3D-0AAE-482E-9B99-29CCDDDEE8B7}");
        public static readonly Guid OutputColorTransferFuncParam = new Guid("{5F0237BB-3C26-480D-991F-E7E03F568E6C}");
        /// <summary>
        /// The Overlay names are ordered by the word after Overlay. OverlayFileFilterIdentifier
        /// comes before OverlayFilterIdentifier because 'e' sorts before 't', and
        /// OverrideTimeCodeCollection follows them all.
        /// </summary>
        public static readonly Guid OverlayEndTimeParam = new Guid("{61783267-D645-404B-BDF8-E9A0B6C646FB}");
        public static readonly Guid OverlayFadeInParam = new Guid("{BF53D581-D636-4CEF-9DD5-54B31770FFCE}");
        public static readonly Guid OverlayFadeOutParam = new Guid("{6EAF7E0F-CE5A-45DF-81F2-A05F5F7C6F8F}");
        public static readonly Guid OverlayFileFilterIdentifier = new Guid("{282E284B-3D7B-47B2-A584-68A021D4DE91}");
        public static readonly Guid OverlayFilterIdentifier = new Guid("{5B0844B3-3EA7-4135-BBAD-AA894FAF9FCF}");
        public static readonly Guid OverlayHeightParam = new Guid("{67A37305-DAE8-42DE-A59A-876D967C4F36}");
        public static readonly Guid OverlayLeftParam = new Guid("{EAAE6F2E-F5B4-46E8-9911-04DC34B5CB34}");
        public static readonly Guid OverlayLoopingParam = new Guid("{D6B077F7-5DDC-48E7-B153-26A81B5E981D}");
        public static readonly Guid OverlayOpacityParam = new Guid("{D5EC3DDD-C88C-4F4B-BEEA-58F3CB49485F}");
        public static readonly Guid OverlayScalingFactorXParam = new Guid("{C221B8DE-7B18-4182-ACE9-7FE5D740C533}");
        public static readonly Guid OverlayScalingFactorYParam = new Guid("{FB3C0170-0E7B-4A68-9023-884231BBD1BA}");
        public static readonly Guid OverlayStartTimeParam = new Guid("{CBD1D15A-ACC1-40B7-B2FC-720F4260499C}");
        public static readonly Guid OverlayTopParam = new Guid("{D7D66105-1703-4BA5-9C8B-EB304402778E}");
        public static readonly Guid OverlayWidthParam = new Guid("{7088E9E2-357D-4D2B-BBCE-006E2AC8D5D7}");
        public static readonly Guid OverrideTimeCodeCollection = new Guid("{F1FB21D8-5BAF-4FE1-A259-BA5F08AB1F6A}");
        public static readonly Guid PcrOffsetParam = new Guid("{6E853C14-7BAD-47A5-89D6-812ED4B783AC}");
        public static readonly Guid PeakLimitParam = new Guid("{E1DDF28C-EC90-46D9-8F55-9D9A950A1074}");
        public static readonly Guid PerformCautiousInverseTelecineParam = new Guid("{3AD63294-B4A0-4F01-9EEF-9BB78C33803B}");
        public static readonly Guid PerformFixedCadenceInverseTelecineParam = new Guid("{776C4473-A62E-415D-BA7D-BB3DDC906269}");
        public static readonly Guid PerformInverseTelecineParam = new Guid("{2550DF06-F1C0-4E92-A55D-57FAE2626818}");
        public static readonly Guid PidParam = new Guid("{D9D18411-6996-4169-9A47-253D3E175F2A}");
        public static readonly Guid PmtPatOnceParam = new Guid("{EB594366-ACF9-4BFF-A63A-34723913EC15}");
        public static readonly Guid PpsInEveryFrame = new Guid("{9C46CD55-809F-4140-B7BF-D823505DE1F1}");
        /// <summary>
        /// Preserve708IfExistsParam comes before PreserveAudioTracksParam because digits sort
        /// before letters, and PreserveID3Param comes before PreserveOP47IfExistsParam because 'I'
        /// sorts before 'O'.
        /// </summary>
        public static readonly Guid Preserve708IfExistsParam = new Guid("{F876D44E-8687-4689-AF4B-A918BBCC68C5}");
        public static readonly Guid PreserveAudioTracksParam = new Guid("{D21C9BBC-87A1-413E-B378-67DDF781BE7F}");
        public static readonly Guid PreserveID3Param = new Guid("{414CD2E2-315B-4AB9-AA45-32DE915F6F7A}");
        public static readonly Guid PreserveOP47IfExistsParam = new Guid("{405DFA0D-6D34-4859-8FE2-4B72768D6B60}");
        public static readonly Guid PreserveScte35Param = new Guid("{7D4714AB-90A2-4049-A0AD-BB4E8B63926D}");
        /// <summary>
        /// ProResQuality comes before ProgramMapPIDParam because uppercase 'R' sorts before
        /// lowercase 'g'.
        /// </summary>
        public static readonly Guid ProResQuality = new Guid("{A6D766EF-FE51-4ED9-AB12-40270806D59D}");
        public static readonly Guid ProgramMapPIDParam = new Guid("{B1D35A50-68EB-4E4E-9787-FD427191DF68}");
        public static readonly Guid ProgressiveAfdLineNumber = new Guid("{A024E03D-9A65-46A2-8A2C-56D2D0068EEE}");
        public static readonly Guid ProgressiveAfdPlacementCollection = new Guid("{D2EAC7B0-A340-4041-B14C-ED9B01302EFE}");
        public static readonly Guid PsiPeriodParam = new Guid("{10E2E69F-F064-4A21-82F1-52B637F7BCE9}");
        public static readonly Guid QuadByteAlignmentParam = new Guid("{7B8B8621-B52E-46FA-8EFD-A13AB5C8E936}");
        public static readonly Guid R3DHalfResolution = new Guid("{071F094B-A379-4307-9028-15C04BD0E8C6}");
        public static readonly Guid R3DLightSpeed = new Guid("{8CADBA04-77A0-4877-83D1-CCD690D0CE3A}");
        public static readonly Guid RandomAccessIndicatorParam = new Guid("{B80DD937-8393-4CFC-AA4F-0926C094E47A}");
        public static readonly Guid RateControl = new Guid("{0076B324-75FF-40C5-8A8E-67C5E531078F}");
        public static readonly Guid ReinterlacingParam = new Guid("{D999E8E7-E4C8-4D4A-80FF-65B361298692}");
        public static readonly Guid RepetitionRate = new Guid("{670EF849-0E92-49A1-8F89-3D57D048D6A5}");
        public static readonly Guid ResizeBilinearCollection = new Guid("{BC38D9D7-C27D-4911-853D-4D1ED2BB89C7}");
        public static readonly Guid ResizeBothCollection = new Guid("{98102890-E954-41CD-84C2-1497DE49960C}");
        public static readonly Guid ResizeGaussianCollection = new Guid("{CB32386C-CC14-45B9-B44D-8434E4E33208}");
        public static readonly Guid ResizeLanczosCollection = new Guid("{417DC5FA-3173-46CC-A60B-E863CC6595DD}");
        public static readonly Guid RestrictedIdentifier = new Guid("{64342FF3-64E6-4B5F-A98C-99E18F37B368}");
        public static readonly Guid RightInsetParam = new Guid("{27C54E2C-A5A9-4D51-BFAD-8CE255061306}");
        /// <summary>
        /// The Rotation names sort character by character, not by number. Rotation180Degree and
        /// Rotation270Degree come before Rotation90Degree because '9' sorts after '2', even though
        /// 90 is the smaller angle.
        /// </summary>
        public static readonly Guid Rotation0Degree = new Guid("{6D37DC79-F9DC-4918-AC1E-61056F5D4EEC}");
        public static readonly Guid Rotation180Degree = new Guid("{48971B4A-42D3-4AD5-A1ED-3C8F43931010}");
        public static readonly Guid Rotation270Degree = new Guid("{75D22844-F279-4D69-8A90-DC7B9CDF289C}");
        public static readonly Guid Rotation90Degree = new Guid("{2ABF2C48-EC86-4422-A132-B15129E899BA}");
        public static readonly Guid RoundingModeParam = new Guid("{5A9D1BF2-C825-4D5E-B1C7-890F75BE6DF0}");
        public static readonly Guid SameAsSourceCaptionTrack = new Guid("{341DE7F5-C3CB-43CB-BB05-95E99F8803B3}");
        /// <summary>
        /// SampleAspectRatioHeight and SampleAspectRatioWidth are two independent fields.
        /// AspectRatio, near the top, is a separate Guid again.
        /// </summary>
        public static readonly Guid SampleAspectRatioHeight = new Guid("{9B3EAF8E-3F45-4B89-BCD2-951B18760174}");
        public static readonly Guid SampleAspectRatioWidth = new Guid("{F799516C-9380-4977-B7C0-BCC83485E2A6}");
        public static readonly Guid SampleRate = new Guid("{8F1D8B54-5AD6-4D35-87E3-CC044C452F11}");
        public static readonly Guid SaturationFilter = new Guid("{8388440E-F63F-4024-9192-FCD1DC4567EA}");
        public static readonly Guid SaturationParam = new Guid("{97E2FD0D-E95E-45F6-8D01-F492EBACE7BE}");
        public static readonly Guid SccFieldParam = new Guid("{568DF0EC-E169-43C5-AC5E-B495EAFE6778}");
        /// <summary>
        /// The ScreenOpenSubtitle names include Collection, Selection and Value forms. Each is its
        /// own Guid, and this class does not tie a Value to its Collection or Selection.
        /// </summary>
        public static readonly Guid ScreenOpenSubtitleStartTimecodeCollection = new Guid("{87639C69-A041-4466-A945-44DCEDBB1339}");
        public static readonly Guid ScreenOpenSubtitleStartTimecodeSelection = new Guid("{46275730-44B4-4172-A8B8-446566BFA838}");
        public static readonly Guid ScreenOpenSubtitleStartTimecodeValue = new Guid("{A1BFC741-56FA-4061-A2D8-158A63775186}");
        public static readonly Guid ScreenOpenSubtitleTimeOffsetMilliseconds = new Guid("{4A010D42-7F79-4C46-979F-BA86B4610435}");
        public static readonly Guid ScreenOpenSubtitleUseMovieStartTimecodeCollection = new Guid("{293D9C32-17B0-4AE3-858A-30E3D25B9406}");
        public static readonly Guid ScreenOpenSubtitleUseMovieStartTimecodeValue = new Guid("{7BBEE977-1E76-4A55-B3D9-FBFFD25D3E74}");
        public static readonly Guid ScreenOpenSubtitleXmlParam = new Guid("{5A3AD714-D46E-4A99-B76E-F8D5563AA358}");
        public static readonly Guid Scte20ClosedCaptionParam = new Guid("{A39D16B8-99BB-4122-BC7E-772822754A60}");
        public static readonly Guid Scte21ClosedCaptionParam = new Guid("{694A7876-D581-46F5-9482-F582D4133AFD}");
        public static readonly Guid SeiClosedCaptionParam = new Guid("{51A8649E-41B0-454E-ABBD-CDD8C107D3CA}");
        public static readonly Guid SexualDialog = new Guid("{22B26523-0698-4877-9778-EEEA0836EB6E}");
        public static readonly Guid SexualSituations = new Guid("{522A6A59-05E9-42D9-A3B4-AE35F53B659C}");
        public static readonly Guid SharpenMixParam = new Guid("{846C7727-ADBC-4ACE-8EAE-62FAC69D0AF3}");
        public static readonly Guid SharpenWindowSizeParam = new Guid("{36DCE44D-AFD3-40C3-B556-CF8944BEC299}");
        public static readonly Guid SilenceGenerationIdentifier = new Guid("{1079E857-6E0E-4699-881C-799CBE85134C}");
        public static readonly Guid SmoothInterpolationParam = new Guid("{E8C205B6-539B-479D-9543-D59589B641E9}");
        public static readonly Guid Smpte328Timecode = new Guid("{A49AAAD4-6E53-49C6-BFB7-1CDF43F55F36}");
        public static readonly Guid SnapFrameParam = new Guid("{898A1871-7A13-4667-B0B3-FD3BCE08D55D}");
        public static readonly Guid SourceAfdCollection = new Guid("{D391593F-743A-45FE-A934-872C7A6C3FFC}");
        public static readonly Guid SourceDialogLoudnessParam = new Guid("{D0AB77E8-6220-4BFB-945D-8C059A2AAE44}");
        public static readonly Guid SourceDialogPercentageParam = new Guid("{D4EA0AB4-70B3-4550-88D7-14664A7F5D18}");
        public static readonly Guid SourceLoudnessParam = new Guid("{87004C7B-2D1F-45A6-93C3-7FEBB3F962D7}");
        public static readonly Guid SourcePeakParam = new Guid("{D2A3B99A-D4D1-43C0-92D4-9D2A3CFD961B}");
        public static readonly Guid SourceTimeCodeCollection = new Guid("{9C9F4C23-E79B-448B-A2A2-C957C1CCC3C9}");
        public static readonly Guid SpatialInterlacingCheckParam = new Guid("{00765935-36FF-49C7-9B8F-06720B5F68F0}");
        public static readonly Guid SpecifyInsetCollection = new Guid("{3450ABF1-97E0-4CF4-9C7E-206A50C4C741}");
        public static readonly Guid SpeedQualityParam = new Guid("{715434EF-9707-40C2-910F-8F03EB7DA52C}");
        public static readonly Guid StartReferenceParam = new Guid("{9DFB902A-CC6C-43D4-9DBC-2AED1F5D1AA7}");
        public static readonly Guid StartWithIFrame = new Guid("{331EF65A-3751-4C57-8BDB-96A36015208C}");
        /// <summary>
        /// StatisticsFileInIdentifier and StatisticsFileOutIdentifier are two different values of
        /// the same type, so passing one where the other is expected still compiles.
        /// </summary>
        public static readonly Guid StatisticsFileInIdentifier = new Guid("{808D5F4D-00C7-45B6-9E13-74CD07887D62}");
        public static readonly Guid StatisticsFileOutIdentifier = new Guid("{834056F2-0EB0-4919-A358-B4D066C873DB}");
        public static readonly Guid StillImageTimeCodeParam = new Guid("{52BCB698-88BC-457D-B546-414328123067}");
        public static readonly Guid SubSampleCollection = new Guid("{E0A639CF-0AAE-45B4-8B29-0DD583264586}");
        /// <summary>
        /// The Subtitle run ends at SubtitleWidthParam and is followed by
        /// SubtitlesDisabledCollection, because uppercase 'W' sorts before the lowercase 's' of
        /// Subtitles.
        /// </summary>
        public static readonly Guid SubtitleBackgroundColorEnabledParam = new Guid("{ACF7B3FA-8314-4FA4-B2F1-0D394B68EBCE}");
        public static readonly Guid SubtitleBackgroundColorParam = new Guid("{877098E4-438C-4D7A-AE53-A6820ACCD662}");
        public static readonly Guid SubtitleBackgroundOpacityParam = new Guid("{F5233E55-AFE2-448E-93BF-6EEA219FC0B4}");
        public static readonly Guid SubtitleCaptionChannelParam = new Guid("{80BED8F4-D6A0-4A99-89AD-7D4110D2DF57}");
        public static readonly Guid SubtitleCompressorParam = new Guid("{56C69B2A-129E-407B-AAD4-C8E03A6A20BB}");
        public static readonly Guid SubtitleDropShadowEnableParam = new Guid("{530A162B-D864-4D57-9F69-3C0264717DC7}");
        public static readonly Guid SubtitleDvbColorDepthParam = new Guid("{EED043EC-D623-473D-A859-1977B84CE44E}");
        public static readonly Guid SubtitleDvbPageNumberParam = new Guid("{AA6CC0AD-7F1C-44C6-8FA8-0F2B31EF0257}");
        /// <summary>
        /// SubtitleFileInIdentifier and SubtitleFileOutIdentifier are two different Guids. Both are
        /// of type Guid, so swapping them still compiles.
        /// </summary>
        public static readonly Guid SubtitleFileInIdentifier = new Guid("{8A80ED6F-C5E5-4112-88A0-F08F0ECA417D}");
        public static readonly Guid SubtitleFileOutIdentifier = new Guid("{C4D80868-7437-4F3B-B2DC-92AFD08E5013}");
        public static readonly Guid SubtitleFontParam = new Guid("{6FCF17FC-FEBC-4F3F-B1A0-6CDE4520C937}");
        public static readonly Guid SubtitleFontScaleParam = new Guid("{1597000F-A477-4E66-9797-79B5FF0CC6BB}");
        /// <summary>
        /// SubtitleForceBoldParam comes after SubtitleFontParam and SubtitleFontScaleParam because
        /// 'n' sorts before 'r', and it comes before the SubtitleForeground names because 'c' sorts
        /// before 'e'.
        /// </summary>
        public static readonly Guid SubtitleForceBoldParam = new Guid("{ADA9396D-4ABE-410C-A2FC-F249BCE73B52}");
        public static readonly Guid SubtitleForegroundColorEnabledParam = new Guid("{81D7A3E1-524E-4B8B-89B7-872300B7DE9E}");
        public static readonly Guid SubtitleForegroundColorParam = new Guid("{9A4831B1-AB90-4F9B-994C-18C2870C2735}");
        public static readonly Guid SubtitleForegroundOpacityParam = new Guid("{AC0CD331-25C5-4F77-9CFC-E2C52C4EC301}");
        public static readonly Guid SubtitleHeightParam = new Guid("{C7D6621B-76E0-4A63-BC7C-E5C91D498216}");
        public static readonly Guid SubtitleLanguage = new Guid("{EE8126D2-2233-4C7C-B7BF-846C4E679082}");
        public static readonly Guid SubtitleLanguageCode = new Guid("{05CC122E-CF4B-46D3-8E1F-A3434B560653}");
        public static readonly Guid SubtitleMarginBottomParam = new Guid("{0022EDD1-E797-4375-9184-08873A368222}");
        public static readonly Guid SubtitleMarginLeftParam = new Guid("{162E7408-CF01-49BF-B95C-91DC73177C40}");
        public static readonly Guid SubtitleMarginRightParam = new Guid("{391F7DDC-631C-498E-8E31-B84C97E6C4D1}");
        public static readonly Guid SubtitleMarginTopParam = new Guid("{BED36971-C6C7-4981-B1AC-12117FF4DD3E}");
        public static readonly Guid SubtitleOutlineColorParam = new Guid("{E5E81C8B-263E-472F-BBA8-0DC82977F02F}");
        public static readonly Guid SubtitleOutlineEnabledParam = new Guid("{24648A3D-90F8-4CCD-9B91-55CA481CE49B}");
        public static readonly Guid SubtitleOutlineSizeParam = new Guid("{3BB4F8B5-D13B-4121-9D95-04D2DCFDAC5C}");
        public static readonly Guid SubtitleSourceCharacterSetParam = new Guid("{E139615D-3985-445C-9AFE-717B0CF50F4F}");
        public static readonly Guid SubtitleStyleCollection = new Guid("{024B0FDB-B0B0-4CA2-A484-62DB8E3103F0}");
        public static readonly Guid SubtitleStyleFilterIdentifier = new Guid("{9B4A6B30-ED3C-4267-8E67-5748E6708272}");
        public static readonly Guid SubtitleWidthParam = new Guid("{B770B737-EADD-4886-87BA-BED886307C74}");
        public static readonly Guid SubtitlesDisabledCollection = new Guid("{309CE8E3-6C7B-4B99-B72C-8F78C2A5C742}");
        public static readonly Guid TargetLoudnessParam = new Guid("{F834EF00-0B67-4ED7-B5D4-B63D14549D59}");
        /// <summary>
        /// Telecine3232Collection comes before Telecine3322Collection because the second character
        /// decides: '2' sorts before '3'.
        /// </summary>
        public static readonly Guid Telecine3232Collection = new Guid("{DBA99354-B013-4B9F-9665-DEF08F5A92BF}");
        public static readonly Guid Telecine3322Collection = new Guid("{987B0949-0570-4FD6-ABE1-F5272B2F0034}");
        public static readonly Guid TeletraxWatermarkCustomerId = new Guid("{269B4AB3-2076-44EA-BD9C-0A0E2570DF42}");
        public static readonly Guid TeletraxWatermarkDuration = new Guid("{BBB921BE-7199-4A8A-A65A-D775FCC8336B}");
        public static readonly Guid TeletraxWatermarkEncodationLogFileName = new Guid("{383691EC-21DF-4A7B-B5C5-8AB1C4BEA645}");
        public static readonly Guid TeletraxWatermarkFilterIdentifier = new Guid("{B8B0B9FF-7E10-4065-8453-9562C82B0726}");
        /// <summary>
        /// The TextOvarlay names come before TextOverlayFilterIdentifier because 'a' sorts before
        /// 'e'. TextOvarlayHorizontalAlign and TextOvarlayVerticalAlign are Guids, and they are
        /// separate from the TextOverlayHorizontalAlign and TextOverlayVerticalAlign enums further
        /// down.
        /// </summary>
        public static readonly Guid TextOvarlayBackGroundColor = new Guid("{F6C449A5-99D1-42F1-B228-B38092FCE8B8}");
        public static readonly Guid TextOvarlayFont = new Guid("{C7C3D30D-0E5C-4A37-B6D8-11F6298A62BF}");
        public static readonly Guid TextOvarlayFontSize = new Guid("{87C4FD53-7EEE-4801-93B8-9E1233A2D942}");
        public static readonly Guid TextOvarlayH = new Guid("{35D7298B-9394-4198-9289-7864F0783667}");
        public static readonly Guid TextOvarlayHorizontalAlign = new Guid("{8EF86808-947D-4D5F-89D3-48B2545DB13A}");
        public static readonly Guid TextOvarlayOpacity = new Guid("{E967F6D4-B059-460E-B526-4AF84B6F2536}");
        public static readonly Guid TextOvarlayTextColor = new Guid("{05B213FD-2041-478F-9FF3-B16E6603701A}");
        public static readonly Guid TextOvarlayTextFontBold = new Guid("{61B93961-A409-4945-A36D-C602B3B5F765}");
        public static readonly Guid TextOvarlayTextFontItalic = new Guid("{8E9106D0-8946-4949-B4E8-0283424ED59C}");
        public static readonly Guid TextOvarlayTextFontStrikeout = new Guid("{EE56AA68-5BE7-41E9-B55F-42683194A4D7}");
        public static readonly Guid TextOvarlayTextFontUnderline = new Guid("{548998AB-83ED-4F8A-B93B-24CF18BD3FBF}");
        public static readonly Guid TextOvarlayTextString = new Guid("{24DEA783-487A-4EF8-92F4-A051F7DA9138}");
        public static readonly Guid TextOvarlayTransparentBackGroundColor = new Guid("{EBA779BD-1B2D-4567-828D-05A512C87472}");
        public static readonly Guid TextOvarlayVerticalAlign = new Guid("{4E1BC2C1-881A-4C13-8202-E2F3C6A90441}");
        public static readonly Guid TextOvarlayW = new Guid("{CAE8F315-AEE0-4367-9664-B57F1C814F27}");
        public static readonly Guid TextOvarlayWrap = new Guid("{A2487E64-5CD5-44A1-A816-EEAB7CCA9551}");
        public static readonly Guid TextOvarlayX = new Guid("{7D1821CD-0630-41B2-8775-3867BD200A3D}");
        public static readonly Guid TextOvarlayY = new Guid("{C3025C06-A2C3-453F-8111-D8DAB75E8C18}");
        public static readonly Guid TextOverlayFilterIdentifier = new Guid("{3AED013B-CB9C-4CA4-952E-CE310E32EA20}");
        public static readonly Guid TifoEOSReadMargin = new Guid("{F63CD714-053B-413C-BFF0-EFA5AB729672}");
        public static readonly Guid TifoVersionParameter = new Guid("{4822BFDC-9166-4D82-9BFC-851E8F68D7AF}");
        /// <summary>
        /// TimeCodeBurnInFilterIdentifier, TimeCodeFilterIdentifier and TimeCodeParam come before
        /// TimecodeTrackParam because uppercase 'C' sorts before lowercase 'c'. The two spellings
        /// are distinct names.
        /// </summary>
        public static readonly Guid TimeCodeBurnInFilterIdentifier = new Guid("{279E81BA-6A7F-485B-B032-B044D07E85B8}");
        public static readonly Guid TimeCodeFilterIdentifier = new Guid("{12767E40-1644-45C7-9EC0-48DDC265EA71}");
        public static readonly Guid TimeCodeParam = new Guid("{9FB18E0C-8421-445E-9D69-DD198F045061}");
        public static readonly Guid TimecodeTrackParam = new Guid("{C5CB4180-F09A-47A6-B91B-12BEF6432E1A}");
        public static readonly Guid TopInsetParam = new Guid("{0BA10555-F3DA-4FDD-8353-765BF3588905}");
        public static readonly Guid TransferCharacteristics = new Guid("{9E163657-D1E8-40C2-8842-D1DA062B303A}");
        /// <summary>
        /// TransformFlipHorizontally and TransformFlipVertically come before TransformParam and
        /// TransformSelection, and the Transform names come before TransportStreamDvbAc3Descriptor
        /// because 'f' sorts before 'p'.
        /// </summary>
        public static readonly Guid TransformFlipHorizontally = new Guid("{8A4F1C91-6CB1-4ED7-89E1-89D4A4E4FA22}");
        public static readonly Guid TransformFlipVertically = new Guid("{87F8ADCF-CBD8-4667-ABEE-B7DDD2E13C9C}");
        public static readonly Guid TransformParam = new Guid("{82558A2F-6072-493C-85FD-A059045A8EAC}");
        public static readonly Guid TransformSelection = new Guid("{785471D6-6104-4BD8-B623-6E61A1C4ED20}");
        public static readonly Guid TransportStreamDvbAc3Descriptor = new Guid("{13D85A9C-670C-4839-8EAD-3D565253D02F}");
        public static readonly Guid TransportStreamDvbAu = new Guid("{98F07B0A-EC7C-461D-91D1-DC0DED0892EA}");
        public static readonly Guid TrimSetCollection = new Guid("{112B1436-BC51-47C1-B1A7-9E58D493D903}");
        public static readonly Guid TrimSetTemplate = new Guid("{6913E1D2-9D6F-453C-AD3E-D15B5B87ADAF}");
        public static readonly Guid UncompressedColorSpace = new Guid("{1E91DF68-F024-431F-869D-868199F4C585}");
        public static readonly Guid UseAtscBufferModelParam = new Guid("{09CF0EEA-BB01-4691-B0E0-31E41AE736C2}");
        public static readonly Guid UseCaptionsForOutputParam = new Guid("{3C704309-964F-4D28-B59B-5AE171E55C62}");
        public static readonly Guid UseDialogBasedMeasurements = new Guid("{D657C5C8-F0F2-4ED3-9C79-39F30C1E3CE1}");
        public static readonly Guid UseExplicitMatrix = new Guid("{8EFC0A0C-B78C-4622-8E34-77B67F953A40}");
        public static readonly Guid UseMediaFrameworkParam = new Guid("{CB27F987-0C8C-4094-952C-72891E231B4F}");
        public static readonly Guid UseSMILFileTimecode = new Guid("{E39D2DB5-2F3C-45E0-BB51-064BCE43E4D5}");
        public static readonly Guid UstvCollection = new Guid("{7CF71F25-B1DE-4402-A5C3-886558802DD7}");
        /// <summary>
        /// The VP9 names come before VariableFrameDurationsParam because uppercase 'P' sorts before
        /// lowercase 'a'.
        /// </summary>
        public static readonly Guid VP9ConstQualityLevel = new Guid("{325888A1-45A3-45FE-AAEC-4A6249F467E1}");
        public static readonly Guid VP9ConstantBitRateCollection = new Guid("{E611F654-6431-4B8B-AAA9-65C6358051AA}");
        public static readonly Guid VP9ConstantQualityCollection = new Guid("{B75854E4-88E4-425A-8035-5E5E78603AD2}");
        public static readonly Guid VP9ConstrainedQualityCollection = new Guid("{FA5C28DD-E016-4600-80FE-B77AF739D09D}");
        public static readonly Guid VP9ConstrainedQualityLevel = new Guid("{44AA6B13-7817-48CE-A875-B8C6E1EAD2B0}");
        public static readonly Guid VP9FrameParallelParameter = new Guid("{2317C535-B8D9-4A00-B396-7D1CF9C6E40E}");
        public static readonly Guid VP9MaxKeyframeParameter = new Guid("{BCAD2D85-64B4-42D8-9BF3-43E630330735}");
        public static readonly Guid VP9SpeedParameter = new Guid("{2F158E75-9E39-44E7-BED1-A3E50FDFBF31}");
        public static readonly Guid VP9ThreadsParameter = new Guid("{E13EC360-29C3-4268-98F9-DC36C9473797}");
        public static readonly Guid VP9TileColumnParameter = new Guid("{D33C0FB4-3A6D-41BA-A56C-C8EE6CF10BE2}");
        public static readonly Guid VP9VariableBitRateCollection = new Guid("{FFFA5D0E-FED7-458D-885E-17F17F654402}");
        public static readonly Guid VariableFrameDurationsParam = new Guid("{DCD67E84-D0D0-4D19-AD9D-3C20008E8499}");
        /// <summary>
        /// The Vbi line-handling names sort as text, 486 then 512 then 608. Here that matches
        /// numeric order only because all three numbers have three digits.
        /// </summary>
        public static readonly Guid Vbi486LineHandlingParam = new Guid("{BFC1E03A-C333-4C92-861A-B7C480D6F5C5}");
        public static readonly Guid Vbi512LineHandlingParam = new Guid("{1B49D733-60BD-4C38-990C-433D5CF8CC2B}");
        public static readonly Guid Vbi608LineHandlingParam = new Guid("{90C1B46D-B51B-4BB8-9394-BCB72182CA5D}");
        /// <summary>
        /// VbvBufferSize and VbvDelay follow the Vbi names because 'i' sorts before 'v' at the
        /// third character.
        /// </summary>
        public static readonly Guid VbvBufferSize = new Guid("{A7C421DE-A1FF-493D-84E5-699976470341}");
        public static readonly Guid VbvDelay = new Guid("{86F13F6A-59BA-4B03-8FC8-85060C4388A7}");
        public static readonly Guid VerticalBlankingCategory = new Guid("{43AF6892-F4DF-4E44-99F4-DFEF63E74501}");
        public static readonly Guid VerticalLowpassFilteringParam = new Guid("{E906C394-CAF2-476C-AD78-5D675BF88E11}");
        public static readonly Guid VideoBitrateParam = new Guid("{97C37E58-4D06-4188-9501-A2199E5BFE16}");
        /// <summary>
        /// VideoDescriptor1Param through VideoDescriptor5Param are five independent fields, like
        /// the AudioDescriptor ones. No index selects among them.
        /// </summary>
        public static readonly Guid VideoDescriptor1Param = new Guid("{3DF9B438-1677-4328-937C-B0472A3F6CC3}");
        public static readonly Guid VideoDescriptor2Param = new Guid("{73C174EA-8CCC-42EA-B2E4-93E8EC76D363}");
        public static readonly Guid VideoDescriptor3Param = new Guid("{F108A077-6D5A-4DBD-8C7A-F1294A78F645}");
        public static readonly Guid VideoDescriptor4Param = new Guid("{2D759E02-B7DC-4BAC-816D-D84BFA9ADF9D}");
        public static readonly Guid VideoDescriptor5Param = new Guid("{71BC226C-6D8F-46B2-9E59-418D5829B185}");
        public static readonly Guid VideoImageProcessingFilterIdentifier = new Guid("{063A570E-A3E3-40CF-878E-531909DDD579}");
        public static readonly Guid VideoPerformanceSetting = new Guid("{5BC3A365-AF78-464B-93C1-F526909485CE}");
        public static readonly Guid VideoProcessingLibraryIdentifier = new Guid("{7DC75989-8E93-42AF-A0E9-993236A72EE0}");
        public static readonly Guid VideoResizeFilterIdentifier = new Guid("{51FFD650-A522-4E75-971C-106C388EB2B7}");
        public static readonly Guid VideoUserDataFilterIdentifier = new Guid("{68B63DB0-AA6C-4C2B-8842-1835BF230827}");
        public static readonly Guid Violence = new Guid("{F8E39B79-0639-4050-AAC6-88D0FB40ED85}");
        public static readonly Guid VplProcessor = new Guid("{EFC09393-BD8C-4271-974F-89BB36A0D46C}");
        public static readonly Guid Weston3FieldCollection = new Guid("{FAFA26F5-C23B-43EB-8B1D-F6E77AE932E1}");
        public static readonly Guid Width = new Guid("{20CA5808-779D-410F-9AF0-45B1FEC9C3BB}");
        public static readonly Guid X262BFrames = new Guid("{07DA8E53-7118-48C9-AC34-BFFE5C779556}");
        public static readonly Guid X262Chroma = new Guid("{BAA36601-29D0-4EDF-80C8-278843E3DF18}");
        public static readonly Guid X262FastPSkip = new Guid("{3D3AAFBD-94F3-4FD5-B7CF-14296EE21F7F}");
        public static readonly Guid X262IPFrames = new Guid("{99CCDB48-2099-4817-BF76-F5B1304DBF7E}");
        public static readonly Guid X262IntraDC = new Guid("{7E6EBF5D-C325-4CBB-BEB5-BF4845DAB700}");
        public static readonly Guid X262Keyint = new Guid("{0754BA07-0B5F-4BCC-A59C-F928332B5940}");
        public static readonly Guid X262Level = new Guid("{DB361DD8-2D07-4B96-8D14-B84E0E0AA867}");
        public static readonly Guid X262Preset = new Guid("{78A24B1F-A8AD-4E2B-9AA2-043833486682}");
        public static readonly Guid X262Profile = new Guid("{B2C87494-F01A-48F4-BD84-BFB7C8D56916}");
        public static readonly Guid X262Threads = new Guid("{1F30EC62-DE0B-4A48-AEB5-CE3320EDC110}");
        public static readonly Guid X264AdapativeQuantizationStrength = new Guid("{47F86409-5180-41F8-B504-703D7675F39A}");
        public static readonly Guid X264AverageBitRateCollection = new Guid("{0E87C6B2-2F12-42A3-B408-DCA6A73FA0AA}");
        public static readonly Guid X264BAdapt = new Guid("{B1F39CE6-F417-404E-87BE-C733B6C4220E}");
        public static readonly Guid X264BFrames = new Guid("{2181F871-6527-43D0-8095-23F20516D74D}");
        public static readonly Guid X264BPyramid = new Guid("{24E77CF7-AC81-41FA-B3D5-40564E24C4F1}");
        public static readonly Guid X264ColorMatrix = new Guid("{103E1BC1-B34B-451F-A7E9-6C48AE8C5ED9}");
        public static readonly Guid X264ColorPrimaries = new Guid("{5A8E466D-5412-4069-893C-EF66328C3719}");
        public static readonly Guid X264CommandLine = new Guid("{FFA451B1-A7C5-4E74-A2EC-C0D58B352BE4}");
        public static readonly Guid X264ConstantBitRateCollection = new Guid("{132D7B24-4624-40EA-BC51-77E681BAB742}");
        public static readonly Guid X264ConstantBitRateWindowSize = new Guid("{3B5F4466-4AA3-4011-9097-7A6B6B3BCA11}");
        public static readonly Guid X264ConstantQuantizerCollection = new Guid("{0536D223-DBC9-433F-934D-436172B4F7AE}");
        public static readonly Guid X264ConstantRateFactorCollection = new Guid("{63D1F3BC-7B51-41D6-B0B6-A465FF1B3BC9}");
        public static readonly Guid X264FixedKeyint = new Guid("{37614E3B-A333-4736-ACB6-D7CCB1D5D6CE}");
        public static readonly Guid X264HrdCompliance = new Guid("{5E045A7E-D0CA-4348-8D19-7B38DB3C6253}");
        public static readonly Guid X264IPRatio = new Guid("{63D4C650-DAAC-4539-B6EC-992ADD0DF0F9}");
        public static readonly Guid X264Keyint = new Guid("{261FBA47-0DAB-45DB-A256-FDBA2B73318D}");
        public static readonly Guid X264Level = new Guid("{90001296-7CA3-4C58-B144-02867809D471}");
        public static readonly Guid X264Lightspeed = new Guid("{CCEC6ABD-4635-4DC5-837B-5031F696DEF8}");
        public static readonly Guid X264Lookahead = new Guid("{43A47C0E-1CC6-418F-9A80-60BB3BD7622A}");
        public static readonly Guid X264OpenGop = new Guid("{9FD7698A-E8A5-4F23-8C0C-574C09EC120B}");
        public static readonly Guid X264PBRatio = new Guid("{88857C67-6BF2-4ADF-B368-F3658B078FCD}");
        public static readonly Guid X264Preset = new Guid("{A1D82588-0147-474A-9297-E04E6C699C95}");
        public static readonly Guid X264Profile = new Guid("{E08FB7A0-6371-4A58-BE37-0FA776ABE18C}");
        public static readonly Guid X264Quantizer = new Guid("{D8E35D01-5EA8-4476-8973-6AD327F0A0FE}");
        public static readonly Guid X264RateFactor = new Guid("{D92C19EC-FB44-499C-84D9-3C0E4795B3A9}");
        public static readonly Guid X264ReferenceFrames = new Guid("{80959615-B45B-491E-B514-5F17C7933698}");
        public static readonly Guid X264SceneCutThreshold = new Guid("{11D39A65-405E-4B9B-9E91-A121AEE7E392}");
        public static readonly Guid X264Slices = new Guid("{EAD35740-D1E5-4038-8372-DA0120F755F8}");
        public static readonly Guid X264TransferCharacteristics = new Guid("{2CBEB9BB-784C-4EB2-AD4E-265F0426918B}");
        public static readonly Guid X264Tuning = new Guid("{49542207-132B-4399-B30C-9044C05424CB}");
        public static readonly Guid X264VbvBufferSize = new Guid("{59A718EA-F01F-4A10-BAAB-988D2F919F84}");
        public static readonly Guid X264VbvInitialFill = new Guid("{41C60320-FDC9-455B-A28A-21F51842F671}");
        public static readonly Guid X264VbvMaximumRate = new Guid("{FE4DFD91-701F-42E1-BCCB-1D5D831C2C7B}");
        public static readonly Guid X264VideoFormat = new Guid("{F9579C39-ECCF-46B4-BE08-47A028E4268C}");
        public static readonly Guid X264VideoRange = new Guid("{B46998BD-BA91-48E3-BD4B-52D2E38C786A}");
        public static readonly Guid X265AdapativeQuantizationStrength = new Guid("{837A63CA-0838-4FBB-B1E2-8DB7E1DD3A14}");
        public static readonly Guid X265AverageBitRateCollection = new Guid("{E07BA42C-2656-4BE7-A738-6D43A5C9E1C1}");
        public static readonly Guid X265BAdapt = new Guid("{C3287359-4EF0-45CC-B349-CD4C18409777}");
        public static readonly Guid X265BFrames = new Guid("{C5D7DB4F-9288-41DE-9E14-67DD7F7D56CA}");
        public static readonly Guid X265BPyramid = new Guid("{D5DA0849-604F-4F8A-B63D-6127E49D47D7}");
        public static readonly Guid X265BufferDelay = new Guid("{C410EE7D-58F7-4FE3-AFAC-A3AAAE33E686}");
        public static readonly Guid X265ColorMatrix = new Guid("{B160A580-4B78-4197-9D72-F23D2F9113F4}");
        public static readonly Guid X265ColorPrimaries = new Guid("{8528FA11-2B78-4E3B-8AF9-548DBE03A328}");
        public static readonly Guid X265CommandLine = new Guid("{60BA2E0B-EE8A-4283-9687-D3F7D4F342DB}");
        public static readonly Guid X265ConstantBitRateCollection = new Guid("{A6124516-33EE-4BC2-B8FC-54F25EE0512D}");
        public static readonly Guid X265ConstantQuantizerCollection = new Guid("{9DFAD7B0-982C-4C79-A3FF-CAC974513341}");
        public static readonly Guid X265ConstantRateFactorCollection = new Guid("{A682EABA-A269-4180-9B14-36BB57EBA98C}");
        public static readonly Guid X265FixedKeyFrameInt = new Guid("{C5A0D4DC-C438-48D8-9D37-A7C747E4728A}");
        public static readonly Guid X265HRDCompliance = new Guid("{32540F01-C281-4D35-B10A-90AC417BF4E4}");
        public static readonly Guid X265IPRatio = new Guid("{C19DE73E-5DD0-4986-908E-71D7FAFF5867}");
        public static readonly Guid X265KeyFrameInt = new Guid("{A37AAE46-8466-489A-81F0-39CF81C59748}");
        public static readonly Guid X265Level = new Guid("{93B1D2E8-89B2-43A8-B419-F4ECBDE83E84}");
        public static readonly Guid X265Lookahead = new Guid("{5D4FCBED-1964-4B77-B43D-99031B2797B4}");
        public static readonly Guid X265OpenGop = new Guid("{8478F1E8-3A7D-4A41-A347-6D9B26DAE8C1}");
        public static readonly Guid X265Preset = new Guid("{4EBF212C-8A3B-4815-822A-8506121651C3}");
        public static readonly Guid X265Profile = new Guid("{473503A9-3D8D-4EA8-AABE-8891298C7010}");
        public static readonly Guid X265Quantizer = new Guid("{1D3715D3-60C6-4AE1-B5FF-E167D221CB0B}");
        public static readonly Guid X265RateFactor = new Guid("{ADDC5F2C-1A0D-4D8F-B0C8-E179AB09C1DC}");
        public static readonly Guid X265ReferenceFrames = new Guid("{9684B32A-0A8A-4140-A8A5-214C2A8B0AE4}");
        public static readonly Guid X265SceneCutThreshold = new Guid("{095D3F91-DCD1-4459-9B44-841A0A9A80FD}");
        public static readonly Guid X265TransferCharacteristics = new Guid("{332DDFD8-92C7-41DD-8FA6-7605275ADA21}");
        public static readonly Guid X265Tuning = new Guid("{A72C049B-765A-440E-9A46-A3E9F26A1971}");
        public static readonly Guid X265VBVBufferSize = new Guid("{14A08757-E825-4791-9791-FEF456D896AB}");
        public static readonly Guid X265VBVInitialFill = new Guid("{CF140815-E83D-4F74-BB76-0E83A2885A7E}");
        public static readonly Guid X265VBVMaximumRate = new Guid("{5A399B8D-1165-424F-8EAF-09CBCEBC9B40}");
        public static readonly Guid X265VideoFormat = new Guid("{9A35778B-1695-4A53-98F4-8BE62D76B29E}");
        public static readonly Guid XPositionParam = new Guid("{AC0EB819-0D42-41F5-8C75-C75C80C28412}");
        public static readonly Guid Xavc4kIntraVideoProfile = new Guid("{ED73541E-F2F5-43E1-AED3-1DDF92B6D46E}");
        public static readonly Guid Xavc4kVideoProfile = new Guid("{35F0DEBB-C55B-4358-B436-CD7892735863}");
        public static readonly Guid XavcConstrainedBytesPerGOP = new Guid("{FFC5C5E3-FFA3-4713-991F-EA365C791010}");
        public static readonly Guid XavcHDIntraVideoProfile = new Guid("{D6763C1F-DCCC-4AFE-A2BD-F63A50F12F2C}");
        public static readonly Guid XavcHDVideoProfile = new Guid("{CAEE5999-039F-400B-A18C-A7AC0A3E6F6E}");
        public static readonly Guid XdcamExVideoProfile = new Guid("{B8017236-D34F-446A-AE2D-3830727C826F}");
        public static readonly Guid XdcamHd420VideoProfile = new Guid("{87007BA8-4A31-4AB0-9C70-BEDD84DC4FDC}");
        public static readonly Guid XdcamHd422FrenchShimVideoProfile = new Guid("{B33ABAC6-6CD9-4DBC-851C-92E25A4CD2F3}");
        public static readonly Guid XdcamHd422VideoProfile = new Guid("{750D6AD2-BC82-4D09-B9DD-9446E5CE9F5D}");
        public static readonly Guid YPositionParam = new Guid("{694DADD3-F6F5-4381-BCFE-D5BF7E1C5C2E}");
        /// <summary>
        /// YUV16bitCollection comes before YUV8bitCollection because '1' sorts before '8', so these
        /// names do not list bit depths in numeric order.
        /// </summary>
        public static readonly Guid YUV10bitCollection = new Guid("{7C1DFAC6-A619-4B06-BA9B-F1C0115D0238}");
        public static readonly Guid YUV16bitCollection = new Guid("{84ED6FA7-E2DD-4337-80FE-D24750EE4683}");
        public static readonly Guid YUV8bitCollection = new Guid("{F854B9F1-5A99-4F48-9B58-72CA291F8717}");
        public static readonly Guid YadifDeinterlacingCollection = new Guid("{10832EC2-747B-4AD0-835E-986D3C17C2B0}");
        /// <summary>
        /// ZeroMotionCompensatedCollection is the last outer field in name order. The nested types
        /// follow it.
        /// </summary>
        public static readonly Guid ZeroMotionCompensatedCollection = new Guid("{CD631497-DC63-45F6-B735-89A85D0D694D}");

        /// <summary>
        /// EBU_100 is the only member and its value is 0, so default(ColorBars) and any unset field
        /// of this type read as EBU_100.
        /// </summary>
        public enum ColorBars
        {
            EBU_100
        }

        /// <summary>
        /// AR_185_2K is 0, AR_189_2K is 1 and AR_239_2K is 2. A default value of this enum is
        /// AR_185_2K.
        /// </summary>
        public enum ComprimatoJ2kDci2kRes
        {
            AR_185_2K,
            AR_189_2K,
            AR_239_2K
        }

        /// <summary>
        /// Its members sit at the same positions as the enum above, so a cast through int keeps the
        /// ratio. Example: (int)AR_239_2K is 2, and casting 2 to this type gives AR_239_4K.
        /// </summary>
        public enum ComprimatoJ2kDci4kRes
        {
            AR_185_4K,
            AR_189_4K,
            AR_239_4K
        }

        /// <summary>
        /// Left is 0, Center is 1 and Right is 2. Enum.Parse with the text Center returns the value
        /// 1.
        /// </summary>
        public enum TextOverlayHorizontalAlign
        {
            Left,
            Center,
            Right
        }

        /// <summary>
        /// Top is 0, Middle is 1 and Bottom is 2. An unset field of this type reads as Top.
        /// </summary>
        public enum TextOverlayVerticalAlign
        {
            Top,
            Middle,
            Bottom
        }

        /// <summary>
        /// This nested static class initializes its fields separately from the outer class, so an
        /// outer field can be read without parsing these Guids. The fields are reached through the
        /// qualified name.
        /// </summary>
        public static class InsertSegmentFilterIdentifiers
        {
            /// <summary>
            /// The AncToInsertOption names share the prefix of AncToInsertSelection, but each is
            /// its own field, and nothing in this class links an option to its selection.
            /// </summary>
            public static readonly Guid AncToInsertOptionBlank = new Guid("{1B1DC86A-6A67-45BF-9179-30B2117CD0AD}");
            public static readonly Guid AncToInsertOptionVancStream = new Guid("{31AB656E-98E4-4388-B426-CA98270EBC14}");
            public static readonly Guid AncToInsertOptionVancStreamSelection = new Guid("{431617CF-7483-4D4B-98D1-7540103EF3EC}");
            public static readonly Guid AncToInsertSelection = new Guid("{B64C5D53-93A1-40B8-893F-884F59C98E2C}");
            /// <summary>
            /// The AudioToInsert names mix two Param fields with Option and Selection fields. All
            /// of them are independent Guids ordered by name.
            /// </summary>
            public static readonly Guid AudioToInsertAmplitudeParam = new Guid("{85E9D4F9-528A-4309-AD45-8238F0BD15E6}");
            public static readonly Guid AudioToInsertFrequencyParam = new Guid("{68428F56-F71B-4A26-B8A8-E341331DF504}");
            public static readonly Guid AudioToInsertOptionAudioStream = new Guid("{9B72FC3B-9D99-4827-81E6-8FD2033ADC7A}");
            public static readonly Guid AudioToInsertOptionAudioStreamSelection = new Guid("{E1B80013-43A6-4275-BD35-0D3628DB7C30}");
            public static readonly Guid AudioToInsertOptionSilence = new Guid("{87D163CF-7A80-4C1F-8812-D615BF7DC00A}");
            public static readonly Guid AudioToInsertOptionTone = new Guid("{8C84F419-15D0-4868-BF8C-71D5DF945F79}");
            public static readonly Guid AudioToInsertSelection = new Guid("{99B1BA76-6F23-4E77-B3F9-4C963DFE1D5A}");
            /// <summary>
            /// InsertDurationOptionFromAudio, InsertDurationOptionFromVideo and the two
            /// InsertDurationOptionTimeCode names come before InsertDurationSelection because 'O'
            /// sorts before 'S'.
            /// </summary>
            public static readonly Guid InsertDurationOptionFromAudio = new Guid("{B791D801-33CF-4E0B-AAD7-D5950B7E06D0}");
            public static readonly Guid InsertDurationOptionFromVideo = new Guid("{EADC825C-1EF7-4E27-A982-2065DCC26476}");
            public static readonly Guid InsertDurationOptionTimeCode = new Guid("{1448308F-86C4-4EA8-917C-E4A0DD12DEE4}");
            public static readonly Guid InsertDurationOptionTimeCodeParam = new Guid("{3D467CA3-12B8-4254-8BD5-DA6ED4AAE6B5}");
            public static readonly Guid InsertDurationSelection = new Guid("{F74F0883-C518-4EC5-A772-2A110DA55DA5}");
            /// <summary>
            /// InsertPointOptionBeginning, InsertPointOptionEnd and the two
            /// InsertPointOptionTimeCode names follow the same Option-before-Selection order as the
            /// duration group above.
            /// </summary>
            public static readonly Guid InsertPointOptionBeginning = new Guid("{619FB57A-0165-493C-81F4-44196047D216}");
            public static readonly Guid InsertPointOptionEnd = new Guid("{4CCCF116-9D34-4654-9EFC-6996BE6CB004}");
            public static readonly Guid InsertPointOptionTimeCode = new Guid("{3F2D9ED5-4D4C-48E9-A5A7-C7DD67A8209F}");
            public static readonly Guid InsertPointOptionTimeCodeParam = new Guid("{C4B0B204-412F-4422-99FC-37A32517DAAE}");
            public static readonly Guid InsertPointSelection = new Guid("{74584B33-C80F-4C8A-A44C-CCE4C7997FD4}");
            /// <summary>
            /// The VideoToInsert names are ordered by the word after VideoToInsert: the Black and
            /// ColorBars params, then the Option names, then the Selection and the StillImage
            /// param.
            /// </summary>
            public static readonly Guid VideoToInsertBlackColorParam = new Guid("{1F91F46F-3CE8-4390-A2B1-EFFCAED9A8E6}");
            public static readonly Guid VideoToInsertColorBarsParam = new Guid("{C03F41F0-A338-4A60-87D6-0DA0B4FC76C0}");
            public static readonly Guid VideoToInsertOptionBlackColor = new Guid("{8DD42BDF-2928-40B9-9AB8-15B9EB73EDC1}");
            public static readonly Guid VideoToInsertOptionColorBars = new Guid("{BD948A97-C72B-47E5-8575-23607B086BB5}");
            public static readonly Guid VideoToInsertOptionStillImage = new Guid("{CD9B8DB8-79EE-45C8-B2AA-9508B7793051}");
            public static readonly Guid VideoToInsertOptionVideoStream = new Guid("{EE1DBB34-CE2A-4C21-B7C6-13D0E6435FB6}");
            public static readonly Guid VideoToInsertOptionVideoStreamSelection = new Guid("{5346962C-235C-4D03-9B7C-8CD8B2B595BF}");
            public static readonly Guid VideoToInsertSelection = new Guid("{B8445583-FC7E-43A8-8816-8FBE4A4FAE4C}");
            public static readonly Guid VideoToInsertStillImageParam = new Guid("{01054EE9-260C-4FD0-8DC5-E547E4F50E6C}");
        }

        /// <summary>
        /// This nested static class holds its own Guids and nine single-member enums. Its fields
        /// and enums are reached as Vocabulary.TachyonConverterUI.Name and are initialized apart
        /// from the outer class.
        /// </summary>
        public static class TachyonConverterUI
        {
            public static readonly Guid AdaptiveInsertion = new Guid("{7F5266A9-E5DF-4DB9-95BE-645E689A1A38}");
            public static readonly Guid AdjustForCartoon = new Guid("{81347067-A485-454A-9886-9B3710AA3DD3}");
            public static readonly Guid AdjustForExcessiveNoise = new Guid("{9CC5A18E-3B69-48C7-B3C8-FCC9CAA86507}");
            public static readonly Guid AdvSettingsCategory = new Guid("{D799E6B6-D5AE-4D52-AD5F-8F6020BA8EBD}");
            public static readonly Guid AdvSettingsParameters = new Guid("{2AF104D7-2A16-446E-8855-3DADD44AD18D}");
            /// <summary>
            /// Allow22Insertion and Allow23Insertion come before AllowEuroInsertion because digits
            /// sort before letters.
            /// </summary>
            public static readonly Guid Allow22Insertion = new Guid("{2D335362-0761-4406-9A32-E5F89D6EDD41}");
            public static readonly Guid Allow23Insertion = new Guid("{1601A63C-C1E7-4880-8FD8-DEE84C4C2354}");
            public static readonly Guid AllowEuroInsertion = new Guid("{24B1E368-F7D2-4294-B26B-A61EE8D0148E}");
            public static readonly Guid AnchorFrameFilter = new Guid("{E5E1B3F5-CA65-4780-9ECC-13E2492E1D3A}");
            /// <summary>
            /// This field has the same name as the outer AnchorFrameOutputTimeCodeParam but a
            /// different Guid literal. Inside this class the simple name means this field; outside
            /// it, the two are told apart by the Vocabulary.TachyonConverterUI qualifier.
            /// </summary>
            public static readonly Guid AnchorFrameOutputTimeCodeParam = new Guid("{440DBC6E-7893-4AB1-916F-9F88D8D2900A}");
            /// <summary>
            /// This field shadows the outer AnchorFrameSourceTimeCodeParam in the same way, and its
            /// literal differs from the outer one.
            /// </summary>
            public static readonly Guid AnchorFrameSourceTimeCodeParam = new Guid("{2E1026F6-A756-4B69-A315-4B297E3E9AB2}");
            public static readonly Guid ConvertFilter = new Guid("{6B4E6FC1-7BFF-42B9-BA77-AED7DBD0BAD6}");
            public static readonly Guid DarkEnergyDenoiseAmount = new Guid("{B44E728C-BA96-4691-BF2E-F21ACF5AFE1E}");
            public static readonly Guid DarkEnergyFilter = new Guid("{DD578704-0CEF-4ED6-8A3D-947874C60964}");
            public static readonly Guid DarkEnergySharpenAmount = new Guid("{C20EE3FD-C296-49DE-8325-277AACBEBE74}");
            public static readonly Guid DarkEnergyTextureAmount = new Guid("{FBBF553C-D343-4AC2-967F-F6E42AA78DCD}");
            public static readonly Guid DarkEnergyTextureColor = new Guid("{5B277594-FC2D-41BF-949B-4C0568BF379E}");
            public static readonly Guid DarkEnergyTextureSize = new Guid("{6F8A3C5A-152D-410B-AACF-3AF73A58A8E7}");
            public static readonly Guid ForceSdNtscColorspace = new Guid("{7FA4A5BF-403C-41BF-B5C5-E9B39F4877EE}");
            /// <summary>
            /// InputFrameConfiguration and OutputFrameConfiguration are separate Guids. The enums
            /// EInputFrameConfiguration and EOutputFrameConfiguration below are separate types, and
            /// nothing in this class links them to these Guids.
            /// </summary>
            public static readonly Guid InputFrameConfiguration = new Guid("{CA63898B-DD32-49FA-B3E6-2092A533933C}");
            public static readonly Guid MotionCompensation = new Guid("{741C8B37-3503-49E6-A1A4-5FDE4F20E8B0}");
            public static readonly Guid MotionCompensationAmount = new Guid("{F75F8C78-6240-42B8-8C27-B4E3D5664AA3}");
            public static readonly Guid MotionCompensationBlockSize = new Guid("{77BD641A-9F75-438A-AFDC-5C8D7D045C11}");
            public static readonly Guid MotionCompensationFallbackBlendArea = new Guid("{D10B96B8-0C93-4C7E-8351-BA9A0E64A71C}");
            public static readonly Guid OutputFrameConfiguration = new Guid("{8EA6889E-510C-4915-A3FD-BE1C27C44912}");
            public static readonly Guid PostPullDownFilter = new Guid("{633ACE4A-A308-43BF-92E1-56A659249CBE}");
            /// <summary>
            /// Progressive46Insertion comes before ProgressiveDoubleFrames because digits sort
            /// before letters. PulldownTelecineRemovalIncreasedSensitivity follows
            /// PulldownTelecineRemoval because a prefix sorts first.
            /// </summary>
            public static readonly Guid Progressive46Insertion = new Guid("{B5E8BF3C-9A97-443E-8F1E-578CED49D755}");
            public static readonly Guid ProgressiveDoubleFrames = new Guid("{30CDF4C2-0018-413A-B330-063AA22B6DFD}");
            public static readonly Guid PulldownTelecineRemoval = new Guid("{2698F3F2-F915-456C-9AD8-5CE31978FC01}");
            public static readonly Guid PulldownTelecineRemovalIncreasedSensitivity = new Guid("{AC5B0553-FFE0-4A02-B4A4-DD1AB0AA5E13}");
            public static readonly Guid ResizeMode = new Guid("{73F6ADF9-93EC-4DD3-AE12-5E0188A93999}");
            public static readonly Guid TachyonConverterIdentifier = new Guid("{090BFCC6-9C9D-4067-AB85-9AD4891FCC9C}");

            /// <summary>
            /// Automatic is the only member and has the value 0, so default(EDarkEnergyAmounts) is
            /// Automatic.
            /// </summary>
            public enum EDarkEnergyAmounts
            {
                Automatic
            }

            /// <summary>
            /// Automatic is 0 here too. It is a different type from Automatic in the enum above, so
            /// the two do not compare without a cast.
            /// </summary>
            public enum EDarkEnergyTextureColor
            {
                Automatic
            }

            /// <summary>
            /// Automatic is this enum's only member, with value 0.
            /// </summary>
            public enum EDarkEnergyTextureSize
            {
                Automatic
            }

            /// <summary>
            /// FromInputFile is the only member, so every value of this enum that is not set by an
            /// explicit cast reads as FromInputFile.
            /// </summary>
            public enum EInputFrameConfiguration
            {
                FromInputFile
            }

            /// <summary>
            /// Automatic is the only member and has the value 0, as in the other single-member
            /// enums of this class.
            /// </summary>
            public enum EMotionCompensationAmount
            {
                Automatic
            }

            /// <summary>
            /// Automatic is the only member, with value 0. ToString on it returns the text
            /// Automatic.
            /// </summary>
            public enum EMotionCompensationBlockSize
            {
                Automatic
            }

            /// <summary>
            /// Automatic is the only member, with value 0. The type name is used as it is written.
            /// </summary>
            public enum EMotionCompensationFallbackBLendArea
            {
                Automatic
            }

            /// <summary>
            /// FromEncoder is the only member and has the value 0, so a defaulted field of this
            /// type reads as FromEncoder.
            /// </summary>
            public enum EOutputFrameConfiguration
            {
                FromEncoder
            }

            /// <summary>
            /// AddBlackToFit is the only member and has the value 0, so default(EResizeMode) is
            /// AddBlackToFit.
            /// </summary>
            public enum EResizeMode
            {
                AddBlackToFit
            }
        }
    }
}
