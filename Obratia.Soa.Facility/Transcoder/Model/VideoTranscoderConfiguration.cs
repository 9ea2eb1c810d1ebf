/*
 * Builds the video side of a transcode: a metadata (MPL) converter, the main video converter,
 * color-space set-up, an HDR filter chain and optional watermark and timing-only converters. The
 * constructor reads an HEVC metadata filter entry into flags and limits. Most other methods share
 * the inherited namedProperties bag. CreateConverter first rewrites overlay timing and geometry in
 * that bag in place, then copies the whole bag onto the new converter, so those edits happen
 * before the copy. BuildHDRVideoFilterChain uses ConfigureColorSettings and IsVplRequired to
 * choose the stages, calls CreateConverter and keeps the result in vpl, which GetVPL returns.
 * Subclasses supply the uncompressed format and the compressor, and may override the configuration
 * color space and the GPU memory estimate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

using Obratia.Dib;
using Obratia.Soa.Facility.Transcoder.Model;
using Obratia.Soa.Media;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Abstract base for codec-specific video configurations; it adds converter construction on top
    /// of the parameter, filter and assemble-filter handling of TranscoderConfiguration.
    /// </summary>
    public abstract class VideoTranscoderConfiguration : TranscoderConfiguration
    {
        #region Properties

        /// <summary>
        /// Each subclass supplies a raw video format code; nothing in this class reads it.
        /// </summary>
        public abstract uint UncompressedFormat
        {
            get;
        }

        #endregion

        #region VideoConverters
        /// <summary>
        /// Each subclass builds its own encoder filter from the converter's destination properties,
        /// the output stream map and the VPL stream variant.
        /// </summary>
        public abstract CMediaFilter CreateCompressor(CVideoProperties converterDestProperties, Dictionary<Soa.Vocabulary.Stream, StreamModel> outputStreams, CVariant vplStream);
        /// <summary>
        /// The base constructor runs first, so the inherited state is set up before the filter list
        /// is scanned here.
        /// </summary>
        public VideoTranscoderConfiguration(IEnumerable<Parameter> parameters,
                                    IEnumerable<Filter> filters,
                                    IEnumerable<AssembleFilter> assembleFilters,
                                    IEnumerable<ParameterSetCollection> parameterSetCollections,
                                    InitInfo initInfo = null)
            : base(parameters, filters, assembleFilters, parameterSetCollections, initInfo)
        {

            // Only the first filter with this identifier is used; if there is none, the related
            // fields keep their defaults.
            var dolbyVisionHevcFilter = filters.Where(f => f.Identifier == Vocabulary.DolbyVisionHEVCFilterIdentifier).FirstOrDefault();
            if (dolbyVisionHevcFilter != null)
            {
                // The enabled flag is stored even when it is false; CreateConverter later checks
                // it to request output color space 8 from the VPL.
                bDolbyVisionHEVCFilter = dolbyVisionHevcFilter.Enabled;

                if (bDolbyVisionHEVCFilter)
                {
                    // Each parameter below is applied only when it is present and enabled; a
                    // disabled parameter leaves the field at its default.
                    var prop = dolbyVisionHevcFilter.Parameters.Where(g => g.Identifier == Vocabulary.DolbyVisionHEVCMaxSceneFrames).FirstOrDefault();
                    if (prop != null && prop.Enabled)
                    {
                        // (int) on an object is an unboxing cast, so Value must hold a boxed int;
                        // any other boxed type throws InvalidCastException.
                        dolbyVisionHEVCMaxSceneChange = (int)prop.Value;
                    }

                    // The CLL and FALL limits are read from the same filter entry and stored the
                    // same way.
                    prop = dolbyVisionHevcFilter.Parameters.Where(g => g.Identifier == Vocabulary.HdrMetadataMaxCLL).FirstOrDefault();
                    if (prop != null && prop.Enabled)
                    {
                        dolbyVisionHEVCMaxCLL = (int)prop.Value;
                    }

                    prop = dolbyVisionHevcFilter.Parameters.Where(g => g.Identifier == Vocabulary.HdrMetadataMaxFALL).FirstOrDefault();
                    if (prop != null && prop.Enabled)
                    {
                        dolbyVisionHEVCMaxFALL = (int)prop.Value;
                    }

                }
            }
        }

        /// <summary>
        /// Creates the metadata converter from the inventory and gives it the source properties. It
        /// writes the destination timing into the shared mplProperties, builds formatter and
        /// deformatter arrays, and then applies mplProperties to the converter. Because
        /// mplProperties and deformatters are fields, values written in one call stay for later
        /// calls.
        /// </summary>
        public CMetadataConverter CreateMplConverter(CVideoProperties sourceProperties, CVideoProperties destProperties)
        {
            CMetadataConverter converter = CMetadataConverterInventory.CreateInstance(FilterType.MplConverter);
            converter.SetInputProperties(sourceProperties);

            // For interlaced H.264 destinations,
            // force the MPL converter to generate interlaced metadata
            if (this is H264Configuration)
            {
                // Only the H.264 subclass gets this check; for other codecs the
                // interlaced-metadata flag is not touched here.
                var fieldOrder = destProperties.GetFieldOrder();

                if (fieldOrder == CVideoProperties.UpperFieldFirst || fieldOrder == CVideoProperties.LowerFieldFirst)
                {
                    // This flag is only ever set to true in this method, never cleared, so it
                    // stays set on mplProperties for later calls.
                    mplProperties.SetProperty(Dib.CodeBookProperty.MplConverter.InterlacedMetadata, true);
                }
            }
            
            // Field order, time scale and frame duration all come from the destination, so
            // metadata is timed to the output, not the source.
            mplProperties.SetProperty(CodeBookProperty.MetadataConverter.FieldOrder, destProperties.GetFieldOrder());
            mplProperties.SetProperty(CodeBookProperty.MetadataConverter.TimeScale, destProperties.GetTimeScale());
            mplProperties.SetProperty(CodeBookProperty.MetadataConverter.FrameDuration, destProperties.GetFrameDuration());
            // The double cast makes the division floating-point: time scale 25 with frame duration
            // 1 gives 25.0, and 30000/1001 gives 29.97 instead of the integer 29.
            double framerate = destProperties.GetTimeScale() / (double)destProperties.GetFrameDuration();

            // Ignore closed caption errors for 25/50 fps (625-line) video in the MPL.
            
            if (Math.Abs(framerate - 25) < 0.01 || Math.Abs(framerate - 50) < 0.01)
            {
                // The 0.01 tolerance accepts 25.0 and 50.0 but not 29.97 or 59.94, which do not
                // get this flag.
                mplProperties.SetProperty(CodeBookProperty.MplConverter.IgnoreClosedCaptionErrors, true);
            }
            

            // When no formatters were collected, the Formatters property is not set at all.
            // Otherwise the list is copied into a CVariantArray in enumeration order.
            if (formatters.Count > 0)
            {
                CVariantArray var = new CVariantArray(formatters.Count());
                int i = 0;
                foreach (var val in formatters)
                {
                    var.Set(i++, val);
                }

                converter.SetProperty(CodeBookProperty.MplConverter.Formatters, var);
              
            }


            // Each stage takes the same metadata type as input and output; the three stages cover
            // the three metadata types named here.
            var dolbyVisionStage = CDibUtils.CreateStage(MetadataType.DolbyVision, MetadataType.DolbyVision);

            var dolbyVisionReferencePictureUnitStage
                = CDibUtils.CreateStage(MetadataType.DolbyVisionReferencePictureUnit, MetadataType.DolbyVisionReferencePictureUnit);

            var esiUserDataStage = CDibUtils.CreateStage(MetadataType.EsiUserData, MetadataType.EsiUserData);

            // These three are appended to the shared deformatters list on every call, so a second
            // call adds them again.
            deformatters.Add(dolbyVisionStage);
            deformatters.Add(dolbyVisionReferencePictureUnitStage);
            deformatters.Add(esiUserDataStage);

            // After the three additions the count is at least 3, so this branch always runs.
            if (deformatters.Count > 0)
            {
                CVariantArray var = new CVariantArray(deformatters.Count());
                int i = 0;
                foreach (var val in deformatters)
                {
                    var.Set(i++, val);
                }

                converter.SetProperty(CodeBookProperty.MplConverter.Deformatters, var);

            }

            // mplProperties is applied here, so everything written to it above must come before
            // this line.
            CDibUtils.PopulateParameters(converter, mplProperties);

            // ReorderEnabled is written after PopulateParameters, so it is the last value set for
            // that property.
            converter.SetProperty(CodeBookProperty.MplConverter.ReorderEnabled, false);
            
            return converter;
        }

        #region private set-up

        /// <summary>
        /// Maps the three known frame types to CVideoProperties field-order codes; any other value
        /// returns defaultFieldOrder unchanged. Callers pass the properties' own field order as the
        /// default, so an unlisted user frame type leaves it as it was.
        /// </summary>
        public int FrameTypeToFieldOrder(Capability.FrameType frameType, int defaultFieldOrder = 0)
        {
            int fieldOrder = defaultFieldOrder;
            switch (frameType)
            {
                case Capability.FrameType.InterlacedLowerFieldFirst: fieldOrder = CVideoProperties.LowerFieldFirst; break;
                case Capability.FrameType.InterlacedUpperFieldFirst: fieldOrder = CVideoProperties.UpperFieldFirst; break;
                case Capability.FrameType.Progressive: fieldOrder = CVideoProperties.Progressive; break;
            }
            return fieldOrder;
        }

        /// <summary>
        /// Returns the offset between src and dst frame index.
        /// Used for instance if the timecode start is not 0.
        /// </summary>
        /// <param name="sourceProperties"></param>
        /// <returns></returns>
        private int GetAnchorFrameSourceOffset(CVideoProperties sourceProperties)
        {
            // -1 marks "no anchor timecode"; CreateConverter sets the AnchorFrame property only
            // when the value is not -1.
            int val = -1;
            if (anchorFrameSourceTimecode != null)
            {
                TimeCode tc = anchorFrameSourceTimecode;
                // to timecode object should have the same framerate as source
                // otherwise conversion is necessary
                double timeCodeRate = sourceProperties.GetTimeScale() / (double)sourceProperties.GetFrameDuration();
                // A difference of more than 0.01 fps counts as a different rate. The anchor is
                // then turned into a time span and rebuilt at the source rate, so both timecodes
                // count frames at the same rate.
                if (Math.Abs(timeCodeRate - anchorFrameSourceTimecode.FrameRate) > 0.01)
                {
                    tc = Soa.Media.TimeCode.FromTimeSpan(anchorFrameSourceTimecode.ToTimeSpan(), timeCodeRate, anchorFrameSourceTimecode.DropFrame);
                }
                CString srcStartTimecodeStr = null;
                sourceProperties.GetProperty(Dib.ContainerProperty.Container.TimeCode, out srcStartTimecodeStr);
                if (srcStartTimecodeStr != null)
                {
                    TimeCode srcStartTimecode = Soa.Media.TimeCode.Parse(srcStartTimecodeStr.GetChars(), timeCodeRate);
                    // Example at 25 fps: anchor 01:00:10:00 minus container start 01:00:00:00
                    // gives 250 frames. An anchor earlier than the container start gives a
                    // negative offset.
                    val = tc.TotalFrames - srcStartTimecode.TotalFrames;
                    // The CString is disposed only on this branch, because it is null on the other
                    // one.
                    srcStartTimecodeStr.Dispose();
                }
                else
                {
                    // With no container timecode, the offset is counted from frame zero, so the
                    // anchor's own frame count is used as it is.
                    val = tc.TotalFrames;
                }
            }

            return val;
        }

        /// <summary>
        /// Turns overlay start and end times from source-timecode seconds into seconds from the
        /// start of the file, for each composite overlay whose useSourceTimecode flag is true.
        /// Example: container starts at 01:00:00:00 and the overlay starts at 3605 s; the new start
        /// is 5 s. Nothing changes when the container has no timecode or compositeInstance is 0.
        /// The values are rewritten in namedProperties, so running this twice would shift them
        /// twice.
        /// </summary>
        void AdjustPropertiesToSourceTimeode(CVideoProperties sourceProperties)
        {
            CString srcStartTimecodeStr = null;
            sourceProperties.GetProperty(Dib.ContainerProperty.Container.TimeCode, out srcStartTimecodeStr);
            if (srcStartTimecodeStr != null && compositeInstance > 0)
            {
                // The source rate is used to parse the container timecode; for example, 30000/1001
                // gives about 29.97 fps.
                double timeCodeRate = sourceProperties.GetTimeScale() / (double)sourceProperties.GetFrameDuration();
                TimeCode srcStartTimecode = Soa.Media.TimeCode.Parse(srcStartTimecodeStr.GetChars(), timeCodeRate);

                for (int i = 0; i < compositeInstance; i++)
                {
                    bool matchedTc = false;
                    // The flag name is built per overlay, such as
                    // "transcoders.useSourceTimecode0". matchedTc starts false, so an overlay is
                    // shifted only when the property reads true.
                    namedProperties.GetProperty(PropertyName.Create("transcoders.useSourceTimecode" + i), ref matchedTc);
                    if (matchedTc)
                    {
                        float startTime = 0.0f;
                        namedProperties.GetProperty(CodeBookProperty.VplConverter.Overlay.GetStartTime(i), ref startTime);
                        // The offset is subtracted in float, so very long start times lose some
                        // sub-frame precision.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetStartTime(i), startTime - (float)srcStartTimecode.ToTimeSpan().TotalSeconds);

                        float endTime = 0.0f;
                        namedProperties.GetProperty(CodeBookProperty.VplConverter.Overlay.GetEndTime(i), ref endTime);
                        // The end time gets the same offset as the start time, so the overlay
                        // keeps its length.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetEndTime(i), endTime - (float)srcStartTimecode.ToTimeSpan().TotalSeconds);
                    }
                }
            }
        }

       
		/// <summary>
		/// Rescales the rectangle of each composite overlay marked with useSourceDimension from
		/// source pixel coordinates to destination pixel coordinates. The results are written back
		/// into namedProperties, so each call rescales the stored values again.
		/// </summary>
		void AdjustPropertiesToUseSourceDimensionOverlay(CVideoProperties sourceProperties, CVideoProperties destProperties)
        {
            for (int i = 0; i < compositeInstance; i++)
            {
                bool matchedDim = false;
                namedProperties.GetProperty(PropertyName.Create("transcoders.useSourceDimension" + i), ref matchedDim);
                if (matchedDim)
                {
                    int width;
                    namedProperties.GetProperty(CodeBookProperty.VplConverter.Overlay.GetWidth(i), out width);

                    int height;
                    namedProperties.GetProperty(CodeBookProperty.VplConverter.Overlay.GetHeight(i), out height);

                    int left;
                    namedProperties.GetProperty(CodeBookProperty.VplConverter.Overlay.GetLeft(i), out left);

                    int top;
                    namedProperties.GetProperty(CodeBookProperty.VplConverter.Overlay.GetTop(i), out top);

                    /**
                     * calculate the width/height based on the src frame dimension divided by dest frame dimension
                     */
                    int newWidth = (int)((double)width * (double)destProperties.GetWidth() / (double)sourceProperties.GetWidth() + 0.5);
                    // Adding 0.5 before truncating rounds to the nearest pixel for positive
                    // values. Example: a height of 540 on a 1080-line source going to 720 lines
                    // gives 540*720/1080 + 0.5 = 360.5, which becomes 360.
                    int newHeight = (int)((double)height * (double)destProperties.GetHeight() / (double)sourceProperties.GetHeight() + 0.5);

                    /**
                     * we need need to make sure it covers till the end of the content
                     * (right/bottom). otherwise there would be one/two lines of missing pixels due to round off.
                     */
                    if (left + width == sourceProperties.GetWidth())
                    {
                        // Example: 1920 to 1280 with left 1280 and width 640. newWidth is 427, so
                        // left becomes 1280 - 427 = 853 and the right edge lands exactly on column
                        // 1280.
                        left = destProperties.GetWidth() - newWidth;
                    }
                    else
                    {
                        // An overlay that does not touch the right edge has its left position
                        // scaled and rounded in the same way as its width.
                        left = (int)((double)left * (double)destProperties.GetWidth() / (double)sourceProperties.GetWidth() + 0.5);
                    }

                    if (top + height == sourceProperties.GetHeight())
                    {
                        // This is the bottom-edge version of the right-edge rule above: the
                        // overlay is placed so that it ends on the last destination row.
                        top = destProperties.GetHeight() - newHeight;
                    }
                    else
                    {
                        // An overlay that does not touch the bottom edge has its top position
                        // scaled and rounded in the same way as its height.
                        top = (int)((double)top * (double)destProperties.GetHeight() / (double)sourceProperties.GetHeight() + 0.5);
                    }

                    // All four values are written back only for overlays whose flag is true; the
                    // others keep their stored geometry.
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetWidth(i), newWidth);
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetHeight(i), newHeight);
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetLeft(i), left);
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetTop(i), top);
                }
            }
        }

        /// <summary>
        /// Loads one image per composite overlay and stores its format and buffer in
        /// namedProperties for PopulateParameters. An overlay that has a UserOverlayFile entry is
        /// read from that file with the source properties and the HDR flag. Otherwise the next
        /// embedded resource name is used. overCount advances only for overlays that use a
        /// resource, so the first overlay without a file takes the first name, the second takes the
        /// second, and so on.
        /// </summary>
        void ReadImageOverlays(CVideoProperties vplInputProps, bool bUseHdrFilters)
        {
            int overCount = 0;
            for (int i = 0; i < compositeInstance; i++)
            {
                int width;
                // Width and height are passed by ref to the image reader below. Any change it
                // makes stays in these locals and is not written back here.
                namedProperties.GetProperty(CodeBookProperty.VplConverter.Overlay.GetWidth(i), out width);

                int height;
                namedProperties.GetProperty(CodeBookProperty.VplConverter.Overlay.GetHeight(i), out height);

                Uri fileOverlay = null;
                using (var var = namedProperties.GetProperty(PropertyName.Create("UserOverlayFile" + i)))
                {
                    if (var != null)
                    {
                        // The stored string is parsed as an absolute Uri; LocalPath then gives the
                        // file-system path. A relative string makes the Uri constructor throw
                        // UriFormatException.
                        fileOverlay = new Uri(var.ToString().GetChars());
                    }
                }

                uint format = 0;
                CByteArray cbuf = null;

                if (fileOverlay != null)
                {
                    // The file path is read with the VPL source properties and the HDR flag.
                    cbuf = DibReadImageFile(fileOverlay.LocalPath, ref width, ref height, vplInputProps, bUseHdrFilters, ref format, true);
                }
                else
                {
                    // Load the embedded assembly resource.
                    Assembly assembly = Assembly.GetAssembly(typeof(Capability));
                    // Resources are looked up in the assembly that defines Capability;
                    // GetManifestResourceStream returns null when no resource has that name.
                    System.IO.Stream myStream = assembly.GetManifestResourceStream(contentAdvisoryResourceOverlay[overCount++]);
                    // The resource is read into memory and passed as bytes, with no path and no
                    // source properties.
                    MemoryStream ms = ReadImageResource(myStream);
                    cbuf = DibReadImageFile(null, ref width, ref height, null, false, ref format, false, ms.ToArray());
                }

                // A format of 0 means the reader reported none, so the property is left unset. A
                // null buffer is skipped in the same way.
                if (format != 0)
                {
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetFormat(i), format);
                }
                if (cbuf != null)
                {
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.Overlay.GetBuffer(i), cbuf);
                }
            }
        }

        /// <summary>
        /// Chooses a matrix-coefficients code from the canonical format and the frame width. RGB
        /// gives 0. YUV up to 720 wide gives 5 at 25 fps and 6 otherwise; up to 1920 wide it gives
        /// 1, and wider gives 9. Any other canonical format leaves the value unchanged. Example:
        /// 1920x1080 YUV gives 1, and 720x480 at 29.97 gives 6.
        /// </summary>
        private void AutoDetectColorSpaceMatrixCoeffs(CVideoProperties inputProps, ref ColorSpace colorSpace)
        {
            uint canonicalFormat = VideoFormat.GetCanonicalFormat((inputProps.GetFormat()));

            if (canonicalFormat == VideoFormat.RGB)
            {
                colorSpace.matrix_coefficients = (byte)0;
            }
            else if (canonicalFormat == VideoFormat.YUV)
            {
                if (inputProps.GetWidth() <= 720)
                {
                    // 25 fps (625 lines) takes BT.470BG (5); other rates take SMPTE 170M (6).
                    if (Math.Abs(inputProps.GetFrameRate().ToDouble() - 25) < 0.01)
                    {
                        colorSpace.matrix_coefficients = (byte)5;
                    }
                    else
                    {
                        colorSpace.matrix_coefficients = (byte)6;
                    }
                }
                else if (inputProps.GetWidth() <= 1920)
                {
                    colorSpace.matrix_coefficients = (byte)1;
                }
                else
                {
                    colorSpace.matrix_coefficients = (byte)9;
                }
            }
        }

        private ColorSpace AutoDetectColorSpace(CVideoProperties inputProps)
        {
            // A new ColorSpace is filled here; only the fields set below are meaningful to
            // ConfigureColorSettings, which reads only primaries, transfer and matrix.
            ColorSpace colorSpace = new ColorSpace();

            // Uses the same width bands as the matrix helper: up to 720, up to 1920, and wider.
            // Example: 3840 wide gives primaries 9 and transfer 18.
            if (inputProps.GetWidth() <= 720)
            {
                // Same frame-rate test as for the matrix: only 25 fps takes the first branch.
                if (Math.Abs(inputProps.GetFrameRate().ToDouble() - 25) < 0.01)
                {
                    colorSpace.color_primaries = (byte)5;
                }
                else
                {
                    colorSpace.color_primaries = (byte)6;
                }
                // For the up-to-720 band the transfer code is 6 at every frame rate; only the
                // primaries depend on the 25 fps test.
                colorSpace.transfer_characteristics = (byte)6;
            }
            else if (inputProps.GetWidth() <= 1920)
            {
                colorSpace.color_primaries = (byte)1;
                colorSpace.transfer_characteristics = (byte)1;
            }
            else
            {
                colorSpace.color_primaries = (byte)9;
                colorSpace.transfer_characteristics = (byte)18;
            }

            // The matrix is filled last, by the helper, which also looks at the canonical pixel
            // format.
            AutoDetectColorSpaceMatrixCoeffs(inputProps, ref colorSpace);

            return colorSpace;
        }

        /// <summary>
        /// Works out the color space of outProps from a UI config. For primaries, transfer and
        /// matrix, SAS copies the source's value and an explicit enum value is cast to the code
        /// itself. Auto fills in the auto-detected value only when the input's value is 2
        /// (unspecified) and otherwise keeps the input's value. The result starts from the input's
        /// color space. Example: all Auto, input primaries 2, width 1920, so the primaries become
        /// 1.
        /// </summary>
        public void ConfigureColorSettings(CVideoProperties sourceProps, CVideoProperties inputProps, ref ColorSpaceConfig uiColorSpaceConfig, CVideoProperties outProps)
        {
            ColorSpace colorSpace = outProps.GetColorSpace();
            colorSpace = inputProps.GetColorSpace();
            // The auto-detected values are worked out before any branch; they are used only on
            // Auto branches where the input field is unspecified.
            ColorSpace auto = AutoDetectColorSpace(inputProps);

            /**
             * color primaries (2 = unspecified)
             */
            if (uiColorSpaceConfig.primaries == ColorPrimariesEx.SAS)
            {
                colorSpace.color_primaries = sourceProps.GetColorPrimaries();
            }
            else if (uiColorSpaceConfig.primaries != ColorPrimariesEx.Auto)
            {
                // The numeric value of the enum member is the code that is written, so the enum
                // values must match the color-space codes.
                colorSpace.color_primaries = (byte)uiColorSpaceConfig.primaries;
            }
            else if (inputProps.GetColorSpace().color_primaries == 2)
            {
                colorSpace.color_primaries = auto.color_primaries;
            }

            /**
             * transfer function
             */
            if (uiColorSpaceConfig.transferFunction == ColorTransferFunctionEx.SAS)
            {
                colorSpace.transfer_characteristics = sourceProps.GetTransferCharacteristics();
            }
            else if (uiColorSpaceConfig.transferFunction != ColorTransferFunctionEx.Auto)
            {
                colorSpace.transfer_characteristics = (byte)uiColorSpaceConfig.transferFunction;
            }
            else if (inputProps.GetColorSpace().transfer_characteristics == 2)
            {
                colorSpace.transfer_characteristics = auto.transfer_characteristics;
            }

            /**
             * matrix
             */
            if (uiColorSpaceConfig.matrix == ColorMatrixEx.SAS)
            {
                colorSpace.matrix_coefficients = sourceProps.GetMatrixCoefficients();
            }
            else if (uiColorSpaceConfig.matrix != ColorMatrixEx.Auto)
            {
                colorSpace.matrix_coefficients = (byte)uiColorSpaceConfig.matrix;
            }
            else if (inputProps.GetColorSpace().matrix_coefficients == 2)
            {
                colorSpace.matrix_coefficients = auto.matrix_coefficients;
            }

            /**
             * video range
             */
            if (uiColorSpaceConfig.videoRange == VideoRangeEx.SAS)
            {
                // Video range is written straight onto outProps instead of going into colorSpace.
                // Its Auto branch tests outProps' current range, while the other three fields test
                // the input.
                outProps.SetVideoRange(sourceProps.GetVideoRange());
            }
            else if (uiColorSpaceConfig.videoRange != VideoRangeEx.Auto)
            {
                outProps.SetVideoRange((int)uiColorSpaceConfig.videoRange);
            }
            else if (outProps.GetVideoRange() == CVideoProperties.VideoRange_Unspecified)
            {
                // Auto with an unspecified range falls back to studio range.
                outProps.SetVideoRange(CVideoProperties.VideoRange_Studio);
            }

            // The combined primaries, transfer and matrix are applied after the range has been
            // set.
            outProps.SetColorSpace(colorSpace);
        }

        private bool VplFiltersEnabled()
        {
            // Pick a parameter to check to see if any VPL filters are enabled
            PropertyName[] paramNames = {
                    CodeBookProperty.VplConverter.UserContrastAmount,
                    CodeBookProperty.VplConverter.UserBlurAmount,
                    CodeBookProperty.VplConverter.UserNoiseReductionKernelWidth,
                    CodeBookProperty.VplConverter.UserNoiseReductionKernelWidth,
                    CodeBookProperty.VplConverter.UserGammaCorrectionAmount,
                    CodeBookProperty.VplConverter.UserDynamicRangeAmount,
                    CodeBookProperty.VplConverter.UserPrecisionDithering,
                    CodeBookProperty.VplConverter.UserAlphaMask,
                    CodeBookProperty.VplConverter.UserClampingMinimumY,
                    CodeBookProperty.VplConverter.UserClampingMaximumY,
                    CodeBookProperty.VplConverter.UserClampingMinimumU,
                    CodeBookProperty.VplConverter.UserClampingMaximumU,
                    CodeBookProperty.VplConverter.UserClampingMinimumV,
                    CodeBookProperty.VplConverter.UserClampingMaximumV,
                    CodeBookProperty.VplConverter.UserFadeInTime,
                    CodeBookProperty.VplConverter.UserFadeOutTime,
                    CodeBookProperty.VplConverter.AutomaticCropAndMask,
                    CodeBookProperty.VplConverter.UserSaturationAmount,
                };

            // Return the value of the first parameter that is set
            foreach (var name in paramNames)
            {
                // The using disposes each CVariant the bag returns, including the one whose value
                // is returned.
                using (CVariant var = namedProperties.GetProperty(name))
                {
                    if (var != null)
                    {
                        // The first property that exists decides the result, even if it is false.
                        // Example: contrast is stored as false and blur as true, so the result is
                        // false.
                        return var.ToBoolean();
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The VPL is needed whenever the LUT is on or anything differs between source and
        /// destination. That includes size, field order after user overrides, frame rate in
        /// thousandths, assemble ranges, the restricted flag, composite overlays or any VPL filter.
        /// Only when everything matches does it return false, which lets CreateConverter bypass the
        /// VPL.
        /// </summary>
        private bool IsVplRequired(CVideoProperties sourceProperties, CVideoProperties destProperties)
        {
            if (bLutEnabled)
            {
                return true;
            }

            // The multiplication happens in long before the integer division, so the rate is kept
            // to thousandths. 30000/1001 gives 29970 and 25/1 gives 25000; rates that differ by
            // less than 0.001 fps compare as equal.
            long framesPerSecond1000Src = sourceProperties.GetTimeScale() * 1000 / sourceProperties.GetFrameDuration();
            long framesPerSecond1000Dest = destProperties.GetTimeScale() * 1000 / destProperties.GetFrameDuration();

            int sourceFieldOrder = sourceProperties.GetFieldOrder();
            int destFieldOrder = destProperties.GetFieldOrder();

            using (CVariant frameType
                = namedProperties.GetProperty(CodeBookProperty.VplConverter.UserOutputFrameType))
            {
                if (frameType != null)
                {
                    // A user output frame type replaces the destination field order; an unmapped
                    // value keeps the original.
                    destFieldOrder = FrameTypeToFieldOrder((Capability.FrameType)
                        frameType.ToInt32(), destFieldOrder);
                }
            }

            using (CVariant frameType
                = namedProperties.GetProperty(CodeBookProperty.VplConverter.UserInputFrameType))
            {
                if (frameType != null)
                {
                    sourceFieldOrder = FrameTypeToFieldOrder((Capability.FrameType)
                        frameType.ToInt32(), sourceFieldOrder);
                }
            }

            // Only the source is normalized, so a destination field order of 0 does not equal a
            // progressive source and makes the VPL required.
            if (sourceFieldOrder == 0)
            {
                sourceFieldOrder = CVideoProperties.Progressive;
            }

            return !((sourceProperties.GetWidth() == destProperties.GetWidth())
                        && (sourceProperties.GetHeight() == destProperties.GetHeight())
                        && (sourceFieldOrder == destFieldOrder)
                        && (framesPerSecond1000Src == framesPerSecond1000Dest)
                        && (assembleRanges.Count == 0)
                        && !restricted
                        && (compositeInstance == 0)
                        && !VplFiltersEnabled());
        }

        /// <summary>
        /// Rewrites props to the LUT color settings. The matrix is set to 0, and primaries,
        /// transfer and range are taken from the config unless it says SAS, in which case props
        /// keeps its value. The format is chosen last, from the updated props, as the matching
        /// 4:4:4 RGB format.
        /// </summary>
        private void SetLutProps(CVideoProperties props, ref ColorSpaceConfig uiInputLUTCSConfig)
        {
            props.SetMatrixCoefficients((byte)0);

            if (uiInputLUTCSConfig.primaries != ColorPrimariesEx.SAS)
            {
                props.SetColorPrimaries((byte)uiInputLUTCSConfig.primaries);
            }

            if (uiInputLUTCSConfig.transferFunction != ColorTransferFunctionEx.SAS)
            {
                props.SetTransferCharacteristics((byte)uiInputLUTCSConfig.transferFunction);
            }

            if (uiInputLUTCSConfig.videoRange != VideoRangeEx.SAS)
            {
                props.SetVideoRange((int)uiInputLUTCSConfig.videoRange);
            }

            props.SetFormat(CDibUtils.Get444RGBFormat(props));
        }

        private CVideoProperties CreateInputVPLProperties(CVideoProperties inputProps, CVideoProperties outputProps)
        {
            // This copy is kept only when the LUT is enabled; otherwise it is replaced by the
            // default VPL input properties below.
            CVideoProperties vplInputProps = new CVideoProperties(inputProps);

            if (bLutEnabled)
            {
                // LUTinputCSConfig is a field passed by ref, so SetLutProps works on the shared
                // config itself.
                SetLutProps(vplInputProps, ref LUTinputCSConfig);
            }
            else
            {
                vplInputProps = CDibUtils.CreateDefaultVPLInputProperties(inputProps, outputProps);
            }
            return vplInputProps;
        }

        private void CheckColorInfoForTranscode(CVideoProperties props, string headerText)
        {
            // Checks run in a fixed order (primaries, transfer, matrix, range) and the first
            // unspecified field throws. The message joins the common text, the header and the
            // field name.
            string commonText = "Not enough information for video conversion. " + headerText;

            if (props.GetColorPrimaries() == CVideoProperties.ColorPrimaries_Unspecified)
            {
                throw new Exception(commonText + " color primaries are not specified");
            }
            if (props.GetTransferCharacteristics() == CVideoProperties.TransferCharacteristics_Unspecified)
            {
                throw new Exception(commonText + " transfer function is not specified");
            }
            if (props.GetMatrixCoefficients() == CVideoProperties.MatrixCoefficients_Unspecified)
            {
                throw new Exception(commonText + " matrix coefficients are not specified");
            }
            if (props.GetVideoRange() == CVideoProperties.VideoRange_Unspecified)
            {
                throw new Exception(commonText + " video range is not specified");
            }
        }

        #endregion

        /// <summary>
        /// Writes each output color field whose config is not Auto. The result is true if at least
        /// one setter succeeded; it is false when all four are Auto or every set failed.
        /// </summary>
        public bool SetOutputColorSpace(CVideoProperties properties)
        {
            var result = false;

            if (outputCSConfig.primaries != ColorPrimariesEx.Auto)
            {
                result |= properties.SetColorPrimaries((byte)outputCSConfig.primaries).Succeeded();
            }

            if (outputCSConfig.matrix != ColorMatrixEx.Auto)
            {
                result |= properties.SetMatrixCoefficients((byte)outputCSConfig.matrix).Succeeded();
            }

            if (outputCSConfig.transferFunction != ColorTransferFunctionEx.Auto)
            {
                result |= properties.SetTransferCharacteristics((byte)outputCSConfig.transferFunction).Succeeded();
            }

            if (outputCSConfig.videoRange != VideoRangeEx.Auto)
            {
                result |= properties.SetVideoRange((int)outputCSConfig.videoRange).Succeeded();
            }


            return result;
        }

        // Use the extended video filter chain
        public void BuildHDRVideoFilterChain(CVideoProperties inputProps,           // input
                                                CVideoProperties outProps,          // output
                                                ref VplProcessor processor,
                                                int dimensionMultiple,
                                                string mxpaPath,
                                                FilterChainRunner filterChain)
        {
            // Create copy bacuse CreateColorConverterChain modifies input colorspace
            CVideoProperties inProps = new CVideoProperties(inputProps);
            // outProps itself is still changed below: its format is set to the format that feeds
            // the VPL.
            CVideoProperties outputProps = new CVideoProperties(outProps);

            // Request any changes to passthrough colorspace, which is in input format
            ConfigureColorSettings(inputProps, inputProps, ref inputCSConfig, inProps);

            // Set passthrough for below - no changes
            filterChain.SetPassThroughProperties(inProps);

            // Where does output go, and any set-up information
            ConfigureColorSettings(inputProps, outputProps, ref outputCSConfig, outputProps);

            // The passthrough properties have the input's format with the requested color changes.
            // When the VPL is required, the chain is: color conversion to VPL input, then the VPL
            // with bNoColorChange, then color conversion to the output. Otherwise only the last
            // color conversion is added.
            if (IsVplRequired(inProps, outputProps))
            {
                // Ensure sufficient input and output info to continue
                CheckColorInfoForTranscode(inProps, "Input");
                CheckColorInfoForTranscode(inProps, "Output");

                // The VPL input is either the LUT color space or the default VPL input derived
                // from both ends.
                CVideoProperties vplInputProps = CreateInputVPLProperties(inProps, outputProps);

                // A conversion is added only when the color settings differ; if nothing was added,
                // inProps stays as it was.
                CDibUtils.CreateColorConverterChain(inProps, vplInputProps, ref filterChain);
                if (filterChain.Count() > 0)
                {
                    // When converters were added, the properties that flow on are those of the
                    // last added stage, not the original inProps.
                    inProps = filterChain.GetOutputMediaProperty() as CVideoProperties;
                }
                // The VPL's output format is set to its input format, so the VPL itself does not
                // change the pixel format and the final chain does the conversion.
                outProps.SetFormat(inProps.GetFormat());
                // Bypass is not allowed here and bNoColorChange is true, so color changes are left
                // to the chains around the VPL; the result is also stored in vpl.
                vpl = CreateConverter(ref processor, false, inProps, outProps, dimensionMultiple, mxpaPath, true);
                filterChain.AddFilter(vpl);
                // The properties of the VPL's first output become the starting point of the final
                // color conversion.
                inProps = vpl.GetOutputMedia(0) as CVideoProperties;
            }
            // The final conversion starts from the VPL output when there is one, and from the
            // passthrough properties when there is not.
            CDibUtils.CreateColorConverterChain(inProps, outputProps, ref filterChain);

        }

        public bool UseHDRConverters()
        {
            // HDR converters are used when a subclass returns a configuration color space, or when
            // the legacy color-space filter flag is off.
            return (GetConfigurationColorSpace() != null) || !bColorSpaceFilterLegacyEnabled;
        }


        public CVideoFilter GetVPL()
        {
            // Returns the converter stored by the last CreateConverter or BuildHDRVideoFilterChain
            // call, or whatever vpl held before.
            return vpl;
        }

        // Initialize the insert range
        public void SetInsertDefaults(ref CVideoConverter converter)
        {
            // Resets ten insert slots, 0 to 9: id -1 and start time, end time and assembled format
            // 0.
            for (var i = 0; i < 10; i++)
            {
                converter.SetProperty(CodeBookProperty.VplConverter.Insert.GetId(i), -1);
                converter.SetProperty(CodeBookProperty.VplConverter.Insert.GetStartTime(i), 0);
                converter.SetProperty(CodeBookProperty.VplConverter.Insert.GetEndTime(i), 0);
                converter.SetProperty(CodeBookProperty.VplConverter.Insert.GetAssembledFormat(i), 0);
            }
        }

        public void SetInsertForVpl(ref CVideoConverter converter, InsertRangeModel insertRange, AssembleRangeModel filter, CVideoProperties sourceProperties)
        {
            // Id and StartTime are copied from namedProperties under the range's own property
            // names; EndTime is copied only when it exists.
            converter.SetProperty(filter.GetPropertyName("Id"), namedProperties.GetProperty(filter.GetPropertyName("Id")));
            converter.SetProperty(filter.GetPropertyName("StartTime"), namedProperties.GetProperty(filter.GetPropertyName("StartTime")));
            using (CVariant endTimeVar = namedProperties.GetProperty(filter.GetPropertyName("EndTime")))
            {
                if (endTimeVar != null)
                {
                    converter.SetProperty(filter.GetPropertyName("EndTime"), namedProperties.GetProperty(filter.GetPropertyName("EndTime")));
                }
            }

            // Inserts set here always use the input's format for assembly, whatever
            // namedProperties holds.
            converter.SetProperty(filter.GetPropertyName("AssembleFormat"), (int)Capability.AssembleFormat.SameAsInput);
        }

        /// <summary>
        /// Takes one of two paths. When processor is None, or bypass is allowed and the VPL is not
        /// needed, it builds a plain format converter. That converter is kept only if it can
        /// produce the destination format, and processor becomes None when Evaluate returns
        /// nonzero. Whenever processor is still not None after that, a VPL converter is built
        /// instead and replaces it. The result can be null when processor was None and the format
        /// was rejected.
        /// </summary>
        public CVideoConverter CreateConverter(ref VplProcessor processor, bool allowVplProcessorBypass,
            CVideoProperties sourceProperties, CVideoProperties destProperties, int dimensionMultiple, string mxpaPath, bool bNoColorChange = false)
        {
            Result result;
            // The current DLL directory is saved here and restored after the VPL's Begin call; the
            // bypass path does not restore it.
            string existingPath = null;

            // Get the current directory (for soa windows services which launch in system32)
            existingPath = AssemblyUtils.kernel32_GetDllDirectory();

            // inputPackedBGR is true only for PackedBGR input with time scale 10000000. It later
            // turns on UserRGBInverted and the subtitle overlay's RGB-inverted flag.
            bool inputPackedBGR = sourceProperties.GetFormat() == VideoFormat.PackedBGR && sourceProperties.GetTimeScale() == 10000000;
            int fieldOrder = sourceProperties.GetFieldOrder();
            int outputFieldOrder = destProperties.GetFieldOrder();

            using (CVariant frameType = namedProperties.GetProperty(CodeBookProperty.VplConverter.UserOutputFrameType))
            {
                if (frameType != null)
                {
                    // The user output frame type overrides the destination field order, as in
                    // IsVplRequired.
                    outputFieldOrder = FrameTypeToFieldOrder((Capability.FrameType)frameType.ToInt32(), outputFieldOrder);
                }
            }

            using (CVariant frameType = namedProperties.GetProperty(CodeBookProperty.VplConverter.UserInputFrameType))
            {
                if (frameType != null)
                {
                    fieldOrder = FrameTypeToFieldOrder((Capability.FrameType)frameType.ToInt32(), fieldOrder);
                }
            }

            // Only the source field order is normalized: 0 becomes progressive.
            if (fieldOrder == 0)
            {
                fieldOrder = CVideoProperties.Progressive;
            }

            CVideoConverter newConverter = null;

            // The offset is stored in a field; -1 means there is no anchor timecode.
            anchorFrameSourceFrameOffset = GetAnchorFrameSourceOffset(sourceProperties);

            bool vplRequired = IsVplRequired(sourceProperties, destProperties);
            // Do not create VPL if it is not required and bypassing is allowed.
            if (processor == VplProcessor.None || ((!vplRequired) && allowVplProcessorBypass))
            {
                // bByPass is set as soon as this path is taken, even if the converter is later
                // discarded or replaced by the VPL.
                bByPass = true;
                newConverter = Obratia.Dib.CVideoConverterInventory.CreateInstance(FilterType.VideoFormatConverter);

                CVideoProperties sourcePropertiesCopy = new CVideoProperties(sourceProperties);
                // A copy is given the overridden field order, so the caller's sourceProperties
                // keep their own.
                sourcePropertiesCopy.SetFieldOrder(fieldOrder);
                newConverter.SetInputProperties(sourcePropertiesCopy);
                newConverter.SetOutputFormat(destProperties.GetFormat());
                // When the converter reports a different output format, the destination format is
                // not supported; the converter is disposed and left null.
                if (newConverter.GetOutputFormat() == destProperties.GetFormat())
                {
                    result = newConverter.Begin();
                    ErrorUtils.ThrowDibError(result, result.GetDetails());

                    // Evaluate is given the original source properties, not the field-order copy.
                    // A nonzero result sets processor to None, which ends the method with this
                    // format converter.
                    if (newConverter.Evaluate(sourceProperties) != 0)
                    {
                        processor = VplProcessor.None;
                    }
                }
                else
                {
                    newConverter.Dispose();
                    newConverter = null;
                }
            }

            // Reached when the processor was never None, or when the bypass converter was rejected
            // or Evaluate returned 0.
            if (processor != VplProcessor.None)
            {
                newConverter = CVideoConverterInventory.CreateInstance(FilterType.VplConverter);
                using (CString processorName = new CString(Enum.GetName(typeof(VplProcessor), processor)))
                {
                    // The processor's enum name, for example "Multicore", is written onto the
                    // caller's sourceProperties under "processor".
                    sourceProperties.SetProperty(PropertyName.Create("processor"), processorName);
                }

                newConverter.SetInputProperties(sourceProperties);

                // The anchor frame is passed only when there is an anchor offset and temporal
                // interpolation is forced.
                if (anchorFrameSourceFrameOffset != -1 && forceTemporalInterpolate)
                {
                    newConverter.SetProperty(CodeBookProperty.VplConverter.AnchorFrame, anchorFrameSourceFrameOffset);
                }

                // These three steps change namedProperties in place and must come before
                // PopulateParameters, so that the converter gets the shifted times, the rescaled
                // rectangles and the loaded images.
                AdjustPropertiesToSourceTimeode(sourceProperties);
                AdjustPropertiesToUseSourceDimensionOverlay(sourceProperties, destProperties);

                ReadImageOverlays(sourceProperties, UseHDRConverters());

                CDibUtils.PopulateParameters(newConverter, namedProperties);

                // A dimension multiple of 0 or less leaves the converter's own default.
                if (dimensionMultiple > 0)
                {
                    newConverter.SetProperty(CodeBookProperty.VplConverter.UserOutputDimensionMultiple, dimensionMultiple);
                }

                if (inputPackedBGR)
                {
                    newConverter.SetProperty(CodeBookProperty.VplConverter.UserRGBInverted, true);
                }

                // Each assemble range writes Format, size and timing under its own property names.
                // Ranges read from a file use the file's properties. Other ranges use their
                // stream's properties, or the destination format and the stored start and end
                // times when there is no stream. The type-specific blocks that follow can then
                // override Format, Height, Width or AssembleFormat.
                foreach (var filter in assembleRanges)
                {
                    if (!filter.FileReadMode)
                    {
                        if (filter.Stream != null && filter.Stream.Properties != null)
                        {
                            CVideoProperties filterProps = (CVideoProperties)filter.Stream.Properties;
                            newConverter.SetProperty(filter.GetPropertyName("Format"), (int)filterProps.GetFormat());

                            double startTime = 0;
                            PropertyName keyStartTime = filter.GetPropertyName("StartTime");
                            // The start time is read from namedProperties and written back onto
                            // the converter as a double.
                            namedProperties.GetProperty(keyStartTime, ref startTime);
                            newConverter.SetProperty(keyStartTime, startTime);

                            newConverter.SetProperty(filter.GetPropertyName("Height"), filterProps.GetHeight());
                            newConverter.SetProperty(filter.GetPropertyName("Width"), filterProps.GetWidth());
                        }
                        else
                        {
                            newConverter.SetProperty(filter.GetPropertyName("Format"), (int)destProperties.GetFormat());

                            double startTime = 0;
                            PropertyName keyStartTime = filter.GetPropertyName("StartTime");
                            namedProperties.GetProperty(keyStartTime, ref startTime);
                            newConverter.SetProperty(keyStartTime, startTime);
                            PropertyName keyEndTime = filter.GetPropertyName("EndTime");
                            // End time is copied only when it exists, so open-ended ranges get no
                            // EndTime property.
                            using (CVariant endTimeVar = namedProperties.GetProperty(keyEndTime))
                            {
                                if (endTimeVar != null)
                                {
                                    double endTime = 0;
                                    namedProperties.GetProperty(keyEndTime, ref endTime);
                                    newConverter.SetProperty(keyEndTime, endTime);
                                }
                            }
                        }
                    }
                    else
                    {
                        if (UseHDRConverters())
                        {
                            // With HDR converters the VPL source properties are given to the file
                            // reader before reading starts.
                            filter.SetVplInputProps(sourceProperties);
                        }
                        // File reading is started before the file's properties are read for
                        // Format, Height and Width.
                        filter.StartFileReading();
                        newConverter.SetProperty(filter.GetPropertyName("Format"), (int)filter.GetFileVideoProperties().GetFormat());
                        newConverter.SetProperty(filter.GetPropertyName("Height"), filter.GetFileVideoProperties().GetHeight());
                        newConverter.SetProperty(filter.GetPropertyName("Width"), filter.GetFileVideoProperties().GetWidth());
                    }

                    OpenSubtitleOverlayRangeModel subOvrStream = filter as OpenSubtitleOverlayRangeModel;
                    if (subOvrStream != null)
                    {
                        // Subtitle overlays are always PackedBGRA at the destination size, which
                        // overrides the Format set above.
                        newConverter.SetProperty(filter.GetPropertyName("Format"), (int)VideoFormat.PackedBGRA);
                        newConverter.SetProperty(filter.GetPropertyName("Height"), destProperties.GetHeight());
                        newConverter.SetProperty(filter.GetPropertyName("Width"), destProperties.GetWidth());
                        subOvrStream.userRgbInverted = inputPackedBGR;
                        subOvrStream.destHeight = destProperties.GetHeight();
                        subOvrStream.destWidth = destProperties.GetWidth();
                        // Frame duration in seconds, for example 1001 / 30000 = 0.03337 s.
                        subOvrStream.FrameDurationSeconds = (double)destProperties.GetFrameDuration() / (double)destProperties.GetTimeScale();
                        subOvrStream.sourceFrameRate
                            = new Rational64(sourceProperties.GetTimeScale(), sourceProperties.GetFrameDuration());
                    }

                    TimeCodeBurnInOverlayRangeModel tcStream = filter as TimeCodeBurnInOverlayRangeModel;
                    if (tcStream != null)
                    {
                        // Timecode burn-ins use their own size, and are assembled in the output
                        // format.
                        Capability.AssembleFormat format = Capability.AssembleFormat.SameAsOutput;
                        newConverter.SetProperty(filter.GetPropertyName("Format"), (int)VideoFormat.PackedBGRA);
                        newConverter.SetProperty(filter.GetPropertyName("Height"), tcStream.Height);
                        newConverter.SetProperty(filter.GetPropertyName("Width"), tcStream.Width);
                        newConverter.SetProperty(filter.GetPropertyName("AssembleFormat"), (int)format);
                    }

                    CaptionBurnInOverlay cbiStream = filter as CaptionBurnInOverlay;
                    if (cbiStream != null)
                    {
                        // Caption burn-ins follow the same rule as timecode burn-ins.
                        Capability.AssembleFormat format = Capability.AssembleFormat.SameAsOutput;
                        newConverter.SetProperty(filter.GetPropertyName("Format"), (int)VideoFormat.PackedBGRA);
                        newConverter.SetProperty(filter.GetPropertyName("Height"), cbiStream.Height);
                        newConverter.SetProperty(filter.GetPropertyName("Width"), cbiStream.Width);
                        newConverter.SetProperty(filter.GetPropertyName("AssembleFormat"), (int)format);
                    }

                    VideoOverlayRangeModel ovrStream = filter as VideoOverlayRangeModel;
                    if (ovrStream != null)
                    {
                        CVideoProperties srcOvrProps = (CVideoProperties)ovrStream.Stream.Properties;
                        Rational64 ovrFrameRate = srcOvrProps.GetFrameRate();
                        Rational64 destFrameRate = destProperties.GetFrameRate();
                        // Rates that differ by 0.01 fps or more are rejected. For example, a 30
                        // fps overlay on a 29.97 output differs by 0.03 and throws.
                        if (Math.Abs(ovrFrameRate.ToDouble() - destFrameRate.ToDouble()) >= 0.01)
                        {
                            throw new SystemException("The Video Overlay Filter is only supported when the input frame rate matches the transcoder frame rate");
                        }

                        if (UseHDRConverters())
                        {
                            // With HDR, an overlay that is not read from a file gets an HDR
                            // assemble processor built for a copy of the source properties. When
                            // the overlay has alpha, that copy switches to the matching 4:4:4
                            // format with alpha, and Format follows the copy.
                            if (!ovrStream.FileReadMode) //HDR 
                            {
                                using (CVideoProperties srcProp = new CVideoProperties(sourceProperties))
                                {
                                    // Use matching 444 format for HDR color space conversions
                                    if (CDibUtils.IsAlphaFormat(srcOvrProps.GetFormat()))
                                    {
                                        srcProp.SetFormat(CDibUtils.GetMatching444FormatWithAlpha(sourceProperties));
                                    }
                                    // Create the HDR assemble processor
                                    ovrStream.CreateHDRAssembleProcessor(srcProp);
                                    // Update dest format to match converter for HDR connvert
                                    newConverter.SetProperty(filter.GetPropertyName("Format"), srcProp.GetFormat());
                                }
                            }
                            else
                            {

                                // A file-read overlay, or the non-HDR case, keeps the overlay
                                // stream's own format.
                                newConverter.SetProperty(filter.GetPropertyName("Format"), srcOvrProps.GetFormat());
                            }
                        }
                        else
                        {
                            newConverter.SetProperty(filter.GetPropertyName("Format"), srcOvrProps.GetFormat());
                        }
                    }

                    InsertRangeModel insertFilter = filter as InsertRangeModel;
                    // Inserts change only with HDR converters and a stream; they then assemble in
                    // the source format.
                    if (insertFilter != null && insertFilter.Stream != null)
                    {
                        if (UseHDRConverters())
                        {
                            insertFilter.CreateHDRAssembleProcessor(sourceProperties);
                            newConverter.SetProperty(filter.GetPropertyName("Format"), sourceProperties.GetFormat());
                        }
                    }
                }

                // The MxPA path is set only when a non-empty path is given.
                if (!string.IsNullOrEmpty(mxpaPath))
                {
                    using (CString mxpa = new CString(mxpaPath))
                    {
                        newConverter.SetProperty(CodeBookProperty.OpenCLConverter.MxPAPath, mxpa);
                    }
                }

                // Set properties on the video transcoder
                newConverter.SetProperty(CodeBookProperty.VideoConverter.Width, destProperties.GetWidth());
                newConverter.SetProperty(CodeBookProperty.VideoConverter.Height, destProperties.GetHeight());
                // The numerator of the pixel aspect ratio goes to the horizontal property and the
                // denominator to the vertical one.
                newConverter.SetProperty(CodeBookProperty.VideoConverter.HorizontalPixelAspectRatio, destProperties.GetPixelAspectRatio().numerator);
                newConverter.SetProperty(CodeBookProperty.VideoConverter.VerticalPixelAspectRatio, destProperties.GetPixelAspectRatio().denominator);
                // Frame duration and time scale are cast to int for these properties.
                newConverter.SetProperty(CodeBookProperty.VideoConverter.FrameDuration, (int)destProperties.GetFrameDuration());
                newConverter.SetProperty(CodeBookProperty.VideoConverter.TimeScale, (int)destProperties.GetTimeScale());
                newConverter.SetProperty(CodeBookProperty.VideoConverter.FieldOrder, destProperties.GetFieldOrder());
                newConverter.SetProperty(CodeBookProperty.VplConverter.UserPipelineOverlayFrames, false);

                // bNoColorChange is set by BuildHDRVideoFilterChain, whose surrounding chains do
                // the color conversion. With the LUT on, the output color fields come from a copy
                // of the source passed through the LUT output config.
                if (bNoColorChange)
                {
                    newConverter.SetProperty(CodeBookProperty.VplConverter.UserDisableColorspaceConversion, true);
                    if (bLutEnabled)
                    {
                        var outProps = new CVideoProperties(sourceProperties);
                        SetLutProps(outProps, ref LUToutputCSConfig);
                        newConverter.SetProperty(CodeBookProperty.VplConverter.UserOutputColorPrimaries, outProps.GetColorPrimaries());
                        newConverter.SetProperty(CodeBookProperty.VplConverter.UserOutputTransferCharacteristics, outProps.GetTransferCharacteristics());
                        newConverter.SetProperty(CodeBookProperty.VplConverter.UserOutputMatrixCoefficients, outProps.GetMatrixCoefficients());
                        newConverter.SetProperty(CodeBookProperty.VplConverter.UserOutputVideoRange, outProps.GetVideoRange());
                    }
                }

    
            // The GPU index defaults to 0 unless the destination properties carry a ComputeIndex.
            int gpuIndex = 0;
                using (var var = destProperties.GetProperty(CodeBookProperty.OpenCLConverter.ComputeIndex))
                {
                    if (var != null)
                    {
                        gpuIndex = var.ToInt32();
                    }
                }
                newConverter.SetProperty(CodeBookProperty.OpenCLConverter.ComputeIndex, gpuIndex);

                bool nogpu = false;
                // DisallowGPU defaults to false when the destination does not set it.
                destProperties.GetProperty(CodeBookProperty.OpenCLConverter.DisallowGPU, ref nogpu);
                newConverter.SetProperty(CodeBookProperty.OpenCLConverter.DisallowGPU, nogpu);

                string logFile = null;
                bool bSingleGpu = false;
                // The GPU balancer is used only for processors other than Multicore, and only when
                // it is enabled.
                if (processor != VplProcessor.Multicore && AssemblyUtils.GpuBalancerEnabled(out logFile, out bSingleGpu))
                {
                    // The base GetGpuMemUsage returns 0, so these properties are set only when a
                    // subclass returns a positive estimate.
                    ulong gpuMemUsage = GetGpuMemUsage(destProperties.GetWidth(), destProperties.GetHeight());
                    if (gpuMemUsage > 0)
                    {
                        newConverter.SetProperty(CodeBookProperty.OpenCLConverter.GpuCurMemSize, gpuMemUsage);
                        if (logFile != null)
                        {
                            using (CString logValue = new CString(logFile))
                            {
                                newConverter.SetProperty(CodeBookProperty.OpenCLConverter.GpuCurMemSizeLog, logValue);
                            }
                        }
                        newConverter.SetProperty(CodeBookProperty.OpenCLConverter.GpuSingleNode, bSingleGpu);
                    }
                }

                bool inverseTelecine = false;
                using (Obratia.Dib.CVariant var = namedProperties.GetProperty(CodeBookProperty.VplConverter.UserApplyInverseTelecine))
                {
                    if (var != null)
                    {
                        inverseTelecine = var.ToBoolean();
                    }
                }

                // Without inverse telecine the minimum stage queue size is set to 2; with it, the
                // converter keeps its default.
                if (!inverseTelecine)
                {
                    newConverter.SetProperty(CodeBookProperty.VplConverter.CustomMinStageQueueSize, 2);
                }
                newConverter.SetOutputFormat(destProperties.GetFormat());

                // When the HEVC metadata filter is enabled, the output color space property is set
                // to 8.
                if (bDolbyVisionHEVCFilter)
                {
                    //need YUV for encoding with dolby vision
                    newConverter.SetProperty(CodeBookProperty.VplConverter.UserOutputColorSpace, 8);
                }

                // vpl is set before Begin, so it holds this converter even if the result check
                // below throws.
                vpl = newConverter;

                // The DLL directory is put back before the Begin result is checked, so it is
                // restored whether Begin succeeded or not.
                result = newConverter.Begin();

                // Now set the dll directory back to what it was when the service started.
                SetDllDirectory(existingPath);

                ErrorUtils.ThrowDibError(result, result.GetDetails());
            }

            // Setup the Video converter
            return newConverter;

        }

        public CVideoConverter CreatePropertyConverter(CVideoProperties sourceProperties, CVideoProperties destProperties)
        {
            // Builds a properties converter that takes the destination's frame duration and time
            // scale, starting from a copy of the source properties; no other fields are set.
            CVideoConverter converter = CVideoConverterInventory.CreateInstance(FilterType.VideoPropertiesConverter);
            CVideoProperties inputproperties = new CVideoProperties(sourceProperties);
            converter.SetInputProperties(inputproperties);
            converter.SetProperty(CodeBookProperty.VideoPropertiesConverter.FrameDuration, (int)destProperties.GetFrameDuration());
            converter.SetProperty(CodeBookProperty.VideoPropertiesConverter.TimeScale, (int)destProperties.GetTimeScale());
            converter.Begin();

            return converter;
        }

        #region Teletrax
        
        public void CreateTeletraxWatermarkFilter(CVideoProperties destProperties, uint destFormat, ref FilterChainRunner filters,
                                                  StreamModel inputStream, ref MessageList messages)
        {
            // When the inventory has no such converter, nothing is added to the chain and the
            // method returns at once.
            CVideoConverter converter = CVideoConverterInventory.CreateInstance(FilterType.TeletraxWatermarkConverter);

            // this filter is only present in some distributions, so
            // silently exit if it isn't there
            if (converter == null)
            {
                return;
            }
            // The watermark works on a copy of the destination properties, so its input is in the
            // destination's current format.
            CVideoProperties inputProps = new CVideoProperties(destProperties);
            converter.SetInputProperties(inputProps);

            converter.SetProperties(teletraxWatermarkFilterProperties);

            // If user sets duration to a N sec, set the duration to Samllest Time scale * duration
            using (CVariant durationParam = namedProperties.GetProperty(CodeBookProperty.TeletraxWatermarkConverter.Duration))
            {
                if (durationParam != null)
                {
                    // The duration is in seconds and is scaled by the time scale. For example, 10
                    // s at time scale 30000 gives 300000.
                    long duration = durationParam.ToInt64();
                    duration = duration * destProperties.GetTimeScale();
                    converter.SetProperty(CodeBookProperty.TeletraxWatermarkConverter.Duration, duration);
                }
            }

            Result result = converter.Begin();
            // The Begin result is reported into messages under the stream's name instead of being
            // thrown.
            ErrorUtils.CheckMessage(inputStream.Name, "Teletrax Watermark Filter", "start", result, ref messages);

            CVideoProperties outputProps = converter.GetOutputProperties();
            filters.AddFilter(converter);

            // When the wanted format differs from the destination's, a format converter from the
            // watermark output to destFormat is added after it.
            if (destProperties.GetFormat() != destFormat)
            {
                CVideoConverter formatConverter = CVideoConverterInventory.CreateInstance(FilterType.VideoFormatConverter);
                CVideoProperties inputProps2 = new CVideoProperties(outputProps);
                formatConverter.SetInputProperties(inputProps2);
                formatConverter.SetOutputFormat(destFormat);
                formatConverter.Begin();
                filters.AddFilter(formatConverter);
            }
        }

        #endregion

        #region nexguard
        /// <summary>
        /// Returns the destination format, or Packed422UYVY_16 when the converter exists and
        /// Evaluate of the destination properties returns 0. If the converter is missing, the
        /// destination format is returned unchanged.
        /// </summary>
        public uint GetNexGuardWatermarkFilterSupportFormat(CVideoProperties destProperties)
        {
            uint format = destProperties.GetFormat();
            CVideoConverter converter = CVideoConverterInventory.CreateInstance(FilterType.LegacyNexGuardVideoWatermarkConverter);

            // presets may calls this function with not really ng filter in dist.
            if (converter == null)
            {
                return format;
            }
            converter.SetOutputFormat(destProperties.GetFormat());

            CVideoProperties properties = new CVideoProperties(destProperties);

            if (converter.Evaluate(properties) == 0)
            {
                format = VideoFormat.Packed422UYVY_16;
            }

            return format;
        }

        public CVideoConverter CreateNexGuardG2Filter(CVideoProperties inputProps)
        {
            CVideoConverter converter = null;
            converter = CVideoConverterInventory.CreateInstance(FilterType.NexGuardVideoWatermarkConverter);
            converter.AddInputMedia(inputProps);

            string license = null;
            // All selections are scanned; if more than one matches, the last license found wins.
            foreach (Soa.Vocabulary.Selection selection in nexGuardG2filterUI.Selections)
            {
                if (selection.Identifier == Vocabulary.NexGuardWatermarkLicenseContentSelection)
                {
                    Parameter param = selection.SelectedCollection.Parameters.Where(p => p.Identifier == Vocabulary.NexGuardWatermarkLicenseContent).FirstOrDefault();
                    if (param != null)
                    {
                        // as string gives null for a value of any other type, which falls back to
                        // the license path below.
                        license = param.Value as string;
                    }
                }
            }

            // An inline license is preferred; otherwise the path from CDibUtils is used.
            if (license != null)
            {
                converter.SetProperty(CodeBookProperty.NexGuardVideoWatermarkConverter.License, license);
            }
            else
            {
                string licensePath = CDibUtils.GetNexguardJWTLicensePath();
                converter.SetProperty(CodeBookProperty.NexGuardVideoWatermarkConverter.LicensePath, licensePath);
            }

            // The extra converter properties are applied after the license, then Begin is run and
            // its result checked with a prefixed message.
            converter.SetProperties(nexGuardG2Properties);
            Result result = converter.Begin();
            ErrorUtils.ThrowDibError(result, "Can't create NG converter: " + result.GetDetails());

            return converter;
        }

        public CVideoConverter CreateNexGuardWatermarkFilter(CVideoProperties destProperties, uint destFormat,
                                                             ref FilterChainRunner filters,
                                                             StreamModel inputStream, ref MessageList messages)
        {
            CVideoConverter converter
                = CVideoConverterInventory.CreateInstance(FilterType.LegacyNexGuardVideoWatermarkConverter);

            // this filter is only present in some distributions, so
            // silently exit if it isn't there
            if (converter == null)
            {
                // A missing converter returns null, and the filter chain is left unchanged.
                return null;
            }

            CVideoProperties inputProps = new CVideoProperties(destProperties);

            // A transfer-characteristics value of -1 means no override; any other value is cast to
            // byte and set on the copy.
            if (GetNexGuardTransferCharacteristics() != -1)
            {
                byte transferCharacteristics = (byte)GetNexGuardTransferCharacteristics();
                inputProps.SetTransferCharacteristics(transferCharacteristics);
            }

            Result result = converter.SetOutputFormat(destProperties.GetFormat());

            result = converter.SetInputProperties(inputProps);

            // When no license directory is found, a SystemException is thrown before Begin is ever
            // called.
            string nexGuardLicenseDir = CUIUtils.GetLicenseDirectory(AssemblyUtils.GetBaseDirectory(), @"\NexGuard Video Watermarking License");
            if (nexGuardLicenseDir == null)
            {
                throw new SystemException("Unable to find NexGuard license.");
            }
            result = converter.SetProperty(CodeBookProperty.LegacyNexGuardVideoWatermarkConverter.LicensePath, nexGuardLicenseDir);

            result = converter.SetProperty(CodeBookProperty.LegacyNexGuardVideoWatermarkConverter.Payload, GetNexGuardIdParam());

            SetNexGuardWatermarkFilterProperties(converter);

            UInt16 i = 0; // Retry 5 mins untill we get token
            // Begin is retried once per second. The check comes after each failure, so the
            // exception is thrown on the 302nd failed attempt, after about 301 seconds of blocking
            // Thread.Sleep.
            while ((result = converter.Begin()).Failed())
            {
                if (i > 300)
                {
                    throw new SystemException("Unable to attain token within 5 minute limit. Exiting ... ");
                }
                Thread.Sleep(1000);
                i += 1;
            }
            // The final successful result is reported into messages under the stream's name.
            ErrorUtils.CheckMessage(inputStream.Name, "NexGuard Watermark Filter", "start", result, ref messages);

            // With filters null the converter is only returned; no chain entries or format
            // converter are added.
            if (filters != null)
            {
                CVideoProperties outputProps = converter.GetOutputProperties();
                filters.AddFilter(converter);

                // As with the other watermark, a format converter to destFormat is appended when
                // the formats differ.
                if (destProperties.GetFormat() != destFormat)
                {
                    CVideoConverter formatConverter
                        = CVideoConverterInventory.CreateInstance(FilterType.VideoFormatConverter);
                    CVideoProperties inputProps2 = new CVideoProperties(outputProps);
                    formatConverter.SetInputProperties(inputProps2);
                    formatConverter.SetOutputFormat(destFormat);
                    formatConverter.Begin();
                    filters.AddFilter(formatConverter);
                }
            }
            return converter;
        }
        #endregion

        public virtual ColorSpace GetConfigurationColorSpace()
        {
            // Subclasses return a ColorSpace to fix the output color; a non-null value also makes
            // UseHDRConverters return true.
            return null;
        }

        /// <summary>
        /// With a configuration color space, each of its fields that is not 2 (unspecified) is
        /// copied onto the destination and the method returns. Without one, the destination gets
        /// the color space guessed by CDibUtils.VplLikeGuessColorSpace.
        /// </summary>
        public void ApplyConfigurationColorSpace(ref CVideoProperties destProperties)
        {
            if (GetConfigurationColorSpace() != null)
            {
                if (GetConfigurationColorSpace().color_primaries != 2)
                {
                    destProperties.SetColorPrimaries(GetConfigurationColorSpace().color_primaries);
                }
                if (GetConfigurationColorSpace().transfer_characteristics != 2)
                {
                    destProperties.SetTransferCharacteristics(GetConfigurationColorSpace().transfer_characteristics);
                }
                if (GetConfigurationColorSpace().matrix_coefficients != 2)
                {
                    destProperties.SetMatrixCoefficients(GetConfigurationColorSpace().matrix_coefficients);
                }

                return;
            }

            destProperties.SetColorSpace(CDibUtils.VplLikeGuessColorSpace(ref destProperties));
        }


        #region GPU Memory
        /**
         * caller override for specific configuration
         */
        public virtual ulong GetGpuMemUsage(int width, int height)
        {
            // Returns 0, which makes CreateConverter skip the GPU memory properties unless a
            // subclass overrides it.
            return 0;
        }

        #endregion

        /// <summary>
        /// Reads overlay parameters with defaults: left and top 0, opacity 100, scaling 100 in both
        /// directions, and SameAsOutput format. An overlay is registered only when its start time
        /// is a TimeCode. It then becomes a VideoOverlayRangeModel with the next overlayInstance
        /// index, and its values are stored under its own property names for CreateConverter to
        /// read.
        /// </summary>
        public override void ProcessOverlayFilter(AssembleFilter assembleFilter)
        {
            int left = 0;
            int top = 0;
            int opacity = 100;
            int scalingFacorX = 100;
            int scalingFacorY = 100;
            TimeCode startTime = null;
            Capability.AssembleFormat assembleFormat = Capability.AssembleFormat.SameAsOutput;

            foreach (Parameter param in assembleFilter.Parameters)
            {
                if (param.Identifier == Vocabulary.OverlayLeftParam)
                {
                    // (int) unboxes Value, so these parameters must hold boxed ints or the cast
                    // throws.
                    left = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.OverlayTopParam)
                {
                    top = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.OverlayOpacityParam)
                {
                    opacity = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.OverlayScalingFactorXParam)
                {
                    scalingFacorX = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.OverlayScalingFactorYParam)
                {
                    scalingFacorY = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.OverlayWidthParam)
                {
                    int width = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.OverlayHeightParam)
                {
                    int height = (int)param.Value;
                }
                else if (param.Identifier == Vocabulary.OverlayStartTimeParam)
                {
                    // as TimeCode gives null for any other type, so the whole overlay is skipped.
                    startTime = param.Value as TimeCode;
                }
                else if (param.Identifier == Vocabulary.OverlayEndTimeParam)
                {
                    object endTime = param.Value;
                }
                else if (param.Identifier == Vocabulary.AssembleFormatParam)
                {
                    // The assemble format is parsed from the parameter into the enum.
                    assembleFormat = EnumUtils.Parse<Capability.AssembleFormat>(param);
                }
            }

            if (startTime != null)
            {
                OverlayRangeModel assemFilter = null;
                assemFilter = new VideoOverlayRangeModel(assembleFilter.Stream.Name, overlayInstance);

                // The range is added to assembleRanges, which makes IsVplRequired return true and
                // is walked by CreateConverter.
                assembleRanges.Add(assemFilter);
                namedProperties.SetProperty(assemFilter.GetPropertyName("Id"), assemFilter.InstanceId);
                namedProperties.SetProperty(assemFilter.GetPropertyName("Left"), left);
                namedProperties.SetProperty(assemFilter.GetPropertyName("Top"), top);
                namedProperties.SetProperty(assemFilter.GetPropertyName("Opacity"), opacity);
                namedProperties.SetProperty(assemFilter.GetPropertyName("ScalingFactorX"), scalingFacorX);
                namedProperties.SetProperty(assemFilter.GetPropertyName("ScalingFactorY"), scalingFacorY);
                // The start time is stored as total seconds, not as a timecode.
                namedProperties.SetProperty(assemFilter.GetPropertyName("StartTime"), CDibUtils.GetTotalSeconds(startTime));
                namedProperties.SetProperty(assemFilter.GetPropertyName("AssembleFormat"), (int)assembleFormat);

                // The instance index advances only for registered overlays, so a skipped overlay
                // does not use up an index.
                overlayInstance++;
            }

        }
        #endregion VideoConverters
    }
}
