namespace Obratia.Soa.Vocabulary
{
    using System.Xml.Serialization;

    /// <summary>
    /// Represents an enumerated type that describes possible states
    /// which can be assumed by a procedure.
    /// </summary>
    public enum ProcedureLockState
    {
        /// <summary>
        /// The state is unlocked.
        /// </summary>
        [XmlEnum("unlocked")]
        Unlocked = 0,

        /// <summary>
        /// The state is locked.
        /// </summary>
        [XmlEnum("locked")]
        Locked = 1,
    }
}
