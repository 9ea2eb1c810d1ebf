using System;
using System.Runtime.Serialization;

namespace Obratia.Soa.Facility.SubtitleFactory.Vocabulary
{
    /// <summary>
    /// State of a conform job or of one of its streams.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public enum SubtitleConformState
    {
        [EnumMember]
        Started,
        [EnumMember]
        Running,
        [EnumMember]
        Succeeded,
        [EnumMember]
        Failed
    }

    /// <summary>
    /// State of a render job or of one of its streams.
    /// </summary>
    [DataContract(Namespace = "http://Obratia.Vantage.Sdk/2010/07")]
    public enum SubtitleRenderState
    {
        [EnumMember]
        Rendering,
        [EnumMember]
        Success,
        [EnumMember]
        Error
    }

    /// <summary>
    /// Where a subtitle job reads its input from.
    /// </summary>
    public enum InputSourceType
    {
        Media,
        Attachment,
        SpecifyPath,
        FileLocation
    }
}
