/*
 * Builds the descriptive metadata the transcoder capability exposes. Parameters describe settable
 * values with names, units, ranges and defaults, and filters group parameters and selections. The
 * Add… helpers attach new Parameter objects to a caller's collection, stream or container. The
 * Create… methods build and return a new Filter that the caller adds to a stream. The methods
 * share no state: each call allocates fresh objects. Each filter takes its Order from the caller's
 * count. Only CreateNexGuardWatermarkFilter advances that count through its ref argument.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Obratia.Soa;
using Obratia.Soa.Media;
using Obratia.Soa.Vocabulary;
using Container = Obratia.Soa.Vocabulary.Container;
using Filter = Obratia.Soa.Vocabulary.Filter;
using Label = Obratia.Soa.Vocabulary.Label;
using Parameter = Obratia.Soa.Vocabulary.Parameter;
using Process = Obratia.Soa.Vocabulary.Process;
using Resource = Obratia.Soa.Vocabulary.Element;
using Stream = Obratia.Soa.Vocabulary.Stream;
using Collection = Obratia.Soa.Vocabulary.Collection;

namespace Obratia.Soa.Facility.Transcoder

{
    /// <summary>
    /// Transcoder Capability (Adapter) Object
    /// </summary>
    public partial class Capability
    {
        /// <summary>
        /// This function adds the VP9Processor to the collection.
        /// In addition to that, it adds parameter that enables video bypass when source and destination video properties are identic.
        /// </summary>
        protected static void AddVP9ProcessorParameter(Obratia.Soa.Vocabulary.Collection collection, Guid category, VplProcessor defaultProcessor, bool lightspeed)
        {
            // The processor choice is a string parameter whose options come from the VplProcessor
            // enum, so the stored value is an enum member name rather than the enum itself.
            var param = new Obratia.Soa.Vocabulary.Parameter("Processor", Vocabulary.VplProcessor, typeof(string))
            {
                Category = category
            };
            // The lightspeed flag changes only the description text shown to the user. The
            // options, default and binding are the same in both branches.
            if (lightspeed)
            {
                param.Description = "Sets the video processor to use for the transcode. Lightspeed video processing must be selected to enable Lightspeed encoding.";
            }
            else
            {
                param.Description = "Sets the video processor to use for the transcode.";
            }
            // Fills the option list from VplProcessor and passes the caller's defaultProcessor
            // along, so different callers can offer the same list with a different preset.
            AddEnumParameterValues(param, typeof(VplProcessor), defaultProcessor);
            param.Bindable = true;
            collection.Parameters.Add(param);
            // The local variable is reused here. The processor parameter has already been added to
            // the collection, so replacing the reference does not remove it.
            param = new Obratia.Soa.Vocabulary.Parameter(Vocabulary.AllowVplProcessorBypass, typeof(bool), true)
            {
                Name = "Allow video processor bypass",
                Description = "If selected, the video processor will be bypassed if the source and destination video properties are identical.",
                Value = true,
                DefaultValue = true,
                Category = category,
            };
            // The bypass flag is added after the processor parameter, so in the collection it
            // always follows the processor choice it relates to.
            collection.Parameters.Add(param);
        }

        /// <summary>
        /// Adds the Bitrate parameter to the stream object.
        /// </summary>
        /// <param name="stream"></param>
        protected void AddBitrateParameter(Obratia.Soa.Vocabulary.Stream stream)
        {
            // Text and counter streams get no bitrate parameter at all. Callers can pass any
            // stream and rely on these two essences being skipped.
            if (stream.Essence == EssenceType.Text)
                return;

            if (stream.Essence == EssenceType.Counter)
                return;

            // The parameter is created disableable but disabled, so the stream keeps its own
            // bitrate until a user turns the override on.
            Obratia.Soa.Vocabulary.Parameter parameter =
                new Obratia.Soa.Vocabulary.Parameter(Vocabulary.Bitrate, typeof(int), true)
                    {
                        IsDisableable = true,
                        Enabled = false,
                        Name = "Bit Rate",
                        Description = "Overrides the bit rate for this stream.",
                        Unit = "kbps"
                    };

            // The starting value depends on essence. Video starts at 9000 kbps, and every other
            // essence that reaches here, such as audio, starts at 64 kbps.
            if (stream.Essence == EssenceType.Video)
                parameter.Value = 9000;
            else
                parameter.Value = 64;

            // The default is the starting value of the stream's essence.
            parameter.DefaultValue = parameter.Value;
            // The 24 to 60000 kbps range is shared by video and non-video streams, so both
            // starting values, 9000 and 64, fall inside it.
            parameter.MinimumValue = 24;
            parameter.MaximumValue = 60000;
            parameter.IncrementValue = 1;

            // Nothing checks for an existing bitrate parameter. Calling this twice on one stream
            // adds two entries.
            stream.Parameters.Add(parameter);
        }

        /// <summary>
        /// Adds the open file timeout parameter to the container.
        /// </summary>
        /// <param name="container"></param>
        protected void AddOpenFileTimeoutParameter(Obratia.Soa.Vocabulary.Container container)
        {
            // Integer timeout in seconds, added to the container rather than to a stream, so it
            // applies to reading the whole file.
            Obratia.Soa.Vocabulary.Parameter parameter = new Obratia.Soa.Vocabulary.Parameter(Vocabulary.OpenFileTimeout, typeof(Int32), true);
            parameter.Name = "Open file timeout";
            parameter.Description = "Sets the maximum timeout to read files while they are being created.";
            parameter.Unit = "second(s)";

            // Default and current value are both 30 seconds, which lies inside the 1 to 360 range
            // set below.
            parameter.DefaultValue = 30;
            parameter.Value = 30;
            // The minimum of 1 rules out a zero timeout. The upper limit of 360 seconds is six
            // minutes.
            parameter.MinimumValue = 1;
            parameter.MaximumValue = 360;
            parameter.IncrementValue = 1;

            container.Parameters.Add(parameter);
        }

        /// <summary>
        /// Adds the open file parameter to the container.
        /// </summary>
        /// <param name="container"></param>
        protected void AddOpenFileParameter(Obratia.Soa.Vocabulary.Container container)
        {
            // Boolean switch that goes with the open file timeout parameter. Callers that want
            // both call the two Add methods separately.
            Obratia.Soa.Vocabulary.Parameter parameter = new Obratia.Soa.Vocabulary.Parameter(Vocabulary.OpenFile, typeof(Boolean), true);
            parameter.Name = "Open file support";
            parameter.Description = "Enables or disables the ability to read files while they are being created.";

            // Only Value is set, to false. Unlike the timeout, no DefaultValue or range is
            // assigned.
            parameter.Value = false;

            container.Parameters.Add(parameter);
        }
        
        /// <summary>
        /// Adds the tifo EOS read margin parameter to the container.
        /// </summary>
        /// <param name="container"></param>
        protected void AddTifoEOSReadMarginParameter(Obratia.Soa.Vocabulary.Container container)
        {
            // Integer margin in megabytes, measured back from the end of the stream, stored on the
            // container.
            Obratia.Soa.Vocabulary.Parameter parameter = new Obratia.Soa.Vocabulary.Parameter(Vocabulary.TifoEOSReadMargin, typeof(Int32), true);
            parameter.Name = "End of Stream Read Margin";
            parameter.Description = "The offset from the End of Stream to be read with Open Workflows.";
            parameter.Unit = "Megabyte(s)";

            // A default and value of 0 with a minimum of 0 means no margin unless a user raises
            // it, up to 64 MB in steps of 1.
            parameter.DefaultValue = 0;
            parameter.Value = 0;
            parameter.MinimumValue = 0;
            parameter.MaximumValue = 64;
            parameter.IncrementValue = 1;

            container.Parameters.Add(parameter);
        }

        /// <summary>
        /// Adds the ignore markin/markout parameter to the container.
        /// </summary>
        /// <param name="container"></param>
        protected void AddIgnoreMarkinMarkoutParameter(Obratia.Soa.Vocabulary.Container container)
        {
            // Boolean container switch. When set, the description says all data is read regardless
            // of the markin and markout values.
            Obratia.Soa.Vocabulary.Parameter parameter = new Obratia.Soa.Vocabulary.Parameter(Vocabulary.IgnoreMarkinMarkout, typeof(Boolean), true);
            parameter.Name = "Ignore markin/markout";
            parameter.Description = "Enables or disables the ability to read all data from the tifo files regardless of markin and markout values.";

            // Off by default, so markin and markout are honoured unless a user enables this
            // switch.
            parameter.Value = false;

            container.Parameters.Add(parameter);
        }

        
        /// <summary>
        /// Create the color space filter.
        /// </summary>
        /// <param name="order">Containing stream's current filter count</param>
        /// <returns>An allocated Filter</returns>
        protected static Filter CreateLegacyColorSpaceFilter(int order)
        {
            // The returned filter is not attached to anything. The caller adds it to a stream and
            // supplies order as that stream's current filter count.
            var filter = new Filter
            {
                Essence = EssenceType.Video,
                Name = "Legacy Color Space", 
                Description = "Allows specification of the input color space (ITU-R Rec. 601 or 709)."
            };
            // The identifier is set after the initializer. The Order is taken from the argument as
            // given, and the caller's count is not changed.
            filter.Identifier = Vocabulary.LegacyColorSpaceFilterIdentifier;
            filter.Order = order;
            
            // Input and output colour space are separate string parameters built from the same
            // ColorSpaceChoice enum. Each passes AutoDetect to AddEnumParameterValues.
            var pInput = new Parameter(Vocabulary.ColorSpaceInput, typeof(string), true)
            {
                Name = "Input Color Space",
                Description = "Specifies the color space of the input video."
            };
            // Both colour space parameters are made bindable, so a workflow can set them from a
            // variable instead of a fixed choice.
            AddEnumParameterValues(pInput, typeof(ColorSpaceChoice), ColorSpaceChoice.AutoDetect);
            pInput.Bindable = true;
            filter.Parameters.Add(pInput);

            var pOutput = new Parameter(Vocabulary.ColorSpaceOutput, typeof(string), true)
            {
                Name = "Output Color Space",
                Description = "Specifies the color space of the output video."
            };
            AddEnumParameterValues(pOutput, typeof(ColorSpaceChoice), ColorSpaceChoice.AutoDetect);
            pOutput.Bindable = true;
            filter.Parameters.Add(pOutput);

            // This constructor form takes the display name first and the vocabulary key second.
            // The other parameters set Name in the initializer.
            var pWhenToChangeDetail = new Parameter("Change Color Space", Vocabulary.ColorChangeTime, typeof(string))
            {
                Description = "Chooses whether to make any color space changes before, or after, contrast and gamma changes."
            };
            AddEnumParameterValues(pWhenToChangeDetail, typeof(ColorSpaceChange), ColorSpaceChange.BeforeGamma);
            pWhenToChangeDetail.Bindable = true;
            filter.Parameters.Add(pWhenToChangeDetail);

            // The two broadcast-level flags only matter, per their descriptions, when the matching
            // colour space is BT.601 or BT.709. They are plain booleans, false by default and not
            // bindable.
            var bInputBroadcast = new Parameter(Vocabulary.BroadcastColorInput, typeof(bool), true) 
            {
                Name = "Assume Input RGB has Broadcast Levels",
                Description = "When enabled, and Input Color Space is set to BT.601 or BT.709, input will be treated as RGB Range [16...235].",
                Value = false
            };
            filter.Parameters.Add(bInputBroadcast);

			var bOutputBroadcast = new Parameter(Vocabulary.BroadcastColorOutput, typeof(bool), true)
			{
				Name = "Assume Output RGB has Broadcast Levels",
                Description = "When enabled, and Output Color Space is set to BT.601 or BT.709, ouput will be treated as RGB Range [16...235]",
				Value = false
			};
			filter.Parameters.Add(bOutputBroadcast);

            // A third boolean, also false by default, added last. The filter therefore ends up
            // with three enum parameters followed by three flags.
            var useExplicitMatrix = new Parameter(Vocabulary.UseExplicitMatrix, typeof(bool), true)
            {
                Name = "Assume Use of Explicit Color Matrix",
                Description = "When enabled, user uses an expilicit color space filter.",
                Value = false
            };
            filter.Parameters.Add(useExplicitMatrix);

            // The filter carries no Feature, so no licence entry is attached to it, unlike the
            // Dolby Vision and NexGuard filters.
            return filter;
        }

        /// <summary>
		/// Create the Dolby Vision HEVC Processing Filter.
		/// </summary>
		/// <param name="order">Containing stream's current filter count</param>
		/// <param name="manualString">community page describing the filter UI</param>
		/// <returns>An allocated Filter</returns>
		protected static Filter CreateDolbyVisionHEVCFilter(ref int order, string manualString)
        {
            // The order argument is passed by reference, but this method only reads it to set
            // Order.
            var filter = new Filter
            {
                Essence = EssenceType.Video,
                Name = "Dolby Vision HEVC",
                Description = "Dolby Vision HEVC Filter"
            };

            filter.Identifier = Vocabulary.DolbyVisionHEVCFilterIdentifier;
            filter.Order = order;

            // The Feature reuses the filter identifier as its key, with
            // LicenseRestriction.Undefined.
            filter.Feature = new Feature(Vocabulary.DolbyVisionHEVCFilterIdentifier, 
                                         "Dolby Vision HEVC filter", LicenseRestriction.Undefined);

            // manualString is wrapped in a Manual object attached to the filter. Per the parameter
            // documentation it points to a page describing the filter UI.
            filter.Manual = new Manual(manualString);

            // Profile 5 is the only value offered. It is used as the value, the default and the
            // single optional value below.
            const int DolbyVisionHEVCProfile5 = 5;

            var pDolbyVisionHEVCProfile = new Parameter(Vocabulary.DolbyVisionHEVCProfile, typeof(Int32), true)
            {
                Name = "Dolby Vision Profile",
                Description = "Dolby Vision Profile",
                Value = DolbyVisionHEVCProfile5,
                DefaultValue = DolbyVisionHEVCProfile5,
                IsExclusive = true,
                Enabled = true,
            };
            // With IsExclusive set and one optional value, the profile behaves as a fixed
            // single-entry choice that is always enabled.
            pDolbyVisionHEVCProfile.AddOptionalValue(DolbyVisionHEVCProfile5);
            filter.Parameters.Add(pDolbyVisionHEVCProfile);

            // Frame count from 1 to 130, default 4. The parameter is disableable but starts
            // enabled. The description requires it to be at least the encoder GOP size, but
            // nothing here checks that.
            var pMaxSceneFrames = new Parameter(Vocabulary.DolbyVisionHEVCMaxSceneFrames, typeof(int), true)
            {
                Name = "Max Processing Frame Size",
                Description = "Set maximum number of frames to store in memory for Dolby Vision pre-processing. This allows for memory usage control. The size must not be smaller than the encoding GOP size setting.",
                Unit = "",
                Value = 4,
                DefaultValue = 4,
                MinimumValue = 1,
                MaximumValue = 130,
                IncrementValue = 1,
                Enabled = true,
                IsDisableable = true,
            };
            filter.Parameters.Add(pMaxSceneFrames);

			// The MaxCLL and MaxFALL parameters share one shape: integers from 0 to 100000 cd/m²,
			// bindable, and disabled until a user enables them. Both use the name-first
			// constructor.
			var pHdrMetadataMaxCLL = new Parameter("MaxCLL", Vocabulary.HdrMetadataMaxCLL, typeof(Int32))
			{
				Description = "Maximum Content light level",
				Value = 0,
				DefaultValue = 0,
				MinimumValue = 0,
				MaximumValue = 100000,
				IncrementValue = 1,
				Bindable = true,
				Unit = "cd/m²",
				IsDisableable = true,
				Enabled = false
			};
			filter.Parameters.Add(pHdrMetadataMaxCLL);

            // Added after MaxCLL, so the parameter order is profile, frame size, MaxCLL, MaxFALL.
            var pHdrMetadataMaxFALL = new Parameter("MaxFALL", Vocabulary.HdrMetadataMaxFALL, typeof(Int32))
            {
                Description = "Maximum Frame Average Light Level",
                Value = 0,
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 100000,
                IncrementValue = 1,
                Bindable = true,
                Unit = "cd/m²",
                IsDisableable = true,
                Enabled = false
            };
			filter.Parameters.Add(pHdrMetadataMaxFALL);

			return filter;
        }

        /// <summary>
        /// Create the NexGuard Watermark Processing Filter.
        /// </summary>
        /// <param name="order">Containing stream's current filter count</param>
        /// <param name="defId">default watermarking id, typically some of Node webservice id</param>
        /// <param name="isShowStrength">mark to incldue strength parameter</param>
        /// <param name="isShowLicensePath">mark to include license path parameter</param>
        /// <param name="isShowKeyIndex">mark to include key index parameter</param>
        /// <param name="keys">mark to include watermarking keys parameter</param>
        /// <param name="isHdr">mark to include HDR parameter</param>
        /// <param name="essenceType">the essence type of filter</param>
        /// <returns>An allocated Filter</returns>
        protected static Filter CreateNexGuardWatermarkFilter(ref int order, int defId = 10001, bool isShowStrength = true,
            bool isShowLicensePath = true, bool isShowKeyIndex = true, List<string> keys = null, bool isHdr = true,
            EssenceType essenceType = EssenceType.Video)
        {
            // Every optional argument has a default, so a call with only order builds a video
            // filter with ID 10001, strength, licence path, key index and the HDR selection, but
            // no key parameter.
            Filter filter = new Filter();

            filter.Essence = essenceType;
            filter.Name = "NexGuard Watermark";
            // Post-increment: the filter takes the caller's current count, and the caller's
            // variable moves on. For example, with order 3 the filter gets Order 3 and the
            // caller's order becomes 4.
            filter.Order = order++;

            // Only the description changes with essence. The audio and video variants otherwise
            // receive the same parameters and selections.
            if (essenceType == EssenceType.Audio)
            {
                filter.Description = "Embeds NexGuard watermark into audio streams.";
            }
            else
            {
                filter.Description = "Embeds NexGuard watermark into video streams.";
            }

            filter.Identifier = Vocabulary.NexGuardWatermarkFilterIdentifier;
            // The Feature uses the NexGuard licence key rather than the filter identifier, and it
            // is stamped with the maintenance version below.
            filter.Feature = new Feature(Vocabulary.NEXGUARD_WATERMARK_LICENSE, "NexGuard Watermarking", LicenseRestriction.Undefined);
            filter.Feature.SetMaintenanceVersion(VantageVersion.MaintenanceVersion);

            // The watermark ID is always present. Its value and default both come from defId,
            // which must fall within 1 to 4194303 for the range to hold.
            Parameter pNexGuardWatermarkID = new Parameter(Vocabulary.NexGuardWatermarkIDParam, typeof(Int32), true)
            {
                Name = "NexGuard Watermark ID",
                Description = "Specifies payload of NexGuard watermark converter.",
                Value = defId,
                DefaultValue = defId,
                MinimumValue = 1,
                MaximumValue = 4194303,
                IncrementValue = 1
            };
            filter.Parameters.Add(pNexGuardWatermarkID);

            // Each of the next three blocks adds one optional parameter only when its flag is
            // true. Turning a flag off drops the parameter instead of disabling it.
            if (isShowStrength == true)
            {
                Parameter pStrength = new Parameter(Vocabulary.NexGuardWatermarkStengthParam, typeof(string), true);

                pStrength.Name = "NexGuard Watermark Strength";
                pStrength.Description = "Specifies stength of NexGuard watermark converter.";

                AddEnumParameterValues(pStrength, typeof(NexGuardWatermarkStength), NexGuardWatermarkStength.VeryHigh);
                pStrength.Bindable = true;

                filter.Parameters.Add(pStrength);
            }

            // The licence path is a Uri parameter edited with a file picker that accepts any file
            // type.
            if (isShowLicensePath == true)
            {
                Parameter pLicensePath = new Parameter(Vocabulary.NexGuardLicensePathParam, typeof(System.Uri), true);

                pLicensePath.Name = "NexGuard Watermark License Path";
                pLicensePath.Description = "Specifies license path of NexGuard watermark converter.";

                pLicensePath.Editor = EditorType.FileLoad;
                pLicensePath.EditorDetail = "All files(*.*)|*.*";

                filter.Parameters.Add(pLicensePath);
            }

            // Key index runs from 0 to 65536 with default 0. It is not bindable.
            if (isShowKeyIndex == true)
            {
                Parameter pKeyIndex = new Parameter(Vocabulary.NexGuardKeyIndexParam, typeof(Int32), true)
                {
                    Name = "NexGuard Key Index",
                    Description = "Specifies key index of NexGuard watermark converter.",
                    Value = 0,
                    DefaultValue = 0,
                    MinimumValue = 0,
                    MaximumValue = 65536,
                    IncrementValue = 1
                };
                filter.Parameters.Add(pKeyIndex);
            }

            // There are three cases for keys. Null adds no key parameter. An empty list adds a
            // free string with value "Key 1". A non-empty list adds an exclusive choice.
            if (keys != null)
            {
                Parameter pKey = new Parameter(Vocabulary.NexGuardKey, typeof(string))
                {
                    Name = "NexGuard Watermark Key",
                    Description = "Specifies the key to use for NexGuard's Watermarking Algorithms"          
                };
                pKey.Bindable = true;


                // With an empty list there is no option list, so the user can enter any key text,
                // starting from "Key 1".
                if (keys.Count == 0)
                {
                    pKey.Value = "Key 1";
                }
                else
                {
                    // With keys present, the value is restricted to the supplied list and cannot
                    // be disabled.
                    pKey.IsExclusive = true;
                    pKey.IsDisableable = false;
                    pKey.Enabled = true;

                    // Options keep the list order and any duplicates. For example, ["A", "B"]
                    // yields options A and B, with A selected.
                    for (int index = 0; index < keys.Count; index++)
                        pKey.AddOptionalValue(keys[index]);

                    pKey.Value = keys[0];
                }
                filter.Parameters.Add(pKey);
            }

            // The HDR choice is a Selection of two collections rather than a boolean. The transfer
            // characteristics parameter exists only inside the HDR collection.
            if (isHdr == true)
            {
                Selection selectionHDR = new Selection();
                selectionHDR.Name = "NexGuard HDR Support";
                selectionHDR.Description = "Enables or disables NexGuard high dymanic range support.";

                // The no-HDR collection carries no parameters. Choosing it means no HDR settings
                // are sent.
                Collection collectionNoHDR = new Collection();
                collectionNoHDR.Name = "No NexGuard HDR Support";
                collectionNoHDR.Identifier = Vocabulary.NoHDRCollection;
                selectionHDR.Collections.Add(collectionNoHDR);

                Collection collectionHDR = new Collection();
                collectionHDR.Name = "Apply NexGuard HDR Support";
                collectionHDR.Identifier = Vocabulary.ApplyHDRCollection;

                // A string parameter whose options come from NexGuardTransferCharacteristics, with
                // LGC passed to AddEnumParameterValues. It is bindable.
                Parameter pTransferCharacteristics = new Parameter(Vocabulary.TransferCharacteristics, typeof(string));
                pTransferCharacteristics.Name = "Transfer Characteristics";
                pTransferCharacteristics.Description = "Transfer characteristics supported by NexGuard.";

                AddEnumParameterValues(pTransferCharacteristics, typeof(NexGuardTransferCharacteristics), NexGuardTransferCharacteristics.LGC);
                pTransferCharacteristics.Bindable = true;

                collectionHDR.Parameters.Add(pTransferCharacteristics);
                selectionHDR.Collections.Add(collectionHDR);

                // The no-HDR collection is selected by default, so the HDR parameters stay
                // inactive until a user switches collections.
                selectionHDR.SelectedCollection = collectionNoHDR;

                filter.Selections.Add(selectionHDR);
            }

            return filter;
        }

        /// <summary>
        /// Create the color lookup table filter.
        /// </summary>
        /// <param name="order">Containing stream's current filter count</param>
        /// <returns>An allocated Filter</returns>
        protected static Filter CreateLegacyColorLookupTableFilter(int order)
        {
            // Built like the legacy colour space filter: order is read, not advanced, and no
            // Feature is attached.
            var filter = new Filter
            {
                Essence = EssenceType.Video,
                Name = "Legacy Lookup Table",
                Description = "Allows processing of .cube files for colorspace conversion. Supports 1D and 3D LUT."
            };
            filter.Identifier = Vocabulary.LegacyColorLookupTableFilterIdentifier;
            filter.Order = order;

            // The LUT file is a Uri parameter. Its editor allows a variable, and its filter
            // accepts .cube and .3dl files.
            var pColorLookupTableCube = new Parameter(Vocabulary.ColorLookupTableCubeParam, typeof(Uri), true)
            {
                Name = "Color Lookup Table",
                Description = "The path to the Cube file that defines the color lookup table.",
                Editor = EditorType.FileLoadWithVariable,
				EditorDetail = "Cube files (*.cube)|*.cube|Autodesk files (*.3dl)|*.3dl"
            };
            pColorLookupTableCube.Bindable = true;
            filter.Parameters.Add(pColorLookupTableCube);

            // The LUT input and output colour spaces use LUTColorSpaceChoice, a different enum
            // from the colour space filter, with AutoDetect passed for each.
            var pInput = new Parameter(Vocabulary.LUTColorSpaceInput, typeof(string), true)
            {
                Name = "Input Color Space",
                Description = "Specifies the color space of the input video."
            };
            AddEnumParameterValues(pInput, typeof(LUTColorSpaceChoice), LUTColorSpaceChoice.AutoDetect);
            pInput.Bindable = true;
            filter.Parameters.Add(pInput);

            var pOutput = new Parameter(Vocabulary.LUTColorSpaceOutput, typeof(string), true)
            {
                Name = "Output Color Space",
                Description = "Specifies the color space of the output video."
            };
            AddEnumParameterValues(pOutput, typeof(LUTColorSpaceChoice), LUTColorSpaceChoice.AutoDetect);
            pOutput.Bindable = true;
            filter.Parameters.Add(pOutput);

			return filter;
        }

		/// <summary>
		/// Creates the chroma siting filter.
		/// </summary>
		/// <param name="order">Containing stream's current filter count</param>
		/// <returns>An allocated Filter</returns>
		protected static Filter CreateChromaSettingsFilter(int order)
        {
            // Same construction pattern as the other video filters. Neither chroma siting
            // parameter is made bindable.
            var filter = new Filter
            {
                Essence = EssenceType.Video,
                Name = "Chroma Settings",
                Description = "Allows specification of the chroma settings."
            };
            filter.Identifier = Vocabulary.ChromaSettingsFilterIdentifier;
            filter.Order = order;

            //no need for bindable option
            var pInput = new Parameter(Vocabulary.ChromaSitingInput, typeof(string), true)
            {
                Name = "Input Chroma Siting",
                Description = "Specifies the chroma siting for the input video.  Horizontal and interstitial values are only valid for 4:2:0 chroma subsampling.  For other chroma subsampling 4:2:2 is always used."
            };
            // Input and output siting both list ChromaSitingChoice members, with Cosited passed in
            // each call.
            AddEnumParameterValues(pInput, typeof(ChromaSitingChoice), ChromaSitingChoice.Cosited);
            filter.Parameters.Add(pInput);

            //no need for bindable option
            var pOutput = new Parameter(Vocabulary.ChromaSitingOutput, typeof(string), true)
            {
                Name = "Output Chroma Siting",
                Description = "Specifies the chroma siting for the output video.  Horizontal and interstitial values are only valid for 4:2:0 chroma subsampling.  For other chroma subsampling 4:2:2 is always used."
            };
            // The output parameter mirrors the input apart from its key and text. Both are fixed
            // choices and cannot be bound to variables.
            AddEnumParameterValues(pOutput, typeof(ChromaSitingChoice), ChromaSitingChoice.Cosited);
            filter.Parameters.Add(pOutput);

            return filter;
        }

        /// <summary>
        /// Creates the time code burn-in filter.
        /// </summary>
        /// <param name="order">Containing stream's current filter count</param>
        /// <returns>An allocated Filter</returns>
        protected Filter CreateTimeCodeBurnInFilter(int order)
        {
            // An instance method, unlike the static factories above, although its body uses no
            // instance state.
            var timeCodeBurnInFilter = new Filter
            { 
                Identifier = Vocabulary.TimeCodeBurnInFilterIdentifier, 
                Essence = EssenceType.Video, 
                Name = "Time Code Burn-in", 
                Description = "Burns the media timecode into the output video frames.", 
                Order = order 
            };

            // X position runs from 0 to 4096 pixels with default 500. No IncrementValue is set on
            // any of the three parameters.
            var parameter = new Parameter(Vocabulary.XPositionParam, typeof(Int32), true)
            {
                Name = "X Position",
                Description = "Indicates the position of the top-left of the timecode, in the output video frame.",
                Value = 500,
                MaximumValue = 4096,
                MinimumValue = 0,
                DefaultValue = 500,
                Unit = "pixels"
            };
            timeCodeBurnInFilter.Parameters.Add(parameter);

            // The same local is reused for each parameter. Each object is added before the
            // variable is reassigned, so all three remain in the filter.
            parameter = new Parameter(Vocabulary.YPositionParam, typeof(Int32), true)
            {
                Name = "Y Position",
                Description = "Indicates the position of the top-left of the timecode, in the output video frame.",
                Value = 100,
                MaximumValue = 2160,
                MinimumValue = 0,
                DefaultValue = 100,
                Unit = "pixels"
            };
            timeCodeBurnInFilter.Parameters.Add(parameter);

            // Font size runs from 6 to 120 pixels with default 18. Together with the X and Y
            // limits, these are the only bounds checked here against the frame.
            parameter = new Parameter(Vocabulary.FontSizeParam, typeof(Int32), true)
            {
                Name = "Font Size",
                Description = "Indicates the font size of the timecode.",
                Value = 18,
                MaximumValue = 120,
                MinimumValue = 6,
                DefaultValue = 18,
                Unit = "pixels"
            };
            timeCodeBurnInFilter.Parameters.Add(parameter);

            return timeCodeBurnInFilter;
        }

        /// <summary>
        /// Creates the Insert Black filter.
        /// </summary>
        /// <param name="order">Containing stream's current filter count</param>
        /// <returns>An allocated Filter</returns>
        protected Filter CreateInsertBlackFilter(int order)
        {
            // The filter has no description and no parameters of its own. Its settings live in the
            // two selections that follow.
            var insertBlackFilter = new Filter
            { 
                Identifier = Vocabulary.InsertBlackFilterIdentifier, 
                Essence = EssenceType.Video, 
                Name = "Insert Black", 
                Order = order 
            };

            // The insert point is a three-way choice: beginning, end or a timecode. The
            // selection's Order of 1 places it before the duration selection, which has Order 2.
            var insertPoint = new Selection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertPointSelection,
                Name = "Insert point",
                Description = "Offset to the start (inclusive) of the section of output media that should have this media inserted. For Timecode, specify the timecode and frames per second (fps) or bind the value to a variable.",
                Order = 1
            };

            // The Beginning and End collections carry no parameters. Choosing either is enough to
            // fix the point.
            var insertPointBeginning = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionBeginning,
                Name = "Beginning",
                Description = ""
            };

            var insertPointEnd = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionEnd,
                Name = "End",
                Description = ""
            };
            var insertPointTimeCode = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionTimeCode,
                Name = "Timecode",
                Description = ""
            };

            // Only the Timecode collection holds a value. Its TimeCode parameter's value and
            // default are separate instances built with the same arguments.
            insertPointTimeCode.Parameters.Add(new Parameter(Vocabulary.InsertSegmentFilterIdentifiers.InsertPointOptionTimeCodeParam, typeof(TimeCode), true)
            {
                Name = "Timecode",
                Description = "",
                Value = new TimeCode(30, false),
                DefaultValue = new TimeCode(30, false)
            });

            // Collections are added in the order beginning, end, timecode, and Beginning is
            // preselected. By default black is inserted at the start of the output.
            insertPoint.Collections.Add(insertPointBeginning);
            insertPoint.Collections.Add(insertPointEnd);
            insertPoint.Collections.Add(insertPointTimeCode);
            insertPoint.SelectedCollection = insertPointBeginning;
            insertBlackFilter.Selections.Add(insertPoint);

            // The duration selection has only one collection, so it is always set by timecode.
            var insertDuration = new Selection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationSelection,
                Name = "Insert duration",
                Description = "Selects how long the inserted segment will last. For Timecode, specify the length of the inserted segment in timecode and frames per second (fps) or bind the value to a variable.",
                Order = 2
            };

            var insertDurationTimeCode = new Collection
            {
                Identifier = Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationOptionTimeCode,
                Name = "Timecode",
                Description = ""
            };

            // The duration timecode is built like the insert point's, again with separate value
            // and default instances.
            insertDurationTimeCode.Parameters.Add(new Parameter(Vocabulary.InsertSegmentFilterIdentifiers.InsertDurationOptionTimeCodeParam, typeof(TimeCode), true)
            {
                Name = "Timecode",
                Description = "",
                Value = new TimeCode(30, false),
                DefaultValue = new TimeCode(30, false)
            });

            // The single duration collection is also the selected one, so the selection is never
            // left without a choice.
            insertDuration.Collections.Add(insertDurationTimeCode);
            insertDuration.SelectedCollection = insertDurationTimeCode;
            insertBlackFilter.Selections.Add(insertDuration);

            // The filter is returned with its two selections in the order point, then duration,
            // matching their Order values 1 and 2.
            return insertBlackFilter;
        }
    }
}
