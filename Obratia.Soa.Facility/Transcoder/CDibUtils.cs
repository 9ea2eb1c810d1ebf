/*
 * Helper routines for a transcoding pipeline built on the dib media library, all static members of
 * one class with no shared state. Most of the code assembles video filter chains: predicates
 * compare input and output properties, CreateDefaultVPLInputProperties picks an intermediate 4:4:4
 * format, CreateColorConverterChain appends format and color space converters, and
 * BuildConversionChain places a VPL converter between two such color chains. Every filter is
 * appended to the caller's FilterChainRunner in processing order. A second group builds MPL
 * metadata stages as From/To property pairs and appends them to caller-owned lists for timecode,
 * AFD/bar and caption extraction. The rest converts timecodes, guesses unspecified color
 * properties, wraps byte arrays as sample data, logs nested properties recursively and passes a
 * fixed filter list to each filter inventory.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Obratia.Dib;
using System.IO;
using Obratia.Soa.Media;

namespace Obratia.Soa.Facility.Transcoder
{
    /// <summary>
    /// Has no fields, so no call depends on an earlier one; the only ordering comes from the
    /// FilterChainRunner that the chain builders extend.
    /// </summary>
    public class CDibUtils
    {
        /// <summary>
        /// Copies the first video track's time scale and frame duration into properties under the
        /// ReaderModel keys. Nothing is written when properties is null, when the reader reports no
        /// video media, or when track 0 has no properties. A null reader with non-null properties
        /// throws a NullReferenceException at the count check.
        /// </summary>
        public static void SetVideoInfo(CContainerReader reader, CMediaProperties properties)
        {
            if (properties != null)
            {
                if (reader.GetVideoMediaCount() > 0 && reader.GetVideoProperties(0) != null)
                {
                    // A reader of these two keys can rebuild the frame rate as time scale divided
                    // by frame duration, the same ratio IsVideoTransformRequired uses, for example
                    // 30000 / 1001 ≈ 29.97 frames per second.
                    properties.SetProperty("ReaderModel.VideoTimeScale", reader.GetVideoProperties(0).GetTimeScale());
                    long valueToGet = -1;
                    properties.GetProperty("ReaderModel.VideoTimeScale", ref valueToGet);

                    properties.SetProperty("ReaderModel.VideoFrameDuration", reader.GetVideoProperties(0).GetFrameDuration());
                }
            }
        }

        /// <summary>
        /// This function converts a Timecode into dib timecode.
        /// </summary>
        /// <param name="inTC">input Tc.</param>
        /// <returns>output dib timecode.</returns>
        public static CTimeCode Gir2DibTimecode(Obratia.Soa.Media.TimeCode inTC)
        {
            // The frame rate goes through an int cast and the drop-frame flag is copied over. The
            // frame position is not passed to the constructor; it comes from parsing the string
            // form of inTC on the next call, so inTC.ToString must produce text that FromString
            // accepts.
            CTimeCode outputTC = new CTimeCode((int)inTC.FrameRate, inTC.DropFrame);
            CString tc = new CString(inTC.ToString());
            outputTC.FromString(inTC.ToString(), true);
            tc.Dispose();
            return outputTC;
        }

        /// <summary>
        /// properly calculate total seconds.
        /// </summary>
        /// <param name="inTC"></param>
        /// <returns></returns>
        public static double GetTotalSeconds(Obratia.Soa.Media.TimeCode inTC)
        {
            CTimeCode TC = Gir2DibTimecode(inTC);
            // Seconds are total frames times the per-frame duration, divided by the time scale,
            // all read from the converted dib timecode. Example: 300 frames with duration 1001 and
            // time scale 30000 give 300300 / 30000 = 10.01 seconds.
            return (double)(TC.GetTotalFrames() * TC.GetDuration()) / (double)TC.GetTimeScale();
        }

        /// <summary>
        /// Splits a 32-bit code into four characters, most significant byte first, so 0x41424344
        /// becomes "ABCD". Each byte becomes the char with the same numeric value, and
        /// non-printable bytes are kept as they are.
        /// </summary>
        static public string FourCCToString(uint f)
        {
            char[] fcc = { (char)((f & 0xFF000000) >> 24),
                (char)((f & 0x00FF0000) >> 16),
                (char)((f & 0x0000FF00) >> 8),
                (char)(f & 0x000000FF)};
            
            string str = "";
            foreach (var c in fcc)  str += c.ToString();
            return str;
        }

        /// <summary>
        /// Logs one "from: X to: Y" line per entry of an MPL stage array. It reads the same From
        /// and To keys that CreateStage writes, so a list built by AddTimeCodeDeformat or the
        /// Enable methods can be logged after CopyEnumerableToCVariantArray converts it.
        /// </summary>
        public static void ShowMplArray(CVariantArray array, string fileName)
        {
            foreach (CVariant item in array)
            {
                uint valueFrom = 0, valueTo = 0;
                CProperties properties = item.ToProperties();
                properties.GetProperty(CodeBookProperty.MplConverter.From, ref valueFrom);
                properties.GetProperty(CodeBookProperty.MplConverter.To, ref valueTo);

                // Both codes are rendered through FourCCToString, and the line ends with "\n\r",
                // the terminator every log call in this class uses.
                CStaticLocalLog.Log("from: " + FourCCToString(valueFrom) +
                    " to: " + FourCCToString(valueTo) + "\n\r", fileName);
            }
        }
        /// <summary>
        /// Dispatches on the runtime type of mp and tests video, then audio, then subtitle. An
        /// object that matches more than one of these is handled as the first match. A null mp, or
        /// one that is none of the three types, calls nothing.
        /// </summary>
        public static void ShowProperties(string indent, CMediaProperties mp)
        {
            if (mp != null)
            {
                CVideoProperties vp = mp as CVideoProperties;
                CAudioProperties ap = mp as CAudioProperties;
                CSubtitleProperties sp = mp as CSubtitleProperties;
                if (vp != null)
                {
                    ShowVideoProperties(indent, vp);
                }
                else if (ap != null)
                {
                    ShowAudioProperties(indent, ap);
                }
                else if (sp != null)
                {
                    ShowSubtitleProperties(indent, sp);
                }
            }
        }

        public static void ShowVideoProperties(string indent, CVideoProperties vp)
        {
        }

        public static void ShowSubtitleProperties(string indent, CSubtitleProperties sp)
        {
        }

        public static void ShowAudioProperties(string indent, CAudioProperties ap)
        {
        }

        public static void ShowAudioChannelLabels(string indent, CAudioProperties ap)
        {
            if (ap != null)
            {
                for (int i = 0; i < ap.GetChannels(); ++i)
                {
                }
            }
        }

        /// <summary>
        /// Logs the four user-group bytes of a GOP timecode element found in the sample's metadata
        /// under elementType, preceded by the element's object type as a four-character code. It
        /// returns without logging when the sample is null or when Upcast gives null for that
        /// element.
        /// </summary>
        public static void PrintTCUserData(CMediaSample mediaSample, uint elementType, string fileName)
        {
            if (mediaSample == null)
                return;

            CMpeg2GopTimeCode mpeg2GopTC = CMpeg2GopTimeCode.Upcast(mediaSample.GetMetadata().GetElement(elementType));
            if (mpeg2GopTC == null)
                return;

            // Four zeroed bytes give GetUserGroupData storage to write into through its ref
            // parameters. A byte that the call does not assign stays 0.
            byte[] userData = Enumerable.Repeat((byte)0, 4).ToArray();
            mpeg2GopTC.GetTimeCode().GetUserGroupData(ref userData[0], ref userData[1], ref userData[2], ref userData[3]);
            // The logged line has the form "<type> : 1 2 3 4" followed by "\n\r", with each byte
            // written in decimal.
            CStaticLocalLog.Log(
            FourCCToString(mpeg2GopTC.GetCObjectType()) +
            " : " + userData[0] + " " +
            userData[1] + " " +
            userData[2] + " " +
            userData[3] + "\n\r", fileName);
        }

        /// <summary>
        /// Builds the path from the process's current working directory at call time, so changing
        /// the working directory changes the result. The backslash separators tie it to
        /// Windows-style paths.
        /// </summary>
        public static string GetNexguardJWTLicensePath()
        {
            return Directory.GetCurrentDirectory() + @"\x64\NexGuard Video Watermarking License JWT\NexGuardFileMarkerSDK.lic";
        }

        /// <summary>
        /// Asks a watermark converter for its preset list and returns each preset's name in array
        /// order. The license path is set before Presets is read. Any exception along the way is
        /// caught, including a creation failure, a null Presets variant or a missing name, and the
        /// names collected up to that point are returned, possibly none.
        /// </summary>
        public static List<string> GetNexGuardPresetNames()
        {
            var presets = new List<string>();
            try
            {
                CVideoConverter videoConverter = CVideoConverterInventory.CreateInstance(FilterType.NexGuardVideoWatermarkConverter);
                var licensePath = GetNexguardJWTLicensePath();
                videoConverter.SetProperty(CodeBookProperty.NexGuardVideoWatermarkConverter.LicensePath, licensePath);
                CVariant expressions = null;
                videoConverter.GetProperty(CodeBookProperty.NexGuardVideoWatermarkConverter.Presets, out expressions);
                var array_vars = expressions.ToVariantArray();
                CVariant var = null;
                // Each element is read into the same reusable variable through Get, then converted
                // to a properties bag to pull out its PresetName entry as a string.
                for (int i = 0; i < array_vars.GetCount(); i++)
                {
                    array_vars.Get(i, ref var);
                    var titleName = var.ToProperties().GetProperty(CodeBookProperty.NexGuardVideoWatermarkConverter.PresetName).ToString().GetChars();
                    presets.Add(titleName);
                }
            }
            catch(Exception)
            {

            }
            return presets;
        }

        /// <summary>
        /// Logs a variant recursively and uses indent to show nesting. Properties bags recurse
        /// through PrintProperties and arrays recurse per element, each level three spaces deeper.
        /// Byte arrays and scalars end the current line. A null value logs nothing.
        /// </summary>
        public static void PrintVariant(CVariant value, string indent, string fileName)
        {
            if (value == null)
                return;

            // A description, when present, is padded with a space on each side so it stands apart
            // from the indent and the value. A missing description adds nothing.
            string description =
                (value.GetDescription() == null) ? "" : " " + value.GetDescription().GetChars() + " ";
            // A properties bag is logged on its own line, and its keys are then listed under it
            // three spaces deeper.
            if (value.GetVariantType() == CVariant.VariantType.properties)
            {
                CStaticLocalLog.Log(indent + description, fileName);
                CStaticLocalLog.Log("\n\r", fileName);
                PrintProperties(value.ToProperties(), indent + "   ", fileName);
            }
            else if (value.GetVariantType() == CVariant.VariantType.array)
            {
                // Array elements are not announced; each one is printed by a recursive call with
                // the deeper indent, so an empty array prints nothing.
                CVariantArray vars = value.ToVariantArray();
                CVariant v = null;
                for (int i = 0; i < vars.GetCount(); ++i)
                {
                    vars.Get(i, ref v);
                    PrintVariant(v, indent + "   ", fileName);
                }
            }
            else if (value.GetVariantType() == CVariant.VariantType.bytearray)
            {
                // GetData is passed to Marshal.Copy as a native source pointer, so the buffer is
                // first copied into a managed array of GetLength bytes before it is formatted.
                CByteArray bytes = value.ToByteArray();
                byte[] arr = new byte[bytes.GetLength()];
                Marshal.Copy(bytes.GetData(), arr, 0, arr.Length);
                // Each byte becomes two uppercase hex digits with no separator, so the bytes 0x0A
                // and 0xFF log as "0AFF".
                var hex = string.Concat(arr.Select(b => b.ToString("X2")));
                CStaticLocalLog.Log(" : " + description + hex + "\n\r", fileName);
            }
            else
            {
                // Every other variant type falls back to its ToString form, logged on the same
                // line as the key that PrintProperties has just written.
                CStaticLocalLog.Log(" : " + description + value.ToString().GetChars() + "\n\r", fileName);
            }
        }

        /// <summary>
        /// Logs each key of a properties bag as "key:name" without a line break and lets
        /// PrintVariant finish the line, so a scalar entry appears as "key:name : value". Together
        /// with PrintVariant this walks nested bags to any depth. A null bag logs nothing.
        /// </summary>
        public static void PrintProperties(CProperties props, string indent, string fileName)
        {
            if (props == null)
                return;

            CStringCVariantDictionary dictionary = props.GetProperties();
            for (int i = 0; i < dictionary.GetCount(); ++i)
            {
                CString key = dictionary.GetKey(i);
                CVariant value = dictionary.GetItem(key);
                CStaticLocalLog.Log(indent + "key:" + key.GetChars(), fileName);
                PrintVariant(value, indent + "   ", fileName);
            }
        }

        /// <summary>
        /// Logs a "Sample:" marker between line terminators when the sample is not null; a null
        /// sample logs nothing.
        /// </summary>
        public static void PrintMetadata(CMediaSample sample, string fileName, string header = "")
        {
            if (sample != null)
            {
                CStaticLocalLog.Log("\n\rSample:\n\r", fileName);
                CMetadata metadata = sample.GetMetadata();
            }
        }

        //Scan for alpha
        public static bool IsAlphaFormat(uint bufferFormat)
        {
            // Returns true only for the 17 formats listed here, which this class treats as
            // carrying alpha. Every other value returns false, including an unknown one.
            // Get444RGBFormat uses this test to decide whether alpha is kept in the VPL input.
            if (bufferFormat == VideoFormat.PackedRGBA_32f ||
                bufferFormat == VideoFormat.PackedARGB_64 ||
                bufferFormat == VideoFormat.PackedBGRA_64 ||
                bufferFormat == VideoFormat.PackedRGBA_64 ||
                bufferFormat == VideoFormat.PackedARGB_64B ||
                bufferFormat == VideoFormat.Planar422YUVA ||
                bufferFormat == VideoFormat.Planar420YUVA ||
                bufferFormat == VideoFormat.PackedARGB ||
                bufferFormat == VideoFormat.PackedBGRA_R ||
                bufferFormat == VideoFormat.PackedRGBA_5551_16bit_LE ||
                bufferFormat == VideoFormat.Planar444YUVA_16L ||
                bufferFormat == VideoFormat.Planar444YUVA ||
                bufferFormat == VideoFormat.Packed444AYUV_32f ||
                bufferFormat == VideoFormat.Packed444AYUV_16 ||
                bufferFormat == VideoFormat.Packed444UYVA ||
                bufferFormat == VideoFormat.PackedBGRA ||
                bufferFormat == VideoFormat.PackedRGBA
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// return the 444 RGB format to use as the 444 input to VPL
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        public static uint Get444RGBFormat(CVideoProperties props)
        {
            uint format = VideoFormat.PackedRGBA_64;

            // Picks a 4:4:4 RGB layout for the VPL: PackedRGBA_64 when the current format is in
            // IsAlphaFormat's list, otherwise PackedRGB_48. For example, PackedBGRA gives
            // PackedRGBA_64, and a format not in the list gives PackedRGB_48.
            if (!IsAlphaFormat(props.GetFormat()))
            {
                return VideoFormat.PackedRGB_48;
            }
            return VideoFormat.PackedRGBA_64;
        }

        /// <summary>
        /// Maps by canonical family. RGB gives PackedRGBA_64. YUV gives Packed444AYUV_16 above 8
        /// bits and Packed444UYVA at 8 bits or fewer, so 10-bit YUV gives Packed444AYUV_16. Any
        /// other family returns 0, which callers must treat as "no matching format".
        /// </summary>
        public static uint GetMatching444FormatWithAlpha(CVideoProperties props)
        {
            uint format = VideoFormat.GetCanonicalFormat(props.GetFormat());
            if (format == VideoFormat.RGB)
            {
                return VideoFormat.PackedRGBA_64;
            }
            else
            {
                uint yuv444 = 0;
                if (format == VideoFormat.YUV)
                {
                    if (props.GetBitDepth() > 8)
                    {
                        yuv444 = VideoFormat.Packed444AYUV_16;
                    }
                    else
                    {
                        yuv444 = VideoFormat.Packed444UYVA;
                    }
                }
                return yuv444;
            }
        }

        public static uint Get444YUVFormat(CVideoProperties props)
        {
            // Returns Packed444AYUV_16 whatever props holds, so every YUV path into the VPL uses
            // that 16-bit 4:4:4 layout regardless of the source bit depth.
            return VideoFormat.Packed444AYUV_16;
        }

        /// <summary>
        /// Returns true if the input already has a 444 format.
        /// </summary>
        /// <param name="inputProps">The input properties.</param>
        /// <returns>The 444 yes or no.</returns>
        public static bool Is444(CVideoProperties inputProps)
        {
            // Only the subsampling field is checked, so any bit depth or alpha layout counts as
            // long as the properties report RGB444 or YUV444.
            return (inputProps.GetSubsampling() == CVideoProperties.RGB444 ||
                inputProps.GetSubsampling() == CVideoProperties.YUV444);
        }

        /// <summary>
        /// Decides whether a format converter must come before the color space converter. Nonzero
        /// matrix coefficients return true at once without creating anything. Otherwise a temporary
        /// color space converter is created only to read its accepted input formats, and conversion
        /// is required unless the current format is among them.
        /// </summary>
        public static bool IsFormatConverterRequiredForCC(CVideoProperties videoProps)
        {
            // A matrix coefficient value of 0 is what VplLikeGuessColorSpace and
            // CreateDefaultVPLInputProperties assign to RGB data. Any other value is treated as
            // needing a format converter first.
            if(videoProps.GetColorSpace().matrix_coefficients != 0)
            {
                return true;
            }
            var formatConverter = CVideoConverterInventory.CreateInstance(FilterType.ColorSpaceConverter);
            bool isRequired = true;
            using (CFourList list = formatConverter.GetInputFormats())
            {
                for (int i = 0; i < list.GetCount(); i++)
                {
                    uint value;
                    list.GetValue(i, out value);
                    if (value == videoProps.GetFormat())
                    {
                        isRequired = false;
                        break;
                    }
                }
            }
            (formatConverter as IProperties).Dispose();
            return isRequired;
        }

        // Determines whether video conversion is required.
        // If they're not the same color space, we determine that conversion is necessary.
        // Similarly, if the formats are different, we require conversion.
        public static bool IsColorConversionRequired(CVideoProperties inputProps, CVideoProperties outputProps)
        {
            // A difference in any one of color space, video range or pixel format is enough. Size,
            // frame rate and field order are left to IsVideoTransformRequired.
            return inputProps.GetColorSpace() != outputProps.GetColorSpace() ||
                inputProps.GetVideoRange() != outputProps.GetVideoRange() ||
                inputProps.GetFormat() != outputProps.GetFormat();
        }

        public static bool IsVideoTransformRequired(CVideoProperties inputProps, CVideoProperties outputProps)
        {
            // Frame rates are compared as time scale divided by frame duration, with a 1e-6
            // tolerance. So 60000/2002 and 30000/1001 count as equal, while 30000/1001 against
            // 2997/100 differ by about 3e-5 and require a transform. With a nonzero time scale, a
            // zero duration gives an infinite rate: if only one side has it the difference counts
            // as a change, and if both do the NaN difference does not pass the check.
            return inputProps.GetHeight() != outputProps.GetHeight() ||
                inputProps.GetWidth() != outputProps.GetWidth() ||
                Math.Abs((double)inputProps.GetTimeScale() / inputProps.GetFrameDuration() -
                (double)outputProps.GetTimeScale() / outputProps.GetFrameDuration()) > 1e-6 ||
                inputProps.GetFieldOrder() != outputProps.GetFieldOrder();
        }

        // Creates video format converter media filter to convert the clip format into our target format.
        public static CVideoFilter CreateFormatConverter(CVideoProperties inputProps, byte targetMatrixCoeffs,
            Int32 targetRange, UInt32 targetFormat)
        {
            // Builds a format converter on a new copy of inputProps, with the target matrix
            // coefficients, range and output format, and starts it with Begin. A failed Begin
            // throws, so any converter this returns has already started and can be added straight
            // to a chain.
            CVideoConverter formatConverter =
                CVideoConverterInventory.CreateInstance(FilterType.VideoFormatConverter);
            var input = new CVideoProperties(inputProps);
            formatConverter.AddInputMedia(input);
            formatConverter.SetProperty(CodeBookProperty.VideoFormatConverter.MatrixCoefficients,
                targetMatrixCoeffs);
            formatConverter.SetProperty(CodeBookProperty.VideoFormatConverter.VideoRange, targetRange);
            formatConverter.SetOutputFormat(targetFormat);
            // Begin runs only after every property and the output format are set, so the converter
            // starts with its final configuration.
            if (formatConverter.Begin().Failed())
            {
                throw new Exception("Video Transcode: format conversion initialization error");
            }

            return formatConverter;
        }

        /// <summary>
        /// Chooses the properties fed into the VPL, starting from a new copy of inputProps. A
        /// non-linear source becomes linear 4:4:4 RGB with matrix coefficients 0. A linear YUV
        /// source becomes Packed444AYUV_16, and any other linear source gets a 4:4:4 RGB format.
        /// Example: a YUV source with a non-linear transfer whose format is not in IsAlphaFormat's
        /// list becomes PackedRGB_48 with GAMMA_1_0.
        /// </summary>
        public static CVideoProperties CreateDefaultVPLInputProperties(CVideoProperties inputProps,
            CVideoProperties outputProps)
        {
            //create a new input to the vpl based on input/output video properties.  Use a 444 RGBA pixel format and for linear colorspace
            var vplInput = new CVideoProperties(inputProps);
            // Get444RGBFormat reads vplInput's format before SetFormat replaces it, so the alpha
            // decision is based on the source format.
            if (inputProps.GetColorSpace().transfer_characteristics != ColorSpace.GAMMA_1_0)
            {
                vplInput.SetFormat(Get444RGBFormat(vplInput));
                vplInput.SetTransferCharacteristics(ColorSpace.GAMMA_1_0);
                vplInput.SetMatrixCoefficients(0);
            }
            else if (VideoFormat.GetCanonicalFormat(vplInput.GetFormat()) == VideoFormat.YUV)
            {
                vplInput.SetFormat(Get444YUVFormat(vplInput));
            }
            else
            {
                vplInput.SetFormat(Get444RGBFormat(vplInput));
            }
            return vplInput;
        }

        // Creates and initializes a Color Space Converter media filter.
        public static CVideoFilter CreateColorSpaceConverter(CVideoProperties inputProps,
            ColorSpace cs, Int32 videoRange)
        {
            // Creates the color space converter on a copy of inputProps and sets all three color
            // space fields and the video range before Begin. On failure it throws with the result
            // details, so callers get either a started converter or an exception.
            var colorSpaceConverter =
               CVideoConverterInventory.CreateInstance(FilterType.ColorSpaceConverter);
            CVideoProperties input = new CVideoProperties(inputProps);
            colorSpaceConverter.AddInputMedia(input);

            colorSpaceConverter.SetProperty(CodeBookProperty.ColorSpaceConverter.ColorPrimaries,
                cs.color_primaries);
            colorSpaceConverter.SetProperty(CodeBookProperty.ColorSpaceConverter.TransferCharacteristics,
                cs.transfer_characteristics);
            colorSpaceConverter.SetProperty(CodeBookProperty.ColorSpaceConverter.MatrixCoefficients,
                cs.matrix_coefficients);
            colorSpaceConverter.SetProperty(CodeBookProperty.ColorSpaceConverter.VideoRange, videoRange);
            var result = colorSpaceConverter.Begin();
            if (result.Failed())
            {
                throw new Exception("Video Transcode: Color Space Converter initialization error: " +
                    result.GetDetails());
            }

            return colorSpaceConverter;
        }

        /// <summary>
        /// Appends up to three converters so that data leaving the chain matches outProps in color
        /// space, format and range. When primaries or transfer differ, fc1 may first turn the input
        /// into 4:4:4 RGB with matrix 0, and a color space converter then moves to the output color
        /// space and range. fc2 then covers any remaining difference in format, matrix coefficients
        /// or range. Each step takes the previous filter's output properties so the stages line up.
        /// </summary>
        public static void CreateColorConverterChain(CVideoProperties inputProps,
            CVideoProperties outputProps, ref FilterChainRunner filterChain)
        {
            CVideoFilter fc1 = null;
            CVideoFilter cs = null;
            CVideoFilter fc2 = null;

            CVideoProperties currentProps = inputProps;
            // When color space, format and range already match, the method returns before adding
            // anything, so filterChain is unchanged.
            if (inputProps.GetColorSpace() == outputProps.GetColorSpace() && inputProps.GetFormat() == outputProps.GetFormat() && inputProps.GetVideoRange() == outputProps.GetVideoRange())
            {
                return;
            }

            // Only a difference in primaries or transfer characteristics calls for the color space
            // converter. A change limited to matrix coefficients, format or range goes straight to
            // fc2 below.
            if ((inputProps.GetColorSpace().color_primaries != outputProps.GetColorSpace().color_primaries) ||
                (inputProps.GetColorSpace().transfer_characteristics != outputProps.GetColorSpace().transfer_characteristics))
            {
                if (IsFormatConverterRequiredForCC(inputProps))
                {
                    uint inputFormat = CDibUtils.Get444RGBFormat(inputProps);
                    // When the output format is itself the layout Get444RGBFormat picks for the
                    // output, that format is used, so the output's alpha choice wins. Example: an
                    // input without alpha and a PackedRGBA_64 output give an intermediate of
                    // PackedRGBA_64 rather than PackedRGB_48.
                    if (Get444RGBFormat(outputProps) == outputProps.GetFormat())
                    {
                        inputFormat = Get444RGBFormat(outputProps);
                    }
                    // fc1 keeps the input's video range and sets matrix coefficients to 0, so the
                    // color space converter receives the matrix value that
                    // IsFormatConverterRequiredForCC checks for.
                    fc1 = CreateFormatConverter(inputProps, 0, inputProps.GetVideoRange(), inputFormat);
                    filterChain.AddFilter(fc1);
                    currentProps = fc1.GetOutputMedia(0) as CVideoProperties;
                }

                // The color space converter is given the output's range as well as its color
                // space, so fc2 below is reached only if something still differs.
                cs = CreateColorSpaceConverter(
                    currentProps, outputProps.GetColorSpace(), outputProps.GetVideoRange());
                filterChain.AddFilter(cs);
                currentProps = cs.GetOutputMedia(0) as CVideoProperties;
            }

            //there could be a change in format, matrix coeffs and videorange
            if ((currentProps.GetFormat() != outputProps.GetFormat()) ||
                (currentProps.GetColorSpace().matrix_coefficients != outputProps.GetColorSpace().matrix_coefficients) ||
                (currentProps.GetVideoRange() != outputProps.GetVideoRange()))
            {
                // fc2 converts straight to the output's format, matrix coefficients and range from
                // whatever currentProps holds: either the original input or the color space
                // converter's output.
                fc2 = CreateFormatConverter(
                    currentProps, outputProps.GetColorSpace().matrix_coefficients,
                    outputProps.GetVideoRange(), outputProps.GetFormat());
                filterChain.AddFilter(fc2);
            }
        }

        //initialize OpenCL to be used in the VPL
        public static CVideoConverter InitVplBase(CVideoProperties inputProps, CVideoProperties outProps,
            string mxpaPath, bool bNoColorChange = false)
        {
            // Creates and configures the VPL converter but does not start it; InitVPL adds its own
            // settings and calls Begin. Output size, pixel aspect ratio, timing, field order and
            // pixel format are all taken from outProps.
            CVideoConverter vpl = CVideoConverterInventory.CreateInstance(FilterType.VplConverter);
            vpl.AddInputMedia(inputProps);
            // The MxPA path is set only when one is given, and its CString wrapper is disposed
            // right after SetProperty.
            if (!string.IsNullOrEmpty(mxpaPath))
            {
                var mxpa = new CString(mxpaPath);
                vpl.SetProperty(CodeBookProperty.OpenCLConverter.MxPAPath, mxpa);
                mxpa.Dispose();
            }
            vpl.SetProperty(CodeBookProperty.VideoConverter.Width, outProps.GetWidth());
            vpl.SetProperty(CodeBookProperty.VideoConverter.Height, outProps.GetHeight());
            // The pixel aspect ratio is split across two properties: the numerator goes to the
            // horizontal one and the denominator to the vertical one, so 10/11 sets 10 and 11.
            vpl.SetProperty(CodeBookProperty.VideoConverter.HorizontalPixelAspectRatio,
                outProps.GetPixelAspectRatio().numerator);
            vpl.SetProperty(CodeBookProperty.VideoConverter.VerticalPixelAspectRatio,
                outProps.GetPixelAspectRatio().denominator);
            vpl.SetProperty(CodeBookProperty.VideoConverter.FrameDuration, (int)outProps.GetFrameDuration());
            vpl.SetProperty(CodeBookProperty.VideoConverter.TimeScale, (int)outProps.GetTimeScale());
            vpl.SetProperty(CodeBookProperty.VideoConverter.FieldOrder, outProps.GetFieldOrder());

            // GPU use is turned off for the VPL on every call, whatever the other arguments are.
            vpl.SetProperty(CodeBookProperty.OpenCLConverter.DisallowGPU, true);
            vpl.SetOutputFormat(outProps.GetFormat());

            // BuildConversionChain always passes true here and places color converter chains
            // before and after the VPL instead.
            if (bNoColorChange)
            {
                //We can just ignore this because we can order the filters after the VPL in the filter chain based on 
                //the need for color space conversion rather than always performing color space conversion.
                vpl.SetProperty(CodeBookProperty.VplConverter.UserDisableColorspaceConversion, true);
            }

            return vpl;
        }
        /// <summary>
        /// Configures the VPL through InitVplBase, sets the aspect ratio change algorithm when
        /// bIsImageOverlay is true, and returns the result of Begin. outVpl is assigned before
        /// Begin, so it holds the converter even when the returned result failed.
        /// </summary>
        public static Result InitVPL(CVideoProperties inputProps, CVideoProperties outProps,
            string mxpaPath, out CVideoConverter outVpl, bool bNoColorChange = false, bool bIsImageOverlay = false)
        {
            outVpl = InitVplBase(inputProps, outProps, mxpaPath, bNoColorChange);
            if (bIsImageOverlay)
            {
                outVpl.SetProperty(
                    CodeBookProperty.VplConverter.UserAspectRatioChangeAlgorithm,
                    2);
            }

            return outVpl.Begin();
        }

        /// <summary>
        /// Appends the whole video path from inputProps to outProps onto filterChain. When size,
        /// frame rate or field order change, it adds a color chain into the VPL's input properties,
        /// then the VPL, then a color chain from the VPL's output to outProps. Otherwise only the
        /// final color chain is added. Example: 1920x1080 to 1280x720 at the same rate gives color
        /// chain, VPL, color chain, and either color chain may add nothing.
        /// </summary>
        public static void BuildConversionChain(CVideoProperties inputProps, CVideoProperties outProps, string mxpaPath,
            ref FilterChainRunner filterChain, bool bIsImageOverlay = false)
        {
            // currentProps tracks the properties at the current end of the chain and starts as a
            // copy of the input.
            var currentProps = new CVideoProperties(inputProps);

            if (IsVideoTransformRequired(inputProps, outProps))
            {
                //initialize the VPL
                var vplInput = CDibUtils.CreateDefaultVPLInputProperties(inputProps, outProps);

                //add in needed color converters and necessary video format converter for CPL
                CDibUtils.CreateColorConverterChain(inputProps, vplInput, ref filterChain);

                //we have guaranteed an exit node from function CreateColorConverterChain.  Accordingly, initialize
                //the output of this filter to be the input to the vpl.
                if (filterChain.Count() > 0)
                {
                    // Count includes filters added before this call, so when filterChain is not
                    // empty the VPL input comes from the chain's current output even if
                    // CreateColorConverterChain added nothing.
                    currentProps = filterChain.GetOutputMediaProperty() as CVideoProperties;
                }

                CVideoConverter vpl = null;
                // The VPL's output copies outProps but keeps the current pixel format. The VPL
                // therefore changes only size, timing and field order, and format changes are left
                // to the color chain that follows.
                var cpOut = new CVideoProperties(outProps);
                cpOut.SetFormat(currentProps.GetFormat());

                // The true argument turns off the VPL's own color space conversion. A failed Begin
                // throws with the details, and the VPL is not added to the chain in that case.
                var vplResult = InitVPL(currentProps, cpOut, mxpaPath, out vpl, true, bIsImageOverlay);
                if (vplResult.Failed())
                {
                    throw new Exception("Video Transcode: VPL initialization error: " +
                        vplResult.GetDetails());
                }
                filterChain.AddFilter(vpl);
                // Once the VPL is added, the chain's output becomes the starting point for the
                // final color chain.
                currentProps = filterChain.GetOutputMediaProperty() as CVideoProperties;
            }

            // Runs in both branches and converts from the VPL's output, or from the input copy, to
            // exactly the color space, format and range of outProps.
            CDibUtils.CreateColorConverterChain(currentProps, outProps, ref filterChain);

        }

        public static bool IsVideoUncompressed(uint inFormat)
        {
            // Only the YUV and RGB canonical families count as uncompressed; any other canonical
            // value returns false.
            uint canonicalFormat = VideoFormat.GetCanonicalFormat(inFormat);
            if ((canonicalFormat == VideoFormat.YUV) ||
                (canonicalFormat == VideoFormat.RGB))
            {
                return true;
            }

            return false;
        }



        /// <summary>
        /// Update the video props that are unspecified with the target props values
        /// </summary>
        /// <param name="props"></param>
        /// <param name="targetColorSpace"></param>
        /// <param name="targetVideoRange"></param>
        public static void UpdateUnspecifiedColorProps(ref CVideoProperties props, ColorSpace targetColorSpace,
                    int targetVideoRange)
        {
            // Each of the four fields is replaced only when it holds its Unspecified constant, so
            // values already set in props are kept. props is modified in place.
            if (props.GetColorPrimaries() == CVideoProperties.ColorPrimaries_Unspecified)
            {
                props.SetColorPrimaries(targetColorSpace.color_primaries);
            }

            if (props.GetTransferCharacteristics() == CVideoProperties.TransferCharacteristics_Unspecified)
            {
                props.SetTransferCharacteristics(targetColorSpace.transfer_characteristics);
            }

            if (props.GetMatrixCoefficients() == CVideoProperties.MatrixCoefficients_Unspecified)
            {
                props.SetMatrixCoefficients(targetColorSpace.matrix_coefficients);
            }

            if (props.GetVideoRange() == CVideoProperties.VideoRange_Unspecified)
            {
                props.SetVideoRange(targetVideoRange);
            }
        }

        /// <summary>
        /// Guess the props like VPL does if the user did not specify the color space properties
        /// </summary>
        /// <param name="props">This is the input props to be updated</param>
        /// <param name="targetVideoRange">video range</param>
        public static CVideoProperties GuessUnspecifiedColorProps(CMediaProperties props, int targetVideoRange)
        {
            // Works on a new CVideoProperties built from props, guesses a color space from its
            // size, frame rate and format, then fills only the unspecified fields. The range comes
            // from targetVideoRange, not from the guess.
            var videoProps = new CVideoProperties(props as CVideoProperties);
            ColorSpace targetColorSpace = VplLikeGuessColorSpace(ref videoProps);
            UpdateUnspecifiedColorProps(ref videoProps, targetColorSpace, targetVideoRange);
            return videoProps;
        }

        /// <summary>
        /// Return the guessed colorspace by using the same in the VPL
        /// </summary>
        /// <param name="props"></param>
        /// <returns></returns>
        public static ColorSpace VplLikeGuessColorSpace(ref CVideoProperties props)
        {
            // Width is tested before height, so any frame 720 pixels wide takes the
            // standard-definition path whatever its height. Every other size ends up with BT709,
            // and RGB formats then have the guessed matrix coefficients forced to 0.
            ColorSpace cs = null;
            if (props.GetWidth() == 720) //NTSC -> 525 SD, PAL -> 625 SD 
            {
                // The frame rate is compared for exact equality with 25 and 50. So 720x576 at 25
                // fps gets BT601P, 720x480 at 30000/1001 fps gets BT601N, and a rate such as
                // 24.999 also falls through to BT601N.
                var frame_rate = props.GetFrameRate().ToDouble();

                // Check for PAL, which is the only case of odd setting because SD other than 720 are pretty low.
                // Therefore, instead of 601 -> 601, better to use 709->709
                if ((frame_rate == 25) || (frame_rate == 50))
                    cs = new ColorSpace(ColorSpace.BT601P.color_primaries, ColorSpace.BT601P.matrix_coefficients,
                        ColorSpace.BT601P.transfer_characteristics);
                else
                    cs = new ColorSpace(ColorSpace.BT601N.color_primaries, ColorSpace.BT601N.matrix_coefficients,
                        ColorSpace.BT601N.transfer_characteristics);
            }
            else if (props.GetHeight() == 1080 || props.GetHeight() == 720) //HD 720p/1080i
            {
                // Heights of 720 and 1080 reach this branch only when the width is not 720, so
                // 1280x720 and 1920x1080 both get BT709.
                cs = new ColorSpace(ColorSpace.BT709.color_primaries, ColorSpace.BT709.matrix_coefficients,
                    ColorSpace.BT709.transfer_characteristics);
            }
            else if (props.GetHeight() > 1080) //UHD
            {
                cs = new ColorSpace(ColorSpace.BT709.color_primaries, ColorSpace.BT709.matrix_coefficients,
                    ColorSpace.BT709.transfer_characteristics);
            }
            else //others even SD other than 720
            {
                cs = new ColorSpace(ColorSpace.BT709.color_primaries, ColorSpace.BT709.matrix_coefficients,
                    ColorSpace.BT709.transfer_characteristics);
            }

            // Each branch builds a new ColorSpace from the preset's fields, so zeroing
            // matrix_coefficients here changes only the returned object, not the BT601 or BT709
            // presets.
            if (VideoFormat.GetCanonicalFormat(props.GetFormat()) == VideoFormat.RGB)
            {
                cs.matrix_coefficients = 0;
            }
            return cs;
        }

        public static CVideoDecompressor CreateVideoDecompressor(CVideoProperties videoProperties)
        {
            // Returns the first component the inventory reports as valid for these properties, so
            // the inventory's ordering decides which decompressor is used.
            return CVideoDecompressorFilterInventory.GetValidComponents(videoProperties).Get(0);
        }

        public static CAudioDecompressor CreateAudioDecompressor(CAudioProperties audioProperties)
        {
            // Follows the same first-valid-component rule as the video case, applied to the audio
            // decompressor inventory.
            return CAudioDecompressorFilterInventory.GetValidComponents(audioProperties).Get(0);
        }

        /// <summary>
        /// Wraps the managed bytes in a CByteArray of data.Length bytes, attaches them to the
        /// sample as a pixel buffer with the given width, height and stride, then disposes both
        /// local wrappers once SetDataReference returns.
        /// </summary>
        public static void SetPixelBufferDataReference(CMediaSample sample, byte[] data, int width, int height, int stride)
        {
            CByteArray bDiBuffer;
            CByteArray.FromByteArray(data, data.Length, out bDiBuffer);

            CPixelBufferDataReference videoDataRef = new CPixelBufferDataReference(bDiBuffer, width, height, stride);
            sample.SetDataReference(videoDataRef);
            videoDataRef.Dispose();
            bDiBuffer.Dispose();
        }

        /// <summary>
        /// Same steps as SetPixelBufferDataReference, but the sample gets a plain buffer reference
        /// with no dimensions or stride.
        /// </summary>
        public static void SetBufferDataReference(CMediaSample sample, byte[] data)
        {
            CByteArray bDiBuffer;
            CByteArray.FromByteArray(data, data.Length, out bDiBuffer);

            CBufferDataReference bufferRef = new CBufferDataReference(bDiBuffer);
            sample.SetDataReference(bufferRef);
            bufferRef.Dispose();
            bDiBuffer.Dispose();
        }

        /// <summary>
        /// Unlike the two setters above, this returns the CByteArray instead of disposing it, so
        /// the caller owns it and must dispose it. A null buffer throws when its Length is read.
        /// </summary>
        public static CByteArray GetDibByteBuffer(byte[] buffer)
        {
            CByteArray byteArray = null;
            CByteArray.FromByteArray(buffer, buffer.Length, out byteArray);
            return byteArray;
        }

        /// <summary>
        /// Hands the whole property bag to the filter in a single SetProperties call.
        /// </summary>
        public static void PopulateParameters(CMediaFilter filter, CProperties propertyBag)
        {
            filter.SetProperties(propertyBag);
        }

        public static CVariantArray CopyEnumerableToCVariantArray(IEnumerable<CVariant> source)
        {
            // The array is sized from Count before ToList enumerates the source a second time, so
            // the source must yield the same items both times. index rises once per element and
            // fills slots 0 to n-1, so three items land at 0, 1 and 2.
            CVariantArray vArray = new CVariantArray(source.Count());
            int index = 0;
            source.ToList().ForEach(s => vArray.Set(index++, s));
            return vArray;
        }

        /// <summary>
        /// Add additional deformatter stages for generating timecode metadata.
        /// </summary>
        /// <param name="mplProperties"></param>
        /// <param name="deformatters"></param>
        public static void AddTimeCodeDeformat(CProperties mplProperties, List<CVariant> deformatters)
        {
            //Add additional deformatter stage(s) for timecode (none are enabled). 
            //The ordering of the adding the stages below follows the same order as the Inventory
            deformatters.Add(CreateStage(MetadataType.MovTimeCode, MetadataType.Vitc1TimeCode));
            // With the stage above, this method appends 31 From/To stages in a fixed order, and
            // calling it twice appends every stage twice. Timecode sources are mapped to VITC1 and
            // LTC targets, and only the MPEG-2 GOP source also gets VITC2.
            deformatters.Add(CreateStage(MetadataType.MovTimeCode, MetadataType.LtcTimeCode));

            deformatters.Add(CreateStage(MetadataType.MxfTimeCode, MetadataType.Vitc1TimeCode));
            deformatters.Add(CreateStage(MetadataType.MxfTimeCode, MetadataType.LtcTimeCode));

            deformatters.Add(CreateStage(MetadataType.LxfTimeCode, MetadataType.Vitc1TimeCode));
            deformatters.Add(CreateStage(MetadataType.LxfTimeCode, MetadataType.LtcTimeCode));

            deformatters.Add(CreateStage(MetadataType.Mpeg2GopTimeCode, MetadataType.Vitc1TimeCode));
            deformatters.Add(CreateStage(MetadataType.Mpeg2GopTimeCode, MetadataType.LtcTimeCode));
            deformatters.Add(CreateStage(MetadataType.Mpeg2GopTimeCode, MetadataType.Vitc2TimeCode));
                        
            // MXF ancillary data is mapped to the generic Ancillary type before the
            // Ancillary-to-timecode stages that follow read it.
            deformatters.Add(CreateStage(MetadataType.MxfAncillary, MetadataType.Ancillary));

            deformatters.Add(CreateStage(MetadataType.Ancillary, MetadataType.Vitc1TimeCode));
            deformatters.Add(CreateStage(MetadataType.Ancillary, MetadataType.LtcTimeCode));
            
            deformatters.Add(CreateStage(MetadataType.GxfTimeCode, MetadataType.Vitc1TimeCode));
            deformatters.Add(CreateStage(MetadataType.GxfTimeCode, MetadataType.LtcTimeCode));

            deformatters.Add(CreateStage(MetadataType.GxfTrackTimeCode, MetadataType.Vitc1TimeCode));
            deformatters.Add(CreateStage(MetadataType.GxfTrackTimeCode, MetadataType.LtcTimeCode));

            deformatters.Add(CreateStage(MetadataType.GxfStripedTimeCode, MetadataType.Vitc1TimeCode));
            deformatters.Add(CreateStage(MetadataType.GxfStripedTimeCode, MetadataType.LtcTimeCode));

            deformatters.Add(CreateStage(MetadataType.AvcHdUserData, MetadataType.Vitc1TimeCode));
            deformatters.Add(CreateStage(MetadataType.AvcHdUserData, MetadataType.LtcTimeCode));

            deformatters.Add(CreateStage(MetadataType.Vbi, MetadataType.Vitc1TimeCode));
            deformatters.Add(CreateStage(MetadataType.Vbi, MetadataType.LtcTimeCode));

            deformatters.Add(CreateStage(MetadataType.GxfAncillary, MetadataType.Ancillary));
            deformatters.Add(CreateStage(MetadataType.LxfAncillary, MetadataType.Ancillary));


            //Add these to allow us to use metadata timecode in our PMFs
            deformatters.Add(CreateStage(MetadataType.MovTimeCode, MetadataType.TimeCode));
            // With the stage above, these seven stages target the generic TimeCode type,
            // separately from the VITC and LTC targets earlier in the list.
            deformatters.Add(CreateStage(MetadataType.AvcHdUserData, MetadataType.TimeCode));
            deformatters.Add(CreateStage(MetadataType.MxfSystemItemTimeCode, MetadataType.TimeCode));
            deformatters.Add(CreateStage(MetadataType.SeiPictureTiming, MetadataType.TimeCode));
            deformatters.Add(CreateStage(MetadataType.Mpeg2GopTimeCode, MetadataType.TimeCode));
            deformatters.Add(CreateStage(MetadataType.TifoTimeCode, MetadataType.TimeCode));
            deformatters.Add(CreateStage(MetadataType.DifTimeCode, MetadataType.TimeCode));
        }

        /// <summary>
        /// This function creates a stage for use in an MPL model's deformatter.
        /// </summary>
        /// <param name="from">From metadata type read from source files.</param>
        /// <param name="to">Deformatter stage output metadata type.</param>
        /// <returns></returns>
        public static CVariant CreateStage(uint from, uint to)
        {
            // A stage is a properties bag with exactly two entries, From and To, each a metadata
            // type code. It is wrapped in a CVariant so it can go into the deformatter and
            // formatter lists and later into a CVariantArray.
            CProperties stage = new CProperties();
            stage.SetProperty(CodeBookProperty.MplConverter.From, from);
            stage.SetProperty(CodeBookProperty.MplConverter.To, to);
            return new CVariant(stage);
        }

        /// <summary>
        /// This function enables AFD processing for MPL model.
        /// </summary>
        /// <param name="deformatters"></param>
        public static void EnableAfdMplProcessing(List<CVariant> deformatters)
        {
            //Enable AFD Support 
            deformatters.Add(CreateStage(MetadataType.A53AfdUserData, MetadataType.Afd));
            // Together with the stage above, eight sources are mapped to Afd and the six below are
            // mapped to Bar, 14 stages in all. As with the other stage builders, duplicates are
            // not removed.
            deformatters.Add(CreateStage(MetadataType.A72AfdUserData, MetadataType.Afd));
            deformatters.Add(CreateStage(MetadataType.Ancillary, MetadataType.Afd));
            deformatters.Add(CreateStage(MetadataType.AvcIntraVancUserData, MetadataType.Afd));
            deformatters.Add(CreateStage(MetadataType.TifoAtom, MetadataType.Afd));
            deformatters.Add(CreateStage(MetadataType.GxfAncillary, MetadataType.Afd));
            deformatters.Add(CreateStage(MetadataType.LxfAncillary, MetadataType.Afd));
            deformatters.Add(CreateStage(MetadataType.MxfAncillary, MetadataType.Afd));
            //Enable Bar Support 
            deformatters.Add(CreateStage(MetadataType.Ancillary, MetadataType.Bar));
            deformatters.Add(CreateStage(MetadataType.AvcIntraVancUserData, MetadataType.Bar));
            deformatters.Add(CreateStage(MetadataType.TifoAtom, MetadataType.Bar));
            deformatters.Add(CreateStage(MetadataType.GxfAncillary, MetadataType.Bar));
            deformatters.Add(CreateStage(MetadataType.LxfAncillary, MetadataType.Bar));
            deformatters.Add(CreateStage(MetadataType.MxfAncillary, MetadataType.Bar));
        }

        /// <summary>
        /// This function enables Closed captions processing using MPL model.
        /// </summary>
        /// <param name="mplProperties"></param>
        /// <param name="deformatters"></param>
        /// <param name="formatters"></param>
        public static void EnableClosedCaptionsMplProcessing(CProperties mplProperties,
            List<CVariant> deformatters, List<CVariant> formatters)
        {
            //Add MPL processing. Downconvert to Line21
            //Stage 1
            deformatters.Add(CreateStage(MetadataType.AvcIntraVancUserData, MetadataType.Ancillary));
            // With the stage above, these nine stage-1 entries turn container-specific ancillary,
            // VBI and caption data into the generic Ancillary, Vbi, C708 and C608 field types.
            // They come before the stages below that read Ancillary.
            deformatters.Add(CreateStage(MetadataType.TifoAtom, MetadataType.Ancillary));
            deformatters.Add(CreateStage(MetadataType.GxfAncillary, MetadataType.Ancillary));
            deformatters.Add(CreateStage(MetadataType.LxfAncillary, MetadataType.Ancillary));
            deformatters.Add(CreateStage(MetadataType.MxfAncillary, MetadataType.Ancillary));
            deformatters.Add(CreateStage(MetadataType.LxfVbi, MetadataType.Vbi));
            deformatters.Add(CreateStage(MetadataType.MovCdp, MetadataType.C708));
            deformatters.Add(CreateStage(MetadataType.MovC608, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.MovC608, MetadataType.C608Field2));
            //Use Native C708
            if (formatters == null)
            {
                //Set property to use native 708.
                mplProperties.SetProperty(CodeBookProperty.MplConverter.FormatAncToC708, true);
            }
            else
            {
                // When a formatters list is supplied, C708 is formatted back into Ancillary as an
                // explicit stage, and FormatAncToC708 is left unset.
                formatters.Add(CreateStage(MetadataType.C708, MetadataType.Ancillary));
            }
            // The remaining 33 stages map each caption source to C708, to both C608 fields, or to
            // both. Every C608 source gets one stage per field.
            deformatters.Add(CreateStage(MetadataType.C708, MetadataType.C708));
            deformatters.Add(CreateStage(MetadataType.Ancillary, MetadataType.C708));
            deformatters.Add(CreateStage(MetadataType.AvcIntraVancUserData, MetadataType.C708));
            deformatters.Add(CreateStage(MetadataType.TifoAtom, MetadataType.C708));
            deformatters.Add(CreateStage(MetadataType.GxfAncillary, MetadataType.C708));
            deformatters.Add(CreateStage(MetadataType.LxfAncillary, MetadataType.C708));
            deformatters.Add(CreateStage(MetadataType.MxfAncillary, MetadataType.C708));
            deformatters.Add(CreateStage(MetadataType.Ancillary, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.Ancillary, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.AvcIntraVancUserData, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.AvcIntraVancUserData, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.TifoAtom, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.TifoAtom, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.GxfAncillary, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.GxfAncillary, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.LxfAncillary, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.LxfAncillary, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.MxfAncillary, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.MxfAncillary, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.A53C708UserData, MetadataType.C708));
            deformatters.Add(CreateStage(MetadataType.A72C708UserData, MetadataType.C708));
            deformatters.Add(CreateStage(MetadataType.Scte20UserData, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.Scte20UserData, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.DivicomUserData, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.DivicomUserData, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.GxfC608UserData, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.GxfC608UserData, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.Vbi, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.Vbi, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.GxfVbi, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.GxfVbi, MetadataType.C608Field2));
            deformatters.Add(CreateStage(MetadataType.DifC608, MetadataType.C608Field1));
            deformatters.Add(CreateStage(MetadataType.DifC608, MetadataType.C608Field2));

            // The three interpolator flags, the 608-to-708 conversion and IgnoreCaptionsFrameRates
            // are set on mplProperties in every call, whichever formatter branch ran.
            mplProperties.SetProperty(
                CodeBookProperty.MplConverter.Enable708Interpolator, true);
            mplProperties.SetProperty(
                CodeBookProperty.MplConverter.EnableNearNeighborInterpolator, true);
            mplProperties.SetProperty(
                CodeBookProperty.MplConverter.EnableTimeCodeInterpolator, true);

            // Enable 608 to 708 conversion.
            mplProperties.SetProperty(CodeBookProperty.MplConverter.Enable608To708, true);

            mplProperties.SetProperty(
                CodeBookProperty.MplConverter.IgnoreCaptionsFrameRates, true);
        }
        /// <summary>
        /// Passes a fixed list of filter types to RestrictAccess on each of 16 inventories, one
        /// block per inventory. Each CFourList is filled, handed over and disposed by its using
        /// block before the next list is built. The video converter block includes the VPL, format
        /// and color space converters that the chain builders in this class create, and the
        /// watermark converter type used for the preset lookup.
        /// </summary>
        public static void RestrictAccessFilterInventories()
        {
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.SubtitleAttacher);
                validFilters.AddValue(FilterType.CaptionSubtitleConverter);
                validFilters.AddValue(FilterType.TimeCodeBitmapConverter);
                CMediaFilterInventory.RestrictAccess(validFilters);
            }

            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.MainConceptMpeg2Compressor);
                validFilters.AddValue(FilterType.AnimationCompressor);
                validFilters.AddValue(FilterType.AppleProResCompressor);
                validFilters.AddValue(FilterType.AvidDNxHDCompressor);
                validFilters.AddValue(FilterType.H262Compressor);
                validFilters.AddValue(FilterType.H264Compressor);
                validFilters.AddValue(FilterType.XavcCompressor);
                validFilters.AddValue(FilterType.H265Compressor);
                validFilters.AddValue(FilterType.AjaH265Compressor);
                validFilters.AddValue(FilterType.CineFormCompressor);
                validFilters.AddValue(FilterType.ComprimatoJpeg2000Compressor);
                validFilters.AddValue(FilterType.MainConceptDvCompressor);
                validFilters.AddValue(FilterType.MainConceptH264Compressor);
                validFilters.AddValue(FilterType.NvidiaCompressor);
                validFilters.AddValue(FilterType.QuickSyncH264Compressor);
                validFilters.AddValue(FilterType.EpitomeCompressor);
                validFilters.AddValue(FilterType.VpxCompressor);
                validFilters.AddValue(FilterType.NabletH264Compressor);
                validFilters.AddValue(FilterType.JpegCompressor);
                validFilters.AddValue(FilterType.PngCompressor);
                CVideoCompressorInventory.RestrictAccess(validFilters);
            }
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.H264FanOutCompressor);
                validFilters.AddValue(FilterType.McwH264Compressor);
                validFilters.AddValue(FilterType.McwH265Compressor);
                CVideoFanOutCompressorInventory.RestrictAccess(validFilters);
            }
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.AnimationDecompressor);
                validFilters.AddValue(FilterType.AppleProResDecompressor);
                validFilters.AddValue(FilterType.AvidDNxHDDecompressor);
                validFilters.AddValue(FilterType.CineFormDecompressor);
                validFilters.AddValue(FilterType.DpxDecompressor);
                validFilters.AddValue(FilterType.MainConceptDvDecompressor);
                validFilters.AddValue(FilterType.MainConceptH265Decompressor);
                validFilters.AddValue(FilterType.JpegDecompressor);
                validFilters.AddValue(FilterType.ComprimatoJpeg2000Decompressor);
                validFilters.AddValue(FilterType.MainConceptH264Decompressor);
                validFilters.AddValue(FilterType.MainConceptMpeg2Decompressor);
                validFilters.AddValue(FilterType.MainConceptMpeg4Part2Decompressor);
                validFilters.AddValue(FilterType.PngDecompressor);
                validFilters.AddValue(FilterType.PsdDecompressor);
                validFilters.AddValue(FilterType.QuickSyncDecompressor);
                validFilters.AddValue(FilterType.TargaDecompressor);
                validFilters.AddValue(FilterType.WmvDecompressor);
                validFilters.AddValue(FilterType.EpitomeDecompressor);
                validFilters.AddValue(FilterType.SonyMpeg4StPDecompressor);
                validFilters.AddValue(FilterType.SonyRawDecompressor);
                validFilters.AddValue(FilterType.MediaFoundationVideoDecompressor);
                CVideoDecompressorInventory.RestrictAccess(validFilters);
            }
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.CombineConverter);
                validFilters.AddValue(FilterType.OpenCLFormatConverter);
                validFilters.AddValue(FilterType.ResizeConverter);
                validFilters.AddValue(FilterType.VplConverter);
                validFilters.AddValue(FilterType.VideoFormatConverter);
                validFilters.AddValue(FilterType.ColorSpaceConverter);
                validFilters.AddValue(FilterType.DeinterlacerConverter);
                validFilters.AddValue(FilterType.FrameRateConverter);
                validFilters.AddValue(FilterType.VideoOverlayConverter);
                validFilters.AddValue(FilterType.TimecodeOverlayConverter);
                validFilters.AddValue(FilterType.TachyonDarkEnergyConverter);
                validFilters.AddValue(FilterType.LegacyNexGuardVideoWatermarkConverter);
                validFilters.AddValue(FilterType.TeletraxWatermarkConverter);
                validFilters.AddValue(FilterType.VideoPropertiesConverter);
                validFilters.AddValue(FilterType.DolbyVisionPreprocessor);
                validFilters.AddValue(FilterType.DolbyVisionPostprocessor);
                validFilters.AddValue(FilterType.NexGuardVideoWatermarkConverter);
                CVideoConverterInventory.RestrictAccess(validFilters);
            }

            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.HalideVplConverter);
                CVideoFanInConverterInventory.RestrictAccess(validFilters);
            }

            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.SampleRateConverter);
                validFilters.AddValue(FilterType.AudioTrimConverter);
                validFilters.AddValue(FilterType.MixConverter);
                validFilters.AddValue(FilterType.InsertConverter);
                validFilters.AddValue(FilterType.OverlayConverter);
                validFilters.AddValue(FilterType.FadeConverter);
                validFilters.AddValue(FilterType.CrossFadeConverter);
                validFilters.AddValue(FilterType.NielsenWaterMarkConverter);
                validFilters.AddValue(FilterType.NielsenTsWatermarkConverter);
                validFilters.AddValue(FilterType.KantarWatermarkConverter);
                validFilters.AddValue(FilterType.AudioFormatConverter);
                validFilters.AddValue(FilterType.NonPcmAes3Converter);
                validFilters.AddValue(FilterType.NexGuardAudioWatermarkConverter);
                validFilters.AddValue(FilterType.DolbyAtmosConverter);
                CAudioConverterInventory.RestrictAccess(validFilters);
            }
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.AplFanInConverter);
                validFilters.AddValue(FilterType.MergeFanInConverter);
                CAudioFanInConverterInventory.RestrictAccess(validFilters);
            }
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.DeinterleaveConverter);
                validFilters.AddValue(FilterType.PreviewConverter);
                CAudioFanOutConverterInventory.RestrictAccess(validFilters);
            }
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.MplConverter);
                // SubtitleAttacher is listed both here and in the media filter block at the top.
                validFilters.AddValue(FilterType.SubtitleAttacher);
                CMetadataConverterInventory.RestrictAccess(validFilters);
            }
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.CaptionAnalyzer);
                validFilters.AddValue(FilterType.CiemAnalyzer);
                validFilters.AddValue(FilterType.SccAnalyzer);
                CMetadataAnalyzerInventory.RestrictAccess(validFilters);
            }
 
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.CaptionBitmapConverter);
                validFilters.AddValue(FilterType.PacBitmapConverter);
                validFilters.AddValue(FilterType.StlBitmapConverter);
                validFilters.AddValue(FilterType.TtmlBitmapConverter);
                validFilters.AddValue(FilterType.VttBitmapConverter);
                validFilters.AddValue(FilterType.LambdaBitmapConverter);
                CSubtitleConverterInventory.RestrictAccess(validFilters);
            }       
           
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.MainConceptAacDecompressor);
                validFilters.AddValue(FilterType.AacDecompressor);
                validFilters.AddValue(FilterType.Ec3Decompressor);
                validFilters.AddValue(FilterType.AppleLosslessDecompressor);
                validFilters.AddValue(FilterType.MainConceptMpegDecompressor);
                validFilters.AddValue(FilterType.Mp3Decompressor);
                validFilters.AddValue(FilterType.Smpte302Decompressor);
                validFilters.AddValue(FilterType.Smpte331Decompressor);
                validFilters.AddValue(FilterType.DolbyEDecompressor);
                validFilters.AddValue(FilterType.WmaDecompressor);
                validFilters.AddValue(FilterType.Smpte337Ac3Decompressor);
                validFilters.AddValue(FilterType.FlacDecompressor);
                validFilters.AddValue(FilterType.AppleImaAdpcmDecompressor);
                CAudioDecompressorInventory.RestrictAccess(validFilters);
            }
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.AacCompressor);
                validFilters.AddValue(FilterType.AppleLosslessCompressor);
                validFilters.AddValue(FilterType.DolbyECompressor);
                validFilters.AddValue(FilterType.Ec3Compressor);
                validFilters.AddValue(FilterType.MainConceptAacCompressor);
                validFilters.AddValue(FilterType.MainConceptLayer2Compressor);
                validFilters.AddValue(FilterType.OpusCompressor);
                validFilters.AddValue(FilterType.DtsHdCompressor);
                validFilters.AddValue(FilterType.Ec3JocCompressor);
                validFilters.AddValue(FilterType.DtsXCompressor);
                CAudioCompressorInventory.RestrictAccess(validFilters);
            }
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.BlackDetectionAnalyzer);
                validFilters.AddValue(FilterType.CurtainDetectionAnalyzer);
                validFilters.AddValue(FilterType.InterlacingDetectionAnalyzer);
                validFilters.AddValue(FilterType.LetterboxDetectionAnalyzer);
                validFilters.AddValue(FilterType.LevelGamutAnalyzer);
                validFilters.AddValue(FilterType.MacroblockDetectionAnalyzer);
                validFilters.AddValue(FilterType.PsnrAnalyzer);
                validFilters.AddValue(FilterType.QualityIndexAnalyzer);
                validFilters.AddValue(FilterType.SlateDetectionAnalyzer);
                validFilters.AddValue(FilterType.SsimAnalyzer);
                validFilters.AddValue(FilterType.TelecineCadenceAnalyzer);
                validFilters.AddValue(FilterType.TelecineDetectionAnalyzer);
                validFilters.AddValue(FilterType.ColorLevelsAnalyzer);
                validFilters.AddValue(FilterType.SceneChangeAnalyzer);
                validFilters.AddValue(FilterType.SsimWaveAnalyzer);
                CVideoAnalyzerInventory.RestrictAccess(validFilters);
            }
            using (CFourList validFilters = new CFourList())
            {
                validFilters.AddValue(FilterType.EBUR128Analyzer);
                validFilters.AddValue(FilterType.SilenceDetectionAnalyzer);
                validFilters.AddValue(FilterType.NielsenWatermarkAnalyzer);
                validFilters.AddValue(FilterType.DolbyEDetectionAnalyzer);
                validFilters.AddValue(FilterType.AudioPsnrAnalyzer);
                validFilters.AddValue(FilterType.AudioOffsetAnalyzer);
                validFilters.AddValue(FilterType.AudioPeakLimiterAnalyzer);
                CAudioAnalyzerInventory.RestrictAccess(validFilters);
            }
        }
        /// <summary>
        /// Packs a three-letter ISO 639 language code into 15 bits, five bits per letter, with a =
        /// 1 through z = 26 and the first letter highest. Example: "eng" gives e = 5, n = 14 and g
        /// = 7, so (5 &lt;&lt; 10) | (14 &lt;&lt; 5) | 7 = 5575, which is 0x15C7.
        /// </summary>
        public static UInt16 GetThreeLetterISOLanguage(System.Globalization.CultureInfo ci)
        {
            string language = ci.EnglishName;
            // A culture whose EnglishName is exactly "Norwegian" returns the stored constant
            // without packing; any other name, including a regional Norwegian one, is packed.
            if (language == "Norwegian")
            {
                return CMediaProperties.LanguageNorwegian; // No 3-letter ISO so we have to hard-code it
            }

            // Expects at least three lowercase letters a to z. Fewer than three throw
            // IndexOutOfRangeException, and other characters are masked to five bits rather than
            // rejected.
            char[] letters = ci.ThreeLetterISOLanguageName.ToCharArray();
            return (UInt16)(((letters[0] - 'a' + 1) & 0x1F) << 10 | 
                ((letters[1] - 'a' + 1) & 0x1F) << 5 | (letters[2] - 'a' + 1) & 0x1F);
        }
    }
}
