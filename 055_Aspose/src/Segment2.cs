/*
 * Keeps its own copy of a byte range together with the cipher parameters it came with; GetData
 * returns that internal array itself, not a fresh copy.
 */
using System;
internal sealed class Segment2 : ICipherParameters
{
    private byte[] data;
    private ICipherParameters owner;
    public Segment2(ICipherParameters parameters, byte[] source) : this(parameters, source, 0, source.Length)
    {
    }
    public Segment2(ICipherParameters parameters, byte[] source, int offset, int length)
    {
        this.data = new byte[length];
        this.owner = parameters;
        Array.Copy(source, offset, this.data, 0, length);
    }
    public byte[] GetData()
    {
        return this.data;
    }
    public ICipherParameters GetOwner()
    {
        return this.owner;
    }
}
