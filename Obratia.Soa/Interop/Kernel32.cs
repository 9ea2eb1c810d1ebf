namespace Obratia.Soa.Interop
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Flags of MoveFileEx.
    /// </summary>
    [Flags]
    public enum MoveFileFlags
    {
        DelayUntilReboot = 0x00000004
    }

    /// <summary>
    /// The kernel32 functions the file helpers call.
    /// </summary>
    public static class Kernel32
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool FindClose(IntPtr handle);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool MoveFileEx(string existingFileName, string newFileName, MoveFileFlags flags);
    }
}
