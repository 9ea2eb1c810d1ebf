/*
 * Translates vocabulary filter descriptions (contrast, colour lookup table, resize with crop, mask
 * and rotate, VBI line handling) into named properties on a CProperties bag for the converter.
 * Each Process method walks the filter's Parameters or Selections and matches identifiers against
 * Vocabulary constants. For each match it writes the matching CodeBookProperty.VplConverter entry,
 * and when nothing matches it writes nothing. Private helpers map UI lookup-table colour-space
 * choices to Dib conversion types and turn a mask colour into a fixed-point YCbCrA property set.
 * ProcessColorLookupTableFilter is the only instance method here, because it also records the
 * enabled flag and the input and output colour spaces in instance fields.
 */
using System;
using System.Linq;
using Obratia.Dib;

namespace Obratia.Soa.Facility.Transcoder.Model
{
    /// <summary>
    /// Abstract base class for transcoder target specific config info.
    /// Contains information and suppport to interpret and validate Capability info and Filter info.
    /// Provides information used by Transcode Service to build a property bag to configure the production engine.
    /// </summary>
    public abstract partial class TranscoderConfiguration
    {
        /// <summary>
        /// Sets named properties to handle the Color Contrast filter.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="namedProperties"></param>
        public static void ProcessColorContrastFilter(Obratia.Soa.Vocabulary.Filter filter, CProperties namedProperties)
        {
            // Every parameter is scanned, so if the contrast identifier occurs more than once,
            // each later non-null match writes the same property again.
            foreach (Obratia.Soa.Vocabulary.Parameter param in filter.Parameters)
            {
                if (param.Identifier == Vocabulary.ContrastAmountParam)
                {
                    // A null value is skipped, which leaves UserContrastAmount unset rather than
                    // written as zero.
                    if (param.Value != null)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserContrastAmount, (int)param.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Converts an RGB colour to studio-range Y plus zero-centred Cb and Cr, each scaled by 128
        /// and stored as shorts in a nested property set wrapped in a CVariant. It is used only for
        /// the manual mask colour, and the input colour's own alpha is never read.
        /// </summary>
        private static CVariant ConvertRGBtoYCbCrAFixed(System.Drawing.Color color)
        {
            double bRaw = color.B;
            double gRaw = color.G;
            double rRaw = color.R;
            // Studio-range 8-bit values on the 15-bit scale (x128, 7 fractional bits): black
            // (0,0,0) gives Y 16 * 128 = 2048, white about 235 * 128; pure blue gives Cb about
            // 112 * 128 = 14336.
            int y = (int)((16 + (0.257 * rRaw) + (0.5045 * gRaw) + (0.098 * bRaw)) * 128);
            // Cb and Cr carry no +128 offset, so they can be negative. For pure red (255,0,0), Cr
            // is 0.4395*255*128 ≈ 14345 and Cb is -0.1483*255*128 ≈ -4840, after the int cast
            // truncates toward zero.
            int cb = (int)(((-0.1483 * rRaw) - (0.2912 * gRaw) + (0.4395 * bRaw)) * 128);
            int cr = (int)(((0.4395 * rRaw) - (0.368 * gRaw) - (0.0715 * bRaw)) * 128);

            // The clamps keep each value inside short range before the casts below. With 8-bit
            // channels the largest Y is about (16 + 0.8595*255) * 128 ≈ 30102, so the limits are
            // not reached for ordinary colours.
            if (y > 32767) y = 32767;
            if (y < 0) y = 0;
            if (cb > 32767) cb = 32767;
            if (cb < -32768) cb = -32768;
            if (cr > 32767) cr = 32767;
            if (cr < -32768) cr = -32768;

            // The CVariant is constructed inside the using block, before maskPp is disposed as the
            // method returns.
            using (CProperties maskPp = new CProperties())
            {
                maskPp.SetProperty(CodeBookProperty.VplConverter.Y, (short)y);
                maskPp.SetProperty(CodeBookProperty.VplConverter.Cb, (short)cb);
                maskPp.SetProperty(CodeBookProperty.VplConverter.Cr, (short)cr);
                // Alpha is always full opacity on the same x128 scale: 255 << 7 = 32640.
                maskPp.SetProperty(CodeBookProperty.VplConverter.A, (short)(255 << 7));
                return new CVariant(maskPp);
            }
        }

        /// <summary>
        /// Maps a UI lookup-table colour-space choice, passed as an int, to the Dib conversion-type
        /// integer. The six named choices map one-to-one, and any other value matches no case and
        /// returns the initial 3.
        /// </summary>
        private static int LutTypeUitoDib(int uiLut)
        {
            int ret = 3;
            // The int is cast back to the UI enum so the cases can be named; an undefined value
            // simply falls through the switch.
            switch ((Capability.LUTColorSpaceChoice)uiLut)
            {
                case Capability.LUTColorSpaceChoice.rec601:
                    ret = (int)CColorSpace.EnumLutConversionType.Rec601;
                    break;
                case Capability.LUTColorSpaceChoice.rec709:
                    ret = (int)CColorSpace.EnumLutConversionType.Rec709;
                    break;
                case Capability.LUTColorSpaceChoice.rec2020:
                    ret = (int)CColorSpace.EnumLutConversionType.Rec2020;
                    break;
                case Capability.LUTColorSpaceChoice.rec601_studio:
                    ret = (int)CColorSpace.EnumLutConversionType.Rec601_Studio;
                    break;
                case Capability.LUTColorSpaceChoice.rec709_studio:
                    ret = (int)CColorSpace.EnumLutConversionType.Rec709_Studio;
                    break;
                case Capability.LUTColorSpaceChoice.rec2020_studio:
                    ret = (int)CColorSpace.EnumLutConversionType.Rec2020_Studio;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Sets named properties to handle Color Lookup Table filter.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="namedProperties"></param>
        public void ProcessColorLookupTableFilter(Obratia.Soa.Vocabulary.Filter filter, CProperties namedProperties)
        {
            // The flag is set before scanning, so the table counts as enabled even when no
            // parameter matches below.
            bLutEnabled = true;
            foreach (Obratia.Soa.Vocabulary.Parameter param in filter.Parameters)
            {
                if (param.Identifier == Vocabulary.ColorLookupTableCubeParam)
                {
                    Uri lutUri = param.Value as Uri;
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.UserLutPath, lutUri.LocalPath);
                }
                else if (param.Identifier == Vocabulary.LUTColorSpaceInput)
                {
                    // The choice is read again through the filter's indexer by identifier, not
                    // from param. It is then mapped twice, once for inputLutCS and once for the
                    // property, and both give the same value.
                    Capability.LUTColorSpaceChoice selectedCs = EnumUtils.Parse<Capability.LUTColorSpaceChoice>(filter[Vocabulary.LUTColorSpaceInput]);
                    inputLutCS = (LutConversionTypeEnum)LutTypeUitoDib((int)selectedCs);
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.UserLutConversionType, LutTypeUitoDib((int)selectedCs));
                }
                else if (param.Identifier == Vocabulary.LUTColorSpaceOutput)
                {
                    // The output choice feeds the inverse conversion type property and
                    // outputLutCS. It mirrors the input branch with the two assignments in the
                    // other order.
                    Capability.LUTColorSpaceChoice selectedCs = EnumUtils.Parse<Capability.LUTColorSpaceChoice>(filter[Vocabulary.LUTColorSpaceOutput]);
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.UserLutInverseConversionType, LutTypeUitoDib((int)selectedCs));
                    outputLutCS = (LutConversionTypeEnum)LutTypeUitoDib((int)selectedCs);
                }
            }
        }

        /// <summary>
        /// Sets named properties to handle Resize filter.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="namedProperties"></param>
        public static void ProcessResizeFilter(Obratia.Soa.Vocabulary.Filter filter, CProperties namedProperties)
        {
            // Each selection is tested against all three blocks independently: the kernel and
            // cropping blocks by Name, the transform block by Identifier.
            foreach (Obratia.Soa.Vocabulary.Selection selection in filter.Selections)
            {
                //kernel selection
                if (selection.Name == "Resizing Algorithm")
                {
                    // A kernel collection outside bilinear, gaussian and Lanczos sets nothing, so
                    // UserResizeKernel keeps whatever value it already had.
                    if (selection.SelectedCollection.Identifier == Vocabulary.ResizeBilinearCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserResizeKernel, (int)CResize.EnumResize.UserResizeKernelChoice_enum.userresize_bilinear);
                    }
                    else if (selection.SelectedCollection.Identifier == Vocabulary.ResizeGaussianCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserResizeKernel, (int)CResize.EnumResize.UserResizeKernelChoice_enum.userresize_gaussian);
                    }
                    else if (selection.SelectedCollection.Identifier == Vocabulary.ResizeLanczosCollection)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserResizeKernel, (int)CResize.EnumResize.UserResizeKernelChoice_enum.userresize_lanczos);
                        // Sensitivity is read only for Lanczos, from the selected collection's own
                        // parameter, and is written as its enum integer.
                        Capability.LanczosSensitivity sensitivity = EnumUtils.Parse<Capability.LanczosSensitivity>(selection.SelectedCollection[Vocabulary.LanczosSensitivityParam]);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserLanczosSensitivity, (int)sensitivity);
                    }
                }
                //crop-mask selection
                if (selection.Name == "Cropping and Padding")
                {
                    // The automatic branch turns AutomaticCropAndMask on and passes the
                    // aspect-ratio method and the forced output ratio as raw enum integers.
                    if (selection.SelectedCollection.Identifier == Vocabulary.CropMaskAutomaticCollection)
                    {
                        //automatic crop-mask
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutomaticCropAndMask, true);

                        //parse aspect ratio method, convert from transcode vocabulary to soa. these enumerators must stay in same order
                        Capability.AspectRatioMethod method = EnumUtils.Parse<Capability.AspectRatioMethod>(selection.SelectedCollection[Vocabulary.CropMaskAspectRatioMethodParam]);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserAspectRatioChangeAlgorithm, (int)method);

