using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTabs;
using Allabex.Core.DomainControllers;
using Allabex.Core.WinViews.Forms;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews;
using Allabex.SqlAdministrator.WinViews.Forms;
using Allabex.Core.WinViews.Utils;
using System.Windows.Forms;
using properties = Allabex.SqlAdministrator.Properties;
using coreProperties = Allabex.Core.WinViews.Properties;

using Allabex.Core.WinViews;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.SqlAdministrator.Configuration;
using Allabex.Core.Logging;
using System.ComponentModel;
using Allabex.Core;
using Allabex.Core.Utils;

namespace Allabex.SqlAdministrator.Forms
{
    /// <summary>
    /// Main MDI window of the tool. It gives the base form the SqlAdmin login dialog and
    /// controller, and opens context help on F1.
    /// </summary>
    public class MDIParentFormSqlAdmin : MDIParentForm
    {
        // Добавлен идентификатор страницы справки для формы MDIParentFormSqlAdmin
        private const string HELP_ID = "260101";
        
        public MDIParentFormSqlAdmin()
        {
            InitializeComponent();

            Text = "";
            WinViews.WinViews.MainForm = this;
            this.Icon = properties.Resources.ks_sql;

            // The form sees key presses before the focused child control does, so F1 reaches
            // MainFormKeyDown from anywhere in the window.
            KeyPreview = true;

            //назначает подписку на запуск справки по клавишам "F1" (Инициализация должн БЫТь единожды при добавлении формы для записи)
            this.KeyDown -= new KeyEventHandler(this.MainFormKeyDown);
            // Removing the handler before adding it leaves exactly one subscription, so one F1
            // press opens help only once.
            this.KeyDown += new KeyEventHandler(this.MainFormKeyDown);
        }

        protected override void ultraTabbedMdiManager_InitializeTab(object sender, MdiTabEventArgs e)
        {
            base.ultraTabbedMdiManager_InitializeTab(sender, e);
            // Only property forms get a close button, and only on the selected tab. Other tabs
            // keep the base settings.
            if (e.Tab.Form is FormProperties)
                e.Tab.Settings.CloseButtonVisibility = TabCloseButtonVisibility.WhenSelected;
        }

        protected override FormLogin CreateFormLogin()
        {
            return new FormLoginSqlAdmin(AppUpdate);
        }

        protected override LoginController CreateLoginController()
        {
            return ModelProvider.ResolveModel<SqlAdminLoginController>();
        }

        #region Components
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "MDIParentFormSqlAdmin";
        }

        #endregion
        #endregion

        #region Help

        /// <summary>
        /// Обработчик нажатий на кнопки
        /// </summary>
        /// <param name="sender">объект, призвавший событие</param>
        /// <param name="e">аргументы события</param>
        private void MainFormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // The page id is set before every show, so F1 always opens page HELP_ID for this
                // window.
                HelpManager.SetShowHelpId(this, HELP_ID);
                HelpManager.ShowHelp(this);
            }
        }
        #endregion
    }
}
