namespace Obratia.Soa.Facility.Transcoder
{
    /// <summary>
    /// Base of the capability descriptions: a capability lists the components a facility offers.
    /// </summary>
    public abstract class SoaCapability
    {
    }
}
