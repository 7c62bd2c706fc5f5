namespace Allabex.Core.Serialization.Json
{
    /// <summary>
    /// Compression of serialized data sent over the wire or stored.
    /// </summary>
    public enum TrafficCompression
    {
        None,
        GZip
    }
}
