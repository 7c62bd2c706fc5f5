using Allabex.Core.WebNext.Models;

namespace Allabex.WebNext.Reports.Dto.TemplateManager
{
    /// <summary>
    /// Результат, возвращаемый действиями контроллера Шаблонизатор печатных форм TemplateManagerController.
    /// </summary>
	public class StringResponseDto : ProxyStoreResponse<string, string, StringResponseDto>
    {
    }

    /// <summary>
    /// Респонс бэкапа шаблонов
    /// </summary>
    public class BackUpResponseDto : ProxyStoreResponse<string, BackUpResponseDto>
    {
    }
}
