namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// A file an exchange protocol made or read: the protocol, the file and where it can be had.
/// </summary>
public class ProtocolResult
{
    public string ProtocolCode { get; set; }

    public string FileName { get; set; }

    /// <summary>
    /// Address (download link or path) of the file.
    /// </summary>
    public string Uri { get; set; }
}
