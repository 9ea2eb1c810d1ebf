namespace Obratia.Soa.IO
{
    /// <summary>
    /// The order of the bytes of a multi-byte value.
    /// </summary>
    public enum ByteOrder
    {
        LittleEndian,
        BigEndian
    }
}
