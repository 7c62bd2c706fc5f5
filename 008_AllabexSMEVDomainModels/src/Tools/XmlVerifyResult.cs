/*
 * Holds the validated text, its schema names and any error messages.
 */
namespace Allabex.SMEV.DomainModels.Tools;

public class XmlVerifyResult
{
    public string[]? XSD { get; set; }
    public string? XmlString { get; set; }
    public List<string>? Errors { get; set; }

    public bool HasErrors => Errors != null && Errors.Count != 0;

    public bool NoErrors => !HasErrors;
}
