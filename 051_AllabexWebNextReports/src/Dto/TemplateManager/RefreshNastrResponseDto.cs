/*
 * Specializes ProxyStoreResponse with TemplateConvertDto, string and itself as type arguments. Its
 * constructor adds nothing.
 */
using Allabex.Core.WebNext.Models;
using Allabex.Reports.DomainObjects;

namespace Allabex.WebNext.Reports.Dto.TemplateManager;

public class RefreshNastrResponseDto : ProxyStoreResponse<TemplateConvertDto, string, RefreshNastrResponseDto>
{
	public RefreshNastrResponseDto()
	{
	}
}
