/*
 * Builds the parameter vocabulary for encoder settings. Each protected static helper creates
 * Soa.Vocabulary parameters with names, units, starting values and limits, and appends them to a
 * collection, codec or component the caller supplies. The VP9 and x264 rate-control helpers place
 * mutually exclusive modes as separate collections inside one Selection and mark the
 * average-bit-rate collection as the chosen one. The category helpers create a category with a
 * fixed GUID and a caller-given order, register it, then tag every parameter they add with its
 * identifier. The HDR metadata helpers build their parameters through the two AddParameter
 * overloads, and AddStaticHdrMetadata chains them under one shared category.
 */
namespace Obratia.Soa.Facility.Transcoder
{
    /// <summary>
    /// This class is responsible for holding all of the supported capabilities of a subtitle render. 
    /// </summary>
    public partial class Capability
    {
        /// <summary>
        /// Distinct single-bit flags, so any mix of them can be OR-ed into one int and tested with
        /// a bitwise AND without two flags sharing a bit.
        /// </summary>
        private const int IndexLeadsEssence = 0x0001;
        private const int HeaderIndex = 0x0002;
        private const int HeaderEssence = 0x0004;
        private const int BodyEssence = 0x0008;
        private const int BodyIndex = 0x0010;
        private const int IsolatedBody = 0x0020;
        private const int FooterIndex = 0x0040;
        /// <summary>
        /// Composite of three flags: 0x0008 | 0x0010 | 0x0040 = 0x0058. ANDing a value with it
        /// gives non-zero when any of the three bits is set, and equals 0x0058 only when all three
        /// are set.
        /// </summary>
        private const int BodyEssenceTrailingIndex = BodyEssence | BodyIndex | FooterIndex;
        /// <summary>
        /// Resumes the power-of-two sequence after the composite, which takes no bit of its own.
        /// </summary>
        private const int FooterMetadata = 0x0080;
        private const int RandomIndexPack = 0x0100;
        private const int CompleteFooterIndex = 0x0200;

        /// <summary>
        /// Short builder that sets only description, category, value and the bindable flag, leaving
        /// default, limits, step and unit unset. Its category comes before an optional bindable
        /// that defaults to true, which is the reverse of the longer overload's argument order.
        /// </summary>
        protected static void AddParameter(Soa.Vocabulary.Collection parent, string name, System.Guid guid, System.Type type, string description, object value, Soa.Vocabulary.Category category, bool bindable = true)
        {
            var parameter = new Soa.Vocabulary.Parameter(name, guid, type)
            {
                Description = description,
                Category = ((Soa.Vocabulary.Unique)category).Identifier,
                Value = value,
                Bindable = bindable
            };
            parent.Parameters.Add(parameter);
        }

        /// <summary>
        /// Full builder that also sets default, minimum, maximum, step and unit. Here bindable is
        /// required and comes before category. The HDR helpers pass double literals with
        /// typeof(double) and int literals with typeof(int), so the boxed values agree with the
        /// declared type.
        /// </summary>
        protected static void AddParameter(Soa.Vocabulary.Collection parent, string name, System.Guid guid, System.Type type, string description, object value, object defaultValue, object minValue, object maxValue, object incValue, string units, bool bindable, Soa.Vocabulary.Category category)
        {
            var parameter = new Soa.Vocabulary.Parameter(name, guid, type)
            {
                Category = category.Identifier,
                Description = description,
                Value = value,
                DefaultValue = defaultValue,
                MinimumValue = minValue,
                MaximumValue = maxValue,
                IncrementValue = incValue,
                Unit = units,
                Bindable = bindable
            };
            parent.Parameters.Add(parameter);
        }

