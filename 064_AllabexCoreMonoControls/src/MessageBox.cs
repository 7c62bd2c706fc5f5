/*
 * Shows a modal GTK dialog with a row of buttons, an icon and a text label, and returns which
 * button was picked as a MonoDialogResult. Every public Show overload fills its missing arguments
 * with fixed defaults and passes them to ShowCore. ShowCore adds buttons whose integer response
 * ids encode the result, packs the icon and text, then blocks in Run until the dialog answers.
 * ResponseTypeToDialogResult turns the returned id back into a MonoDialogResult, so the ids added
 * in ShowCore and the cases in that method must stay in step.
 */
using System.ComponentModel;
using Gtk;

namespace Allabex.Core.MonoControls
{
	public class MessageBox
	{
		/// <summary>
		/// A private constructor means the class is used only through its static Show methods.
		/// </summary>
		private MessageBox()
		{
		}

		/// <summary>
		/// Overloads that leave an argument out use a null owner, an empty caption, the OK button,
		/// no icon, Button1, options 0 and no help button.
		/// </summary>
		public static MonoDialogResult Show(string text)
		{
			return ShowCore((MonoForm)null, text, string.Empty, MonoMessageBoxButtons.OK, MonoMessageBoxIcon.None, MonoMessageBoxDefaultButton.Button1, (MonoMessageBoxOptions)0, false);
		}

		public static MonoDialogResult Show(string text, string caption)
		{
			return ShowCore((MonoForm)null, text, caption, MonoMessageBoxButtons.OK, MonoMessageBoxIcon.None, MonoMessageBoxDefaultButton.Button1, (MonoMessageBoxOptions)0, false);
		}

		public static MonoDialogResult Show(MonoForm owner, string text)
		{
			return ShowCore(owner, text, string.Empty, MonoMessageBoxButtons.OK, MonoMessageBoxIcon.None, MonoMessageBoxDefaultButton.Button1, (MonoMessageBoxOptions)0, false);
		}

		public static MonoDialogResult Show(string text, string caption, MonoMessageBoxButtons buttons)
		{
			return ShowCore((MonoForm)null, text, caption, buttons, MonoMessageBoxIcon.None, MonoMessageBoxDefaultButton.Button1, (MonoMessageBoxOptions)0, false);
		}

		public static MonoDialogResult Show(MonoForm owner, string text, string caption)
		{
			return ShowCore(owner, text, caption, MonoMessageBoxButtons.OK, MonoMessageBoxIcon.None, MonoMessageBoxDefaultButton.Button1, (MonoMessageBoxOptions)0, false);
		}

		public static MonoDialogResult Show(string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon)
		{
			return ShowCore((MonoForm)null, text, caption, buttons, icon, MonoMessageBoxDefaultButton.Button1, (MonoMessageBoxOptions)0, false);
		}

		public static MonoDialogResult Show(MonoForm owner, string text, string caption, MonoMessageBoxButtons buttons)
		{
			return ShowCore(owner, text, caption, buttons, MonoMessageBoxIcon.None, MonoMessageBoxDefaultButton.Button1, (MonoMessageBoxOptions)0, false);
		}

		public static MonoDialogResult Show(string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon, MonoMessageBoxDefaultButton defaultButton)
		{
			return ShowCore((MonoForm)null, text, caption, buttons, icon, defaultButton, (MonoMessageBoxOptions)0, false);
		}

		public static MonoDialogResult Show(MonoForm owner, string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon)
		{
			return ShowCore(owner, text, caption, buttons, icon, MonoMessageBoxDefaultButton.Button1, (MonoMessageBoxOptions)0, false);
		}

		public static MonoDialogResult Show(string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon, MonoMessageBoxDefaultButton defaultButton, MonoMessageBoxOptions options)
		{
			return ShowCore((MonoForm)null, text, caption, buttons, icon, defaultButton, options, false);
		}

		public static MonoDialogResult Show(MonoForm owner, string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon, MonoMessageBoxDefaultButton defaultButton)
		{
			return ShowCore(owner, text, caption, buttons, icon, defaultButton, (MonoMessageBoxOptions)0, false);
		}

		public static MonoDialogResult Show(string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon, MonoMessageBoxDefaultButton defaultButton, MonoMessageBoxOptions options, bool displayHelpButton)
		{
			return ShowCore((MonoForm)null, text, caption, buttons, icon, defaultButton, options, displayHelpButton);
		}

		public static MonoDialogResult Show(MonoForm owner, string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon, MonoMessageBoxDefaultButton defaultButton, MonoMessageBoxOptions options)
		{
			return ShowCore(owner, text, caption, buttons, icon, defaultButton, options, false);
		}

