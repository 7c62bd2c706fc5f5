// Stands in for the internal BytesRoad.Net.Ftp.ByteVector: the growing byte buffer of a reply.
namespace BytesRoad.Net.Ftp
{
    internal class ByteVector
    {
        private readonly List<byte> _bytes = new List<byte>();

        internal void Add(byte[] data)
        {
            _bytes.AddRange(data);
        }

        internal void Clear()
        {
            _bytes.Clear();
        }

        internal byte[] Data => _bytes.ToArray();
    }
}
