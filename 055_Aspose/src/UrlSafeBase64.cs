using System;
using System.IO;

/// <remarks>
/// A streaming WebSafe Base64 Encoder/Decoder.
/// <p>
/// This just implements a standard Base64 with '-' and '_' rather
/// than '+' and '/', and '.' as the padding character.
/// </p>
/// </remarks>
internal sealed class UrlSafeBase64
{
    /// <summary>
    /// One encoder instance serves every static method here.
    /// </summary>
    private static readonly IStreamCopier encoder = new UrlSafeBase64Encoder();

    public UrlSafeBase64()
    {
    }

    /// <remarks>
    /// Encode the input data producing a URL safe base 64 encoded byte array.
    /// </remarks>
    /// <returns>A byte array containing the URL safe base 64 encoded data.</returns>
    public static byte[] EncodeToBytes(
        byte[] data)
    {
        MemoryStream bOut = new MemoryStream();

        try
        {
            // An IOException is wrapped in a plain Exception that keeps it as the inner exception.
            encoder.CopyBytesTo(data, 0, data.Length, bOut);
        }
        catch (IOException e)
        {
            throw new Exception("exception encoding URL safe base64 string: " + e.Message, e);
        }

        return bOut.ToArray();
    }

    /// <remarks>
    /// Encode the byte data writing it to the given output stream.
    /// </remarks>
    /// <returns>The number of bytes produced.</returns>
    public static int EncodeToStream(
        byte[]   data,
        Stream   outputStream)
    {
        // Unlike EncodeToBytes, this method lets stream exceptions through unwrapped.
        return encoder.CopyBytesTo(data, 0, data.Length, outputStream);
    }

    /// <remarks>
    /// Decode the URL safe base 64 encoded input data - white space will be ignored.
    /// </remarks>
    /// <returns>A byte array representing the decoded data.</returns>
    public static byte[] DecodeToBytes(
        byte[] data)
    {
        MemoryStream bOut = new MemoryStream();

        try
        {
            // Uses the same wrapping as EncodeToBytes. The result holds only what the decoder
            // wrote.
            encoder.CopyRangeTo(data, 0, data.Length, bOut);
        }
        catch (IOException e)
        {
            throw new Exception("exception decoding URL safe base64 string: " + e.Message, e);
        }

        return bOut.ToArray();
    }

    /// <remarks>
    /// Decode the URL safe base 64 encoded byte data writing it to the given output stream,
    /// whitespace characters will be ignored.
    /// </remarks>
    /// <returns>The number of bytes produced.</returns>
    public static int DecodeToStream(
        byte[] data,
        Stream    outputStream)
    {
        // Returns the decoder's count. Stream exceptions pass through unwrapped.
        return encoder.CopyRangeTo(data, 0, data.Length, outputStream);
    }

    /// <remarks>
    /// decode the URL safe base 64 encoded string data - whitespace will be ignored.
    /// </remarks>
    /// <returns>A byte array representing the decoded data.</returns>
    public static byte[] DecodeStringToBytes(
        string data)
    {
        MemoryStream bOut = new MemoryStream();

        try
        {
            // Uses the same wrapping as DecodeToBytes, for string input.
            encoder.CopyNamedTo(data, bOut);
        }
        catch (IOException e)
        {
            throw new Exception("exception decoding URL safe base64 string: " + e.Message, e);
        }

        return bOut.ToArray();
    }

    /// <remarks>
    /// Decode the URL safe base 64 encoded string data writing it to the given output stream,
    /// whitespace characters will be ignored.
    /// </remarks>
    /// <returns>The number of bytes produced.</returns>
    public static int DecodeStringToStream(
        string     data,
        Stream     outputStream)
    {
        // Like DecodeToStream, this passes exceptions through unwrapped.
        return encoder.CopyNamedTo(data, outputStream);
    }
}
