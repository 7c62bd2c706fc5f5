using System;
using System.ComponentModel;
using System.Windows.Forms;

using Allabex.Core.DomainObjects;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Controls;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.Resources;


namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    ///   Форма, обеспечивающая создание базы данных.
    /// </summary>
	public partial class FormCreateBase : Form
	{
		/// <summary>
		/// Help topic key; the constructor turns it into the file name "260102010101.htm".
		/// </summary>
		private const string HELP_ID = "260102010101";

		/// <summary>
		/// Set only after a successful creation, so it stays null after a failure, an exception or
		/// Cancel.
		/// </summary>
		public string NewDbName { get; private set; }

        /// <summary>
        ///   Создает экземпляр класса 
        /// <see cref="FormCreateBase"/>.
        /// </summary>
		public FormCreateBase()
        {
			this.InitializeComponent();
		    HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
		}

        #region Методы

        #region Событийные методы

        /// <summary>
        ///   Обработчик события клика на кнопке выбора пути к файлам базы
        /// данных.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры.</param>
	    private void uteDatabasePath_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            using (var folderDialog = new FormServerFolder(FormServerFolder.Mode.folder))
            {
                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    // The path changes only when the dialog returns OK; otherwise the previous text,
                    // "C:" at first, stays.
                    this.uteDatabasePath.Text = folderDialog.FilePath;
                }
            }
        }

        /// <summary>
        ///   Обработчик события клика на кнопке "Ок".
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Параметры.</param>
        private void ubOK_Click(object sender, EventArgs e)
		{
            // The name and path are read now and passed in this order, which CreatingDb relies on:
            // arguments[0] is the name and arguments[1] is the path.
            m_bgHandler = MTManager.GetBGHandler(
                BGHandlerTypes.Wait,
                this,
                102,
                new BackgroundHelper(
                    CreatingDb,
                    uteDatabaseName.Text,
                    uteDatabasePath.Text
                    ),
                CreatingDbCompleted,
                CreatingDbFailed
                );

            // With no handler, nothing runs and the controls stay enabled.
            if (m_bgHandler == null) return;

		    // Disable the controls only after the null check, so the form is never left disabled.
		    // The returned list lets both callbacks restore these controls.
		    this.m_skipControls = Utils.SetChildsEnabled(this, false);

            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет создание базы данных...");
		}
        
        /// <summary>
        ///   Метод, выполняющий в фоновом режиме создание БД.
        /// </summary>
        /// <param name="bghandler">Интерфейс обработчика.</param>
        /// <param name="result">Переменная для возврата результата.</param>
        /// <param name="arguments">Аргументы.</param>
        /// <returns>
        ///   true, если метод был выполнен без выдачи исключения; иначе - false.
        /// </returns>
        private static bool CreatingDb(
            IBackgroundHandler bghandler, out object result, params object[] arguments)
	    {
	        // Создаем БД.
            result = DBServerOperationsController.CreateDatabase((string)arguments[0], (string)arguments[1]);
	        // Always true; an exception from CreateDatabase leaves by throwing instead. The result
	        // must be a boxed bool because CreatingDbCompleted casts it.
	        return true;
        }
        
        /// <summary>
        ///   Метод вызываемый по окончании выполнения фоновой задачи создания
        /// БД.
        /// </summary>
        /// <param name="sender">Интерфейс обработчика.</param>
        /// <param name="state">Код результата выполнения операции.</param>
        private void CreatingDbCompleted(object sender, CompleteState state)
	    {
	        // Re-enable first so the form is usable again whatever the outcome.
	        Utils.SetChildsEnabled(this, true, this.m_skipControls);

	        // Проверяем результат выполнения.
	        if ((bool)m_bgHandler.Result)
	        {
                NewDbName = this.uteDatabaseName.Text;
	            ChooseBox.Show(
                    "База данных успешно создана.", 
                    "Информация",
                    ChooseBoxButtons.OK, 
                    ChooseIcons.Information);
	            // Setting DialogResult closes a form shown modally; the failure branch closes it
	            // too, with Cancel.
	            this.DialogResult = DialogResult.OK;
	        }
	        else
	        {
                ChooseBox.Show("Ошибка создания базы данных. \r\n", "Ошибка",
	                ChooseBoxButtons.OK, ChooseIcons.Error);
	            this.DialogResult = DialogResult.Cancel;
	        }
	    }

        /// <summary>
        ///   Метод вызываемый в случае, если при выполнении фоновой задачи
        /// создания БД возникло исключение.
        /// </summary>
        /// <param name="sender">Интерфейс обработчика.</param>
        /// <param name="exception">Возникшее исключение.</param>
	    private void CreatingDbFailed(object sender, Exception exception)
        {
            // DialogResult is not set here, so after an exception the form stays open for another
            // try.
            Utils.SetChildsEnabled(this, true, this.m_skipControls);
            Loggers.Main.Error("Ошибка создания БД. ", exception);
            ChooseBox.Show(string.Format("Ошибка создания базы данных. \r\n{0}", exception.Message),
                "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Error);    
        }

        #endregion

        #region Обработчики событий для работы со справочной системой

        #region MouseEvents

        private void FormCreateBase_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        #endregion

        #region KeyboardEvents

        private void FormCreateBase_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }

        #endregion

        #endregion // Обработчики событий для работы со справочной системой

        #endregion

        #region Закрытые поля

        private IBackgroundHandler m_bgHandler;

        private string[] m_skipControls;

        #endregion
    }
}
