using Allabex.Core.DomainControllers.Tasks;

namespace Allabex.Budget.Mono2.Addin
{
	/// <summary>
	/// Проверка целостности БД бюджетного приложения.
	/// </summary>
	public class ADDataIntegrityChecher : IDataIntegrityChecher
	{
	}
}
