/*
 * Specializes ProxyStoreResponse with DeleteTemplateDto, string and itself as type arguments. Its
 * constructor adds nothing.
 */
using Allabex.Core.WebNext.Models;
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto.TemplateManager;

public class DeleteTemplateResponseDto : ProxyStoreResponse<DeleteTemplateDto, string, DeleteTemplateResponseDto>
{
    public DeleteTemplateResponseDto()
    {
    }
}