        /// <summary>
        /// Builds one Selection holding four VP9 rate-control modes: average bit rate, constant bit
        /// rate, constrained quality and constant quality. The three bit-rate parameters take
        /// maxBitrate as both their ceiling and their starting value.
        /// </summary>
        protected static void AddVP9RateControlSelection(Soa.Vocabulary.Collection collection, int maxBitrate)
        {
            var selection = new Soa.Vocabulary.Selection
            {
                Name = "Rate Control",
                Description = "Selects the rate control method."
            };

            var vbr = new Soa.Vocabulary.Collection
            {
                Name = "Average Bit Rate",
                Identifier = Vocabulary.VP9VariableBitRateCollection
            };
            // Every bit-rate parameter in this selection uses the same Vocabulary.Bitrate
            // identifier, and the enclosing collection's identifier tells the modes apart. With
            // maxBitrate 8000, the value starts at 8000 and may be lowered as far as 24. A
            // maxBitrate below 24 would put the minimum above the maximum.
            var vbrBitrate = new Soa.Vocabulary.Parameter(Vocabulary.Bitrate, typeof(int), true)
            {
                Name = "Target Bit Rate",
                Description = "Sets the target bit rate for this stream when using Variable Bit Rate (VBR) mode.",
                Unit = "kbps",
                Value = maxBitrate,
                DefaultValue = maxBitrate,
                MinimumValue = 24,
                MaximumValue = maxBitrate,
                IncrementValue = 1
            };
            vbr.Parameters.Add(vbrBitrate);
            selection.Collections.Add(vbr);

            // Despite the variable name, this collection is the constant-bit-rate mode. It carries
            // a single bit-rate parameter with the same limits as the average mode.
            var cqpRateFactor = new Soa.Vocabulary.Collection
            {
                Name = "Constant Bit Rate",
                Description = "Parameterizes the Average Bitrate mode in order to achieve a constant bit rate.",
                Identifier = Vocabulary.VP9ConstantBitRateCollection
            };
            var cqpBitrate = new Soa.Vocabulary.Parameter(Vocabulary.Bitrate, typeof(int), true)
            {
                Name = "Bit Rate",
                Description = "Sets the bit rate for this stream.",
                Unit = "kbps",
                Value = maxBitrate,
                DefaultValue = maxBitrate,
                MinimumValue = 24,
                MaximumValue = maxBitrate,
                IncrementValue = 1
            };
            cqpRateFactor.Parameters.Add(cqpBitrate);
            selection.Collections.Add(cqpRateFactor);
            // The selection is registered at this point. The two quality collections and the
            // chosen default are attached to it afterwards.
            collection.ParameterSelections.Add(selection);

            var constrainedQuality = new Soa.Vocabulary.Collection
            {
                Name = "Constrained Quality",
                Identifier = Vocabulary.VP9ConstrainedQualityCollection
            };
            // Steps in 2 kbps increments, while the other VP9 bit-rate parameters step by 1.
            var cqBitrate = new Soa.Vocabulary.Parameter(Vocabulary.Bitrate, typeof(int), true)
            {
                Name = "Target Bit Rate",
                Description = "Sets the target bit rate for this stream when using Constrained Quality mode.",
                Unit = "kbps",
                Value = maxBitrate,
                DefaultValue = maxBitrate,
                MinimumValue = 24,
                MaximumValue = maxBitrate,
                IncrementValue = 2
            };
            constrainedQuality.Parameters.Add(cqBitrate);

            // Quality runs from 0 to 63 with a default of 10, and a lower number means higher
            // quality. Only DefaultValue is given here, with no Value.
            var qualityValue = new Soa.Vocabulary.Parameter(Vocabulary.VP9ConstrainedQualityLevel, typeof(int), true)
            {
                Name = "Quality value",
                Description = "Sets the target quality value when using Constrained Quality mode. Lower number = higher quality",
                DefaultValue = 10,
                MinimumValue = 0,
                MaximumValue = 63,
                IncrementValue = 1
            };
            constrainedQuality.Parameters.Add(qualityValue);
            selection.Collections.Add(constrainedQuality);

            // Constant quality carries no bit-rate parameter, only a quality level whose
            // identifier differs from the constrained-quality one.
            var constantQuality = new Soa.Vocabulary.Collection
            {
                Name = "Constant Quality",
                Identifier = Vocabulary.VP9ConstantQualityCollection
            };
            var cqQuality = new Soa.Vocabulary.Parameter(Vocabulary.VP9ConstQualityLevel, typeof(int), true)
            {
                Name = "Quality value",
                Description = "Sets the target quality value when using Constant Quality mode. Lower number = higher quality",
                DefaultValue = 10,
                MinimumValue = 0,
                MaximumValue = 63,
                IncrementValue = 1
            };
            constantQuality.Parameters.Add(cqQuality);
            selection.Collections.Add(constantQuality);

            // Average bit rate is the mode chosen at the start; it is the first collection added
            // to the selection.
            selection.SelectedCollection = vbr;
        }

