/// <summary>
/// Holds the packet stream's method_4 result, cast to KeyFlagsPacket.
/// </summary>
internal sealed class SignatureReader : GeometryBase
{
    private readonly KeyFlagsPacket _patten;

    public SignatureReader(PacketInputStream input)
    {
        this._patten = (KeyFlagsPacket)input.method_4();
    }
}
