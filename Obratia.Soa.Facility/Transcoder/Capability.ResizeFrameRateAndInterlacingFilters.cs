/*
 * Builds the descriptor trees for several configurable video processing filters: resizing with
 * cropping, padding, transform and vertical blanking; frame rate conversion; color clipping; alpha
 * mask; grayscale; and interlacing rules. Each factory takes an order, creates a Filter with that
 * order, and attaches Selections. Each Selection holds alternative Collections, and one of them is
 * marked as the default through SelectedCollection. Collections and the filter itself carry
 * Parameters, and enum-backed options are filled in through AddEnumParameterValues. No video is
 * processed here; the factories only assemble objects and return the finished Filter, and
 * AddManual is a shared helper that appends a frame-mode override collection to a selection.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;

using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder
{
    public partial class Capability
    {
        /// <summary>
        /// Returns the "Resizing" filter, with the caller's order copied into Filter.Order. When
        /// enableCropping is false, the filter holds only the resizing algorithm selection. When it
        /// is true, the filter also gets a crop and pad selection, a transform selection, and three
        /// vertical blanking parameters grouped under one category.
        /// </summary>
        protected static Filter CreateResizingFilter(int order, bool enableCropping)
        {
            Filter filter =
                new Filter
                {
                    Identifier = Vocabulary.VideoResizeFilterIdentifier,
                    Essence = EssenceType.Video,
                    Name = "Resizing",
                    Description = "Controls how the video is sized from one frame size to another.  Includes rules for letterboxing, curtains, cropping, masking, and resizing algorithm selection.",
                    Order = order
                };

            // Offers Bilinear, Gaussian and Lanczos in that list order. Bilinear is the default,
            // and only Lanczos carries a parameter of its own.
            Selection resizeMethodSelection =
                new Selection
                {
                    Name = "Resizing Algorithm",
                    Description = "Selects what algorithm to use when resizing video."
                };

            Collection resizeBilinearCollection =
                new Collection
                {
                    Identifier = Vocabulary.ResizeBilinearCollection,
                    Name = "Bilinear"
                };

            resizeMethodSelection.Collections.Add(resizeBilinearCollection);
            // The default is set to the same instance that was just added to Collections, so
            // SelectedCollection always refers to a member of the list rather than to a separate
            // copy.
            resizeMethodSelection.SelectedCollection = resizeBilinearCollection;

            resizeMethodSelection.Collections.Add(
                new Collection
                {
                    Identifier = Vocabulary.ResizeGaussianCollection,
                    Name = "Gaussian"
                });

            Collection resizeLanczosCollection =
                new Collection
                {
                    Identifier = Vocabulary.ResizeLanczosCollection,
                    Name = "Lanczos"
                };

            // This parameter lives inside the Lanczos collection rather than on the filter, so it
            // is tied to that algorithm and is not offered when Bilinear or Gaussian is selected.
            Parameter lanczosParameter =
                new Parameter(Vocabulary.LanczosSensitivityParam, typeof(string))
                {
                    Name = "Detail Sensitivity",
                    Description = "Choose whether to preserve detail, or avoid artifacts, when resizing"
                };

            // The option values come from the LanczosSensitivity enum, and Balanced is the
            // default. Bindable is set after the helper call, on the parameter object the helper
            // was given.
            AddEnumParameterValues(lanczosParameter, typeof(LanczosSensitivity), LanczosSensitivity.Balanced);
            lanczosParameter.Bindable = true;

            resizeLanczosCollection.Parameters.Add(lanczosParameter);

            resizeMethodSelection.Collections.Add(resizeLanczosCollection);

            // The resizing selection uses Order 1, while the crop and pad selection below uses
            // Order 0 even though it is added to Selections later. The Order values therefore, not
            // the insertion order, express their relative position.
            resizeMethodSelection.Order = 1;
            filter.Selections.Add(resizeMethodSelection);

            // Everything up to the closing brace of this block is added only when cropping is
            // enabled, including the transform selection and the vertical blanking parameters,
            // which are not about cropping.
            if (enableCropping)
            {
                // Holds two alternatives: "Automatic", which chooses crop or pad from aspect ratio
                // rules, and "Manual", which uses explicit per-edge amounts. Automatic becomes the
                // default once both have been added.
                Selection cropAndMaskSelection =
                    new Selection
                    {
                        Name = "Cropping and Padding",
                        Description = "Controls cropping (removing active video) and adding padding (such as pillars or letterboxing).  Note: Cropping is always performed before padding is applied."
                    };

                Collection cropMaskAutomatic =
                    new Collection
                    {
                        Identifier = Vocabulary.CropMaskAutomaticCollection,
                        Name = "Automatic"
                    };

                // Option values come from AspectRatioMethod, with Pad as the default, so an aspect
                // ratio change adds curtains or letterboxing unless the user chooses to crop.
                Parameter aspectRatioChangeMethodParameter =
                    new Parameter(Vocabulary.CropMaskAspectRatioMethodParam, typeof(string))
                    {
                        Name = "When changing Aspect Ratio",
                        Description = "Choose whether to pad (add curtains or letterboxing) or crop (remove video) when changing aspect ratios."
                    };

                AddEnumParameterValues(aspectRatioChangeMethodParameter, typeof(AspectRatioMethod), AspectRatioMethod.Pad);
                aspectRatioChangeMethodParameter.Bindable = true;

                cropMaskAutomatic.Parameters.Add(aspectRatioChangeMethodParameter);

                // Defaults to false, which under this parameter's own description means SD input
                // is treated as 4:3. Value and DefaultValue are kept equal.
                cropMaskAutomatic.Parameters.Add(
                    new Parameter(Vocabulary.CropMaskSDis169Param, typeof(bool), true)
                    {
                        Name = "Treat SD input as 16:9",
                        Description = "If selected, input SD material will be treated as 16:9.  Otherwise, it will be treated as 4:3.",
                        Value = false,
                        DefaultValue = false
                    });

                // Same pattern as the SD flag: false by default, so HD input is treated as 16:9
                // unless the flag is set.
                cropMaskAutomatic.Parameters.Add(
                    new Parameter(Vocabulary.CropMaskHDis149Param, typeof(bool), true)
                    {
                        Name = "Treat HD input as 14:9",
                        Description = "If selected, input HD material will be treated as 14:9.  Otherwise, it will be treated as 16:9.",
                        Value = false,
                        DefaultValue = false
                    });

                // Option values come from AspectRatioForceOptions, with Automatic as the default.
                // Per the description, Automatic treats HD outputs as 16:9 and SD outputs as 4:3.
                Parameter forceOutputParameter =
                    new Parameter(Vocabulary.CropMaskForceOutputParam, typeof(string))
                    {
                        Name = "Output Aspect Ratio",
                        Description = "Specify the output aspect ratio.  If set to automatic, HD outputs will be treated as 16:9 and SD outputs will be treated as 4:3."
                    };

                AddEnumParameterValues(forceOutputParameter, typeof(AspectRatioForceOptions), AspectRatioForceOptions.Automatic);
                forceOutputParameter.Bindable = true;

                cropMaskAutomatic.Parameters.Add(forceOutputParameter);

                cropAndMaskSelection.Collections.Add(cropMaskAutomatic);

                // The Manual collection holds eight integer amounts and one color. Crop and pad
                // values for the top and bottom are counted in lines and range from 0 to 2160.
                // Values for the left and right are counted in pixels and range from 0 to 4096.
                // All of them step by 1 and default to 0, so selecting Manual without changing
                // anything neither crops nor pads.
                Collection cropMaskManual =
                    new Collection
                    {
                        Identifier = Vocabulary.CropMaskManualCollection,
                        Name = "Manual",
                    };

                // All eight integer parameters share one shape. Only the identifier, the name, the
                // unit, and the maximum (2160 vertically, 4096 horizontally) vary between them.
                cropMaskManual.Parameters.Add(
                    new Parameter(Vocabulary.CropTopParam, typeof(int))
                    {
                        Name = "Crop Top",
                        Description = "Number of lines to remove from the top of the video.  Cropping is performed before padding.",
                        Value = 0,
                        DefaultValue = 0,
                        MinimumValue = 0,
                        MaximumValue = 2160,
                        IncrementValue = 1,
                        Unit = "lines",
                        Bindable = true
                    });

                cropMaskManual.Parameters.Add(
                    new Parameter(Vocabulary.CropBottomParam, typeof(int))
                    {
                        Name = "Crop Bottom",
                        Description = "Number of lines to remove from the bottom of the video.  Cropping is performed before padding.",
                        Value = 0,
                        DefaultValue = 0,
                        MinimumValue = 0,
                        MaximumValue = 2160,
                        IncrementValue = 1,
                        Unit = "lines",
                        Bindable = true
                    });

                cropMaskManual.Parameters.Add(
                    new Parameter(Vocabulary.CropLeftParam, typeof(int))
                    {
                        Name = "Crop Left",
                        Description = "Number of pixels to remove from the left of the video.  Cropping is performed before padding.",
                        Value = 0,
                        DefaultValue = 0,
                        MinimumValue = 0,
                        MaximumValue = 4096,
                        IncrementValue = 1,
                        Unit = "pixels",
                        Bindable = true
                    });

                cropMaskManual.Parameters.Add(
                    new Parameter(Vocabulary.CropRightParam, typeof(int))
                    {
                        Name = "Crop Right",
                        Description = "Number of pixels to remove from the right of the video.  Cropping is performed before padding.",
                        Value = 0,
                        DefaultValue = 0,
                        MinimumValue = 0,
                        MaximumValue = 4096,
                        IncrementValue = 1,
                        Unit = "pixels",
                        Bindable = true
                    });                

                // The padding amounts reuse the Mask* vocabulary identifiers even though their
                // display names say "Pad".
                cropMaskManual.Parameters.Add(
                    new Parameter(Vocabulary.MaskTopParam, typeof(int))
                    {
                        Name = "Pad Top",
                        Description = "Number of lines to add at the top of the video.  Cropping is performed before padding.",
                        Value = 0,
                        DefaultValue = 0,
                        MinimumValue = 0,
                        MaximumValue = 2160,
                        IncrementValue = 1,
                        Unit = "lines",
                        Bindable = true
                    });

                cropMaskManual.Parameters.Add(
                    new Parameter(Vocabulary.MaskBottomParam, typeof(int))
                    {
                        Name = "Pad Bottom",
                        Description = "Number of lines to add at the bottom of the video.  Cropping is performed before padding.",
                        Value = 0,
                        DefaultValue = 0,
                        MinimumValue = 0,
                        MaximumValue = 2160,
                        IncrementValue = 1,
                        Unit = "lines",
                        Bindable = true
                    });

                cropMaskManual.Parameters.Add(
                    new Parameter(Vocabulary.MaskLeftParam, typeof(int))
                    {
                        Name = "Pad Left",
                        Description = "Number of pixels to add at the left of the video.  Cropping is performed before padding.",
                        Value = 0,
                        DefaultValue = 0,
                        MinimumValue = 0,
                        MaximumValue = 4096,
                        IncrementValue = 1,
                        Unit = "pixels",
                        Bindable = true
                    });

                cropMaskManual.Parameters.Add(
                    new Parameter(Vocabulary.MaskRightParam, typeof(int))
                    {
                        Name = "Pad Right",
                        Description = "Number of pixels to add at the right of the video.  Cropping is performed before padding.",
                        Value = 0,
                        DefaultValue = 0,
                        MinimumValue = 0,
                        MaximumValue = 4096,
                        IncrementValue = 1,
                        Unit = "pixels",
                        Bindable = true
                    });

                // TypeCode is set explicitly to Color here; the integer parameters do not set it.
                // The value is opaque black (alpha 255, red, green and blue all 0). Unlike the
                // integer parameters, no DefaultValue or range is given.
                cropMaskManual.Parameters.Add(
                    new Parameter(Vocabulary.MaskColorParam, typeof(Color))
                    {
                        TypeCode = global::Obratia.Soa.Vocabulary.TypeCode.Color,
                        Name = "Pad Color",
                        Description = "The color of the padded region.",
                        Value = Color.FromArgb(255, 0, 0, 0),
                        Bindable = true
                    });

                cropAndMaskSelection.Collections.Add(cropMaskManual);

                // The default is assigned only after both collections are in the list, so
                // Automatic, the first entry, is what a fresh filter uses.
                cropAndMaskSelection.SelectedCollection = cropMaskAutomatic;
                // Order 0 places cropping and padding ahead of the resizing (Order 1) and
                // transform (Order 1) selections.
                cropAndMaskSelection.Order = 0;
                filter.Selections.Add(cropAndMaskSelection);

                // Unlike the crop selection, this one carries its own Identifier. The four
                // rotations and the two flips are peers in one selection, so exactly one of the
                // six is in effect and a rotation cannot be combined with a flip here.
                Selection transformSelection =
                    new Selection
                    {
                        Identifier = Vocabulary.TransformSelection,
                        Name = "Transform",
                        Description = "Controls orientation of video.",
                        Order = 1
                    };

                Collection transformRotation0 =
                    new Collection
                    {
                        Identifier = Vocabulary.Rotation0Degree,
                        Name = "0 Degrees"
                    };

                Collection transformRotation90 =
                    new Collection
                    {
                        Identifier = Vocabulary.Rotation90Degree,
                        Name = "90 Degrees"
                    };

                Collection transformRotation180 =
                    new Collection
                    {
                        Identifier = Vocabulary.Rotation180Degree,
                        Name = "180 Degrees"
                    };

                Collection transformRotation270 =
                    new Collection
                    {
                        Identifier = Vocabulary.Rotation270Degree,
                        Name = "270 Degrees"
                    };

                Collection transformFlipHorizontal =
                    new Collection
                    {
                        Identifier = Vocabulary.TransformFlipHorizontally,
                        Name = "Flip Horizontally"
                    };

                Collection transformFlipVertical =
                    new Collection
                    {
                        Identifier = Vocabulary.TransformFlipVertically,
                        Name = "Flip Vertically"
                    };

                // The list order is 0, 90, 180 and 270 degrees, then horizontal flip, then
                // vertical flip.
                transformSelection.Collections.Add(transformRotation0);
                transformSelection.Collections.Add(transformRotation90);
                transformSelection.Collections.Add(transformRotation180);
                transformSelection.Collections.Add(transformRotation270);
                transformSelection.Collections.Add(transformFlipHorizontal);
                transformSelection.Collections.Add(transformFlipVertical);

                // 0 degrees is the default, leaving the orientation unchanged unless another
                // collection is chosen.
                transformSelection.SelectedCollection = transformRotation0;
                filter.Selections.Add(transformSelection);

                // vertical blanking category and parameters
                Category verticalBlankingCategory =
                    new Category
                    {
                        Identifier = Vocabulary.VerticalBlankingCategory,
                        Name = "Vertical Blanking",
                        Order = 2
                    };

                // Each vertical blanking parameter is linked to its group by setting Category to
                // the same vocabulary identifier used for the Category object's Identifier. These
                // parameters go straight into filter.Parameters rather than into a collection, so
                // they apply whichever crop mode is selected.
                Parameter vbi486LinesHandling =
                    new Parameter(Vocabulary.Vbi486LineHandlingParam, typeof(string))
                    {
                        Name = "Vertical Blanking for 486-line NTSC content",
                        Description = "Specifies where in the content vertical blanking exists (if at all).  Lines for vertical blanking are added or removed based upon the number of lines in the input and output, this is done independently of any padding or cropping.",
                        Category = Vocabulary.VerticalBlankingCategory
                    };
                // Option values come from VerticalBlanking486Options, and VbLines4AtTop is the
                // default.
                AddEnumParameterValues(vbi486LinesHandling,
                                       typeof(VerticalBlanking486Options),
                                       VerticalBlanking486Options.VbLines4AtTop);
                vbi486LinesHandling.Bindable = true;
                filter.Parameters.Add(vbi486LinesHandling);

                // Same structure as the 486-line parameter, with its own identifier and option
                // enum.
                Parameter vbi512LinesHandling =
                    new Parameter(Vocabulary.Vbi512LineHandlingParam, typeof(string))
                    {
                        Name = "Vertical Blanking for 512-line NTSC content",
                        Description = "Specifies where in the content vertical blanking exists (if at all).  Lines for vertical blanking are added or removed based upon the number of lines in the input and output, this is done independently of any padding or cropping.",
                        Category = Vocabulary.VerticalBlankingCategory
                    };
                // The 512-line default is VbLines30AtTop.
                AddEnumParameterValues(vbi512LinesHandling,
                                       typeof(VerticalBlanking512Options),
                                       VerticalBlanking512Options.VbLines30AtTop);
                vbi512LinesHandling.Bindable = true;
                filter.Parameters.Add(vbi512LinesHandling);

                // Same structure, for 608-line content, with its own identifier and option enum.
                Parameter vbi608LinesHandling =
                    new Parameter(Vocabulary.Vbi608LineHandlingParam, typeof(string))
                    {
                        Name = "Vertical Blanking for 608-line PAL content",
                        Description = "Specifies where in the content vertical blanking exists (if at all).  Lines for vertical blanking are added or removed based upon the number of lines in the input and output, this is done independently of any padding or cropping.",
                        Category = Vocabulary.VerticalBlankingCategory
                    };
                // The 608-line default is VbLines32AtTop.
                AddEnumParameterValues(vbi608LinesHandling,
                                       typeof(VerticalBlanking608Options),
                                       VerticalBlanking608Options.VbLines32AtTop);
                vbi608LinesHandling.Bindable = true;
                filter.Parameters.Add(vbi608LinesHandling);

                // The category object is added after the three parameters that point to it.
                // Linking is by matching identifier rather than by object reference, so this order
                // does not break the grouping.
                filter.Categories.Add(verticalBlankingCategory);
            }

            // With cropping disabled, the filter returned here has exactly one selection and no
            // filter-level parameters or categories.
            return filter;
        }
   
        /// <summary>
        /// Returns the "Frame Rate Conversion" filter. It has one selection of four methods in list
        /// order: Automatic, Use Original Frames, Nearest Neighbor and Blend Frames, with Automatic
        /// as the default. A variable-duration flag sits on the filter itself.
        /// </summary>
        protected static Filter CreateFrameRateConversionFilter(int order)
        {
            Filter filter =
                new Filter
                {
                    Identifier = Vocabulary.FrameRateChangesFilterIdentifier,
                    Essence = EssenceType.Video,
                    Name = "Frame Rate Conversion",
                    Description = "Controls how frame rate changes should be performed.",
                    Order = order
                };

            // Order 4 is fixed inside the filter and is separate from the order argument, which
            // sets Filter.Order.
            Selection selection =
                new Selection
                {
                    Name = "Conversion Method",
                    Description = "Choose which method you wish to use to convert between different frame rates.  Note: The Interlacing Rules filter should be used if performing Telecine or Inverse Telecine.",
                    Order = 4
                };

            Collection automaticCollection =
                new Collection
                {
                    Identifier = Vocabulary.AutomaticCollection,
                    Name = "Automatic"
                };

            // This quality parameter belongs only to the Automatic collection. Its options come
            // from GoodBestBetter, and Fastest is the default.
            Parameter speedparameter =
                new Parameter(Vocabulary.SpeedQualityParam, typeof(string), true)
                {
                    Name = "Quality Level",
                    Description = "Indicates whether processing speed, or visual quality, should be the priority during processing."
                };

            AddEnumParameterValues(speedparameter, typeof(GoodBestBetter), GoodBestBetter.Fastest);
            speedparameter.Bindable = true;
            
            automaticCollection.Parameters.Add(speedparameter);

            selection.Collections.Add(automaticCollection);
            // The default is assigned right after Automatic is added, before the remaining
            // methods, so it does not depend on the final list order.
            selection.SelectedCollection = automaticCollection;

            // This collection and the Nearest Neighbor one carry no parameters, so choosing either
            // leaves nothing further to configure.
            selection.Collections.Add(
                new Collection
                {
                    Identifier = Vocabulary.NoneCollection,
                    Name = "Use Original Frames"
                });

            selection.Collections.Add(
                new Collection
                {
                    Identifier = Vocabulary.NearestNeighborCollection,
                    Name = "Nearest Neighbor"
                });

            Collection blendedCollection =
                new Collection
                {
                    Identifier = Vocabulary.BlendFramesCollection,
                    Name = "Blend Frames"
                };

            // The snap threshold is a percentage of one frame duration, ranging from 0 to 100 in
            // steps of 1 with a default of 25. For example, at 25 frames per second a frame lasts
            // 40 ms, so 25 means input and output frames within 10 ms are treated as the same
            // time.
            blendedCollection.Parameters.Add(
                new Parameter(Vocabulary.SnapFrameParam, typeof(int), true)
                {
                    Name = "Use original frame if within",
                    Description = "If an input frame and output frame are very close together, the output will simply use the input (similar to nearest neighbor).  This parameter controls how close to the input and output frames will be when they are treated as the same time, measured as a percentage of a frame duration.",
                    Unit = "%",
                    Value = 25,
                    DefaultValue = 25,
                    MinimumValue = 0,
                    MaximumValue = 100,
                    IncrementValue = 1
                });

            selection.Collections.Add(blendedCollection);
            filter.Selections.Add(selection);

            // The flag is attached to the filter, not to a collection, so it applies whichever
            // conversion method is chosen. It starts as false, and no DefaultValue is set here,
            // unlike the boolean parameters in the resizing filter.
            Parameter parameter =
                new Parameter(Vocabulary.VariableFrameDurationsParam, typeof(bool), true)
                {
                    Name = "Permit variable frame durations",
                    Description = "Permits the frame rate converter to produce frames with variable duration. This may be useful if the output frame rate is nominally the same as the input frame rate but the input source has variable duration frames.",
                    Value = false,
                };
            filter.Parameters.Add(parameter);

            return filter;
        }

        /// <summary>
        /// Returns the "Color Clipping" filter. It has one "Color Range" selection whose
        /// collections are supplied by helper calls.
        /// </summary>
        protected static Filter CreateClampingFilter(int order)
        {
            Filter filter =
                new Filter
                {
                    Identifier = Vocabulary.ClampingFilterIdentifier,
                    Essence = EssenceType.Video,
                    Name = "Color Clipping",
                    Description = "Clip YUV color level.",
                    Order = order
                };

            Selection selection =
                new Selection()
                {
                    Identifier = Vocabulary.ClampingFilterColorRangeSelection,
                    Name = "Color Range",
                    Description = "These settings apply a hard limit to each channel of a YCbCr output. Select from 8 bit YUV, 10 bit YUV and 16 bit YUV. RGB outputs are unaffected by this filter.",
                    Order = 4
                };

            // Only the collection returned by AddYUV8bit is assigned to SelectedCollection, so
            // 8-bit YUV is the default. The helpers are then called in the order 10-bit, 16-bit,
            // RGB gamut.
            Collection selected = AddYUV8bit(selection);
            selection.SelectedCollection = selected;
            selected = AddYUV10bit(selection);
            selected = AddYUV16bit(selection);
            AddRgbGamut(selection);

            filter.Selections.Add(selection);

            return filter;
        }

        /// <summary>
        /// Returns the "Alpha Mask" filter. It has no selections and a single boolean parameter on
        /// the filter itself.
        /// </summary>
        protected static Filter CreateAlphaMaskFilter(int order)
        {
            Filter filter =
                new Filter
                {
                    Identifier = Vocabulary.AlphaMaskFilterIdentifier,
                    Essence = EssenceType.Video,
                    Name = "Alpha Mask",
                    Description = "Create mask from alpha channel.",
                    Order = order
                };

            // This parameter is configured through property assignments after construction instead
            // of an object initializer, but the parameter that results is built the same way.
            Parameter parameterInvesrseCheckBox =
                new Parameter(Vocabulary.InvertedMapping, typeof(bool), true);
            parameterInvesrseCheckBox.Name = "Assume use inverted alpha mask";
            parameterInvesrseCheckBox.Description = "When enabled, use the inverted alpha channel info to create mask";
            parameterInvesrseCheckBox.Value = false; // Check - Alpha mask will be inverted . Uncheck - Alpha mask won't be inverted
            filter.Parameters.Add(parameterInvesrseCheckBox);

            return filter;
        }

        /// <summary>
        /// Returns the "Grayscale Image" filter. It has no selections or parameters, so it carries
        /// only its identity, video essence and order.
        /// </summary>
        protected static Filter CreateGrayscaleImageFilter(int order)
        {
            Filter filter =
                new Filter
                {
                    Identifier = Vocabulary.GrayscaleImageFilterIdentifier,
                    Essence = EssenceType.Video,
                    Name = "Grayscale Image",
                    Description = "Create grayscale image.",
                    Order = order
                };

            return filter;
        }


        /// <summary>
        /// Returns the "Interlacing Rules" filter with five selections. Three map input and output
        /// scan types (interlaced to interlaced, interlaced to progressive, progressive to
        /// interlaced) and use Order 4. Two let the user override the input and output frame
        /// configuration and use Order 5. Each selection defaults to its automatic option.
        /// </summary>
        protected static Filter CreateInterlacingRulesFilter(int order)
        {
            Filter filter =
                new Filter
                {
                    Identifier = Vocabulary.InterlacingRulesFilterIdentifier,
                    Essence = EssenceType.Video,
                    Name = "Interlacing Rules",
                    Description = "Clamp the input signal to a certain bit depth and level range.",
                    Order = order
                };

            Selection selection =
                new Selection
                {
                    Name = "Rules for interlaced input to interlaced output",
                    Description = "Choose how conversion from an interlaced input to an interlaced output should be performed.  For example, these rules affect how PAL to NTSC, SD to 1080i, or 1080i to SD conversions are performed.",
                    Order = 4
                };

            // AddAutoDetect is called first, and its returned collection becomes the default. The
            // remaining helper calls set the list order of the alternatives.
            selection.SelectedCollection = AddAutoDetect(selection);
            // Handling fields separately is offered only for interlaced output. Keeping both
            // fields and resizing both fields appear only in the progressive-output selection
            // below.
            AddHandleFieldsSeparately(selection);

            AddKeepUppers(selection);
            AddKeepLowers(selection);
            AddBlendBoth(selection);
            AddMotionAdaptive(selection);
            AddAdvancedMotionAdaptive(selection);
            AddZeroMotionCompensated(selection);
            AddMotionCompensated(selection);
            AddYadifDeinterlacing(selection);

            filter.Selections.Add(selection);

            Selection identicalInterlacedOutputSelection =
                new Selection
                {
                    Name = "Rules for interlaced input to progressive output",
                    Description = "Choose how deinterlacing to progressive outputs should be handled.  For example, these rules affect how SD to 720p, or 1080i to progressive web format conversions are performed.",
                    Order = 4
                };

            // The interlaced-to-progressive selection gets its own auto-detect collection from a
            // separate call, which again becomes the default.
            identicalInterlacedOutputSelection.SelectedCollection = AddAutoDetect(identicalInterlacedOutputSelection);

            AddKeepBoth(identicalInterlacedOutputSelection);
            AddKeepUppers(identicalInterlacedOutputSelection);
            AddKeepLowers(identicalInterlacedOutputSelection);
            AddResizeBoth(identicalInterlacedOutputSelection);
            AddBlendBoth(identicalInterlacedOutputSelection);
            AddMotionAdaptive(identicalInterlacedOutputSelection);
            AddAdvancedMotionAdaptive(identicalInterlacedOutputSelection);
            AddZeroMotionCompensated(identicalInterlacedOutputSelection);
            AddMotionCompensated(identicalInterlacedOutputSelection);
            AddYadifDeinterlacing(identicalInterlacedOutputSelection);
            filter.Selections.Add(identicalInterlacedOutputSelection);

            Selection progressiveInputCadenceSelection =
                new Selection
                {
                    Name = "Rules for progressive input to interlaced output",
                    Description = "Choose how to convert progressive inputs to interlaced outputs.  For example, these rules affect how 720p to SD conversion is performed.",
                    Order = 4
                };

            // Progressive-to-interlaced uses a different auto-detect helper. Beyond it, only two
            // telecine cadences are offered: 3:2:3:2 and 3:3:2:2.
            progressiveInputCadenceSelection.SelectedCollection = AddAutoDetectProgressiveInInterlacedOut(progressiveInputCadenceSelection);

            progressiveInputCadenceSelection.Collections.Add(
                new Collection
                {
                    Identifier = Vocabulary.Telecine3232Collection,
                    Name = "Telecine 3:2:3:2"
                });

            progressiveInputCadenceSelection.Collections.Add(
                new Collection
                {
                    Identifier = Vocabulary.Telecine3322Collection,
                    Name = "Telecine 3:3:2:2"
                });

            filter.Selections.Add(progressiveInputCadenceSelection);

            #region Source Frame Mode Selection Logic

            // This selection lets the frame configuration read from the input file be overridden.
            // Its automatic entry is built inline here rather than through a helper.
            Selection sourceModeSelection =
                new Selection
                {
                    Name = "Input Frame Configuration",
                    Description = "Allows override of the input file frame configuration.",
                    Order = 5
                };

            // ----- hardcoded "Detect from input file" option
            Collection hardCodedDetectFromInputFile = 
                new Collection
                {
                    Identifier = Vocabulary.AutomaticCollection,
                    Name = "Detect from input file"
                };

            // Adding the detect collection before AddManual makes it the first entry. The default
            // is assigned after AddManual so that the manual collection does not become the
            // default.
            sourceModeSelection.Collections.Add(hardCodedDetectFromInputFile);

            // override option
            AddManual(sourceModeSelection,
                        "Input file frame configuration",
                        "Indicates how the video processing algorithm should treat the incoming video.",
                        true);
            
            // default selection
            sourceModeSelection.SelectedCollection = hardCodedDetectFromInputFile;

            // The filter now has four selections; the output frame configuration selection below
            // is the fifth.
            filter.Selections.Add(sourceModeSelection);

            #endregion

            #region Output Frame Mode Selection Logic

            // This selection mirrors the input frame configuration selection. Its inline automatic
            // entry reuses the AutomaticCollection identifier with a different display name, and
            // per its description the override affects only how processing treats output frames,
            // not compression.
            Selection outputModeSelection =
                new Selection
                {
                    Name = "Output Frame Configuration",
                    Description = "Allows override of the output file frame configuration.",
                    Order = 5
                };

            // ----- hardcoded "Use Encoder Settings" option
            Collection hardCodedUseEncoderSettings = 
                new Collection
                {
                    Identifier = Vocabulary.AutomaticCollection,
                    Name = "Use Encoder Settings"
                };

            // This entry is added first, so it precedes the manual entry in the list.
            outputModeSelection.Collections.Add(hardCodedUseEncoderSettings);

            // override option
            AddManual(outputModeSelection,
                          "Treat output frames as",
                          "Indicates how the video processing algorithms should treat the output frames.  This setting does not affect how the video is actually compressed.",
                          true);

            // default selection
            outputModeSelection.SelectedCollection = hardCodedUseEncoderSettings;

            // The output frame configuration selection is the last of the five added.
            filter.Selections.Add(outputModeSelection);

            #endregion            

            // The filter is returned with five selections and no filter-level parameters.
            return filter;
        }

        /// <summary>
        /// Appends a collection named "Manual" to the given selection and returns it. The
        /// collection holds one frame-mode parameter whose options come from FrameType, with
        /// InterlacedUpperFieldFirst as the default. The parameter's name and description come from
        /// the caller, so the input and output selections can label the same parameter identifier
        /// differently.
        /// </summary>
        private static Collection AddManual(Selection selection, string name, string description)
        {
            Collection collection =
                new Collection
                {
                    Identifier = Vocabulary.ManualCollection,
                    Name = "Manual"
                };

            Parameter parameter =
                new Parameter(Vocabulary.FrameModeParam, typeof(string), true)
                {
                    Name = name,
                    Description = description
                };

            // Bindable is not set on this parameter, unlike the enum parameters in the resizing
            // and frame rate filters.
            AddEnumParameterValues(parameter, typeof(FrameType), FrameType.InterlacedUpperFieldFirst);

            collection.Parameters.Add(parameter);

            selection.Collections.Add(collection);

            // Returning the collection lets a caller make it the default. The callers shown
            // instead select their automatic entry.
            return collection;
        }
    }
}
