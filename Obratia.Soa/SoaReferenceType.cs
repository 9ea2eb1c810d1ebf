namespace Obratia.Soa
{
    /// <summary>
    /// Whether a SoaReference names its target by identifier or by name.
    /// </summary>
    public enum SoaReferenceType
    {
        Identifier,
        Name
    }
}
