using System;
using Allabex.Core.Logging;

namespace Allabex.Core.Utils
{
    /// <summary>
    /// Asks the user: shows a message with a set of buttons in the dialog of the user interface
    /// given to <see cref="InitChooseBox"/> and tells which button was pressed. With no user
    /// interface (a service, a test) the message goes to the log and the default button is taken.
    /// </summary>
    public static class ChooseBox
    {
        private static IChooseBox s_chooseBox;

        /// <summary>
        /// Sets the dialog the messages are shown in.
        /// </summary>
        public static void InitChooseBox(IChooseBox chooseBox)
        {
            s_chooseBox = chooseBox;
        }

        /// <summary>
        /// Sets the dialog the messages are shown in (the same as <see cref="InitChooseBox"/>).
        /// </summary>
        public static void Init(IChooseBox chooseBox)
        {
            InitChooseBox(chooseBox);
        }

        public static ChooseBoxDialogResult Show(string text)
        {
            return Show(text, "", ChooseBoxButtons.OK, ChooseIcons.Information);
        }

        public static ChooseBoxDialogResult Show(string text, string caption)
        {
            return Show(text, caption, ChooseBoxButtons.OK, ChooseIcons.Information);
        }

        public static ChooseBoxDialogResult Show(string text, ChooseBoxButtons buttons, ChooseIcons icon)
        {
            return Show(text, "", buttons, icon);
        }

        public static ChooseBoxDialogResult Show(string text, string caption, ChooseBoxButtons buttons)
        {
            return Show(text, caption, buttons, ChooseIcons.Information);
        }

        public static ChooseBoxDialogResult Show(string text, string caption, ChooseBoxButtons buttons, ChooseIcons icon)
        {
            return Show(text, caption, buttons, icon, ChooseBoxDefaultButton.Button1);
        }

        public static ChooseBoxDialogResult Show(string text, string caption, ChooseBoxButtons buttons, ChooseIcons icon, ChooseBoxDefaultButton defaultButton)
        {
            ChooseBoxDialogResult[] results;
            string captions;
            switch (buttons)
            {
                case ChooseBoxButtons.OKCancel:
                    results = new[] { ChooseBoxDialogResult.Ok, ChooseBoxDialogResult.Cancel };
                    captions = "ОК;Отмена";
                    break;
                case ChooseBoxButtons.YesNo:
                    results = new[] { ChooseBoxDialogResult.Yes, ChooseBoxDialogResult.No };
                    captions = "Да;Нет";
                    break;
                case ChooseBoxButtons.YesNoCancel:
                    results = new[] { ChooseBoxDialogResult.Yes, ChooseBoxDialogResult.No, ChooseBoxDialogResult.Cancel };
                    captions = "Да;Нет;Отмена";
                    break;
                case ChooseBoxButtons.YesAndCancel:
                    results = new[] { ChooseBoxDialogResult.Yes, ChooseBoxDialogResult.Cancel };
                    captions = "Да;Отмена";
                    break;
                case ChooseBoxButtons.Close:
                    results = new[] { ChooseBoxDialogResult.Close };
                    captions = "Закрыть";
                    break;
                default:
                    results = new[] { ChooseBoxDialogResult.Ok };
                    captions = "ОК";
                    break;
            }

            var defaultIndex = Math.Min((int)defaultButton, results.Length - 1);
            int index;
            if (s_chooseBox == null)
            {
                Loggers.Main.Info(string.Format("{0}: {1} [{2}]", caption, text, results[defaultIndex]));
                index = defaultIndex;
            }
            else
            {
                // The dialog numbers its buttons from 1.
                index = s_chooseBox.Show(text, caption, icon, captions, defaultIndex + 1) - 1;
            }

            // A dialog closed without a button answers like its last button (Cancel, No, Close).
            if (index < 0 || index >= results.Length)
                return results.Length > 1 ? results[results.Length - 1] : results[0];
            return results[index];
        }

        /// <summary>
        /// Shows the message with an OK button and the icon.
        /// </summary>
        public static ChooseBoxDialogResult Show(string text, string caption, ChooseIcons icon)
        {
            return Show(text, caption, ChooseBoxButtons.OK, icon);
        }

        /// <summary>
        /// Shows the message with the buttons named in <paramref name="buttons"/> (separated by
        /// ';'); returns the number of the button pressed as the chooser gives it (the default
        /// button when there is no chooser).
        /// </summary>
        public static int Show(string text, string caption, ChooseIcons icon, string buttons, int defaultButton)
        {
            if (s_chooseBox == null)
            {
                Loggers.Main.Info(string.Format("{0}: {1} [{2}]", caption, text, defaultButton));
                return defaultButton;
            }
            return s_chooseBox.Show(text, caption, icon, buttons, defaultButton);
        }

        /// <summary>
        /// Shows the message with the buttons named in <paramref name="buttons"/> (separated by
        /// ';'), the first the default; returns the number of the button pressed.
        /// </summary>
        public static int Show(string text, string caption, ChooseIcons icon, string buttons)
        {
            return Show(text, caption, icon, buttons, 1);
        }

        /// <summary>
        /// Shows an error message.
        /// </summary>
        public static void ShowError(string text, string caption)
        {
            Show(text, caption, ChooseBoxButtons.OK, ChooseIcons.Error);
        }

        /// <summary>
        /// Shows an error message under the caption "Ошибка".
        /// </summary>
        public static void ShowError(string text)
        {
            ShowError(text, "Ошибка");
        }

        /// <summary>
        /// Asks the user as <see cref="Show(string, string, ChooseBoxButtons, ChooseIcons)"/> does, for an async caller.
        /// </summary>
        public static System.Threading.Tasks.Task<ChooseBoxDialogResult> ShowAsync(string text, string caption = null, ChooseBoxButtons buttons = ChooseBoxButtons.OK,
            ChooseIcons icon = ChooseIcons.Information, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            token.ThrowIfCancellationRequested();
            return System.Threading.Tasks.Task.FromResult(Show(text, caption, buttons, icon));
        }
    }
}
