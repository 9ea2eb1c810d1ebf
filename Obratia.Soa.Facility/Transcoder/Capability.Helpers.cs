/*
 * Builds parts of the transcoder's capability description: parameters, collections, selections and
 * filters, each carrying a display name, a description, defaults and allowed ranges. Small static
 * helpers each build one parameter, or fill a selection or collection that the caller passes in.
 * Larger instance methods combine these pieces into filter objects, or add parameters straight
 * onto a container they are given. Methods share no state through fields; everything they build
 * goes into the object passed in or the object returned. CreateClapSelection is the only method
 * that advances an ordering counter the caller holds, which it does through a ref argument.
 */
namespace Obratia.Soa.Facility.Transcoder
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using Obratia.Soa.Vocabulary;
    using Container = Obratia.Soa.Vocabulary.Container;

    /// <summary>
    /// Class to describe this components capability
    /// </summary>
    public partial class Capability : SoaCapability
    {
        #region Construction

        /// <summary>
        /// Builds one gamut option: a collection tagged with the caller's identifier and name,
        /// holding a color space choice and two read-only integer limits. The collection is then
        /// appended to the selection's Collections. The selected collection is not changed, so
        /// which option starts selected is left to whoever owns the selection.
        /// </summary>
        private static void AddRgbGamutOption(Selection selection, string GamutName, Guid GamutIdentifier, int minimum, int maximum)
        {
            Collection collection = new Collection()
            {
                Identifier = GamutIdentifier,
                Name = GamutName
            };

            // Enum-backed parameters in this file all follow this pattern: the parameter is built
            // as a string, then AddEnumParameterValues gets the enum type and one member of it,
            // here rec601.
            Parameter parameter = new Parameter(Vocabulary.GamutColorSpace, typeof(string), true) { Name = "Color Space", Description = "The color space of the output." };
            AddEnumParameterValues(parameter, typeof(GamutColorSpaceChoice), GamutColorSpaceChoice.rec601);
            collection.AddParameter(parameter);

            // The limits are fixed per gamut and marked IsReadOnly, so they show the range of the
            // chosen option instead of asking for input. For the broadcast option, Minimum is 16
            // and Maximum is 235.
            parameter = new Parameter(Vocabulary.MinimumGamutLimit, typeof(int), false) { Name = "Minimum", Value = minimum, IsReadOnly = true };
            collection.AddParameter(parameter);

            // Maximum is added after Minimum, so each gamut collection holds color space, minimum
            // and maximum in that order.
            parameter = new Parameter(Vocabulary.MaximumGamutLimit, typeof(int), false) { Name = "Maximum", Value = maximum, IsReadOnly = true };
            collection.AddParameter(parameter);

            // The collection is attached only after all three parameters are in it, so the
            // selection never holds a partly filled option.
            selection.Collections.Add(collection);
        }

        /// <summary>
        /// Appends three gamut options to the selection in list order, with no option marked as
        /// selected.
        /// </summary>
        private static void AddRgbGamut(Selection selection)
        {
            // Each tuple maps Item1 to the display name, Item2 to the collection identifier, Item3
            // to the minimum and Item4 to the maximum. These feed AddRgbGamutOption's arguments in
            // that order.
            List<Tuple<string, Guid, int, int>> gamuts = new List<Tuple<string, Guid, int, int>>();
            // Broadcast range: 16 to 235, which spans 220 code values.
            gamuts.Add(new Tuple<string, Guid, int, int>("Broadcast RGB Gamut", Vocabulary.BroadcastGamutCollection, 16, 235));
            // Full range: 0 to 255, every 8-bit value.
            gamuts.Add(new Tuple<string, Guid, int, int>("Full RGB Gamut", Vocabulary.FullGamutCollection, 0, 255));
            // 5 to 246: narrower than the full range, wider than the broadcast range.
            gamuts.Add(new Tuple<string, Guid, int, int>("EBU Rec. 103 Gamut", Vocabulary.EbuRec103GamutCollection, 5, 246));

            foreach (var tuple in gamuts)
            {
                AddRgbGamutOption(selection, tuple.Item1, tuple.Item2, tuple.Item3, tuple.Item4);
            }
        }

        /// <summary>
        /// A checkbox-style boolean whose Value and DefaultValue are both false, so a new
        /// configuration starts with this option off.
        /// </summary>
        private static Parameter GetInverseTelecineParameter()
        {
            return new Parameter(Vocabulary.PerformInverseTelecineParam, typeof(bool), true)
            {
                Name = "Apply inverse telecine if source is 29.97fps or 30fps",
                Description = "Indicates that any 29.97 or 30fps inputs should have inverse telecine applied.  For telecine inputs, this provides superior deinterlacing quality.",
                DefaultValue = false,
                Value = false
            };
        }

        /// <summary>
        /// Same shape as the plain inverse telecine flag: a boolean that starts and defaults to
        /// false, under its own vocabulary identifier.
        /// </summary>
        private static Parameter GetCautiousInverseTelecineParameter()
        {
            return new Parameter(Vocabulary.PerformCautiousInverseTelecineParam, typeof(bool), true)
            {
                Name = "Apply cautious inverse telecine",
                Description = "Indicates if cautious inverse telecine mode will be used.",
                DefaultValue = false,
                Value = false
            };
        }

        /// <summary>
        /// A third independent boolean, false by default. Nothing here stops it from being set
        /// together with the other two inverse telecine flags.
        /// </summary>
        private static Parameter GetFixedCadenceInverseTelecineParameter()
        {
            return new Parameter(Vocabulary.PerformFixedCadenceInverseTelecineParam, typeof(bool), true)
            {
                Name = "Apply fixed cadence inverse telecine",
                Description = "Indicates if fixed cadence inverse telecine mode will be used.",
                DefaultValue = false,
                Value = false
            };
        }

        /// <summary>
        /// Unlike the other parameters in this file, this one uses the two-argument Parameter
        /// constructor. Bindable is set in the initializer instead.
        /// </summary>
        private static Parameter GetInverseTelecineCadenceParameter()
        {
            Parameter inverseTelecineCadence = new Parameter(Vocabulary.InverseTelecineCadenceParam, typeof(string))
            {
                Name = "Telecine Cadence Type",
                Description = "Indicates which cadence(3232/3322) inverse telecine will be used.",
                Bindable = true,
            };
            // ThreeTwoThreeTwo is the member passed along with the TelecineCadenceType enum, the
            // same pattern used for every enum parameter here.
            AddEnumParameterValues(inverseTelecineCadence, typeof(TelecineCadenceType), TelecineCadenceType.ThreeTwoThreeTwo);
            return inverseTelecineCadence;
        }

        /// <summary>
        /// An integer position from 0 through 4 in steps of 1, which allows five positions,
        /// starting at 0. Value and DefaultValue both start at 0, the low end of the range.
        /// </summary>
        private static Parameter GetFirstRepeatedFieldPositionParameter()
        {
            return new Parameter(Vocabulary.FirstRepeatedFieldPositionParam, typeof(int))
            {
                Name = "First Repeated Field Position",
                Description = "Indicates position of the first repeated field.",
                Value = 0,
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 4,
                IncrementValue = 1,
                Bindable = true
            };
        }

        /// <summary>
        /// Adds the five inverse telecine parameters to the caller's collection in a fixed order:
        /// the cadence choice, the first repeated field position, then the three boolean flags.
        /// </summary>
        private static void AddInverseTelecineParamters(Collection collection)
        {
            collection.Parameters.Add(GetInverseTelecineCadenceParameter());
            collection.Parameters.Add(GetFirstRepeatedFieldPositionParameter());
            collection.Parameters.Add(GetInverseTelecineParameter());
            collection.Parameters.Add(GetCautiousInverseTelecineParameter());
            collection.Parameters.Add(GetFixedCadenceInverseTelecineParameter());
            // Set after the parameters are added. It is a property of the collection, not of any
            // one parameter.
            collection.LeftAlignCheckBoxes = true;
        }

        /// <summary>
        /// Builds the interlacing mode choice. The flag picks which enum supplies the choices:
        /// ReinterlaceMode when true, ConstrainedReinterlaceMode when false. Both enums have a
        /// Subsampling member, which is passed in either case.
        /// </summary>
        private static Parameter GetReinterlacingParameter(bool allowMotionAdaptive)
        {
            Parameter parameter = new Parameter(Vocabulary.ReinterlacingParam, typeof(string), true)
            {
                Name = "Interlacing Mode",
                Description = "The currently selected deinterlacing method will convert incoming fields to progressive frames.  This drop-down indicates how those frames should be turned back into interlaced material.",
                Bindable = true,
            };
            if (allowMotionAdaptive)
            {
                AddEnumParameterValues(parameter, typeof(ReinterlaceMode), ReinterlaceMode.Subsampling);
            }
            else
            {
                AddEnumParameterValues(parameter, typeof(ConstrainedReinterlaceMode), ConstrainedReinterlaceMode.Subsampling);
            }

            return parameter;
        }

        /// <summary>
        /// Builds the clean aperture selection with two alternatives: an empty Not Enabled
        /// collection, and Specify Inset with four pixel insets.
        /// </summary>
        public Selection CreateClapSelection(ref int order)
        {
            Selection selection = new Selection() { Name = "Clean Aperture", Description = "Used to configure the clean aperture settings." };
            // Post-increment: the selection takes the counter's current value and the caller's
            // variable moves on by one. If order is 5 on entry, this selection gets Order 5 and
            // the caller sees 6 afterwards, ready for the next selection.
            selection.Order = order++;

            // This collection has no parameters; picking it stands for having no inset values.
            Collection collection = new Collection() { Identifier = Vocabulary.NotEnabledCollection, Name = "Not Enabled" };
            selection.Collections.Add(collection);
            // Not Enabled is the initial choice, set before the inset collection exists.
            selection.SelectedCollection = collection;

            // Reassigning the local does not affect the Not Enabled collection, which is already
            // stored in selection.Collections.
            collection = new Collection() { Identifier = Vocabulary.SpecifyInsetCollection, Name = "Specify Inset" };
            // All four insets share the same shape: an Int32 from 0 to 1000 in steps of 1,
            // starting at 0, with the unit "px". They differ only in identifier, name and
            // description.
            Parameter parameter = new Parameter(Vocabulary.LeftInsetParam, typeof(Int32), true)
            {
                Name = "Left",
                Description = "Specifies the size of the left inset in pixels.",
                Value = 0,
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 1000,
                IncrementValue = 1,
                Unit = "px"
            };

            // Parameters are added in the order left, right, top, bottom, after each one is built.
            collection.Parameters.Add(parameter);

            parameter = new Parameter(Vocabulary.RightInsetParam, typeof(Int32), true)
            {
                Name = "Right",
                Description = "Specifies the size of the right inset in pixels.",
                Value = 0,
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 1000,
                IncrementValue = 1,
                Unit = "px"
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(Vocabulary.TopInsetParam, typeof(Int32), true)
            {
                Name = "Top",
                Description = "Specifies the size of the top inset in pixels.",
                Value = 0,
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 1000,
                IncrementValue = 1,
                Unit = "px"
            };

            collection.Parameters.Add(parameter);

            parameter = new Parameter(Vocabulary.BottomInsetParam, typeof(Int32), true)
            {
                Name = "Bottom",
                Description = "Specifies the size of the bottom inset in pixels.",
                Value = 0,
                DefaultValue = 0,
                MinimumValue = 0,
                MaximumValue = 1000,
                IncrementValue = 1,
                Unit = "px"
            };

            collection.Parameters.Add(parameter);

            // The inset collection is added second, after its four parameters, so the Not Enabled
            // option stays first in the list.
            selection.Collections.Add(collection);

            return selection;
        }
        #endregion

        /// <summary>
        /// Fills the caller's watermark style collection with three path parameters and a metadata
        /// selection. The selection has two alternatives: a metadata file, or manual entry. The
        /// order value is passed only to the custom metadata set collection.
        /// </summary>
        protected void AddSNAPWatermarkStyle(Collection watermarkStyleCollection, int order)
        {
            Selection metadataSelection = new Selection()
            {
                Name = "Metadata Selection",
                Identifier = Vocabulary.KantarWatermarkMetadataSelectionMode,
                Description = "Select metadata file location or manual metadata field entry"
            };
            Collection inputMetadataFileCollection = new Collection()
            {
                Identifier = Vocabulary.KantarWatermarkMetadataFile,
                Name = "Metadata file",
            };
            // A Uri parameter edited through the open-file editor. Its filter string uses the
            // usual "description|pattern" pair, and this one allows every file type.
            Parameter inputPathParameter = new Parameter(Vocabulary.KantarWatermarkMetadataFileParameter, typeof(Uri), true)
                                        {
                                            Name = "Metadata file location",
                                            Description = "location of the metadata file containing content identifier, channel name and other optional metadata", 
                                            Editor = EditorType.OpenFile,
                                            EditorDetail = "All file types(*.*)|*.*"
                                        };
            inputMetadataFileCollection.Parameters.Add(inputPathParameter);
            metadataSelection.Collections.Add(inputMetadataFileCollection);

            Collection optionalMetadataCollection = new Collection()
                                                    {
                                                        Identifier = Vocabulary.KantarWatermarkMetadataEntry, 
                                                        Name = "Metadata manual entry"
                                                    };

            // Among the manual entry parameters, only the content ID is marked IsRequired; the
            // channel name is optional.
            Parameter uniqueIdParameter = new Parameter(Vocabulary.KantarWatermarkUniqueIDParameter, typeof(string), true)
                                                        {
                                                            Name = "Unique Content ID",
                                                            Description = "The unique content identifier added in embedding report",
                                                            IsRequired = true
                                                        };
            optionalMetadataCollection.Parameters.Add(uniqueIdParameter);

            Parameter channelParameter = new Parameter(Vocabulary.KantarWatermarkChannelNameParameter, typeof(string), true)
                                                        {
                                                            Name = "Channel Name",
                                                            Description = "The channel name to be used in the embedding process"
                                                        };
            optionalMetadataCollection.Parameters.Add(channelParameter);

            // A repeatable group built from the parameter set that
            // CreateCustomMetadataParameterSet returns. It allows from 0 to 8 entries and starts
            // with Enabled false, so no custom metadata is in effect until it is turned on.
            ParameterSetCollection customMetadataSetCollection = new ParameterSetCollection(CreateCustomMetadataParameterSet())
            {
                Identifier = Vocabulary.KantarWatermarkCustomMetadataSetCollection,
                Name = "Custom Metadata",
                Description = "Adds user-defined metadata to the watermark template.",
                Enabled = false,
                Min = 0,
                Max = 8,
                Order = order
            };
            optionalMetadataCollection.ParameterSetCollections.Add(customMetadataSetCollection);

            metadataSelection.Collections.Add(optionalMetadataCollection);
            // Manual entry is the initial choice, even though the file alternative was added
            // first.
            metadataSelection.SelectedCollection = optionalMetadataCollection;

            Collection watermarkingLocationCollection = new Collection()
            {
                Identifier = Vocabulary.KantarWatermarkSelectionLicenseLocation,
                Name = "Licensing",
                Description = "Path to license and audience license files."
            };

            // The two license directories are marked IsRequired. The report path added below is
            // not.
            Parameter licensePathParameter = new Parameter(Vocabulary.KantarWatermarkLicense, typeof(Uri), true)
            {
                Name = "License file Directory",
                Description = "The Kantar watermark filter requires a licesne file and an audience license file.  This is the directory where those license files reside.",
                IsRequired = true
            };
            // The path parameters go straight onto the caller's collection, not into the metadata
            // selection. They therefore apply whichever metadata alternative is chosen.
            watermarkStyleCollection.Parameters.Add(licensePathParameter);

            Parameter audiencePathParameter = new Parameter(Vocabulary.KantarWatermarkAudienceLicense, typeof(Uri), true)
                                              {
                                                  Name = "Audience License file Directory",
                                                  Description = "The Kantar watermark filter requires a licesne file and an audience license file.  This is the directory where those license files reside.",
                                                  IsRequired = true
                                              };
            watermarkStyleCollection.Parameters.Add(audiencePathParameter);

            Parameter reportPathParameter = new Parameter(Vocabulary.KantarWatermarkReportPath, typeof(Uri), true)
                                              {
                                                  Name = "Embedding Report path",
                                                  Description = "The report file contains information about the watermarking process"
                                              };
            watermarkStyleCollection.Parameters.Add(reportPathParameter);

            // The metadata selection is attached last, after the three path parameters, and is
            // reached through the collection's ParameterSelections.
            watermarkStyleCollection.ParameterSelections.Add(metadataSelection);
        }

        /// <summary>
        /// Builds the audio watermarking filter. Its Feature uses the filter's own identifier as
        /// the license identifier, with LicenseRestriction.Bound. This filter is not given an
        /// Order; the order value goes through to the custom metadata set collection only.
        /// </summary>
        protected Filter CreateKantarFilter(int order)
        {
            Filter kantarFilter = new Filter
            {
                Identifier = Vocabulary.KantarWatermarkFilterIdentifier,
                Essence = EssenceType.Audio,
                Name = "Kantar Watermarking",
                Feature = new Feature(Vocabulary.KantarWatermarkFilterIdentifier, "Kantar Watermarking", LicenseRestriction.Bound)
            };
            // This line dereferences Feature, so it has to follow the initializer that assigns it.
            kantarFilter.Feature.SetMaintenanceVersion(VantageVersion.MaintenanceVersion);
            
            // The method selection has a single collection, which is also set as selected. The
            // caller therefore gets a filter whose method choice is already filled in.
            Selection watermarkMethodSection = new Selection() { Name = "Watermarking Method", Identifier = Vocabulary.KanterWatermarkingMethod, Description = "Selects the method of watermarking to use." };
            Collection snapCollection = new Collection()
                                        {
                                            Identifier = Vocabulary.KantarWatermarkCollectionSNAP,
                                            Name = "SNAP"
                                        };
            // The style collection is filled before it is added to the selection.
            AddSNAPWatermarkStyle(snapCollection, order);

            watermarkMethodSection.Collections.Add(snapCollection);
            watermarkMethodSection.SelectedCollection = snapCollection;
            kantarFilter.Selections.Add(watermarkMethodSection);

            return kantarFilter;
        }


        /// <summary>
        /// Builds an audio filter with one signed offset parameter. Its Order comes from the
        /// caller.
        /// </summary>
        protected Filter CreateAudioOffsetFilter(int order)
        {
            Filter audioOffset = new Filter
            {
                Identifier = Vocabulary.AudioOffsetFilterIdentifier,
                Essence = EssenceType.Audio,
                Name = "Audio Offset",
                Order = order,
            };

            // The offset runs from -100 to 100 milliseconds in steps of 1 and starts at 0. For
            // example, +40 delays audio by 40 ms and puts 40 ms of silence at the start; -40
            // advances audio and pads the end instead.
            audioOffset.Parameters.Add(new Parameter(Vocabulary.AudioOffsetParam, typeof(Int32), true)
            {
                Name = "Offset",
                Description = "Audio offset +/- in milliseconds. A positive value delays the audio from the video and fills the beginning with an equal amount of silence." + Environment.NewLine
                    + " A negative value advances the audio before the video and fills the end with an equal amount of silence.",
                Value = 0,
                DefaultValue = 0,
                MinimumValue = -100,
                MaximumValue = 100,
                IncrementValue = 1,
                Unit = "milliseconds"
            });

            return audioOffset;
        }

        /// <summary>
        /// Builds the ID3 marker audio filter: a licensed Feature, an audio channel choice, and
        /// three free-text string parameters.
        /// </summary>
        protected Filter CreateNielsenId3Filter(int order)
        {
            Filter nielsenId3Marker = new Filter
                                      {
                                          Identifier = Vocabulary.NielsenId3FilterIdentifier,
                                          Essence = EssenceType.Audio,
                                          Name = "Nielsen Id3",
                                          Order = order
                                     };

            // The Feature is assigned after the object initializer, and its license identifier
            // differs from the filter identifier, unlike the watermarking filter above.
            nielsenId3Marker.Feature = new Feature(Vocabulary.FLTID_NIELSEN_WATERMARK_LICENSE, "Nielsen Watermarking", LicenseRestriction.Bound);
            nielsenId3Marker.Feature.SetMaintenanceVersion(VantageVersion.MaintenanceVersion);

            Parameter watermarkChannel = new Parameter(Vocabulary.NielsenId3ChannelParam, typeof(string), true)
            {
                Name = "Watermark channel",
                Description = "Specifies the channel to examine for the Nielsen watermark.",
            };
            // AudioChannel.Left is the enum member passed with the channel choices.
            AddEnumParameterValues(watermarkChannel, typeof(AudioChannel), AudioChannel.Left);
            nielsenId3Marker.Parameters.Add(watermarkChannel);

            // The device, codec and distributor parameters all start as empty strings.
            Parameter deviceIdParameter = new Parameter(Vocabulary.NielsenId3DeviceIdParam, typeof(string), true)
                                          {
                                              Name = "Device ID",
                                              Description = "Identifies the specific device that hosts the server software.",
                                              Value = "",
                                          };
            nielsenId3Marker.Parameters.Add(deviceIdParameter);

            Parameter audioCodecParameter = new Parameter(Vocabulary.NielsenId3AudioCodecParam, typeof(string), true)
                                            {
                                                Name = "Audio Codec",
                                                Description = "The name of Audio Codec.",
                                                Value = ""
                                            };
            nielsenId3Marker.Parameters.Add(audioCodecParameter);

            Parameter distributorIdParameter = new Parameter(Vocabulary.NielsenId3DistributorIdParam, typeof(string), true)
                                            {
                                                Name = "Distributor ID",
                                                Description = "The MVPD/CDN distributor ID.",
                                                Value = ""
                                            };
            nielsenId3Marker.Parameters.Add(distributorIdParameter);            

            return nielsenId3Marker;
        }

        /// <summary>
        /// Adds MOV writer parameters to the given container. The extra brace blocks only limit the
        /// scope of local variables; they do not change behavior.
        /// </summary>
        protected void AddMovContainerWriterParameters(Container container)
        {
            // The extension is exclusive and starts as "mov", and "mov" is also its only optional
            // value.
            Parameter extension = new Parameter(Vocabulary.FileExtension, typeof(string), true) { Name = "File Extension", Description = "Sets the file extension.", IsExclusive = true, Value = "mov", DefaultValue = "mov" };
            {
                extension.AddOptionalValue("mov");
                container.Parameters.Add(extension);
            }

            // Fast start defaults to true, so the 'moov' atom goes at the start of the file unless
            // this is turned off.
            Parameter fastStart = new Parameter(Vocabulary.FastStartParameter, typeof(bool), true) { Name = "Fast Start", Description = "Sets the writer to create fast start movie (i.e. the 'moov' atom is located at the start of the file)", Value = true, DefaultValue = true };
            {
                container.Parameters.Add(fastStart);
            }

            // The caption and timecode track flags all start false, but unlike fast start they set
            // no DefaultValue.
            Parameter insertCC608Track = new Parameter(Vocabulary.C608ClosedCaptionParam, typeof(bool), true)
            {
                Name = "Insert 608 Closed Caption Track",
                Description = "Adds a 608 caption track to the Movie",
                Value = false
            };
            {
                container.Parameters.Add(insertCC608Track);
            }

            Parameter insertCC708Track = new Parameter(Vocabulary.C708ClosedCaptionParam, typeof(bool), true)
            {
                Name = "Insert 708 Closed Caption Track",
                Description = "Adds a 708 caption track to the Movie",
                Value = false
            };
            {
                container.Parameters.Add(insertCC708Track);
            }

            Parameter insertTimecodeTrack = new Parameter(Vocabulary.TimecodeTrackParam, typeof(bool), true)
            {
                Name = "Insert a Timecode Track",
                Description = "Adds a timecode track to the Movie",
                Value = false
            };
            {
                container.Parameters.Add(insertTimecodeTrack);
            }

            // The CLAP atom flag starts true. It sets no DefaultValue either.
            Parameter enableCLAP = new Parameter(Vocabulary.EnableCLAPParam, typeof(bool), true)
            {
                Name = "Enable CLAP atom",
                Description = "Adds clap atom",
                Value = true
            };
            {
                container.Parameters.Add(enableCLAP);
            }
            {
                // Bindable is set after the enum values are added. The color space choices come
                // from ColorSpaceParam, with DoNotSpecify passed along.
                Parameter colorSpace = new Parameter(Vocabulary.ColorSpaceParam, typeof(string), true) { Name = "Color Space", Description = "Set color space" };
                AddEnumParameterValues(colorSpace, typeof(ColorSpaceParam), ColorSpaceParam.DoNotSpecify);
                colorSpace.Bindable = true;
                container.Parameters.Add(colorSpace);
            }
        }

        /// <summary>
        /// Adds MXF Op1a container parameters.
        /// </summary>
        protected void AddMxfOp1aContainerWriterParameters(Container container)
        {
            // Partition strategy choices come from MxfPartitionStrategy, with HeaderIndexAutomatic
            // passed along.
            Parameter partitionStrategy = new Parameter(Vocabulary.MxfOp1aPartitionStrategyParameter, typeof(string), true)
            {
                Name = "Partition Strategy",
                Description = "Determines the MXF partition strategy."
            };
            AddEnumParameterValues(partitionStrategy, typeof(MxfPartitionStrategy), MxfPartitionStrategy.HeaderIndexAutomatic);
            container.Parameters.Add(partitionStrategy);

            // Partition duration is in seconds, from 1 to 1800 (30 minutes) in steps of 1, with a
            // value of 30. It is disableable and starts with Enabled false, so the duration stays
            // inactive until it is switched on.
            Parameter partitionDuration = new Parameter(Vocabulary.MxfOp1aPartitionDurationParameter, typeof(int), true)
            {
                Name = "Partition Duration",
                Description = "Determines the MXF partition duration in seconds.",
                Value = 30,
                DefaultValue = 30,
                MinimumValue = 1,
                MaximumValue = 1800,
                IncrementValue = 1,
                IsDisableable = true,
                Enabled = false
            };
            container.Parameters.Add(partitionDuration);

            // The extension is fixed to "mxf" as its only optional value, and IsBrowsable false
            // keeps it from being browsed even though it is still added.
            Parameter extension = new Parameter(Vocabulary.FileExtension, typeof(string), true) { Name = "File Extension", Description = "Sets the file extension.", IsExclusive = true, Value = "mxf", DefaultValue = "mxf", };
            {
                extension.AddOptionalValue("mxf");
                extension.IsBrowsable = false;
                container.Parameters.Add(extension);
            }

            // The ancillary data, BWF wrapping, language and WAVE essence flags all start false,
            // with matching DefaultValue.
            Parameter ancDataParameter = new Parameter(Vocabulary.MxfAncDataEssenceContainerParam, typeof(bool), true) { Name = "Insert SMPTE 436 Ancillary Data", Description = "Adds a SMPTE 436 Ancillary Data Essence Container.", Value = false, DefaultValue = false};
            {
                container.Parameters.Add(ancDataParameter);
            }
            {
                Parameter wrapAudioAsBwf = new Parameter(Vocabulary.MxfAudioWrapAsBwf, typeof(bool), true) { Name = "Wrap audio as BWF", Description = "Sets the writer to wrap audio as Broadcast Wave Format (BWF)", Value = false, DefaultValue = false};
                {
                    container.Parameters.Add(wrapAudioAsBwf);
                }
            }
            {
                Parameter audioLangaugeSettings = new Parameter(Vocabulary.MxfAudioLangaugeSettings, typeof(bool), true) { Name = "Audio language settings", Description = "Enable extraction of audio language tags", Value = false, DefaultValue = false};
                {
                    container.Parameters.Add(audioLangaugeSettings);
                }
            }
            {
                Parameter audioAacEssenceContainer = new Parameter(Vocabulary.MxfAudioAacEssenceContainer, typeof(bool), true) { Name = "Enable WAVE Essence", Description = "Enable WAVE Essence", Value = false, DefaultValue = false};
                {
                    container.Parameters.Add(audioAacEssenceContainer);
                }
            }
            {
                int metadataSetCollectionOrder = 1;
                // Static HDR metadata is added with order 1 and the two description strings given
                // here.
                AddStaticHdrMetadata(container, metadataSetCollectionOrder, "Description", "Description 1");
                metadataSetCollectionOrder++;
            }
        }
    }
}
