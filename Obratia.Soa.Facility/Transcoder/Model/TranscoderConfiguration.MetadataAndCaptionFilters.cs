/*
 * Translates filter settings from a transcode job into converter properties and metadata pipeline
 * stages. The static methods write video-processing values such as clamping, gamut, blur, sharpen,
 * noise reduction and gamma into a caller-supplied property bag. The instance methods fill the
 * configuration's MPL property set and its formatter and deformatter stage lists, and set flags
 * such as insertMetadata, the caption flags and the timecode override values. The encoder family
 * of the concrete configuration subclass decides which user-data or ancillary formatter carries
 * AFD and caption data. Several of these methods share helpers, so calling two filters that both
 * turn on caption processing runs the shared setup more than once.
 */
#region Using

using Obratia.Dib;
using Obratia.Soa.Media;
using Obratia.Soa.Vocabulary;
using System.Collections.Generic;
using System.Linq;

#endregion


namespace Obratia.Soa.Facility.Transcoder.Model
{
    public abstract partial class TranscoderConfiguration
    {
        /// <summary>
        /// Collects Y, U and V clamping limits and gamut limits from the colour-range selection,
        /// which is matched by identifier or by its display name, then writes only the values that
        /// were found. Each limit parameter's value must be a boxed int, because the unboxing cast
        /// throws otherwise. Nullable locals mark which values were present, so a property missing
        /// from the filter leaves the matching converter property unset.
        /// </summary>
        public static void ProcessClampingFilter(Filter filter, CProperties namedProperties)
        {
            int? min_y = null;
            int? max_y = null;
            int? min_u = null;
            int? max_u = null;
            int? min_v = null;
            int? max_v = null;
            int? min_gamut_percent = null;
            int? max_gamut_percent = null;
            // The gamut values are written only when the colour space and both gamut percentages
            // are all present, so a partial gamut setting is dropped.
            Capability.GamutColorSpaceChoice? gamut_color_space = null;
            foreach (Selection selection in filter.Selections)
            {
                if (selection.Identifier == Vocabulary.ClampingFilterColorRangeSelection || selection.Name == "Color Level Settings")
                {
                    Collection collection = selection.SelectedCollection;
                    foreach (Parameter param in collection.Parameters)
                    {
                        if (param.Identifier == Vocabulary.MinimumValueY)
                        {
                            min_y = (int)param.Value;
                        }
                        else if (param.Identifier == Vocabulary.MaximumValueY)
                        {
                            max_y = (int)param.Value;
                        }
                        else if (param.Identifier == Vocabulary.MinimumValueU)
                        {
                            min_u = (int)param.Value;
                        }
                        else if (param.Identifier == Vocabulary.MaximumValueU)
                        {
                            max_u = (int)param.Value;
                        }
                        else if (param.Identifier == Vocabulary.MinimumValueV)
                        {
                            min_v = (int)param.Value;
                        }
                        else if (param.Identifier == Vocabulary.MaximumValueV)
                        {
                            max_v = (int)param.Value;
                        }
                        else if (param.Identifier == Vocabulary.GamutColorSpace)
                        {
                            gamut_color_space = EnumUtils.Parse<Capability.GamutColorSpaceChoice>(param);
                        }
                        else if (param.Identifier == Vocabulary.MinimumGamutLimit)
                        {
                            min_gamut_percent = (int)param.Value;
                        }
                        else if (param.Identifier == Vocabulary.MaximumGamutLimit)
                        {
                            max_gamut_percent = (int)param.Value;
                        }
                    }

                    // The bit-depth collection rescales every Y, U and V limit to one 15-bit
                    // scale. For 8-bit, 235 << 7 = 30080; for 10-bit, 940 << 5 = 30080; for
                    // 16-bit, 60160 >> 1 = 30080. Shifting a null nullable leaves it null, so
                    // limits that were absent stay unset. A collection that matches none of the
                    // three passes its values through unscaled.
                    if (collection.Identifier == Vocabulary.YUV8bitCollection)
                    {
                        min_y = min_y << 7;
                        max_y = max_y << 7;
                        min_u = min_u << 7;
                        max_u = max_u << 7;
                        min_v = min_v << 7;
                        max_v = max_v << 7;
                    }
                    else if (collection.Identifier == Vocabulary.YUV10bitCollection)
                    {
                        min_y = min_y << 5;
                        max_y = max_y << 5;
                        min_u = min_u << 5;
                        max_u = max_u << 5;
                        min_v = min_v << 5;
                        max_v = max_v << 5;
                    }
                    else if (collection.Identifier == Vocabulary.YUV16bitCollection)
                    {
                        min_y = min_y >> 1;
                        max_y = max_y >> 1;
                        min_u = min_u >> 1;
                        max_u = max_u >> 1;
                        min_v = min_v >> 1;
                        max_v = max_v >> 1;
                    }
                }
            }
            if (min_y != null)
            {
                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserClampingMinimumY, (int)min_y);
            }
            if (max_y != null)
            {
                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserClampingMaximumY, (int)max_y);
            }
            if (min_u != null)
            {
                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserClampingMinimumU, (int)min_u);
            }
            if (max_u != null)
            {
                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserClampingMaximumU, (int)max_u);
            }
            if (min_v != null)
            {
                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserClampingMinimumV, (int)min_v);
            }
            if (max_v != null)
            {
                namedProperties.SetProperty(CodeBookProperty.VplConverter.UserClampingMaximumV, (int)max_v);
            }
            // Each gamut percentage is shifted left by 7 onto the same fixed-point scale, so a 100
            // percent limit becomes 100 << 7 = 12800. The colour space is stored as its enum's
            // integer value.
            if (max_gamut_percent != null && min_gamut_percent != null && gamut_color_space != null)
            {
                namedProperties.SetProperty(CodeBookProperty.VplConverter.Gamut.UserGamutLimit, true);
                namedProperties.SetProperty(CodeBookProperty.VplConverter.Gamut.UserGamutLowerThreshold, (((short)min_gamut_percent) << 7));
                namedProperties.SetProperty(CodeBookProperty.VplConverter.Gamut.UserGamutUpperThreshold, (((short)max_gamut_percent) << 7));
                namedProperties.SetProperty(CodeBookProperty.VplConverter.Gamut.UserGamutColorSpace, (int)gamut_color_space);
            }
        }


        /// <summary>
        /// Reads the AFD and 608/708 caption insertion switches. Any switch that is true sets
        /// insertMetadata. A switch set to false adds nothing.
        /// </summary>
        public void ProcessVideoUserDataFilter(Filter filter)
        {

            foreach (Parameter parameter in filter.Parameters)
            {
                if (parameter.Identifier == Vocabulary.InsertAfdParam)
                {
                    if ((bool)parameter.Value)
                    {
                        insertMetadata = true;
                        // The concrete configuration type picks the AFD carrier: the H.264/HEVC
                        // encoders use A72 user data, the MPEG-2 family uses A53 user data, and
                        // ProRes/DNxHD/DNxHR use ancillary data. Any other type still gets
                        // insertMetadata but no AFD formatter.
                        if (this is McwH264Configuration || this is X264Configuration || this is H264Configuration || this is X265Configuration)
                        {
                            AddFormatter(MetadataType.Afd, MetadataType.A72AfdUserData);
                        }
                        else if (this is Mpeg2Configuration || this is X262Configuration || this is XdcamHdConfiguration || this is ImxConfiguration)
                        {
                            AddFormatter(MetadataType.Afd, MetadataType.A53AfdUserData);
                        }
                        else if (this is ProResConfiguration || this is DNxHDConfiguration || this is DNxHRConfiguration)
                        {
                            AddFormatter(MetadataType.Afd, MetadataType.Ancillary);
                        }
                    }
                }

                if (parameter.Identifier == Vocabulary.Insert608Param)
                {
                    if ((bool)parameter.Value)
                    {
                        insertMetadata = true;
                        // Inserting 608 captions turns on 708-to-608 translation so the 608 output
                        // can come from a 708 source. All three caption carriers are then enabled.
                        EnableClosedCaptionsMplProcessing();
                        mplProperties.SetProperty(CodeBookProperty.MplConverter.Enable708To608, true);
                        seiCaptions = true;
                        ancCaptions = true;
                        a53Captions = true;
                    }
                }
                if (parameter.Identifier == Vocabulary.Insert708Param)
                {
                    if ((bool)parameter.Value)
                    {
                        insertMetadata = true;
                        EnableClosedCaptionsMplProcessing();
                        // This is the reverse direction of the 608 case, turning on 608-to-708
                        // translation. If both switches are true, both translations are set and
                        // the shared caption setup runs twice.
                        mplProperties.SetProperty(CodeBookProperty.MplConverter.Enable608To708, true);
                        seiCaptions = true;
                        ancCaptions = true;
                        a53Captions = true;
                    }
                }
            }
        }

        /// <summary>
        /// Walks every selection and dispatches on the identifier of its selected collection. It
        /// does not read the filter's Enabled flag. SD and HD insertion parse the AFD code from
        /// different enums but write it to the same properties. Because all selections write into
        /// the same property keys, a later selection overwrites an earlier one.
        /// </summary>
        public static void ProcessAfdFilter(Filter filter, CProperties mplProperties, List<CVariant> deformatters)
        {
            foreach (Selection selection in filter.Selections)
            {
                Collection collection = selection.SelectedCollection;
                if (collection.Identifier == Vocabulary.InsertSdAfdCollection)
                {
                    mplProperties.SetProperty(CodeBookProperty.MplConverter.InsertAfd, true);
                    foreach (Parameter param in collection.Parameters)
                    {
                        if (param.Identifier == Vocabulary.AfdParam)
                        {
                            Capability.AfdProfileSD afd = EnumUtils.Parse<Capability.AfdProfileSD>(param);
                            mplProperties.SetProperty(CodeBookProperty.MplConverter.AfdValue, (byte)afd);
                            // The aspect-ratio flag is set to 1 whenever a value is inserted, for
                            // SD and HD alike.
                            mplProperties.SetProperty(CodeBookProperty.MplConverter.AfdAspectRatio, (byte)1);
                        }
                    }
                }
                else if (collection.Identifier == Vocabulary.InsertHdAfdCollection)
                {
                    mplProperties.SetProperty(CodeBookProperty.MplConverter.InsertAfd, true);
                    foreach (Parameter param in collection.Parameters)
                    {
                        if (param.Identifier == Vocabulary.AfdParam)
                        {
                            Capability.AfdProfileHD afd = EnumUtils.Parse<Capability.AfdProfileHD>(param);
                            mplProperties.SetProperty(CodeBookProperty.MplConverter.AfdValue, (byte)afd);
                            mplProperties.SetProperty(CodeBookProperty.MplConverter.AfdAspectRatio, (byte)1);
                        }
                    }
                }
                else if (collection.Identifier == Vocabulary.SourceAfdCollection)
                {
                    // Choosing the source collection inserts no AFD value. Instead it adds AFD
                    // extraction to the deformatter list, so AFD read from the input is carried
                    // through.
                    CDibUtils.EnableAfdMplProcessing(deformatters);
                }
                else if (collection.Identifier == Vocabulary.ProgressiveAfdPlacementCollection)
                {
                    // The progressive case writes a single VANC line number. The interlaced case
                    // below writes one line number for each field. Each value must be a boxed int.
                    foreach (Parameter param in collection.Parameters)
                    {
                        if (param.Identifier == Vocabulary.ProgressiveAfdLineNumber)
                        {
                            mplProperties.SetProperty(MetadataProperty.AncillaryMetadata.VancAfdLineNumber, (int)param.Value);
                        }
                    }
                }
                else if (collection.Identifier == Vocabulary.InterlacedAfdPlacementCollection)
                {
                    foreach (Parameter param in collection.Parameters)
                    {
                        if (param.Identifier == Vocabulary.Field1AfdLineNumber)
                        {
                            mplProperties.SetProperty(MetadataProperty.AncillaryMetadata.VancAfdField1LineNumber, (int)param.Value);
                        }
                        else if (param.Identifier == Vocabulary.Field2AfdLineNumber)
                        {
                            mplProperties.SetProperty(MetadataProperty.AncillaryMetadata.VancAfdField2LineNumber, (int)param.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets insertMetadata and applies the selection settings even when the filter is disabled.
        /// The Enabled flag only controls whether the AFD formatter is added for the H.264 and
        /// MPEG-2 families. Unlike ProcessVideoUserDataFilter, XAVC is included in the A72
        /// user-data group here.
        /// </summary>
        public void ProcessAfdFilter(Filter filter)
        {
            insertMetadata = true;
            bool afdFilterEnabled = filter.Enabled;
            ProcessAfdFilter(filter, mplProperties, deformatters);
            if (this is McwH264Configuration || this is X264Configuration || this is H264Configuration || this is X265Configuration || this is XavcConfiguration)            
            {
                if (afdFilterEnabled)
                {
                    AddFormatter(MetadataType.Afd, MetadataType.A72AfdUserData);
                }
            }
            else if (this is Mpeg2Configuration || this is X262Configuration || this is XdcamHdConfiguration || this is ImxConfiguration)
            {
                if (afdFilterEnabled)
                {
                    AddFormatter(MetadataType.Afd, MetadataType.A53AfdUserData);
                }
            }
            else if (this is ProResConfiguration || this is DNxHDConfiguration || this is DNxHRConfiguration)
            {
                    AddFormatter(MetadataType.Afd, MetadataType.Ancillary);
                    AddFormatter(MetadataType.C708, MetadataType.Ancillary);
            }
        }

        /// <summary>
        /// Adds passthrough stages for ID3 and SCTE-35 when their switches are true. insertMetadata
        /// is set even if neither switch is on.
        /// </summary>
        public void ProcessMetadataProcessingFilter(Filter filter)
        {
            insertMetadata = true;
            foreach (Parameter parameter in filter.Parameters)
            {
                if (parameter.Identifier == Vocabulary.PreserveID3Param)
                {
                    if ((bool)parameter.Value)
                    {
                        // ID3 is extracted from the container's own user data. It is appended
                        // straight to the deformatter list, while SCTE-35 goes through the
                        // AddDeformatter helper.
                        deformatters.Add(CDibUtils.CreateStage(MetadataType.ObratiaUserData, MetadataType.Id3));
                    }
                }
                if (parameter.Identifier == Vocabulary.PreserveScte35Param)
                {
                    if ((bool)parameter.Value)
                    {
                        AddDeformatter(MetadataType.Scte35, MetadataType.Scte35);
                    }
                }
            }
        }

        /// <summary>
        /// Reports the flag that ProcessTimeCodeFilter sets when the CML timecode collection is
        /// selected.
        /// </summary>
        public bool StartTimeOverride {
            get { return startTimeOverride; }
        }
        /// <summary>
        /// Parses the text into a TimeCode and hands it to the TimeCode overload, so both entry
        /// points produce the same properties and formatter.
        /// </summary>
        public void OverrideTimecode(string tc)
        {
            TimeCode t = Obratia.Soa.Media.TimeCode.Parse(tc);
            OverrideTimecode(t);
        }

        /// <summary>
        /// tc must not be null, because its ToString result is stored as the destination VITC
        /// value. The added formatter also writes the VITC1 timecode into the MXF system item.
        /// </summary>
        public void OverrideTimecode(TimeCode tc)
        {
            // Insert timecode MPL properties to replace source VITC
            mplProperties.SetProperty(CodeBookProperty.MplConverter.InsertDestinationVitcTimecode, true);
            mplProperties.SetProperty(MetadataProperty.VitcTimecodeMetadataInserter.DestinationVitcTimecode, tc.ToString());
            AddFormatter(MetadataType.Vitc1TimeCode, MetadataType.MxfSystemItemTimeCode);
        }

        /// <summary>
        /// Reads a single entry from the MPL property set that the filter methods fill.
        /// </summary>
        public CVariant GetMplProperties(PropertyName key) {
            return mplProperties.GetProperty(key);
        }

        /// <summary>
        /// Turns on timecode interpolation and registers a fixed set of timecode stages before
        /// reading the selections. The stages map VITC1 to the MPEG-2 GOP timecode, map LTC, VITC1
        /// and VITC2 into SEI picture timing, and map AVC-Intra UMID user data to LTC. These stages
        /// are added every time this method runs, whichever collection is selected.
        /// </summary>
        public void ProcessTimeCodeFilter(Filter filter)
        {
            insertMetadata = true;
            mplProperties.SetProperty(CodeBookProperty.MplConverter.EnableTimeCodeInterpolator, true);

            // The GOP mapping uses the AddFormatter helper, while the three SEI entries below are
            // appended to the list directly.
            AddFormatter(MetadataType.Vitc1TimeCode, MetadataType.Mpeg2GopTimeCode);
            formatters.Add(CDibUtils.CreateStage(MetadataType.LtcTimeCode, MetadataType.SeiPictureTiming));
            formatters.Add(CDibUtils.CreateStage(MetadataType.Vitc1TimeCode, MetadataType.SeiPictureTiming));
            formatters.Add(CDibUtils.CreateStage(MetadataType.Vitc2TimeCode, MetadataType.SeiPictureTiming)); 
            deformatters.Add(CDibUtils.CreateStage(MetadataType.AvcIntraUmidUserData, MetadataType.LtcTimeCode));
            foreach (Selection selection in filter.Selections)
            {
                Collection collection = selection.SelectedCollection;
                if (collection.Identifier == Vocabulary.SourceTimeCodeCollection)
                {
                    AddTimeCodeDeformat();
                }
                else if (collection.Identifier == Vocabulary.CmlTimeCodeCollection)
                {
                    // The CML choice only sets startTimeOverride and writes no timecode property
                    // here. Callers read the flag through StartTimeOverride.
                    startTimeOverride = true;
                }
                else if (collection.Identifier == Vocabulary.OverrideTimeCodeCollection)
                {
                    foreach (Parameter parameter in collection.Parameters)
                    {
                        if (parameter.Identifier == Vocabulary.TimeCodeParam)
                        {
                            // The as-cast gives null when the parameter value is not a TimeCode,
                            // and OverrideTimecode then fails when it calls ToString on it.
                            OverrideTimecode(parameter.Value as TimeCode);
                        }
                    }
                }
                else if (collection.Identifier == Vocabulary.AnchorFrameCollection)
                {
                    foreach (Parameter parameter in collection.Parameters)
                    {
                        if (parameter.Identifier == Vocabulary.AnchorFrameSourceTimeCodeParam)
                        {
                            // Both anchor timecodes are stored as-is. A value that is not a
                            // TimeCode becomes null.
                            anchorFrameSourceTimecode = (parameter.Value as TimeCode);
                        }
                        else if (parameter.Identifier == Vocabulary.AnchorFrameOutputTimeCodeParam)
                        {
                            anchorFrameOutputTimecode = (parameter.Value as TimeCode);
                        }
                    }
                }
            }

            // Only enabled parameters are read, so a disabled SMPTE 328 switch leaves
            // smpte328TimeCode at its earlier value.
            foreach (Parameter parameter in filter.Parameters.Where(p => p.Enabled))
            {
                if (parameter.Identifier == Vocabulary.Smpte328Timecode)
                {
                    smpte328TimeCode = (bool)parameter.Value;
                }
            }

            // MXF system item timecode formatting is enabled whenever this filter is processed,
            // with or without an override.
            EnableFormatMxfSystemItemTimeCode = true;
        }

        /// <summary>
        /// Passes this configuration's MPL properties, deformatters and formatters to the shared
        /// caption setup. All the caption paths call it, including the 608/708 switches above.
        /// </summary>
        public void EnableClosedCaptionsMplProcessing()
        {
            CDibUtils.EnableClosedCaptionsMplProcessing(mplProperties, deformatters, formatters);
        }

        /// <summary>
        /// Runs the caption setup, then reads only the enabled parameters. The switch parameters
        /// must be boxed bools. A disabled parameter leaves its flag or property at the value it
        /// had before.
        /// </summary>
        public void ProcessClosedCaptionFilter(Filter filter)
        {
            insertMetadata = true;
            EnableClosedCaptionsMplProcessing();
            foreach (Parameter parameter in filter.Parameters.Where(p => p.Enabled))
            {
                if (parameter.Identifier == Vocabulary.Preserve708IfExistsParam)
                {
                    mplProperties.SetProperty(MetadataProperty.C608ToC708MetadataTranslator.Preserve708IfExists, (bool)parameter.Value);
                }
                else if (parameter.Identifier == Vocabulary.IgnoreClosedCaptionErrors)
                {
                    mplProperties.SetProperty(CodeBookProperty.MplConverter.IgnoreClosedCaptionErrors, (bool)parameter.Value);
                }
                else if (parameter.Identifier == Vocabulary.A53ClosedCaptionParam)
                {
                    a53Captions = (bool)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.Scte20ClosedCaptionParam)
                {
                    scte20Captions = (bool)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.Scte21ClosedCaptionParam)
                {
                    scte21Captions = (bool)parameter.Value;
                }
                else if (parameter.Identifier == Vocabulary.PreserveOP47IfExistsParam)
                {
                    if ((bool)parameter.Value)
                    {
                        insertMetadata = true;
                    }
                }
            }
            // The carrier defaults that depend on encoder type apply only when the global
            // transcoder type is not Pro. For Pro, only the flags set from the parameters above
            // take effect.
            if (CTranscoderGlobalConfig.transcoderType != TranscoderType.Pro)
            {
                if (this is McwH264Configuration || this is X264Configuration || this is H264Configuration || this is X265Configuration || this is XavcConfiguration || this is AvciConfiguration)
                {
                    seiCaptions = true;
                }
                // ProRes and DNx carry captions as ancillary 708 data. 708-to-608 translation is
                // turned on here so both caption forms are available.
                if (this is ProResConfiguration || this is DNxHDConfiguration || this is DNxHRConfiguration)
                {
                    ancCaptions = true;
                    mplProperties.SetProperty(CodeBookProperty.MplConverter.Enable708To608, true);
                    AddFormatter(MetadataType.C708, MetadataType.Ancillary);

                }
                if (this is XdcamHdConfiguration)
                {
                    // XDCAM HD processing does not support SCTE-20 closed captions, so
                    // A/53 CC is turned on to keep the captions in the video (they are processed through the encoder as A/53 CCs).
                    if (!a53Captions)
                    {
                        // For example, if a53, SCTE-20 and SCTE-21 are all false, a53 is switched
                        // on. If SCTE-21 alone is true, a53 stays off.
                        if (!scte20Captions && !scte21Captions)
                        {
                            a53Captions = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A parameter with a null value is skipped, so its converter property stays unset. The
        /// window size is written as the integer value of the kernel-size enum, and the mix amount
        /// must be a boxed int.
        /// </summary>
        public static void ProcessBlurFilter(Filter filter, CProperties namedProperties)
        {
            foreach (Parameter parameter in filter.Parameters)
            {
                if (parameter.Identifier == Vocabulary.BlurWindowSizeParam)
                {
                    if (parameter.Value != null)
                    {
                        Capability.FilterKernelSizes windowSize = parameter.GetValueAsEnum<Capability.FilterKernelSizes>();
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserBlurKernelWidth, (int)windowSize);
                    }
                }
                else if (parameter.Identifier == Vocabulary.BlurMixParam)
                {
                    if (parameter.Value != null)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserBlurAmount, (int)parameter.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as the blur filter: a null value is skipped, the kernel size is
        /// written as its enum integer, and the amount is unboxed as an int.
        /// </summary>
        public static void ProcessSharpenFilter(Filter filter, CProperties namedProperties)
        {
            foreach (Parameter parameter in filter.Parameters)
            {
                if (parameter.Identifier == Vocabulary.SharpenWindowSizeParam)
                {
                    if (parameter.Value != null)
                    {
                        Capability.FilterKernelSizes windowSize = parameter.GetValueAsEnum<Capability.FilterKernelSizes>();
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserSharpenKernelWidth, (int)windowSize);
                    }
                }
                else if (parameter.Identifier == Vocabulary.SharpenMixParam)
                {
                    if (parameter.Value != null)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserSharpenAmount, (int)parameter.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the window size. It is written as the kernel-size enum's integer value, and a
        /// null value leaves the property unset.
        /// </summary>
        public static void ProcessNoiseReductionFilter(Filter filter, CProperties namedProperties)
        {
            foreach (Parameter parameter in filter.Parameters)
            {
                if (parameter.Identifier == Vocabulary.NoiseReductionWindowSizeParam)
                {
                    if (parameter.Value != null)
                    {
                        Capability.FilterKernelSizes windowSize = parameter.GetValueAsEnum<Capability.FilterKernelSizes>();
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserNoiseReductionKernelWidth, (int)windowSize);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the gamma amount as an unboxed int only when a value is present. A null value
        /// leaves the converter's gamma property unset.
        /// </summary>
        public static void ProcessGammaCorrectionFilter(Filter filter, CProperties namedProperties)
        {
            foreach (Parameter parameter in filter.Parameters)
            {
                if (parameter.Identifier == Vocabulary.GammaAmountParam)
                {
                    if (parameter.Value != null)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserGammaCorrectionAmount, (int)parameter.Value);
                    }
                }
            }
        }
    }
}
