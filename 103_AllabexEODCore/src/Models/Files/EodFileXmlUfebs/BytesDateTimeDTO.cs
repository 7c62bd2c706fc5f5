namespace Allabex.EOD.Core.Models.Files.EodFileXmlUfebs;

/// <summary>
/// What a signature of a bank (UFEBS) document is made over: the bytes to sign (Base64) and the
/// signing date and time put into the document.
/// </summary>
public class BytesDateTimeDTO
{
    public string Bytes { get; set; }

    public DateTime DateTime { get; set; }
}
