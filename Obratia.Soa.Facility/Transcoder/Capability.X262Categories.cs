/*
 * Describes the settings an x262-style encoder offers and attaches that description to a
 * transcoder component or codec. Most methods first register a category under a fixed Guid. They
 * then build Parameter objects tagged with that category's identifier and add them to the
 * component, or to Collections grouped under a Selection, as for GOP structure and rate control.
 * Enum-backed parameters get their option lists from AddEnumParameterValues, which overwrites
 * Bindable. That is why every Bindable = true in this file comes after that call.
 */
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder
{
    public partial class Capability
    {
        /// <summary>
        /// Registers the Presets category and five string parameters on the component. The first
        /// four take their options from enums; the command line has no option list, so it stays
        /// free text.
        /// </summary>
        protected static void AddX262PresetCategory(Component transcoder)
        {
            Category category = new Category(new System.Guid("{FD90C43A-E36A-4DF6-B6BA-CFBC51C85010}"));
            category.Name = "Presets";
            transcoder.Categories.Add(category);

            Parameter parameter = new Parameter("Profile", Vocabulary.X262Profile, typeof(string));
            parameter.Category = category.Identifier;
            parameter.Description = "Limits the profile of the encoded streams (--profile).";
			// AddEnumParameterValues sets IsExclusive and resets Bindable to its bindable
			// argument, which defaults to false. Moving the next line above this call would leave
			// the parameter unbindable.
			AddEnumParameterValues(parameter, typeof(X262Profiles), X262Profiles.Main);
            parameter.Bindable = true;
            transcoder.Parameters.Add(parameter);

			parameter = new Parameter("Level", Vocabulary.X262Level, typeof(string));
            parameter.Category = category.Identifier;
            parameter.Description = "Sets the level flag in the encoded streams (--level). If Not set, the encoder will autodetect the level.";
			AddEnumParameterValues(parameter, typeof(X262Levels), X262Levels.HIGH);
			parameter.Bindable = true;
            transcoder.Parameters.Add(parameter);

			parameter = new Parameter("Preset", Vocabulary.X262Preset, typeof(string));
            parameter.Category = category.Identifier;
            parameter.Description = "Sets various options that balance compression efficiency and encoding speed (--preset).";
            AddEnumParameterValues(parameter, typeof(X262Presets), X262Presets.VerySlow);
            parameter.Bindable = true;
            transcoder.Parameters.Add(parameter);
            
			// Tuning and the command line below use the X264 vocabulary identifiers, and Tuning
			// takes its options from the X264Tuning enum.
			parameter = new Parameter("Tuning", Vocabulary.X264Tuning, typeof(string));
            parameter.Category = category.Identifier;
            parameter.Description = "Optimize settings for specific types of source content types or encoding characteristics (--tune).";
			AddEnumParameterValues(parameter, typeof(X264Tuning), X264Tuning.SSIM);
            parameter.Bindable = true;
            transcoder.Parameters.Add(parameter);

			// No AddEnumParameterValues call follows, so Bindable can be set in any order here.
			parameter = new Parameter("Command Line", Vocabulary.X264CommandLine, typeof(string));
            parameter.Bindable = true;
            parameter.Category = category.Identifier;
            parameter.Description = "Configure the encoder using the low bitrate MPEG-2 command line syntax.";
            transcoder.Parameters.Add(parameter);
        }

        /// <summary>
        /// Registers the Analysis category with four numeric parameters. Each starts at its default
        /// and carries a minimum, maximum and step.
        /// </summary>
        protected static void AddX262AnalysisCategory(Component transcoder)
        {
            Category category = new Category(new System.Guid("{26BE6AB6-B3A3-479F-AAD9-FFB86503BBE4}"));
            category.Name = "Analysis";
            transcoder.Categories.Add(category);

            Parameter parameter = new Parameter("Look Ahead", Vocabulary.X264Lookahead, typeof(int));
            parameter.Category = category.Identifier;
            parameter.Description = "Sets the number of frames used for rate control (--rc-lookahead).";
            parameter.Unit = "frames";
            // The start value 40 lies inside the 10 to 60 frame range, which is walked in steps of
            // 1.
            parameter.Value = 40;
            parameter.DefaultValue = 40;
            parameter.MinimumValue = 10;
            parameter.MaximumValue = 60;
            parameter.IncrementValue = 1;
            parameter.Bindable = true;
            transcoder.Parameters.Add(parameter);

            parameter = new Parameter("IP Ratio", Vocabulary.X264IPRatio, typeof(double));
            parameter.Category = category.Identifier;
            parameter.Description = "Sets the target average increase in quantizer for I-frames as compared to P-frames (--ipratio).";
            // With a step of 0.01 from 1.0 to 10.0, the ratio has 901 reachable values; it starts
            // at 1.4.
            parameter.Value = 1.4;
            parameter.DefaultValue = 1.4;
            parameter.MinimumValue = 1.0;
            parameter.MaximumValue = 10.0;
            parameter.IncrementValue = 0.01;
            parameter.Bindable = true;
            transcoder.Parameters.Add(parameter);

            parameter = new Parameter("PB Ratio", Vocabulary.X264PBRatio, typeof(double));
            parameter.Category = category.Identifier;
            parameter.Description = "Sets the target average increase in quantizer for P-frames as compared to B-frames (--pbratio).";
            parameter.Value = 1.3;
            parameter.DefaultValue = 1.3;
            parameter.MinimumValue = 1.0;
            parameter.MaximumValue = 10.0;
            parameter.IncrementValue = 0.01;
            transcoder.Parameters.Add(parameter);

			parameter = new Parameter("Adaptive Quantization Strength", Vocabulary.X264AdapativeQuantizationStrength, typeof(double));
            parameter.Category = category.Identifier;
            parameter.Description = "Sets the strength of AQ bias towards low detail ('flat') macroblocks (--aq-strength).";
            parameter.Value = 1.0;
            parameter.DefaultValue = 1.0;
            parameter.MinimumValue = 0.0;
            parameter.MaximumValue = 2.0;
            parameter.IncrementValue = 0.1;
            parameter.Bindable = true;
            transcoder.Parameters.Add(parameter);
        }

		/// <summary>
		/// Registers the Resolution category with width, height, frame rate, processor, interlace
		/// mode and aspect ratio parameters.
		/// </summary>
		protected static void AddX262ResolutionCategory(Component transcoder)
		{
			Category category = new Category(new System.Guid("2E38242B-414C-4508-95E8-146B501A80B0"));
			category.Name = "Resolution";
			category.Summary = "{322B5C3F-8F87-45AF-B95F-D06EC16C5B2A} by {8033FFA8-091E-48FD-B10F-C44E180FBAED}";
			transcoder.Categories.Add(category);
			
            // This constructor takes an identifier, a type and a flag instead of a display name,
            // so Name is assigned separately. Steps of 2 from 60 keep every reachable width even:
            // 60, 62, and so on up to 1920.
            Parameter parameter = new Parameter(Vocabulary.Width, typeof(int), true);
			parameter.Category = category.Identifier;
			parameter.Name = "Width";
			parameter.Description = "Sets the width of the encoded image.";
			parameter.Unit = "pixels";
			parameter.Value = 1920;
			parameter.DefaultValue = 1920;
			parameter.MinimumValue = 60;
			parameter.MaximumValue = 1920;
			parameter.IncrementValue = 2;
			transcoder.Parameters.Add(parameter);

			// Like width: steps of 2 from 40 to 1080 reach only even heights, starting at 1080.
			Parameter height = new Parameter(Vocabulary.Height, typeof(int), true);
			height.Category = category.Identifier;
			height.Name = "Height";
			height.Description = "Sets the height of the encoded image.";
			height.Unit = "pixels";
			height.Value = 1080;
			height.DefaultValue = 1080;
			height.MinimumValue = 40;
			height.MaximumValue = 1080;
			height.IncrementValue = 2;
			transcoder.Parameters.Add(height);

            // Exclusive, so the value is picked from the frame-rate list filled below. Disableable
            // and enabled at first, so turning it off is the only way to fall back to the source
            // rate that its description names.
            Parameter parameter2 = new Parameter(Vocabulary.BindableFrameRate, typeof(double), true)
            {
                Category = category.Identifier,
                Name = "Frame Rate",
                Description = "The number of frames displayed per second. Disable to use source frame rate.",
                Unit = "fps",
                IsExclusive = true,
                Enabled = true,
                IsDisableable = true
            };
            parameter2.Value = 29.97;
            parameter2.DefaultValue = 29.97;

            // Each entry of Mpeg2FrameRates becomes an allowed option, kept in array order.
            for (int i = 0; i < Mpeg2FrameRates.Length; ++i)
            {
                parameter2.AddOptionalValue(Mpeg2FrameRates[i]);
            }
            transcoder.Parameters.Add(parameter2);

            // Adds the processor parameter to this same Resolution category, passing
            // VplProcessor.Multicore.
            AddProcessorParameter(transcoder, category.Identifier, VplProcessor.Multicore);

			Parameter interlaceMode = new Parameter("Interlace Mode", Vocabulary.InterlaceMode, typeof(string));
			interlaceMode.Category = category.Identifier;
			interlaceMode.Description = "Specify the interlace mode for the output material.";
			// Starts as Progressive. No Bindable = true follows, so the false left by
			// AddEnumParameterValues stands.
			AddEnumParameterValues(interlaceMode, typeof(FrameType), FrameType.Progressive);
			transcoder.Parameters.Add(interlaceMode);

			Parameter aspectRatio = new Parameter("Aspect Ratio", Vocabulary.AspectRatio, typeof(string));
			aspectRatio.Category = category.Identifier;
			aspectRatio.Description = "Sets the screen/pixel aspect ratio which is encoded in the low bitrate MPEG-2 bitstream.";
			// Starts as AsEncoded and is made bindable only after the enum call, as the call's
			// reset requires.
			AddEnumParameterValues(aspectRatio, typeof(AspectRatio), AspectRatio.AsEncoded);
			aspectRatio.Bindable = true;
			transcoder.Parameters.Add(aspectRatio);
        }
        
		private static GopStructure[] GetX262GopStructures()
		{
			GopStructure[] gopStructures = new GopStructure[]
			{
				new GopStructure(new System.Guid("{374F32B8-B739-468E-A8D8-05994C51F59E}"), "IBBPBBPBBPBBPBB", 15, 3),
				new GopStructure(new System.Guid("{0DB0C80A-A82A-4C8D-95EC-CF2E286BA4C4}"), "I", 1, 1),
				new GopStructure(new System.Guid("{682B774E-E52B-4FA8-AC0D-0673E1A9CB1A}"), "IP", 2, 1),
				new GopStructure(new System.Guid("{9AEEAD5B-33E3-420D-AFC9-FE6C3F4DD2AD}"), "IPP", 3, 1),
				new GopStructure(new System.Guid("{672E2ADD-587D-4F88-A64D-61FCDDCD41E2}"), "IPPP", 4, 1),
				new GopStructure(new System.Guid("{EB3B6A28-E069-40CC-8312-1785C4D5E9C4}"), "IBPB", 4, 2),
				new GopStructure(new System.Guid("{534A06AE-F695-4F09-95B1-E7BD72C0350A}"), "IBPBPB", 6, 2),
				new GopStructure(new System.Guid("{BA26410D-342C-43CA-B97A-2A6BBCBC70DF}"), "IBBPBB", 6, 3),
				new GopStructure(new System.Guid("{ACD1356D-819D-441B-BD9C-F9F93B77876A}"), "IBBPBBPBB", 9, 3),
				new GopStructure(new System.Guid("{234B5AD8-503C-4C75-878A-C1CA37ADD6F2}"), "IBPBPBPBPBPB", 12, 2),
				new GopStructure(new System.Guid("{79A47388-5876-4FA0-AF52-3990A03C2767}"), "IBBPBBPBBPBB", 12, 3),
				new GopStructure(new System.Guid("{B5B510CE-481B-4E51-A26C-9FA0E36FC8A5}"), "IBBBPBBBPBBB", 12, 4),
				new GopStructure(new System.Guid("{1EA8645C-E0EC-404D-B846-DEFB80B77A0C}"), "IBBBBBPBBBBB", 12, 6),
				new GopStructure(new System.Guid("{8A68FAB0-6BEB-4695-8D0B-AC6766F7952D}"), "IBBBBPBBBBPBBBB", 15, 5),
				new GopStructure(new System.Guid("{31530860-0339-4DBC-9E12-00C6A92E021F}"), "IBBPBBPBBPBBPBBPBBPBBPBB", 24, 3)
			};
			return gopStructures;
		}

		/// <summary>
		/// Registers the Frame Type category. It builds a GOP selection made of one "Manual"
		/// collection of tunable parameters followed by one collection per fixed structure. It then
		/// adds open GOP, intra DC precision, chroma, fast P-skip and thread count directly to the
		/// component.
		/// </summary>
		protected static void AddX262FrameTypeCategory(Component transcoder)
		{
			Category category = new Category(new System.Guid("{649D0DD3-9149-4B33-B34B-83801D9ACB85}"));
			category.Name = "Frame Type";
			transcoder.Categories.Add(category);

			Selection gopSelection = new Selection();
			gopSelection.Name = "GOP Structure";
			gopSelection.Identifier = Vocabulary.GopSelection;
			gopSelection.Description = "Selects the GOP structure, as a combination of I-frames, B-frames, and P-frames.  I-frame only structures have lower visual quality but are well-suited for editing; longer GOP structures have higher visual quality and are best suited for playout.";
			gopSelection.Category = category.Identifier;

			GopStructure[] supportedGopStructures = GetX262GopStructures();

			// The manual collection holds GOP length, scene detection, maximum B-frames and
			// B-frame placement. It is added to the selection first but never selected by default.
			Collection manualCollection = new Collection() { Name = "Manual", Identifier = Vocabulary.GopManualCollection };

			// GOP length ranges from 1 to 1000 frames in steps of 1 and starts at 15, the same
			// length as the default fixed structure.
			Parameter parameter = new Parameter("GOP Length", Vocabulary.X262Keyint, typeof(int)) { Category = category.Identifier, Description = "Sets the GOP length.", Unit = "frames" };

            parameter.Value = 15; parameter.DefaultValue = 15;
			parameter.MinimumValue = 1;
			parameter.MaximumValue = 1000;
			parameter.IncrementValue = 1;
            parameter.Bindable = true;
			manualCollection.Parameters.Add(parameter);

			parameter = new Parameter("Scene Detection Threshold", Vocabulary.X264SceneCutThreshold, typeof(int));
			parameter.Category = category.Identifier;
			parameter.Description = "Sets the threshold for I-frame detection (--scenecut). Low bitrate MPEG-2 calculates a metric for every frame to estimate how different it is from the previous frame.  If the difference metric is lower than this threshold, a 'scenecut' is detected.";
            // Disableable and disabled at first, so scene detection is off until enabled. When
            // enabled, it starts at 40 within 1 to 100.
            parameter.IsDisableable = true;
			parameter.Enabled = false;
			parameter.Value = 40;
			parameter.DefaultValue = 40;
			parameter.MinimumValue = 1;
			parameter.MaximumValue = 100;
			parameter.IncrementValue = 1;			
			parameter.Bindable = true;

			manualCollection.Parameters.Add(parameter);

			parameter = new Parameter("Maximum B-frames", Vocabulary.X262BFrames, typeof(int));
			parameter.Category = category.Identifier;
			parameter.Description = "Sets the maximum number of consecutive B-frames (--bframes).";
			parameter.Value = 2;
			parameter.DefaultValue = 2;
			parameter.MinimumValue = 1;
			parameter.MaximumValue = 3;
			parameter.IncrementValue = 1;
			// The range 1 to 3 with step 1 covers exactly the values 1, 2 and 3, shown in a combo
			// editor and starting at 2.
			parameter.Editor = EditorType.Combo;
			parameter.Bindable = true;
			manualCollection.Parameters.Add(parameter);

			parameter = new Parameter("B-frame Placement Algorithm", Vocabulary.X264BAdapt, typeof(string));
			parameter.Category = category.Identifier;
			parameter.Description = "Selects the adaptive B-frame placement algorithm (--b-adapt).";
			// Starts as Disabled. Bindable is set after the call for the same reset reason as
			// above.
			AddEnumParameterValues(parameter, typeof(X264BAdapt), X264BAdapt.Disabled);
			parameter.Bindable = true;
			manualCollection.Parameters.Add(parameter);
			// Added before the loop, so Manual comes first among the selection's collections.
			gopSelection.Collections.Add(manualCollection);

			bool isFirstCollection = true;
			foreach (GopStructure gopStructure in supportedGopStructures)
			{
				// Each collection reuses its structure's Name and Identifier, so collection
				// identifiers match the Guids in GetX262GopStructures.
				Collection collection = new Collection() { Name = gopStructure.Name, Identifier = gopStructure.Identifier };

                // Both size parameters are hidden from browsing (IsBrowsable false). They carry
                // the structure's WindowSize and SubWindowSize inside the collection for whatever
                // reads the selected GOP choice.
                Parameter windowSize = new Parameter(Vocabulary.GopWindowSize, typeof(int), false);
                windowSize.Identifier = Vocabulary.GopWindowSize;
                windowSize.Value = gopStructure.WindowSize;
				windowSize.IsBrowsable = false;
                Parameter subWindowSize = new Parameter(Vocabulary.GopSubWindowSize, typeof(int), false);
                subWindowSize.Identifier = Vocabulary.GopSubWindowSize;
                subWindowSize.Value = gopStructure.SubWindowSize;
				subWindowSize.IsBrowsable = false;

				collection.Parameters.Add(windowSize);
				collection.Parameters.Add(subWindowSize);

                // Each fixed collection gets its own instance of this flag. It starts true and has
                // no category set, unlike the other parameters in this method.
                Parameter improveSceneChangeQuality = new Parameter(Vocabulary.ImproveScenChangeQuality, typeof(bool), false);
                improveSceneChangeQuality.Name = "Improve Scene Change Quality";
                improveSceneChangeQuality.Description = "Determines whether the encoder should allocate more bits for scene changes in fixed GOP size encodes. While this setting should generally be enabled, in very rare cases it may result in slight VBV overflows.";
                improveSceneChangeQuality.Value = true;
                improveSceneChangeQuality.DefaultValue = true;

				collection.Parameters.Add(improveSceneChangeQuality);

				gopSelection.Collections.Add(collection);

				// The flag lets only the first loop pass set SelectedCollection. The default is
				// therefore "IBBPBBPBBPBBPBB", the first array entry, not Manual.
				if (isFirstCollection)
				{
					isFirstCollection = false;
					gopSelection.SelectedCollection = collection;
				}
			}

			// The selection is registered only after all sixteen collections (Manual plus fifteen
			// fixed) have been added.
			transcoder.ParameterSelections.Add(gopSelection);

			Parameter parameter2 = new Parameter(Vocabulary.X264OpenGop, typeof(bool), false)
				{
					Name = "Open GOP",
					Category = category.Identifier,
					Description = "Determines whether each GOP is open or closed (--open-gop)."
				};
			// Open GOP starts true and is bindable.
			parameter2.Value = true;
			parameter2.DefaultValue = true;
			parameter2.Bindable = true;
			transcoder.Parameters.Add(parameter2);

			parameter2 = new Parameter("Intra DC Precision", Vocabulary.X262IntraDC, typeof(int));
			parameter2.Category = category.Identifier;
			parameter2.Description = "Adjusts the intra DC precision value.";
			// Starts at 9 within 8 to 11 in steps of 1, which gives four combo choices: 8, 9, 10
			// and 11.
			parameter2.Value = 9;
			parameter2.DefaultValue = 9;
			parameter2.MinimumValue = 8;
			parameter2.MaximumValue = 11;
			parameter2.IncrementValue = 1;
			parameter2.Editor = EditorType.Combo;
			transcoder.Parameters.Add(parameter2);

			parameter2 = new Parameter("Chroma", Vocabulary.X262Chroma, typeof(string));
			parameter2.Category = category.Identifier;
			parameter2.Description = "Sets the chroma value.";
			// Starts as i420 and stays unbindable, since nothing sets Bindable after the enum
			// call.
			AddEnumParameterValues(parameter2, typeof(X262Chroma), X262Chroma.i420);
			transcoder.Parameters.Add(parameter2);


            Parameter fastPSkip = new Parameter(Vocabulary.X262FastPSkip, typeof(bool), false)
            {
                Name = "Early skip detection on P-frames",
                Category = category.Identifier,
                Description = "Enables early skip detection on P-frames (command if disabled: --no-fast-pskip)."
            };
            // Starts false, so early skip detection is off by default.
            fastPSkip.Value = false;
            fastPSkip.DefaultValue = false;
            parameter2 = fastPSkip;
            transcoder.Parameters.Add(parameter2);


            Parameter threads = new Parameter(Vocabulary.X262Threads, typeof(int), false)
            {
                Name = "Threads",
                Category = category.Identifier,
                Description = "Controls the number of threads used (--threads)."
            };
            // Starts at 8. No minimum, maximum or step is set, unlike the other integer parameters
            // in this file.
            threads.Value = 8;
            threads.DefaultValue = 8;
            parameter2 = threads;
            transcoder.Parameters.Add(parameter2);
		}


        /// <summary>
        /// Builds a rate-control selection and adds it to the codec's Selections, not to a
        /// component. Its four collections, in order, are constant quantizer, constant rate factor,
        /// average bit rate and constant bit rate, and average bit rate is preselected. No category
        /// is assigned to any of these parameters.
        /// </summary>
        protected static void AddX262RateControlSelection(Codec codec)
		{
			Selection selection = new Selection();
			selection.Name = "Rate Control";
			selection.Description = "Selects the rate control method (--qp, --crf, --bitrate).";

            Collection collection = new Collection() { Name = "Constant Quantizer", Identifier = Vocabulary.X264ConstantQuantizerCollection };

			Parameter parameter = new Parameter("Quantizer", Vocabulary.X264Quantizer, typeof(int));
			parameter.Description = "Sets the quantizer (--qp).";
			// Starts at 25 within 0 to 100 in steps of 1.
			parameter.Value = 25;
			parameter.DefaultValue = 25;
			parameter.MinimumValue = 0;
			parameter.MaximumValue = 100;
			parameter.IncrementValue = 1;
			parameter.Bindable = true;
			collection.Parameters.Add(parameter);

			selection.Collections.Add(collection);

            collection = new Collection() { Name = "Constant Rate Factor", Identifier = Vocabulary.X264ConstantRateFactorCollection };

			parameter = new Parameter("Rate factor", Vocabulary.X264RateFactor, typeof(double));
			parameter.Description = "Sets the rate factor (--crf).";
			// A double that starts at 23.0 within 0.0 to 51.0. The step of 1.0 limits reachable
			// values to whole numbers.
			parameter.Value = 23.0;
			parameter.DefaultValue = 23.0;
			parameter.MinimumValue = 0.0;
			parameter.MaximumValue = 51.0;
			parameter.IncrementValue = 1.0;
			parameter.Bindable = true;
			collection.Parameters.Add(parameter);

			selection.Collections.Add(collection);

            collection = new Collection() { Name = "Average Bit Rate", Identifier = Vocabulary.X264AverageBitRateCollection };
            // The variable collection is reused for the constant-bit-rate collection below. This
            // saved reference is what lets the last step select average bit rate.
            Collection averageBitRateCollection = collection;

            // Average-bit-rate and constant-bit-rate each hold a separate Parameter under the same
            // Vocabulary.Bitrate identifier, with the same 24 to 60000 kbps range and a start of
            // 3000.
            parameter = new Parameter(Vocabulary.Bitrate, typeof(int), true);
            parameter.Name = "Target Bit Rate";
            parameter.Description = "Sets the target bit rate for this stream when using Average Bit Rate (ABR) mode (--bitrate).";
			parameter.Unit = "kbps";
			parameter.Value = 3000;
			parameter.DefaultValue = 3000;
			parameter.MinimumValue = 24;
			parameter.MaximumValue = 60000;
			parameter.IncrementValue = 1;
			collection.Parameters.Add(parameter);

			parameter = new Parameter("VBV Maximum Rate", Vocabulary.X264VbvMaximumRate, typeof(int));
			parameter.Description = "Sets the maximum rate the VBV buffer should be assumed to refill at (--vbv-maxrate).";
			// Starts at 0 within 0 to 50000 kbps. No step is set here or for the buffer size
			// below.
			parameter.Value = 0;
			parameter.DefaultValue = 0;
			parameter.Unit = "kbps";
			parameter.MinimumValue = 0;
			parameter.MaximumValue = 50000;
			parameter.Bindable = true;
			collection.Parameters.Add(parameter);

            parameter = new Parameter("VBV Buffer Size", Vocabulary.X264VbvBufferSize, typeof(int));
			parameter.Description = "Sets the size of the VBV buffer (--vbv-bufsize).";
			parameter.Value = 0;
			parameter.DefaultValue = 0;
			parameter.Unit = "kbit";
			parameter.MinimumValue = 0;
			parameter.MaximumValue = 50000;
			parameter.Bindable = true;
			collection.Parameters.Add(parameter);

            parameter = new Parameter("VBV Initial Fill", Vocabulary.X264VbvInitialFill, typeof(int));
            parameter.Description = "Sets how full the VBV Buffer must be before playback starts (--vbv-init).  Initial fill is  vbv-init * vbv-bufsize.";
			// A whole percentage from 0 to 99, starting at 90.
			parameter.Value = 90;
			parameter.Unit = "%";
			parameter.DefaultValue = 90;
			parameter.MinimumValue = 0;
			parameter.MaximumValue = 99;
			parameter.Bindable = true;
			collection.Parameters.Add(parameter);

			selection.Collections.Add(collection);
            collection = new Collection() { Name = "Constant Bit Rate", Identifier = Vocabulary.X264ConstantBitRateCollection };

            collection.Description = "Parameterizes the Average Bitrate mode in order to achieve a constant bit rate.";
			parameter = new Parameter(Vocabulary.Bitrate, typeof(int), true);
			parameter.Name = "Bit Rate";
			parameter.Description = "Sets the bit rate for this stream (--bitrate).";
			parameter.Unit = "kbps";
			parameter.Value = 3000;
			parameter.DefaultValue = 3000;
			parameter.MinimumValue = 24;
			parameter.MaximumValue = 60000;
			parameter.IncrementValue = 1;
			collection.Parameters.Add(parameter);

			// Ranges from 0.25 to 10 seconds in steps of 0.25, which gives 40 reachable values,
			// starting at 1.0.
			parameter = new Parameter(Vocabulary.X264ConstantBitRateWindowSize, typeof(double), true);
			parameter.Name = "Buffer Delay";
			parameter.Description = "Modifies the VBV buffer for an equivalent window size (i.e. the VBV buffer will be the same as the bitrate for a 1 second window).";
			parameter.Unit = "s";
			parameter.Value = 1.0;
			parameter.DefaultValue = 1.0;
			parameter.MinimumValue = 0.25;
			parameter.MaximumValue = 10.0;
			parameter.IncrementValue = 0.25;
			collection.Parameters.Add(parameter);

			selection.Collections.Add(collection);
			// Average bit rate is preselected even though constant bit rate was added last.
			selection.SelectedCollection = averageBitRateCollection;

			codec.Selections.Add(selection);
		}

        /// <summary>
        /// Fills an exclusive parameter's option list from an enum using reflection. Only members
        /// with an XmlEnumAttribute and no InvisisbleEntry attribute contribute, and the option
        /// text is the attribute's Name, not the member name. The member matching value supplies
        /// both the current value and the default. If that member is hidden, lacks the attribute,
        /// or value is not one of its members, both stay as they were. Bindable is always
        /// overwritten with the bindable argument.
        /// </summary>
        public static void AddEnumParameterValues(Parameter parameter, System.Type type, object value, bool sort = false, bool bindable = false)
        {
            parameter.IsExclusive = true;
            parameter.Bindable = bindable;

            // Enum.GetNames orders names by underlying value, so the option list follows that
            // order unless sort is requested.
            var fieldNames = System.Enum.GetNames(type);
            var names = new System.Collections.Generic.List<string>();

            for (int i = 0; i < fieldNames.Length; ++i)
            {
                var field = type.GetField(fieldNames[i]);

                // Hidden members are skipped before the default check, so a hidden value can never
                // become the default.
                if (field.GetCustomAttributes(typeof(InvisisbleEntry), false).Length > 0)
                {
                    continue;
                }

                var attributes = field.GetCustomAttributes(typeof(System.Xml.Serialization.XmlEnumAttribute), false);
                if (attributes.Length > 0)
                {
                    var attribute = attributes[0] as System.Xml.Serialization.XmlEnumAttribute;
                    // The match compares member names, so value must be a member of this enum. For
                    // any other value GetName returns null and Equals fails, so no default is set.
                    if (fieldNames[i].Equals(System.Enum.GetName(type, value)))
                    {
                        parameter.SetValue(attribute.Name);
                        parameter.DefaultValue = attribute.Name;
                    }
                    names.Add(attribute.Name);
                }
            }

            // Sorting happens after the value and default are chosen, so it changes only the order
            // in which options appear.
            if (sort)
            {
                names.Sort();
            }

            // Options are added only after the loop and the optional sort, so AddOptionalValue
            // sees the final order.
            names.ForEach(n => parameter.AddOptionalValue(n));
        }

        /// <summary>
        /// As above, and also sets whether the user may disable the parameter.
        /// </summary>
        public static void AddEnumParameterValues(Parameter parameter, System.Type type, object value, bool disableable, bool bindable, bool sort = false)
        {
            // This call passes the first overload all five of its arguments, while this overload
            // would need its optional sort filled in. C# prefers the candidate with no omitted
            // optional parameters, so the call resolves to the first overload and does not
            // recurse.
            AddEnumParameterValues(parameter, type, value, sort, bindable);
            // Set after delegating because the first overload never touches IsDisableable.
            parameter.IsDisableable = disableable;
        }
    }
}
