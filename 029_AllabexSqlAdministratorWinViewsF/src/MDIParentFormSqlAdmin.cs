namespace Allabex.SqlAdministrator.WinViews.Forms
{
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;

    using Allabex.Core.WinViews.Forms;
	using Infragistics.Win.UltraWinTabbedMdi;
	using Infragistics.Win.UltraWinTabs;
	using Allabex.Core.WinViews.Utils;

    /// <summary>
    /// Главная форма администратора базы данных
    /// </summary>
    public class MDIParentFormSqlAdmin : MDIParentForm
    {
        /// <summary>
        /// Специальный ID для контекстной помощи к текущей форме с нумерацией: 
        /// </summary>
        /// <remarks>
        /// Указанная нумерация - наследуется от нумерации АРМ Реестра защиты прав.
        /// Текущая форма в Реестре протоколов (и соответственно помощи АРМ), соответствовала:
        /// Высш. тех. уровень: АРМ - Администратор базы данных
        /// </remarks>
        private const string HELP_ID = "260101"; 		// Высш. тех. уровень: АРМ - Администратор базы данных

        /// <summary>
        /// Ведущий компонент
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region <<Аспектная конфигурация - I.0>>

        /// <summary>
        /// Освобождение ресурсов
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The components container is created in InitializeComponent; it is disposed only on
            // an explicit Dispose call, not from the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region <<Аспектная конфигурация - I.1 - Часть формы>>
        /// <summary>
        /// Метод Windows - Зарезервирован
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = @"MDIParentFormSqlAdmin";
        }
        #endregion
		
		/// <summary>
		/// KeyPreview is turned on so the form sees F1 before the focused child control handles it.
		/// </summary>
		public MDIParentFormSqlAdmin()
			: base()
        {
            // Вызов обязательный для конструктора.
            InitializeComponent();

            //Устанавливаем заголовок главной формы при запуске
            this.Text = "";

            //Нестандартный значок главной формы
            this.Icon = Allabex.SqlAdministrator.WinViews.Properties.Resources.ks_sql;

            // Для перехватчика клавиатуры
            this.KeyPreview = true;

            // Removing before adding keeps MainFormKeyDown attached only once, so F1 opens help a
            // single time even if this subscription runs again.
            this.KeyDown -= new KeyEventHandler(MainFormKeyDown);
            this.KeyDown += new KeyEventHandler(MainFormKeyDown);
		}
        #region <<События>>

        /// <summary>
        /// Обработка контекстной клавиатуры
        /// </summary>
        /// <param name="sender">Контрол, в котором нажата клавиша</param>
        /// <param name="e">Параметры события</param>
        private void MainFormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // The help id is set on the form just before ShowHelp, so the help opened is
                // always the administrator workplace topic, whichever child control has focus.
                HelpManager.SetShowHelpId(this, HELP_ID);
                HelpManager.ShowHelp(this);
            }
        }

        #endregion

		#region <<Переопределение дочерних событий>>
		
        /// <summary>
        /// event Обработчик события инициализации формы-клиента для кнопки [Закрыть]
        /// </summary>
        /// <param name="sender">Контрол - чей обработчик вызван событием</param>
        /// <param name="e">Параметры события</param>
        protected override void ultraTabbedMdiManager_InitializeTab(object sender, MdiTabEventArgs e)
        {
			// The base handler runs first so the tab gets its shared settings, and the
			// close-button override below is applied last and is not overwritten by them.
			base.ultraTabbedMdiManager_InitializeTab(sender, e);
			
			// Only tabs that hold a FormProperties lose the close button; every other MDI child
			// keeps whatever the base set, so the properties window stays open.
			if (e.Tab.Form is FormProperties)
			{
				// Многажды попытался, но не удалось со стороны "инициализации",
				// "закрыть" кноку "закрытия" у окна, например "Свойства объекта".
				// Сделал скрытие и в этом случае с помощью изменениа способа возбуждения -
				// по событию """Удаление - TabClosed"": на обратный вызов - Show().
				e.Tab.Settings.CloseButtonVisibility = TabCloseButtonVisibility.Never;
			}
        }
		
		#endregion
    }
}
