/*
 * Gathers the fixed names and Guid identifiers that the rest of the vocabulary refers to, grouped
 * by static class so each group reads as its own namespace. The string constants are compile-time
 * values, copied into any assembly that uses them. The Guids are static readonly fields, built
 * once when their class is first used, because a Guid cannot be const.
 */
using System;

namespace Obratia.Soa.Constants
{
    /// <summary>
    /// The XML and data-contract namespaces of the vocabulary, and the identifiers of the system
    /// conditions and well-known versions.
    /// </summary>
    public static class Schema
    {
        public const string Core = "urn:obratia.net:soa:core";
        /// <summary>
        /// These aliases hold the same text as Core, so XML written under any of them lands in one
        /// namespace, and changing Core moves them all.
        /// </summary>
        public const string SoaCoreNamespace = Core;
        public const string ProcessorNamespace = Core;
        public const string VANTAGE_URI = Core;
        /// <summary>
        /// The data-contract namespace, which Element and Property repeat as a literal in their
        /// DataContract attributes, so the copies must change together.
        /// </summary>
        public const string Namespace = "http://Obratia.Vantage.Sdk/2010/07";

        /// <summary>
        /// These identifiers are compared by Guid value, so each must stay exactly as written,
        /// since changing one digit makes it a different identifier.
        /// </summary>
        public static readonly Guid CloudBurstConditionGuid = new Guid("205B1604-0282-445C-B069-95D9342BFDEF");
        public static readonly Guid LightSpeedConditionGuid = new Guid("C5AFD545-9FCF-482B-AA64-D04EBA3C607F");
        public static readonly Guid OpenWorkflowConditionGuid = new Guid("3E9E9D59-C166-48F2-BAE2-3535F3139121");
        public static readonly Guid VantageSourceConditionGuid = new Guid("E17F24E7-5271-470D-A82A-0EDB42D0A0FF");
        public static readonly Guid MachineNameConditionGuid = new Guid("013AA975-6B44-4F71-BB73-1CB305A6ACD4");
        public static readonly Guid K20ConditionGuid = new Guid("E4E934DB-2FF7-481E-9DC0-24717EEEC629");
        public static readonly Guid K80ConditionGuid = new Guid("48AE5DE5-7B98-47D7-9542-B38957DBCF9E");
        public static readonly Guid ContainerExtensionParameterIdentifier = new Guid("9E494CB1-D8DE-4F8E-BD18-AF24F2A12C09");
        public static readonly Guid EdlVersionIdentifier = new Guid("0D21274D-6269-419D-B256-6827A2D9F16C");
        public static readonly Guid ProxyVersionIdentifier = new Guid("42A0C832-D2EE-4098-B262-1D58F1979F28");
        public static readonly Guid ThumbnailVersionIdentifier = new Guid("8C6A6965-8595-42E9-BCD2-3C4B9B156173");
    }

    public static class FulfillmentNamespaces
    {
        public static readonly Guid Traffic = new Guid("73343BAC-1CED-4D1C-AF7B-E67044233542");
        public static readonly Guid Workorder = new Guid("F0707CB1-CC73-432A-A4AA-77670D506F89");
        public static readonly Guid Catch = new Guid("72CC91AB-C5FB-465D-A1C7-8EBBCF9B3C4F");
    }

    public static class ActionStateNames
    {
        /// <summary>
        /// These strings match the member names of ActionState, so Enum.Parse turns each into the
        /// matching ActionState member and Enum.GetName turns it back.
        /// </summary>
        public const string Success = "Success";
        public const string Failure = "Failure";
        public const string Ignore = "Ignore";
    }

    public static class ActionMetricGenerates
    {
        public static readonly Guid Start = new Guid("0B77AFEA-9544-4BD6-9F6C-00F4663AFD75");
        public static readonly Guid End = new Guid("951FDAD4-8F3C-4A09-BC49-7D8B503154E7");
        public static readonly Guid ElapsedSeconds = new Guid("4861C5DC-A779-46AD-8311-B3E99A395A11");
        public static readonly Guid ThroughputValue = new Guid("A7751908-ABEA-4502-8C3F-264115C457F2");
        public static readonly Guid ThroughputDescription = new Guid("C59D434B-1464-42BC-A5CB-B94201C7FDF5");
        public static readonly Guid MachineExecutedOn = new Guid("DD2AD23F-A753-4179-9B1A-9648E9F9AE6E");
        public static readonly Guid FinalState = new Guid("0F6CE081-1034-4B76-8BAB-00DC9BBD7F45");
        public static readonly Guid ComponentPac = new Guid("B0917932-F77A-43E0-958F-81B0DCE86E14");
        public static readonly Guid EstimatedCloudCost = new Guid("DDB5B25D-8AFF-4B8B-B206-31684EE3A46D");
    }

    public static class MonikerIds
    {
        public static readonly Guid EmptyMoniker = new Guid("BA608E46-13ED-4C51-AD2D-E9C0191DF0F9");
        public static readonly Guid PreceedingContentMoniker = new Guid("FD197BAA-AEE0-45FC-A7C0-C26D7311C128");
    }

    public static class FallbackIdentifiers
    {
        public static readonly Guid LightspeedFallbackQueueLengthConditionId = new Guid("5DF9FF20-D25B-4B37-9D1E-A46783F81E18");
        public static readonly Guid LightspeedFallbackQueueLengthId = new Guid("46D8D7B3-1878-49CB-B0B6-02E046BBD62F");
    }

    public static class StorageIdentifier
    {
        public static readonly Guid Default = new Guid("CC4EC1C2-9745-4222-8496-B2EC26107760");
    }

    public static class Transcoder
    {
        public static readonly Guid BindableEncoderIdentifier = new Guid("84222BD6-7214-4CA5-A355-D78256403A17");
    }

    public static class VantageDate
    {
        /// <summary>
        /// Built with DateTime(int, int, int), so it is midnight with DateTimeKind.Unspecified.
        /// </summary>
        public static readonly DateTime VantageMinimumDateTime = new DateTime(1900, 1, 1);
    }

    public static class DomainLimits
    {
        /// <summary>
        /// MaxBlockSize equals 4096 * 4096, that is, MinBlockSize squared.
        /// </summary>
        public const int MinBlockSize = 4096;
        public const int MaxBlockSize = 16777216;
    }

    /// <summary>
    /// The kind of server a supervisor runs on: LS_VHD_D6 | LS_VHD_D2 | LS_VHD_D1 | UNKNOWN.
    /// </summary>
    public enum VantageHostType
    {
        /// <summary>
        /// UNKNOWN is declared first, so it has the value 0, which default(VantageHostType) and any
        /// unset field of this type hold.
        /// </summary>
        UNKNOWN,
        LS_VHD_D6,
        LS_VHD_D2,
        LS_VHD_D1
    }
}
