using System.IO;

internal sealed class ClientDataRecord : BinaryRecord
{
    private int data;

    internal ClientDataRecord()
        : base(ClientRecordType.ClientData, 0)
    {

    }

    /// <summary>
    /// The record body is one little-endian 32-bit integer, read and written alike.
    /// </summary>
    protected override void ReadRecordData(System.IO.BinaryReader reader)
    {
        data = reader.ReadInt32();
    }

    protected override void WriteRecordData(BinaryWriter writer)
    {
        writer.Write(data);
    }
    internal int GetDataValue()
    {
        return data;
    }
    internal void SetDataValue(int value)
    {
        data = value;
    }
}
