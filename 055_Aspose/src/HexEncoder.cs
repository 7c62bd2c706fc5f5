using System;
using System.IO;

/// <remarks>Converts to and from hex encoding</remarks>
internal sealed class HexEncoder
    : IStreamCopier
{
    /// <summary>
    /// Lower-case digits, so encoded output is always lower-case.
    /// </summary>
    private static readonly byte[] encodingTable =
    {
        (byte)'0', (byte)'1', (byte)'2', (byte)'3', (byte)'4', (byte)'5', (byte)'6', (byte)'7',
        (byte)'8', (byte)'9', (byte)'a', (byte)'b', (byte)'c', (byte)'d', (byte)'e', (byte)'f'
    };

    /*
    * set up the decoding table.
    */
    internal static readonly byte[] DecodeTable = new byte[128];

    /// <summary>
    /// Maps each hex character back to its nibble value. Characters not set here stay 0.
    /// </summary>
    static HexEncoder()
    {
        for (int i = 0; i < encodingTable.Length; i++)
        {
            DecodeTable[encodingTable[i]] = (byte)i;
        }

        // Upper-case digits decode to the same values, so either case is accepted.
        DecodeTable['A'] = DecodeTable['a'];
        DecodeTable['B'] = DecodeTable['b'];
        DecodeTable['C'] = DecodeTable['c'];
        DecodeTable['D'] = DecodeTable['d'];
        DecodeTable['E'] = DecodeTable['e'];
        DecodeTable['F'] = DecodeTable['f'];
    }

    /// <remarks>Creates a new instance of this class</remarks>
    public HexEncoder()
    {
    }

    /// <remarks>
    /// Encode the input data producing a Hex output stream.
    /// </remarks>
    /// <param name="data">The byte array to encode.</param>
    /// <param name="off">The index of the first byte to encode.</param>
    /// <param name="length">The number of bytes to encode.</param>
    /// <param name="outputStream">The stream for the encode operation to write to.</param>
    /// <returns>The number of bytes written.</returns>
    /// <exception cref="IOException">If the outputs stream write a problem.</exception>
    /// <exception cref="ObjectDisposedException">If the underlying Stream has been closed.</exception>
    public int CopyBytesTo(
        byte[]      data,
        int         off,
        int         length,
        Stream      outputStream)
    {
        // Each byte becomes two characters, high nibble first: 0x4F gives "4f", hence length * 2.
        for (int i = off; i < (off + length); i++)
        {
            int v = data[i];
            outputStream.WriteByte(encodingTable[(v >> 4)]);
            outputStream.WriteByte(encodingTable[(v & 0xf)]);
        }

        return length * 2;
    }

    private bool ignore(
        char c)
    {
        // Only these four characters count as whitespace when decoding.
        return (c == '\n' || c =='\r' || c == '\t' || c == ' ');
    }

    /// <remarks>
    /// Decode the hex encoded byte data writing it to the given output stream,
    /// whitespace characters will be ignored.
    /// </remarks>
    /// <param name="data">The byte array to decode.</param>
    /// <param name="off">The index of the first byte to decode.</param>
    /// <param name="length">The number of bytes to decode.</param>
    /// <param name="outputStream">The stream for the decode operation to write to.</param>
    /// <returns>The number of bytes written.</returns>
    /// <exception cref="IOException">If the outputs stream write a problem.</exception>
    /// <exception cref="ObjectDisposedException">If the underlying Stream has been closed.</exception>
    public int CopyRangeTo(
        byte[]      data,
        int         off,
        int         length,
        Stream      outputStream)
    {
        int outLen = 0;
        int end = off + length;

        // Trailing whitespace is trimmed first, so the last character of the loop is a digit.
        while (end > off)
        {
            if (!ignore((char)data[end - 1]))
            {
                break;
            }

            end--;
        }

        int i = off;
        // Digits are read in pairs and whitespace is allowed between them. The input must hold an
        // even number of hex digits, all ASCII, since the table has 128 entries.
        while (i < end)
        {
            while (i < end && ignore((char)data[i]))
            {
                i++;
            }

            byte b1 = DecodeTable[data[i++]];

            while (i < end && ignore((char)data[i]))
            {
                i++;
            }

            byte b2 = DecodeTable[data[i++]];

            // For example, "4 f" decodes to 0x4F.
            outputStream.WriteByte((byte)((b1 << 4) | b2));

            outLen++;
        }

        return outLen;
    }

    /// <remarks>
    /// Decode the hex encoded string data, writing it to the given output stream,
    /// whitespace characters will be ignored.
    /// </remarks>
    /// <param name="data">The string to decode.</param>
    /// <param name="outputStream">The stream for the decode operation to write its output to.</param>
    /// <returns>The number of bytes produced.</returns>
    /// <exception cref="IOException">If the outputs stream write a problem, or there is invalid data in the string..</exception>
    /// <exception cref="ObjectDisposedException">If the underlying Stream has been closed.</exception>
    public int CopyNamedTo(
        string      data,
        Stream      outputStream)
    {
        int length = 0;

        int end = data.Length;
        // Uses the same trimming and pairing as CopyRangeTo, applied to string characters.
        while (end > 0)
        {
            if (!ignore(data[end - 1]))
            {
                break;
            }

            end--;
        }

        int i = 0;
        while (i < end)
        {
            while (i < end && ignore(data[i]))
            {
                i++;
            }

            byte b1 = DecodeTable[data[i++]];

            while (i < end && ignore(data[i]))
            {
                i++;
            }

            byte b2 = DecodeTable[data[i++]];

            outputStream.WriteByte((byte)((b1 << 4) | b2));

            length++;
        }

        return length;
    }
}
