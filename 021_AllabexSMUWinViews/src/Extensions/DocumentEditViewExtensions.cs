using System.Reflection;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;

namespace Allabex.SMU.WinViews.Extensions
{
	/// <summary>
	/// Класс с методами-расширениями для представления IDocumentEditView.
	/// </summary>
	public static class DocumentEditViewExtensions
	{
		/// <summary>
		/// Метод получить коллекцию линейных контролов
		/// </summary>
		/// <param name="view">Представление-расширяемый объект.</param>
		public static KSControlsCollection GetKSLinearControlsCollection(this IDocumentEditView view)
		{
			System.Type type = view.GetType();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
			// Reads a non-public instance field by name, so renaming that field in the view's type
			// breaks this method at run time only.
			FieldInfo fieldInfo = type.GetField("m_linearControlsCollection", flags);
			if (fieldInfo == null)
			{
				// Thrown when the concrete view type has no such field; fields declared in base
				// types are not searched by Type.GetField with these flags.
				throw new System.Exception(string.Format("Поле \"m_linearControlsCollection\" не найдено в типе {0}", type));
			}

			return (KSControlsCollection)fieldInfo.GetValue(view);
		}
	}
}
