using System;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.ResourceProvider;
using Allabex.Core.WinViews.Abstract;

namespace Allabex.SMU.WinViews.Extensions
{
	public static class FormExtensions
	{
		/// <summary>
		/// Устанавливает значок для формы (метод расширения)
		/// </summary>
		/// <param name="form">собственно, форма. Ну вы в курсе, куда вы её подставляете</param>
		/// <param name="iconName">имя ресурсного файла со значком. Без расширения</param>
		public static void SetIcon(this System.Windows.Forms.Form form, string iconName)
		{
			if (String.IsNullOrEmpty(iconName))
			{
				// An empty name is also rejected, though the exception type names only null.
				throw new ArgumentNullException("iconName");
			}

			Icon icon = ResourceProvider.LoadIconFromImage(iconName);
			form.Icon = icon;

			NestedForm nestedForm = form as NestedForm;
			if (nestedForm != null)
			{
				// A NestedForm is given the icon again through its own Icon member, which may hide
				// Form.Icon.
				nestedForm.Icon = icon;
			}
		}
	}
}
