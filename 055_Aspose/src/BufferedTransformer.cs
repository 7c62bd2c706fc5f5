using System;

/// <remarks>
/// Collects bytes in a work buffer and passes them to an <see cref="ICryptoTransform2"/> object
/// whenever the buffer is full.
/// </remarks>
internal sealed class BufferedTransformer
{
    /// <remarks>
    /// Our internal work buffer.
    /// </remarks>
    internal byte[]             Buffer;

    /// <remarks>
    /// An index to our work buffer.
    /// </remarks>
    internal int                BufferPosition;

    /// <remarks>
    /// The transform object that does all the work.
    /// </remarks>
    internal ICryptoTransform2  cryptoAlgorithm;

    /// <remarks>
    /// Constructor.
    /// </remarks>
    /// <param name="inCryptoAlgorithm">The <see cref="ICryptoTransform2"/> object to use.</param>
    /// <param name="inbufferSize">The internal buffer size (in bytes). <c>inbufferSize</c> must be a multiple of the transform's block size.</param>
    /// <exception cref="ArgumentException"><c>inbufferSize</c> not multiple of the transform's block size.</exception>
    public BufferedTransformer(ICryptoTransform2 inCryptoAlgorithm, int inbufferSize)
    {
        this.cryptoAlgorithm  = inCryptoAlgorithm;
        // A size that is not a multiple of the block size could never be flushed as whole blocks,
        // so it is rejected here.
        if (inbufferSize % inCryptoAlgorithm.GetBlockSize() != 0)
            throw new ArgumentException("buffer size not multiple of input block size");

        this.Buffer           = new byte[inbufferSize];
    }

    public int ProcessByte( byte inpByte, byte[] outBytes, int outOff )
    {
        int length = 0;

        // The buffer is transformed only when its last slot fills. Until then the return value is
        // 0.
        this.Buffer[this.BufferPosition++] = inpByte;
        if (this.BufferPosition == this.Buffer.Length)
        {
            // The caller's outBytes must have room at outOff for the output of a whole buffer.
            length = this.cryptoAlgorithm.TransformBlock(this.Buffer, 0, this.Buffer.Length, outBytes, outOff);
            this.BufferPosition  = 0;
        }

        return length;
    }

    public int ProcessBytes(byte[] inbytes, int inOff, int inLength, byte[] outBytes, int outOff)
    {
        if (inLength < 0)
        {
            throw new ArgumentException("Can't have a negative input length!");
        }

        int length = 0;

        // Example with an 8-byte buffer holding 3 bytes and 20 new bytes: 5 fill and flush the
        // buffer, 8 go straight to the transform, and 7 stay buffered.
        int gapLen = (this.Buffer.Length - this.BufferPosition);
        // Input that exactly fills the gap stays buffered and is flushed by a later call.
        if (inLength > gapLen)
        {
            System.Array.Copy(inbytes, inOff, this.Buffer, this.BufferPosition, gapLen);

            length += this.cryptoAlgorithm.TransformBlock(Buffer, 0, this.Buffer.Length, outBytes, outOff);

            this.BufferPosition  = 0;
            inLength            -= gapLen;
            inOff               += gapLen;
            // Direct blocks are written after the flushed buffer's output.
            outOff              += length;

            int blockLength       = inLength - (inLength % this.Buffer.Length);
            length += this.cryptoAlgorithm.TransformBlock(inbytes, inOff, blockLength, outBytes, outOff);

            inLength -= blockLength;
            inOff    += blockLength;
        }

        if (inLength != 0)
        {
            Array.Copy(inbytes, inOff, this.Buffer, this.BufferPosition, inLength);
            this.BufferPosition += inLength;
        }

        return length;
    }
}
