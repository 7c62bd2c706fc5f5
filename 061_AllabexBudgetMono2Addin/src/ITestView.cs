using Allabex.Core.Views.UI.Abstract;

namespace Allabex.Budget.Mono2.Addin
{
	/// <summary>
	/// Тестовое представление (образцы элементов управления) - главное окно тестового приложения.
	/// </summary>
	public interface ITestView : IBaseView
	{
	}
}
