/*
 * Turns output-container settings from the vocabulary model into CProperties bags keyed by
 * container, audio and custom property names, and applies bags to package, container-writer and
 * media-properties objects. The protected constructor keeps one bag, which derived classes push
 * onto writers through the two protected Set methods. The static GetParameters and
 * GetEssenceParameters build bags from a Container: they read its selected collections first and
 * then its enabled flat parameters. A second path builds an MPL metadata converter that deformats
 * timecode. GetStartOutputTimecode must be given such a converter from SetupTimecodeMpl to read
 * the start timecode from a video sample. HexStringToByteArray turns a spaced hex string into
 * bytes and is used here for the WAV UMID.
 */
namespace Obratia.Soa.Facility.Transcoder.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using System.Text;
    using Obratia.Dib;

    using Capability = Obratia.Soa.Facility.Transcoder.Capability;
    using EQtTimecode = Obratia.Soa.Facility.Transcoder.Capability.EQtTimecode;
    using Vocabulary = Obratia.Soa.Vocabulary.LibraryVocabulary;

    /// <summary>
    /// Represents a parameterized package to be output by a conductor
    /// </summary>
    public class WriterModel
    {
        #region Members
        /// <summary>
        /// The bag handed to the constructor. SetPackageParameters and SetContainerWriterParameters
        /// both apply this same bag, so a package and a container writer configured by one instance
        /// receive identical settings.
        /// </summary>
        protected CProperties parameters;
        protected TimecodeStyle timecodeType = TimecodeStyle.Vitc1;
        #endregion

        #region Construction
        /// <summary>
        /// Initialized the new instance of the <see cref="WriterModel"/> class.
        /// </summary>
        /// <param name="parameters">Dictionary of parameters representing the file package configuration</param>
        protected WriterModel(CProperties parameters)
        {
            // The bag is kept as given and read later by the two protected Set methods; nothing
            // here inspects its contents.
            this.parameters = parameters;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Applies the stored bag to the package through SetProperties. The package receives the
        /// same settings that SetContainerWriterParameters gives a container writer.
        /// </summary>
        protected void SetPackageParameters(CPackage writer)
        {
            writer.SetProperties(this.parameters);
        }

        /// <summary>
        /// Container-writer counterpart of SetPackageParameters, passing the same stored bag.
        /// Transport-stream, MOV, MPEG-4, MXF, WAV and Tifo keys built by GetParameters all travel
        /// together in that one bag.
        /// </summary>
        protected void SetContainerWriterParameters(CContainerWriter writer)
        {
            writer.SetProperties(this.parameters);
        }

        /// <summary>
        /// Static, so it applies the bag passed in rather than the instance field. A bag from
        /// GetEssenceParameters can be applied to media properties this way without an instance.
        /// </summary>
        public static void SetMediaPropertiesParameters(CMediaProperties mediaProperties, CProperties parameters)
        {
            mediaProperties.SetProperties(parameters);
        }
        #endregion

        #region Support Methods
        protected static CProperties GetParameters(Obratia.Soa.Vocabulary.Package package)
        {
            CProperties properties = new CProperties();

            return properties;
        }

        /// <summary>
        /// Walks container.Selections, where each option's SelectedCollection picks which branch
        /// reads its parameters. It then writes the TaptMode default, then walks
        /// container.Parameters keeping only Enabled ones. Selection parameters mostly ignore
        /// Enabled; only the two bitrate entries and the PCR PID entry check it. Unboxing casts
        /// such as (int)parm.Value need the boxed type to match exactly, otherwise
        /// InvalidCastException is thrown and no bag is returned.
        /// </summary>
        protected static CProperties GetParameters(Obratia.Soa.Vocabulary.Container container)
        {
            CProperties properties = new CProperties();
            // Collects partition-strategy flags across every MxfOp1aPartitionStrategyParameter met
            // in the flat parameter loop. It starts at 0, so the first parameter's value is stored
            // unchanged.
            int mxfOp1aPartitionStrategy = 0;

            foreach (var option in container.Selections)
            {
                var selection = option.SelectedCollection;

                // Transport-stream settings. When the same identifier also appears in the flat
                // parameters, as ProgramMapPIDParam does, the flat loop runs afterwards and makes
                // the last write.
                if (selection.Identifier == Vocabulary.GuiAdvancedSettingsCollection)
                {
                    foreach (var parm in selection.Parameters)
                    {
                        if (parm.Identifier == Vocabulary.TransportIDParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.Id, (int)parm.Value); // ManzanitaContainerWrite and Mpeg2TransportContainerWriter must have same value, at the moment
                            properties.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.Id, (int)parm.Value); // ManzanitaContainerWrite and Mpeg2TransportContainerWriter must have same value, at the moment
                        }
                        else if (parm.Identifier == Vocabulary.FileBitrateParam)
                        {
                            if (parm.Enabled)
                            {
                                // The plain value is used as given. The kilobit variant below
                                // writes the same Rate key.
                                properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.Rate, (int)parm.Value);
                            }
                        }
                        else if (parm.Identifier == Vocabulary.FileKBitrateParam)
                        {
                            if (parm.Enabled)
                            {
                                // Kilobit form of the same Rate key: a value of 15000 becomes
                                // 15000000. If both bitrate parameters are enabled, whichever
                                // comes later in selection.Parameters makes the last write.
                                properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.Rate, ((int)parm.Value) * 1000);
                            }
                        }
                        else if (parm.Identifier == Vocabulary.BitrateHeadroomParam)
                        {
                            // Headroom is stored unscaled and written whether or not the parameter
                            // is enabled.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.Headroom, (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.ProgramMapPIDParam)
                        {
                            // The value is unboxed as int first and then narrowed to ushort;
                            // unboxing straight to ushort would throw because the boxed value is
                            // an int. In an unchecked context values above 65535 wrap, so 65537
                            // becomes 1.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PmtPid, (ushort)(int)parm.Value); // ManzanitaContainerWrite and Mpeg2TransportContainerWriter must have same value, at the moment
                            properties.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.PmtPid, (ushort)(int)parm.Value); // ManzanitaContainerWrite and Mpeg2TransportContainerWriter must have same value, at the moment
                        }
                        else if (parm.Identifier == Vocabulary.ProgramNumberParam)
                        {
                            // The program number goes to both writer keys, like the transport ID
                            // and PMT PID above, so the two writers are given the same number.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.ProgramNumber, (int)parm.Value);
                            properties.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.ProgramNumber, (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.PcrIntervalParam)
                        {
                            // PcrPer is stored as the raw int. It is not multiplied by 90 like
                            // PcrOffset in the flat loop.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PcrPer, (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.ErrorBehaviorParam)
                        {
                            // The parameter is parsed into the Capability ErrorBehavior enum and
                            // stored as its integer value. The config-file collection below writes
                            // the same key, so when both selections are present the later
                            // selection makes the last write.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.ErrorBehavior, (int)EnumUtils.Parse<Capability.ErrorBehavior>(parm));
                        }
                        else if (parm.Identifier == Vocabulary.ErrorThresholdParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.ErrorThreshold, (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.TreatUnderflowsAsErrorsParam)
                        {
                            // Boolean entries are unboxed with (bool), so a parameter holding any
                            // other boxed type throws here.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.TreatUnderflowsAsErrors, (bool)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.NoEmptyAdaptationFieldsParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.NoEmptyAdaptationFields, (bool)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.VariableBitrateParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.VariableBitrate, (bool)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.PatRepetitionRateParam)
                        {
                            // Repetition rates are unboxed as double; a value boxed as int would
                            // throw InvalidCastException rather than convert.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PatRepetitionRate, (double)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.PmtRepetitionRateParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PmtRepetitionRate, (double)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.PcrOnEveryPesHeaderParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PcrOnEveryPesHeader, (bool)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.PcrPIDParam)
                        {
                            if (parm.Enabled)
                            {
                                // The PCR PID is written only when the entry is enabled; a
                                // disabled entry leaves the key unset.
                                properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PcrPid, (int)parm.Value);
                            }
                        }
                        else if (parm.Identifier == Vocabulary.PatVersionParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PatVersion, (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.GenerateConfigFileParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.GenerateConfigFile, (bool)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.Enable2PassMuxing)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.Enable2Pass, (bool)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.PmtOrderingParam)
                        {
                            // This key is created from the identifier's own string form rather
                            // than a predefined ContainerProperty, so its name is whatever
                            // Vocabulary.PmtOrderingParam.ToString() returns.
                            properties.SetProperty(PropertyName.Create(Vocabulary.PmtOrderingParam.ToString()), (bool)parm.Value);
                        }
                    }
                }
                else if (selection.Identifier == Vocabulary.DisplayAspectRatio)
                {
                    // Only the first DisplayAspectRatioParam in the collection is read; any
                    // further ones are ignored.
                    var par = selection.Parameters
                        .Where(p => p.Identifier == Vocabulary.DisplayAspectRatioParam)
                        .FirstOrDefault();
                    // The parsed enum is stored as int under a literal container-level key rather
                    // than a ContainerProperty constant.
                    properties.SetProperty(PropertyName.Create("transcoder.container_level.dar"), (int)EnumUtils.Parse<Capability.DisplayAspectRatioEnum>(par));
                }
                else if (selection.Identifier == Vocabulary.PixelAspectRatio)
                {
                    var par = selection.Parameters
                        .Where(p => p.Identifier == Vocabulary.PixelAspectRatioParam)
                        .FirstOrDefault();
                    // The pixel aspect ratio mirrors the display-aspect branch: first matching
                    // parameter, parsed enum stored as int under a literal key.
                    properties.SetProperty(PropertyName.Create("transcoder.container_level.par"), (int)EnumUtils.Parse<Capability.PixelAspectRatioEnum>(par));
                }
                else if (selection.Identifier == Vocabulary.SpecifyInsetCollection)
                {
                    // Each inset side is written only when its own parameter is present, so
                    // missing sides leave their keys unset.
                    foreach (var parm in selection.Parameters)
                    {
                        if (parm.Identifier == Vocabulary.LeftInsetParam)
                        {
                            properties.SetProperty(PropertyName.Create("transcoder.container_level.left_inset"), (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.RightInsetParam)
                        {
                            properties.SetProperty(PropertyName.Create("transcoder.container_level.right_inset"), (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.TopInsetParam)
                        {
                            properties.SetProperty(PropertyName.Create("transcoder.container_level.top_inset"), (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.BottomInsetParam)
                        {
                            properties.SetProperty(PropertyName.Create("transcoder.container_level.bottom_inset"), (int)parm.Value);
                        }
                    }
                }
                else if (selection.Identifier == Vocabulary.ConfigFileAdvancedSettingsCollection)
                {
                    foreach (var parm in selection.Parameters)
                    {
                        if (parm.Identifier == Vocabulary.ConfigFileParam)
                        {
                            // The as cast yields null for a non-Uri value, and that null sets
                            // nothing. An empty path sets nothing.
                            var file = parm.Value as Uri;
                            if (file != null && !String.IsNullOrEmpty(file.OriginalString))
                            {
                                // Uses OriginalString, so the path is passed on as it was typed
                                // rather than in escaped or canonical Uri form.
                                properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.ConfigFile, file.OriginalString);
                            }
                        }
                        else if (parm.Identifier == Vocabulary.ErrorBehaviorParam)
                        {
                            // Same ErrorBehavior handling as the advanced-settings collection. The
                            // threshold and underflow entries below also write keys that
                            // collection writes.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.ErrorBehavior, (int)EnumUtils.Parse<Capability.ErrorBehavior>(parm));
                        }
                        else if (parm.Identifier == Vocabulary.ErrorThresholdParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.ErrorThreshold, (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.TreatUnderflowsAsErrorsParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.TreatUnderflowsAsErrors, (bool)parm.Value);
                        }
                    }
                }
                else if (selection.Identifier == Vocabulary.Scte35Collection)
                {
                    foreach (var parm in selection.Parameters)
                    {
                        // An ItemParameter whose source is an Item takes priority, and its Uri
                        // value is ignored. Otherwise the Uri's OriginalString is used, and a
                        // non-Uri or empty value writes nothing.
                        if (parm.Identifier == Vocabulary.Scte35FileParam)
                        {
                            var file = parm.Value as Uri;
                            var itemParameter = parm as Obratia.Soa.Vocabulary.ItemParameter;
                            if (itemParameter != null && itemParameter.ItemSourceType == Obratia.Soa.Vocabulary.ItemSourceType.Item)
                            {
                                // Takes LocalPath of the item's first file, a local filesystem
                                // form. The Uri branch below keeps OriginalString as typed.
                                properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.Scte35File, itemParameter.Item.Files.FirstOrDefault().Location.Value.LocalPath);
                            }
                            else if (file != null && !String.IsNullOrEmpty(file.OriginalString))
                            {
                                properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.Scte35File, file.OriginalString);
                            }
                        }
                        else if (parm.Identifier == Vocabulary.PidParam)
                        {
                            // PidParam here sets the SCTE-35 PID. The same identifier under
                            // NullStreamCollection writes NullStreamPid, so the enclosing
                            // collection, not the identifier, chooses the key.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.Scte35Pid, (int)parm.Value);
                        }
                    }
                }
                else if (selection.Identifier == Vocabulary.NullStreamCollection)
                {
                    foreach (var parm in selection.Parameters)
                    {
                        if (parm.Identifier == Vocabulary.PidParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.NullStreamPid, (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.Bitrate)
                        {
                            // The null-stream bitrate is multiplied by 1000: 64 becomes 64000.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.NullStreamRate, ((int)parm.Value) * 1000);
                        }
                    }
                }
                else if (selection.Identifier == Vocabulary.UseBdavContainerFormatCollection)
                {
                    // Selecting the BDAV collection alone turns packet timestamps on, before and
                    // regardless of its parameters. Those parameters only tune position, size and
                    // byte order.
                    properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.InsertPacketTimestamp, true);

                    foreach (var parm in selection.Parameters)
                    {
                        if (parm.Identifier == Vocabulary.PacketTimestampPrecedesPacketParam)
                        {
                            // Each timestamp option is written only when its parameter is present
                            // in the collection.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PacketTimestampPrecedesPacket, (bool)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.PacketTimestampSizeBitsParam)
                        {
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PacketTimestampSizeBits, (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.PacketTimestampSizeBytesParam)
                        {
                            // Bit and byte sizes are separate keys, each written only if present;
                            // nothing here checks that they agree.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PacketTimestampSizeBytes, (int)parm.Value);
                        }
                        else if (parm.Identifier == Vocabulary.PacketTimestampByteOrderParam)
                        {
                            var byteOrder = EnumUtils.Parse<Capability.TimestampByteOrder>(parm);
                            // Stored as a boolean that is true only for LittleEndian; any other
                            // parsed byte order gives false.
                            properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PacketTimestampLittleEndian, byteOrder == Capability.TimestampByteOrder.LittleEndian);
                        }
                    }
                }
                else if (selection.Identifier == Vocabulary.KeyframeSingleCollection)
                {
                    // The single-capture collection writes mode 0 and the repeating collection
                    // writes mode 1 under the same key, so whichever selection comes later makes
                    // the last write.
                    properties.SetProperty(PropertyName.Create(Vocabulary.KeyframeCaptureMode.ToString()), (ushort)0);

                    foreach (var parm in selection.Parameters)
                    {
                        if (parm.Identifier == Vocabulary.KeyframeSingleTimeParam)  // Time
                        {
                            // A direct cast, so a value that is not a TimeCode throws
                            // InvalidCastException.
                            var timeCode = (Obratia.Soa.Media.TimeCode)parm.Value;
                            // The timecode is stored as its string form rather than as a
                            // structured value.
                            properties.SetProperty(PropertyName.Create(Vocabulary.KeyframeCaptureTimecode.ToString()), timeCode.ToString());
                        }
                    }
                }
                else if (selection.Identifier == Vocabulary.KeyframeRepeatingCollection)
                {
                    properties.SetProperty(PropertyName.Create(Vocabulary.KeyframeCaptureMode.ToString()), (ushort)1);

                    foreach (var parm in selection.Parameters)
                    {
                        if (parm.Identifier == Vocabulary.KeyframeRepeatingTimeParam)   // Time
                        {
                            var timeCode = (Obratia.Soa.Media.TimeCode)parm.Value;
                            // Same string form as the single-capture branch; the mode written
                            // above is the only difference between the two collections.
                            properties.SetProperty(PropertyName.Create(Vocabulary.KeyframeCaptureTimecode.ToString()), timeCode.ToString());
                        }
                    }
                }
                else if (selection.Identifier == Vocabulary.CplContentKindDefaultCollection)
                {
                    foreach (var parm in selection.Parameters)
                    {
                        if (parm.Identifier == Vocabulary.CplContentKindDefaultDropdown)
                        {
                            // ContentKind is stored as the value's ToString output, whatever the
                            // boxed dropdown value is.
                            properties.SetProperty(ContainerProperty.MxfImfContainerWriter.ContentKind, parm.Value.ToString());
                        }
                    }
                }
            }
            // Defaults - overridden if parameters exist
            properties.SetProperty(ContainerProperty.MovContainerWriter.TaptMode, 1);

            // Only enabled flat parameters are read; a disabled one leaves its key as the
            // selection loop or the TaptMode default set it. Each parameter matches at most one
            // branch. When two parameters write one key, such as c608 and c708 both writing
            // CaptionType, their order in container.Parameters decides the final write.
            foreach (var parm in container.Parameters.Where(p => p.Enabled))
            {
                if (parm.Identifier == Vocabulary.ProgramMapPIDParam)
                {
                    properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PmtPid, (ushort)(int)parm.Value); // ManzanitaContainerWrite and Mpeg2TransportContainerWriter must have same value, at the moment
                    properties.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.PmtPid, (ushort)(int)parm.Value); // ManzanitaContainerWrite and Mpeg2TransportContainerWriter must have same value, at the moment
                }
                else if (parm.Identifier == Vocabulary.TransportStreamDvbAc3Descriptor)
                {
                    // The DVB AC-3 descriptor flag is unboxed as bool and written whether it is
                    // true or false.
                    properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.DvbAc3Descriptor, (bool)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.PmtPatOnceParam)
                {
                    // The boolean is stored as an int: true gives 1, false gives 0.
                    properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.PmtPatOnce, (bool)parm.Value ? 1 : 0);
                }
                else if (parm.Identifier == Vocabulary.TransportStreamDvbAu)
                {
                    // The DVB AU flag goes to both writer keys.
                    properties.SetProperty(ContainerProperty.ManzanitaContainerWriter.InsertDvbAu, (bool)parm.Value);
                    properties.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.InsertDvbAu, (bool)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.PsiPeriodParam)
                {
                    // Multiplying by the long literal 90L makes the product a long, so large
                    // inputs do not overflow int: 500 becomes 45000. InitialPts and PcrOffset
                    // below use the same scaling.
                    properties.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.PsiPeriod, (int)parm.Value * 90L);
                }
                else if (parm.Identifier == Vocabulary.InitialPtsParam)
                {
                    properties.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.InitialPts, (int)parm.Value * 90L);
                }
                else if (parm.Identifier == Vocabulary.PcrOffsetParam)
                {
                    properties.SetProperty(ContainerProperty.Mpeg2TransportContainerWriter.PcrOffset, (int)parm.Value * 90L);
                }
                else if (parm.Identifier == Vocabulary.FillBoxSize)
                {
                    // Scaled by 0x400 (1024) in long arithmetic: 8 becomes 8192.
                    properties.SetProperty(ContainerProperty.Mpeg4ContainerWriter.FreeSize, (int)parm.Value * 0x400L);
                }
                else if (parm.Identifier == Vocabulary.TifoVersionParameter)
                {
                    // The Tifo version is parsed into its Capability enum and stored as int.
                    var version = EnumUtils.Parse<Capability.TifoVersion>(parm);
                    properties.SetProperty(ContainerProperty.TifoContainerWriter.Version, (int)version);
                }
                else if (parm.Identifier == Vocabulary.FastStartParameter)
                {
                    properties.SetProperty(ContainerProperty.Mpeg4ContainerWriter.FastStart, (bool)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.QuicktimeTimecodeTitle)
                {
                    // TimeCodeSource takes ValueString, the parameter's string form, instead of
                    // unboxing Value.
                    properties.SetProperty(ContainerProperty.Mpeg4ContainerWriter.TimeCodeSource, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.ConformToFrameBoundaryParameter)
                {
                    properties.SetProperty(ContainerProperty.MxfImfContainerWriter.SameMediaLength, (bool)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.HeaderCompressionParameter)
                {
                    // Only true writes DataCompression; false leaves the key unset rather than
                    // writing a separate no-compression value.
                    if ((bool)parm.Value)
                    {
                        // 'zlib'
                        const int fourCC = 0x7a6c6962;
                        // The code is stored as a plain int.
                        properties.SetProperty(ContainerProperty.MovContainerWriter.DataCompression, fourCC);
                    }
                }
                else if (parm.Identifier == Vocabulary.SuppressEditList)
                {
                    properties.SetProperty(ContainerProperty.Mpeg4ContainerWriter.SuppressEditList, (bool)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MdatExtendedSize)
                {
                    properties.SetProperty(ContainerProperty.Mpeg4ContainerWriter.MdatExtendedSize, (bool)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.C608ClosedCaptionParam)
                {
                    if ((bool)parm.Value)
                    {
                        // 'c608'
                        const int fourCC = 0x63363038;
                        properties.SetProperty(ContainerProperty.MovContainerWriter.CaptionType, fourCC);
                    }
                }
                else if (parm.Identifier == Vocabulary.C708ClosedCaptionParam)
                {
                    if ((bool)parm.Value)
                    {
                        // 'c708'
                        const int fourCC = 0x63373038;
                        // A false c608 or c708 parameter writes nothing, so it cannot clear a
                        // caption type set by the other one.
                        properties.SetProperty(ContainerProperty.MovContainerWriter.CaptionType, fourCC);
                    }
                }
                else if (parm.Identifier == Vocabulary.MxfAncDataEssenceContainerParam)
                {
                    if ((bool)parm.Value)
                    {
                        // 'anc '
                        const int fourCC = 0x616e6320;
                        // As with the captions, only a true value writes DataContainer.
                        properties.SetProperty(ContainerProperty.MxfContainerWriter.DataContainer, fourCC);
                    }
                }
                else if (parm.Identifier == Vocabulary.TimecodeTrackParam)
                {
                    if ((bool)parm.Value)
                    {
                        // True writes mode 11, the same value the list parameter below writes for
                        // its hidden choice; false writes nothing.
                        properties.SetProperty(ContainerProperty.Mpeg4ContainerWriter.TimeCodeMode, 11);
                    }
                }
                else if (parm.Identifier == Vocabulary.TimecodeTrackListParam)
                {
                    var index = EnumUtils.Parse<EQtTimecode>(parm);

                    // Only the hidden and visible choices write a mode, 11 and 15 respectively.
                    // Any other parsed value leaves TimeCodeMode unset.
                    if (index == EQtTimecode.TimecomdeHidden)
                    {
                        properties.SetProperty(ContainerProperty.Mpeg4ContainerWriter.TimeCodeMode, 11);
                    }
                    else if (index == EQtTimecode.TimecodeVisible)
                    {
                        properties.SetProperty(ContainerProperty.Mpeg4ContainerWriter.TimeCodeMode, 15);
                    }
                }
                else if (parm.Identifier == Vocabulary.EnableCLAPParam)
                {
                    // Only a false value writes ClapMode; true leaves the key unset.
                    if (!(bool)parm.Value)
                    {
                        properties.SetProperty(ContainerProperty.MovContainerWriter.ClapMode, false);
                    }
                }
                else if (parm.Identifier == Vocabulary.PrecisionResolutionParam)
                {
                    // The key is named after the identifier's string form, and the parsed enum is
                    // stored as int.
                    properties.SetProperty(PropertyName.Create(Vocabulary.PrecisionResolutionParam.ToString()), (int)EnumUtils.Parse<Capability.PrecisionResolution>(parm));
                }
                else if (parm.Identifier == Vocabulary.ColorSpaceParam)
                {
                    // The parsed enum is stored as a uint. A zero result writes nothing, so a
                    // zero-valued member leaves colspace unset.
                    var fourCC = (uint)EnumUtils.Parse<Capability.ColorSpaceParam>(parm);
                    if (fourCC != 0) properties.SetProperty(PropertyName.Create("transcoder.container_level.colspace"), fourCC);
                }
                else if (parm.Identifier == Vocabulary.MxfColorPrimariesParam ||
                    parm.Identifier == Vocabulary.ColorPrimariesParam)
                {
                    // MXF-specific and general identifiers share one key. The parsed value is
                    // stored as short, and the same holds for transfer function and matrix below.
                    properties.SetProperty(PropertyName.Create("transcoder.container_level.colorspace.primaries"), (short)EnumUtils.Parse<ColorPrimaries>(parm));
                }
                else if (parm.Identifier == Vocabulary.MxfColorTransferFuncParam ||
                    parm.Identifier == Vocabulary.ColorTransferFuncParam)
                {
                    properties.SetProperty(PropertyName.Create("transcoder.container_level.colorspace.transferFunc"), (short)EnumUtils.Parse<ColorTransferFunction>(parm));
                }
                else if (parm.Identifier == Vocabulary.MxfColorMatrixParam ||
                    parm.Identifier == Vocabulary.ColorMatrixParam)
                {
                    properties.SetProperty(PropertyName.Create("transcoder.container_level.colorspace.matrix"), (short)EnumUtils.Parse<ColorMatrix>(parm));
                }
                else if (parm.Identifier == Vocabulary.ApertureParam)
                {
                    var limit = EnumUtils.Parse<Capability.Aperture>(parm);
                    var value = 0;
                    // Maps each known aperture choice to its four-character code. Disabled and any
                    // unlisted value give 0.
                    switch (limit)
                    {
                        case Capability.Aperture.Classic:
                            value = 0x636c6173; // 'clas'
                            break;
                        case Capability.Aperture.CleanAperture:
                            value = 0x636c6561; // 'clea'
                            break;
                        case Capability.Aperture.ProductionAperture:
                            value = 0x70726f64; // 'prod'
                            break;
                        case Capability.Aperture.EncodedPixels:
                            value = 0x656e636f; // 'enco'
                            break;
                        case Capability.Aperture.Disabled:
                        default:
                            value = 0;
                            break;
                    }
                    // Every path overwrites the TaptMode default of 1. Disabled writes 0, a listed
                    // choice writes its code, and an unlisted non-Disabled value writes the 0 from
                    // the default case.
                    if (limit != Capability.Aperture.Disabled)
                        properties.SetProperty(ContainerProperty.MovContainerWriter.TaptMode, value);
                    else
                        properties.SetProperty(ContainerProperty.MovContainerWriter.TaptMode, 0);
                }
                else if (parm.Identifier == Vocabulary.MxfAs03IdentifierParam)
                {
                    // The AS-03 and AS-12 metadata entries below pass ValueString through
                    // unchanged, one key per identifier.
                    properties.SetProperty(ContainerProperty.MxfAs03ContainerWriter.Identifier, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs03IdentifierKindParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs03ContainerWriter.IdentifierKind, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs03ShimNameParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs03ContainerWriter.ShimName, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs03SignalStandardParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs03ContainerWriter.SignalStandard, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs03IntendedAfdParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs03ContainerWriter.IntendedAfd, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs03SlateTitleParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs03ContainerWriter.SlateTitle, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs03NolaCodeParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs03ContainerWriter.NolaCode, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs03RatingParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs03ContainerWriter.Rating, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs03NielsenStreamIdentifierParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs03ContainerWriter.NielsenStreamIdentifier, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs11UkDppProgrammeParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs11ContainerWriter.UkDppProgramme, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12ShimNameParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.ShimName, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdPrefixParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdPrefix, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdCodeParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdCode, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdTitleParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdTitle, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdBrandParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdBrand, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdProductParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdProduct, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdAdvertiserParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdAdvertiser, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdAgencyOfficeLocationParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdAgencyOfficeLocation, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdLengthParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdLength, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdMediumParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdMedium, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdSdFlagParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdSdFlag, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfAs12AdIdParentParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs12ContainerWriter.AdIdParent, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.MxfOp1aPartitionStrategyParameter)
                {
                    // Each parsed flag is ORed into the running value and the key is rewritten.
                    // After parameters parsing to 1 and 4 the stored value is 5; bits are never
                    // cleared within one call.
                    mxfOp1aPartitionStrategy |= (int)EnumUtils.Parse<Capability.MxfPartitionStrategy>(parm);
                    properties.SetProperty(ContainerProperty.MxfOp1aContainerWriter.PartitionStrategy, mxfOp1aPartitionStrategy);
                }
                else if (parm.Identifier == Vocabulary.MxfOp1aPartitionDurationParameter)
                {
                    // Partition duration is stored as the raw int, with no scaling.
                    properties.SetProperty(ContainerProperty.MxfOp1aContainerWriter.PartitionDuration, (int)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAudioLangaugeSettings)
                {
                    if ((bool)parm.Value)
                    {
                        // Only a true value sets the multichannel audio flag; false writes
                        // nothing.
                        properties.SetProperty(ContainerProperty.MxfOp1aContainerWriter.MultiChannelAudioProperties, true);
                    }
                }
                else if (parm.Identifier == Vocabulary.GenerateCPLFile)
                {
                    // The CPL, OPL, packing-list and asset-map flags each have their own boolean
                    // key, written for both true and false.
                    properties.SetProperty(ContainerProperty.MxfImfContainerWriter.CplFileRequired, (bool)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.CplContentTitleString)
                {
                    // A direct string cast, so a non-string boxed value throws
                    // InvalidCastException.
                    properties.SetProperty(ContainerProperty.MxfImfContainerWriter.ContentTitle, (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.GenerateOPLFile)
                {
                    properties.SetProperty(ContainerProperty.MxfImfContainerWriter.OplFileRequired, (bool)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.GeneratePackingList)
                {
                    properties.SetProperty(ContainerProperty.MxfImfContainerWriter.PackingListRequired, (bool)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.GenerateAssetMap)
                {
                    properties.SetProperty(ContainerProperty.MxfImfContainerWriter.AssetMapFileRequired, (bool)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.WavDescriptionParam)
                {
                    // The WAV metadata strings below are passed as ValueString, unchanged.
                    properties.SetProperty(ContainerProperty.WavContainerWriter.Description, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.WavOriginatorParam)
                {
                    properties.SetProperty(ContainerProperty.WavContainerWriter.Originator, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.WavOriginatorReferenceParam)
                {
                    properties.SetProperty(ContainerProperty.WavContainerWriter.OriginatorReference, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.WavOriginationDateParam)
                {
                    properties.SetProperty(ContainerProperty.WavContainerWriter.OriginationDate, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.WavOriginationTimeParam)
                {
                    properties.SetProperty(ContainerProperty.WavContainerWriter.OriginationTime, parm.ValueString);
                }
                else if (parm.HasValue && parm.Identifier == Vocabulary.WavUmidParam)
                {
                    // The HasValue test in the condition keeps a valueless UMID away from the hex
                    // parser. The hex text, spaces allowed, is converted by HexStringToByteArray
                    // and wrapped in a DIB byte buffer.
                    var wavUmid = CDibUtils.GetDibByteBuffer(HexStringToByteArray(parm.ValueString));
                    properties.SetProperty(ContainerProperty.WavContainerWriter.Umid, wavUmid);
                    // Dispose comes only after SetProperty has received the buffer; moving it
                    // above SetProperty would hand over a disposed buffer.
                    wavUmid.Dispose();
                }
                else if (parm.Identifier == Vocabulary.WavCodingHistoryParam)
                {
                    properties.SetProperty(ContainerProperty.WavContainerWriter.CodingHistory, parm.ValueString);
                }
                else if (parm.Identifier == Vocabulary.WavTimeReference)
                {
                    // TimeReference is unboxed as int, so a value boxed as long throws.
                    properties.SetProperty(ContainerProperty.WavContainerWriter.TimeReference, (int)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.AvidAafFileLocationParam)
                {
                    var file = parm.Value;
                    var itemParameter = parm as Obratia.Soa.Vocabulary.ItemParameter;
                    // SpecifyPath uses the parameter's own Uri value. Any other source type
                    // resolves the item's first file location against the item location.
                    if (itemParameter.ItemSourceType == Obratia.Soa.Vocabulary.ItemSourceType.SpecifyPath)
                    {
                        // GetValueAs<Uri> supplies the Uri, and LocalPath turns it into a local
                        // filesystem path.
                        properties.SetProperty(PropertyName.Create(Vocabulary.AvidAafFileLocationParam.ToString()), itemParameter.GetValueAs<Uri>().LocalPath);
                    }
                    else
                    {
                        var src = new Uri(itemParameter.Item.Location.Value, itemParameter.Item.Files.FirstOrDefault().Location.Value);
                        properties.SetProperty(PropertyName.Create(Vocabulary.AvidAafFileLocationParam.ToString()), src.LocalPath);
                    }
                }
                else if (parm.Identifier == Vocabulary.KeyframeFrameWidth)
                {
                    // Keyframe size values are unboxed as int and narrowed to ushort, as with the
                    // PMT PID.
                    properties.SetProperty(PropertyName.Create(Vocabulary.KeyframeFrameWidth.ToString()), (ushort)(int)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.KeyframeFrameHeight)
                {
                    properties.SetProperty(PropertyName.Create(Vocabulary.KeyframeFrameHeight.ToString()), (ushort)(int)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.FileExtension)
                {
                    // The file extension is stored under a key named after the identifier, as a
                    // direct string cast.
                    properties.SetProperty(PropertyName.Create(Vocabulary.FileExtension.ToString()), (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.KeyframeImageQuality)
                {
                    // Quality is narrowed to ushort as well, so 80 stays 80 and only values above
                    // 65535 would wrap.
                    properties.SetProperty(PropertyName.Create(Vocabulary.KeyframeImageQuality.ToString()), (ushort)(int)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.TimecodeType)
                {
                    // The timecode type is stored as a string under a literal key.
                    properties.SetProperty(PropertyName.Create("transcoder.timecode.type"), (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10ShimNameParam)
                {
                    // The AS-10 string entries below use direct string casts rather than
                    // ValueString.
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.ShimName, (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10ProductionTypeParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.Type, (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10MainTitleParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.MainTitle, (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10SubtitleParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.SubTitle, (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10TitleDescriptionParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.TitleDescription, (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10OrganizationNameParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.OrganizationName, (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10PersonNameParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.PersonName, (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10LocationDescriptionParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.LocationDescription, (string)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10CommonSpanningIDParam)
                {
                    // The spanning ID and number are unboxed as int.
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.CommonSpanningID, (int)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10SpanningNumberParam)
                {
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.SpanningNumber, (int)parm.Value);
                }
                else if (parm.Identifier == Vocabulary.MxfAs10CummulativeDurationParam)
                {
                    // CumulativeDuration is unboxed as long, so a value boxed as int throws here,
                    // unlike the int-valued spanning entries above.
                    properties.SetProperty(ContainerProperty.MxfAs10ContainerWriter.CumulativeDuration, (long)parm.Value);
                }
            }

            // The returned bag always contains TaptMode, because the default is written
            // unconditionally between the two loops.
            return properties;
        }

        /// <summary>
        /// Builds an audio-only bag from the container's enabled flat parameters; any essence other
        /// than Audio returns an empty bag. Its keys are AudioProperty names rather than container
        /// keys.
        /// </summary>
        protected static CProperties GetEssenceParameters(Obratia.Soa.Vocabulary.Container container, Obratia.Soa.Vocabulary.EssenceType essence)
        {
            CProperties properties = new CProperties();

            if (essence == Obratia.Soa.Vocabulary.EssenceType.Audio)
            {
                foreach (var parm in container.Parameters.Where(p => p.Enabled))
                {
                    if (parm.Identifier == Vocabulary.WavLoudnessValueParam)
                    {
                        // Loudness values are multiplied by 100 and truncated toward zero into a
                        // short: -23.456 becomes -2345. Products outside -32768 to 32767 do not
                        // fit a short.
                        properties.SetProperty(AudioProperty.WavLoudnessValue, (short)((double)parm.Value * 100));
                    }
                    else if (parm.Identifier == Vocabulary.WavLoudnessRangeParam)
                    {
                        properties.SetProperty(AudioProperty.WavLoudnessRange, (short)((double)parm.Value * 100));
                    }
                    else if (parm.Identifier == Vocabulary.WavMaxTruePeakLevelParam)
                    {
                        properties.SetProperty(AudioProperty.WavMaxTruePeakLevel, (short)((double)parm.Value * 100));
                    }
                    else if (parm.Identifier == Vocabulary.WavMaxMomentaryLoudnessParam)
                    {
                        properties.SetProperty(AudioProperty.WavMaxMomentaryLoudness, (short)((double)parm.Value * 100));
                    }
                    else if (parm.Identifier == Vocabulary.WavMaxShortTermLoudnessParam)
                    {
                        properties.SetProperty(AudioProperty.WavMaxShortTermLoudness, (short)((double)parm.Value * 100));
                    }
                    else if (parm.Identifier == Vocabulary.MxfAudioWrapAsBwf)
                    {
                        // Only true sets LpcmTransport; false leaves it unset.
                        if ((bool)parm.Value)
                        {
                            properties.SetProperty(AudioProperty.LpcmTransport, 0x57415645 /*fourCC.WAVE*/);
                        }
                    }
                    else if (parm.Identifier == Vocabulary.MxfAudioAacEssenceContainer)
                    {
                        // HasValue is tested first and && short-circuits, so the unboxing cast
                        // runs only for a parameter that reports a value.
                        if (parm.HasValue && (bool)parm.Value)
                        {
                            properties.SetProperty(AudioProperty.MxfAacEssenceContainer, "WAVE");
                        }
                    }
                }
            }
            return properties;
        }

        /// <summary>
        /// Returns null for null video properties or when Begin fails. Callers must check the
        /// result before calling GetStartOutputTimecode, which uses the converter without a null
        /// test.
        /// </summary>
        protected static CMetadataConverter SetupTimecodeMpl(CVideoProperties videoProperties)
        {
            if (null == videoProperties)
            {
                return null;
            }

            CMetadataConverter converter = CMetadataConverterInventory.CreateInstance(FilterType.MplConverter);
            // The video properties are the converter's only input media.
            converter.AddInputMedia(videoProperties);
            converter.SetOutputFormat(0u);

            // Formatters
            List<CVariant> formatters = new List<CVariant>();
            // No output formatters
            CDibUtils.AddTimeCodeDeformat(null, formatters);

            CVariantArray formattersArray = CDibUtils.CopyEnumerableToCVariantArray(formatters);
            // The deformatter list is copied into a CVariantArray and set as the Deformatters
            // property before Begin is called.
            converter.SetProperty(CodeBookProperty.MplConverter.Deformatters, formattersArray);

            // The converter is returned only after Begin succeeds; on failure the caller gets
            // null.
            if (converter.Begin().Succeeded())
            {
                return converter;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Pushes one video sample through the converter and reads one sample back. Returns true
        /// whenever an output sample comes back, even one with no metadata or no timecode element.
        /// outputStart changes only when an element is found, so callers should seed it with a
        /// fallback.
        /// </summary>
        protected static bool GetStartOutputTimecode(CMediaSample videoSample, CVideoProperties videoProperties, CMetadataConverter timecodeMpl, ref string outputStart)
        {
            bool found = false;
            CMediaSample outputSample = null;
            timecodeMpl.WriteSample(videoSample);
            timecodeMpl.ReadSample(out outputSample);
            // A null read result leaves found false and outputStart untouched.
            if (null != outputSample)
            {
                found = true;
                if (null != outputSample.GetMetadata())
                {
                    // Timecode sources are tried in a fixed priority: LTC, VITC1, VITC2, MOV, MXF
                    // system item, SEI picture timing, DIF, then generic. The first one present
                    // wins, so LTC beats VITC when both exist.
                    CMetadataElement rawTimeCodeElement = outputSample.GetMetadata().GetElement(MetadataType.LtcTimeCode);
                    if (null == rawTimeCodeElement)
                    {
                        rawTimeCodeElement = outputSample.GetMetadata().GetElement(MetadataType.Vitc1TimeCode);
                    }
                    if (null == rawTimeCodeElement)
                    {
                        rawTimeCodeElement = outputSample.GetMetadata().GetElement(MetadataType.Vitc2TimeCode);
                    }
                    if (null == rawTimeCodeElement)
                    {
                        rawTimeCodeElement = outputSample.GetMetadata().GetElement(MetadataType.MovTimeCode);
                    }
                    if (null == rawTimeCodeElement)
                    {
                        rawTimeCodeElement = outputSample.GetMetadata().GetElement(MetadataType.MxfSystemItemTimeCode);
                    }
                    if (null == rawTimeCodeElement)
                    {
                        rawTimeCodeElement = outputSample.GetMetadata().GetElement(MetadataType.SeiPictureTiming);
                    }
                    if (null == rawTimeCodeElement)
                    {
                        rawTimeCodeElement = outputSample.GetMetadata().GetElement(MetadataType.DifTimeCode);
                    }
                    if (null == rawTimeCodeElement)
                    {
                        rawTimeCodeElement = outputSample.GetMetadata().GetElement(MetadataType.TimeCode);
                    }
                    // With none of the eight element types present, found stays true while
                    // outputStart keeps its incoming value.
                    if (null != rawTimeCodeElement)
                    {
                        CTimeCodeMetadata timeCodeElement = CTimeCodeMetadata.Upcast(rawTimeCodeElement);
                        // The third argument is timescale over frame duration rounded up:
                        // 30000/1001, about 29.97, gives 30, and 25/1 gives 25.
                        CTimeCode timeCode = timeCodeElement.GetTimeCode(videoProperties.GetTimeScale(), videoProperties.GetFrameDuration(),
                                                                         (int)Math.Ceiling((double)videoProperties.GetTimeScale() / (double)videoProperties.GetFrameDuration()));
                        // The element is disposed only after GetTimeCode has produced timeCode.
                        // The string below comes from timeCode, not from the disposed element.
                        timeCodeElement.Dispose();
                        // This is the only assignment to outputStart.
                        outputStart = timeCode.ToString().GetChars();
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Null or empty input returns null rather than an empty array. Spaces are removed first,
        /// so "0A 1B FF" yields the bytes 0x0A, 0x1B and 0xFF.
        /// </summary>
        public static byte[] HexStringToByteArray(string descriptor)
        {
            byte[] data = null;
            if (descriptor != null && descriptor.Length > 0)
            {
                // Only spaces are stripped. Separators such as hyphens or colons stay in the
                // string and make a pair fail to parse.
                string hexString = descriptor.Replace(" ", String.Empty);

                int numChars = hexString.Length;
                // The length is halved with integer division, so an odd trailing digit is ignored:
                // "ABC" gives the single byte 0xAB.
                data = new byte[numChars / 2];
                for (int i = 0; i < data.Length; ++i)
                {
                    string byteStr = hexString.Substring(i * 2, 2);
                    // Each two-character pair is parsed as hex with the invariant culture. A pair
                    // such as "0x" or "G1" throws FormatException, so a 0x prefix is not accepted.
                    data[i] = byte.Parse(byteStr, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                }
            }
            return data;
        }
        #endregion
    }
}
