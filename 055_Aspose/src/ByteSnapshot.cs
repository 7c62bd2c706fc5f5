/// <summary>
/// Copies a byte range at construction and returns a fresh copy on each read, so neither side's
/// edits leak.
/// </summary>
internal sealed class ByteSnapshot : IByteSource {
    private readonly byte[] bytes;
    public ByteSnapshot(byte[] data) : this(data, 0, data.Length) {
    }
    public ByteSnapshot(byte[] data, int offset, int count) {
        bytes = new byte[count];
        // Throws if offset or count falls outside data.
        System.Array.Copy(data, offset, bytes, 0, count);
    }
    public byte[] CopyBytes() {
        return (byte[])bytes.Clone();
    }
}
