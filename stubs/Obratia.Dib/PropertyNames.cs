// Stand-in for the native media engine (Obratia.Dib): container, metadata and media property names, plain string constants holding each property's dotted name.
namespace Obratia.Dib
{
    public static class ContainerProperty
    {
        public static class Container
        {
            public const string CacheSize = "Container.CacheSize";
            public const string TimeCode = "Container.TimeCode";
        }

        public static class ContainerReader
        {
            public const string ReadMargin = "ContainerReader.ReadMargin";
            public const string ReadTimeout = "ContainerReader.ReadTimeout";
        }

        public static class DirectShowContainerReader
        {
            public const string AlwaysUseVirtualFlip = "DirectShowContainerReader.AlwaysUseVirtualFlip";
            public const string ForceDecoder = "DirectShowContainerReader.ForceDecoder";
            public const string Identify = "DirectShowContainerReader.Identify";
        }

        public static class EdlContainerReader
        {
            public const string UseSOM = "EdlContainerReader.UseSOM";
        }

        public static class ManzanitaContainerWriter
        {
            public const string AlignAudioPesPackets = "ManzanitaContainerWriter.AlignAudioPesPackets";
            public const string AlignVideoPesPackets = "ManzanitaContainerWriter.AlignVideoPesPackets";
            public const string AudioAccessUnitsPerPesPacket = "ManzanitaContainerWriter.AudioAccessUnitsPerPesPacket";
            public const string AudioBitrate = "ManzanitaContainerWriter.AudioBitrate";
            public const string AudioDescriptor1 = "ManzanitaContainerWriter.AudioDescriptor1";
            public const string AudioDescriptor2 = "ManzanitaContainerWriter.AudioDescriptor2";
            public const string AudioDescriptor3 = "ManzanitaContainerWriter.AudioDescriptor3";
            public const string AudioDescriptor4 = "ManzanitaContainerWriter.AudioDescriptor4";
            public const string AudioDescriptor5 = "ManzanitaContainerWriter.AudioDescriptor5";
            public const string ConfigFile = "ManzanitaContainerWriter.ConfigFile";
            public const string DvbAc3Descriptor = "ManzanitaContainerWriter.DvbAc3Descriptor";
            public const string Enable2Pass = "ManzanitaContainerWriter.Enable2Pass";
            public const string ErrorBehavior = "ManzanitaContainerWriter.ErrorBehavior";
            public const string ErrorThreshold = "ManzanitaContainerWriter.ErrorThreshold";
            public const string GenerateConfigFile = "ManzanitaContainerWriter.GenerateConfigFile";
            public const string Headroom = "ManzanitaContainerWriter.Headroom";
            public const string Id = "ManzanitaContainerWriter.Id";
            public const string InsertDvbAu = "ManzanitaContainerWriter.InsertDvbAu";
            public const string InsertPacketTimestamp = "ManzanitaContainerWriter.InsertPacketTimestamp";
            public const string NoEmptyAdaptationFields = "ManzanitaContainerWriter.NoEmptyAdaptationFields";
            public const string NotLowDelay = "ManzanitaContainerWriter.NotLowDelay";
            public const string NullStreamPid = "ManzanitaContainerWriter.NullStreamPid";
            public const string NullStreamRate = "ManzanitaContainerWriter.NullStreamRate";
            public const string PacketTimestampLittleEndian = "ManzanitaContainerWriter.PacketTimestampLittleEndian";
            public const string PacketTimestampPrecedesPacket = "ManzanitaContainerWriter.PacketTimestampPrecedesPacket";
            public const string PacketTimestampSizeBits = "ManzanitaContainerWriter.PacketTimestampSizeBits";
            public const string PacketTimestampSizeBytes = "ManzanitaContainerWriter.PacketTimestampSizeBytes";
            public const string PatRepetitionRate = "ManzanitaContainerWriter.PatRepetitionRate";
            public const string PatVersion = "ManzanitaContainerWriter.PatVersion";
            public const string PcrOnEveryPesHeader = "ManzanitaContainerWriter.PcrOnEveryPesHeader";
            public const string PcrPer = "ManzanitaContainerWriter.PcrPer";
            public const string PcrPid = "ManzanitaContainerWriter.PcrPid";
            public const string PmtPatOnce = "ManzanitaContainerWriter.PmtPatOnce";
            public const string PmtPid = "ManzanitaContainerWriter.PmtPid";
            public const string PmtRepetitionRate = "ManzanitaContainerWriter.PmtRepetitionRate";
            public const string ProgramNumber = "ManzanitaContainerWriter.ProgramNumber";
            public const string QuadByteAlignment = "ManzanitaContainerWriter.QuadByteAlignment";
            public const string RandomAccessIndicator = "ManzanitaContainerWriter.RandomAccessIndicator";
            public const string Rate = "ManzanitaContainerWriter.Rate";
            public const string Scte35File = "ManzanitaContainerWriter.Scte35File";
            public const string Scte35Pid = "ManzanitaContainerWriter.Scte35Pid";
            public const string TreatUnderflowsAsErrors = "ManzanitaContainerWriter.TreatUnderflowsAsErrors";
            public const string UseAtscBufferModel = "ManzanitaContainerWriter.UseAtscBufferModel";
            public const string VariableBitrate = "ManzanitaContainerWriter.VariableBitrate";
            public const string VideoBitrate = "ManzanitaContainerWriter.VideoBitrate";
            public const string VideoDescriptor1 = "ManzanitaContainerWriter.VideoDescriptor1";
            public const string VideoDescriptor2 = "ManzanitaContainerWriter.VideoDescriptor2";
            public const string VideoDescriptor3 = "ManzanitaContainerWriter.VideoDescriptor3";
            public const string VideoDescriptor4 = "ManzanitaContainerWriter.VideoDescriptor4";
            public const string VideoDescriptor5 = "ManzanitaContainerWriter.VideoDescriptor5";
        }

