/*
 * Builds the option schema that a transcoder component or codec exposes for x265 and NVIDIA
 * encoding. Each method creates a Category or Selection and fills it with Parameter objects that
 * carry names, descriptions, defaults, ranges and editor hints, then appends them to the
 * component's or codec's collections. Parameters join a category only by copying its Identifier
 * into their Category property, so each category is created before its parameters. Enumerated
 * choices are filled in by AddEnumParameterValues, which is given an enum type and a default
 * member. The two x265 category methods take an order value for their category, while the NVIDIA
 * methods leave Order unset.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder
{
    public partial class Capability
    {
        /// <summary>
        /// Adds the "Frame Type" category at the given order, then appends parameters in sequence,
        /// each tagged with this category's Identifier: GOP interval limits, open GOP, scene-cut
        /// threshold, B-frame settings, reference count, a manual IDR insertion file and
        /// colour-signalling enumerations.
        /// </summary>
        protected static void AddX265FrameTypeCategory(Component transcoder, int order)
        {
            // frame type
            var frameTypeCategory = new Category(new Guid("{39BEBDCF-4581-4991-92B6-DA9D67C2F143}"))
            {
                Name = "Frame Type",
                Order = order,
                Description = "Adjusts frame parameters"
            };

            // The category is added before its parameters, which refer to it only by Identifier
            // and not by object.
            transcoder.Categories.Add(frameTypeCategory);

            // The minimum of -1 lets this interval go below 1, unlike the fixed-interval parameter
            // whose minimum is 1. The default and starting value are both 250 frames, and the
            // parameter starts enabled but can be disabled.
            var keyFrameInt = new Parameter("Max IDR-frame Interval (GOP length)", Vocabulary.X265KeyFrameInt, typeof(int))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Sets the maximum interval between IDR-frames (--keyint).",
                Value = 250,
                DefaultValue = 250,
                MinimumValue = -1,
                MaximumValue = 1000,
                IncrementValue = 1,
                Bindable = true,
                Unit = "frames",
                IsDisableable = true,
                Enabled = true
            };
            transcoder.Parameters.Add(keyFrameInt);
            // The keyFrameInt local is reused here. The earlier Parameter was already added to
            // transcoder.Parameters, so reassigning the local leaves that entry in place. This
            // fixed-interval variant starts disabled, while the maximum-interval one starts
            // enabled.
            keyFrameInt = new Parameter("Fixed IDR-frame Interval (GOP length)", Vocabulary.X265FixedKeyFrameInt, typeof(int))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Sets fixed interval between IDR-frames.",
                Value = 250,
                DefaultValue = 250,
                MinimumValue = 1,
                MaximumValue = 1000,
                IncrementValue = 1,
                IsDisableable = true,
                Bindable = true,
                Unit = "frames",
                Enabled = false
            };
            transcoder.Parameters.Add(keyFrameInt);
            // Built through the identifier, type and flag constructor, so Name is set in the
            // initializer instead of being passed to the constructor.
            var openGop = new Parameter(Vocabulary.X265OpenGop, typeof(bool), false)
            {
                Name = "Open GOP",
                Category = frameTypeCategory.Identifier,
                Description = "Uses I-frames instead of IDR-frames at --keyint intervals and flags them as recovery points (--open-gop).",
                Value = false,
                DefaultValue = false,
                Bindable = true
            };
            transcoder.Parameters.Add(openGop);

            // Range 1 to 100 with a default of 40; it is disableable and enabled at start.
            var sceneCut = new Parameter("Scene Detection Threshold", Vocabulary.X265SceneCutThreshold, typeof(int))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Sets the threshold for I-frame detection (--scenecut). X265 calculates a metric for every frame to estimate how different it is from the previous frame.  If the difference metric is lower than this threshold, a 'scenecut' is detected.",
                IsDisableable = true,
                Enabled = true,
                Value = 40,
                DefaultValue = 40,
                MinimumValue = 1,
                MaximumValue = 100,
                IncrementValue = 1,
                Bindable = true
            };
            transcoder.Parameters.Add(sceneCut);

            // Slider editor over 0 to 16, so 0 is a valid setting; the default is 3.
            var bFrames = new Parameter("Maximum B-frames", Vocabulary.X265BFrames, typeof(int))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Sets the maximum number of consecutive B-frames (--bframes).",
                Value = 3,
                DefaultValue = 3,
                MinimumValue = 0,
                MaximumValue = 16,
                IncrementValue = 1,
                Editor = EditorType.Slider,
                Bindable = true
            };
            transcoder.Parameters.Add(bFrames);

            // Typed string, so its allowed values come from the enum passed below rather than from
            // a numeric range, and no minimum or maximum is set.
            var bAdapt = new Parameter("Adaptive B-frame scheduling", Vocabulary.X265BAdapt, typeof(string))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Selects the adaptive B-frame placement algorithm (--b-adapt).",
                Bindable = true,
            };
            // The X265BAdapt enum supplies the choices, with Full passed as the default. The
            // parameter is added to the component only after its values are filled in.
            AddEnumParameterValues(bAdapt, typeof(X265BAdapt), X265BAdapt.Full, false, false);
            transcoder.Parameters.Add(bAdapt);

            var bPyramid = new Parameter("B-frame Reference Pyramid", Vocabulary.X265BPyramid, typeof(string))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Allows the use of B-frames as references for other frames (--b-pyramid).",
                Bindable = true
            };
            // Same pattern, with X265BPyramid.Enabled as the default.
            AddEnumParameterValues(bPyramid, typeof(X265BPyramid), X265BPyramid.Enabled, false, false);
            transcoder.Parameters.Add(bPyramid);

            // Slider over 0 to 10 with a default of 3, the same default as the maximum B-frames.
            var referenceFrames = new Parameter("Reference Frames", Vocabulary.X265ReferenceFrames, typeof(int))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Sets the maximum number of frames that can be used as references (--ref).",
                Value = 3,
                DefaultValue = 3,
                MinimumValue = 0,
                MaximumValue = 10,
                IncrementValue = 1,
                Editor = EditorType.Slider,
                Bindable = true
            };
            transcoder.Parameters.Add(referenceFrames);

            // Takes a Uri. The editor filter "All files(*.*)|*.*" follows the description|pattern
            // pair form of Windows file dialogs, so any file can be picked. It starts disabled and
            // is disableable, so no path is active by default.
            transcoder.Parameters.Add(new Parameter(Vocabulary.FrameTypesPath, typeof(Uri), true)
            {
                Name = "IDR-Frame Insertion CML Path",
                Description = "Path to the CML file containing manual IDR-frame insertion positions",
                Editor = EditorType.File,
                EditorDetail = "All files(*.*)|*.*",
                Bindable = true,
                Enabled = false,
                IsDisableable = true,
                Category = frameTypeCategory.Identifier
            });

            // This and the three colour-signalling parameters that follow all pass their enum's
            // Undef member as the default.
            var videoFormat = new Parameter("Video Format", Vocabulary.X265VideoFormat, typeof(string))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Indicates what the video was before encoding/digitizing (--videoformat).",
                Bindable = true,
            };
            AddEnumParameterValues(videoFormat, typeof(X265VideoFormat), X265VideoFormat.Undef, false, false);
            transcoder.Parameters.Add(videoFormat);

            var colorPrimaries = new Parameter("Color Primaries", Vocabulary.X265ColorPrimaries, typeof(string))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Specifies color primaries for converting to RGB (--colorprim).",
                Bindable = true,
            };
            AddEnumParameterValues(colorPrimaries, typeof(X265ColorPrimaries), X265ColorPrimaries.Undef, false, false);
            transcoder.Parameters.Add(colorPrimaries);

            var transferCharacteristics = new Parameter("Transfer Characteristics", Vocabulary.X265TransferCharacteristics, typeof(string))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Specifies the opto-electronic transfer characteristics to use. (Sets the gamma curve to use for correction.) (--transfer).",
                Bindable = true,
            };
            AddEnumParameterValues(transferCharacteristics, typeof(X265TransferCharacteristics), X265TransferCharacteristics.Undef, false, false);
            transcoder.Parameters.Add(transferCharacteristics);

            // Reuses the X265TransferCharacteristics enum under a different vocabulary identifier,
            // so it offers the same choices as the transfer parameter above. Unlike that
            // parameter, this one is disableable and starts disabled.
            var alternativeTransferCharacteristics = new Parameter("Alternative/preferred Transfer Characteristics", Vocabulary.AlternativeTransferCharacteristics, typeof(string))
            {
                Category = frameTypeCategory.Identifier,
                Description = "When enabled adds SEI specifying the alternative/preferred opto-electronic transfer characteristics.",
                Bindable = true,
                IsDisableable = true,
                Enabled = false,
            };
            AddEnumParameterValues(alternativeTransferCharacteristics, typeof(X265TransferCharacteristics), X265TransferCharacteristics.Undef, false, false);
            transcoder.Parameters.Add(alternativeTransferCharacteristics);

            var colorMatrix = new Parameter("Color matrix", Vocabulary.X265ColorMatrix, typeof(string))
            {
                Category = frameTypeCategory.Identifier,
                Description = "Set the matrix coefficients used in deriving the luma and chroma from the RGB primaries (--colormatrix).",
                Bindable = true,
            };
            AddEnumParameterValues(colorMatrix, typeof(X265ColorMatrix), X265ColorMatrix.Undef, false, false);
            transcoder.Parameters.Add(colorMatrix);
        }

        /// <summary>
        /// Adds the "Resolution" category at the given order with width, height and frame rate,
        /// then an aspect-ratio parameter from CreateAspectRatioParam. A processor parameter is
        /// added only when processorSelectionEnabled is true.
        /// </summary>
        protected static void AddX265ResolutionCategory(Component transcoder, bool processorSelectionEnabled, int order )
        {
            // Uses the same GUID and summary string as AddNVidiaResolutionCategory, so both
            // methods produce a category with the same Identifier; only this one sets Order. The
            // summary holds two braced GUIDs joined by "by".
            var resolutionCategory = new Category(new Guid("2E38242B-414C-4508-95E8-146B501A80B0"))
            {
                Name = "Resolution",
                Order = order,
                Summary = "{322B5C3F-8F87-45AF-B95F-D06EC16C5B2A} by {8033FFA8-091E-48FD-B10F-C44E180FBAED}"
            };
            transcoder.Categories.Add(resolutionCategory);

            // The increment of 2, together with an even minimum, maximum and default, means
            // stepping from any of them lands only on even widths, such as 1920, 1922 and so on up
            // to 4096.
            var width = new Parameter(Vocabulary.Width, typeof(int), true)
            {
                Category = resolutionCategory.Identifier,
                Name = "Width",
                Description = "Sets the width of the encoded image.",
                Unit = "pixels",
                Value = 1920,
                DefaultValue = 1920,
                MinimumValue = 60,
                MaximumValue = 4096,
                IncrementValue = 2
            };
            transcoder.Parameters.Add(width);

            // Same even-step rule as width, over 40 to 2160 with a default of 1080.
            var height = new Parameter(Vocabulary.Height, typeof(int), true)
            {
                Category = resolutionCategory.Identifier,
                Name = "Height",
                Description = "Sets the height of the encoded image.",
                Unit = "pixels",
                Value = 1080,
                DefaultValue = 1080,
                MinimumValue = 40,
                MaximumValue = 2160,
                IncrementValue = 2
            };
            transcoder.Parameters.Add(height);

            // Exclusive and disableable. Per its description, disabling it falls back to the
            // source frame rate.
            var frameRate = new Parameter(Vocabulary.BindableFrameRate, typeof(double), true)
            {
                Category = resolutionCategory.Identifier,
                Name = "Frame Rate",
                Description = "The number of frames displayed per second.  Disable to use source frame rate.",
                Value = 29.97,
                DefaultValue = 29.97,
                Unit = "fps",
                IsExclusive = true,
                IsDisableable = true,
                Enabled = true
            };
            // Copies entries from the shared BindableFrameRates array as optional values, but only
            // those strictly above 5, so a rate of exactly 5 or below is skipped. The NVIDIA
            // variant adds every entry without this filter.
            for (int i = 0; i < BindableFrameRates.Length; i++)
            {
                double rate = BindableFrameRates[i];
                if (rate > 5)
                    frameRate.AddOptionalValue(rate);
            }
            transcoder.Parameters.Add(frameRate);

            // The aspect-ratio parameter comes pre-built from CreateAspectRatioParam. Its Category
            // is set here before it is added, and it goes to ParameterSelections rather than
            // Parameters.
            var parameter = CreateAspectRatioParam();
            parameter.Category = resolutionCategory.Identifier;
            transcoder.ParameterSelections.Add(parameter);

            // The processor parameter is attached to this category's Identifier, with
            // VplProcessor.Multicore and false passed in. When the flag is false, no processor
            // parameter is added.
            if (processorSelectionEnabled)
                AddProcessorParameter(transcoder, resolutionCategory.Identifier, VplProcessor.Multicore, false);
        }

        /// <summary>
        /// Builds one "Rate Control" Selection holding four Collections, in order: constant
        /// quantizer, constant rate factor, average bit rate and constant bit rate. The Selection
        /// goes to the codec's Selections, not to a component. Parameters here belong to their
        /// collection and set no Category.
        /// </summary>
        protected static void AddX265RateControlSelection(Codec codec)
        {
            var rateControl = new Selection
            {
                Name = "Rate Control",
                Description = "Selects the rate control method."
            };

            // Each collection is told apart by its Vocabulary identifier, and its parameters are
            // added before the collection joins the selection.
            var constantQuantizerCollection = new Collection
            {
                Name = "Constant Quantizer",
                Identifier = Vocabulary.X265ConstantQuantizerCollection
            };
            // Integer quantizer over 0 to 51, with a default of 32.
            var quantizer = new Parameter("Quantizer", Vocabulary.X265Quantizer, typeof(int))
            {
                Description = "Sets the quantizer.",
                Value = 32,
                DefaultValue = 32,
                MinimumValue = 0,
                MaximumValue = 51,
                IncrementValue = 1,
                Bindable = true
            };
            constantQuantizerCollection.Parameters.Add(quantizer);
            rateControl.Collections.Add(constantQuantizerCollection);

            var constantRateFactorCollection = new Collection
            {
                Name = "Constant Rate Factor",
                Identifier = Vocabulary.X265ConstantRateFactorCollection
            };
            // Typed double over 0.0 to 51.0 with a default of 28.0. Although its step is 1.0, the
            // double type can hold fractional values such as 28.5.
            var rateFactor = new Parameter("Rate Factor", Vocabulary.X265RateFactor, typeof(double))
            {
                Description = "Sets the rate factor.",
                Value = 28.0,
                DefaultValue = 28.0,
                MinimumValue = 0.0,
                MaximumValue = 51.0,
                IncrementValue = 1.0,
                Bindable = true
            };
            constantRateFactorCollection.Parameters.Add(rateFactor);
            rateControl.Collections.Add(constantRateFactorCollection);

            var averageBitRateCollection = new Collection
            {
                Name = "Average Bit Rate",
                Identifier = Vocabulary.X265AverageBitRateCollection
            };
            // Uses the shared Vocabulary.Bitrate identifier. The constant bit rate collection
            // below holds a separate Parameter with the same identifier and the same 24 to 60000
            // kbps range, so each collection keeps its own bitrate value.
            var averageBitRate = new Parameter(Vocabulary.Bitrate, typeof(int), true)
            {
                Name = "Target Bit Rate",
                Description = "Sets the target bit rate for this stream when using Average Bit Rate (ABR) mode (--bitrate)",
                Value = 9000,
                DefaultValue = 9000,
                Unit = "kbps",
                MinimumValue = 24,
                MaximumValue = 60000,
                IncrementValue = 1
            };
            averageBitRateCollection.Parameters.Add(averageBitRate);

            // VBV maximum rate and buffer size both default to 9000 and range from 0 to 50000.
            // Neither sets an IncrementValue, unlike the bitrate parameter.
            var vbvMaximumRate = new Parameter("VBV Maximum Rate", Vocabulary.X265VBVMaximumRate, typeof(int))
            {
                Description = "Sets the maximum rate the VBV buffer should be assumed to refill at (--vbv-maxrate).",
                Value = 9000,
                DefaultValue = 9000,
                Unit = "kbps",
                MinimumValue = 0,
                MaximumValue = 50000,
                Bindable = true
            };
            averageBitRateCollection.Parameters.Add(vbvMaximumRate);

            var vbvBufferSize = new Parameter("VBV Buffer Size", Vocabulary.X265VBVBufferSize, typeof(int))
            {
                Description = "Sets the size of the VBV buffer (--vbv-bufsize).",
                Value = 9000,
                DefaultValue = 9000,
                Unit = "kbit",
                MinimumValue = 0,
                MaximumValue = 50000,
                Bindable = true
            };
            averageBitRateCollection.Parameters.Add(vbvBufferSize);

            // Its unit is percent, with a range of 0 to 99. Read that way, the default 90 of the
            // default 9000 kbit buffer is 8100 kbit.
            var vbvInitialFill = new Parameter("VBV Initial Fill", Vocabulary.X265VBVInitialFill, typeof(int))
            {
                Description = "Sets how full the VBV Buffer must be before playback starts (--vbv-init).  Initial fill is  vbv-init * vbv-bufsize.",
                Value = 90,
                Unit = "%",
                DefaultValue = 90,
                MinimumValue = 0,
                MaximumValue = 99,
                Bindable = true
            };
            averageBitRateCollection.Parameters.Add(vbvInitialFill);

            // The ABR and CBR collections each get their own HRD Parameter instance under the same
            // X265HRDCompliance identifier, both defaulting to true.
            var hrdCompliance = new Parameter(Vocabulary.X265HRDCompliance, typeof(bool), true)
            {
                Name = "HRD Compliance",
                Description = "Enables/disables the signaling of HRD parameters to the decoder (--hrd, --no-hrd)",
                Value = true,
                DefaultValue = true
            };
            averageBitRateCollection.Parameters.Add(hrdCompliance);

            rateControl.Collections.Add(averageBitRateCollection);
            // Average Bit Rate becomes the selected collection after it has been added to
            // Collections. The constant bit rate collection added later does not change the
            // selection.
            rateControl.SelectedCollection = averageBitRateCollection;

            var constantBitRateCollection = new Collection
            {
                Name = "Constant Bit Rate",
                Identifier = Vocabulary.X265ConstantBitRateCollection,
                Description = "Parameterizes the Average Bitrate mode in order to achieve a constant bit rate."
            };
            var constantBitRate = new Parameter(Vocabulary.Bitrate, typeof(int), true)
            {
                Name = "Bit Rate",
                Description = "Sets the bit rate for this stream (--bitrate).",
                Value = 9000,
                DefaultValue = 9000,
                Unit = "kbps",
                MinimumValue = 24,
                MaximumValue = 60000,
                IncrementValue = 1
            };
            constantBitRateCollection.Parameters.Add(constantBitRate);

            // Per its description, the default 1.0 s at the default 9000 kbps gives a 9000 kbit
            // window, the same figure as the ABR collection's default VBV buffer size. Steps of
            // 0.25 s run from 0.25 to 10.0.
            var bufferDelay = new Parameter(Vocabulary.X265BufferDelay, typeof(double), true)
            {
                Name = "Buffer Delay",
                Description = "Modifies the VBV buffer for an equivalent window size (i.e. the VBV buffer will be the same as the bitrate for a 1 second window).",
                Value = 1.0,
                DefaultValue = 1.0,
                Unit = "s",
                MinimumValue = 0.25,
                MaximumValue = 10.0,
                IncrementValue = 0.25
            };
            constantBitRateCollection.Parameters.Add(bufferDelay);

            var hrdComplianceCbr = new Parameter(Vocabulary.X265HRDCompliance, typeof(bool), true)
            {
                Name = "HRD Compliance",
                Description = "Enables/disables the signaling of HRD parameters to the decoder (--hrd, --no-hrd)",
                Value = true,
                DefaultValue = true
            };
            constantBitRateCollection.Parameters.Add(hrdComplianceCbr);

            rateControl.Collections.Add(constantBitRateCollection);

            // The selection is attached only after all four collections are filled.
            codec.Selections.Add(rateControl);
        }

        
        /// <summary>
        /// Adds an unordered "Resolution" category for NVIDIA with width, height, frame rate, a
        /// target bit rate and an enum-based aspect ratio. All are tagged with the same category
        /// Identifier as the x265 resolution category.
        /// </summary>
        public static void AddNVidiaResolutionCategory(Component transcoder)
        {
            var resolutionCategory = new Category(new Guid("2E38242B-414C-4508-95E8-146B501A80B0"))
            {
                Name = "Resolution",
                Summary = "{322B5C3F-8F87-45AF-B95F-D06EC16C5B2A} by {8033FFA8-091E-48FD-B10F-C44E180FBAED}"
            };
            transcoder.Categories.Add(resolutionCategory);

            var width = new Parameter(Vocabulary.Width, typeof(int), true)
            {
                Category = resolutionCategory.Identifier,
                Name = "Width",
                Description = "Sets the width of the encoded image.",
                Unit = "pixels",
                Value = 1920,
                DefaultValue = 1920,
                MinimumValue = 60,
                MaximumValue = 4096,
                IncrementValue = 2
            };
            transcoder.Parameters.Add(width);

            var height = new Parameter(Vocabulary.Height, typeof(int), true)
            {
                Category = resolutionCategory.Identifier,
                Name = "Height",
                Description = "Sets the height of the encoded image.",
                Unit = "pixels",
                Value = 1080,
                DefaultValue = 1080,
                MinimumValue = 40,
                MaximumValue = 2160,
                IncrementValue = 2
            };
            transcoder.Parameters.Add(height);

            // Same frame-rate setup as the x265 method, including the 29.97 default.
            var frameRate = new Parameter(Vocabulary.BindableFrameRate, typeof(double), true)
            {
                Category = resolutionCategory.Identifier,
                Name = "Frame Rate",
                Description = "The number of frames displayed per second.  Disable to use source frame rate.",
                Value = 29.97,
                DefaultValue = 29.97,
                Unit = "fps",
                IsExclusive = true,
                IsDisableable = true,
                Enabled = true
            };
            // Every entry of BindableFrameRates becomes an optional value here, with no lower
            // cutoff.
            for (int i = 0; i < BindableFrameRates.Length; i++)
                frameRate.AddOptionalValue(BindableFrameRates[i]);
            transcoder.Parameters.Add(frameRate);

            // For NVIDIA, the bit rate sits in the resolution category, with a range of 100 to
            // 300000 kbps, wider than the x265 range of 24 to 60000.
            var bitrate = new Parameter(Vocabulary.Bitrate, typeof(int), true)
            {
                Category = resolutionCategory.Identifier,
                Name = "Bit Rate",
                Description = "Sets the target bit rate for this stream.",
                Unit = "kbps",
                Value = 9000,
                DefaultValue = 9000,
                MinimumValue = 100,
                MaximumValue = 300000,
                IncrementValue = 1
            };
            transcoder.Parameters.Add(bitrate);

            // Built inline from the AspectRatio enum with AsEncoded as the default and added to
            // Parameters. The x265 method instead takes a pre-built parameter from
            // CreateAspectRatioParam and adds it to ParameterSelections.
            var aspectRatio = new Parameter("Aspect Ratio", Vocabulary.AspectRatio, typeof(string))
            {
                Category = resolutionCategory.Identifier,
                Description = "Sets the screen/pixel aspect ratio which is encoded in the H264 bitstream.",
                Bindable = true
            };
            AddEnumParameterValues(aspectRatio, typeof(AspectRatio), AspectRatio.AsEncoded, false, false);
            transcoder.Parameters.Add(aspectRatio);
        }
      
        /// <summary>
        /// Adds an HEVC "Codec Configuration" category with profile, motion-vector precision, GOP
        /// length and rate control, all bindable. It shares its category GUID and name with
        /// AddNVidiaCodecCategory.
        /// </summary>
        public static void AddNVidiaHevcCodecCategory(Component transcoder)
        {
            //restructure the category for hevc that supports new parameters
            // codec
            var codecCategory = new Category(new Guid("B024E3CC-3A19-4199-A70F-13A1F250BA8F"))
            {
                Name = "Codec Configuration",
                Summary = "Edits the Codec configuration settings."
            };

            transcoder.Categories.Add(codecCategory);

            var profile = new Parameter("Profile", Vocabulary.EncoderProfile, typeof(string))
            {
                Category = codecCategory.Identifier,            // categorie attached to parameter
                Description = "Sets the encoder profile type.",
                Bindable = true
            };
            // NvidiaHevcProfiles.Main is passed as the default profile.
            AddEnumParameterValues(profile, typeof(NvidiaHevcProfiles), NvidiaHevcProfiles.Main, false, false);
            transcoder.Parameters.Add(profile);

            var motionVectorPrecision = new Parameter("Motion Vector Precision", Vocabulary.MVPrecision, typeof(string))
            {
                Category = codecCategory.Identifier,
                Description = "Sets the motion vector precision",
                Bindable = true
            };
            AddEnumParameterValues(motionVectorPrecision, typeof(MVPrecision), MVPrecision.FULLPXL, false, false);//set default to NV_ENC_MV_PRECISION_FULL_PEL
            transcoder.Parameters.Add(motionVectorPrecision);

            // GOP length ranges from 0 to 1024 with a default of 15. The Unit field carries the
            // text "Max value = 1024", which repeats MaximumValue.
            var gopLength = new Parameter("GOP Length", Vocabulary.GopLength, typeof(int))
            {
                Category = codecCategory.Identifier,
                Description = "Sets the GOP length.",
                Value = 15,
                Unit = "Max value = 1024",//required in SOA for parameters with integer values
                DefaultValue = 15,
                MinimumValue = 0,
                MaximumValue = 1024,
                IncrementValue = 1,
                Bindable = true
            };
            transcoder.Parameters.Add(gopLength);

            var rateControlParameter = new Parameter("Bitrate Control", Vocabulary.RateControl, typeof(string))
            {
                Category = codecCategory.Identifier,
                Description = "Sets the bitrate control option.",
                Bindable = true
            };
            // The default rate-control choice is NvencRateControlMethod.NV_ENC_PARAMS_RC_VBR, from
            // a different enum than the RateControlMethod used by the non-HEVC method.
            AddEnumParameterValues(rateControlParameter, typeof(NvencRateControlMethod), NvencRateControlMethod.NV_ENC_PARAMS_RC_VBR, false, false);
            transcoder.Parameters.Add(rateControlParameter);

        }

        /// <summary>
        /// Adds the non-HEVC "Codec Configuration" category with profile, GOP length and rate
        /// control. Unlike the HEVC method, it adds no motion-vector precision and sets Bindable on
        /// none of its parameters.
        /// </summary>
        public static void AddNVidiaCodecCategory(Component transcoder)
        {
            // codec
            var codecCategory = new Category(new Guid("B024E3CC-3A19-4199-A70F-13A1F250BA8F"))
            {
                Name = "Codec Configuration",
                Summary = "Edits the Codec configuration settings."
            };

            transcoder.Categories.Add(codecCategory);

            var profile = new Parameter("Profile", Vocabulary.EncoderProfile, typeof(string))
            {
                Category = codecCategory.Identifier,            // categorie attached to parameter
                Description = "Sets the encoder profile type.",
            };
            // EncoderProfile.BASELINE is the default here, drawn from a different enum than the
            // HEVC profiles.
            AddEnumParameterValues(profile, typeof(EncoderProfile), EncoderProfile.BASELINE, false, false);
            transcoder.Parameters.Add(profile);

            // Same GOP range, default and Unit text as the HEVC method, but without Bindable.
            var gopLength = new Parameter("GOP Length", Vocabulary.GopLength, typeof(int))
            {
                Category = codecCategory.Identifier,
                Description = "Sets the GOP length.",
                Value = 15,
                Unit = "Max value = 1024",//required in SOA for parameters with integer values
                DefaultValue = 15,
                MinimumValue = 0,
                MaximumValue = 1024,
                IncrementValue = 1
            };
            transcoder.Parameters.Add(gopLength);

            var rateControlParameter = new Parameter("Bitrate Control", Vocabulary.RateControl, typeof(string))
            {
                Category = codecCategory.Identifier,
                Description = "Sets the bitrate control option.",
            };
            // RateControlMethod.CONSTANTBITRATE is passed as the default choice, unlike the VBR
            // default of the HEVC method.
            AddEnumParameterValues(rateControlParameter, typeof(RateControlMethod), RateControlMethod.CONSTANTBITRATE, false, false);
            transcoder.Parameters.Add(rateControlParameter);

        }
    }
}
