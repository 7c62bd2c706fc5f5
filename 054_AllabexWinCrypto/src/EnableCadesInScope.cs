/*
 * Activates a Windows activation context, built from a side-by-side manifest, for the span of a
 * using scope, so native loads made inside the scope resolve against that manifest. The context is
 * created once per process from the startup directory, with the manifest chosen by process
 * bitness. It is held in static fields guarded by a lock on the type. Each instance keeps only its
 * own activation cookie, which Dispose or the finalizer uses to deactivate the context.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Web;

namespace Allabex.WinCrypto
{
    [SuppressUnmanagedCodeSecurity]
    public class EnableCadesInScope : IDisposable
    {
        /// <summary>
        /// Zero means nothing was activated, so there is nothing to deactivate.
        /// </summary>
        private IntPtr m_cookie;

        static SafeActivationContextNativeMethods.ACTCTX m_enableCadesActivationContext;
        static IntPtr m_hActCtx;
        static bool m_contextCreationSucceeded;

        public EnableCadesInScope(bool enable)
        {
            m_cookie = IntPtr.Zero;
            // When disabled or running on Unix, the scope does nothing and the cookie stays zero.
            if (!enable || Environment.OSVersion.Platform == PlatformID.Unix)
                return;

            if (EnsureActivateContextCreated() && !SafeActivationContextNativeMethods.ActivateActCtx(m_hActCtx, out m_cookie))
            {
                m_cookie = IntPtr.Zero;
            }
        }

        ~EnableCadesInScope()
        {
            Dispose(false);
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // The cookie is cleared only after a successful deactivation, so a later Dispose or
            // the finalizer does nothing.
            if (m_cookie != IntPtr.Zero && SafeActivationContextNativeMethods.DeactivateActCtx(0, m_cookie))
            {
                m_cookie = IntPtr.Zero;
            }
        }

        private bool EnsureActivateContextCreated()
        {
            lock (typeof(EnableCadesInScope))
            {
                // A failed creation leaves the flag false, so the next scope tries to create the
                // context again.
                if (!m_contextCreationSucceeded)
                {
                    var manifest = Is64BitProcess ? "WinCryptoCades64.manifest" : "WinCryptoCades.manifest";
                    var manifestPath = Path.Combine(StartupPath, manifest);
                    m_enableCadesActivationContext = new SafeActivationContextNativeMethods.ACTCTX
                                                         {
                                                             cbSize = Marshal.SizeOf(typeof (SafeActivationContextNativeMethods.ACTCTX)),
                                                             lpSource = manifestPath,
                                                             lpAssemblyDirectory = StartupPath,
                                                             dwFlags = 4u // ACTCTX_FLAG_ASSEMBLY_DIRECTORY_VALID
                                                         };
                    m_hActCtx = SafeActivationContextNativeMethods.CreateActCtx(ref m_enableCadesActivationContext);
                    // CreateActCtx reports failure as INVALID_HANDLE_VALUE, which is -1.
                    m_contextCreationSucceeded = (m_hActCtx != new IntPtr(-1));
                }
                return m_contextCreationSucceeded;
            }
        }

        private static bool Is64BitProcess
        {
            get
            {
                // Pointer size gives the bitness: 4 bytes for a 32-bit process, 8 bytes for a
                // 64-bit one.
                if (IntPtr.Size == 4)
                    return false;
                if (IntPtr.Size == 8)
                    return true;

                throw new Exception("The future is now! Обратитесь к разработчикам.");
            }
        }

        private string StartupPath
        {
            get
            {
                // В случае работы в среде HttpContext вернуть путь в bin.
                var hctx = HttpContext.Current;
                // Outside a web request, the manifest is looked up in the entry assembly's folder.
                if (hctx == null)
                    return Path.GetDirectoryName(EntryAssembly.Location);

                return hctx.Server.MapPath("~/Bin");
            }
        }

        /// <summary>
        /// Гарантированно корректная сборка-точка входа даже в случае работы внутри IIS
        /// </summary>
        private System.Reflection.Assembly EntryAssembly
        {
            get
            {
                // GetEntryAssembly can return null, for example in code hosted by IIS, so the
                // executing assembly stands in.
                return System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly();
            }
        }
    }
}