        public static class MovContainerWriter
        {
            public const string CaptionType = "MovContainerWriter.CaptionType";
            public const string ClapMode = "MovContainerWriter.ClapMode";
            public const string DataCompression = "MovContainerWriter.DataCompression";
            public const string TaptMode = "MovContainerWriter.TaptMode";
        }

        public static class Mpeg2TransportContainerReader
        {
            public const string ReferenceMode = "Mpeg2TransportContainerReader.ReferenceMode";
        }

        public static class Mpeg2TransportContainerWriter
        {
            public const string Id = "Mpeg2TransportContainerWriter.Id";
            public const string InitialPts = "Mpeg2TransportContainerWriter.InitialPts";
            public const string InsertDvbAu = "Mpeg2TransportContainerWriter.InsertDvbAu";
            public const string PcrOffset = "Mpeg2TransportContainerWriter.PcrOffset";
            public const string PmtPid = "Mpeg2TransportContainerWriter.PmtPid";
            public const string ProgramNumber = "Mpeg2TransportContainerWriter.ProgramNumber";
            public const string PsiPeriod = "Mpeg2TransportContainerWriter.PsiPeriod";
        }

        public static class Mpeg4ContainerReader
        {
            public const string TimeCodeMode = "Mpeg4ContainerReader.TimeCodeMode";
        }

        public static class Mpeg4ContainerWriter
        {
            public const string FastStart = "Mpeg4ContainerWriter.FastStart";
            public const string FreeSize = "Mpeg4ContainerWriter.FreeSize";
            public const string MdatExtendedSize = "Mpeg4ContainerWriter.MdatExtendedSize";
            public const string SuppressEditList = "Mpeg4ContainerWriter.SuppressEditList";
            public const string TimeCodeMode = "Mpeg4ContainerWriter.TimeCodeMode";
            public const string TimeCodeSource = "Mpeg4ContainerWriter.TimeCodeSource";
        }