		/// <summary>
		/// Builds, runs and destroys the dialog in one call. The button id is the only link between
		/// a button and the result, so changing an id here without changing
		/// ResponseTypeToDialogResult makes that button report a different result.
		/// </summary>
		private static MonoDialogResult ShowCore(MonoForm owner, string text, string caption, MonoMessageBoxButtons buttons, MonoMessageBoxIcon icon, MonoMessageBoxDefaultButton defaultButton, MonoMessageBoxOptions options, bool showHelp)
		{
			Dialog dialog = new Dialog(caption, null, DialogFlags.Modal);
			// A buttons value that IsEnumValid rejects for the range 0 to 5 raises
			// InvalidEnumArgumentException, so the default branch below is not reached for those
			// values.
			if (!MonoClientUtils.IsEnumValid(buttons, (int)buttons, 0, 5))
			{
				throw new InvalidEnumArgumentException("buttons", (int)buttons, typeof(MonoMessageBoxButtons));
			}
			switch (buttons)
			{
				// Plain OK and any value that passes validation but matches no case both get a
				// single button with id 1, reported as OK.
				case MonoMessageBoxButtons.OK:
				default:
					dialog.AddButton("OK", 1);
					break;
				// Each label is a literal string; only the second argument, the response id,
				// decides the result returned.
				case MonoMessageBoxButtons.OKCancel:
					dialog.AddButton("OK", 1);
					dialog.AddButton("Отмена", 2);
					break;
				case MonoMessageBoxButtons.RetryCancel:
					dialog.AddButton("Повторить", 4);
					dialog.AddButton("Отмена", 2);
					break;
				// Yes and No use ids 6 and 7, which match the Yes and No cases in
				// ResponseTypeToDialogResult.
				case MonoMessageBoxButtons.YesNo:
					dialog.AddButton("Да", 6);
					dialog.AddButton("Нет", 7);
					break;
				case MonoMessageBoxButtons.YesNoCancel:
					dialog.AddButton("Да", 6);
					dialog.AddButton("Нет", 7);
					dialog.AddButton("Отмена", 2);
					break;
				// The third button carries id 5, so choosing it reports Ignore.
				case MonoMessageBoxButtons.AbortRetryIgnore:
					dialog.AddButton("Прервать", 3);
					dialog.AddButton("Повторить", 4);
					dialog.AddButton("Пропустить", 5);
					break;
			}
			Image image;
			// Asterisk and Information both use the DialogInfo stock icon. None, and any value
			// without a case, falls through to Stock.No, so an image is always packed.
			switch (icon)
			{
				case MonoMessageBoxIcon.Asterisk:
					image = new Image(Gtk.Stock.DialogInfo, Gtk.IconSize.Dialog);
					break;
				case MonoMessageBoxIcon.Error:
					image = new Image(Gtk.Stock.DialogError, Gtk.IconSize.Dialog);
					break;
				case MonoMessageBoxIcon.Information:
					image = new Image(Gtk.Stock.DialogInfo, Gtk.IconSize.Dialog);
					break;
				case MonoMessageBoxIcon.Question:
					image = new Image(Gtk.Stock.DialogQuestion, Gtk.IconSize.Dialog);
					break;
				case MonoMessageBoxIcon.Warning:
					image = new Image(Gtk.Stock.DialogWarning, Gtk.IconSize.Dialog);
					break;
				default:
					image = new Image(Gtk.Stock.No, Gtk.IconSize.Dialog);
					break;
			}
			// The icon keeps its natural size while the label is packed to expand and fill, taking
			// any extra width.
			HBox hbox = new HBox(false, 0);
			hbox.PackStart((Widget)image, false, false, 0);
			hbox.PackStart((Widget)new Label(text), true, true, 0);
			dialog.VBox.PackStart((Widget)hbox);
			// ShowAll on the content area makes the new image and label visible; widgets that are
			// never shown would not appear when the dialog runs.
			dialog.VBox.ShowAll();
			// Run blocks until the user presses a button or closes the window, and returns that
			// response id.
			int response = dialog.Run();
			// The dialog is destroyed right after Run, so each call builds a new one and none
			// outlives the call.
			dialog.Destroy();
			return MessageBox.ResponseTypeToDialogResult(response);
		}

		/// <summary>
		/// Maps the ids 1 to 7 used in ShowCore to results.
		/// </summary>
		private static MonoDialogResult ResponseTypeToDialogResult(int value)
		{
			int num = value;
			switch (num)
			{
				case 1:
					return MonoDialogResult.OK;
				case 2:
					return MonoDialogResult.Cancel;
				case 3:
					return MonoDialogResult.Abort;
				case 4:
					return MonoDialogResult.Retry;
				case 5:
					return MonoDialogResult.Ignore;
				case 6:
					return MonoDialogResult.Yes;
				case 7:
					return MonoDialogResult.No;
				// Any other id, such as the negative value GTK returns when the window is closed
				// instead of a button being pressed (ResponseType.DeleteEvent, -4), is reported as
				// No, even when the dialog offered no No button.
				default:
					return MonoDialogResult.No;
			}
		}
	}
}
