/*
 * Builds the transcoder settings from a job description. The constructor walks the enabled
 * filters, assemble filters, parameter set collections and parameters, and hands each recognised
 * filter to its own Process method. It gathers the results in two property bags, namedProperties
 * and mplProperties, plus ordered lists of formatter and deformatter stages. After the first
 * filter pass, private caption and timecode flags pick which metadata formatters to register, and
 * that choice depends on the concrete subclass. Property setters such as EnableFormatMxfAnc can
 * add more formatters after construction, and AddFormatter stores each from/to pair at most once.
 */
namespace Obratia.Soa.Facility.Transcoder.Model
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using Obratia.Dib;
    using Obratia.Soa.Media;
    using Obratia.Soa.Vocabulary;
    public abstract partial class TranscoderConfiguration
    {
        /// <summary>
        /// Windows API that changes the directory searched for native DLLs. It returns false on
        /// failure, and because SetLastError is true the error code can be read with
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
        protected static extern bool SetDllDirectory(string lpPathName);
        /// <summary>
        /// Exposed as is through AssembleRanges and searched by InstanceId in AssembleRange.
        /// </summary>
        protected List<AssembleRangeModel> assembleRanges = new List<AssembleRangeModel>();
        public int anchorFrameSourceFrameOffset = -1;
        public TimeCode anchorFrameSourceTimecode;
        public TimeCode anchorFrameOutputTimecode;
        public bool converterTimecodeOverride;
        /// <summary>
        /// Defaults to true and is cleared only by the frame rate changes branch of the
        /// constructor. Its final value is copied into namedProperties as
        /// UserForceTemporalInterpolate once all filters have been handled.
        /// </summary>
        public bool forceTemporalInterpolate = true;
        public bool bByPass;
        protected bool forceStartcodes = false;
        /// <summary>
        /// Defaults to 32. DesiredThreads reads and writes it with no range check.
        /// </summary>
        protected int desiredThreads = 32;
        private bool startTimeOverride = false;

        private bool insertMetadata = false;
        private bool a53Captions = false;
        private bool ancCaptions = false;
        private bool ltcTimecode = false;
        private bool scte20Captions = false;
        private bool scte21Captions = false;
        private bool seiCaptions = false;
        private bool xds = false;
        private int xdsRepetitionRate;
        private bool smpte328TimeCode = false;
        protected bool finalPass = false;
        protected Uri statisticsFileIn = null;
        protected Uri statisticsFileOut = null;
        protected int compositeInstance;
        protected int insertInstance;
        protected int overlayInstance;
        protected bool restricted = false;
        /// <summary>
        /// Created only by the parameterized constructor, so an instance built with the
        /// parameterless constructor returns null from Messages.
        /// </summary>
        protected MessageList messages;

        #region parameters and variables for Filters implementation
        public bool insertKantarWatermarkFilter = false;
        public bool audioFadeInOutFilterEnabled;
        public bool audioOffsetFilterEnabled = false;
        public CProperties kantarWatermarkFilterProperties = new CProperties();
        public CProperties nexGuardWatermarkFilterProperties = new CProperties();
        public bool bNexGuardG2Enabled = false;
        public Filter nexGuardG2filterUI;
        public CProperties nexGuardG2Properties = new CProperties();
        public bool insertNielsenId3Filter = false;
        public CProperties teletraxWatermarkFilterProperties = new CProperties();
        public CProperties audioFadeInOutProperties = new CProperties();
        public CProperties audioOffsetFilterProperties = new CProperties();
        protected CProperties nielsenId3FilterProperties = new CProperties();
        public bool bCustomCadenceEnabled = false;
        protected List<CustomCadence> customCadenceList = null;
        protected List<CustomCadence>.Enumerator customeCadenceCurrentPosition;
        protected CustomCadence customCadenceCurrentElement = null;
        #endregion

        public TranscoderType transcoderType = TranscoderType.Undefined;
        protected CVideoConverter vpl;
        protected string mxpaPath;
        protected int compressorBitDepth = 0;
        /// <summary>
        /// Starts true and is cleared just before the non-legacy color space filter is processed.
        /// </summary>
        protected bool bColorSpaceFilterLegacyEnabled = true;
        protected ColorSpaceConfig inputCSConfig = new ColorSpaceConfig();
        protected ColorSpaceConfig outputCSConfig = new ColorSpaceConfig();
        protected bool bLutEnabled = false;
        protected ColorSpaceConfig LUTinputCSConfig = new ColorSpaceConfig();
        protected ColorSpaceConfig LUToutputCSConfig = new ColorSpaceConfig();
        protected LutConversionTypeEnum inputLutCS = LutConversionTypeEnum.AutoDetect;
        protected LutConversionTypeEnum outputLutCS = LutConversionTypeEnum.AutoDetect;
        public int SARwidth = -1;
        public int SARheight = -1;

        // Dolby Vision HEVC filter staff
        public bool bDolbyVisionHEVCFilter = false;
        protected int dolbyVisionHEVCMaxCLL = -1;
        protected int dolbyVisionHEVCMaxFALL = -1;
        protected int dolbyVisionHEVCMaxSceneChange = 0;

        // Content Advisory overlay resources
        public List<string> contentAdvisoryResourceOverlay = new List<string>();

        public int CompressorBitDepth
        {
            get { return compressorBitDepth; }
            set { compressorBitDepth = value; }
        }

        /// <summary>
        /// Null when the parameterless constructor was used, because only the other constructor
        /// creates the list.
        /// </summary>
        public MessageList Messages
        {
            get { return messages; }
        }

        protected static void ReportError(string Message = null)
        {
            var frame = new System.Diagnostics.StackFrame(1, true);

            if (Message != null)
            {
                Console.WriteLine("Error: " + Message + ", File: " + frame.GetFileName() + ", Line: " + frame.GetFileLineNumber());
            }
            else
            {
                Console.WriteLine("Break at: File: " + frame.GetFileName() + ", Line: " + frame.GetFileLineNumber());
            }
        }

        /// <summary>
        /// Called from the base constructor for each enabled overlay assemble filter. It therefore
        /// runs before the derived constructor body, so subclass fields that the derived
        /// constructor assigns are still at their defaults when it runs.
        /// </summary>
        public abstract void ProcessOverlayFilter(AssembleFilter assembleFilter);

        /// <summary>
        /// Leaves messages null and processes no filters or parameters. Only the field initializers
        /// take effect.
        /// </summary>
        public TranscoderConfiguration()
        {
        }

        /// <summary>
        /// filters, parameterSetCollections and parameters are enumerated with no null check, so a
        /// null for any of them throws. assembleFilters may be null. The order of the passes
        /// matters: plain filters first, then formatter choice, then assemble filters, then
        /// subtitle and file overlays, then top-level set collections, then the temporal
        /// interpolation flag, and finally the parameters.
        /// </summary>
        public TranscoderConfiguration(IEnumerable<Parameter> parameters, IEnumerable<Filter> filters, IEnumerable<AssembleFilter> assembleFilters, IEnumerable<ParameterSetCollection> parameterSetCollections, InitInfo initInfo = null)
        {
            // Without initInfo, transcoderType stays Undefined and mxpaPath stays null.
            if (initInfo != null)
            {
                transcoderType = initInfo.transcoderType;
                mxpaPath = initInfo.mxpaPath;
            }

            this.messages = new MessageList();
            // Each enabled filter matches at most one branch by Identifier. Identifiers that match
            // no branch are skipped in this pass; the open subtitle and file overlay filters are
            // handled in the second pass further down.
            foreach (Filter filter in filters.Where(f => f.Enabled))
            {
                if (filter.Identifier == Vocabulary.AudioFadeInOutFilterIdentifier)
                {
                    ProcessAudioFadeInFadeOutFilter(filter, audioFadeInOutProperties);
                    audioFadeInOutFilterEnabled = true;
                }
                else if (filter.Identifier == Vocabulary.LegacyColorSpaceFilterIdentifier)
                {
                    // namedProperties is declared near the end of the class, but field
                    // initializers run before any constructor body, so it already exists here.
                    ProcessLegacyColorSpaceFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.ColorSpaceFilterIdentifier)
                {
                    bColorSpaceFilterLegacyEnabled = false;
                    ProcessColorSpaceFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.ColorLookupTableFilterIdentifier) // Color LUT filter
                {
                    // Searches the whole filters sequence rather than only earlier entries, so the
                    // conflict is caught whatever the order. For example, an enabled legacy color
                    // space filter listed after the LUT filter still throws. Only the first legacy
                    // filter found is checked for Enabled.
                    Filter lcsFilter = filters.Where(filt => filt.Identifier == Vocabulary.LegacyColorSpaceFilterIdentifier).FirstOrDefault<Filter>();
                    if (lcsFilter != null && lcsFilter.Enabled)
                    {
                        throw new Exception("Incorrect configuration: 'Color Lookup Filter' can't be used with 'Legacy Color Filter'.");
                    }
                    ProcessLUTFilterEx(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.ChromaSettingsFilterIdentifier)
                {
                    ProcessChromaSettingsFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.ClampingFilterIdentifier)
                {
                    ProcessClampingFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.AlphaMaskFilterIdentifier)
                {
                    ProcessAlphaMaskFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.GrayscaleImageFilterIdentifier)
                {
                    ProcessGrayscaleImageFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.VideoImageProcessingFilterIdentifier)
                {
                    ProcessImageProcessingFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.VideoResizeFilterIdentifier)
                {
                    ProcessResizeFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.LegacyColorLookupTableFilterIdentifier)
                {
                    // This is the reverse rule: the legacy lookup table is refused unless the
                    // first legacy color space filter present is also enabled.
                    Filter lcsFilter = filters.Where(filt => filt.Identifier == Vocabulary.LegacyColorSpaceFilterIdentifier).FirstOrDefault<Filter>();
                    if (lcsFilter == null || !lcsFilter.Enabled)
                    {
                        throw new Exception("Incorrect configuration: 'Legacy Color Lookup Filter' can only be used with 'Legacy Color Filter' enabled.");
                    }
                    ProcessColorLookupTableFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.ImageContrastFilterIdentifier)
                {
                    ProcessColorContrastFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.InterlacingRulesFilterIdentifier)
                {
                    ProcessInterlacingRulesFilter(filter, this.namedProperties);
                }
                else if (filter.Identifier == Vocabulary.CustomCadenceFilterIdentifier)
                {
                    ProcessCustomCadenceFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.FrameRateChangesFilterIdentifier)
                {
                    ProcessFrameRateChangesFilter(filter, this.namedProperties, this.mplProperties);
                    // Runs once per parameter and rereads UseOriginalFrames from namedProperties
                    // each time. When that property is true, temporal interpolation is turned off
                    // whatever the parameters say. Otherwise a VariableFrameDurations value of
                    // true gives false, and false gives true. If neither applies, the previous
                    // value, true by default, is kept.
                    foreach (Property parameter in filter.Parameters)
                    {
                        bool useOriginalFrames = false;
                        // A missing property returns null and counts as false. The using block
                        // disposes the returned value wrapper.
                        using (var useOriginalFramesValue = namedProperties.GetProperty(CodeBookProperty.OpenCLConverter.UseOriginalFrames))
                        {
                            if (useOriginalFramesValue != null)
                            {
                                useOriginalFrames = useOriginalFramesValue.ToBoolean();
                            }
                        }
                        if (useOriginalFrames)
                        {
                            forceTemporalInterpolate = false;
                        }
                        else if (parameter.Identifier == Vocabulary.VariableFrameDurationsParam)
                        {
                            // The cast throws InvalidCastException unless Value holds a boxed
                            // bool.
                            forceTemporalInterpolate = !(bool)parameter.Value;
                        }
                    }
                }
                else if (filter.Identifier == Vocabulary.NielsenId3FilterIdentifier)
                {
                    ProcessNielsenId3Filter(filter, nielsenId3FilterProperties);
                    insertNielsenId3Filter = true;
                }
                else if (filter.Identifier == Vocabulary.KantarWatermarkFilterIdentifier)
                {
                    ProcessKantarWatermarkFilter(filter, kantarWatermarkFilterProperties);
                    insertKantarWatermarkFilter = true;
                }
                else if (filter.Identifier == Vocabulary.NexGuardWatermarkFilterIdentifier)
                {
                    ProcessNexGuardWatermarkFilter(filter, nexGuardWatermarkFilterProperties);
                }
                else if (filter.Identifier == Vocabulary.NexGuardWatermarkG2FilterIdentifier)
                {
                    ProcessNexGuardG2WatermarkFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.ClosedCaptionFilterIdentifier)
                {
                    ProcessClosedCaptionFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.MetadataProcessingFilterIdentifier)
                {
                    ProcessMetadataProcessingFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.TimeCodeFilterIdentifier)
                {
                    ProcessTimeCodeFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.AfdFilterIdentifier)
                {
                    ProcessAfdFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.ContentAdvisoryFilterIdentifier)
                {
                    ProcessContentAdvisoryFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.CopyGenerationManagementFilterIdentifier)
                {
                    ProcessCopyGenerationManagementFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.InsertBlackFilterIdentifier)
                {
                    ProcessInsertBlackFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.InsertSilenceFilterIdentifier)
                {
                    ProcessInsertSilenceFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.AudioOffsetFilterIdentifier)
                {
                    ProcessOffsetFilter(filter, audioOffsetFilterProperties);
                    audioOffsetFilterEnabled = true;
                }
                else if (filter.Identifier == Vocabulary.TimeCodeBurnInFilterIdentifier)
                {
                    ProcessTimeCodeBurnInFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.CaptionBurnInFilterIdentifier)
                {
                    ProcessClosedCaptionBurnInFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.FadeInOutFilterIdentifier)
                {
                    ProcessFadeInOutFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.ImageOverlayFilterIdentifier)
                {
                    // Only the filter's own enabled collections with the image composite
                    // identifier are passed on. The second argument is null, the same as for the
                    // top-level collections handled later.
                    foreach (ParameterSetCollection setCollection in filter.ParameterSetCollections.Where(p => p.Enabled))
                    {
                        if (setCollection.Identifier == Vocabulary.ImageCompositeSetCollection)
                        {
                            ProcessOverlaySetCollection(setCollection, null);
                        }
                    }
                }
                else if (filter.Identifier == Vocabulary.VideoUserDataFilterIdentifier)
                {
                    ProcessVideoUserDataFilter(filter);
                }
                else if (filter.Identifier == Vocabulary.ImageNoiseReductionFilterIdentifier)
                {
                    ProcessNoiseReductionFilter(filter, namedProperties);
                }
                else if (filter.Identifier == Vocabulary.ImageDitheringFilterIdentifier)
                {
                    ProcessPrecisionDitheringFilter(filter, namedProperties);
                }
                else if (filter.Identifier == Vocabulary.ImageBlurFilterIdentifier)
                {
                    ProcessBlurFilter(filter, namedProperties);
                }
                else if (filter.Identifier == Vocabulary.ImageSharpenFilterIdentifier)
                {
                    ProcessSharpenFilter(filter, namedProperties);
                }
                else if (filter.Identifier == Vocabulary.GammaCorrectionFilterIdentifier)
                {
                    ProcessGammaCorrectionFilter(filter, namedProperties);
                }
                else if (filter.Identifier == Vocabulary.SaturationFilter)
                {
                    ProcessSaturationFilter(filter, namedProperties);
                }
                else if (filter.Identifier == Vocabulary.TeletraxWatermarkFilterIdentifier)
                {
                    ProcessTeletraxWatermarkFilter(filter, teletraxWatermarkFilterProperties);
                }
                else if (filter.Identifier == Vocabulary.TextOverlayFilterIdentifier)
                {
                    this.ProcessTextOverlayFilter(filter);
                }
            }

            // When XDS is on, the timecode, 708 and nearest-neighbor interpolators are enabled in
            // mplProperties along with XDS insertion.
            if (xds)
            {
                mplProperties.SetProperty(CodeBookProperty.MplConverter.InsertXds, true);
                mplProperties.SetProperty(CodeBookProperty.MplConverter.Enable708Interpolator, true);
                mplProperties.SetProperty(CodeBookProperty.MplConverter.EnableNearNeighborInterpolator, true);
                mplProperties.SetProperty(CodeBookProperty.MplConverter.EnableTimeCodeInterpolator, true);
            }

            if (smpte328TimeCode)
            {
                mplProperties.SetProperty(CodeBookProperty.MplConverter.EnableTimeCodeInterpolator, true);
                // Registers a stage that routes timecode into the elementary stream user data.
                AddFormatter(MetadataType.TimeCode, MetadataType.EsiUserData);
            }

            // The branches test the concrete type in order, so only the first matching group
            // registers formatters. The first group also needs SEI or XDS captions. Without them,
            // an instance of that group falls through to the later type checks, which it does not
            // match, so no caption formatter is added.
            if ((this is McwH264Configuration || this is X264Configuration || this is H264Configuration || this is X265Configuration) && (seiCaptions || xds))
            {
                AddFormatter(MetadataType.C708, MetadataType.A72C708UserData);
            }
            else if (this is AvciConfiguration || this is XavcConfiguration || this is AvcUltraConfiguration)
            {
                /// Slightly out of place here
                AddFormatter(MetadataType.LtcTimeCode, MetadataType.AvcIntraUmidUserData);
                // Both timecode kinds are routed into the same user data type for this group
                // whether or not captions are on.
                AddFormatter(MetadataType.VitcTimeCode, MetadataType.AvcIntraUmidUserData);
                if (seiCaptions || xds)
                {
                    // Captions go in two chained stages: 708 data into ancillary packets, then the
                    // ancillary packets into VANC user data.
                    AddFormatter(MetadataType.C708, MetadataType.Ancillary);
                    AddFormatter(MetadataType.Ancillary, MetadataType.AvcIntraVancUserData);
                }
            }
            else if (this is ProResConfiguration || this is DNxHDConfiguration || this is DNxHRConfiguration)
            {
                // This group carries captions only as ancillary data, and only when ancCaptions is
                // set.
                if (ancCaptions)
                {
                    AddFormatter(MetadataType.C708, MetadataType.Ancillary);
                }
            }
            else if (this is Mpeg2Configuration || this is XdcamHdConfiguration || this is X262Configuration || this is ImxConfiguration)
            {
                // A/53 user data is used when it is requested, or when XDS is on and neither SCTE
                // option is chosen. For example, with xds and scte20Captions both true there is no
                // A/53 stage; instead both 608 fields go to SCTE 20 user data and 708-to-608
                // conversion is enabled.
                if (a53Captions || (xds && !scte20Captions && !scte21Captions))
                {
                    AddFormatter(MetadataType.C708, MetadataType.A53C708UserData);
                }
                if (scte20Captions)
                {
                    mplProperties.SetProperty(CodeBookProperty.MplConverter.Enable708To608, true);
                    AddFormatter(MetadataType.C608Field1, MetadataType.Scte20UserData);
                    AddFormatter(MetadataType.C608Field2, MetadataType.Scte20UserData);
                }

                // This check is independent of the SCTE 20 check, so setting both flags registers
                // both pairs of 608 stages.
                if (scte21Captions)
                {
                    mplProperties.SetProperty(CodeBookProperty.MplConverter.Enable708To608, true);
                    AddFormatter(MetadataType.C608Field1, MetadataType.Scte21UserData);
                    AddFormatter(MetadataType.C608Field2, MetadataType.Scte21UserData);
                }
            }

            // Insert and overlay assemble filters run after formatter selection. Overlay filters
            // go to the subclass through the abstract ProcessOverlayFilter.
            if (assembleFilters != null)
            {
                foreach (AssembleFilter assembleFilter in assembleFilters.Where(f => f.Enabled))
                {
                    if (assembleFilter.Identifier == Vocabulary.InsertFilterIdentifier)
                    {
                        ProcessInsertFilter(assembleFilter);
                    }
                    else if (assembleFilter.Identifier == Vocabulary.OverlayFilterIdentifier)
                    {
                        ProcessOverlayFilter(assembleFilter);
                    }
                }

            }

            // Second pass over the same enabled filters. It handles only subtitle and file
            // overlays, so these run after every filter in the first pass and after the assemble
            // filters.
            if (filters != null)
            {
                foreach (Filter filter in filters.Where(f => f.Enabled))
                {
                    if (filter.Identifier == Vocabulary.OpenSubtitleOverlayFilterIdentifier)
                    {
                        // A non-null return is an error text, and it is thrown as an Exception.
                        // This ends construction.
                        string error = ProcessOpenSubtitle(filter);
                        if (error != null)
                        {
                            throw new Exception(error);
                        }
                    }
                    else if (filter.Identifier == Vocabulary.OverlayFileFilterIdentifier)
                    {
                        ProcessFileOverlayFilter(filter);
                    }
                }
            }

            // Top-level enabled image composite collections are handled after all filter-owned
            // ones.
            foreach (ParameterSetCollection setCollection in parameterSetCollections.Where(p => p.Enabled))
            {
                if (setCollection.Identifier == Vocabulary.ImageCompositeSetCollection)
                {
                    ProcessOverlaySetCollection(setCollection, null);
                }
            }

            // Written only after every filter has been handled, so the property holds the final
            // flag, including any change made by the frame rate changes branch.
            namedProperties.SetProperty(Obratia.Dib.CodeBookProperty.VplConverter.UserForceTemporalInterpolate, this.forceTemporalInterpolate);

            // Unknown parameter identifiers are ignored. The bool casts throw if Value is not a
            // boxed bool. The Uri values use as, so a value of another type leaves the field null.
            foreach (Parameter parameter in parameters)
            {
                if (parameter.Identifier == Vocabulary.FinalPassIdentifier)
                {
                    finalPass = (bool)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.StatisticsFileInIdentifier)
                {
                    statisticsFileIn = parameter.Value as Uri;
                }
                else if (parameter.Identifier == Vocabulary.StatisticsFileOutIdentifier)
                {
                    statisticsFileOut = parameter.Value as Uri;
                }
                else if (parameter.Identifier == Vocabulary.RestrictedIdentifier)
                {
                    restricted = (bool)parameter.Value;
                    // The restricted flag is also copied into namedProperties as the evaluation
                    // logo setting.
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.EvaluationLogo, restricted);
                }
            }
        }

        public bool Restricted
        {
            get { return restricted; }
        }

        /// <summary>
        /// Returns null when mplProperties has no destination VITC timecode. Otherwise the value is
        /// converted to a disposable string wrapper, and its GetChars result is returned through
        /// as, which yields null if that result is not a string.
        /// </summary>
        public string TimeCode
        {
            get
            {
                using (var property = mplProperties.GetProperty(MetadataProperty.VitcTimecodeMetadataInserter.DestinationVitcTimecode))
                {
                    if (property == null)
                    {
                        return null;
                    }

                    using (var cstring = property.ToString())
                    {
                        return cstring.GetChars() as string;
                    }

                }
            }
        }

        /// <summary>
        /// Returns the stored IgnoreClosedCaptionErrors value, or true when the property has never
        /// been set.
        /// </summary>
        public bool IgnoreClosedCaptionErrors
        {
            get
            {
                bool strict = true;
                using (var strictValue = mplProperties.GetProperty(CodeBookProperty.MplConverter.IgnoreClosedCaptionErrors))
                {
                    if (strictValue != null)
                    {
                        strict = strictValue.ToBoolean();
                    }
                }
                return strict;
            }
        }

        /// <summary>
        /// Returns false when the property has never been set.
        /// </summary>
        public bool Preserve708IfExists
        {
            get
            {
                bool value = false;
                using (var valueValue = mplProperties.GetProperty(MetadataProperty.C608ToC708MetadataTranslator.Preserve708IfExists))
                {
                    if (valueValue != null)
                    {
                        value = valueValue.ToBoolean();
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Write-only property that stores the flag directly in mplProperties.
        /// </summary>
        public bool Enable708To608
        {
            set
            {
                mplProperties.SetProperty(CodeBookProperty.MplConverter.Enable708To608, value);
            }
        }


        public bool EnableTimecodeInterpolator
        {
            set
            {
                mplProperties.SetProperty(CodeBookProperty.MplConverter.EnableTimeCodeInterpolator, value);
            }
        }

        /// <summary>
        /// Only true has an effect, and setting false later removes nothing. EnableFormatLtc is
        /// read at the moment of the call, so it must be set first to route LTC rather than VITC1
        /// into ancillary data. Caption, AFD and timecode data first become ancillary packets,
        /// which a final stage turns into MXF ancillary data.
        /// </summary>
        public bool EnableFormatMxfAnc
        {
            set
            {
                if (value)
                {
                    mplProperties.SetProperty(CodeBookProperty.MplConverter.DisableUnsupportedOutputCaptionsOptions, value);
                    AddFormatter(MetadataType.C708, MetadataType.Ancillary);
                    AddFormatter(MetadataType.Afd, MetadataType.Ancillary);
                    if (EnableFormatLtc)
                    {
                        AddFormatter(MetadataType.LtcTimeCode, MetadataType.Ancillary);
                    }
                    else
                    {
                        AddFormatter(MetadataType.Vitc1TimeCode, MetadataType.Ancillary);
                    }
                    AddFormatter(MetadataType.Ancillary, MetadataType.MxfAncillary);
                }
            }
        }


        public bool EnableFormatLtc
        {
            get
            {
                return ltcTimecode;
            }
            set
            {
                ltcTimecode = value;
            }
        }

        /// <summary>
        /// True adds system item and material package timecode stages and marks metadata insertion.
        /// False does nothing.
        /// </summary>
        public bool EnableFormatMxfSystemItemTimeCode
        {
            set
            {
                if (value)
                {
                    AddFormatter(MetadataType.TimeCode, MetadataType.MxfSystemItemTimeCode);
                    AddFormatter(MetadataType.TimeCode, MetadataType.MxfMaterialPackageTimeCode);
                    insertMetadata = true;
                }
            }
        }

        /// <summary>
        /// Scans the existing stages linearly and compares each one's From and To values with the
        /// request. A stage is appended only when no pair matches. For example, AddFormatter(C708,
        /// Ancillary) called by both the constructor and EnableFormatMxfAnc leaves a single stage.
        /// The list keeps insertion order.
        /// </summary>
        protected void AddFormatter(uint from, uint to)
        {
            bool existed = false;
            foreach (CVariant variantCVariant in formatters)
            {
                // Each stage is read as a property bag, and the using block disposes it on every
                // iteration, including the one that breaks out early.
                using (CProperties properties = variantCVariant.ToProperties())
                {

                    uint currentFrom = 0, currentTo = 0;
                    using (var fromValue = properties.GetProperty(CodeBookProperty.MplConverter.From))
                    {
                        currentFrom = fromValue.ToUInt32();
                    }
                    using (var toValue = properties.GetProperty(CodeBookProperty.MplConverter.To))
                    {
                        currentTo = toValue.ToUInt32();
                    }
                    if (currentFrom == from && currentTo == to)
                    {
                        existed = true;
                        break;
                    }
                }
            }

            if (!existed)
            {
                formatters.Add(CDibUtils.CreateStage(from, to));
            }
        }

        /// <summary>
        /// Same duplicate check as AddFormatter, applied to the deformatters list.
        /// </summary>
        protected void AddDeformatter(uint from, uint to)
        {
            bool existed = false;
            foreach (CVariant variantCVariant in deformatters)
            {
                using (CProperties properties = variantCVariant.ToProperties())
                {

                    uint currentFrom = 0, currentTo = 0;
                    using (var fromValue = properties.GetProperty(CodeBookProperty.MplConverter.From))
                    {
                        currentFrom = fromValue.ToUInt32();
                    }
                    using (var toValue = properties.GetProperty(CodeBookProperty.MplConverter.To))
                    {
                        currentTo = toValue.ToUInt32();
                    }
                    if (currentFrom == from && currentTo == to)
                    {
                        existed = true;
                        break;
                    }
                }
            }

            if (!existed)
            {
                deformatters.Add(CDibUtils.CreateStage(from, to));
            }
        }

        /// <summary>
        /// Only true has an effect. It turns on 708-to-608 conversion and routes 708 captions and
        /// AFD into ancillary data, which then goes into the TIFO atom.
        /// </summary>
        public bool EnableFormatTifoAtom
        {
            set
            {
                if (value)
                {
                    mplProperties.SetProperty(CodeBookProperty.MplConverter.Enable708To608, value);
                    AddFormatter(MetadataType.C708, MetadataType.Ancillary);
                    AddFormatter(MetadataType.Afd, MetadataType.Ancillary);
                    AddFormatter(MetadataType.Ancillary, MetadataType.TifoAtom);
                }
            }
        }

        /// <summary>
        /// Returns the list object itself, so stages added later are visible to callers that hold
        /// the result.
        /// </summary>
        public IEnumerable<AssembleRangeModel> AssembleRanges
        {
            get { return assembleRanges; }
        }

        public int DesiredThreads
        {
            get
            {
                return desiredThreads;
            }
            set
            {
                desiredThreads = value;
            }
        }

        /// <summary>
        /// Returns the first range whose InstanceId matches, or null when none does.
        /// </summary>
        public AssembleRangeModel AssembleRange(int id)
        {
            return assembleRanges.FirstOrDefault(i => i.InstanceId == id);
        }

        /// <summary>
        /// These bags are shared by every Process method and property above. Being field
        /// initializers, they are created before the constructor body runs, despite their place in
        /// the file.
        /// </summary>
        protected CProperties namedProperties = new CProperties();
        protected CProperties mplProperties = new CProperties();

        /// <summary>
        /// Ordered stage lists filled only through AddFormatter and AddDeformatter in the shown
        /// code, which keeps from/to pairs unique.
        /// </summary>
        protected List<CVariant> formatters = new List<CVariant>();
        protected List<CVariant> deformatters = new List<CVariant>();
    }
}
