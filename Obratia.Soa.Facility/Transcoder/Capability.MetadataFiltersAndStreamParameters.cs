/*
 * Builds the option trees that a transcoder capability offers for metadata insertion and for
 * per-stream settings. Filter factories return a new Filter → Selection → Collection → Parameter
 * tree, and the stream helpers add parameters to a Stream the caller passes in. Every filter
 * factory takes `order` by ref and post-increments it, so calling several in sequence gives them
 * consecutive Order values in call order. Enum-backed choices are filled by AddEnumParameterValues
 * with bindable false, and then Bindable is forced to true. Four of the six stream helpers return
 * without change when the stream's essence does not apply.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Obratia.Soa.Facility;
using Obratia.Soa.IO;
using Obratia.Soa.Media;
using Obratia.Soa.Vocabulary;
using File = System.IO.File;
using Stream = Obratia.Soa.Vocabulary.Stream;

namespace Obratia.Soa.Facility.Transcoder
{
    public partial class Capability
    {
        /// <summary>
        /// Builds the AFD filter with a profile selection holding SD and HD collections, plus an
        /// optional "use source" collection when allowSameAsSource is true. When includeAnc is
        /// true, it also adds a VANC placement selection. bEnableAfdInUserData is read only inside
        /// the includeAnc branch, so with includeAnc false it has no effect.
        /// </summary>
        protected static Filter CreateAfdProcessingFilter(ref int order, bool allowSameAsSource, bool includeAnc = false, bool bEnableAfdInUserData = true)
        {
            // The filter takes the caller's current order and the counter then advances by one:
            // with order 5 coming in, this filter gets Order 5 and the caller's variable ends at
            // 6.
            var filter = new Filter
            {
                Identifier = Vocabulary.AfdFilterIdentifier,
                Essence = EssenceType.Metadata,
                Name = "Active Format Description",
                Description = "Allows specifying of the Active Format Description (AFD) profile.",
                Order = order++
            };

            // This profile selection is Order 1. The optional placement selection below is Order
            // 2, so the profile choice sorts first within the filter.
            var selection = new Selection
            {
                Name = "Active Format Description Profile",
                Description = "Allows selection of the AFD profile from an appropriate list.",
                Order = 1
            };

            var collection = new Collection
            {
                Name = "SD Profiles",
                Identifier = Vocabulary.InsertSdAfdCollection,
                Description = "Select the SD AFD profile to used for output."
            };

            // The SD and HD collections both use the AfdParam identifier. The same value key is
            // reused, and only the selected collection tells whether an SD or HD profile applies.
            var parameter = new Parameter(Vocabulary.AfdParam, typeof(string))
            {
                Name = "Profile",
                Description = "Specifies the AFD profile to be used for output."
            };

            // Bindable is passed as false to the helper and then set true on the next line, so the
            // final parameter is bindable whatever the helper does with that flag.
            AddEnumParameterValues(parameter, typeof(AfdProfileSD), AfdProfileSD.Unknown, disableable: false, bindable: false);
            parameter.Bindable = true;

            collection.Parameters.Add(parameter);

            selection.Collections.Add(collection);
            // SD is the preselected collection. HD and the optional source collection are only
            // offered and are never selected by default here.
            selection.SelectedCollection = collection;


            collection = new Collection
            {
                Name = "HD Profiles",
                Identifier = Vocabulary.InsertHdAfdCollection,
                Description = "Select the HD AFD profile to used for output."
            };

            parameter = new Parameter(Vocabulary.AfdParam, typeof(string))
            {
                Name = "Profile",
                Description = "Specifies the AFD profile to be used for output."
            };

            // Same pattern as the SD list, with the HD enum supplying the values and Unknown
            // passed as the enum argument.
            AddEnumParameterValues(parameter, typeof(AfdProfileHD), AfdProfileHD.Unknown, disableable: false, bindable: false);
            parameter.Bindable = true;

            collection.Parameters.Add(parameter);

            selection.Collections.Add(collection);

            // The "Use source AFD" collection carries no parameters, so choosing it is itself the
            // whole setting.
            if (allowSameAsSource)
            {
                collection = new Collection
                {
                    Name = "Use source AFD",
                    Identifier = Vocabulary.SourceAfdCollection,
                    Description = "Use the source AFD for the output."
                };

                selection.Collections.Add(collection);
            }

            filter.Selections.Add(selection);

            // Everything in this block lives only when includeAnc is true: the placement selection
            // and, optionally, the user-data flag.
            if (includeAnc)
            {
                //----------------------------------------
                //---------- VANC Placement Group --------
                //----------------------------------------
                selection = new Selection
                {
                    Name = "Ancillary Data Placement",
                    Description = "Allows selection of the AFD packet placement in the vertical ancillary data space from an appropriate list.",
                    Order = 2
                };

                // Add auto selection
                collection = new Collection
                {
                    Name = "Auto",
                    Identifier = Vocabulary.AutoAfdPlacementCollection,
                    Description = "Select Auto to use the default AFD packet placement."
                };

                // Auto is added first and preselected. Like the source AFD collection, it has no
                // parameters, and choosing it defers to the default placement.
                selection.Collections.Add(collection);
                selection.SelectedCollection = collection;

                // Add progressive selection
                collection = new Collection
                {
                    Name = "Progressive",
                    Identifier = Vocabulary.ProgressiveAfdPlacementCollection,
                    Description = "Select Progressive when encoding progressive video."
                };

                // Progressive placement uses a single line number: default 11, allowed 1 to 41 in
                // steps of 1. It is not disableable, so a value is always present when this
                // collection is chosen.
                parameter = new Parameter(Vocabulary.ProgressiveAfdLineNumber, typeof(int), true)
                {
                    Name = "Line Number",
                    Description = "Identifies the line number in which the VANC packets will be inserted.",
                    Value = 11,
                    DefaultValue = 11,
                    MinimumValue = 1,
                    MaximumValue = 41,
                    IncrementValue = 1,
                    IsDisableable = false,
                    Enabled = true
                };
                collection.Parameters.Add(parameter);

                selection.Collections.Add(collection);

                // Add interlaced selection
                collection = new Collection
                {
                    Name = "Interlaced",
                    Identifier = Vocabulary.InterlacedAfdPlacementCollection,
                    Description = "Select Interlaced when encoding interlaced video."
                };

                // Interlaced placement needs one line per field. Field 1 defaults to 11 within 1
                // to 20, a narrower upper bound than the progressive range.
                parameter = new Parameter(Vocabulary.Field1AfdLineNumber, typeof(int), true)
                {
                    Name = "Field 1 Line Number",
                    Description = "Identifies the line number in which the VANC packets will be inserted.",
                    Value = 11,
                    DefaultValue = 11,
                    MinimumValue = 1,
                    MaximumValue = 20,
                    IncrementValue = 1,
                    IsDisableable = false,
                    Enabled = true
                };

                collection.Parameters.Add(parameter);

                // The field 2 line has its own range, 564 to 583, and its default of 574 lies
                // inside it. Field 1 and field 2 bounds do not overlap, so a value valid for one
                // field is rejected by the other.
                parameter = new Parameter(Vocabulary.Field2AfdLineNumber, typeof(int), true)
                {
                    Name = "Field 2 Line Number",
                    Description = "Identifies the line number in which the VANC packets will be inserted.",
                    Value = 574,
                    DefaultValue = 574,
                    MinimumValue = 564,
                    MaximumValue = 583,
                    IncrementValue = 1,
                    IsDisableable = false,
                    Enabled = true
                };

                collection.Parameters.Add(parameter);

                selection.Collections.Add(collection);

                // The placement selection is added only after all three collections are attached,
                // so the filter never holds a partly built placement selection.
                filter.Selections.Add(selection);
                //----------------------------------------

                if (bEnableAfdInUserData)
                {
                    // Add parameter to enable/disable AFD in userdata
                    parameter = new Parameter(Vocabulary.EnableAfdInUserData, typeof(bool), true)
                    {
                        Name = "Encode in Video Bitstream",
                        Description = "Encodes AFD in the video bitstream (ATSC A/72 and ATSC A/53)",
                        Value = true,
                        DefaultValue = true
                    };

                    // This flag goes on the filter itself rather than inside a selection, so it
                    // applies whichever profile or placement is chosen. It exists only when both
                    // includeAnc and bEnableAfdInUserData are true. It defaults to true.
                    filter.Parameters.Add(parameter);
                }
            }

            // The caller's order has advanced by exactly one here, whichever optional branches
            // ran.
            return filter;
        }

        /// <summary>
        /// Builds the content advisory filter, with Data essence where the AFD filter uses
        /// Metadata. It has a filter-level repetition rate and one selection of four rating-system
        /// collections. Only the US TV collection adds descriptor flags and a graphic overlay set.
        /// </summary>
        protected static Filter CreateContentAdvisoryFilter(ref int order)
        {
            var filter = new Filter
            {
                Identifier = Vocabulary.ContentAdvisoryFilterIdentifier,
                Essence = EssenceType.Data,
                Name = "Content Advisory",
                Order = order++
            };

            // The repetition rate sits at filter level, so it applies to whichever rating system
            // is selected. It counts frames: default 120, allowed 1 to 1000.
            var parameter = new Parameter(Vocabulary.RepetitionRate, typeof(int), true)
            {
                Name = "Rep Rate",
                Description = "Indicates how frequently the Content Advisory data will be repeated.",
                Unit = "Frames",

                Value = 120,
                DefaultValue = 120,
                MinimumValue = 1,
                MaximumValue = 1000,
                IncrementValue = 1
            };

            filter.Parameters.Add(parameter);

            var selection = new Selection
            {
                Name = "Manually Set Content Advisory",
                Description = "Allows the user to manually specify the Content Advisory information inserted into the VANC"
            };

            var collection = new Collection
            {
                Name = "MPA",
                Identifier = Vocabulary.MpaCollection
            };

            // Each of the four rating collections defines its rating under the same
            // ContentAdvisoryRating identifier. The chosen collection decides which rating system
            // the stored value belongs to.
            parameter = new Parameter(Vocabulary.ContentAdvisoryRating, typeof(string), true)
            {
                Name = "Rating",
                Description = "Select the Rating to apply to the video."
            };

            AddEnumParameterValues(parameter, typeof(MPARatings), MPARatings.NA, false, false);
            parameter.Bindable = true;

            collection.Parameters.Add(parameter);

            selection.Collections.Add(collection);
            // MPA is the preselected rating system. Its collection holds only the rating, with NA
            // passed as the enum argument.
            selection.SelectedCollection = collection;

            collection = new Collection
            {
                Name = "U.S. TV Parental Guidelines",
                Identifier = Vocabulary.UstvCollection
            };

            parameter = new Parameter(Vocabulary.ContentAdvisoryRating, typeof(string), true)
            {
                Name = "Rating",
                Description = "Select the Rating to apply to the video."
            };

            // The US TV rating list uses None as its enum argument. The descriptor flags that
            // follow sit beside it in the same collection.
            AddEnumParameterValues(parameter, typeof(USTVRatings), USTVRatings.None, false, false);
            parameter.Bindable = true;

            collection.Parameters.Add(parameter);

            // The four boolean flags exist only in the US TV collection and all default to false.
            // Their descriptions list the ratings each one affects, but nothing in this method
            // ties a flag to a particular rating value.
            parameter = new Parameter(Vocabulary.Violence, typeof(bool), true)
            {
                Name = "Fantasy Violence / Violence",
                Description = "This flag only affects ratings TV-Y7, TV-PG, TV-14, and TV-MA. For all other ratings this flag does nothing.",

                Value = false,
                DefaultValue = false
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(Vocabulary.SexualSituations, typeof(bool), true)
            {
                Name = "Sexual Situations",
                Description = "This flag only affects ratings TV-PG, TV-14, and TV-MA. For all other ratings this flag does nothing.",
                Value = false,
                DefaultValue = false
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(Vocabulary.AdultLanguage, typeof(bool), true)
            {
                Name = "Adult Language",
                Description = "This flag only affects ratings TV-PG, TV-14, and TV-MA. For all other ratings this flag does nothing.",
                Value = false,
                DefaultValue = false
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(Vocabulary.SexualDialog, typeof(bool), true)
            {
                Name = "Sexually Suggestive Dialog",
                Description = "This flag only affects ratings TV-PG and TV-14. For all other ratings this flag does nothing.",
                Value = false,
                DefaultValue = false
            };

            collection.Parameters.Add(parameter);

            // The overlay template is built without filename or resize parameters, so each set
            // here has the nine base overlay parameters. The collection starts disabled and allows
            // 0 to 2 sets. Order reads the counter after the filter's increment without advancing
            // it: with order 3 in, the filter gets 3, this set collection gets 4, and the next
            // filter factory would also get 4.
            var parameterSetCollection = new ParameterSetCollection(CreateOverlayParameterSet(false, false))
            {
                Identifier = Vocabulary.AdvisoryGraphicCompositeSetCollection,
                Name = "Graphic Overlay",
                Description = "Composites an advisory graphic over the output video.",
                Enabled = false,
                Min = 0,
                Max = 2,
                Order = order
            };

            collection.ParameterSetCollections.Add(parameterSetCollection);

            selection.Collections.Add(collection);

            collection = new Collection
            {
                Name = "Canadian English Language Rating",
                Identifier = Vocabulary.CanadianEnglishCollection
            };

            parameter = new Parameter(Vocabulary.ContentAdvisoryRating, typeof(string), true)
            {
                Name = "Rating",
                Description = "Select the Rating to apply to the video."
            };

            // The Canadian English collection holds only a rating, with E passed as the enum
            // argument, and has no flags or overlay.
            AddEnumParameterValues(parameter, typeof(CAENRatings), CAENRatings.E, false, false);
            parameter.Bindable = true;

            collection.Parameters.Add(parameter);
            selection.Collections.Add(collection);

            collection = new Collection
            {
                Name = "Canadian French Language Rating",
                Identifier = Vocabulary.CanadianFrenchCollection
            };

            parameter = new Parameter(Vocabulary.ContentAdvisoryRating, typeof(string), true)
            {
                Name = "Rating",
                Description = "Select the Rating to apply to the video."
            };

            // The Canadian French collection mirrors the English one with its own enum. It is
            // added last, so it is the fourth choice in the selection.
            AddEnumParameterValues(parameter, typeof(CAFRRatings), CAFRRatings.E, false, false);
            parameter.Bindable = true;

            collection.Parameters.Add(parameter);
            selection.Collections.Add(collection);

            // The single selection is attached only after all four collections exist, and it ends
            // the filter. Unlike AFD, this filter has no optional branches.
            filter.Selections.Add(selection);

            return filter;
        }

        /// <summary>
        /// Builds the CGMS-A filter from two filter-level parameters and no selections: a
        /// repetition rate and a copy-control choice. It consumes one order value like the other
        /// filters.
        /// </summary>
        protected static Filter CreateCopyGenerationManagementFilter(ref int order)
        {
            var filter = new Filter
            {
                Identifier = Vocabulary.CopyGenerationManagementFilterIdentifier,
                Essence = EssenceType.Data,
                Name = "Copy Generation Management",
                Order = order++
            };

            // Same repetition bounds as the content advisory filter: 120 frames by default, 1 to
            // 1000 allowed.
            var parameter = new Parameter(Vocabulary.RepetitionRate, typeof(int), true)
            {
                Name = "Rep Rate",
                Description = "Indicates how frequently the copy generation management data (CGMS-A) will be repeated.",
                Unit = "Frames",

                Value = 120,
                DefaultValue = 120,
                MinimumValue = 1,
                MaximumValue = 1000,
                IncrementValue = 1
            };

            filter.Parameters.Add(parameter);

            parameter = new Parameter(Vocabulary.CgmsAOptionsParam, typeof(string), true)
            {
                Name = "Copy Control",
                Description = "Select the CGMS-A copy control signaling."
            };

            // The copy-control values come from the CGMS_A_Options enum, with CopyFreely_0_0
            // passed as the enum argument. Bindable is then forced on as elsewhere.
            AddEnumParameterValues(parameter, typeof(CGMS_A_Options), CGMS_A_Options.CopyFreely_0_0, false, false);
            parameter.Bindable = true;

            filter.Parameters.Add(parameter);

            return filter;
        }

        /// <summary>
        /// Builds one overlay template. Nine parameters are always present: left, top, opacity, two
        /// source-based switches and four timecodes. includeFileName adds a filename first, and
        /// includeResize adds width and height after opacity, so a set holds 9, 10, 11 or 12
        /// parameters. With (true, true) the order is filename, left, top, opacity, width, height,
        /// then the rest.
        /// </summary>
        protected static ParameterSet CreateOverlayParameterSet(bool includeFileName, bool includeResize)
        {
            var overlayParamSet = new ParameterSet
            {
                Identifier = Vocabulary.ImageCompositeSetTemplate
            };

            if (includeFileName)
            {
                // The filename is typed as Uri and edited with an open-file dialog. EditorDetail
                // follows the "label|patterns" dialog filter form, with patterns separated by
                // semicolons.
                var parameter = new Parameter(Vocabulary.ImageCompositeFilenameParam, typeof(Uri), true)
                {
                    Name = "Filename",
                    Description = "The UNC (network) path to the image file to be overlaid.  Supported image types include PNG, TIFF, TGA, JPG, BMP and GIF.",
                    Editor = EditorType.OpenFile,
                    EditorDetail = "All image files(*.bmp,*.gif,*.jpg,*.jpeg,*.png,*.tif,*.tiff,*.tga,*.targa)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.tga;*.targa"
                };

                overlayParamSet.Parameters.Add(parameter);
            }

            // Left is bounded 0 to 4096 and top 0 to 2160. The width and height added under
            // includeResize use the same two maxima, so position and size share one limit per
            // axis.
            var parameter1 = new Parameter(Vocabulary.ImageCompositeLeftParam, typeof(int), true)
            {
                Name = "Overlay Left",
                Description = "Location of the left side of the overlaid image, relative to the left side of the video.",
                Unit = "pixels from left",

                Value = 0,
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 4096,
                IncrementValue = 1
            };

            overlayParamSet.Parameters.Add(parameter1);

            var parameter2 = new Parameter(Vocabulary.ImageCompositeTopParam, typeof(int), true)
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

            overlayParamSet.Parameters.Add(parameter2);

            // Opacity is a percentage from 0 to 100, defaulting to 100, a fully visible overlay.
            var parameter3 = new Parameter(Vocabulary.ImageCompositeOpacityParam, typeof(int), true)
            {
                Name = "Opacity",
                Description = "Specifies the transparency of the overlay.  0 is fully transparent, 100 is fully visible.",
                Unit = "%",

                Value = 100,
                DefaultValue = 100,
                MinimumValue = 0,
                MaximumValue = 100,
                IncrementValue = 1
            };

            overlayParamSet.Parameters.Add(parameter3);

            if (includeResize)
            {
                // Width and height default to 320 by 200 and are present only when includeResize
                // is true. The content advisory overlay built above therefore has no size
                // parameters.
                var parameter4 = new Parameter(Vocabulary.ImageCompositeWidthParam, typeof(int), true)
                {
                    Name = "Width",
                    Description = "Display width in the video.",
                    Unit = "pixels",

                    Value = 320,
                    DefaultValue = 320,
                    MinimumValue = 0,
                    MaximumValue = 4096,
                    IncrementValue = 1
                };

                overlayParamSet.Parameters.Add(parameter4);

                var parameter5 = new Parameter(Vocabulary.ImageCompositeHeightParam, typeof(int), true)
                {
                    Name = "Height",
                    Description = "Display height in the video.",
                    Unit = "pixels",

                    Value = 200,
                    DefaultValue = 200,
                    MinimumValue = 0,
                    MaximumValue = 2160,
                    IncrementValue = 1
                };

                overlayParamSet.Parameters.Add(parameter5);
            }

            // When this switch is on, the start and end times below are read against source
            // timecode rather than output time.
            var parameter6 = new Parameter(Vocabulary.ImageCompositeUseSourceTimecode, typeof(bool), true)
            {
                Name = "Use source media video timing",
                Description = "If enabled, the media start time and media end time parameters are based on the source timecode.",
                Value = false
            };

            overlayParamSet.Parameters.Add(parameter6);

            // When this switch is on, the overlay left, top, width and height are read against the
            // source video's dimensions instead of the output's.
            var parameter7 = new Parameter(Vocabulary.ImageCompositeUseSourceDimension, typeof(bool), true)
            {
                Name = "Use source media video dimension",
                Description = "If enabled, the Overlay Left, Top, Width and Height are based on the source video",
                Value = false
            };

            overlayParamSet.Parameters.Add(parameter7);

            // All four timecode parameters are built with the same TimeCode constructor arguments
            // and use the timecode editor. Their descriptions treat zero as a special case: from
            // the start, until the end, or instantaneous.
            var parameter8 = new Parameter(Vocabulary.ImageCompositeStartTimeParam, typeof(TimeCode), true)
            {
                Name = "Overlay start time (inclusive)",
                Description = "Offset to the start (inclusive) of the section of output media that should have this overlay.  Zero will cause the overlay to be displayed from the beginning of the media.",
                Editor = EditorType.TimeCode,
                Value = new TimeCode(30.0, false),
            };

            overlayParamSet.Parameters.Add(parameter8);

            var parameter9 = new Parameter(Vocabulary.ImageCompositeEndTimeParam, typeof(TimeCode), true)
            {
                Name = "Overlay end time (inclusive)",
                Description = "Offset to the end (inclusive) of the section of output media that should have this overlay.  Zero will cause the overlay to be displayed until the end of the media.",
                Editor = EditorType.TimeCode,
                Value = new TimeCode(30.0, false),
            };

            overlayParamSet.Parameters.Add(parameter9);

            var parameter10 = new Parameter(Vocabulary.ImageCompositeFadeInTimeParam, typeof(TimeCode), true)
            {
                Name = "Fade-in duration",
                Description = "The duration over which the overlay will fade in to the section of media that has the overlay.  Zero will cause the overlay to appear instantaneously.",
                Editor = EditorType.TimeCode,
                Value = new TimeCode(30.0, false),
            };

            overlayParamSet.Parameters.Add(parameter10);

            var parameter11 = new Parameter(Vocabulary.ImageCompositeFadeOutTimeParam, typeof(TimeCode), true)
            {
                Name = "Fade-out duration",
                Description = "The duration over which the overlay will fade out of the section of media that has the overlay.  Zero will cause the overlay to be removed instantaneously.",
                Editor = EditorType.TimeCode,
                Value = new TimeCode(30.0, false),
            };

            overlayParamSet.Parameters.Add(parameter11);

            return overlayParamSet;
        }

        /// <summary>
        /// Builds a template holding one free-form string parameter for user metadata, registered
        /// under its own set identifier. Callers wrap it in a parameter set collection the same way
        /// the overlay template is wrapped above.
        /// </summary>
        protected static ParameterSet CreateCustomMetadataParameterSet()
        {
            var customMetadataParamSet = new ParameterSet
            {
                Identifier = Vocabulary.KantarWatermarkCustomMetadataSetTemplate
            };

            var parameter = new Parameter(Vocabulary.KantarWatermarkCustomMetadataParameter, typeof(String), true)
            {
                Name = "Custom Metadata",
                Description = "User-defined metadata."
            };

            customMetadataParamSet.Parameters.Add(parameter);
            return customMetadataParamSet;
        }

        /// <summary>
        /// Adds four string parameters to the stream from a table of (name, description,
        /// identifier) tuples. Extending the table is enough to add another. There is no essence
        /// check, and it uses stream.AddParameter where the other helpers add to stream.Parameters
        /// directly.
        /// </summary>
        protected void AddMxfMcaAudioProperties(Stream stream)
        {
            var properties = new Tuple<string, string, Guid>[]
            {
                new Tuple<string, string, Guid>("MCA Content Title", "The MXF Multiple Channel Audio Framework Content Title.", Vocabulary.MxfMcaContentTitle),
                new Tuple<string, string, Guid>("MCA Title Version", "The MXF Multiple Channel Audio Framework Title Version.", Vocabulary.MxfMcaTitleVersion),
                new Tuple<string, string, Guid>("MCA Audio Element Kind", "The MXF Multiple Channel Audio Framework Audio Element Kind.", Vocabulary.MxfMcaAudioElementKind),
                new Tuple<string, string, Guid>("MCA Audio Content Kind", "The MXF Multiple Channel Audio Framework Audio Content Kind", Vocabulary.MxfMcaAudioContentKind)
            };

            foreach (var prop in properties)
            {
                var parameter = new Parameter(prop.Item3, typeof(String), true)
                {
                    Name = prop.Item1,
                    Description = prop.Item2
                };

                stream.AddParameter(parameter);
            }
        }

        /// <summary>
        /// Applies only to audio and subtitle streams; other essences return unchanged. The code is
        /// free text with no length or format check here. It starts disabled but can be enabled.
        /// </summary>
        protected void AddLanguageCodeParameter(Stream stream)
        {
            if (stream.Essence != EssenceType.Audio && stream.Essence != EssenceType.Subtitle)
            {
                return;
            }


            var parameter = new Parameter(Vocabulary.LanguageCode, typeof(string), true)
            {
                IsDisableable = true,
                Enabled = false,

                Name = "Language code",
                Description = "Overrides the language associated with this audio stream with the language represented by the 3 letter ISO 639-3 language code entered. NOTE: This parameter overrides the Language name selection. "
            };

            stream.Parameters.Add(parameter);
        }

        /// <summary>
        /// Adds an exclusive language list to audio or subtitle streams: "Default" followed by the
        /// English name of every culture the runtime reports. The list length is 1 plus the count
        /// from CultureInfo.GetCultures, which varies by platform.
        /// </summary>
        protected void AddLanguageParameter(Stream stream)
        {
            if (stream.Essence != EssenceType.Audio && stream.Essence != EssenceType.Subtitle)
            {
                return;
            }

            var parameter = new Parameter(Vocabulary.Language, typeof(string), true)
            {
                IsDisableable = true,
                Enabled = false,

                Name = "Language",
                Description = "Overrides the language associated with this audio stream.  NOTE:  If variable binding is utilized, the value in the Text variable must exactly match one of the original language selections in the encoder.",

                IsExclusive = true
            };

            // "Default" is added as an option before it is set as the default and current value,
            // so the value always matches an entry in the list.
            parameter.AddOptionalValue("Default");
            parameter.DefaultValue = "Default";
            parameter.SetValue("Default");

            foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                parameter.AddOptionalValue(culture.EnglishName);
            }

            stream.Parameters.Add(parameter);
        }

        /// <summary>
        /// Unlike AddLanguageCodeParameter, this applies only to subtitle streams, so audio streams
        /// never get it. It uses a separate identifier, so it can sit beside the general language
        /// code on the same stream.
        /// </summary>
        protected void AddSubtitleLanguageCodeParameter(Stream stream)
        {
            if (stream.Essence != EssenceType.Subtitle)
            {
                return;
            }

            var parameter = new Parameter(Vocabulary.SubtitleLanguageCode, typeof(string), true)
            {
                IsDisableable = true,
                Enabled = false,

                Name = "Language code",
                Description = "Overrides the language associated with this subtitle stream with the language represented by the 3 letter ISO 639-3 language code."
            };

            stream.Parameters.Add(parameter);
        }

        /// <summary>
        /// Virtual, so a derived capability can replace it. As written, it adds to audio streams as
        /// well as subtitle streams. Its SubtitleLanguage identifier differs from Language, so both
        /// lists can coexist on one stream.
        /// </summary>
        protected virtual void AddSubtitleLanguageParameter(Stream stream)
        {
            if (stream.Essence != EssenceType.Audio && stream.Essence != EssenceType.Subtitle)
            {
                return;
            }

            var parameter = new Parameter(Vocabulary.SubtitleLanguage, typeof(string), true)
            {
                IsDisableable = true,
                Enabled = false,

                Name = "Language",
                Description = "Overrides the language associated with this subtitle stream.  NOTE:  If variable binding is utilized, the value in the Text variable must exactly match one of the original language selections in the encoder.",

                IsExclusive = true
            };

            parameter.AddOptionalValue("Default");
            parameter.DefaultValue = "Default";
            parameter.SetValue("Default");

            // Builds the same culture list as AddLanguageParameter, so both lists offer identical
            // choices on the same machine.
            foreach (var culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                parameter.AddOptionalValue(culture.EnglishName);
            }

            stream.Parameters.Add(parameter);
        }

        /// <summary>
        /// Adds a boolean that starts false to any stream, with no essence check and no
        /// DefaultValue set.
        /// </summary>
        protected void AddDvbAc3DescriptorParameter(Stream stream)
        {
            var parameter = new Parameter(Vocabulary.TransportStreamDvbAc3Descriptor, typeof(bool), true)
            {
                Value = false,
                Name = "DVB AC-3 Descriptor",
                Description = "Use DVB AC-3 descriptors where appropriate."
            };

            stream.Parameters.Add(parameter);
        }

        /// <summary>
		/// Adds the Lightspeed processor parameter to the specified category. 
		/// </summary>
        protected static void AddProcessorParameter(Component component, Guid category, VplProcessor defaultProcessor, bool lightspeed = false)
        {
            // This Parameter constructor takes the name first and the identifier second, unlike
            // the other calls in this file. Category places the parameter under the caller's group
            // inside the component.
            var parameter = new Parameter("Processor", Vocabulary.VplProcessor, typeof(string)) { Category = category };

            // The lightspeed flag changes only the description text, not the enum values or the
            // default passed to the helper.
            if (lightspeed)
            {
                parameter.Description = "Sets the video processor to use for the transcode. Lightspeed video processing must be selected to enable Lightspeed encoding.";
            }
            else
            {
                parameter.Description = "Sets the video processor to use for the transcode.";
            }

            // defaultProcessor is passed through to the enum helper, so each caller chooses its
            // own default. Bindable is forced on afterward, as in the filters.
            AddEnumParameterValues(parameter, typeof(VplProcessor), defaultProcessor, disableable: false, bindable: false);
            parameter.Bindable = true;

            component.Parameters.Add(parameter);


            // The bypass switch shares the processor's category, so the two parameters appear
            // together. It defaults to true, meaning the processor is skipped when source and
            // destination video properties match.
            parameter = new Parameter(Vocabulary.AllowVplProcessorBypass, typeof(bool), true)
            {
                Value = true,
                DefaultValue = true,
                Category = category,
                Name = "Allow video processor bypass",
                Description = "If selected, the video processor will be bypassed if the source and destination video properties are identical."
            };

            component.Parameters.Add(parameter);
        }

    }
}
