/*
 * Stores a chunk's payload as raw bytes, read using the count from method_1 and written back as
 * is.
 */
using System.IO;

internal sealed class BinaryByteChunk : BinaryChunk
{
    private byte[] data;

    internal BinaryByteChunk(int tag, int length) : base(tag, length)
    {
    }

    internal override void ReadPayload(BinaryReader reader)
    {
        // ReadBytes returns fewer bytes if the stream ends first, so data can be shorter than
        // requested.
        data = reader.ReadBytes(method_1());
    }

    internal override void WritePayload(BinaryWriter writer)
    {
        writer.Write(data);
    }
}
