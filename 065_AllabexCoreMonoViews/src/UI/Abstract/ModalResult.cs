using Allabex.Core.MonoControls;

namespace Allabex.Core.MonoViews.UI.Abstract
{
	/// <summary>
	/// Результат модального представления: другое имя результата диалога формы
	/// (<see cref="MonoDialogResult"/>), в который он переводится в обе стороны.
	/// </summary>
	public struct ModalResult
	{
		private readonly MonoDialogResult m_dialogResult;

		public ModalResult(MonoDialogResult dialogResult)
		{
			m_dialogResult = dialogResult;
		}

		public MonoDialogResult DialogResult
		{
			get { return m_dialogResult; }
		}

		public static implicit operator ModalResult(MonoDialogResult dialogResult)
		{
			return new ModalResult(dialogResult);
		}

		public static implicit operator MonoDialogResult(ModalResult modalResult)
		{
			return modalResult.m_dialogResult;
		}

		public override string ToString()
		{
			return m_dialogResult.ToString();
		}
	}
}