        /// <summary>
        /// Threads range from 1 to 4 and start at 2. No step is set.
        /// </summary>
        protected static void AddVP9ThreadsParameter(Soa.Vocabulary.Collection collection)
        {
            var threadsControl = new Soa.Vocabulary.Parameter(Vocabulary.VP9ThreadsParameter, typeof(int), true)
            {
                Name = "Threads control",
                Description = "Sets the number of threads for processing",
                Value = 2,
                DefaultValue = 2,
                MinimumValue = 1,
                MaximumValue = 4
            };
            collection.Parameters.Add(threadsControl);
        }

        /// <summary>
        /// Speed ranges from 0, the slowest, to 4, the fastest, and starts at 1.
        /// </summary>
        protected static void AddVP9SpeedParameter(Soa.Vocabulary.Collection collection)
        {
            var speedControl = new Soa.Vocabulary.Parameter(Vocabulary.VP9SpeedParameter, typeof(int), true)
            {
                Name = "Speed control",
                Description = "Sets the encoding speed vs. quality. 0 = slowest, 4 = fastest",
                Value = 1,
                DefaultValue = 1,
                MinimumValue = 0,
                MaximumValue = 4
            };
            collection.Parameters.Add(speedControl);
        }

        /// <summary>
        /// The ceiling comes from the caller, but the fixed starting value of 1 lies inside the
        /// range only when maxTiles is at least 1.
        /// </summary>
        protected static void AddVP9TileColumnParameter(Soa.Vocabulary.Collection collection, int maxTiles)
        {
            var tileColumn = new Soa.Vocabulary.Parameter(Vocabulary.VP9TileColumnParameter, typeof(int), true)
            {
                Name = "Tile Columns",
                Description = "Sets the tile-columns encoding setting used by the decoder.",
                Value = 1,
                DefaultValue = 1,
                MinimumValue = 0,
                MaximumValue = maxTiles
            };
            collection.Parameters.Add(tileColumn);
        }

        /// <summary>
        /// Boolean flag with no value or default set here.
        /// </summary>
        protected static void AddVP9FrameParallelParameter(Soa.Vocabulary.Collection collection)
        {
            var frameParallel = new Soa.Vocabulary.Parameter(Vocabulary.VP9FrameParallelParameter, typeof(bool), true)
            {
                Name = "Frame Parallel",
                Description = "Sets the frame-parallel encoding setting used by the decoder.",
            };
            collection.Parameters.Add(frameParallel);
        }

        /// <summary>
        /// The variable name is reused from the frame-parallel helper. Keyframe distance ranges
        /// from 0 to 1000 frames and starts at 30.
        /// </summary>
        protected static void AddVP9MaxKeyframeParameter(Soa.Vocabulary.Collection collection)
        {
            var frameParallel = new Soa.Vocabulary.Parameter(Vocabulary.VP9MaxKeyframeParameter, typeof(int), true)
            {
                Name = "Max Keyframe distance",
                Description = "Sets the maximum interval between key frames.",
                Unit = "frames",
                Value = 30,
                DefaultValue = 30,
                MinimumValue = 0,
                MaximumValue = 1000,
                IncrementValue = 1
            };
            collection.Parameters.Add(frameParallel);
        }

