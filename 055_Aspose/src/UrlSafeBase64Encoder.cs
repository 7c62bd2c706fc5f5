/// <summary>
/// A streaming WebSafe Base64 Encoder/Decoder.
/// <p>
/// This just implements a standard Base64 but uses '-' and '_' instead of '+'  and '/'.
/// </p>
/// <p>
/// The padding character is '.'.
/// </p>
/// </summary>
internal sealed class UrlSafeBase64Encoder
    : Base64Codec
{
    public UrlSafeBase64Encoder()
    {
        // Replaces the last two alphabet entries with URL-safe characters.
        encodingTable[encodingTable.Length - 2] = (byte)'-';
        encodingTable[encodingTable.Length - 1] = (byte)'_';
        padding = (byte)'.';
        // Runs after the alphabet edits, so decoding accepts what encoding now writes.
        initialiseDecodingTable();
    }
}
