using Allabex.Core.DomainObjects;

namespace Allabex.EOD.Core.Service.Data;

/// <summary>
/// The signatures the user made of the exported files.
/// </summary>
public class SignedExportFilesResult : IContinueEodArgs
{
    public List<SignedFile> SignedFiles { get; set; } = new();
}
