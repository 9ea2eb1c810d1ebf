namespace Obratia.Soa
{
    /// <summary>
    /// What an action does to the content it runs on.
    /// </summary>
    public enum ActionBehavior
    {
        Unknown,
        Modify
    }
}
