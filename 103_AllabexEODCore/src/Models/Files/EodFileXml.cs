namespace Allabex.EOD.Core.Models.Files;

/// <summary>
/// An XML document file.
/// </summary>
public class EodFileXml : EodFile
{
}
