using System;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;

namespace Allabex.WinCrypto.PKCS7
{
    /// <summary>
    /// Holds the target stream for the CryptoAPI streaming output callback.
    /// </summary>
    class StreamOutput
    {
        private Stream m_output;

        public StreamOutput()
        {
            m_output = null;
        }

        public StreamOutput(Stream output)
        {
            m_output = output;
        }

        /// <summary>
        /// Copies each native chunk into the stream. It always returns true, so decoding carries
        /// on. After the final chunk the stream is flushed and dropped, and later calls do nothing.
        /// </summary>
        public bool StreamOutputCallback(IntPtr pvArg, IntPtr pbData, int cbData, bool fFinal)
        {
            WinCryptoNLogWrapper.InfoFormat("WinCryptoService: StreamOutputCallback:");
            if (m_output == null)
                return true;
            WinCryptoNLogWrapper.InfoFormat("WinCryptoService: StreamOutputCallback: pbData={0}. cbData={1}. fFinal={2}.", pbData.ToString("X"), cbData, fFinal);
            // get output data from callback
            if (cbData > 0)
            {
                byte[] output = new byte[cbData];
                Marshal.Copy(pbData, output, 0, cbData);

                // if we got a valid bit of data then write it out to our stream.
                m_output.Write(output, 0, cbData);
            }

            if (fFinal)
            {
                // clean up the output data and null out our reference
                m_output.Flush();
                m_output = null;
            }

            return true;
        }
    }
}
