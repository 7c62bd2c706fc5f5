/*
 * Carries one optional name as the result of a save.
 */
namespace Allabex.WebNext.Reports.Dto;

public class SaveResultDto
{
    public string? Name { get; set; }
}
