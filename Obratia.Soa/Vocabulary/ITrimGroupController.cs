namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// Controls how a group of trim parameters handles drop-frame timecode.
    /// </summary>
    public interface ITrimGroupController
    {
        /// <summary>
        /// Need this because not every processor will be able to process a @DropFrame modified TimeCode
        ///  in a ParameterInteraction shared between visible and hidden Parameters, but
        ///  not every TimeCode type @TimeCode selection will be the same between the two Nodes the
        ///  Parameters reside on.
        /// </summary>
        bool AllowDropframeDurations { get; set; }
    }
}
