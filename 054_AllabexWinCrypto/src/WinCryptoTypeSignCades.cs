/*
 * Opens a CAdES signing message instead of the base PKCS#7 one. The constructor rejects the long
 * CAdES option. The override copies the signed-encode info into unmanaged memory, points a CAdES
 * encode structure at it, and passes that structure to CadesMsgOpenToEncode while an
 * EnableCadesInScope object is active.
 */
using System;
using System.Runtime.InteropServices;

namespace Allabex.WinCrypto {

    /// <summary>
    ///     Создание подписи в формате CAdES
    /// </summary>
    internal class WinCryptoTypeSignCades : WinCryptoTypeSignPkcs7 {

        public WinCryptoTypeSignCades(WinCryptoArgs args) : base(args) {
            if (args.CadesLong) {
                throw new NotImplementedException();
            }
        }

        protected override WinCryptoApi.SafeCryptMsgHandle MsgOpenToEncode(
            ref WinCryptoApi.CMSG_SIGNED_ENCODE_INFO signedInfo,
            ref WinCryptoApi.CMSG_STREAM_INFO streamInfo) {
            IntPtr signedInfoPtr = IntPtr.Zero;
            try {
                var cadesEncodeInfo = new WinCryptoCadesApi.CADES_ENCODE_INFO();
                cadesEncodeInfo.dwSize = Marshal.SizeOf(cadesEncodeInfo);

                // The CAdES structure holds only a pointer to the signed-encode info, so a copy
                // goes into unmanaged memory; the finally block frees it whether the open succeeds
                // or throws.
                signedInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(signedInfo));
                Marshal.StructureToPtr(signedInfo, signedInfoPtr, false);

                cadesEncodeInfo.pSignedEncodeInfo = signedInfoPtr;
                using (new EnableCadesInScope(true)) {
                    // With Detached set, CMSG_DETACHED_FLAG leaves the content out of the encoded
                    // message; otherwise the flags are 0.
                    var msg = WinCryptoCadesApi.CadesMsgOpenToEncode(WinCryptoApi.MY_ENCODING_TYPE, Args.Detached ? WinCryptoApi.CMSG_DETACHED_FLAG : 0, ref cadesEncodeInfo, null /*OID*/, ref streamInfo);

                    // Both a zero pointer and an invalid handle count as failure.
                    if (msg.Equals(IntPtr.Zero) || msg.IsInvalid) {
                        throw WinCryptoApi.GetCryptographicException("CadesMsgOpenToEncode");
                    }

                    return msg;
                }
            }
            finally {
                if (!signedInfoPtr.Equals(IntPtr.Zero)) {
                    Marshal.FreeHGlobal(signedInfoPtr);
                }
            }
        }
    }
}
