/*
 * Owns a Win32 find handle in which -1 marks an invalid handle, and closes it with FindClose when
 * the SafeHandle releases it.
 */
namespace Obratia.Soa.Interop
{
    using Microsoft.Win32.SafeHandles;
    using System.Runtime.ConstrainedExecution;

    public sealed class SafeFindHandle : SafeHandleMinusOneIsInvalid
    {
        public SafeFindHandle()
            : base(true)
        {}

        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        override protected bool ReleaseHandle()
        {
            return Kernel32.FindClose(this.handle);
        }
    }
}
