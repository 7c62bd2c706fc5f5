/*
 * Wraps an array of TemplateDto objects as one request.
 */
namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    public class TMDeleteRequestDto
    {
        public TemplateDto[] templates { get; set; }
    }
}