        /// <summary>
        /// Same four-mode pattern as the VP9 helper, but the selection goes into codec.Selections
        /// rather than a collection's ParameterSelections. The modes are constant quantizer,
        /// constant rate factor, average bit rate with VBV and HRD settings, and constant bit rate
        /// with a buffer window.
        /// </summary>
        protected static void AddX264RateControlSelection(Soa.Vocabulary.Codec codec)
        {
            var selection = new Soa.Vocabulary.Selection
            {
                Name = "Rate Control",
                Description = "Selects the rate control method (--qp, --crf, --bitrate)."
            };
            var constantQuantizer = new Soa.Vocabulary.Collection
            {
                Name = "Constant Quantizer",
                Identifier = Vocabulary.X264ConstantQuantizerCollection
            };
            // Uses the name-first constructor, so Bindable is set explicitly in the initializer.
            // The quantizer ranges from 0 to 100 and starts at 25.
            var quantizer = new Soa.Vocabulary.Parameter("Quantizer", Vocabulary.X264Quantizer, typeof(int))
            {
                Description = "Sets the quantizer (--qp).",
                Value = 25,
                DefaultValue = 25,
                MinimumValue = 0,
                MaximumValue = 100,
                IncrementValue = 1,
                Bindable = true
            };
            constantQuantizer.Parameters.Add(quantizer);
            selection.Collections.Add(constantQuantizer);

            var crf = new Soa.Vocabulary.Collection
            {
                Name = "Constant Rate Factor",
                Identifier = Vocabulary.X264ConstantRateFactorCollection
            };
            // Typed as double, so every limit uses the d suffix to box doubles rather than ints.
            // The rate factor ranges from 0 to 51 and starts at 23.
            var rateFactor = new Soa.Vocabulary.Parameter("Rate factor", Vocabulary.X264RateFactor, typeof(double))
            {
                Description = "Sets the rate factor (--crf).",
                Value = 23d,
                DefaultValue = 23d,
                MinimumValue = 0d,
                MaximumValue = 51d,
                IncrementValue = 1d,
                Bindable = true
            };
            crf.Parameters.Add(rateFactor);
            selection.Collections.Add(crf);

            var vbr = new Soa.Vocabulary.Collection
            {
                Name = "Average Bit Rate",
                Identifier = Vocabulary.X264AverageBitRateCollection
            };
            // Fixed limits here, unlike the caller-supplied VP9 ceiling: 24 to 125000 kbps,
            // starting at 9000.
            var vbrBitrate = new Soa.Vocabulary.Parameter(Vocabulary.Bitrate, typeof(int), true)
            {
                Name = "Target Bit Rate",
                Description = "Sets the target bit rate for this stream when using Average Bit Rate (ABR) mode (--bitrate).",
                Unit = "kbps",
                Value = 9000,
                DefaultValue = 9000,
                MinimumValue = 24,
                MaximumValue = 125000,
                IncrementValue = 1
            };
            vbr.Parameters.Add(vbrBitrate);
            // Allows 0 to 100000 kbps, a lower ceiling than the 125000 kbps allowed for the target
            // bit rate.
            var vbvMax = new Soa.Vocabulary.Parameter("VBV Maximum Rate", Vocabulary.X264VbvMaximumRate, typeof(int))
            {
                Description = "Sets the maximum rate the VBV buffer should be assumed to refill at (--vbv-maxrate).",
                Value = 9000,
                DefaultValue = 9000,
                Unit = "kbps",
                MinimumValue = 0,
                MaximumValue = 100000,
                Bindable = true
            };
            vbr.Parameters.Add(vbvMax);
            var vbvBufferSize = new Soa.Vocabulary.Parameter("VBV Buffer Size", Vocabulary.X264VbvBufferSize, typeof(int))
            {
                Description = "Sets the size of the VBV buffer (--vbv-bufsize).",
                Value = 9000,
                DefaultValue = 9000,
                Unit = "kbit",
                MinimumValue = 0,
                MaximumValue = 100000,
                Bindable = true
            };
            vbr.Parameters.Add(vbvBufferSize);
            // The value is a percentage from 0 to 99. By the description's formula, the defaults
            // give 0.90 × 9000 kbit = 8100 kbit of initial fill.
            var initialFill = new Soa.Vocabulary.Parameter("VBV Initial Fill", Vocabulary.X264VbvInitialFill, typeof(int))
            {
                Description = "Sets how full the VBV Buffer must be before playback starts (--vbv-init).  Initial fill is  vbv-init * vbv-bufsize.",
                Value = 90,
                Unit = "%",
                DefaultValue = 90,
                MinimumValue = 0,
                MaximumValue = 99,
                Bindable = true
            };
            vbr.Parameters.Add(initialFill);
            // Starts enabled. Its description names the three VBV parameters above, which sit in
            // the same collection.
            var hrd = new Soa.Vocabulary.Parameter(Vocabulary.X264HrdCompliance, typeof(bool), true)
            {
                Name = "HRD Compliance",
                Description = "For CBR streams, specifies HRD information and packs the bitstream to the specified bitrate (--nal-hrd cbr). For VBR streams, specifies HRD information (--nal-hrd vbr). Requires VBV Maximum Rate, VBV Buffer Size and VBV Initial Fill to be specified.",
                Value = true,
                DefaultValue = true,
                Bindable = true
            };
            vbr.Parameters.Add(hrd);
            selection.Collections.Add(vbr);

            // The constant-bit-rate mode has no VBV rate or buffer-size parameters. It uses a
            // buffer delay in seconds in their place.
            var constantVbr = new Soa.Vocabulary.Collection
            {
                Name = "Constant Bit Rate",
                Description = "Parameterizes the Average Bitrate mode in order to achieve a constant bit rate.",
                Identifier = Vocabulary.X264ConstantBitRateCollection
            };
            var cstVbrBitrate = new Soa.Vocabulary.Parameter(Vocabulary.Bitrate, typeof(int), true)
            {
                Name = "Bit Rate",
                Description = "Sets the bit rate for this stream (--bitrate).",
                Unit = "kbps",
                Value = 9000,
                DefaultValue = 9000,
                MinimumValue = 24,
                MaximumValue = 125000,
                IncrementValue = 1
            };
            constantVbr.Parameters.Add(cstVbrBitrate);
            // By the description, the buffer equals bit rate times window. At 9000 kbps, 1.0 s
            // gives 9000 kbit, 0.25 s gives 2250 kbit and 10 s gives 90000 kbit. The window steps
            // by 0.25 s.
            var bufferTime = new Soa.Vocabulary.Parameter(Vocabulary.X264ConstantBitRateWindowSize, typeof(double), true)
            {
                Name = "Buffer Delay",
                Description = "Modifies the VBV buffer for an equivalent window size (i.e. the VBV buffer will be the same as the bitrate for a 1 second window).",
                Unit = "s",
                Value = 1.0,
                DefaultValue = 1.0,
                MinimumValue = 0.25,
                MaximumValue = 10d,
                IncrementValue = 0.25
            };
            constantVbr.Parameters.Add(bufferTime);
            // Shares the X264HrdCompliance identifier with the HRD parameter of the
            // average-bit-rate collection; the collection tells them apart.
            var cstVbrHrd = new Soa.Vocabulary.Parameter(Vocabulary.X264HrdCompliance, typeof(bool), true)
            {
                Name = "HRD Compliance",
                Description = "For CBR streams, specifies HRD information and packs the bitstream to the specified bitrate (--nal-hrd cbr). For VBR streams, specifies HRD information (--nal-hrd vbr).",
                Value = true,
                DefaultValue = true
            };
            constantVbr.Parameters.Add(cstVbrHrd);
            selection.Collections.Add(constantVbr);
            // Average bit rate is chosen by default, before the selection is handed to the codec.
            selection.SelectedCollection = vbr;

            codec.Selections.Add(selection);
        }

