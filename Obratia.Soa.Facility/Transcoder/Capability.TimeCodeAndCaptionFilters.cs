/*
 * Builds the parameter models that describe the transcoder's time code, burn-in, metadata, user
 * data, caption, subtitle and AFD filters, along with an enum-to-option-list helper. Each factory
 * takes the caller's order counter by reference, stamps the new filter with the current value and
 * then increments it. Callers must therefore pass one shared counter and call the factories in the
 * sequence the filters should be listed. A filter holds its settings either as Parameter objects
 * added directly or as Collection objects grouped inside a Selection, where one collection is
 * chosen at a time. AddEnumParameterValuesSelected fills an exclusive parameter from an enum,
 * using each member's XmlEnum name rather than its C# name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Xml.Serialization;
using Obratia.Soa.Media;
using Obratia.Soa.Vocabulary;

namespace Obratia.Soa.Facility.Transcoder
{
    public partial class Capability
    {
        /// <summary>
        /// Walks every name of the enum type by reflection and offers only members that carry an
        /// XmlEnumAttribute and carry neither InvisisbleEntry nor excludeAttrib. Offered strings
        /// and the selected value are XmlEnum names. excludeAttrib must not be null, because
        /// GetCustomAttributes throws ArgumentNullException for a null attribute type. If value
        /// names a skipped member, or no defined member at all, nothing is selected and the
        /// parameter keeps whatever value and default it already had.
        /// </summary>
        public static void AddEnumParameterValuesSelected(Parameter parameter, Type type, object value, bool sort, Type excludeAttrib, bool bindable = true)
        {
            // Exclusive means the parameter takes exactly one of the option strings added at the
            // end.
            parameter.IsExclusive = true;
            parameter.Bindable = bindable;

            // Enum.GetNames returns names ordered by underlying value, so with A = 2 and B = 1 the
            // options come out as B, A unless sort is requested.
            var fields = Enum.GetNames(type);
            var strList = new List<string>();
            for (var i = 0; i < fields.Length; i++)
            {
                var f = type.GetField(fields[i]);

                // Members marked InvisisbleEntry are never offered, even when they match the
                // passed value.
                if (f.GetCustomAttributes(typeof(InvisisbleEntry), false).Length > 0)
                    continue;

                // The caller-chosen attribute gives a second, per-call way to hide members on top
                // of InvisisbleEntry.
                if (f.GetCustomAttributes(excludeAttrib, false).Length > 0)
                    continue;

                var attribs = f.GetCustomAttributes(typeof(XmlEnumAttribute), false);
                // Members without an XmlEnum name have no wire string, so they are skipped before
                // the selection check and can never become the selected value.
                if (attribs.Length <= 0) continue;

                var enumAtt = attribs[0] as XmlEnumAttribute;
                Debug.Assert(enumAtt != null);

                // Compares by member name rather than by underlying value; Enum.GetName returns
                // null for an undefined value, so no field matches.
                if (fields[i].Equals(Enum.GetName(type, value)))
                {
                    // Value and default both receive the XmlEnum string, not the enum value
                    // itself.
                    parameter.SetValue(enumAtt.Name);
                    parameter.DefaultValue = enumAtt.Name;
                }

                strList.Add(enumAtt.Name);
            }

            // Sorting runs after the selection, so it changes only the order of the options, not
            // which one is chosen; List.Sort uses the default culture-aware string comparer.
            if (sort)
                strList.Sort();

            strList.ForEach(o => parameter.AddOptionalValue(o));
        }
        
        
#region Filter Creation Helpers
        
#region V5.2.5 filters

        // Time Code Processing
        protected static Filter CreateTimeCodeProcessingFilter(ref int order, bool allowCML = false, bool hideFps = true, bool bUseSourceTimecode = false, bool bAnchorFrame=false  )
        {
            // Order takes the counter's current value and then increments it: with order = 3 this
            // filter gets 3 and the caller's variable becomes 4.
            var filter = new Filter
            {
                Identifier = Vocabulary.TimeCodeFilterIdentifier,
                Essence = EssenceType.Metadata,
                Name = "Time Code Processing",
                Description = "Allows control of the time code processing.",
                Order = order++
            };

            var selection = new Selection
            {
                Name = "Override",
                Description = "Allows selection of the time code override mode."
            };

            // One variable is reused for every collection built below; each Add stores the current
            // instance before the variable is reassigned.
            Collection collection;

            // The CML collection appears only when allowed and becomes the selected collection
            // when added.
            if (allowCML)
            {
                collection = new Collection
                {
                    Identifier = Vocabulary.CmlTimeCodeCollection,
                    Name = "Use CML target time code",
                    Description = "Use the CML target time code for the output."
                };
                selection.Collections.Add(collection);
                selection.SelectedCollection = collection;
            }

            // Added after the CML collection, so when both flags are true the source time code
            // collection replaces CML as the selected one.
            if (bUseSourceTimecode)
            {
                collection = new Collection
                {
                    Identifier = Vocabulary.SourceTimeCodeCollection,
                    Name = "Use source time code",
                    Description = "Use the source time code for the output."
                };
                selection.Collections.Add(collection);
                selection.SelectedCollection = collection;
            }

            // The override collection is always present and is the only one that carries a time
            // code value.
            collection = new Collection
            {
                Identifier = Vocabulary.OverrideTimeCodeCollection,
                Name = "Override time code",
                Description = "Specify the time code to use for the output."
            };

            // hideFps picks the editor variant without the frame rate field; the anchor frame
            // parameters below always use the full editor.
            var parameter = new Parameter(Vocabulary.TimeCodeParam, typeof(TimeCode), true)
            {
                Name = "Time code",
                Description = "The time code that should be used for the media",
                Editor = hideFps ? EditorType.DropFrameTimecodeEditorNoFR : EditorType.DropFrameTimecodeEditor

            };

            // Value and default are separate TimeCode instances at 29.97 fps, so changing the
            // value leaves the default intact.
            parameter.Value = new TimeCode(29.97);
            parameter.DefaultValue = new TimeCode(29.97);
            collection.Parameters.Add(parameter);

            selection.Collections.Add(collection);

            // Override is selected only when neither the CML nor the source collection was added;
            // for example, with all flags false it is the only choice.
            if (selection.SelectedCollection == null)
                selection.SelectedCollection = collection;

            // The anchor frame collection is appended last and is never selected here, so it
            // applies only if a user or later code chooses it.
            if (bAnchorFrame)
            {
                collection = new Collection
                {
                    Identifier = Vocabulary.AnchorFrameCollection,
                    Name = "Anchor Frame",
                    Description = "Anchor Frame settings."
                };

                // Source and output anchor time codes pair one frame in the input with the time
                // code it should carry in the output.
                parameter = new Parameter(Vocabulary.AnchorFrameSourceTimeCodeParam, typeof(TimeCode), true)
                {
                    Name = "Source Time code",
                    Description = "Specifies the timecode of the anchor frame in the source media.",
                    Editor = EditorType.DropFrameTimecodeEditor
                };

                parameter.Value = new TimeCode(29.97);
                parameter.DefaultValue = new TimeCode(29.97);
                collection.Parameters.Add(parameter);

                parameter = new Parameter(Vocabulary.AnchorFrameOutputTimeCodeParam, typeof(TimeCode), true)
                {
                    Name = "Output Time code",
                    Description = "Specifies the timecode of the anchor frame in the output media.",
                    Editor = EditorType.DropFrameTimecodeEditor
                };

                parameter.Value = new TimeCode(29.97);
                parameter.DefaultValue = new TimeCode(29.97);
                collection.Parameters.Add(parameter);

                selection.Collections.Add(collection);
            }

            // All time code choices live in this single selection; the filter has no top-level
            // parameters.
            filter.Selections.Add(selection);

            return filter;
        }

        // Time Code Burn-in
        protected static Filter CreateTimeCodeBurnInFilter(ref int order)
        {
            // Video essence, unlike the other factories here, because this filter draws into the
            // frames themselves.
            var filter = new Filter
            {
                Identifier = Vocabulary.TimeCodeBurnInFilterIdentifier,
                Essence = EssenceType.Video,
                Name = "Time Code Burn-in",
                Description = "Burns the media timecode into the output video frames.",
                Order = order++
            };

            // X defaults to 500 within 0 to 4096; Value is set to the same 500 separately from the
            // initializer's default.
            var parameter = new Parameter(Vocabulary.XPositionParam, typeof(int), true)
            {
                Name = "X Position",
                Description = "Indicates the position of the top-left of the timecode, in the output video frame.",
                DefaultValue = 500
            };
            parameter.Value = 500;
            parameter.MaximumValue = 4096;
            parameter.MinimumValue = 0;
            parameter.Unit = "pixels";
            filter.Parameters.Add(parameter);

            // Y ranges 0 to 2160, a tighter upper bound than the 4096 allowed for X.
            parameter = new Parameter(Vocabulary.YPositionParam, typeof(int), true)
            {
                Name = "Y Position",
                Description = "Indicates the position of the top-left of the timecode, in the output video frame.",
                DefaultValue = 100
            };
            parameter.Value = 100;
            parameter.MaximumValue = 2160;
            parameter.MinimumValue = 0;
            parameter.Unit = "pixels";
            filter.Parameters.Add(parameter);

            // Font size is bounded to 6 through 120 pixels with a default of 18.
            parameter = new Parameter(Vocabulary.FontSizeParam, typeof(int), true)
            {
                Name = "Font Size",
                Description = "Indicates the font size of the timecode.",
                DefaultValue = 18
            };
            parameter.Value = 18;
            parameter.MaximumValue = 120;
            parameter.MinimumValue = 6;
            parameter.Unit = "pixels";
            filter.Parameters.Add(parameter);

            // Reuses the subtitle foreground opacity identifier, so code that reads this filter's
            // parameters by identifier finds font opacity under that key.
            parameter = new Parameter(Vocabulary.SubtitleForegroundOpacityParam, typeof(double), true)
            {
                Name = "Font Opacity",
                Description = "The Font box opacity. 0% is transparent; 100% is opaque.",
                Unit = "%",
                DefaultValue = 100.0
            };
            parameter.Value = 100.0;
            parameter.MinimumValue = 0.0;
            parameter.MaximumValue = 100.0;
            filter.Parameters.Add(parameter);

            // Likewise shares the subtitle background opacity identifier; both opacities default
            // to 100, fully opaque.
            parameter = new Parameter(Vocabulary.SubtitleBackgroundOpacityParam, typeof(double), true)
            {
                Name = "Background Opacity",
                Description = "The background box opacity. 0% is transparent; 100% is opaque.",
                Unit = "%",
                DefaultValue = 100.0
            };
            parameter.Value = 100.0;
            parameter.MinimumValue = 0.0;
            parameter.MaximumValue = 100.0;
            filter.Parameters.Add(parameter);

            return filter;
        }

        // Metadata Processing
        protected static Filter CreateMetadataProcessingFilter(ref int order)
        {
            // Holds two preservation switches and no selections.
            var filter = new Filter
            {
                Identifier = Vocabulary.MetadataProcessingFilterIdentifier,
                Essence = EssenceType.Metadata,
                Name = "Metadata Processing",
                Description = "Allows control of the metadata processing.",
                Order = order++
            };

            // Built with the two-argument constructor, so Bindable is set explicitly after
            // construction; both tags default to not preserved.
            var parameter = new Parameter(Vocabulary.PreserveID3Param, typeof(bool))
            {
                Name   = "Preserve ID3 Tags",
                Description   = "Preserve ID3 Tags",
                DefaultValue   = false
            };
            parameter.Value = false;
            parameter.Bindable = true;
            filter.Parameters.Add(parameter);

            parameter = new Parameter(Vocabulary.PreserveScte35Param, typeof(bool))
            {
                Name = "Preserve SCTE-35 Tags",
                Description = "Preserve SCTE-35 Tags",
                DefaultValue = false
            };
            parameter.Value = false;
            parameter.Bindable = true;
            filter.Parameters.Add(parameter);

            return filter;
        }

        // Video User Data Insertion
        protected static Filter CreateVideoUserDataFilter(ref int order)
        {
            // The only factory in this file that sets Enabled explicitly, so the user data filter
            // starts switched on.
            Filter filter = new Filter
            {
                Identifier = Vocabulary.VideoUserDataFilterIdentifier,
                Essence = EssenceType.Metadata,
                Name = "User Data",
                Description = "Allows control of the User Data insertion",
                Order = order++,
                Enabled = true
            };

            // 608, 708 and AFD insertion all start enabled; Value is set but no DefaultValue.
            Parameter param = new Parameter(Vocabulary.Insert608Param, typeof(bool));
            param.Name = "Insert 608 Captions";
            param.Description = "Inserts 608 captions into User Data";
            param.Value = true;
            param.Bindable = true;
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.Insert708Param, typeof(bool));
            param.Name = "Insert 708 Captions";
            param.Description = "Inserts 708 captions into User Data";
            param.Value = true;
            param.Bindable = true;
            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.InsertAfdParam, typeof(bool));
            param.Name = "Insert AFD";
            param.Description = "Inserts Afd into User Data";
            param.Value = true;
            param.Bindable = true;
            filter.Parameters.Add(param);

            // An int version value of 1 stored under the ElementVersionGuid identifier; it is
            // neither bindable nor browsable, so users cannot see or change it.
            param = new Parameter(Vocabulary.ElementVersionGuid, typeof(int));
            param.Name = "Filter Version";
            param.Description = "Used to identify correct upgrade behavior";
            param.Value = 1;
            param.Bindable = false;
            param.IsBrowsable = false;
            filter.Parameters.Add(param);

            return filter;
        }


        // Closed Caption Processing
        protected static Filter CreateClosedCaptionProcessingFilter(ref int order, bool bShowKeepOP47 = false)
        {
            // The caption switches below set only Value, not DefaultValue, and all default to
            // false.
            Filter filter = new Filter
            {
                Identifier = Vocabulary.ClosedCaptionFilterIdentifier,
                Essence = EssenceType.Metadata,
                Name = "Closed Caption Processing",
                Description = "Allows control of the closed caption processing.",
                Order = order++
            };

            // When enabled, existing 708 data is kept instead of being upconverted from 608.
            Parameter param1 = new Parameter(Vocabulary.Preserve708IfExistsParam, typeof(bool), true)
            {
                Name = "Preserve original 708 data (if exists)",
                Description = "Preserves the original 708 data, instead of upconverting 608 data",
                Value = false
            };

            filter.Parameters.Add(param1);

            Parameter param2 = new Parameter(Vocabulary.IgnoreClosedCaptionErrors, typeof(bool), true)
            {
                Name = "Ignore closed caption errors",
                Description = "If enabled, closed caption errors will be ignored",
                Value = false
            };

            filter.Parameters.Add(param2);

            // The OP47 option exists only when the caller asks for it; the MPEG-2 variant below
            // calls without the flag, so it never has it.
            if (bShowKeepOP47)
            {
                Parameter param3 = new Parameter(Vocabulary.PreserveOP47IfExistsParam, typeof(bool), true)
                {
                    Name = "Preserve OP47 data (if exists)",
                    Description = "Preserves any original OP47 data",
                    Value = false
                };

                filter.Parameters.Add(param3);
            }

            return filter;
        }

    #endregion


    #region Closed Caption Retiming and Frame Rate
        // Closed Caption Retiming

        protected static Filter CreateClosedCaptionRetimingFilter(ref int order)
        {
            // Four parameters together describe the retiming: rate, start time, offset and the
            // offset's sign.
            var filter = new Filter
            {
                Identifier = Vocabulary.ClosedCaptionRetimeFilterIdentifier,
                Essence = EssenceType.Metadata,
                Name = "Closed Caption/Subtitle Retiming",
                Description = "Modify the timing of the closed captions/subtitles.",
                Order = order++
            };

            // 100% leaves timing unchanged; no minimum or maximum is set, so the range is not
            // limited here.
            var parameter = new Parameter(Vocabulary.ClosedCaptionRetimeRateParam, typeof(double), true)
            {
                Name = "Retime Rate",
                Description = "Rate factor to apply to subtitle event times. 100% = original speed. Use > 100% to make captions slower (appear later), or < 100% to make captions faster (appear sooner).",
                Value = 100.0,
                Unit = "%"
            };
            filter.Parameters.Add(parameter);

            // The rate scales each subtitle's distance from this time, so a nonzero program start
            // can be kept in place.
            parameter = new Parameter(Vocabulary.ClosedCaptionRetimeStartTimeParam, typeof(TimeCode), true)
            {
                Name = "Retime Start Time",
                Description = "The retime rate will apply to each subtitle's offset from this time. If the program starts at a non-zero time (e.g. 1 hour) and you want to preserve this start time even after caption retiming, set this field to the program start time.",
                Value = new TimeCode(29.97, true)
            };
            filter.Parameters.Add(parameter);

            // The offset is always entered as a positive time code; its sign comes from the
            // Negative Offset flag.
            parameter = new Parameter(Vocabulary.ClosedCaptionRetimeOffsetParam, typeof(TimeCode), true)
            {
                Name = "Time Offset",
                Description = "Time code to add or subtract from all subtitle time codes. To subtract, enable the Negative Offset option.",
                Value = new TimeCode(29.97, true)
            };
            filter.Parameters.Add(parameter);

            // Defaults to false, so the offset is added unless this flag is enabled.
            parameter = new Parameter(Vocabulary.ClosedCaptionNegativeOffsetParam, typeof(bool), true)
            {
                Name = "Negative Offset",
                Description = "When enabled, the specified time offset will be subtracted from all subtitle time codes, instead of added.",
                Value = false
            };
            filter.Parameters.Add(parameter);

            return filter;
        }

        // Closed Caption Frame Rate Conversion

        protected static Filter CreateClosedCaptionFrameRateFilter(ref int order)
        {
            // Changes the frame rate of subtitle timings while keeping their relative timing.
            var filter = new Filter
            {
                Identifier = Vocabulary.ClosedCaptionFrameRateFilterIdentifier,
                Essence = EssenceType.Metadata,
                Name = "Closed Caption/Subtitle Frame Rate Conversion",
                Description = "Modifies the frame rate of the subtitles without changing the relative timing.",
                Order = order++
            };

            // Exclusive and not disableable, so exactly one of the listed rates always applies;
            // the 29.97 default is one of the listed options.
            var parameter = new Parameter(Vocabulary.ClosedCaptionFrameRateOutputParam, typeof(double), true)
            {
                Name = "Output Frame Rate",
                Description = "The number of frames displayed per second.",
                Unit = "fps",
                Value = 29.97,
                IsExclusive = true,
                IsDisableable = false,
                Enabled = true
            };
            // Eight fixed rates are offered; any other rate has to be added to this list.
            foreach (var frameRate in new double[] { 23.976, 24.0, 25.0, 29.97, 30.0, 50.0, 59.94, 60.0 })
                parameter.AddOptionalValue(frameRate);

            filter.Parameters.Add(parameter);

            // Drop frame defaults to on and matters only at 29.97 or 59.94 fps.
            parameter = new Parameter(Vocabulary.ClosedCaptionDropFrameOutputParam, typeof(bool), true)
            {
                Name = "Drop Frame",
                Description = "Enables drop frame time code when the output is 29.97 or 59.94 fps. Ignored for any other frame rate.",
                Value = true
            };
            filter.Parameters.Add(parameter);

            return filter;
        }
        #endregion

    #region Subtitle Input Styling
        
        // Subtitle Styling
        protected static Filter CreateSubtitleStyleFilter(ref int order)
        {
            // Sets the overlay size, font and optional color and outline overrides used when
            // rendering subtitles.
            var filter = new Filter
            {
                Identifier = Vocabulary.SubtitleStyleFilterIdentifier,
                Essence = EssenceType.Metadata,
                Name = "Subtitle Style",
                Description = "Modifies the font and style of subtitles",
                Order = order++
            };

            // Width steps by 2 within 60 to 3840, so values stay even from the 720 default; it is
            // used only when no input movie supplies a size.
            var parameter = new Parameter(Vocabulary.SubtitleWidthParam, typeof(int), true)
            {
                Name = "Overlay Width",
                Description = "The width of the subtitle overlay. This is only used in the case when there is no input movie to determine the size.",
                Unit = "pixels",
                Value = 720,
                DefaultValue = 720,
                MinimumValue = 60,
                MaximumValue = 3840,
                IncrementValue = 2
            };
            filter.Parameters.Add(parameter);

            // Height steps by 2 within 40 to 2160 from a 480 default; with the width this gives a
            // 720x480 fallback overlay.
            parameter = new Parameter(Vocabulary.SubtitleHeightParam, typeof(int), true)
            {
                Name = "Overlay Height",
                Description = "The height of the subtitle overlay. This is only used in the case when there is no input movie to determine the size.",
                Unit = "pixels",
                Value = 480,
                DefaultValue = 480,
                MinimumValue = 40,
                MaximumValue = 2160,
                IncrementValue = 2
            };
            filter.Parameters.Add(parameter);

            // Font name has no value or default, so it starts empty.
            parameter = new Parameter(Vocabulary.SubtitleFontParam, typeof(string), true)
            {
                Name = "Font Name",
                Description = "The system name of the font to use when rendering subtitles."
            };
            filter.Parameters.Add(parameter);

            // Each override flag is paired with the color that follows it; no Value is set, so the
            // flag starts at whatever Parameter assigns by default.
            parameter = new Parameter(Vocabulary.SubtitleForegroundColorEnabledParam, typeof(bool), true)
            {
                Name = "Text Color Override",
                Description = "Enables the color specified below to override the text color specified by the source file.",
            };
            filter.Parameters.Add(parameter);

            // FromArgb takes alpha first, so 255, 255, 255, 255 is opaque white.
            parameter = new Parameter(Vocabulary.SubtitleForegroundColorParam, typeof(Color), true)
            {
                Name = "Text Color",
                Description = "The text (foreground) color to use when rendering subtitles.",
                Value = Color.FromArgb(255, 255, 255, 255)
            };
            filter.Parameters.Add(parameter);

            parameter = new Parameter(Vocabulary.SubtitleOutlineEnabledParam, typeof(bool), true)
            {
                Name = "Text Outline Override",
                Description = "Enables the color specified below to override the text outline specified by the source file.",
            };
            filter.Parameters.Add(parameter);

            // Alpha 0 makes the default outline color fully transparent black.
            parameter = new Parameter(Vocabulary.SubtitleOutlineColorParam, typeof(Color), true)
            {
                Name = "Text Outline Color",
                Description = "The text outline color to use when rendering subtitles.",
                Value = Color.FromArgb(0, 0, 0, 0)
            };
            filter.Parameters.Add(parameter);

            // Thickness is a percentage of font size from 0 to 25; only DefaultValue is set here,
            // not Value.
            parameter = new Parameter(Vocabulary.SubtitleOutlineSizeParam, typeof(double), true)
            {
                Name = "Text Outline Thickness",
                Description = "The text outline thickness as a percent of font size.",
                Unit = "%",
                DefaultValue = 0.0,
                MinimumValue = 0.0,
                MaximumValue = 25.0
            };
            filter.Parameters.Add(parameter);


            return filter;
        }
    #endregion

    #region Encoder Closed Caption Processing
        /// <summary>
        /// An instance method, unlike the other factories here. It reuses the base caption filter,
        /// so it shares that identifier and consumes one order slot. It then appends three
        /// embedding flags, with only ATSC A/53 on by default.
        /// </summary>
        protected Filter CreateMpeg2ClosedCaptionProcessingFilter(ref int order)
        {
            Filter filter = CreateClosedCaptionProcessingFilter(ref order);

            // A/53 starts on, while SCTE-20 and SCTE-21 below start off.
            Parameter param = new Parameter(Vocabulary.A53ClosedCaptionParam, typeof (bool), true)
            {
                Name = "ATSC A/53",
                Description = "Embed captions using the ATSC Digital Television Standard",
                Value = true
            };

            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.Scte20ClosedCaptionParam, typeof(bool), true)
            {
                Name = "SCTE-20",
                Description = "Embed captions according to the ANSI/SCTE-20 specification.",
                Value = false
            };

            filter.Parameters.Add(param);

            param = new Parameter(Vocabulary.Scte21ClosedCaptionParam, typeof(bool), true)
            {
                Name = "SCTE-21",
                Description = "Embed captions according to the ANSI/SCTE-21 specification.",
                Value = false
            };

            filter.Parameters.Add(param);

            return filter;
        }
    #endregion

    #region AFD
        /// <summary>
        /// Forwards to the overload with three fixed flags, passing the counter through by
        /// reference so whatever that overload does to it reaches the caller.
        /// </summary>
        protected static Filter CreateAfdProcessingFilter(ref int order)
        {
            return Capability.CreateAfdProcessingFilter(ref order, true, false, true);
        }

    #endregion

#endregion
    }
}