        public static class MxfAs03ContainerWriter
        {
            public const string Identifier = "MxfAs03ContainerWriter.Identifier";
            public const string IdentifierKind = "MxfAs03ContainerWriter.IdentifierKind";
            public const string IntendedAfd = "MxfAs03ContainerWriter.IntendedAfd";
            public const string NielsenStreamIdentifier = "MxfAs03ContainerWriter.NielsenStreamIdentifier";
            public const string NolaCode = "MxfAs03ContainerWriter.NolaCode";
            public const string Rating = "MxfAs03ContainerWriter.Rating";
            public const string ShimName = "MxfAs03ContainerWriter.ShimName";
            public const string SignalStandard = "MxfAs03ContainerWriter.SignalStandard";
            public const string SlateTitle = "MxfAs03ContainerWriter.SlateTitle";
        }

        public static class MxfAs10ContainerWriter
        {
            public const string CommonSpanningID = "MxfAs10ContainerWriter.CommonSpanningID";
            public const string CumulativeDuration = "MxfAs10ContainerWriter.CumulativeDuration";
            public const string LocationDescription = "MxfAs10ContainerWriter.LocationDescription";
            public const string MainTitle = "MxfAs10ContainerWriter.MainTitle";
            public const string OrganizationName = "MxfAs10ContainerWriter.OrganizationName";
            public const string PersonName = "MxfAs10ContainerWriter.PersonName";
            public const string ShimName = "MxfAs10ContainerWriter.ShimName";
            public const string SpanningNumber = "MxfAs10ContainerWriter.SpanningNumber";
            public const string SubTitle = "MxfAs10ContainerWriter.SubTitle";
            public const string TitleDescription = "MxfAs10ContainerWriter.TitleDescription";
            public const string Type = "MxfAs10ContainerWriter.Type";
        }

        public static class MxfAs11ContainerWriter
        {
            public const string UkDppProgramme = "MxfAs11ContainerWriter.UkDppProgramme";
        }

        public static class MxfAs12ContainerWriter
        {
            public const string AdIdAdvertiser = "MxfAs12ContainerWriter.AdIdAdvertiser";
            public const string AdIdAgencyOfficeLocation = "MxfAs12ContainerWriter.AdIdAgencyOfficeLocation";
            public const string AdIdBrand = "MxfAs12ContainerWriter.AdIdBrand";
            public const string AdIdCode = "MxfAs12ContainerWriter.AdIdCode";
            public const string AdIdLength = "MxfAs12ContainerWriter.AdIdLength";
            public const string AdIdMedium = "MxfAs12ContainerWriter.AdIdMedium";
            public const string AdIdParent = "MxfAs12ContainerWriter.AdIdParent";
            public const string AdIdPrefix = "MxfAs12ContainerWriter.AdIdPrefix";
            public const string AdIdProduct = "MxfAs12ContainerWriter.AdIdProduct";
            public const string AdIdSdFlag = "MxfAs12ContainerWriter.AdIdSdFlag";
            public const string AdIdTitle = "MxfAs12ContainerWriter.AdIdTitle";
            public const string ShimName = "MxfAs12ContainerWriter.ShimName";
        }

        public static class MxfContainerWriter
        {
            public const string DataContainer = "MxfContainerWriter.DataContainer";
        }

        public static class MxfImfContainerWriter
        {
            public const string AssetMapFileRequired = "MxfImfContainerWriter.AssetMapFileRequired";
            public const string ContentKind = "MxfImfContainerWriter.ContentKind";
            public const string ContentTitle = "MxfImfContainerWriter.ContentTitle";
            public const string CplFileRequired = "MxfImfContainerWriter.CplFileRequired";
            public const string OplFileRequired = "MxfImfContainerWriter.OplFileRequired";
            public const string PackingListRequired = "MxfImfContainerWriter.PackingListRequired";
            public const string SameMediaLength = "MxfImfContainerWriter.SameMediaLength";
        }

        public static class MxfOp1aContainerWriter
        {
            public const string MultiChannelAudioProperties = "MxfOp1aContainerWriter.MultiChannelAudioProperties";
            public const string PartitionDuration = "MxfOp1aContainerWriter.PartitionDuration";
            public const string PartitionStrategy = "MxfOp1aContainerWriter.PartitionStrategy";
        }

