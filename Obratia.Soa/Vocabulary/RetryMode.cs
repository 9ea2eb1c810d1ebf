namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    /// <summary>
    /// Retry behavior when errors occur; the XML keys are persisted.
    /// </summary>
    public enum RetryMode
    {
        /// <summary>
        /// Do not retry on errors.
        /// </summary>
        [XmlEnum("noretry")]
        NoRetry,

        /// <summary>
        /// Set retries to the default number of attempts.
        /// </summary>
        [XmlEnum("default")]
        Default,

        /// <summary>
        /// Allow user to specify the number of retries to attempt.
        /// </summary>
        [XmlEnum("custom")]
        Custom,

        /// <summary>
        /// Recur is stored as "recur"; it is a separate mode alongside the no-retry, default and
        /// custom modes.
        /// </summary>
        [XmlEnum("recur")]
        Recur,
    }
}
