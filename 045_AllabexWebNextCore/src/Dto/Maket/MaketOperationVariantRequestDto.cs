namespace Allabex.WebNext.Core.Dto.Maket;

/// <summary>
/// An operation on a variant of the layout (maket) search settings of a report: "save" (or
/// "delete") the variant of the name, with its settings.
/// </summary>
public class MaketOperationVariantRequestDto
{
    public string operation { get; set; }

    public string reportCode { get; set; }

    public string variantName { get; set; }

    /// <summary>
    /// The settings of the variant (JSON).
    /// </summary>
    public string data { get; set; }
}
