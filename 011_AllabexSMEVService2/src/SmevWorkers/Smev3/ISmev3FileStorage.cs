/*
 * Abstracts the FTP or S3 store used for SMEV 3 attachments. Outgoing attachments are uploaded as
 * a batch, and one stored attachment at a time is downloaded to a destination path.
 */
using Allabex.SMEV.WS.Smev3.Wrapper;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3;

public enum Smev3FileStorageType
{
    FTP, S3
}

public interface ISmev3FileStorage
{
    /// <summary>
    /// Tells callers which of the two store kinds backs this instance.
    /// </summary>
    Smev3FileStorageType FileStorageType { get; }
    Task PutAttachmentsAsync(IEnumerable<Smev3SendAttachment> attachments,
                             CancellationToken ct);
    Task<GetAttachmentResult> GetAttachmentAsync(int linkUp,
                                                 Smev3FSAttachment fsAttachment,
                                                 string destPath,
                                                 CancellationToken ct);
}
