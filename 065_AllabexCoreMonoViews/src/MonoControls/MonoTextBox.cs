using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// Однострочное поле ввода текста (пароль - через PasswordChar).
	/// </summary>
	public class MonoTextBox : MonoTextEditor
	{
		public MonoTextBox()
		{
			Name = "MonoTextBox";
		}
	}
}
