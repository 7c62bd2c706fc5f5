/*
 * Passes reads and writes through an ICipherTransform when one is set, and straight to the inner
 * stream when it is not. Reads pull blocks from the inner stream, transform them and hand the
 * output out from readBuffer; at end of input the last block goes through GetFinalBlockRange
 * instead. Writes are transformed on each call and written at once. Close must be called to write
 * the final block of the write transform before the inner stream closes. The stream cannot seek or
 * report a length or position.
 */
using System;
using System.IO;

internal sealed class CipherStream : Stream
{
    internal Stream innerStream;
    internal ICipherTransform readCipher;
    internal ICipherTransform writeCipher;
    /// <summary>
    /// Set once the inner stream returns no bytes; after that FillBuffer returns false on every
    /// call.
    /// </summary>
    private bool eof;
    /// <summary>
    /// Transformed bytes not yet handed to callers; readPos is the index of the next one. Null
    /// until the first read.
    /// </summary>
    private byte[] readBuffer;
    private int readPos;

    public CipherStream(Stream stream, ICipherTransform readCipher, ICipherTransform writeCipher)
    {
        this.innerStream = stream;
        if (readCipher != null)
        {
            this.readCipher = readCipher;
            this.readBuffer = null;
        }
        if (writeCipher != null)
        {
            this.writeCipher = writeCipher;
        }
    }

    public ICipherTransform GetReadCipher()
    {
        return this.readCipher;
    }

    public ICipherTransform GetWriteCipher()
    {
        return this.writeCipher;
    }

    public override int ReadByte()
    {
        if (this.readCipher == null)
        {
            return this.innerStream.ReadByte();
        }
        if (this.readBuffer == null || this.readPos >= this.readBuffer.Length)
        {
            if (!this.FillBuffer())
            {
                return -1;
            }
        }
        return this.readBuffer[this.readPos++];
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (this.readCipher == null)
        {
            return this.innerStream.Read(buffer, offset, count);
        }
        int total = 0;
        // Bytes left in readBuffer are used first, and FillBuffer runs only once they are gone.
        // The loop ends when count bytes are copied or no output remains, so fewer than count
        // bytes, or 0, are returned only at end of input.
        while (total < count && (this.readBuffer != null && this.readPos < this.readBuffer.Length || this.FillBuffer()))
        {
            // Example: count 10, total 4, a 16-byte buffer at readPos 12 gives Math.Min(6, 4) = 4
            // bytes.
            int length = Math.Min(count - total, this.readBuffer.Length - this.readPos);
            Array.Copy(this.readBuffer, this.readPos, buffer, offset + total, length);
            this.readPos += length;
            total += length;
        }
        return total;
    }

    private bool FillBuffer()
    {
        if (this.eof)
        {
            return false;
        }
        this.readPos = 0;
        // One block may give no output, so blocks keep being read until one gives bytes or the
        // input ends.
        do
        {
            this.readBuffer = this.ReadAndProcessBlock();
        }
        while (this.readBuffer == null && !this.eof);
        return this.readBuffer != null;
    }

    private byte[] ReadAndProcessBlock()
    {
        int read = 0;
        int count;
        int blockSize = this.readCipher.GetInputBlockSize();
        // A transform that reports an input block size of 0 is fed 256-byte blocks.
        int size = ((blockSize != 0) ? blockSize : 256);
        byte[] block = new byte[size];
        // Keeps reading until the block is full or Read returns 0. Example: size 16 filled by
        // reads of 10 then 6 breaks with count 6, so eof stays false.
        while ((count = this.innerStream.Read(block, read, block.Length - read)) >= 1)
        {
            read += count;
            if (read >= block.Length)
            {
                break;
            }
        }
        // When the last block exactly fills the buffer, eof is found only on the next call, which
        // then passes an empty range (read 0) to GetFinalBlockRange.
        if (count < 1)
        {
            this.eof = true;
        }
        byte[] output = (this.eof ? this.readCipher.GetFinalBlockRange(block, 0, read) : this.readCipher.TransformBlock(block));
        // Empty output is turned into null so that FillBuffer reads another block instead of
        // returning an empty buffer.
        if (output != null && output.Length == 0)
        {
            output = null;
        }
        return output;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        if (this.writeCipher == null)
        {
            this.innerStream.Write(buffer, offset, count);
            return;
        }
        byte[] output = this.writeCipher.TransformRange(buffer, offset, count);
        // Null output means the transform has nothing to emit yet.
        if (output != null)
        {
            this.innerStream.Write(output, 0, output.Length);
        }
    }

    public override void WriteByte(byte value)
    {
        if (this.writeCipher == null)
        {
            this.innerStream.WriteByte(value);
            return;
        }
        byte[] output = this.writeCipher.TransformByte(value);
        if (output != null)
        {
            this.innerStream.Write(output, 0, output.Length);
        }
    }

    public override bool CanRead { get { return innerStream.CanRead && this.readCipher != null; } }

    public override bool CanWrite { get { return innerStream.CanWrite && this.writeCipher != null; } }

    public override bool CanSeek
    {
        get
        {
            return false;
        }
    }

    public sealed override long Length
    {
        get
        {
            throw new NotSupportedException();
        }
    }

    public sealed override long Position
    {
        get
        {
            throw new NotSupportedException();
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public override void Close()
    {
        // The write transform's last output is written and flushed before the inner stream closes;
        // without Close, that tail never reaches the inner stream.
        if (this.writeCipher != null)
        {
            byte[] output = this.writeCipher.GetFinalBlock();
            this.innerStream.Write(output, 0, output.Length);
            this.innerStream.Flush();
        }
        this.innerStream.Close();
    }

    public override void Flush()
    {
        this.innerStream.Flush();
    }

    public sealed override long Seek(long offset, SeekOrigin origin)
    {
        throw new NotSupportedException();
    }

    public sealed override void SetLength(long value)
    {
        throw new NotSupportedException();
    }
}
