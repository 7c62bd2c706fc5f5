using Allabex.Core.DomainControllers.Tasks;

namespace Allabex.Budget.Mono2.Addin
{
	/// <summary>
	/// Задачи бюджетного модуля, выполняемые при загрузке сервера приложений.
	/// </summary>
	public class ServerLoadBudgetDomainTasks : IServerLoadDomainTasks
	{
	}
}