                        //parse desired output AR
                        Capability.AspectRatioForceOptions desiredAr = EnumUtils.Parse<Capability.AspectRatioForceOptions>(selection.SelectedCollection[Vocabulary.CropMaskForceOutputParam]);
                        // The desired output ratio is also written as an enum integer, so its
                        // numbering is what the converter receives.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserOutputAspectRatio, (int)desiredAr);

                        //parse treatment of input AR with regards to SD and treatment of input AR with regards to HD
                        Obratia.Soa.Vocabulary.Parameter sdDis169 = selection.SelectedCollection[Vocabulary.CropMaskSDis169Param];
                        // The SD and HD flags are optional; when a parameter is absent its
                        // property is not written. bool.Parse accepts "true" or "false" in any
                        // letter case.
                        if (sdDis169 != null)
                        {
                            bool manuallySetSDinputAR = bool.Parse(((Obratia.Soa.Vocabulary.Value)sdDis169).ValueString);
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.TreatSDInputAs16x9, manuallySetSDinputAR);
                        }

                        Obratia.Soa.Vocabulary.Parameter hdDis149 = selection.SelectedCollection[Vocabulary.CropMaskHDis149Param];
                        if (hdDis149 != null)
                        {
                            bool manuallySetHDinputAR = bool.Parse(((Obratia.Soa.Vocabulary.Value)hdDis149).ValueString);
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.TreatHDInputAs14x9, manuallySetHDinputAR);
                        }
                    }
                    else if (selection.SelectedCollection.Identifier == Vocabulary.CropMaskManualCollection)
                    {
                        // The manual branch turns automatic mode off, then writes all eight crop
                        // and mask edges. Each edge takes the collection parameter's Value cast to
                        // int.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.AutomaticCropAndMask, false);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserCropValues_Top, (int)selection.SelectedCollection[Vocabulary.CropTopParam].Value);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserCropValues_Bottom, (int)selection.SelectedCollection[Vocabulary.CropBottomParam].Value);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserCropValues_Left, (int)selection.SelectedCollection[Vocabulary.CropLeftParam].Value);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserCropValues_Right, (int)selection.SelectedCollection[Vocabulary.CropRightParam].Value);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserMaskValues_Top, (int)selection.SelectedCollection[Vocabulary.MaskTopParam].Value);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserMaskValues_Bottom, (int)selection.SelectedCollection[Vocabulary.MaskBottomParam].Value);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserMaskValues_Left, (int)selection.SelectedCollection[Vocabulary.MaskLeftParam].Value);
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserMaskValues_Right, (int)selection.SelectedCollection[Vocabulary.MaskRightParam].Value);

                        // The mask colour is optional; when it is absent, UserMaskColor is not
                        // set.
                        Obratia.Soa.Vocabulary.Parameter mask = selection.SelectedCollection[Vocabulary.MaskColorParam];
                        if (mask != null)
                        {
                            // Only the first text entry of the value is used as the colour string.
                            string maskColorString = ((Obratia.Soa.Vocabulary.Value)mask).Text[0];
                            System.Drawing.Color maskColor;
                            if (maskColorString.StartsWith("#"))
                            {
                                // After the "#", the rest is parsed as hexadecimal and given to
                                // FromArgb(int), which reads the bits as AARRGGBB. A six-digit
                                // "#0000FF" still yields blue 255, and its zero alpha does not
                                // matter because the conversion ignores alpha.
                                maskColor = System.Drawing.Color.FromArgb(Convert.ToInt32(maskColorString.Substring(1), 16));
                            }
                            else
                            {
                                // Other strings are treated as colour names such as "Black".
                                // FromName with an unrecognised name gives zero components, which
                                // convert to Y 2048, Cb 0 and Cr 0.
                                maskColor = System.Drawing.Color.FromName(maskColorString);
                            }
                            namedProperties.SetProperty(CodeBookProperty.VplConverter.UserMaskColor, ConvertRGBtoYCbCrAFixed(maskColor));
                        }
                    }
                }
                //RotateFlip Selection
                if (selection.Identifier == Vocabulary.TransformSelection)
                {
                    // The five transform collections (three rotations and two flips) all write the
                    // same UserRotation property, and any other collection writes nothing.
                    if (selection.SelectedCollection.Identifier == Vocabulary.Rotation90Degree)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserRotation, (int)CVplConstants.EnumTransform.transformRotate90);
                    }
                    else if (selection.SelectedCollection.Identifier == Vocabulary.Rotation180Degree)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserRotation, (int)CVplConstants.EnumTransform.transformRotate180);
                    }
                    else if (selection.SelectedCollection.Identifier == Vocabulary.Rotation270Degree)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserRotation, (int)CVplConstants.EnumTransform.transformRotate270);
                    }
                    else if (selection.SelectedCollection.Identifier == Vocabulary.TransformFlipHorizontally)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserRotation, (int)CVplConstants.EnumTransform.transformFlipHorizontally);
                    }
                    else if (selection.SelectedCollection.Identifier == Vocabulary.TransformFlipVertically)
                    {
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserRotation, (int)CVplConstants.EnumTransform.transformFlipVertically);
                    }
                }
            }
            //Embed VBI filter
            foreach (Obratia.Soa.Vocabulary.Parameter param in filter.Parameters.Where(p => p.Enabled))
            {
                // This second pass covers only enabled parameters and runs after every selection.
                // A TransformParam here therefore writes UserRotation after the transform
                // selection above has.
                if (param.Identifier == Vocabulary.Vbi512LineHandlingParam)
                {
                    // Each VBI option is parsed as its own enum and written as its integer value,
                    // for the 512-, 486- and 608-line cases in turn.
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.LinesAtTop512, (int)EnumUtils.Parse<Capability.VerticalBlanking512Options>(param));
                }
                else if (param.Identifier == Vocabulary.Vbi486LineHandlingParam)
                {
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.LinesAtTop486, (int)EnumUtils.Parse<Capability.VerticalBlanking486Options>(param));
                }
                else if (param.Identifier == Vocabulary.Vbi608LineHandlingParam)
                {
                    namedProperties.SetProperty(CodeBookProperty.VplConverter.LinesAtTop608, (int)EnumUtils.Parse<Capability.VerticalBlanking608Options>(param));
                }
                else if (param.Identifier == Vocabulary.TransformParam)
                {
                    int transform = (int)EnumUtils.Parse<Capability.TransformEnum>(param);
                    // The check accepts values from 1 up to transformFlipVertically inclusive.
                    // Zero or anything larger is dropped, which leaves any rotation set by the
                    // selection loop in place.
                    if (transform > 0 && transform < (int)CVplConstants.EnumTransform.transformFlipVertically + 1)
                    {
                        // The TransformEnum integer is written unchanged, so the converter reads
                        // it as a CVplConstants.EnumTransform value.
                        namedProperties.SetProperty(CodeBookProperty.VplConverter.UserRotation, transform);
                    }
                }
            }
        }

    }
}
