using Allabex.Core.DomainControllers.Tasks;

namespace Allabex.Budget.Mono2.Addin
{
	/// <summary>
	/// Проверка работоспособности модулей бюджетного приложения.
	/// </summary>
	public class ADAppEnvironmentChecher : IAppEnvironmentChecher
	{
	}
}
