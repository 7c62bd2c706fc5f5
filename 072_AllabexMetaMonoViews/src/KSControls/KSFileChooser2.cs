#region Using
using System.IO;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Dialogs;
using Allabex.Core.MonoControls.Shared;
using Allabex.Core.MonoViews;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Core.Views.SystemColors;
using Allabex.Core.ResourceProvider;
#endregion

namespace Allabex.Meta.MonoViews.KSControls
{
	/// <summary>
	/// Контрол типа KSFileChooser
	/// </summary>
	public class KSFileChooser2 : KSTextBox2
	{
		private OpenFileDialog m_openFileDialog;
		private FolderBrowserDialog m_folderBrowserDialog;
		/// <summary>
		/// Начальная директория для выбора файла/папки
		/// </summary>
		public string InitialDirectory { get; set; }

		/// <summary>
		/// При установленном значении данного свойства будет отображаться
		/// выбор папки, а не файла
		/// </summary>
		public bool UseAsFolderChooser { get; set; }

		/// <summary>
		/// Tooltip, который будет показан в случае ввода запрещенного
		/// символа
		/// </summary>
		public MonoToolTipManager UltraToolTipManager { get; set; }

		/// <summary>
		/// Конструктор.
		/// </summary>
		public KSFileChooser2()
		{
		}

		/// <summary>
		/// Метод инициализации контрола.
		/// </summary>
		public override void Initialize()
		{
			// Defaults to showing the new-folder button in folder mode.
			Initialize(true);
		}

		private void Initialize(bool showNewFolderButton)
		{
			base.Initialize();
			AddButtonFileDialog(showNewFolderButton);
		}

		/// <summary>
		/// Метод инициализации контрола.
		/// </summary>
		/// <param name="ultraToolTipManager">Менеджер tooltip'ов</param>
		public void Initialize(MonoToolTipManager ultraToolTipManager)
		{
			Initialize(ultraToolTipManager, true);
		}

		/// <summary>
		/// Метод инициализации контрола.
		/// </summary>
		/// <param name="ultraToolTipManager">Менеджер tooltip'ов</param>
		/// <param name="showNewFolderButton">Показывать ли кнопку создания новой папки при выборе папки</param>
		public void Initialize(MonoToolTipManager ultraToolTipManager, bool showNewFolderButton)
		{
			Initialize(showNewFolderButton);
			// Set after initialization; until then invalid characters are reported through a
			// message box.
			UltraToolTipManager = ultraToolTipManager;
		}
		
		private void AddButtonFileDialog(bool showNewFolderButton)
		{
			m_folderBrowserDialog = new FolderBrowserDialog
			{
				ShowNewFolderButton = showNewFolderButton
			};
			m_openFileDialog =
				new OpenFileDialog
				{
					Filter = "Все файлы (*.*)|*.*"
				};
			// Overwrites any InitialDirectory set before Initialize.
			InitialDirectory = AppUtils.DefaultPath;

			var buttonFile = new MonoEditorButton("file");
			buttonFile.Appearance.Image = ResourceProvider.LoadImage ("open");
			buttonFile.Appearance.ImageHAlign = MonoHAlign.Center;
			buttonFile.Click += buttonFile_Click;
			ButtonsRight.Add(buttonFile);
		}

		private void ShowInvalidCharsTooltip()
		{
			// Lists every forbidden path character, separated by spaces, in the message.
			var message = string.Format("Путь не должен содержать запрещенные символы:\r\n {0}", StringHelper.ToString(PathHelper.PATH_INVALID_CHARS, " "));
			if (UltraToolTipManager != null)
			{
				KSControlMixin.SetTooltipText(this, ControlStatus.InvalidText, message, UltraToolTipManager, string.Empty);
			}
			else
			{
				ChooseBox.ShowError(message);
			}
		}
		protected override void OnKeyPress(MonoKeyPressEventArgs e)
		{
			// Without the file button the control behaves as a plain text box, with no Enter or
			// character checks.
			if (!ButtonsRight.Exists("file"))
			{
				base.OnKeyPress(e);
				return;
			}
			if (e.KeyChar == '\r')
			{
				// Enter opens the dialog instead of being typed, and base.OnKeyPress is not called
				// on this path.
				buttonFile_Click(this, new MonoEditorButtonEventArgs(ButtonsRight["file"], null));
			}
			else
			{
				char[] invalidChars = PathHelper.CheckInvalidPathChars(e.KeyChar.ToString());
				// Each key is checked alone; pasted text does not pass through this check.
				if (invalidChars.Length > 0)
				{
					ShowInvalidCharsTooltip();
					e.Handled = true;
				}
				else
				{
					base.OnKeyPress(e);
				}
			}
		}

		public void ButtonFileClick()
		{
			// Throws if Initialize has not added the "file" button yet.
			buttonFile_Click(this, new MonoEditorButtonEventArgs(ButtonsRight["file"], null));
		}

		private void buttonFile_Click(object sender, MonoEditorButtonEventArgs e)
		{
			var result = MonoDialogResult.None;
			if (UseAsFolderChooser)
			{
				m_folderBrowserDialog.SelectedPath = InitialDirectory;
				result = m_folderBrowserDialog.ShowDialog(CommonUI.MainForm);
				if (result == MonoDialogResult.OK)
				{
					Text = m_folderBrowserDialog.SelectedPath;
					// The next folder dialog opens on the last chosen folder.
					InitialDirectory = m_folderBrowserDialog.SelectedPath;
				}
			}
			else
			{
				m_openFileDialog.InitialDirectory = InitialDirectory;
				result = m_openFileDialog.ShowDialog(CommonUI.MainForm);
				if (result == MonoDialogResult.OK)
				{
					Text = m_openFileDialog.FileName;
					// The chosen file's folder also becomes the app default path for later
					// dialogs.
					InitialDirectory = AppUtils.SetDefaultPath(Path.GetDirectoryName(m_openFileDialog.FileName));
				}
			}

			// Вызов справочника только когда изменились данные и нажали ОК. Иначе происходит зацикливание при
			// получении FormActivated, поэтому я тоже на всякий случай проверку на пустоту добавил, чтоб еще и
			// зацикливания не получилось.
			if (result == MonoDialogResult.OK && !string.IsNullOrEmpty(Text))
			{
				DictionarySelect (Text, true, ControlState.Search);
			}
		}

		public override void AdditionalTune()
		{
			base.AdditionalTune();
			if (Schema == null)
			{
				return;
			}
			if (Schema.Attributes.ContainsKey("filter") && !string.IsNullOrEmpty(Schema.Attributes["filter"]))
			{
				// An empty schema filter keeps the default "all files" filter; this assumes
				// Initialize created the dialog first.
				m_openFileDialog.Filter = Schema.Attributes["filter"];
			}
		}
	}
}