        /// <summary>
        /// Adds an Analysis category and four parameters tagged with it. The parameters go directly
        /// into the component's Parameters list rather than into the category.
        /// </summary>
        protected static void AddX265AnalysisCategory(Soa.Vocabulary.Component transcoder, int order)
        {
            // The fixed GUID gives the category the same identity on every call, and the order
            // comes from the caller.
            var category = new Soa.Vocabulary.Category(new System.Guid("{26BE6AB6-B3A3-479F-AAD9-FFB86503BBE4}"))
            {
                Name = "Analysis",
                Order = order
            };
            transcoder.Categories.Add(category);

            // Uses the X264Lightspeed identifier as it stands. Boolean, with a Value of true and
            // no default.
            var lightSpeedPreAnalysis = new Soa.Vocabulary.Parameter(Vocabulary.X264Lightspeed, typeof(bool), true)
            {
                Name = "Lightspeed Pre-analysis",
                Category = category.Identifier,
                Description = "Enables or disables the use of Lightspeed pre-analysis for this stream. This is most applicable at higher bit rates and resolutions.",
                Value = true
            };
            transcoder.Parameters.Add(lightSpeedPreAnalysis);

            // Ranges from 0 to 250 frames and starts at 20. No check here compares it with the
            // B-frame count that the description mentions.
            var lookAhead = new Soa.Vocabulary.Parameter("Look Ahead", Vocabulary.X265Lookahead, typeof(int))
            {
                Category = category.Identifier,
                Description = "Sets the number of frames used for rate control (--rc-lookahead). Must be at least as great as the maximum number of consecutive B-frames.",
                Unit = "frames",
                Value = 20,
                DefaultValue = 20,
                MinimumValue = 0,
                MaximumValue = 250,
                IncrementValue = 1,
                Bindable = true
            };
            transcoder.Parameters.Add(lookAhead);

            // Double from 1.0 to 10.0 in steps of 0.1, starting at 1.4.
            var ipRatio = new Soa.Vocabulary.Parameter("IP Ratio", Vocabulary.X265IPRatio, typeof(double))
            {
                Category = category.Identifier,
                Description = "Sets the target average increase in quantizer for I-frames as compared to P-frames (--ipratio).",
                Value = 1.4,
                DefaultValue = 1.4,
                MinimumValue = 1.0,
                MaximumValue = 10.0,
                IncrementValue = 0.1,
                Bindable = true
            };
            transcoder.Parameters.Add(ipRatio);

            // Double from 0.0 to 3.0 in steps of 0.1, starting at 1.0.
            var aqStrength = new Soa.Vocabulary.Parameter("Adaptive Quantization Strength", Vocabulary.X265AdapativeQuantizationStrength, typeof(double))
            {
                Category = category.Identifier,
                Description = "Sets the strength of AQ bias towards low detail ('flat') macroblocks (--aq-strength).",
                Value = 1.0,
                DefaultValue = 1.0,
                MinimumValue = 0.0,
                MaximumValue = 3.0,
                IncrementValue = 0.1,
                Bindable = true
            };
            transcoder.Parameters.Add(aqStrength);
        }

