namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Specifies the current state of the license server
    /// </summary>
    public enum LicenseStatus
    {
        /// <summary>
        /// Specifies that the license server is in a Normal license state.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Specifies that the license server is in a license state with Burst
        /// Capability suspended.
        /// </summary>
        BurstSuspended = 1,
    }
}
