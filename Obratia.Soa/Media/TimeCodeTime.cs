using System;

namespace Obratia.Soa.Media
{
    /// <summary>
    /// The fields of a time code: hours, minutes, seconds and frames.
    /// </summary>
    [Serializable]
    public struct TimeCodeTime
    {
        public byte Hours;
        public byte Minutes;
        public byte Seconds;
        public short Frames;
    }
}