        public static class RedContainerReader
        {
            public const string DecodeMode = "RedContainerReader.DecodeMode";
            public const string ProcessingMode = "RedContainerReader.ProcessingMode";
        }

        public static class SccContainerReader
        {
            public const string DropFrame = "SccContainerReader.DropFrame";
        }

        public static class SccContainerWriter
        {
            public const string DropFrame = "SccContainerWriter.DropFrame";
        }

        public static class TifoContainerReader
        {
            public const string IngnoreMarkInMarkOut = "TifoContainerReader.IngnoreMarkInMarkOut";
        }

        public static class TifoContainerWriter
        {
            public const string Version = "TifoContainerWriter.Version";
        }

        public static class TtmlContainerReader
        {
            public const string SubtitleSegmentation = "TtmlContainerReader.SubtitleSegmentation";
        }

        public static class WavContainerWriter
        {
            public const string CodingHistory = "WavContainerWriter.CodingHistory";
            public const string Description = "WavContainerWriter.Description";
            public const string OriginationDate = "WavContainerWriter.OriginationDate";
            public const string OriginationTime = "WavContainerWriter.OriginationTime";
            public const string Originator = "WavContainerWriter.Originator";
            public const string OriginatorReference = "WavContainerWriter.OriginatorReference";
            public const string TimeReference = "WavContainerWriter.TimeReference";
            public const string Umid = "WavContainerWriter.Umid";
        }
    }

    public static class MetadataProperty
    {
        public static class AncillaryMetadata
        {
            public const string VancAfdField1LineNumber = "AncillaryMetadata.VancAfdField1LineNumber";
            public const string VancAfdField2LineNumber = "AncillaryMetadata.VancAfdField2LineNumber";
            public const string VancAfdLineNumber = "AncillaryMetadata.VancAfdLineNumber";
        }

        public static class C608ToC708MetadataTranslator
        {
            public const string Encode708WideMode = "C608ToC708MetadataTranslator.Encode708WideMode";
            public const string Preserve708IfExists = "C608ToC708MetadataTranslator.Preserve708IfExists";
        }

        public static class VitcTimecodeMetadataInserter
        {
            public const string DestinationVitcTimecode = "VitcTimecodeMetadataInserter.DestinationVitcTimecode";
        }

        public static class XdsMetadataInserter
        {
            public const string XdsCgmsaData = "XdsMetadataInserter.XdsCgmsaData";
            public const string XdsCgmsaRate = "XdsMetadataInserter.XdsCgmsaRate";
            public const string XdsVchipFlags = "XdsMetadataInserter.XdsVchipFlags";
            public const string XdsVchipRate = "XdsMetadataInserter.XdsVchipRate";
            public const string XdsVchipRating = "XdsMetadataInserter.XdsVchipRating";
            public const string XdsVchipType = "XdsMetadataInserter.XdsVchipType";
        }
    }

    public static class AudioProperty
    {
        public const string LpcmTransport = "AudioProperty.LpcmTransport";
        public const string MxfAacEssenceContainer = "AudioProperty.MxfAacEssenceContainer";
        public const string WavLoudnessRange = "AudioProperty.WavLoudnessRange";
        public const string WavLoudnessValue = "AudioProperty.WavLoudnessValue";
        public const string WavMaxMomentaryLoudness = "AudioProperty.WavMaxMomentaryLoudness";
        public const string WavMaxShortTermLoudness = "AudioProperty.WavMaxShortTermLoudness";
        public const string WavMaxTruePeakLevel = "AudioProperty.WavMaxTruePeakLevel";
    }

    public static class VideoProperty
    {
        public const string AlphaChannel = "VideoProperty.AlphaChannel";
        public const string MovVideoLayer = "VideoProperty.MovVideoLayer";
        public const string Mpeg4GraphicsMode = "VideoProperty.Mpeg4GraphicsMode";
    }

    public static class MediaProperty
    {
        public const string Mpeg2TransportStreamPid = "MediaProperty.Mpeg2TransportStreamPid";
    }
}