        /// <summary>
        /// Adds an on/off toggle, eight chromaticity coordinates and two luminance limits, all
        /// under the given category.
        /// </summary>
        protected static void AddSmpte2086MasterDisplayMetadata(Soa.Vocabulary.Collection collection, string description2086, Soa.Vocabulary.Category category)
        {
            // The toggle uses the short overload and starts off.
            AddParameter(collection, "Add SMPTE 2086 Master Display Metadata",
                Vocabulary.AddMasterDisplayMetadata, typeof(bool),
                description2086,
                false, category);

            // One tuple per axis for each primary and for the white point, so the loop below
            // creates eight parameters. For example, ("Green", "y", …) yields the name "Master
            // display y coordinate for Green".
            var colors = new (string color, string colorCoordinate, System.Guid colorCoordinateName)[]
            {
                ("Red", "x", Vocabulary.HdrMetadataRxCoordinate),
                ("Red", "y", Vocabulary.HdrMetadataRyCoordinate),
                ("Green", "x", Vocabulary.HdrMetadataGxCoordinate),
                ("Green", "y", Vocabulary.HdrMetadataGyCoordinate),
                ("Blue", "x", Vocabulary.HdrMetadataBxCoordinate),
                ("Blue", "y", Vocabulary.HdrMetadataByCoordinate),
                ("the white point", "x", Vocabulary.HdrMetadataWPxCoordinate),
                ("the white point", "y", Vocabulary.HdrMetadataWPyCoordinate)
            };

            foreach (var d in colors)
            {
                // Coordinates range from 0.0 to 1.0 in steps of 0.0001, start at 0.0 and have no
                // unit.
                AddParameter(collection, $"Master display {d.colorCoordinate} coordinate for {d.color}", d.colorCoordinateName, typeof(double),
                    $"{d.colorCoordinate} coordinate of the {d.color} color of the mastering display",
                    0.0, 0.0, 0.0, 1.0,
                    0.0001, null, true, category);
            }

            // Two entries, which produce a minimum and a maximum luminance parameter.
            var cd_per_m2_luminances = new (string name, System.Guid guid)[]
            {
                ("Minimum", Vocabulary.HdrMetadataMinMasterLuminance),
                ("Maximum", Vocabulary.HdrMetadataMaxMasterLuminance)
            };

            foreach (var d in cd_per_m2_luminances)
            {
                // ToLowerInvariant turns "Maximum" into "maximum" inside the description sentence,
                // while the name keeps the capital. Luminance ranges from 0 to 10000 cd/m² in
                // steps of 0.0001.
                AddParameter(collection, $"{d.name} Display Mastering Luminance", d.guid, typeof(double),
                    $"The nominal {d.name.ToLowerInvariant()} display luminance of the mastering display, as configured for the mastering process",
                    0.0, 0.0, 0.0, 10000.0,
                    0.0001, $"cd/m²", true, category);
            }
        }

