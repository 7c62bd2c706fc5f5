using System;
using System.Runtime.InteropServices;

// ReSharper disable InconsistentNaming
namespace Allabex.WinCrypto
{
    /// <summary>
    /// Интерфейс для работы с DLL стандарта CAdES (cades.dll).
    /// </summary>
    [ComVisible(false)]
    internal class WinCryptoCadesApi
    {
        /// <summary>
        /// CAdES-подпись.
        /// </summary>
        [StructLayout(LayoutKind.Sequential), ComVisible(false)]
        public struct CADES_SIGN_PARA
        {
            /// <summary>
            /// Sequential layout must match the native structure field for field; dwSize is
            /// expected to carry the marshalled size of this struct.
            /// </summary>
            public uint dwSize;
            public uint dwCadesType;
            public IntPtr pSignerCert;
            /// <summary>
            /// Marshalled as a pointer to an ANSI string, so the hash algorithm OID crosses as
            /// narrow characters.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string szHashAlgorithm;
            public IntPtr hAdditionalStore;
            public IntPtr pTspConnectionPara;
            public IntPtr pProxyPara;
        }

        /// <summary>
        /// Параметры кодирования CAdES-сообщения.
        /// </summary>
        [StructLayout(LayoutKind.Sequential), ComVisible(false)]
        public struct CADES_ENCODE_INFO
        {
            /// <summary>
            /// Field order and types define the native layout; changing int to uint or reordering
            /// shifts every later offset.
            /// </summary>
            public int dwSize;
            public IntPtr pSignedEncodeInfo;
            public int cSignerCerts;
            public IntPtr rgSignerCerts;
            public int cHashAlgorithms;
            /// <summary>
            /// Pointer to an array of cHashAlgorithms pointers to ANSI hash algorithm OID strings.
            /// </summary>
            public IntPtr rgHashAlgorithms;
        }

        /// <summary>
        /// Аутентификация на хост ЦВ.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode), ComVisible(false)]
        public struct CADES_AUTH_PARA
        {
            /// <summary>
            /// dwSize is expected to hold the marshalled size of this struct.
            /// </summary>
            public uint dwSize;
            public uint dwAuthType;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string wszUsername;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string wszPassword;
            public IntPtr pClientCertificate;
        }

        /// <summary>
        /// Подключение к хосту ЦВ.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode), ComVisible(false)]
        public struct CADES_SERVICE_CONNECTION_PARA
        {
            /// <summary>
            /// Unicode char set and LPWStr keep the URI as UTF-16 on the native side.
            /// </summary>
            public uint dwSize;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string wszUri;
            public IntPtr pAuthPara;
        }

        /// <summary>
        /// Проксирование хоста ЦВ.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode), ComVisible(false)]
        public struct CADES_PROXY_PARA
        {
            public uint dwSize;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string wszProxyUri;
            public IntPtr pProxyAuthPara;
        }

        /// <summary>
        /// SetLastError lets the caller read the native error through Marshal.GetLastWin32Error
        /// after a failed call.
        /// </summary>
        [DllImport("cades.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [ComVisible(false)]
        public static extern WinCryptoApi.SafeCryptMsgHandle CadesMsgOpenToEncode(
            [In] int dwMsgEncodingType,
            [In] int dwFlags,
            [In] ref CADES_ENCODE_INFO pvMsgEncodeInfo,
            [In, MarshalAs(UnmanagedType.LPStr)] string pszInnerContentObjID,
            [In, Out] ref WinCryptoApi.CMSG_STREAM_INFO pStreamInfo);

        /// <summary>
        /// Дополняет подпись в CMS-сообщении до указанного типа CAdES (cades.dll).
        /// </summary>
        /// <param name="hCryptMsg">Значение hCryptMsg, указатель на CMS.</param>
        /// <param name="dwSignatureIndex">индекс подписи.</param>
        /// <param name="pCadesSignPara">параметры</param>
        /// <returns>Истина - в случае успеха.</returns>
        [DllImport("cades.dll", CharSet = CharSet.Auto, SetLastError = true)]
        [ComVisible(false)]
        public static extern bool CadesMsgEnhanceSignature([In] IntPtr hCryptMsg, [In] Int32 dwSignatureIndex, [In] ref CADES_SIGN_PARA pCadesSignPara);

    }
}
// ReSharper restore InconsistentNaming
