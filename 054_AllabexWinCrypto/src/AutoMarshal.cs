/*
 * Copies a structure, an array of structures or a byte array into a new unmanaged buffer that
 * converts implicitly to its IntPtr for native calls, and Dispose frees that buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace Allabex.WinCrypto
{
    internal class AutoMarshal : IDisposable
    {
        private IntPtr m_buf;
        public AutoMarshal(Object obj)
        {
            int size = 0;
            var arr = obj as Array;
            if (arr != null)
            {
                if (arr.Length > 0)
                {
                    // The size is the first element's marshaled size times the length. For
                    // example, 3 elements of 8 bytes give 24, and an empty array gets 0.
                    size = Marshal.SizeOf(arr.GetValue(0)) * arr.Length;
                }
            }
            else
            {
                size = Marshal.SizeOf(obj);
            }

            m_buf = Marshal.AllocHGlobal(size);

            var buffer = obj as byte[];
            if (buffer != null)
            {
                Marshal.Copy(buffer, 0, m_buf, buffer.Length);
            }
            else if (arr != null)
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    // Element i is written at offset i times its size, so element 2 of 8-byte
                    // items lands at byte 16. fDeleteOld is false because the buffer is fresh.
                    Marshal.StructureToPtr(arr.GetValue(i), new IntPtr(m_buf.ToInt64() + Marshal.SizeOf(arr.GetValue(i)) * i), false);
                }
            }
            else
            {
                Marshal.StructureToPtr(obj, m_buf, false);
            }
        }

        public static implicit operator IntPtr(AutoMarshal ap)
        {
            return ap.m_buf;
        }

        public void Dispose()
        {
            Marshal.FreeHGlobal(m_buf);
        }
    }
}
