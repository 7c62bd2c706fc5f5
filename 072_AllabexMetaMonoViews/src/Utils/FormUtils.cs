using System;
using Allabex.Core.MonoControls;


namespace Allabex.Meta.MonoViews.Utils
{
	public static class FormUtils
	{
		public static void GetNextControl(this MonoControl formDocument, MonoControl startPoint, MonoKeys keycode)
		{
			if (formDocument == null || startPoint == null)
				return;

			// Only the four arrow keys move focus; Up and Left go backwards, any other key returns
			// at once.
			bool forward;
			if (keycode == MonoKeys.Up || keycode == MonoKeys.Left)
				forward = false;
			else if (keycode == MonoKeys.Down || keycode == MonoKeys.Right)
				forward = true;
			else
				return;

			// Arrow keys are left to the grid when the active control is a grid or a grid's child,
			// and nothing moves while the form has no active control.
			if ((formDocument is MonoForm) 
				&& ((formDocument as MonoForm).ActiveControl == null
					|| (formDocument as MonoForm).ActiveControl is Core.MonoViews.Controls.KSCtrlGrid2
					|| (formDocument as MonoForm).ActiveControl.Parent is Core.MonoViews.Controls.KSCtrlGrid2
					|| (formDocument as MonoForm).ActiveControl.Parent is Core.MonoControls.Grid.MonoGridControl
					|| (formDocument as MonoForm).ActiveControl is Core.MonoControls.Grid.MonoGridControl))
					return;

			// A focused inner part of a text editor is swapped for the editor itself, so the
			// search starts after the whole editor and does not step into its own pieces.
			if (startPoint.Parent is Core.MonoControls.MonoGtkEditors.MonoTextEditor)
				startPoint = startPoint.Parent;

			if (startPoint is Core.MonoControls.MonoGtkEditors.MonoTextEditor)
			{
				Type type = startPoint.GetType();
				System.Reflection.PropertyInfo propertyInfo = type.GetProperty("MultiLine",
					System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance
					| System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.SetField);

				bool multiline = false;
				if (propertyInfo != null)
					multiline = (bool)(propertyInfo.GetValue(startPoint, null));
			}

            // Wraps at either end and takes only tab stops, including nested containers.
            formDocument.SelectNextControl(startPoint, forward, true, true, true);
		}

		public static void GetNextControl(this MonoControl formDocument, MonoKeys keycode)
		{
		}
	}
}