        /// <summary>
        /// Adds a toggle plus MaxCLL and MaxFALL integer levels under the given category.
        /// </summary>
        protected static void AddCta8613ContentLightLevelMetadata(Soa.Vocabulary.Collection collection, string descriptionCTA_861_3, Soa.Vocabulary.Category category)
        {
            // A null description is replaced with fixed text naming --max-cll, so
            // AddStaticHdrMetadata can pass its optional null straight through.
            if (descriptionCTA_861_3 == null)
            {
                descriptionCTA_861_3 = "Enables or disables SEI message with CTA-861.3 Content Light Level metadata (--max-cll)";
            }

            AddParameter(collection, "Add CTA-861.3 Content Light Level metadata",
                Vocabulary.AddCTA8613ContentLightLevelMetadata, typeof(bool),
                descriptionCTA_861_3,
                false, category);

            // Two entries; each tuple supplies a short name, a description and an identifier.
            var availableParameter = new (string name, string description, System.Guid parameterGuid)[]
            {
                ("MaxCLL", "Maximum Content light level", Vocabulary.HdrMetadataMaxCLL),
                ("MaxFALL", "Maximum Frame Average Light Level", Vocabulary.HdrMetadataMaxFALL),
            };
            foreach (var d in availableParameter)
            {
                // Integers from 0 to 100000 cd/m² in steps of 1, starting at 0.
                AddParameter(collection, d.name, d.parameterGuid, typeof(int),
                    d.description,
                    0, 0, 0, 100000, 1,
                    $"cd/m²", true, category);
            }
        }

