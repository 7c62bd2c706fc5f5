/*
 * Specializes ProxyStoreResponse with TemplateShablonDto, string and itself. Its constructor adds
 * nothing.
 */
using Allabex.Core.WebNext.Models;
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto.TemplateManager;

public class ImportResponseDto : ProxyStoreResponse<TemplateShablonDto, string, ImportResponseDto>
{
    public ImportResponseDto() { }
}
