/*
 * Combines the 32-bit high and low halves that Win32 file APIs report into 64-bit values: a file
 * time becomes a local DateTime, and two size words become a byte count.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace Obratia.Soa.Interop
{
    public static class FindDataUtility
    {
        public static DateTime ConvertFileTimeToDateTime(FILETIME fileTime)
        {
            long highBits = fileTime.dwHighDateTime;
            // The cast to uint keeps a negative low word from sign-extending, which would set
            // every high bit after the OR.
            uint lowBits = (uint)fileTime.dwLowDateTime;
            var fileTimeNumeric = (highBits << 32) | lowBits;

            return DateTime.FromFileTime(fileTimeNumeric);
        }

        public static long GetSize(int sizeHigh, int sizeLow)
        {
            long returnValue = sizeLow;    //careful, sizeLow is intended to be treated as an unsigned int

            // The signed value is read as unsigned: -1 becomes 4294967295.
            if (sizeLow < 0)
                returnValue = returnValue + 0x100000000L;

            if (sizeHigh > 0)
            {
                returnValue = returnValue + (sizeHigh * 0x100000000L);
            }
            return returnValue;
        }
    }
}
