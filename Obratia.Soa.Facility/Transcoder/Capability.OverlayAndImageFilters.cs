/*
 * Builds the capability descriptions for the image-side transcoder filters: inserting video,
 * overlaying subtitles or video, image processing, choosing the processing library, resizing and
 * aspect ratio. Each factory allocates a fresh Filter or AssembleFilter and stamps it with the
 * caller's order. It then attaches Parameters either directly or through Selections, whose
 * Collections hold alternative Parameter sets and whose SelectedCollection marks the default
 * branch. Enum-backed choices are filled by the shared AddEnumParameterValues helper, and the
 * processor choice by AddProcessorParameter. No method here reads or writes fields, so every call
 * returns an independent tree that the caller can change or attach without affecting other calls.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Obratia.Soa.Vocabulary;
using Obratia.Soa.Media;

namespace Obratia.Soa.Facility.Transcoder
{
    /// <summary>
    /// This is the root class of the transcoder and video QC capability description tree
    /// </summary>
    public partial class Capability
    {
        /// <summary>
        /// Creates the video filter used to insert other video into the output video.
        /// </summary>
        protected AssembleFilter CreateVideoInsertFilter(int order)
        {
            // Image-essence AssembleFilter for the insert operation. The order argument is copied
            // unchanged, so the caller alone decides where this filter sits among its peers.
            // Unlike the other factories in this file it is an instance method, although it reads
            // no instance state.
            AssembleFilter facilityFilter = new AssembleFilter
            {
                Identifier = Vocabulary.InsertFilterIdentifier,
                Essence = EssenceType.Image,
                Name = "Insert Video",
                Order = order,
            };

            // The default value is built as TimeCode(30, false), the same construction the video
            // overlay in-point uses, so both filters start with matching default offsets.
            Parameter inPoint = new Parameter(Vocabulary.InsertStartTimeParam, typeof(TimeCode), true)
            {
                Name = "Insert start time (inclusive)",
                Description = @"Offset to the start (inclusive) of the section of output media that should have this media inserted.  Zero will cause the media to be inserted at the beginning of the output media.",
                Editor = EditorType.Text,
                Value = new TimeCode(30, false)
            };
            // Added first, so the in-point is the first entry in the filter's Parameters, ahead of
            // the format choice.
            facilityFilter.Parameters.Add(inPoint);
            // This overload takes the display name as its first argument instead of setting Name
            // in the initializer. The parameter is typed as string and gets its allowed values
            // from the AssembleFormat enum on the next call.
            Parameter placementTypeParam = new Parameter("Format", Vocabulary.AssembleFormatParam, typeof(string))
            {
                Description = "Sets whether the inserted media is in the same format as the input media or the output media.",
            };
            // Loads the AssembleFormat names into the parameter and makes SameAsOutput the
            // default, so inserted media follows the output format unless the user picks
            // otherwise.
            AddEnumParameterValues(placementTypeParam, typeof(AssembleFormat), AssembleFormat.SameAsOutput, false, false);
            facilityFilter.Parameters.Add(placementTypeParam);
            // A new filter and new parameters are created on each call, so two calls never share
            // parameter objects.
            return facilityFilter;
        }
        
        /// <summary>
        /// Creates the subtitle filter used to overlay subtitles to the video.
        /// </summary>
        protected static Filter CreateOpenSubtitleOverlayFilter(int order)
        {
            // A plain Filter rather than an AssembleFilter. It has one fixed parameter plus a
            // two-way selection that decides how the subtitle XML timeline is anchored to the
            // media.
            Filter facilityOpenSubtitleOverlayFilter = new Filter
            {
                Identifier = Vocabulary.OpenSubtitleOverlayFilterIdentifier,
                Essence = EssenceType.Image,
                Name = "Open Subtitle Overlay",
                Description = "Select to overlay subtitle content onto the selected media.",
                Order = order,
            };

            // Subtitle XML file
            Parameter xmlParameter = new Parameter(Vocabulary.ScreenOpenSubtitleXmlParam, typeof(Uri), true)
            {
                Name = "Screen Subtitle XML File",
                Description = "Provides the path to a Screen subtitle XML file.",
                Editor = EditorType.FileBrowser,
                EditorDetail = "Screen Subtitle XML File(*.xml)|*.xml",
            };
            // The XML file parameter goes directly on the filter, outside the start-timecode
            // selection, so it applies whichever timeline branch is chosen. The FileBrowser editor
            // is limited to *.xml by the filter string in EditorDetail.
            facilityOpenSubtitleOverlayFilter.Parameters.Add(xmlParameter);

            // Start timecode sub-group
            Collection startTimecodeCollection = new Collection()
            {
                Identifier = Vocabulary.ScreenOpenSubtitleStartTimecodeCollection,
                Name = "Specify XML Timeline Start Timecode",
            };

            // Modify start timecode value property
            Parameter startTimecodeValueProperty = new Parameter(Vocabulary.OverlayStartTimeParam, typeof(TimeCode), true)
            {
                Name = "XML Timeline Start Timecode",
                Description = "Specifies the start timecode of where the XML subtitle timeline is assumed to begin. Only the hours, " +
                    "minutes, and seconds fields are used.",
                Editor = EditorType.Text,
                Value = TimeCode.Parse("10:00:00.000"),
                Identifier = Vocabulary.ScreenOpenSubtitleStartTimecodeValue
            };
            // Object initializers run after the constructor, so Identifier ends up as
            // ScreenOpenSubtitleStartTimecodeValue even though the constructor was given
            // OverlayStartTimeParam. The parsed default of 10:00:00.000 is the assumed timeline
            // start when this branch is active.
            startTimecodeCollection.Parameters.Add(startTimecodeValueProperty);

            // Start timecode on movie sub-group
            Collection useMovieStartTimecodeCollection = new Collection()
            {
                Identifier = Vocabulary.ScreenOpenSubtitleUseMovieStartTimecodeCollection,
                Name = "Use Movie Start Timecode",
            };

            // Modify time offset value property
            Parameter useMovieTimecodeOffsetProperty = new Parameter(Vocabulary.ScreenOpenSubtitleTimeOffsetMilliseconds, typeof(double), true)
            {
                Name = "Time Offset (milliseconds)",
                Description = "Used to apply a small correction to the subtitle timing, which is based on the effective start timecode of the source movie.",
                Identifier = Vocabulary.ScreenOpenSubtitleUseMovieStartTimecodeValue
            };
            // Same pattern: the initializer's Identifier replaces anything the constructor set
            // from its first argument. This double parameter has no Value, range or increment in
            // its initializer, so its default comes from whatever the Parameter type supplies. A
            // value of 40 would shift subtitle timing by 40 milliseconds against the movie's
            // effective start.
            useMovieStartTimecodeCollection.Parameters.Add(useMovieTimecodeOffsetProperty);

            // Start timecode selection
            Selection startTimecodeSelection = new Selection()
            {
                Identifier = Vocabulary.ScreenOpenSubtitleStartTimecodeSelection,
                Name = "Start Timecode",
                Description = "Selects the start timecode of where to assume the XML timeline begins."
            };
            // The explicit-start collection is added first and the movie-start collection second,
            // which fixes their order within the selection.
            startTimecodeSelection.Collections.Add(startTimecodeCollection);
            startTimecodeSelection.Collections.Add(useMovieStartTimecodeCollection);
            // SelectedCollection points at a member already in Collections, making the explicit
            // 10:00:00 start the default branch. Switching to the other branch swaps the timecode
            // parameter for the millisecond offset.
            startTimecodeSelection.SelectedCollection = startTimecodeCollection;
            // The selection is attached to the filter's Selections, not its Parameters. The branch
            // parameters are therefore reachable only through the chosen collection.
            facilityOpenSubtitleOverlayFilter.Selections.Add(startTimecodeSelection);

            // The returned tree holds one direct parameter and one selection with two collections
            // of one parameter each.
            return facilityOpenSubtitleOverlayFilter;
        }

        /// <summary>
        /// Creates the video overlay filter used to overlay to the video.
        /// </summary>
        protected static AssembleFilter CreateVideoOverlayFilter(int order)
        {
            // Image-essence AssembleFilter for overlay. Its parameters are all integer sliders
            // with explicit bounds, followed by a timecode in-point.
            AssembleFilter facilityFilter = new AssembleFilter
            {
                Identifier = Vocabulary.OverlayFilterIdentifier,
                Essence = EssenceType.Image,
                Name = "Video Overlay",
                Order = order,
            };

            // Horizontal position in pixels, bounded from 0 to 4096 in steps of 1 with a default
            // of 0, so the overlay starts flush with the left edge.
            Parameter overlayLeftParam = new Parameter(Vocabulary.OverlayLeftParam, typeof(int), true)
            {
                Name = "Overlay Left",
                Description = "Location of the left side of the overlaid image, relative to the left side of the video.",
                Unit = "pixels from left",
                Value = 0,
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 4096,
                IncrementValue = 1,
            };
            // Left comes before top in the Parameters list, giving position, then opacity, then
            // scaling, then start time.
            facilityFilter.Parameters.Add(overlayLeftParam);

            // Vertical position in pixels, bounded from 0 to 2160 in steps of 1, with the default
            // 0 meaning flush with the top edge.
            Parameter overlayTopParam = new Parameter(Vocabulary.OverlayTopParam, typeof(int), true)
            {
                Name = "Overlay Top",
                Description = "Location of the top of the overlaid image, relative to the top of the video.",
                Unit = "pixels from top",
                Value = 0,
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 2160,
                IncrementValue = 1,
            };
            facilityFilter.Parameters.Add(overlayTopParam);

            // Percentage from 0 to 100 with default 100. A value of 50 would blend the overlay at
            // half strength, and the range includes both extremes.
            Parameter overlayOpacityParam = new Parameter(Vocabulary.OverlayOpacityParam, typeof(int), true)
            {
                Name = "Opacity",
                Description = "Specifies the transparency of the overlaid image.  0 is fully transparent, 100 is fully visible.",
                Unit = "%",
                Value = 100,
                DefaultValue = 100,
                MinimumValue = 0,
                MaximumValue = 100,
                IncrementValue = 1,
            };
            facilityFilter.Parameters.Add(overlayOpacityParam);

            // Horizontal scale in percent from 0 to 1000 with default 100 (unchanged). For
            // example, 250 would make the overlay two and a half times as wide; the range also
            // allows 0.
            Parameter overlayScalingFactorXParam = new Parameter(Vocabulary.OverlayScalingFactorXParam, typeof(int), true)
            {
                Name = "Scaling Factor X",
                Description = "Specifies the scaling factor in X direction",
                Unit = "%",
                Value = 100,
                DefaultValue = 100,
                MinimumValue = 0,
                MaximumValue = 1000,
                IncrementValue = 1,
            };
            facilityFilter.Parameters.Add(overlayScalingFactorXParam);

            // Vertical scale with the same 0 to 1000 percent bounds as X. Because the two axes are
            // separate parameters, X 200 with Y 100 would stretch the overlay horizontally only.
            Parameter overlayScalingFactorYParam = new Parameter(Vocabulary.OverlayScalingFactorYParam, typeof(int), true)
            {
                Name = "Scaling Factor Y",
                Description = "Specifies the scaling factor in Y direction",
                Unit = "%",
                Value = 100,
                DefaultValue = 100,
                MinimumValue = 0,
                MaximumValue = 1000,
                IncrementValue = 1,
            };
            facilityFilter.Parameters.Add(overlayScalingFactorYParam);

            // Uses the same OverlayStartTimeParam key that the subtitle branch passes to its
            // constructor, but here no Identifier override follows. The default TimeCode(30,
            // false) matches the insert filter's in-point.
            Parameter overlayInPointParam = new Parameter(Vocabulary.OverlayStartTimeParam, typeof(TimeCode), true)
            {
                Name = "Overlay start time (inclusive)",
                Description = @"Offset to the start (inclusive) of the section of output media that should have this media overlaid.  Zero will cause the media to be inserted at the beginning of the output media.",
                Editor = EditorType.Text,
                Value = new TimeCode(30, false),
            };
            facilityFilter.Parameters.Add(overlayInPointParam);

            // Returns six parameters in the order they were added; this filter has no selections.
            return facilityFilter;
        }
        
        /// <summary>
        /// Creates the image processing filter used to modify the look of the video.
        /// </summary>
        protected static Filter CreateImageProcessingFilter(int order)
        {
            // Kinds of video enhancements
            Filter facilityFilter = new Filter
            {
                Essence = EssenceType.Image,
                Name = "Image Processing",
                Description = "Applies various filters to the output video, including gamma correction, blurring, sharpening, and noise reduction.",
                Identifier = Vocabulary.VideoImageProcessingFilterIdentifier,
                Order = order,
            };

            // Description of blurring
            Selection blurSelection = new Selection
            {
                Name = "Blur",
                Description = @"Enables or disables blurring of the video frames."
            };
            // Each image-processing feature below follows the same shape: a Selection with an off
            // collection and an apply collection, where only the apply collection carries
            // parameters, and the off collection is the default.
            Collection noBlurCollection = new Collection
                                              {
                                                  Identifier = Vocabulary.NoBlurCollection,
                                                  Name = @"No Blur",
                                              };
            // The off collection is added before the apply collection, so it is the first entry in
            // the blur selection.
            blurSelection.Collections.Add(noBlurCollection);
            // The apply collection is built and filled before it is added to the selection on a
            // later step.
            Collection applyBlurCollection = new Collection
                                                 {
                                                     Identifier = Vocabulary.ApplyBlurCollection,
                                                     Name = @"Apply Blur",
                                                 };
            
            // Kernel size param
            Parameter windowSizeParam = new Parameter(Vocabulary.BlurWindowSizeParam, typeof(string)) {
                Name = "Window Size",
                Description = @"Width and height of blur kernel in pixels",
            };
            // The blur kernel size draws its values from FilterKernelSizes with ThreeByThree as
            // the default. Sharpen and noise reduction use SmallFilterKernelSizes instead.
            AddEnumParameterValues(windowSizeParam, typeof(FilterKernelSizes), FilterKernelSizes.ThreeByThree, false, false);
            // Bindable is set after the enum values are loaded, whereas most other parameters here
            // set it in their initializer.
            windowSizeParam.Bindable = true;
            // Window size is added before the mix amount, so it is the first parameter of the
            // apply-blur collection.
            applyBlurCollection.Parameters.Add(windowSizeParam);

            // Level of mixing
            ObservableCollection<Parameter> parameters = applyBlurCollection.Parameters;
            // The parameters local is a reference to applyBlurCollection.Parameters, so adding to
            // it adds directly to that collection. Mix ranges from 0 to 100 percent with a default
            // of 50, meaning a half-strength blend of the blurred frame into the original.
            Parameter mixParam = new Parameter(Vocabulary.BlurMixParam, typeof(int))
                                        {
                                            Name = "Mix Amount",
                                            Description = @"Indicates to what intensity the blurred image should be blended into the original.  Lower numbers indicate less blurring.",
                                            Unit = @"%",
                                            Value = 50,
                                            DefaultValue = 50,
                                            MinimumValue = 0,
                                            MaximumValue = 100,
                                            IncrementValue = 1,
                                            Bindable = true,
                                        };

            // Adds the mix parameter to the apply-blur collection through the local reference.
            parameters.Add(mixParam);
            // Only now is the filled apply collection added, giving blur its two branches in
            // off-then-apply order.
            blurSelection.Collections.Add(applyBlurCollection);
            // Blur defaults to the off branch, so a freshly created filter applies no blur until
            // the user selects the apply collection.
            blurSelection.SelectedCollection = noBlurCollection;

            // Blur becomes the first of the filter's seven selections, ahead of sharpen, noise
            // reduction, gamma, saturation, dynamic range and dithering.
            facilityFilter.Selections.Add(blurSelection);

            // Description of sharpening
            Selection sharpenSelection = new Selection
                {
                    Name = "Sharpen",
                    Description = @"Enables or disables the sharpening of the video frames."
                };
            // The sharpen selection repeats the blur layout, with its own collection identifiers
            // so the two branches can be told apart.
            Collection noSharpenCollection = new Collection
                                              {
                                                  Identifier = Vocabulary.NoSharpenCollection,
                                                  Name = @"No Sharpen",
                                              };
            // Off first, as with blur.
            sharpenSelection.Collections.Add(noSharpenCollection);
            Collection applySharpenCollection = new Collection
                                                 {
                                                     Identifier = Vocabulary.ApplySharpenCollection,
                                                     Name = @"Apply Sharpen",
                                                 };

            // Kernel size param
            Parameter sharpenWindowSizeParam = new Parameter(Vocabulary.SharpenWindowSizeParam, typeof(string)) {
                Name = "Window Size",
                Description = @"Width and height of sharpen kernel in pixels",
                Bindable = true,
            };
            // Loads the SmallFilterKernelSizes names with ThreeByThree as the default. This
            // parameter is already Bindable from its initializer.
            AddEnumParameterValues(sharpenWindowSizeParam, typeof(SmallFilterKernelSizes), SmallFilterKernelSizes.ThreeByThree, false, false);
            sharpenWindowSizeParam.Bindable = true;
            // Window size is the first parameter of the apply-sharpen collection.
            applySharpenCollection.Parameters.Add(sharpenWindowSizeParam);

            // Level of mixing
            parameters = applySharpenCollection.Parameters;
            // The parameters local now points at the sharpen collection. mixParam is reassigned to
            // a new object, and the blur mix parameter already added above keeps its own instance
            // and values.
            mixParam = new Parameter(Vocabulary.SharpenMixParam, typeof(int))
                                        {
                                            Name = "Mix Amount",
                                            Description = @"Indicates to what intensity the sharpened image should be blended into the original.  Lower numbers indicate less sharpening.",
                                            Unit = @"%",
                                            Value = 50,
                                            DefaultValue = 50,
                                            MinimumValue = 0,
                                            MaximumValue = 100,
                                            IncrementValue = 1,
                                            Bindable = true,
                                        };

            // The second mix parameter goes into the sharpen collection, with the same 0 to 100
            // range and default of 50 as blur.
            parameters.Add(mixParam);
            sharpenSelection.Collections.Add(applySharpenCollection);
            // Sharpen also defaults to its off branch.
            sharpenSelection.SelectedCollection = noSharpenCollection;

            // Added as the second selection.
            facilityFilter.Selections.Add(sharpenSelection);

            // Description of noise reduction
            Selection noiseSelection = new Selection
            {
                Name = "Noise Reduction",
                Description = @"Removes speckling and small amounts of noise."
            };
            // Noise reduction has no mix amount; its apply branch carries only a kernel size.
            Collection noNoiseReductionCollection = new Collection
            {
                Identifier = Vocabulary.NoNoiseReductionCollection,
                Name = @"No Noise Reduction",
            };
            noiseSelection.Collections.Add(noNoiseReductionCollection);
            // Here SelectedCollection is assigned before the apply branch exists. This works
            // because it points at the off collection, which has already been added.
            noiseSelection.SelectedCollection = noNoiseReductionCollection;
            Collection applyNoiseReductionCollection = new Collection
            {
                Identifier = Vocabulary.ApplyNoiseReductionCollection,
                Name = @"Apply Noise Reduction",
            };

            // Kernel size param
            Parameter noiseReductionWindowSizeParam = new Parameter(Vocabulary.NoiseReductionWindowSizeParam, typeof(string))
            {
                Name = "Window Size",
                Description = @"Width and height of noise reduction kernel in pixels",
                Bindable = true
            };
            // Uses SmallFilterKernelSizes with ThreeByThree as the default, the same choice list
            // as sharpen.
            AddEnumParameterValues(noiseReductionWindowSizeParam, typeof(SmallFilterKernelSizes), SmallFilterKernelSizes.ThreeByThree, false, false);
            noiseReductionWindowSizeParam.Bindable = true;
            applyNoiseReductionCollection.Parameters.Add(noiseReductionWindowSizeParam);
            // The apply branch is added after the default was chosen, so the off branch is both
            // first and selected.
            noiseSelection.Collections.Add(applyNoiseReductionCollection);

            // Third selection on the filter.
            facilityFilter.Selections.Add(noiseSelection);

            // Description of gamma correction
            Selection gammaSelection = new Selection
                                           {
                                               Name = @"Gamma Correction",
                                               Description = @"Adjusts gamma levels, typically used when changing content characteristics for different display devices.",
                                           };
            // Gamma follows the same off-first, off-by-default pattern, and its apply branch
            // carries a signed amount.
            Collection noGammaCorrectionCollection = new Collection
                                                         {
                                                             Identifier = Vocabulary.NoGammaCorrectionCollection,
                                                             Name = @"No Gamma Correction",
                                                         };
            gammaSelection.Collections.Add(noGammaCorrectionCollection);
            // The default is chosen as soon as the off collection is added, as with noise
            // reduction.
            gammaSelection.SelectedCollection = noGammaCorrectionCollection;
            Collection applyGammaCorrectionCollection = new Collection
            {
                Identifier = Vocabulary.ApplyGammaCorrectionCollection,
                Name = @"Apply Gamma Correction",
            };

            // Level of gamma correction
            parameters = applyGammaCorrectionCollection.Parameters;
            // A signed percentage from -100 to 100 with a default of 0, so selecting the apply
            // branch without moving the slider starts from no change. Negative and positive values
            // adjust in opposite directions.
            Parameter gammaParam = new Parameter(Vocabulary.GammaAmountParam, typeof(int))
                                        {
                                            Name = "Amount",
                                            Description = @"Indicates how much the gamma should be adjusted.",
                                            Value = 0,
                                            Unit = @"%",
                                            DefaultValue = 0,
                                            MinimumValue = -100,
                                            MaximumValue = 100,
                                            IncrementValue = 1,
                                            Bindable = true,
                                        };
            // The parameters local was repointed to the gamma apply collection just above, so the
            // amount lands there.
            parameters.Add(gammaParam);
            // Adds the apply-gamma branch second.
            gammaSelection.Collections.Add(applyGammaCorrectionCollection);

            // Fourth selection.
            facilityFilter.Selections.Add(gammaSelection);

            // Description of saturation
            Selection saturationSelection = new Selection
            {
                Name = @"Saturation",
                Description = @"Adjusts color saturation levels",
            };
            // Saturation uses the identifiers NoSaturation and ApplySaturation, which lack the
            // Collection suffix used by the other features' keys.
            Collection noSaturationCollection = new Collection
            {
                Identifier = Vocabulary.NoSaturation,
                Name = @"No Saturation",
            };
            saturationSelection.Collections.Add(noSaturationCollection);
            // Saturation is off by default.
            saturationSelection.SelectedCollection = noSaturationCollection;
            Collection applySaturationCollection = new Collection
            {
                Identifier = Vocabulary.ApplySaturation,
                Name = @"Apply Saturation",
            };

            // Level of color saturation
            parameters = applySaturationCollection.Parameters;
            // Like gamma, a signed amount from -100 to 100 in steps of 1, defaulting to 0.
            Parameter colorSaturationParam = new Parameter(Vocabulary.SaturationParam, typeof(int))
            {
                Name = "Amount",
                Description = @"Color Saturation Amount",
                Value = 0,
                Unit = @"%",
                DefaultValue = 0,
                MinimumValue = -100,
                MaximumValue = 100,
                IncrementValue = 1,
                Bindable = true,
            };
            // Added through the repointed parameters local into the apply-saturation collection.
            parameters.Add(colorSaturationParam);
            // The apply branch is added second.
            saturationSelection.Collections.Add(applySaturationCollection);

            // Fifth selection.
            facilityFilter.Selections.Add(saturationSelection);

            // Description of dynamic range correction
            Selection dynamicRangeSelection = new Selection
            {
                Name = @"Dynamic Range Correction",
                Description = @"Adjusts the dynamic range, typically used when preparing content for small LCD screens.",
            };
            // Dynamic range correction uses the same two-branch layout, with an off default.
            Collection noDynamicRangeCorrectionCollection = new Collection
            {
                Identifier = Vocabulary.NoDynamicRangeCorrectionCollection,
                Name = @"No Dynamic Range Correction",
            };
            dynamicRangeSelection.Collections.Add(noDynamicRangeCorrectionCollection);
            // The default points at the off collection, which has already been added.
            dynamicRangeSelection.SelectedCollection = noDynamicRangeCorrectionCollection;
            Collection applyDynamicRangeCorrectionCollection = new Collection
            {
                Identifier = Vocabulary.ApplyDynamicRangeCorrectionCollection,
                Name = @"Apply Dynamic Range Correction",
            };

            // Level of dynamic range correction
            parameters = applyDynamicRangeCorrectionCollection.Parameters;
            // Unlike gamma and saturation, this amount is non-negative: 0 to 100 percent with a
            // default of 0.
            Parameter dynamicRangeAmountParam = new Parameter(Vocabulary.DynamicRangeAmountParam, typeof(int))
            {
                Name = "Amount",
                Description = @"Indicates how much the dynamic range should be adjusted.",
                Value = 0,
                Unit = @"%",
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 100,
                IncrementValue = 1,
                Bindable = true,
            };
            // Goes into the apply-dynamic-range collection through the repointed local.
            parameters.Add(dynamicRangeAmountParam);
            // The apply branch is added second.
            dynamicRangeSelection.Collections.Add(applyDynamicRangeCorrectionCollection);

            // Sixth selection.
            facilityFilter.Selections.Add(dynamicRangeSelection);
            
            // Description of precision dithering
            Selection ditherSelection = new Selection
            {
                Name = "Precision Dithering",
                Description = @"Enables or disables dithering of the video frames.",

            };
            // Precision dithering has an off branch and an apply branch that selects a rounding
            // mode rather than a numeric amount.
            Collection noDitheringCollection = new Collection
            {
                Identifier = Vocabulary.NoPrecisionDitheringCollection,
                Name = @"No Precision Dithering",
            };
            ditherSelection.Collections.Add(noDitheringCollection);
            // Dithering is off by default, and the default is set before the apply branch is
            // added.
            ditherSelection.SelectedCollection = noDitheringCollection;

            // The apply-dithering collection will hold only the rounding mode parameter.
            Collection applyDitheringCollection = new Collection
            {
                Identifier = Vocabulary.ApplyPrecisionDitheringCollection,
                Name = @"Apply Precision Dithering",
            };

            // Rounding mode param
            Parameter roundingModeParam = new Parameter(Vocabulary.RoundingModeParam, typeof(string)) {
                Name = "Rounding Mode",
                Description = @"Rounding mode of formatter",
                Bindable = true,                
            };
            // Loads the RoundingModeOptions names with Normal as the default. Bindable comes only
            // from the initializer, with no separate assignment afterwards.
            AddEnumParameterValues(roundingModeParam, typeof(RoundingModeOptions), RoundingModeOptions.Normal, false, false);
            applyDitheringCollection.Parameters.Add(roundingModeParam);
            
            // The apply branch is added after its parameter is in place.
            ditherSelection.Collections.Add(applyDitheringCollection);

            // Seventh and last selection; the filter has no direct Parameters, only these
            // selections.
            facilityFilter.Selections.Add(ditherSelection);
            // Each call builds all seven selections and their collections anew.
            return facilityFilter;
        }

        /// <summary>
        /// Creates the video processing library filter which allows users to set the underlying library used by the other filters.
        /// </summary>
        protected static Filter CreateVplFilter(int order)
        {
            // A Filter with no parameters or selections of its own until AddProcessorParameter
            // attaches the library choice.
            Filter facilityVplFilter = new Filter
                                           {
                                               Essence = EssenceType.Image,
                                               Name = "Video Processing Library",
                                               Description = @"Controls which video processing library is used to process the video.",
                                               Identifier = Vocabulary.VideoProcessingLibraryIdentifier,
                                               Order = order,
                                           };

            // Delegates the processor parameter to the shared helper, passing Guid.Empty,
            // VplProcessor.Multicore and false. Multicore is the processor value given for this
            // filter.
            AddProcessorParameter(facilityVplFilter, Guid.Empty, VplProcessor.Multicore, false);

            // Returns the filter exactly as modified by the helper.
            return facilityVplFilter;
        }

        /// <summary>
        /// Creates the filter used to resize the video.
        /// </summary>
        /// <param name="order">The order to put the filter in relative to its peers.</param>
        /// <returns>The created filter.</returns>
        protected static Filter CreateResizingFilter(int order)
        {
            // Forwards to the two-argument overload with the flag set to true, so every caller of
            // this form gets the same variant.
            return CreateResizingFilter(order, true);
        }
        
        /// <summary>
        /// Create the filter used to change the aspect ratio of the video being encoded by the X264 algorithm.
        /// </summary>
        /// <param name="order">The order to put this filter in, relative to its peers</param>
        /// <returns>The newly created aspect ratio filter.</returns>
        protected static Filter CreateAspectRatioFilter(int order)
        {
            // Builds an aspect-ratio filter with a single selection that offers either a named
            // display aspect ratio or explicit sample-aspect-ratio terms.
            Filter avcAspectRatioFilter = new Filter
                                              {
                                                  Essence = EssenceType.Image,
                                                  Name = "Aspect Ratio Settings",
                                                  Description = @"Sets the Aspect Ratio.",
                                                  Identifier = Vocabulary.AspectRatioFilterIdentifier,
                                                  Order = order,
                                              };

            // Aspect ratio parameters
            Selection aspectRatioSelection = new Selection
                                                 {
                                                     Name = @"Aspect Ratio",
                                                     Description = @"Sets the display/pixel aspect ratio which is encoded in the X264 bitstream."
                                                 };
            // This branch is the first in the selection and also the default.
            Collection displayAspectRatioCollection = new Collection
            {
                Identifier = Vocabulary.AspectRatioDisplayCollection,
                Name = "Display Aspect Ratio"
            };
            // A string parameter whose allowed values come from the AspectRatio enum on the next
            // line.
            Parameter aspectRatio = new Parameter(Vocabulary.AspectRatio, typeof(string))
            {
                Name = "Aspect Ratio",
            };
            // AsEncoded is the default value. Unlike the matching parameter in
            // CreateAspectRatioParam, this one is not marked Bindable.
            AddEnumParameterValues(aspectRatio, typeof(AspectRatio), AspectRatio.AsEncoded, false, false);
            // The display collection holds only this one parameter.
            displayAspectRatioCollection.Parameters.Add(aspectRatio);

            // Sample aspect ratio
            aspectRatioSelection.Collections.Add(displayAspectRatioCollection);

            // The second branch expresses the ratio as separate integer width and height terms.
            Collection sampleAspectRatioCollection = new Collection
            {
                Identifier = Vocabulary.AspectRatioSampleCollection,
                Name = @"Sample Aspect Ratio",
            };
            // The parameters local is a reference to this collection's Parameters, so adding to it
            // fills the collection directly.
            ObservableCollection<Parameter> parameters = sampleAspectRatioCollection.Parameters;
            // Width term from 1 to 1000 with a default of 1. The minimum of 1 keeps the term
            // positive, so the smallest ratio either way is 1:1000 or 1000:1.
            Parameter sarWidthParam = new Parameter(Vocabulary.SampleAspectRatioWidth, typeof(int))
            {
                Name = @"SAR Width",
                Description = @"Sample Aspect Ratio width.",
                Unit = @"pixels",
                Value = 1,
                DefaultValue = 1,
                MinimumValue = 1,
                MaximumValue = 1000,
                IncrementValue = 1,
                Bindable = true

            };
            // Width is added before height, so the pair reads width then height.
            parameters.Add(sarWidthParam);
            // Height term with the same 1 to 1000 bounds. With the default width of 1 the ratio is
            // 1:1; setting width 4 and height 3 would give 4:3.
            Parameter sarHeightParameter = new Parameter(Vocabulary.SampleAspectRatioHeight, typeof(int))
            {
                Name = @"SAR Height",
                Description = @"Sample Aspect Ratio height.",
                Unit = @"pixels",
                Value = 1,
                DefaultValue = 1,
                MinimumValue = 1,
                MaximumValue = 1000,
                IncrementValue = 1,
                Bindable = true

            };
            // Completes the sample-aspect-ratio collection with its second parameter.
            parameters.Add(sarHeightParameter);

            // Added second, after the display branch.
            aspectRatioSelection.Collections.Add(sampleAspectRatioCollection);

            // Display aspect ratio is selected by default
            aspectRatioSelection.SelectedCollection = displayAspectRatioCollection;

            // Add the selection to the filter
            avcAspectRatioFilter.Selections.Add(aspectRatioSelection);
            // The filter carries one selection and no direct parameters.
            return avcAspectRatioFilter;
        }

        /// <summary>
        /// Create aspect ratio parameter for facility attribute
        /// </summary>
        /// <returns>The newly created aspect ratio parameter selection.</returns>
        protected static Selection CreateAspectRatioParam()
        {
            // Aspect ratio parameters
            Selection aspectRatioSelection = new Selection
            {
                Name = @"Aspect Ratio",
                Description = @"Sets the display/pixel aspect ratio which is encoded in the X264 bitstream."
            };
            // Builds the same two-branch aspect ratio selection as CreateAspectRatioFilter, but
            // returns the Selection itself so a caller can attach it where it chooses instead of
            // inside a new filter.
            Collection displayAspectRatioCollection = new Collection
            {
                Identifier = Vocabulary.AspectRatioDisplayCollection,
                Name = "Display Aspect Ratio"
            };
            // A string parameter filled from the AspectRatio enum on the next line.
            Parameter aspectRatio = new Parameter(Vocabulary.AspectRatio, typeof(string))
            {
                Name = "Aspect Ratio"
            };
            // AsEncoded is the default again, but Bindable is set to true afterwards, which
            // differs from the parameter built inside CreateAspectRatioFilter.
            AddEnumParameterValues(aspectRatio, typeof(AspectRatio), AspectRatio.AsEncoded, false, false);
            aspectRatio.Bindable = true;
            // The display collection again holds this single parameter.
            displayAspectRatioCollection.Parameters.Add(aspectRatio);

            // Sample aspect ratio
            aspectRatioSelection.Collections.Add(displayAspectRatioCollection);

            // The sample-aspect-ratio branch mirrors the filter version with the same identifiers.
            Collection sampleAspectRatioCollection = new Collection
            {
                Identifier = Vocabulary.AspectRatioSampleCollection,
                Name = @"Sample Aspect Ratio",
            };
            // Reference to the collection's Parameters, so adding to it fills the collection
            // directly.
            ObservableCollection<Parameter> parameters = sampleAspectRatioCollection.Parameters;
            // Same 1 to 1000 bounds and default of 1 as the filter version.
            Parameter sarWidthParam = new Parameter(Vocabulary.SampleAspectRatioWidth, typeof(int))
            {
                Name = @"SAR Width",
                Description = @"Sample Aspect Ratio width.",
                Unit = @"pixels",
                Value = 1,
                DefaultValue = 1,
                MinimumValue = 1,
                MaximumValue = 1000,
                IncrementValue = 1,
                Bindable = true

            };
            // Width is added first.
            parameters.Add(sarWidthParam);
            // Height term, also defaulting to 1, so the untouched sample ratio is 1:1.
            Parameter sarHeightParameter = new Parameter(Vocabulary.SampleAspectRatioHeight, typeof(int))
            {
                Name = @"SAR Height",
                Description = @"Sample Aspect Ratio height.",
                Unit = @"pixels",
                Value = 1,
                DefaultValue = 1,
                MinimumValue = 1,
                MaximumValue = 1000,
                IncrementValue = 1,
                Bindable = true

            };
            // Height is added second.
            parameters.Add(sarHeightParameter);

            // Added after the display branch, so display stays first.
            aspectRatioSelection.Collections.Add(sampleAspectRatioCollection);
            // Display aspect ratio is the default branch, matching CreateAspectRatioFilter.
            aspectRatioSelection.SelectedCollection = displayAspectRatioCollection;
            // A new selection is built on each call, so attaching the result in more than one
            // place requires calling this method again.
            return aspectRatioSelection;
        }
    }
}
