namespace Obratia.Soa.Vocabulary
{
    /// <summary>
    /// What becomes of the content when an action ends.
    /// </summary>
    public enum ContentDisposition
    {
        Success
    }

    /// <summary>
    /// The final state of an action, stored as an int in state-selection parameters.
    /// </summary>
    public enum ActionState
    {
        Success,
        Failure,
        Ignore
    }
}
