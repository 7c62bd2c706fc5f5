/*
 * Shows the users of one group in one database in a read-only grid, loaded in the background when
 * the form opens. The constructor stores both names. The Load handler gets a background handler,
 * disables the child controls and starts the query. The completed or failed callback then
 * re-enables the controls and either binds the result or logs and shows the error. The button
 * beside Cancel saves the grid to Excel.
 */
using System;
using System.Windows.Forms;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Infragistics.Win.UltraWinGrid;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    public partial class FormUsersInGroup : Form
    {
        /// <summary>
        /// Assigned in the Load handler; the completion callback reads its Result.
        /// </summary>
        private IBackgroundHandler m_bgHandler;
        /// <summary>
        /// Captured when the controls are disabled and passed back when they are re-enabled in
        /// either callback.
        /// </summary>
        private string[] m_skipControls;

        private const string HELP_ID = "26010201050404";

        private readonly string m_databaseName;
        private readonly string m_groupName;

        public FormUsersInGroup(string databaseName, string groupName)
        {
            InitializeComponent();
            m_databaseName = databaseName;
            m_groupName = groupName;

            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
        }

        private void FormUsersInGroup_Load(object sender, EventArgs e)
        {
            Text = string.Format("Пользователи группы {0}", m_groupName);

            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.Placement, this, 108,
                new BackgroundHelper(GettingGroupUsers),
                GettingGroupUsersCompleted,
                GettingGroupUsersFailed);

            // Without a handler nothing is disabled and nothing loads, so the grid stays empty.
            if (m_bgHandler == null) return;

            m_skipControls = Utils.SetChildsEnabled(this, false);
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных...");
        }

        private bool GettingGroupUsers(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // Always returns true; the lookup's value goes back through the out parameter.
            result = DBServerOperationsController.GetUsersInGroup(m_databaseName, m_groupName);
            return true;
        }

        private void GettingGroupUsersCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            this.ugDictionary.DisplayLayout.GroupByBox.Hidden = true;
            ugDictionary.DataSource = m_bgHandler.Result;
            // These widths index the first three columns, so the result must expose at least
            // three.
            ugDictionary.DisplayLayout.Bands[0].Columns[0].Width = 80;
            ugDictionary.DisplayLayout.Bands[0].Columns[1].Width = 200;
            ugDictionary.DisplayLayout.Bands[0].Columns[2].Width = 400;
            // Every column is made NoEdit, which overrides the designer's EditAndSelectText click
            // action and keeps the grid read-only.
            foreach (UltraGridColumn column in ugDictionary.DisplayLayout.Bands[0].Columns)
                column.CellActivation = Activation.NoEdit;
        }

        private void GettingGroupUsersFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);

            Loggers.Main.Error("Ошибка получения списка групп пользователя. ", exception);
            ChooseBox.Show("Ошибка получения списка групп пользователя. ", "Ошибка",
                ChooseBoxButtons.OK, ChooseIcons.Error);
        }

        private void ubCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ubOK_Click(object sender, EventArgs e)
        {
            Utils.SaveGridToExcel(ugDictionary);
        }

        private void FormUsersInGroup_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        private void FormUsersInGroup_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);
        }
    }
}
