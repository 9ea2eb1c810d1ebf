namespace Obratia.Soa.Vocabulary
{
    using System;

    /// <summary>
    /// Each option is a separate bit so several can be combined; for example, 1 &lt;&lt; 1 | 1
    /// &lt;&lt; 3 gives 10.
    /// </summary>
    [Flags]
    public enum OutputLocationOptions
    {
        /// <summary>
        /// No options
        /// </summary>
        None = 0,

        /// <summary>
        /// @SetFailureState, when selected, is the default in @Workflow
        /// specified @Path/@Store type @Parameters.
        /// </summary>
        HideSetFailureStateOption = 1 << 1,

        /// <summary>
        /// When hiding the @AvailableVantageStore, the default @Store
        /// used when publishing onto the system is the
        /// @AvailableVantageStore even if it's not one of the @LiveForAppsStore.
        /// </summary>
        HideAvailableVantageStoreOption = 1 << 2,

        /// <summary>
        /// When this is set, the machinery used by a @Workflow to target @LiveForAppsStore will
        /// show only those @LiveStore.
        /// </summary>
        ShowLiveStoresOnly = 1 << 3
    }
}
