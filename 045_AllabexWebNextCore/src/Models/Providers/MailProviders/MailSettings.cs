namespace Allabex.WebNext.Core.Models.Providers.MailProviders;

/// <summary>
/// Limits of the attachments of the internal mail: how many files a letter takes, how large a
/// file may be (bytes; 0 - no limit) and which extensions are allowed (empty - any).
/// </summary>
public class MailSettings
{
    public int MaxFilesCount { get; set; }

    public long MaxFileSize { get; set; }

    public string[] AllowedExtensions { get; set; } = [];
}
