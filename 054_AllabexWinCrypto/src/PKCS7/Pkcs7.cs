/*
 * Edits the certificate set of an encoded PKCS#7 message through the native CryptMsg functions.
 * Both public methods follow the same path: buffer the whole input, open a decode handle with a
 * streaming callback, push the bytes through ProcessMessage, query the certificate count, change
 * the certificate set with CryptMsgControl, then read back the re-encoded message and write it to
 * the caller's stream. InsertCertToPKCS7 adds one certificate; SeparateSignature returns the first
 * embedded certificate and removes all of them. Native failures surface as exceptions built by
 * GetCryptographicException.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using static Allabex.WinCrypto.WinCryptoApi;

namespace Allabex.WinCrypto.PKCS7
{
    public static class Pkcs7
    {

        /// <summary>
        /// Adds cert to the message read from pkcs7cs and writes the re-encoded message to
        /// pkcs7wcert; it returns true or throws. When sigIsBase64 is true the input goes through
        /// ReadFullStreamFromBase64, otherwise it is read as raw bytes.
        /// </summary>
        public static bool InsertCertToPKCS7(Stream pkcs7cs, X509Certificate2 cert, Stream pkcs7wcert, bool sigIsBase64 = false)
        {
            using (MemoryStream hdms = new MemoryStream(sigIsBase64 ? WinCryptoSigner.ReadFullStreamFromBase64(pkcs7cs) : WinCryptoSigner.ReadFullStream(pkcs7cs)))
            {
                hdms.Seek(0, System.IO.SeekOrigin.Begin);
                // open the streaming message
                StreamOutput sout = new StreamOutput(new MemoryStream());
                CMSG_STREAM_INFO stream_info = new CMSG_STREAM_INFO();
                stream_info.cbContent = (int)hdms.Length;
                stream_info.pfnStreamOutput = sout.StreamOutputCallback;

                // The message must be fully decoded before its certificate count or encoded form
                // can be read or changed.
                using (SafeCryptMsgHandle msg = MsgOpenToDecode(stream_info, true))
                {

                    //
                    // feed the message engine with the original message data
                    //
                    hdms.Seek(0, System.IO.SeekOrigin.Begin);
                    ProcessMessage(msg, hdms);
                    // Keeps the callback delegate reachable until the native processing that may
                    // call it has finished, so the garbage collector cannot reclaim it while
                    // native code still holds its pointer.
                    GC.KeepAlive(stream_info.pfnStreamOutput);

                    uint certCountInMsg = 0;
                    // Size in bytes of the uint that receives the count.
                    uint size = 4;
                    if (!CryptMsgGetParamCount(msg.DangerousGetHandle(), (uint)CryptMsgParamType.CMSG_CERT_COUNT_PARAM, 0, ref certCountInMsg, ref size))
                        throw GetCryptographicException("CryptMsgGetParamCount");
                    // An existing certificate is only logged; the new one is added anyway, so
                    // repeated calls can leave several certificates in the message.
                    if (certCountInMsg != 0)
                        WinCryptoNLogWrapper.InfoFormat("warning: cert already in msg. certCountInMsg=[{0}]", certCountInMsg);

                    BLOB cert_blob = new BLOB();
                    var cert_context = new CERT_CONTEXT();
                    // cert.Handle points at the native CERT_CONTEXT behind the X509Certificate2;
                    // the blob takes that context's encoded pointer and length, so it refers to
                    // the certificate's own buffer.
                    cert_context = (CERT_CONTEXT)Marshal.PtrToStructure(cert.Handle, typeof(CERT_CONTEXT));

                    cert_blob.cbData = (uint)cert_context.cbCertEncoded;
                    cert_blob.pbData = cert_context.pbCertEncoded;
                    // The wrapped blob is what CryptMsgControl receives as the control parameter
                    // for CMSG_CTRL_ADD_CERT.
                    using (AutoPinner pinned = new AutoPinner(cert_blob))
                    {
                        // A failed add is reported as an exception.
                        if (!CryptMsgControl(msg.DangerousGetHandle(), 0, (int)CryptMsgControlType.CMSG_CTRL_ADD_CERT, pinned))
                            throw GetCryptographicException("CryptMsgControl");
                    };
                    uint dwParamLen = 0;
                    // The first call, with a null buffer, only reports the required size in
                    // dwParamLen; the second fills an unmanaged buffer of that size and may lower
                    // dwParamLen to the bytes actually written, which is why the copy uses the
                    // updated value.
                    if (!CryptMsgGetParam(msg.DangerousGetHandle(), (uint)CryptMsgParamType.CMSG_ENCODED_MESSAGE, 0u, IntPtr.Zero, ref dwParamLen))
                        throw GetCryptographicException("CryptMsgGetParam(1)");
                    using (SafeHGlobalHandle pbParamData = new SafeHGlobalHandle((int)dwParamLen))
                    {
                        if (!CryptMsgGetParam(msg.DangerousGetHandle(), (uint)CryptMsgParamType.CMSG_ENCODED_MESSAGE, 0u,
                                  pbParamData.DangerousGetHandle(), ref dwParamLen))
                            throw GetCryptographicException("CryptMsgGetParam(2)");
                        var encoded = new byte[dwParamLen];
                        Marshal.Copy(pbParamData.DangerousGetHandle(), encoded, 0, (int)dwParamLen);
                        pkcs7wcert.Write(encoded, 0, encoded.Length);
                    }


                }
                return true;
            }
        }
        /// <summary>
        /// Returns false and leaves cert null when the message holds no certificates. Otherwise
        /// cert is the certificate at index 0, every certificate is removed, and the message
        /// without them is written to pkcs7woCert. Unlike InsertCertToPKCS7, the input is always
        /// read as raw bytes.
        /// </summary>
        public static bool SeparateSignature(Stream pkcs7wCert, out X509Certificate2 cert, Stream pkcs7woCert)
        {
            cert = null;
            using (MemoryStream hdms = new MemoryStream())
            {
                // Copies from pkcs7wCert's current position to its end.
                pkcs7wCert.CopyTo(hdms);
                hdms.Seek(0, System.IO.SeekOrigin.Begin);
                // open the streaming message
                StreamOutput sout = new StreamOutput(new MemoryStream());
                CMSG_STREAM_INFO stream_info = new CMSG_STREAM_INFO();
                stream_info.cbContent = (int)hdms.Length;
                stream_info.pfnStreamOutput = sout.StreamOutputCallback;

                using (SafeCryptMsgHandle msg = MsgOpenToDecode(stream_info, true))
                {

                    //
                    // feed the message engine with the original message data
                    //
                    hdms.Seek(0, System.IO.SeekOrigin.Begin);
                    ProcessMessage(msg, hdms);
                    GC.KeepAlive(stream_info.pfnStreamOutput);

                    uint certCountInMsg = 0;
                    uint size = 4;
                    if (!CryptMsgGetParamCount(msg.DangerousGetHandle(), (uint)CryptMsgParamType.CMSG_CERT_COUNT_PARAM, 0, ref certCountInMsg, ref size))
                        throw GetCryptographicException("CryptMsgGetParamCount");

                    if (certCountInMsg == 0)
                    {
                        WinCryptoNLogWrapper.InfoFormat("SeparateSignature: certCountInMsg=[{0}] nothing to separate", certCountInMsg);
                        return false;
                    }
                    WinCryptoNLogWrapper.InfoFormat("certCountInMsg=[{0}]", certCountInMsg);

                    // Only index 0 is returned, even when several certificates are present; the
                    // others are deleted without being returned.
                    var pbd = GetMsgParam(msg, (uint)CryptMsgParamType.CMSG_CERT_PARAM, 0);

                    cert = new X509Certificate2(pbd);

                    // Deleting an index shifts the later certificates down, so the loop runs from
                    // the highest index to 0; with three certificates it deletes 2, then 1, then
                    // 0, and each index is still valid when it is used.
                    for (int i = (int)certCountInMsg - 1; i >= 0; i--)
                    {
                        // For CMSG_CTRL_DEL_CERT the control parameter carries the index to
                        // delete.
                        using (AutoPinner pinned = new AutoPinner(i))
                        {
                            if (!CryptMsgControl(msg.DangerousGetHandle(), 0, (int)CryptMsgControlType.CMSG_CTRL_DEL_CERT, pinned))
                                throw GetCryptographicException("CryptMsgControl");
                        }
                    }

                    pbd = GetMsgParam(msg, (uint)CryptMsgParamType.CMSG_ENCODED_MESSAGE, 0);

                    pkcs7woCert.Write(pbd, 0, pbd.Length);
                }
                return true;
            }
        }

        /// <summary>
        /// Reads one message parameter into a managed array with the same size-then-fill pair of
        /// calls; index selects an entry of an indexed parameter such as CMSG_CERT_PARAM.
        /// </summary>
        private static byte[] GetMsgParam(SafeCryptMsgHandle msg, uint param, int index)
        {
            uint dwParamLen = 0;
            if (!CryptMsgGetParam(msg.DangerousGetHandle(), param, (uint)index, IntPtr.Zero, ref dwParamLen))
                throw GetCryptographicException("GetMsgParam(1)");
            using (SafeHGlobalHandle pbParamData = new SafeHGlobalHandle((int)dwParamLen))
            {
                if (!CryptMsgGetParam(msg.DangerousGetHandle(), param, (uint)index,
                          pbParamData.DangerousGetHandle(), ref dwParamLen))
                    throw GetCryptographicException("GetMsgParam(2)");
                var encoded = new byte[dwParamLen];
                Marshal.Copy(pbParamData.DangerousGetHandle(), encoded, 0, (int)dwParamLen);
                return encoded;
            }

        }


        /// <summary>
        /// Opens a streaming message to decode.
        /// </summary>
        /// <param name="streamInfo">Stream info with the output callback.</param>
        /// <param name="isDetached">Whether the signature is detached.</param>
        /// <returns>The CryptMsgHandle to read the input stream.</returns>
        private static SafeCryptMsgHandle MsgOpenToDecode(CMSG_STREAM_INFO streamInfo, bool isDetached)
        {
            WinCryptoNLogWrapper.InfoFormat("MsgOpenToDecode");
            var handle = CryptMsgOpenToDecode((int)(AnsiEncodingType.PKCS_7_ASN_ENCODING | AnsiEncodingType.X509_ASN_ENCODING),
                                                                          0,
                                                                          0,
                                                                          IntPtr.Zero,
                                                                          IntPtr.Zero,
                                                                          ref streamInfo);
            // A zero handle means the open failed; it becomes an exception before any
            // SafeCryptMsgHandle takes ownership.
            if (handle.Equals(IntPtr.Zero))
            {
                throw GetCryptographicException("CryptMsgOpenToDecode");
            }
            return new SafeCryptMsgHandle(handle);
        }

        /// <summary>
        /// Feeds an incoming data stream into the CryptMsg API.
        /// </summary>
        /// <param name="hMsg">
        /// The encoded or decoded message.
        /// </param>
        /// <param name="dataStream">
        /// The stream that contains the original data.
        /// </param>
        internal static void ProcessMessage(WinCryptoApi.SafeHandle hMsg, Stream dataStream)
        {
            // The countdown starts from the full stream length regardless of the current position,
            // so callers rewind first.
            long dwRemaining = dataStream.Length;

            if (dwRemaining == 0)
                throw new CryptographicException("Cannot encode zero length data");

            GCHandle hDataBuffer = new GCHandle();

            // Chunks are capped at 1 MiB (1,048,576 bytes), or the whole length for shorter
            // streams, so one buffer is allocated once and reused for every call.
            int dwSize = dwRemaining < 1048576 ? (int)dwRemaining : 1048576;

            byte[] pbDataBuffer = new byte[dwSize];
            WinCryptoNLogWrapper.InfoFormat("ProcessMessage: streamSize={0}. dwSize={1}.", dwRemaining, dwSize);
            try
            {
                // Pinning fixes the buffer's address so one pointer serves every CryptMsgUpdate
                // call; the finally block unpins it even when an exception is thrown.
                hDataBuffer = GCHandle.Alloc(pbDataBuffer, GCHandleType.Pinned);

                IntPtr pvDataBuffer = hDataBuffer.AddrOfPinnedObject();

                while (dwRemaining > 0)
                {
                    dataStream.Read(pbDataBuffer, 0, dwSize);

                    WinCryptoNLogWrapper.InfoFormat("ProcessMessage: while: dwRemaining={0}. dwSize={1}.", dwRemaining, dwSize);
                    // A 2,621,440-byte stream is sent as 1,048,576, 1,048,576 and 524,288 bytes;
                    // fFinal is false for the first two and true for the last, where dwRemaining
                    // (524,288) is no larger than dwSize.
                    if (!CryptMsgUpdate(
                                        hMsg.DangerousGetHandle(),
                                        pvDataBuffer,
                                        dwSize,
                                        dwRemaining <= dwSize)) // fFinal is true if this is the last bit
                    {
                        WinCryptoNLogWrapper.InfoFormat("CryptMsgUpdate: dwRemaining={0}. dwSize={1}.", dwRemaining, dwSize);
                        throw GetCryptographicException("CryptMsgUpdate");
                    }

                    dwRemaining -= dwSize;

                    // Shrinks the last chunk to the bytes left, so the total sent equals the
                    // stream length.
                    if (dwRemaining < dwSize)
                        dwSize = (int)dwRemaining;
                }
            }
            finally
            {
                if (hDataBuffer.IsAllocated)
                    hDataBuffer.Free();
            }
        }
    }
}
