namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    /// <summary>
    /// Describes the type of essence the resource contains.
    /// </summary>
    public enum EssenceType
    {
        /// <summary>
        /// No essence, manual determination of essence required.
        /// </summary>
        [XmlEnum("none")]
        None = 0,

        /// <summary>
        /// Video essence type.
        /// </summary>
        [XmlEnum("video")]
        Video = 1,

        /// <summary>
        /// Audio essence type.
        /// </summary>
        [XmlEnum("audio")]
        Audio = 2,

        /// <summary>
        /// Mixed Video/Audio, like QuickTime Movie, etc.
        /// </summary>
        [XmlEnum("movie")]
        Movie = 3,

        /// <summary>
        /// Non audio or video data.
        /// </summary>
        [XmlEnum("data")]
        Data = 4,

        /// <summary>
        /// Ancillary video data.
        /// </summary>
        [XmlEnum("vanc")]
        Anc = 5,

        /// <summary>
        /// Dolby Vision metadata.
        /// </summary>
        [XmlEnum("dovi")]
        DoVi = 6,

        /// <summary>
        /// Dolby Atmos metadata.
        /// </summary>
        [XmlEnum("atmos")]
        Atmos = 7,

        /// <summary>
        /// Subtitles and timed text.
        /// </summary>
        [XmlEnum("subtitle")]
        Subtitle = 8,

        /// <summary>
        /// Metadata carried beside the media.
        /// </summary>
        [XmlEnum("metadata")]
        Metadata = 9,

        /// <summary>
        /// Still images.
        /// </summary>
        [XmlEnum("image")]
        Image = 10,

        /// <summary>
        /// Text tracks.
        /// </summary>
        [XmlEnum("text")]
        Text = 11,

        /// <summary>
        /// Counter tracks.
        /// </summary>
        [XmlEnum("counter")]
        Counter = 12,

        /// <summary>
        /// System streams of a multiplex.
        /// </summary>
        [XmlEnum("system")]
        System = 13,
    }
}
