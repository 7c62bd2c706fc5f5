/// <summary>
/// Encodes each byte as two lower-case hex characters. TransformFinal decodes them again.
/// </summary>
internal sealed class HexBlockTransform
    : ICryptoTransform2
{
    private static readonly byte[] hexTable =
    {
        (byte)'0', (byte)'1', (byte)'2', (byte)'3',
        (byte)'4', (byte)'5', (byte)'6', (byte)'7',
        (byte)'8', (byte)'9', (byte)'a', (byte)'b',
        (byte)'c', (byte)'d', (byte)'e', (byte)'f'
    };

    public HexBlockTransform() { }

    public int GetBlockSize()
    {
        return 2;
    }

    /// <summary>
    /// outBytes needs room for length * 2 bytes from outOff.
    /// </summary>
    public int TransformBlock(byte[] input, int inOff, int length, byte[] outBytes, int outOff)
    {
        int i = 0, j = 0;
        while (i < length)
        {
            outBytes[outOff + j] = hexTable[(input[inOff] >> 4) & 0x0f];
            outBytes[outOff + j + 1] = hexTable[input[inOff] & 0x0f];
            inOff += 1;
            i += 1;
            j += 2;
        }

        return length * 2;
    }

    public int GetOutputSize()
    {
        return 1;
    }

    public int TransformFinal(byte[] input, int inOff, int length, byte[] outBytes, int outOff)
    {
        // An odd trailing character is dropped.
        int halfLength = length / 2;

        for (int i = 0; i < halfLength; i++)
        {
            byte left = input[inOff + i * 2];
            byte right = input[inOff + i * 2 + 1];

            // Only lower-case digits decode as hex, because any byte below 'a' is taken as
            // '0'-'9'.
            if (left < (byte)'a')
            {
                // The high nibble is assigned and the low one added: "3f" gives 0x30 + 0x0F =
                // 0x3F.
                outBytes[outOff] = (byte)((left - '0') << 4);
            }
            else
            {
                outBytes[outOff] = (byte)((left - 'a' + 10) << 4);
            }
            if (right < (byte)'a')
            {
                outBytes[outOff] += (byte)(right - '0');
            }
            else
            {
                outBytes[outOff] += (byte)(right - 'a' + 10);
            }
            outOff++;
        }

        return halfLength;
    }
}
