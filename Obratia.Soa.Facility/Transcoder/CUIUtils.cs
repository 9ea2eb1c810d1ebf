/*
 * Builds the option trees that describe transcoder components: filters, parameters, selections,
 * streams, containers and whole converters, all keyed by identifiers from the shared vocabulary.
 * It also reads HDR metadata back out of a configured parameter list. The public factories put
 * their trees together from the private helpers. MediaExpansionConverter, for example, adds decode
 * and encode streams and then four insert-segment filters, each built from five selection helpers,
 * and the JPEG2000 reader fills a container with a trim collection and streams whose audio entries
 * get language and silence parameters. Every method is static and builds fresh objects on each
 * call. The only things read from outside are CTranscoderType.GetTranscoderType, which decides
 * whether Anc streams and options are added, and the file system, in GetLicenseDirectory.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using System.Windows.Media;
using System.ServiceModel;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Facility.Transcoder.Model;

using Obratia.Dib;
using Stream = Obratia.Soa.Vocabulary.Stream;

namespace Obratia.Soa.Facility.Transcoder
{
    /// <summary>
    /// Stateless holder of static factory helpers; nothing is cached between calls, so each
    /// returned tree belongs to the caller and may be changed without affecting later calls.
    /// </summary>
    public class CUIUtils
    {
        #region NexGuard G2

        /// <summary>
        /// Returns a video filter whose Order is taken from the caller's counter, which is then
        /// advanced by one: with order at 5, the filter gets Order 5 and the caller sees 6
        /// afterwards. The bLimitToStreaming flag switches the Watermark ID parameter between a
        /// two-value streaming range and a wide numeric range. licenseGuid becomes the feature
        /// identifier that gates the filter by output licensing.
        /// </summary>
        public static Filter CreateNexGuardG2FilterUI(ref int order, string filterName, Guid licenseGuid, bool bLimitToStreaming)
        {
			var f2 = new Filter();
			f2.Identifier = Vocabulary.NexGuardWatermarkG2FilterIdentifier;
            f2.Essence = EssenceType.Video;
            f2.Name = filterName;
            f2.Description = "Embeds NexGuard watermark into video streams.";
            // Post-increment, so this filter uses the current value and the next filter the caller
            // creates gets the following number.
            f2.Order = order++;

			// nexGuard and f2 refer to the same object; everything set below goes onto the filter
			// that is returned.
			var nexGuard = f2;
            // Licensing is attached with LicenseRestriction.Output and then stamped with the
            // current maintenance version, the same pattern used by the converters further down.
            nexGuard.Feature = new Feature(licenseGuid, "NexGuard Watermarking", LicenseRestriction.Output) { };
            nexGuard.Feature.SetMaintenanceVersion(VantageVersion.MaintenanceVersion);

			// A two-way choice: one collection carries no parameters, the other carries the
			// License String parameter; only the collection picked in SelectedCollection applies.
			var watermarkLickeContentSelection = new Selection()
			{
                Name = "Watermark License String for Cloud Deployment",
                Identifier = Vocabulary.NexGuardWatermarkLicenseContentSelection,
			};
			var watermarkLicenseContentCollection = new Collection() { Name = "No Specify Watermark License Contents", Identifier = Vocabulary.NexGuardWatermarkLicenseContentCollection };

            watermarkLickeContentSelection.Collections.Add(watermarkLicenseContentCollection);

			// The display names and variable names of the two collections are used exactly as
			// written; go by the identifiers, not the names, when matching them elsewhere.
			var watermarkLicenseNoContentCollection = new Collection() { Name = "Apply Specify Watermark License Contents", Identifier = Vocabulary.NexGuardWatermarkLicenseNoContentCollection };
			watermarkLickeContentSelection.Collections.Add(watermarkLicenseNoContentCollection);

			var watermarkLicenseModuleParam = new Parameter(Vocabulary.NexGuardWatermarkLicenseContent, typeof(string))
			{
				Name = "License String",
                Description = "License String"
			};
			// The License String parameter lives only in watermarkLicenseNoContentCollection, so
			// it has an effect only while that collection is the selected one.
			watermarkLicenseNoContentCollection.Parameters.Add(watermarkLicenseModuleParam);

            // The default choice is watermarkLicenseContentCollection, which has no parameters, so
            // a new filter starts without a license string.
            watermarkLickeContentSelection.SelectedCollection = watermarkLicenseContentCollection;
            nexGuard.Selections.Add(watermarkLickeContentSelection);

            // Streaming defaults: range 0 to 1 and starting value 0; the branch below replaces all
            // four values when bLimitToStreaming is false.
            int payloadMax = 1;
            string payloadDescription = "Specifies payload of NexGuard watermark converter. For streaming use 0 and 1 for A and B streaming variants";
            int wmi = 0;
            int payloadMin = 0;
            // Non-streaming case: range becomes 1 to 0x3fffff, starting value 10000, with a
            // description that drops the mention of the A and B variants.
            if (bLimitToStreaming == false)
            {
                payloadMax = 0x3fffff;
                payloadDescription = "Specifies payload of NexGuard watermark converter.";
                wmi = 10000;
                payloadMin = 1;
            }

            // Value and DefaultValue both come from wmi, so resetting the parameter returns it to
            // 0 for streaming or 10000 otherwise.
            var payloadParam = new Parameter(Vocabulary.NexGuardWatermarkG2Payload, typeof(int))
            {
                Name = "Watermark ID",
                Description = payloadDescription,
                Value = wmi,
                DefaultValue = wmi,
                MinimumValue = payloadMin,
                MaximumValue = payloadMax,
                IncrementValue = 1,
                IsExclusive = true,
            };

            // In streaming mode the two allowed values are also listed as options, which together
            // with IsExclusive limits the choice to 0 or 1.
            if (bLimitToStreaming)
            {
                payloadParam.AddOptionalValue(0);
                payloadParam.AddOptionalValue(1);
            }

            nexGuard.Parameters.Add(payloadParam);

            List<string> modelList = null;

			// Preset parameter is bindable, so its value may come from a workflow variable rather
			// than from the option list.
			var presetModelParam = new Parameter(Vocabulary.NexGuardWatermarkG2Presets, typeof(string))
			{
				Name = "Preset Name",
				Description = "Specifies the preset to use for NexGuard's Watermarking Algorithms",
                Bindable = true
			};

			// With no preset names available the parameter is left with an empty string value and
			// no optional values.
			if (modelList == null || modelList.Count == 0)
			{
				presetModelParam.Value = "";
			}
			else
			{
                presetModelParam.IsExclusive = true;
                presetModelParam.IsDisableable = false;
                presetModelParam.Enabled = true;
                foreach (var s in modelList)
                {
                    presetModelParam.AddOptionalValue(s);
                }

                presetModelParam.Value = modelList.First();
            }

            nexGuard.Parameters.Add(presetModelParam);

            // Strength parameter is string-typed; its options are the names of ENexGuardG2Sterngth
            // filled in by Capability.AddEnumParameterValues, with ENexGuardG2Sterngth.Default as
            // the default.
            var customModelParam = new Parameter(Vocabulary.NexGuardWatermarkStengthParam, typeof(string)
            )
            {
                Name = "NexGuard Watermark Strength",
                Description = "Specifies stength of NexGuard watermark converter."
            };
            Capability.AddEnumParameterValues(customModelParam, typeof(ENexGuardG2Sterngth), ENexGuardG2Sterngth.Default, false, true);
            nexGuard.Parameters.Add(customModelParam);

            return nexGuard;
        }

        #endregion

        #region VideoProcessor utils
        /// <summary>
        /// Gives audio and subtitle streams a disableable Language override, starting disabled;
        /// every other essence type returns unchanged.
        /// </summary>
        private static void AddLanguageParameter(Stream stream)
        {
            // Video, Anc and any other essence leave the method here, so only two essence types
            // ever get this parameter.
            if (stream.Essence != EssenceType.Audio && stream.Essence != EssenceType.Subtitle)
                return;

            Parameter param = new Parameter(Vocabulary.Language, typeof(string))
            {
                IsDisableable = true,
                Enabled = false,
                Name = "Language",
                Description = "Overrides the language associated with this audio stream.  NOTE:  If variable binding is utilized, the value in the Text variable must exactly match one of the original language selections in the encoder.",
                IsExclusive = true
            };

            // "Default" is added first, so it heads the option list, and it is set as both default
            // and current value before any culture names are added.
            param.AddOptionalValue("Default");
            param.DefaultValue = "Default";
            param.SetValue("Default");

            // Every culture the framework reports for CultureTypes.AllCultures contributes its
            // EnglishName as an option, in the order GetCultures returns them; no sorting is done
            // here.
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                param.AddOptionalValue(ci.EnglishName);
            }

            stream.Parameters.Add(param);
        }

        /// <summary>
        /// Adds one stream to the container's stream list and returns it so the caller can attach
        /// more parameters, as J2K_GPUAcceleratedContainerReader does for its audio stream.
        /// </summary>
        private static Stream AddContainerReaderStream(Container container, Guid identifier, EssenceType essence, bool enabled)
        {
            Stream stream = new Stream { Identifier = identifier, Essence = essence, Enabled = enabled };
            container.Streams.Add(stream);
            // Language parameter is added only for audio and subtitle essences;
            // AddLanguageParameter itself makes that check.
            AddLanguageParameter(stream);
            // Audio streams also get their own silence-generation parameter;
            // CreateSilenceGeneratorParameter builds a new instance for each call, so streams
            // never share one.
            if (essence == EssenceType.Audio)
                stream.Parameters.Add(CreateSilenceGeneratorParameter());
            return stream;
        }

        /// <summary>
        /// Adds the "Media to Keep" list: a template of start time, end time and a timing flag,
        /// from which the user may create zero to twenty segment entries.
        /// </summary>
        private static void AddTrimCategory(Container container)
        {
            // This ParameterSet is the template that ParameterSetCollection is constructed from,
            // so each segment entry has the three parameters added below.
            var trimSettings = new ParameterSet() { Identifier = Vocabulary.TrimSetTemplate };
            var parameter = new Parameter(Vocabulary.MediaStartTimeParam, typeof(global::Obratia.Soa.Media.TimeCode))
            {
                Name = "Media start time (inclusive)",
                Description = "Offset to the start (inclusive) of the kept section of input media.  Media prior to this time will be trimmed.",
                Editor = EditorType.TimeCode,
                Value = new global::Obratia.Soa.Media.TimeCode(30, false),
                DefaultValue = new global::Obratia.Soa.Media.TimeCode(30, false)
            };
            trimSettings.Parameters.Add(parameter);

            parameter = new Parameter(Vocabulary.MediaEndTimeParam, typeof(global::Obratia.Soa.Media.TimeCode))
            {
                Name = "Media end time (exclusive)",
                Description = "Offset to the end (exclusive) of the kept section of input media.  This frame, and subsequent frames, will be trimmed.",
                Editor = EditorType.TimeCode,
                Value = new global::Obratia.Soa.Media.TimeCode(30, false)
            };
            trimSettings.Parameters.Add(parameter);

            // When true, the start and end times are read against the container-level source
            // timecode rather than as offsets from the media start.
            parameter = new Parameter(Vocabulary.MediaSourceVideoTimingParam, typeof(bool))
            {
                Name = "Use source media video timing",
                Description = "If enabled, the media start time and media end time parameters are based on the container-level source timecode.",
                Value = false
            };
            trimSettings.Parameters.Add(parameter);

            // Starts disabled with Min 0 and Max 20, so a new container has no trim segments until
            // the list is enabled.
            var trimSettingsBoard = new ParameterSetCollection(trimSettings)
            {
                Identifier = Vocabulary.TrimSetCollection,
                Name = "Media to Keep",
                Description = "The list of segments to keep during the transcode process.  Everything else will be removed.",
                Enabled = false,
                Min = 0,
                Max = 20
            };
            container.ParameterSetCollections.Add(trimSettingsBoard);
        }

        /// <summary>
        /// Searches upward from baseDirectory for a directory named by appending directoryName and
        /// containing at least one *.lic file, and returns its path or null. Example with
        /// baseDirectory C:\x\y and directoryName \Lic: it tests C:\x\y\Lic, then C:\x\Lic, then
        /// C:\Lic, stopping at the first that exists and holds a .lic file.
        /// </summary>
        public static string GetLicenseDirectory(string baseDirectory, string directoryName)
        {
            string currentDir = null;

            DirectoryInfo parent = null;
            currentDir = baseDirectory;
            // Parent is taken from baseDirectory before the name is appended, so the next
            // candidate is a sibling-level directory one step higher.
            parent = Directory.GetParent(currentDir);
            // Plain string concatenation: directoryName must carry its own leading path separator,
            // since nothing is inserted between the two parts.
            currentDir = currentDir + directoryName;

            // The loop runs only while a parent exists; when baseDirectory is a root, GetParent
            // returns null and only baseDirectory plus directoryName is tested, by the checks
            // after the loop.
            while (parent != null)
            {
                if (!Directory.Exists(currentDir))
                {
                    currentDir = parent.FullName;
                    parent = Directory.GetParent(currentDir);
                    currentDir = currentDir + directoryName;
                }
                else
                {
                    // The first candidate holding a .lic file ends the search; a directory that
                    // exists but is empty of .lic files does not.
                    if (Directory.GetFiles(currentDir, "*.lic").Length > 0)
                    {
                        break;
                    }

                    // An existing candidate without license files is skipped in the same way as a
                    // missing one, moving one level up.
                    currentDir = parent.FullName;
                    parent = Directory.GetParent(currentDir);
                    currentDir = currentDir + directoryName;
                }
            }

            // These checks are needed because the loop can end with parent null while the last
            // candidate, the one built from the root, has not yet been tested; they also confirm
            // the candidate found by the break.
            if (!Directory.Exists(currentDir))
            {
                return null;
            }

            if (Directory.GetFiles(currentDir, "*.lic").Length == 0)
            {
                return null;
            }

            return currentDir;
        }

		/// <summary>
		/// Generic so the caller picks the concrete component type; T is created with its
		/// parameterless constructor. The container is returned through the out parameter and the
		/// reader component as the result, and both receive their own Manual built from the same
		/// manualString.
		/// </summary>
		public static Component J2K_GPUAcceleratedContainerReader<T>(string manualString, out Container container) where T : Component, new()
		{
			var containerReader = new T { Name = "JPEG2000 GPU Accelerated", Description = "JPEG2000 GPU Accelerated", Identifier = Vocabulary.J2K_GPUContainerReaderIdentifier };
			// Licensing is tied to the JPEG2000 CUDA codec identifier with output restriction, not
			// to the reader's own identifier.
			containerReader.Feature = new Feature(Vocabulary.ComprimatoJpeg2000CUDACodecIdentifier, "JPEG2000 GPU Accelerated", LicenseRestriction.Output);

			container = new Container { Name = "JPEG2000 GPU Accelerated", Identifier = Vocabulary.J2K_GPUContainerIdentifier, Manual = new Manual(manualString)};
			// Trim list is added before the streams, so the container's ParameterSetCollections
			// hold the "Media to Keep" entry.
			AddTrimCategory(container);

			containerReader.Manual = new Manual(manualString);
			// Three streams are added, all enabled: default video, the audio group and the Vanc
			// stream; the audio stream also gets language and silence parameters from
			// AddContainerReaderStream.
			AddContainerReaderStream(container, Capability.DefaultVideoStream, EssenceType.Video, true);
			Stream audio = AddContainerReaderStream(container, Capability.AudioStreams, EssenceType.Audio, true);
			// Extra audio option, starting disabled, attached only to the audio stream captured
			// above.
			var param = new Parameter(Vocabulary.PreserveAudioTracksParam, typeof(bool))
			{
				Name = "Preserve original audio tracks",
				Description = "If enabled, preserves (direct convert) all original audio tracks from the source to output. It will fail if the target encoder doesn't support any of the original track types.",
				Enabled = false
			};
			audio.Parameters.Add(param);
			AddContainerReaderStream(container, Capability.VancStream, EssenceType.Anc, true);

			return containerReader;
		}

		#endregion 

		#region Filters


		/// <summary>
		/// Builds a video filter for .cube and .3dl lookup tables plus six input and output colour
		/// settings. The order value is copied as is; unlike the NexGuard factory, no counter is
		/// advanced for the caller.
		/// </summary>
		public static Filter CreateColorLookupTableFilter(int order)
        {
            Filter filter = new Filter()
            {
                Essence = EssenceType.Video,
                Name = "Color Lookup Table",
                Description = "Allows processing of .cube files for colorspace conversion. Supports 1D and 3D LUT.",
            };
            filter.Identifier = Vocabulary.ColorLookupTableFilterIdentifier;
            filter.Order = order;

            // Uri-typed and bindable, so the LUT path can come from the file picker or from a
            // workflow variable; EditorDetail is a standard file-dialog filter string of
            // description and pattern pairs.
            var param = new Parameter(Vocabulary.ColorLookupTableCubeParam, typeof(Uri))
            {
                Name = "Color Lookup Table",
                Description = "The path to the Cube file that defines the color lookup table.",
                Editor = EditorType.File,
                EditorDetail = "Cube files (*.cube)|*.cube|Autodesk files (*.3dl)|*.3dl",
                Bindable = true
            };
            filter.Parameters.Add(param);

            // The colour parameters below reuse the same identifiers as CreateColorSpaceFilter, so
            // code reading one filter's settings by identifier will also match the other's.
            param = new Parameter(Vocabulary.InputColorPrimariesParam, typeof(string))
            {
                Name = "Input Color Primaries",
                Description = "Sets the input primaries.",
                Enabled = true
            };
            // All six colour settings draw their options from the extended enums with SAS as the
            // default and pass Capability.ExcludeAttrib to AddEnumParameterValuesSelected; this
            // call is the only one of the six that passes false as the fourth argument.
            Capability.AddEnumParameterValuesSelected(param, typeof(ColorPrimariesEx), ColorPrimariesEx.SAS, false, typeof(Capability.ExcludeAttrib), true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.InputColorTransferFuncParam, typeof(string))
            {
                Name = "Input Transfer Function",
                Description = "Sets the input color transfer function.",
                Enabled = true
            };
            Capability.AddEnumParameterValuesSelected(param, typeof(ColorTransferFunctionEx), ColorTransferFunctionEx.SAS, true, typeof(Capability.ExcludeAttrib), true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.InputColorRange, typeof(string))
            {
                Name = "Input Video Range",
                Description = "Sets the input color range.",
                Enabled = true
            };
            Capability.AddEnumParameterValuesSelected(param, typeof(VideoRangeEx), VideoRangeEx.SAS, true, typeof(Capability.ExcludeAttrib), true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.OutputColorPrimariesParam, typeof(string))
            {
                Name = "Output Color Primaries",
                Description = "Sets the output primaries.",
                Enabled = true
            };
            Capability.AddEnumParameterValuesSelected(param, typeof(ColorPrimariesEx), ColorPrimariesEx.SAS, true, typeof(Capability.ExcludeAttrib), true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.OutputColorTransferFuncParam, typeof(string))
            {
                Name = "Output Transfer Function",
                Description = "Sets the output color transfer function.",
                Enabled = true
            };
            Capability.AddEnumParameterValuesSelected(param, typeof(ColorTransferFunctionEx), ColorTransferFunctionEx.SAS, true, typeof(Capability.ExcludeAttrib), true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.OutputColorRange, typeof(string))
            {
                Name = "Output Video Range",
                Description = "Sets the output color range.",
                Enabled = true
            };
            Capability.AddEnumParameterValuesSelected(param, typeof(VideoRangeEx), VideoRangeEx.SAS, true, typeof(Capability.ExcludeAttrib), true);
            filter.Parameters.Add(param);

            return filter;
        }

		/// <summary>
		/// Builds a colour conversion filter with four input settings (primaries, transfer
		/// function, matrix, range) and the matching four output settings, each defaulting to the
		/// Auto member of its enum.
		/// </summary>
		public static Filter CreateColorSpaceFilter(int order)
        {
            Filter filter = new Filter()
            {
                Essence = EssenceType.Video,
                Name = "Color Space",
                Description = "Controls color conversion by specifying input and output primaries, transfer function and matrix.",
            };
            filter.Identifier = Vocabulary.ColorSpaceFilterIdentifier;
            filter.Order = order;

            Parameter param = new Parameter(Vocabulary.InputColorPrimariesParam, typeof(string))
            {
                Name = "Input Color Primaries",
                Description = "Sets the input primaries.",
                Enabled = true
            };
            // Unlike the lookup-table filter, all enum members are offered here through
            // AddEnumParameterValues, with no exclusion attribute type passed.
            Capability.AddEnumParameterValues(param, typeof(ColorPrimariesEx), ColorPrimariesEx.Auto, true, true);            
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.InputColorTransferFuncParam, typeof(string))
            {
                Name = "Input Transfer Function",
                Description = "Sets the input color transfer function.",
                Enabled = true
            };
            Capability.AddEnumParameterValues(param, typeof(ColorTransferFunctionEx), ColorTransferFunctionEx.Auto, true, true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.InputColorMatrixParam, typeof(string))
            {
                Name = "Input Color Matrix",
                Description = "Sets the input matrix coefficients signaling.",
                Enabled = true
            };
            Capability.AddEnumParameterValues(param, typeof(ColorMatrixEx), ColorMatrixEx.Auto, true, true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.InputColorRange, typeof(string))
            {
                Name = "Input Video Range",
                Description = "Sets the input color range.",
                Enabled = true
            };
            Capability.AddEnumParameterValues(param, typeof(VideoRangeEx), VideoRangeEx.Auto, true, true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.OutputColorPrimariesParam, typeof(string))
            {
                Name = "Output Color Primaries",
                Description = "Sets the output primaries.",
                Enabled = true
            };
            Capability.AddEnumParameterValues(param, typeof(ColorPrimariesEx), ColorPrimariesEx.Auto, true, true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.OutputColorTransferFuncParam, typeof(string))
            {
                Name = "Output Transfer Function",
                Description = "Sets the output color transfer function.",
                Enabled = true
            };
            Capability.AddEnumParameterValues(param, typeof(ColorTransferFunctionEx), ColorTransferFunctionEx.Auto, true, true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.OutputColorMatrixParam, typeof(string))
            {
                Name = "Output Color Matrix",
                Description = "Sets the output matrix coefficients signaling.",
                Enabled = true
            };
            Capability.AddEnumParameterValues(param, typeof(ColorMatrixEx), ColorMatrixEx.Auto, true, true);
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.OutputColorRange, typeof(string))
            {
                Name = "Output Video Range",
                Description = "Sets the output color range.",
                Enabled = true
            };
            Capability.AddEnumParameterValues(param, typeof(VideoRangeEx), VideoRangeEx.Auto, true, true);
            filter.Parameters.Add(param);

            return filter;
        }

        /// <summary>
        /// Appends an output stream with an empty Name to the given collection and returns it; the
        /// collection is mutated in place, so callers pass converter.EncodeStreams directly.
        /// </summary>
        public static Stream AddOutputStream(System.Collections.ObjectModel.ObservableCollection<Stream> streams, Guid identifier, EssenceType essence, bool enabled)
        {
            Stream outStream = new Stream();
            outStream.Identifier = identifier;
            outStream.Essence = essence;
            outStream.Name = string.Empty;
            outStream.Enabled = enabled;
            streams.Add(outStream);

            return outStream;
        }


		/// <summary>
		/// Adds one string parameter whose options come from Capability.AudioChannel, starting at
		/// None, and marks it bindable so a label can be supplied by a variable.
		/// </summary>
		public static void AddChannelParameter(Filter filter, Guid guid, string name)
        {
            Parameter vocabParam = new Parameter(guid, typeof(string))
            {
                Name = name,
            };

            Capability.AddEnumParameterValues(vocabParam, typeof(Capability.AudioChannel), Capability.AudioChannel.None, false, false);
            vocabParam.Bindable = true;
            vocabParam.Description = "The channel label to be assigned to the specified channel.";
            filter.Parameters.Add(vocabParam);
        }

		/// <summary>
		/// Attaches a Channel Designation filter to the stream and gives it 32 channel parameters
		/// named "Channel 1" to "Channel 32".
		/// </summary>
		public static void AddChannelMapFilter(Stream stream, string manualString)
        {
            Filter filter = new Filter();
            filter.Identifier = Vocabulary.ChannelMapFilterIdentifier;
            filter.Essence = EssenceType.Audio;
            filter.Name = "Channel Designation";
            filter.Description = "The Channel Designation filter allows the user to configure audio channel labels according to their function.";
            filter.Manual = new Manual(manualString);
            stream.Filters.Add(filter);

            // A byte counter is enough here: it stops at 32, well inside its range, so the
            // increment never wraps.
            for (byte i = 1; i <= 32; ++i)
            {
                // A fresh copy of the base GUID's bytes is taken on each pass; Guid.ToByteArray
                // returns a new array each time, so changing byte 4 never alters
                // Capability.AudioChannelX itself.
                byte[] stemChannelId = Capability.AudioChannelX.ToByteArray();
                // Byte 4 is the low byte of the GUID's second group in ToByteArray's layout;
                // setting it to 1 to 32 gives 32 identifiers that differ from the base only there,
                // one per channel.
                stemChannelId[4] = i;

                CUIUtils.AddChannelParameter(filter, new Guid(stemChannelId), "Channel " + i);
            }
        }

        /// <summary>
        /// Builds the template for one loudness-adjustment entry: the channels it applies to,
        /// loudness source and target, peak limiting, and dialog-based measurement settings. Its
        /// identifier is Vocabulary.ImageCompositeSetTemplate, used as it stands.
        /// </summary>
        private static ParameterSet CreateLoudnessParameterSet()
        {
            ParameterSet parameterSet = new ParameterSet
            {
                Identifier = Vocabulary.ImageCompositeSetTemplate
            };

            // Channels are given as one comma-separated string; nothing here checks its format.
            Parameter param = new Parameter(Vocabulary.ApplyToChannelsParam, typeof(string))
            {
                Name = "Apply To Channels",
                Description = "Apply Loudness Adjustment to a set of channels in a comma delineated string.",
            };
            parameterSet.Parameters.Add(param);

            // Source and target loudness share the same bounds: -50 to -10 LKFS in steps of 0.01,
            // starting at -24.
            param = new Parameter(Vocabulary.SourceLoudnessParam, typeof(double))
            {
                Name = "Source Loudness",
                Description = "Indicate the measured loudness of the source.  Typically this parameter should be bound to a variable from an Analysis command.",
                Unit = "LKFS",
                Value = -24.0,
                DefaultValue = -24.0,
                MinimumValue = -50.0,
                MaximumValue = -10.0,
                IncrementValue = 0.01
            };
            parameterSet.Parameters.Add(param);

            param = new Parameter(Vocabulary.TargetLoudnessParam, typeof(double))
            {
                Name = "Target Loudness",
                Description = "Select the target loudness of the output.",
                Unit = "LKFS",
                Value = -24.0,
                DefaultValue = -24.0,
                MinimumValue = -50.0,
                MaximumValue = -10.0,
                IncrementValue = 0.01
            };
            parameterSet.Parameters.Add(param);

            // Apply Peak Limits starts false; Source Peak (-30 to 0 dBFS, start -20) and Peak
            // Limit (-30 to 0 dBFS, start 0) follow it in the set.
            param = new Parameter(Vocabulary.ApplyPeakLimitsParam, typeof(bool))
            {
                Name = "Apply Peak Limits",
                Value = false,
                DefaultValue = false
            };
            parameterSet.Parameters.Add(param);

            param = new Parameter(Vocabulary.SourcePeakParam, typeof(double))
            {
                Name = "Source Peak",
                Description = "Indicate the measured peak of the source.  Typically this parameter should be bound to a variable from an Analysis command.",
                Unit = "dBFS",
                Value = -20.0,
                DefaultValue = -20.0,
                MinimumValue = -30.0,
                MaximumValue = 0.0,
                IncrementValue = 0.01
            };
            parameterSet.Parameters.Add(param);

            param = new Parameter(Vocabulary.PeakLimitParam, typeof(double))
            {
                Name = "Peak Limit",
                Description = "Select the peak loudness of the output.",
                Unit = "dBFS",
                Value = 0.0,
                DefaultValue = 0.0,
                MinimumValue = -30.0,
                MaximumValue = 0.0,
                IncrementValue = 0.01
            };
            parameterSet.Parameters.Add(param);

            // Dialog settings: a flag starting false, then two percentages from 0 to 100 in whole
            // steps, both starting at 50, and a dialog loudness with the same bounds as the source
            // loudness.
            param = new Parameter(Vocabulary.UseDialogBasedMeasurements, typeof(bool))
            {
                Name = "Use Dialog Based Measurements",
                Value = false,
                DefaultValue = false
            };
            parameterSet.Parameters.Add(param);

            param = new Parameter(Vocabulary.SourceDialogPercentageParam, typeof(double))
            {
                Name = "Source Dialog Percentage",
                Description = "Indicate the measured Dialog Percentage in the Source.",
                Unit = "%",
                Value = 50.0,
                DefaultValue = 50.0,
                MinimumValue = 0.0,
                MaximumValue = 100.0,
                IncrementValue = 1.0
            };
            parameterSet.Parameters.Add(param);

            param = new Parameter(Vocabulary.MinimumDialogThresholdParam, typeof(double))
            {
                Name = "Minimum Dialog Threshold",
                Description = "Indicate the Minimum Dialog Threashold required to adjust the outputs loudness.",
                Unit = "%",
                Value = 50.0,
                DefaultValue = 50.0,
                MinimumValue = 0.0,
                MaximumValue = 100.0,
                IncrementValue = 1.0
            };
            parameterSet.Parameters.Add(param);

            param = new Parameter(Vocabulary.SourceDialogLoudnessParam, typeof(double))
            {
                Name = "Source Dialog Loudness",
                Description = "Indicate the measured loudness of the dialog.  Typically this parameter should be bound to a variable from an Analysis command.",
                Unit = "LKFS",
                Value = -24.0,
                DefaultValue = -24.0,
                MinimumValue = -50.0,
                MaximumValue = -10.0,
                IncrementValue = 0.01
            };
            parameterSet.Parameters.Add(param);

            return parameterSet;
        }

		/// <summary>
		/// Adds an Audio Levels filter to the stream with a disabled master-gain parameter and a
		/// list of up to 32 loudness-adjustment entries built from CreateLoudnessParameterSet.
		/// </summary>
		public static void AddAudioLevelsFilter(Stream stream, int order, string manualString)
        {
            Filter filter = new Filter();
            filter.Identifier = Vocabulary.AudioLevelsFilterIdentifier;
            filter.Essence = EssenceType.Audio;
            filter.Name = "Audio Levels";
            filter.Order = order;

            // This constructor overload takes the display name first and then the identifier; gain
            // runs from -100 to +20 dB in 0.25 steps, starting at 0.
            Parameter vocabParam = new Parameter("Manual Master Gain Adjustment",
                                          Vocabulary.ManualMasterGain,
                                          typeof(double))
            {
                IsExclusive = false,
                Enabled = false,
                IsDisableable = true,
                Value = 0.0,
                DefaultValue = 0.0,
                MinimumValue = -100.0,
                MaximumValue = 20.0,
                IncrementValue = 0.25,
                Unit = "db",
                Description = "Adjusts the master gain of the audio before encoding in the output.",
                Bindable = true
            };

            filter.Parameters.Add(vocabParam);

            // The list starts disabled with Min 0, so no loudness entries exist until it is
            // enabled; it gets the same Order as the filter.
            ParameterSetCollection vocabParamSetCollection =
                new ParameterSetCollection(CreateLoudnessParameterSet())
                    {
                        Identifier = Vocabulary.LoudnessAdjustmentParameterSet,
                        Name = "Loudness Adjustment",
                        Description = "Adjust the loudness of a set of audio channels.",
                        Enabled = false,
                        Min = 0,
                        Max = 32,
                        Order = order,
                    };

            filter.ParameterSetCollections.Add(vocabParamSetCollection);

            filter.Manual = new Manual(manualString);

            stream.Filters.Add(filter);
        }
        #endregion

        /// <summary>
        /// Appends an enabled or disabled audio decode stream and, unless addChannelMap is false,
        /// gives it the 32-channel Channel Designation filter, passing chMapManualString through to
        /// that filter's Manual.
        /// </summary>
        public static Stream AddAudioDecodeStream(System.Collections.ObjectModel.ObservableCollection<Stream> streams, Guid guid, bool enabled, bool addChannelMap = true, string chMapManualString = null)
        {
            Stream inStream = new Stream();
            inStream.Identifier = guid;
            inStream.Essence = EssenceType.Audio;
            inStream.Enabled = enabled;
            streams.Add(inStream);

            if (addChannelMap)
                AddChannelMapFilter(inStream, chMapManualString);

            return inStream;
        }

        /// <summary>
        /// Same as AddInputStream with the essence fixed to video; neither sets a Name, unlike the
        /// output-stream helpers.
        /// </summary>
        public static Stream AddVideoDecodeStream(System.Collections.ObjectModel.ObservableCollection<Stream> streams, Guid identifier, bool enabled)
        {
            Stream inStream = new Stream();
            inStream.Identifier = identifier;
            inStream.Essence = EssenceType.Video;
            inStream.Enabled = enabled;
            streams.Add(inStream);
            return inStream;
        }

        public static Stream AddInputStream(System.Collections.ObjectModel.ObservableCollection<Stream> streams, Guid identifier, EssenceType essence, bool enabled)
        {
            Stream inStream = new Stream();
            inStream.Identifier = identifier;
            inStream.Essence = essence;
            inStream.Enabled = enabled;
            streams.Add(inStream);
            return inStream;
        }

        /// <summary>
        /// Appends to converter.EncodeStreams, so the stream is an output of that converter, and
        /// sets an empty Name as AddOutputStream does.
        /// </summary>
        public static Stream AddVideoOutputStream(Converter converter, Guid identifier, bool enabled)
        {
            Stream outStream = new Stream();
            outStream.Identifier = identifier;
            outStream.Essence = EssenceType.Video;
            outStream.Name = string.Empty;
            outStream.Enabled = enabled;
            converter.EncodeStreams.Add(outStream);
            return outStream;
        }


        #region Insert Segment Filter and other UI.
		/// <summary>
		/// Insert-point choice with Order 1: Beginning, End, or Timecode with its own start
		/// parameter; Beginning is selected by default.
		/// </summary>
		private static Selection AddInsertPointSelection()
        {
            Selection insertPointSelection = new Selection()
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertPointSelection,
                Name = "Insert point",
                Description = "Selects where to insert a segment into the stream. For Timecode, specify the timecode and frames per second (fps) or bind the value to a variable.",
                Order = 1
            };

            Collection insertPointOptionBeginning = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionBeginning,
                Name = "Beginning",
                Description = "Inserts segment at the beginning of the stream."
            };

            Collection insertPointOptionEnd = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionEnd,
                Name = "End",
                Description = "Inserts segment at the end of the stream."
            };

            Collection insertPointOptionTimecode = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionTimeCode,
                Name = "Timecode",
                Description = "Allows the specification of the insert time using a timecode selection (timecode is relative to a 00:00:00:00 starting time)."
            };

            // The only parameter in this selection belongs to the Timecode option, so a start time
            // applies only when Timecode is chosen.
            insertPointOptionTimecode.Parameters.Add(new Parameter(Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionTimeCodeParam, typeof(Obratia.Soa.Media.TimeCode))
            {
                Name = "Start of segment",
                Description = "The start time of the inserted segment.",
                Value = new global::Obratia.Soa.Media.TimeCode(30, false),
                DefaultValue = new global::Obratia.Soa.Media.TimeCode(30, false)
            });

            insertPointSelection.Collections.Add(insertPointOptionBeginning);
            insertPointSelection.Collections.Add(insertPointOptionEnd);
            insertPointSelection.Collections.Add(insertPointOptionTimecode);
            insertPointSelection.SelectedCollection = insertPointOptionBeginning;

            return insertPointSelection;
        }

		/// <summary>
		/// Duration choice with Order 2: an explicit timecode, or the length of the inserted audio
		/// or video; Timecode is the default.
		/// </summary>
		private static Selection AddInsertDurationSelection()
        {
            Selection insertDurationSelection = new Selection()
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationSelection,
                Name = "Duration of segment",
                Description = "Selects how long the inserted segment will last. For Timecode, specify the length of the inserted segment in timecode and frames per second (fps) or bind the value to a variable.",
                Order = 2
            };

            Collection insertDurationOptionTimecode = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationOptionTimeCode,
                Name = "Timecode",
                Description = "Allows the specification of the insert duration using a timecode selection (timecode is relative to a 00:00:00:00 starting time)."
            };
            insertDurationOptionTimecode.Parameters.Add(new Parameter(Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationOptionTimeCodeParam, typeof(Obratia.Soa.Media.TimeCode))
            {
                Name = "Duration of segment",
                Description = "The duration of the inserted segment.",
                Value = new global::Obratia.Soa.Media.TimeCode(30, false),
                DefaultValue = new global::Obratia.Soa.Media.TimeCode(30, false)
            });

            Collection insertDurationOptionFromAudio = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationOptionFromAudio,
                Name = "From audio",
                Description = "Get inserted segment length from the duration of the inserted audio segment."
            };

            Collection insertDurationOptionFromVideo = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationOptionFromVideo,
                Name = "From video",
                Description = "Get inserted segment length from the duration of the inserted video segement."
            };

            insertDurationSelection.Collections.Add(insertDurationOptionTimecode);
            insertDurationSelection.Collections.Add(insertDurationOptionFromAudio);
            insertDurationSelection.Collections.Add(insertDurationOptionFromVideo);
            insertDurationSelection.SelectedCollection = insertDurationOptionTimecode;
            return insertDurationSelection;
        }

		/// <summary>
		/// Video-source choice with Order 3; the options added are Black/color, Still image and
		/// Video, with Black/color selected by default.
		/// </summary>
		private static Selection AddVideoToInsertSelection()
        {
            Selection videoToInsertSelection = new Selection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.VideoToInsertSelection,
                Name = "Video to insert",
                Description = "Selects the video source to insert. For Still or Video, specify the image file location or select the video stream.",
                Order = 3
            };

            Collection videoToInsertOptionBlackColor = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.VideoToInsertOptionBlackColor,
                Name = "Black/color",
                Description = "Insert black for the specified duration."
            };
            // The colour parameter is typed as System.Windows.Media.Color and starts at
            // Colors.Black.
            videoToInsertOptionBlackColor.Parameters.Add(new Parameter(Vocabulary.InsertSegmentFilterIdentifiers.VideoToInsertBlackColorParam, typeof(System.Windows.Media.Color))
            {
                Name = "Color",
                Description = "Insert the selected color for the specified duration",
                Value = Colors.Black,
                DefaultValue = Colors.Black
            });

            Collection videoToInsertOptionColorBars = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.VideoToInsertOptionColorBars,
                Name = "Bars",
                Description = "Insert color bars for the specified duration."
            };
            Parameter vocabParam = new Parameter(Vocabulary.InsertSegmentFilterIdentifiers.VideoToInsertColorBarsParam, typeof(string))
            {
                Name = "Type",
                Description = "Specifies the type of color bars to insert."
            };
            vocabParam.AddEnumOptionalValues<Vocabulary.ColorBars>(Vocabulary.ColorBars.EBU_100, false);
            videoToInsertOptionColorBars.Parameters.Add(vocabParam);

            Collection videoToInsertOptionStillImage = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.VideoToInsertOptionStillImage,
                Name = "Still image",
                Description = "Insert a still image for the specified duration."
            };
            // Uri-typed path with a file-dialog filter listing the usual still-image extensions in
            // one group.
            videoToInsertOptionStillImage.Parameters.Add(new Parameter(Vocabulary.InsertSegmentFilterIdentifiers.VideoToInsertStillImageParam, typeof(Uri))
            {
                Name = "Image path",
                Description = "Selects the path for the still image to insert.",
                Editor = EditorType.File,
                EditorDetail = "All image files(*.bmp,*.gif,*.jpg,*.jpeg,*.png,*.tif,*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff"
            });

            Collection videoToInsertOptionVideoStream = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.VideoToInsertOptionVideoStream,
                Name = "Video",
                Description = "Insert a video segment for the specified duration."
            };
            // The Video option holds a nested Selection limited by StreamEssense to video streams,
            // so the user picks one of the converter's input video streams instead of a file.
            Selection videoToInsertOptionVideoStreamSelection = new Selection()
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.VideoToInsertOptionVideoStreamSelection,
                Name = "Select video stream",
                Description = "Selects the video stream to insert (from the list of input streams).",
                StreamEssense = EssenceType.Video
            };
            videoToInsertOptionVideoStream.ParameterSelections.Add(videoToInsertOptionVideoStreamSelection);

            videoToInsertSelection.Collections.Add(videoToInsertOptionBlackColor);
            videoToInsertSelection.Collections.Add(videoToInsertOptionStillImage);
            videoToInsertSelection.Collections.Add(videoToInsertOptionVideoStream);
            videoToInsertSelection.SelectedCollection = videoToInsertOptionBlackColor;
            return videoToInsertSelection;
        }

		/// <summary>
		/// Audio-source choice with Order 4; the options added are Silence and Audio, and Silence
		/// is selected by default.
		/// </summary>
		private static Selection AddAudioToInsertSelection()
        {
            Selection audioToInsertSelection = new Selection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.AudioToInsertSelection,
                Name = "Audio to insert",
                Description = "Selects the audio source to insert. For Audio, select the audio stream.",
                Order = 4
            };

            Collection audioToInsertOptionSilence = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.AudioToInsertOptionSilence,
                Name = "Silence",
                Description = "Insert silence for the specified duration."
            };
            Collection audioToInsertOptionTone = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.AudioToInsertOptionTone,
                Name = "Tone",
                Description = "Insert a tone for the specified duration."
            };

            audioToInsertOptionTone.Parameters.Add(new Parameter(Vocabulary.InsertSegmentFilterIdentifiers.AudioToInsertFrequencyParam, typeof(double))
            {
                Name = "Frequency",
                Description = "Specifies the frequency of the tone to insert.",
                Unit = "Hz",
                Value = 0.0,
                DefaultValue = 0.0
            });

            audioToInsertOptionTone.Parameters.Add(new Parameter(Vocabulary.InsertSegmentFilterIdentifiers.AudioToInsertAmplitudeParam, typeof(double))
            {
                Name = "Amplitude",
                Description = "Specifies the amplitude of the tone to insert.",
                Value = 0.0,
                DefaultValue = 0.0
            });

            Collection audioToInsertOptionAudioStream = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.AudioToInsertOptionAudioStream,
                Name = "Audio",
                Description = "Insert an audio segment for the specified duration."
            };

            // Same nested pattern as for video, limited to audio input streams.
            Selection audioToInsertOptionAudioStreamSelection = new Selection()
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.AudioToInsertOptionAudioStreamSelection,
                Name = "Select audio stream",
                Description = "Selects the audio stream to insert (from the list of input streams).",
                StreamEssense = EssenceType.Audio
            };
            audioToInsertOptionAudioStream.ParameterSelections.Add(audioToInsertOptionAudioStreamSelection);

            audioToInsertSelection.Collections.Add(audioToInsertOptionSilence);
            audioToInsertSelection.Collections.Add(audioToInsertOptionAudioStream);
            audioToInsertSelection.SelectedCollection = audioToInsertOptionSilence;
            return audioToInsertSelection;
        }

		/// <summary>
		/// Anc-source choice offering Blank and Anc, with Blank selected by default; it also uses
		/// Order 4.
		/// </summary>
		private static Selection AddANCToInsertSelection()
        {
            Selection ancToInsertSelection = new Selection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.AncToInsertSelection,
                Name = "Anc to insert",
                Description = "Selects the Anc (Ancillary data) source to insert and includes a selection for the Vanc stream.",
                Order = 4
            };

            Collection VancToInsertOptionBlank = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.AncToInsertOptionBlank,
                Name = "Blank",
                Description = "Insert blank Anc for the specified duration."
            };

            Collection VancToInsertOptionVancStream = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.AncToInsertOptionVancStream,
                Name = "Anc",
                Description = "Insert Anc for the specified duration."
            };

            Selection VancToInsertOptionVancStreamSelection = new Selection()
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.AncToInsertOptionVancStreamSelection,
                Name = "Select anc stream",
                Description = "Selects the Anc stream to insert (from the list of input streams).",
                StreamEssense = EssenceType.Anc
            };

            ancToInsertSelection.Collections.Add(VancToInsertOptionBlank);
            // The nested Anc stream selection is attached only on the Pro transcoder type;
            // elsewhere the Anc option is still listed, but without a stream to pick.
            if (CTranscoderType.GetTranscoderType() == TranscoderType.Pro)
            {
                VancToInsertOptionVancStream.ParameterSelections.Add(VancToInsertOptionVancStreamSelection);
            }
            ancToInsertSelection.Collections.Add(VancToInsertOptionVancStream);
            ancToInsertSelection.SelectedCollection = VancToInsertOptionBlank;
            return ancToInsertSelection;
        }

		/// <summary>
		/// Builds one insert-segment filter with the given Order and five selections, and appends
		/// it to the converter's filters. Each call runs the selection helpers again, so filters
		/// never share Selection or Collection objects.
		/// </summary>
		private static void AddInsertSegmentFilter(Converter converter, string manualString, int order)
        {
            InsertSegmentFilter insertSegmentFilter = new InsertSegmentFilter() { Order = order };
            // With a null manualString the filter keeps whatever Manual its constructor set.
            if (manualString != null)
                insertSegmentFilter.Manual = new Manual(manualString);

            insertSegmentFilter.ParameterSelections.Add(AddInsertPointSelection());
            insertSegmentFilter.ParameterSelections.Add(AddInsertDurationSelection());
            insertSegmentFilter.ParameterSelections.Add(AddVideoToInsertSelection());
            insertSegmentFilter.ParameterSelections.Add(AddAudioToInsertSelection());
            insertSegmentFilter.ParameterSelections.Add(AddANCToInsertSelection());

            converter.Filters.Add(insertSegmentFilter);
        }

		/// <summary>
		/// Same as AddVideoOutputStream but for audio; it is private to the media-expansion
		/// builder.
		/// </summary>
		private static Stream AddMediaExpansionAudioOutputStream(Converter converter, Guid identifier, bool enabled)
        {
            Stream outStream = new Stream();
            outStream.Identifier = identifier;
            outStream.Essence = EssenceType.Audio;
            outStream.Name = string.Empty;
            outStream.Enabled = enabled;
            converter.EncodeStreams.Add(outStream);
            return outStream;
        }

        /// <summary>
        /// Builds the Media Expansion converter: licensing with one alternate feature, one video
        /// and one audio stream in each direction, Anc streams on Pro only, and four insert-segment
        /// filters. The video and audio stream identifiers are derived from base GUIDs by setting
        /// byte 4, as in AddChannelMapFilter.
        /// </summary>
        public static Component MediaExpansionConverter(Guid alternateFeature, string manualString)
        {
            var cv = new ComponentVersion();
            // Version is the current product version; the feature below additionally gets the
            // maintenance version.
            cv.Version = VantageVersion.CurrentVantageVersion();

            var converter = new Converter(false) { Name = "Media Expansion", Description = "Media Expansion", Identifier = Vocabulary.MediaExpansionConverterIdentifier };

            converter.Version = cv;
			converter.Essence = EssenceType.System;
            converter.Feature = new Feature(Vocabulary.MediaExpansionConverterIdentifier, converter.Name, LicenseRestriction.Output);
            converter.Feature.SetMaintenanceVersion(VantageVersion.MaintenanceVersion);
            // alternateFeature is added to the feature's alternates list, so the converter is tied
            // to a second licence identifier as well as its own.
            converter.Feature.Alternates.Add(alternateFeature);

            if (manualString != null)
                converter.Manual = new Manual(manualString);

            // Runs once with i = 1, so exactly one video decode stream is added and the i == 1
            // test makes it enabled; the loops below behave the same way.
            for (byte i = 1; i <= 1; ++i)
            {
                byte[] input = Capability.VideoStreamX.ToByteArray();
                input[4] = i;

                AddVideoDecodeStream(converter.DecodeStreams, new Guid(input), (i == 1));
            }

            for (byte i = 1; i <= 1; ++i)
            {
                byte[] input = Capability.AudioStreamX.ToByteArray();
                input[4] = i;

                // The last argument is addChannelMap = false, so this audio input gets no Channel
                // Designation filter.
                AddAudioDecodeStream(converter.DecodeStreams, new Guid(input), (i == 1), false);
            }

            // Anc decode and encode streams appear only on the Pro transcoder type; both use
            // Capability.VancStream and are added enabled.
            if (CTranscoderType.GetTranscoderType() == TranscoderType.Pro)
            {
                AddInputStream(converter.DecodeStreams, Capability.VancStream, EssenceType.Anc, true);
            }

            for (byte i = 1; i <= 1; ++i)
            {
                byte[] input = Capability.VideoStreamX.ToByteArray();
                input[4] = i;

                AddVideoOutputStream(converter, new Guid(input), (i == 1));
            }

            for (byte i = 1; i <= 1; ++i)
            {
                byte[] input = Capability.AudioStreamX.ToByteArray();
                input[4] = i;

                AddMediaExpansionAudioOutputStream(converter, new Guid(input), (i == 1));
            }

            if (CTranscoderType.GetTranscoderType() == TranscoderType.Pro)
            {
                AddOutputStream(converter.EncodeStreams, Capability.VancStream, EssenceType.Anc, true);
            }

            // Four separate insert-segment filters with Orders 0 to 3, each built fresh by
            // AddInsertSegmentFilter.
            AddInsertSegmentFilter(converter, manualString, 0);
            AddInsertSegmentFilter(converter, manualString, 1);
            AddInsertSegmentFilter(converter, manualString, 2);
            AddInsertSegmentFilter(converter, manualString, 3);

            return converter;
        }
		#endregion

		/// <summary>
		/// Builds the Tachyon converter: one video input and output, Anc streams on Pro only,
		/// general settings on the converter, a Convert filter, an optional anchor-frame filter, an
		/// advanced pass-through string and a separately licensed Dark Energy filter. Filter and
		/// category orders come from the counter cnt.
		/// </summary>
		public static Component TachyonConverter(string manualString)
        {
            var cv = new ComponentVersion();
            cv.Version = VantageVersion.CurrentVantageVersion();

            var converter = new Converter(false)
            {
                Name = "Tachyon converter",
                Description = "Tachyon converter",
                Identifier = Vocabulary.TachyonConverterUI.TachyonConverterIdentifier,
                Version = cv,
                Essence = EssenceType.Video,
                Feature = new Feature(Vocabulary.TachyonConverterUI.TachyonConverterIdentifier, "Tachyon converter", LicenseRestriction.Output)
            };

            converter.Feature.SetMaintenanceVersion(VantageVersion.MaintenanceVersion);
            if (manualString != null)
                converter.Manual = new Manual(manualString);

			// Align checkstyle
			converter.LeftAlignCheckBoxes = true;

			// Input
			for (byte i = 1; i <= 1; ++i)
            {
                byte[] input = Capability.VideoStreamX.ToByteArray();
                input[4] = i;

                AddVideoDecodeStream(converter.DecodeStreams, new Guid(input), (i == 1));
            }

            // Anc
            if (CTranscoderType.GetTranscoderType() == TranscoderType.Pro)
            {
                // Unlike in the media-expansion converter, the Anc streams here are added
                // disabled.
                AddInputStream(converter.DecodeStreams, Capability.VancStream, EssenceType.Anc, false);
            }


            // Output
            for (byte i = 1; i <= 1; ++i)
            {
                byte[] output = Capability.VideoStreamX.ToByteArray();
                output[4] = i;

                AddVideoOutputStream(converter, new Guid(output), (i == 1));
            }

            // Anc
            Stream anc = null;
            // anc stays null unless the transcoder type is Pro; that null is what later skips the
            // anchor-frame filter.
            if (CTranscoderType.GetTranscoderType() == TranscoderType.Pro)
            {
                anc = AddOutputStream(converter.EncodeStreams, Capability.VancStream, EssenceType.Anc, false);
            }

            // General settings
            var cat = new Category(Vocabulary.GeneralSettingsCategory) { Name = "General Settings", Order = 1 };
            converter.Categories.Add(cat);
            // Shared order counter, post-incremented by each consumer in turn. On Pro: Convert 1,
            // anchor frame 2, advanced category 3, Dark Energy 4. Otherwise: Convert 1, advanced
            // category 2, Dark Energy 3.
            var cnt = 1;

            // General settings are flat converter parameters tied to GeneralSettingsCategory by
            // the Category field, not by being placed inside the Category object.
            var param = new Parameter(Vocabulary.TachyonConverterUI.AdjustForExcessiveNoise, typeof(bool)) { Value = false, Name = "Adjust for Excessive Noise", Category = Vocabulary.GeneralSettingsCategory, Description = "Converts the image to grayscale, then filters out noise, for field difference computations." };
            converter.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.AdjustForCartoon, typeof(bool)) { Value = false, Name = "Adjust for Cartoon/Anime", Category = Vocabulary.GeneralSettingsCategory, Description = "Use this setting if the pre-telecine frames have repeats." };
            converter.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.PulldownTelecineRemoval, typeof(bool)) { Value = true, Name = "Allow Telecine/Pulldown Removal", Category = Vocabulary.GeneralSettingsCategory, Description = "Indicates whether Tachyon should remove pulldown." };
            converter.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.PulldownTelecineRemovalIncreasedSensitivity, typeof(bool)) { Value = false, Name = "Telecine/Pulldown Removal: Increased Detection Sensitivity", Category = Vocabulary.GeneralSettingsCategory, Description = "Uses a lower threshold for finding pulldown patterns." };
            converter.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.PostPullDownFilter, typeof(bool)) { Value = false, Name = "Telecine/Pulldown Removal: Residual Combing Removal", Category = Vocabulary.GeneralSettingsCategory, Description = "Indicates whether Tachyon should perform filtering after doing a pull-down." };
            converter.Parameters.Add(param);

            // Only this flag and Resize Mode are marked bindable among the general settings.
            param = new Parameter(Vocabulary.TachyonConverterUI.ForceSdNtscColorspace, typeof(bool)) { Value = false, Name = "Force SD NTSC Colorspace", Category = Vocabulary.GeneralSettingsCategory, Description = "Forces the use of the SD NTSC colorspace despite the video format" };
            param.Bindable = true;
            converter.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.ResizeMode, typeof(string)) { Name = "Resize Mode", Category = Vocabulary.GeneralSettingsCategory, Description = "Indicates how Tachyon should resize when changing aspect ratio." };
            // Enum-backed string options; the last argument of each AddEnumParameterValues call
            // here is the default member.
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EResizeMode), Vocabulary.TachyonConverterUI.EResizeMode.AddBlackToFit);
            param.Bindable = true;
            converter.Parameters.Add(param);

            // Frames
            param = new Parameter(Vocabulary.TachyonConverterUI.InputFrameConfiguration, typeof(string)) { Name = "Input frame configuration", Category = Vocabulary.GeneralSettingsCategory, Description = "Indicates how Tachyon should treat input frames." };
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EInputFrameConfiguration), Vocabulary.TachyonConverterUI.EInputFrameConfiguration.FromInputFile);
            converter.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.OutputFrameConfiguration, typeof(string)) { Name = "Output frame configuration", Category = Vocabulary.GeneralSettingsCategory, Description = "Indicates how Tachyon should treat output frames." };
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EOutputFrameConfiguration), Vocabulary.TachyonConverterUI.EOutputFrameConfiguration.FromEncoder);
            converter.Parameters.Add(param);

            // Convert
            var convert = new Filter()
            {
                Essence = EssenceType.Video,
                Name = "Convert",
                Description = "Allows Tachyon frame-rate conversions (Tachyon VPL/Convert license required).",
                Identifier = Vocabulary.TachyonConverterUI.ConvertFilter,
                Enabled = true,
            };

			// Align checkstyle
			convert.LeftAlignCheckBoxes = true;

            convert.Order = cnt++;
            convert.Manual = new Manual(manualString);

            // Motion
            param = new Parameter(Vocabulary.TachyonConverterUI.MotionCompensation, typeof(bool)) { Value = true, Name = "Motion Compensation", Description = "Indicates whether Tachyon should use motion compensation." };
            convert.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.MotionCompensationAmount, typeof(string)) { Name = "Motion Compensation: Amount", Description = "Indicates how much motion will be in the media." };
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EMotionCompensationAmount), Vocabulary.TachyonConverterUI.EMotionCompensationAmount.Automatic);
            convert.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.MotionCompensationBlockSize, typeof(string)) { Name = "Motion Compensation: Block Size", Description = "Block size used in motion estimator. Smaller block sizes use less detail for finding matches and should be used for scenes with complicated non-linear motion (such as rapid zoom-outs)." };
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EMotionCompensationBlockSize), Vocabulary.TachyonConverterUI.EMotionCompensationBlockSize.Automatic);
            convert.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.MotionCompensationFallbackBlendArea, typeof(string)) { Name = "Motion Compensation: Fallback Blend Area", Description = "Indicates the block size Tachyon should use when performing frame rate conversion." };
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EMotionCompensationFallbackBLendArea), Vocabulary.TachyonConverterUI.EMotionCompensationFallbackBLendArea.Automatic);
            convert.Parameters.Add(param);

            // 2:2 PSF
            param = new Parameter(Vocabulary.TachyonConverterUI.Allow22Insertion, typeof(bool)) { Value = true, Name = "Interlaced: Allow 2:2 Insertion (PSF)", Description = "Interlaced: Indicates whether Tachyon should perform 2:2 insertion when applicable." };
            convert.Parameters.Add(param);

            // 2:3
            param = new Parameter(Vocabulary.TachyonConverterUI.Allow23Insertion, typeof(bool)) { Value = true, Name = "Interlaced: Allow 2:3 Telecine Insertion", Description = "Interlaced: Indicates whether Tachyon should perform 2:3 insertion when applicable." };
            convert.Parameters.Add(param);

            // Euro
            param = new Parameter(Vocabulary.TachyonConverterUI.AllowEuroInsertion, typeof(bool)) { Value = true, Name = "Interlaced: Allow Euro Insertion", Description = "Interlaced: Indicates whether Tachyon should perform Euro insertion when applicable." };
            convert.Parameters.Add(param);

            // Adaptive
            param = new Parameter(Vocabulary.TachyonConverterUI.AdaptiveInsertion, typeof(bool)) { Value = true, Name = "Interlaced: Allow Adaptive Insertion", Description = "Interlaced: Indicates whether Tachyon should perform adaptive insertion." };
            convert.Parameters.Add(param);

            // 4:4 Progressive
            param = new Parameter(Vocabulary.TachyonConverterUI.ProgressiveDoubleFrames, typeof(bool)) { Value = true, Name = "Progressive: Double Frames", Description = "Progressive (Allow 4:4 Insertion): Indicates whether Tachyon should perform 4:4 insertion when applicable." };
            convert.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.Progressive46Insertion, typeof(bool)) { Value = true, Name = "Progressive: 4:6 Insertion", Description = "Progressive: Indicates whether Tachyon should perform 4:6 insertion when applicable." };
            convert.Parameters.Add(param);

            converter.Filters.Add(convert);

            // Only on Pro, where the Anc output stream exists, is the anchor-frame filter built;
            // it is attached to that Anc stream, not to the converter.
            if (anc != null)
            {
                var ancFilter = new Filter()
                {
                    Essence = EssenceType.Video,
                    Name = "Tachyon Anchor Frame",
                    Description = "Allows Anchor Frame with Tachyon video processor.",
                    Identifier = Vocabulary.TachyonConverterUI.AnchorFrameFilter,
                    Enabled = false,
                };

				// Align checkstyle
				ancFilter.LeftAlignCheckBoxes = true;

				ancFilter.Order = cnt++;
                ancFilter.Manual = new Manual(manualString);

                // Both timecodes are built with 29.97 as the first argument, while the other
                // timecode parameters in this class use 30.
                param = new Parameter(Vocabulary.TachyonConverterUI.AnchorFrameSourceTimeCodeParam, typeof(global::Obratia.Soa.Media.TimeCode)) { Value = new global::Obratia.Soa.Media.TimeCode(29.97, false), DefaultValue = new global::Obratia.Soa.Media.TimeCode(29.97, false), Name = "Source Time code", Description = "Specifies the timecode of the anchor frame in the source media.", Editor = EditorType.TimeCode };
                ancFilter.Parameters.Add(param);

                param = new Parameter(Vocabulary.TachyonConverterUI.AnchorFrameOutputTimeCodeParam, typeof(global::Obratia.Soa.Media.TimeCode)) { Value = new global::Obratia.Soa.Media.TimeCode(29.97, false), DefaultValue = new global::Obratia.Soa.Media.TimeCode(29.97, false), Name = "Output Time code", Description = "Specifies the timecode of the anchor frame in the output media.", Editor = EditorType.TimeCode };
                ancFilter.Parameters.Add(param);

                anc.Filters.Add(ancFilter);
            }


            // Adv
            var advCat = new Category(Vocabulary.TachyonConverterUI.AdvSettingsCategory) { Name = "Advanced Settings", Order = cnt++ };
            param = new Parameter(Vocabulary.TachyonConverterUI.AdvSettingsParameters, typeof(string)) { Name = "Parameters", Category = Vocabulary.TachyonConverterUI.AdvSettingsCategory, Description = "Pass through string for internal commands." };
            converter.Parameters.Add(param);


            converter.Categories.Add(advCat);

            // Dark Energy has its own Feature on its own identifier, separate from the converter's
            // licence.
            var darkEnergy = new Filter()
            {
                Essence = EssenceType.Video,
                Name = "Dark Energy®",
                Description = "Enables Dark Energy® Texture Aware™ Resolution Scaling (Tachyon Dark Energy license required).",
                Identifier = Vocabulary.TachyonConverterUI.DarkEnergyFilter,
                Feature = new Feature(Vocabulary.TachyonConverterUI.DarkEnergyFilter, "Dark Energy", LicenseRestriction.Output),
            };

            darkEnergy.Order = cnt++;
            darkEnergy.Manual = new Manual(manualString);

            // Denoise, sharpen and texture amount share the EDarkEnergyAmounts enum; texture size
            // and colour use their own enums; all five default to Automatic.
            param = new Parameter(Vocabulary.TachyonConverterUI.DarkEnergyDenoiseAmount, typeof(string)) { Name = "Denoise Amount", Description = "Denoise Amount determines the noise reduction level." };
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EDarkEnergyAmounts), Vocabulary.TachyonConverterUI.EDarkEnergyAmounts.Automatic);
            darkEnergy.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.DarkEnergySharpenAmount, typeof(string)) { Name = "Sharpen Amount", Description = "Sharpen Amount determines the sharpening level." };
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EDarkEnergyAmounts), Vocabulary.TachyonConverterUI.EDarkEnergyAmounts.Automatic);
            darkEnergy.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.DarkEnergyTextureAmount, typeof(string)) { Name = "Texture Amount", Description = "Texture Amount determines the amount of texture to be rendered into the image." };
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EDarkEnergyAmounts), Vocabulary.TachyonConverterUI.EDarkEnergyAmounts.Automatic);
            darkEnergy.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.DarkEnergyTextureSize, typeof(string)) { Name = "Texture Size", Description = "Texture Size determines the size of the texture to be rendered into the image." };
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EDarkEnergyTextureSize), Vocabulary.TachyonConverterUI.EDarkEnergyTextureSize.Automatic);
            darkEnergy.Parameters.Add(param);

            param = new Parameter(Vocabulary.TachyonConverterUI.DarkEnergyTextureColor, typeof(string)) { Name = "Texture Color", Description = "Texture Color creates either a color varying texture based on the color of the pixel, or a grayscale texture." };
            Capability.AddEnumParameterValues(param, typeof(Vocabulary.TachyonConverterUI.EDarkEnergyTextureColor), Vocabulary.TachyonConverterUI.EDarkEnergyTextureColor.Automatic);
            darkEnergy.Parameters.Add(param);

            converter.Filters.Add(darkEnergy);

            return converter;
        }
		/// <summary>
		/// Builds a video filter that overlays a file: path, looping flag, position, opacity, X and
		/// Y scale, and start time. The order value is copied as given.
		/// </summary>
		public static Filter CreateVideoFileOverlayFilter(int order)
        {
            Filter filter = new Filter();

            filter.Identifier = Vocabulary.OverlayFileFilterIdentifier;
            filter.Essence = EssenceType.Video;
            filter.Name = "Video File Overlay";
            filter.Order = order;

            filter.Parameters.Add(new Parameter(Vocabulary.FileSourcePathParam, typeof(Uri))
            {
                Name = "File path",
                Description = "Selects the file path for the source.",
                Editor = EditorType.File,
                EditorDetail = "All files(*.*)|*.*"
            });

            filter.Parameters.Add(new Parameter(Vocabulary.OverlayLoopingParam, typeof(bool))
            {
                Name = "Looping",
                Description = "If selected, the video will loop indefinitely.",
            });

            // Left position is limited to 0 to 4096 pixels and top position to 0 to 2160, both in
            // whole-pixel steps from 0.
            var param = new Parameter(Vocabulary.OverlayLeftParam, typeof(int))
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
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.OverlayTopParam, typeof(int))
            {
                Name = "Overlay Top",
                Description = "Location of the top of the overlaid image, relative to the top of the video.",
                Unit = "pixels from top",
                Value = 0,
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 2160,
                IncrementValue = 1
            };
            filter.Parameters.Add(param);

            // Opacity 0 to 100 percent, starting fully visible; each scale factor runs 0 to 1000
            // percent, starting at 100.
            param = new Parameter(Vocabulary.OverlayOpacityParam, typeof(int))
            {
                Name = "Opacity",
                Description = "Specifies the transparency of the overlaid image.  0 is fully transparent, 100 is fully visible.",
                Unit = "%",
                Value = 100,
                DefaultValue = 100,
                MinimumValue = 0,
                MaximumValue = 100,
                IncrementValue = 1
            };
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.OverlayScalingFactorXParam, typeof(int))
            {
                Name = "Scaling Factor X",
                Description = "Specifies the scaling factor in X direction",
                Unit = "%",
                Value = 100,
                DefaultValue = 100,
                MinimumValue = 0,
                MaximumValue = 1000,
                IncrementValue = 1
            };
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.OverlayScalingFactorYParam, typeof(int))
            {
                Name = "Scaling Factor Y",
                Description = "Specifies the scaling factor in Y direction",
                Unit = "%",
                Value = 100,
                DefaultValue = 100,
                MinimumValue = 0,
                MaximumValue = 1000,
                IncrementValue = 1
            };
            filter.Parameters.Add(param);

            // Start time has a Value but no DefaultValue, unlike the overlay's numeric parameters.
            param = new Parameter(Vocabulary.OverlayStartTimeParam, typeof(global::Obratia.Soa.Media.TimeCode))
            {
                Name = "Overlay start time (inclusive)",
                Description = "Offset to the start (inclusive) of the section of output media that should have this media overlaid.  Zero will cause the media to be inserted at the beginning of the output media.",
                Editor = EditorType.TimeCode,
                Value = new global::Obratia.Soa.Media.TimeCode(30, false),
            };
            filter.Parameters.Add(param);

            return filter;
        }
        /// <summary>
        /// Returns a new bindable, enabled flag, starting false, on each call;
        /// AddContainerReaderStream relies on this to give each audio stream its own instance.
        /// </summary>
        public static Parameter CreateSilenceGeneratorParameter()
        {
            var parameter = new Parameter(Vocabulary.SilenceGenerationIdentifier, typeof(bool))
            {
                Name = "Generate silence if the audio track is missing",
                Description = "If enabled will generated silence when the source audio track in missing. If disabled workflow will fail when the source audio track is missing. Does nothing if the source audio track is actually present.",
                Value = false,
                DefaultValue = false,
                Bindable = true,
                Enabled = true
            };
            return parameter;
        }
        /// <summary>
        /// Returns null unless an enabled AddMasterDisplayMetadata parameter holding true is
        /// present; otherwise it fills a CMasteringDisplayColorVolume from the enabled coordinate
        /// and luminance parameters. Disabled parameters are ignored entirely, and a coordinate
        /// with no enabled parameter keeps what the new PointU16 or RangeU32 holds.
        /// </summary>
        public static CMasteringDisplayColorVolume ParseMasterDisplayMetadata(IEnumerable<Parameter> parameters)
        {
            CMasteringDisplayColorVolume hdrMetadata = null;
            // The first enabled parameter with the flag identifier is the one checked; later
            // duplicates are not looked at.
            var param = parameters.Where(p => p.Enabled == true && p.Identifier == Vocabulary.AddMasterDisplayMetadata).FirstOrDefault();

            // param.Value must hold a boxed bool, and every coordinate and luminance Value must
            // hold a boxed double; unboxing any other type throws InvalidCastException.
            if (param != null && (bool)param.Value)
            {
                hdrMetadata = new CMasteringDisplayColorVolume();
                PointU16 r = new PointU16();
                PointU16 g = new PointU16();
                PointU16 b = new PointU16();
                PointU16 w = new PointU16();
                RangeU32 l = new RangeU32();

                // Each enabled parameter is matched against the ten identifiers; if an identifier
                // appears twice, the later one overwrites the earlier because the loop keeps the
                // last assignment.
                foreach (var p in parameters.Where(p=> p.Enabled == true))
                {
                    if (p.Identifier == Vocabulary.HdrMetadataRxCoordinate)
                    {
                        // Chromaticity is stored in units of 0.00002 by scaling by 50000 and
                        // truncating: x = 0.708 gives 35400, x = 0.3127 gives 15635. Inputs above
                        // 65535 / 50000, about 1.31, do not fit in a ushort.
                        r.x = (ushort)(((double)p.Value) * 50000.0);
                    }
                    else if (p.Identifier == Vocabulary.HdrMetadataRyCoordinate)
                    {
                        r.y = (ushort)(((double)p.Value) * 50000.0);
                    }
                    else if (p.Identifier == Vocabulary.HdrMetadataGxCoordinate)
                    {
                        g.x = (ushort)(((double)p.Value) * 50000.0);
                    }
                    else if (p.Identifier == Vocabulary.HdrMetadataGyCoordinate)
                    {
                        g.y = (ushort)(((double)p.Value) * 50000.0);
                    }
                    else if (p.Identifier == Vocabulary.HdrMetadataBxCoordinate)
                    {
                        b.x = (ushort)(((double)p.Value) * 50000.0);
                    }
                    else if (p.Identifier == Vocabulary.HdrMetadataByCoordinate)
                    {
                        b.y = (ushort)(((double)p.Value) * 50000.0);
                    }
                    else if (p.Identifier == Vocabulary.HdrMetadataWPxCoordinate)
                    {
                        w.x = (ushort)(((double)p.Value) * 50000.0);
                    }
                    else if (p.Identifier == Vocabulary.HdrMetadataWPyCoordinate)
                    {
                        w.y = (ushort)(((double)p.Value) * 50000.0);
                    }
                    else if (p.Identifier == Vocabulary.HdrMetadataMinMasterLuminance)
                    {
                        // Luminance is stored in units of 0.0001 by scaling by 10000 and
                        // truncating: 0.005 gives 50 and 1000.0 gives 10000000.
                        l.lower = (uint)(((double)(p.Value)) * 10000.0);
                    }
                    else if (p.Identifier == Vocabulary.HdrMetadataMaxMasterLuminance)
                    {
                        l.upper = (uint)(((double)(p.Value)) * 10000.0);
                    }
                }

                // Values go in only after the loop, so the order of parameters in the input does
                // not matter.
                hdrMetadata.SetRedPrimary(r);
                hdrMetadata.SetGreenPrimary(g);
                hdrMetadata.SetBluePrimary(b);
                hdrMetadata.SetWhitePoint(w);
                hdrMetadata.SetLuminanceLevels(l);
            }

            return hdrMetadata;
        }

        /// <summary>
        /// Returns null unless an enabled AddCTA8613ContentLightLevelMetadata parameter holding
        /// true is present; otherwise it sets MaxCLL and MaxFALL from the enabled parameters with
        /// those identifiers. If an identifier appears twice, the last one wins.
        /// </summary>
        public static CContentLightLevel ParserHdrLighLevel(IEnumerable<Parameter> parameters)
        {
            CContentLightLevel hdrMetadata = null;
            var param = parameters.Where(p => p.Enabled == true && p.Identifier == Vocabulary.AddCTA8613ContentLightLevelMetadata).FirstOrDefault();

            if (param != null && (bool)param.Value)
            {
                hdrMetadata = new CContentLightLevel();

                foreach (var p in parameters.Where(p => p.Enabled == true))
                {
                    if (p.Identifier == Vocabulary.HdrMetadataMaxCLL)
                    {
                        // Value must hold a boxed int, which is then narrowed to ushort; in an
                        // unchecked context values above 65535 keep only their low 16 bits, so
                        // 70000 becomes 4464.
                        hdrMetadata.SetMaxContentLightLevel((ushort)(int)p.Value);
                    }
                    else if (p.Identifier == Vocabulary.HdrMetadataMaxFALL)
                    {
                        hdrMetadata.SetMaxFrameAverageLightLevel((ushort)(int)p.Value);
                    }
                }
            }

            return hdrMetadata;
        }
    }
}
