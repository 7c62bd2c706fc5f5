/*
 * Pins a managed object so the garbage collector cannot move it, and converts implicitly to its
 * address, which stays valid until Dispose frees the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Allabex.WinCrypto
{
    internal class AutoPinner : IDisposable
    {
        private GCHandle _pinnedArray;

        public AutoPinner(Object obj)
        {
            _pinnedArray = GCHandle.Alloc(obj, GCHandleType.Pinned);
        }

        public static implicit operator IntPtr(AutoPinner ap)
        {
            return ap._pinnedArray.AddrOfPinnedObject();
        }

        public void Dispose()
        {
            _pinnedArray.Free();
        }
    }
}
