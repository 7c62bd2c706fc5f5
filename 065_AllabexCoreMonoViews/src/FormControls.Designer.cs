using System.ComponentModel;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;

namespace Allabex.Core.MonoViews
{
	partial class FormControls
	{
		/// <summary>
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private MonoCheckEditor ultraCheckEditor1;

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
