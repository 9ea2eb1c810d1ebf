namespace Obratia.Soa
{
    /// <summary>
    /// The core XML namespace, reachable from every Obratia.Soa namespace.
    /// </summary>
    public static class Namespaces
    {
        public const string Core = Constants.Schema.Core;
    }
}