        /// <summary>
        /// Takes a Collection rather than a Component, yet still registers a category on it. Both
        /// description arguments are optional and default to null.
        /// </summary>
        protected static void AddStaticHdrMetadata(Soa.Vocabulary.Collection transcoder, int order, string description2086 = null, string descriptionCTA_861_3 = null)
        {
            var category = new Soa.Vocabulary.Category(new System.Guid("{E84C96FA-F176-4029-82CD-007DD83F12A2}"))
            {
                Name = "HDR Metadata",
                Order = order
            };
            transcoder.Categories.Add(category);

            // The category is built and registered first because both helpers tag their parameters
            // with its identifier.
            AddSmpte2086MasterDisplayMetadata(transcoder, description2086, category);

            AddCta8613ContentLightLevelMetadata(transcoder, descriptionCTA_861_3, category);
        }


        /// <summary>
        /// Adds a Presets category holding profile, level, preset and tuning choices plus a
        /// free-text command line.
        /// </summary>
        protected static void AddX265PresetCategory(Soa.Vocabulary.Component transcoder, int order)
        {
            var category = new Soa.Vocabulary.Category(new System.Guid("{FD90C43A-E36A-4DF6-B6BA-CFBC51C85010}"))
            {
                Name = "Presets",
                Order = order
            };
            transcoder.Categories.Add(category);

            var profile = new Soa.Vocabulary.Parameter("Profile", Vocabulary.X265Profile, typeof(string))
            {
                Category = category.Identifier,
                Description = "Limits the profile of the encoded streams."
            };
            // AddEnumParameterValues receives the enum type and the member to start on, here Main.
            // Bindable is set after that call, outside the initializer.
            AddEnumParameterValues(profile, typeof(Capability.X265Profiles), Capability.X265Profiles.Main);
            profile.Bindable = true;
            transcoder.Parameters.Add(profile);

            var level = new Soa.Vocabulary.Parameter("Level", Vocabulary.X265Level, typeof(string))
            {
                Category = category.Identifier,
                Description = "Sets the level flag in the encoded streams (--level). If Not set, the encoder will autodetect the level."
            };
            // Starts on AutoDetect. By the description, leaving the level unset lets the encoder
            // pick one.
            AddEnumParameterValues(level, typeof(Capability.X265Levels), Capability.X265Levels.AutoDetect);
            level.Bindable = true;
            transcoder.Parameters.Add(level);

            var preset = new Soa.Vocabulary.Parameter("Preset", Vocabulary.X265Preset, typeof(string))
            {
                Category = category.Identifier,
                Description = "Sets various options that balance compression efficiency and encoding speed (--preset)."
            };
            // Starts on the Medium preset.
            AddEnumParameterValues(preset, typeof(Capability.X265Presets), Capability.X265Presets.Medium);
            preset.Bindable = true;
            transcoder.Parameters.Add(preset);

            var tuning = new Soa.Vocabulary.Parameter("Tuning", Vocabulary.X265Tuning, typeof(string))
            {
                Category = category.Identifier,
                Description = "Optimize settings for specific types of source content types or encoding characteristics (--tune)."
            };
            // Starts on NotSet.
            AddEnumParameterValues(tuning, typeof(Capability.X265Tuning), Capability.X265Tuning.NotSet);
            tuning.Bindable = true;
            transcoder.Parameters.Add(tuning);

            // A plain string with no enum values or limits, bindable from the start.
            var commandLine = new Soa.Vocabulary.Parameter("Command Line", Vocabulary.X265CommandLine, typeof(string))
            {
                Category = category.Identifier,
                Description = "Configure the encoder using the x265 command line syntax.",
                Bindable = true
            };
            transcoder.Parameters.Add(commandLine);
        }
    }
}
