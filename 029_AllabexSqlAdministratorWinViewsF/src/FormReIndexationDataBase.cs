/*
 * Lets the user mark tables of one database in a grid and reindexes the marked ones in the
 * background. On load, the table list is fetched on a modal background handler while the child
 * controls are disabled; the completion callback re-enables them and binds the DataTable to the
 * grid. The Run button collects the names of marked rows and starts a second background operation
 * that reindexes them one by one, reporting progress to the status bar panel. Both operations
 * share m_bgHandler and m_skipControls, so a disable call must be followed by its matching enable
 * before the next operation starts. Toolbar clicks mark or unmark every row that passes the grid
 * filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Allabex.Core;
using Allabex.Core.DomainControllers;
using Allabex.Core.Exceptions;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.Core.Utils;
using Allabex.Core.WinViews.Utils;
using Allabex.SqlAdministrator.Configuration;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Infragistics.Win.UltraWinGrid;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    public partial class FormReIndexationDataBase : Form
    {
        /// <summary>
        /// Help topic key; the constructor turns it into a topic file name of the form key plus
        /// ".htm".
        /// </summary>
        private const string HELP_ID = "26010201030402";

        #region Поля

        /// <summary>
        /// Filled by GettingData on the background side and read on completion; column 0 is the
        /// mark column and column 1 the table name.
        /// </summary>
        private DataTable m_dataTable;
        private readonly string m_dataBaseName;
        /// <summary>
        /// Reset to false before each run; ReIndexatingCompleted sets it whenever the run did not
        /// end in Success.
        /// </summary>
        private bool m_isReIndexationCanceled;
        #endregion

        #region Фоновая работа
        private IBackgroundHandler m_bgHandler;
        /// <summary>
        /// Number of tables in the current run, used as the divisor that converts a table index
        /// into a percentage.
        /// </summary>
        private int m_progressBase;
        /// <summary>
        /// Result of disabling the child controls, passed back when enabling them again; each
        /// disable overwrites it.
        /// </summary>
        private string[] m_skipControls;
        #endregion

        public FormReIndexationDataBase(string dataBaseName)
        {
            InitializeComponent();
            m_dataBaseName = dataBaseName;
            var customizer = Infragistics.Win.UltraWinGrid.Resources.Customizer;
            // Replaces the grid's filter-row captions and tooltip with Russian text before the
            // grid first shows them.
            customizer.SetCustomizedString("FilterClearButtonToolTip_RowSelector",
                "Нажмите, чтобы очистить все критерии фильтра");
            customizer.SetCustomizedString("RowFilterDropDown_Operator_Contains", "Содержит");
            customizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotContain", "Не содержит");
            customizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotEndWith", "Не заканчивается");
            customizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotMatch", "Не соответствует");
            customizer.SetCustomizedString("RowFilterDropDown_Operator_DoesNotStartWith", "Не начинается");
            customizer.SetCustomizedString("RowFilterDropDown_Operator_EndsWith", "Заканчивается");
            customizer.SetCustomizedString("RowFilterDropDown_Operator_Like", "Равный");
            customizer.SetCustomizedString("RowFilterDropDown_Operator_Match", "Соответствует");
            customizer.SetCustomizedString("RowFilterDropDown_Operator_NotLike", "Не равный");
            customizer.SetCustomizedString("RowFilterDropDown_Operator_StartsWith", "Начинается");
            customizer.SetCustomizedString("RowFilterDropDownEquals", "Равно");
            customizer.SetCustomizedString("RowFilterDropDownGreaterThan", "Больше");
            customizer.SetCustomizedString("RowFilterDropDownGreaterThanOrEqualTo", "Больше или равно");
            customizer.SetCustomizedString("RowFilterDropDownLessThan", "Меньше");
            customizer.SetCustomizedString("RowFilterDropDownLessThanOrEqualTo", "Меньше или равно");
            customizer.SetCustomizedString("RowFilterDropDownLike", "Равный");
            customizer.SetCustomizedString("RowFilterDropDownNotEquals", "Не равно");
            customizer.SetCustomizedString("RowFilterDropDownMatch", "Соответствует регулярному выражению");
            HelpManager.SetShowHelpTopic(this, string.Format("{0}.htm", HELP_ID));
        }

        #region Методы формы

        private void FormReIndexationDataBaseLoad(object sender, EventArgs e)
        {
            // The fetch runs as a modal background operation; success goes to GettingDataCompleted
            // and any failure to GettingDataFailed.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.Modal, this, 109,
                new BackgroundHelper(GettingData), GettingDataCompleted, GettingDataFailed);

            m_skipControls = Utils.SetChildsEnabled(this, false, null);
            // The progress panel stays hidden until a reindex run starts.
            statusBar.Panels[0].Visible = false;
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет получение данных...");
        }

        private bool GettingData(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            // Runs off the UI thread, so it only stores the table and leaves all grid work to the
            // completion callback.
            m_dataTable = DBServerOperationsController.GetDataBaseTable(m_dataBaseName);
            if (m_dataTable == null)
            {
                // A null table becomes an exception, because GettingDataCompleted indexes into
                // m_dataTable without a null check.
                throw new Exception("Не инициализированы данные.");
            }
            result = null;
            return true;
        }

        private void GettingDataCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            m_dataTable.Columns[0].Caption = "M";
            m_dataTable.Columns[1].Caption = "Имя таблицы";
            // The name column is read-only so only the mark column can be edited; the names are
            // what UbRunClick sends to the server.
            m_dataTable.Columns[1].ReadOnly = true;
            ugDataBaseTables.DataSource = m_dataTable;
            // Shows column 0 as a checkbox so marking a table is a single click.
            ugDataBaseTables.DisplayLayout.Bands[0].Columns[0].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
            ugDataBaseTables.DisplayLayout.Bands[0].Columns[1].AutoCompleteMode =
                Infragistics.Win.AutoCompleteMode.None;
        }

        private void GettingDataFailed(object sender, Exception exception)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            Loggers.Main.Error("Ошибка получения таблицы БД. ", exception);
            ChooseBox.Show(String.Format("Ошибка получения данных. {0}", exception.Message), "Ошибка",
                ChooseBoxButtons.Ok, ChooseIcons.Error);
            // The form closes after a failed fetch, since there is no table list to work with.
            Close();
        }

        private void UbRunClick(object sender, EventArgs e)
        {
            // A row counts as marked only when its first cell unboxes to an int equal to 1; its
            // name is read from the second cell's display text.
            List<string> tables = new List<string>();
            foreach (UltraGridRow ugMainRow in ugDataBaseTables.Rows)
            {
                if ((int) ugMainRow.Cells[0].Value == 1)
                {
                    tables.Add(ugMainRow.Cells[1].Text);
                }
            }
            // An empty selection shows a warning and starts nothing.
            if (tables.Count == 0)
            {
                ChooseBox.Show("Нет таблиц для реиндексации. ", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Error);
                return;
            }

            m_isReIndexationCanceled = false;
            m_progressBase = tables.Count;
            statusBar.Panels[0].Visible = true;
            // The bar works in percent, so its maximum is 100 whatever the number of tables.
            statusBar.Panels[0].ProgressBarInfo.Maximum = 100;
            // A new handler replaces the loading one; the table list travels as the single
            // argument, arguments[0] in ReIndexating.
            m_bgHandler = MTManager.GetBGHandler(BGHandlerTypes.Modal, this, 102,
                    new BackgroundHelper(ReIndexating, new object[] {tables}), ReIndexatingCompleted,
                    ReIndexatingProgress, ReIndexatingFailed, CancelPolicy.Deny);
            m_skipControls = Utils.SetChildsEnabled(this, false, null);
            m_bgHandler.ExecuteOperation("Пожалуйста подождите, идет реиндексация баз данных...");
        }

        private bool ReIndexating(IBackgroundHandler bghandler, out object result, params object[] arguments)
        {
            result = null;
            // Cancellation is checked before the first table and again before each next one, so a
            // table already being reindexed is finished first.
            if (bghandler.CancellationPending)
            {
                return false;
            }
            var tables = (List<string>) (arguments[0]);
            for (int i = 0; i < tables.Count; i++)
            {
                if (bghandler.CancellationPending)
                {
                    return false;
                }
                var table = tables[i];
                // Progress is reported before the table is processed, using its zero-based index
                // as the progress value.
                bghandler.ReportProgress(i, table);
                // Tables are reindexed strictly in list order, one server call each.
                DBServerOperationsController.ReIndexationTable(m_dataBaseName, table);
            }
            
            return true;
        }

        private void ReIndexatingCompleted(object sender, CompleteState state)
        {
            Utils.SetChildsEnabled(this, true, m_skipControls);
            statusBar.Panels[0].Visible = false;
            // Any end state other than Success is reported as an interruption, and the flag
            // records it.
            if (m_isReIndexationCanceled || state != CompleteState.Success)
            {
                m_isReIndexationCanceled = true;
                ChooseBox.Show("Переиндексация таблиц прервана !", "Внимание", ChooseBoxButtons.Ok,
                    ChooseIcons.Stop);
                return;
            }
            ChooseBox.Show("Переиндексация таблиц успешно завершена !", "Внимание", ChooseBoxButtons.Ok,
                ChooseIcons.Information);
        }

        private void ReIndexatingProgress(object sender, ProgressChangedEventArgs args)
        {
            // Converts the index into a percentage: with 4 tables, index 2 gives 2*100/4 = 50;
            // integer division drops any remainder, so 3 tables and index 1 give 33.
            statusBar.Panels[0].ProgressBarInfo.Value = args.ProgressPercentage*100/m_progressBase;
        }

        private void ReIndexatingFailed(object sender, Exception exception)
        {
            // Controls are re-enabled and the bar hidden here as well, because a failed run does
            // not pass through ReIndexatingCompleted.
            Utils.SetChildsEnabled(this, true, m_skipControls);
            statusBar.Panels[0].Visible = false;
            Loggers.Main.Error("Ошибка переиндексации. ", exception);
            ChooseBox.Show("Ошибка переиндексации. \r\n" + exception.Message, "Ошибка", ChooseBoxButtons.Ok,
                ChooseIcons.Error);
        }

        private void UltraToolbarsManagerToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            Infragistics.Win.UltraWinToolbars.UltraToolbarsManager bar = (Infragistics.Win.UltraWinToolbars.UltraToolbarsManager)sender;
            string toolKey = e.Tool.Key;
            // The popup menu key marks rows and the button key unmarks them.
            switch (toolKey)
            {
                case "mtSelectAll":
                    SelectAll();
                    break;
                case "btUnSelectAll":
                    UnSelectAll();
                    break;
            }
        }

        private void SelectAll()
        {
            var mColumn = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (mColumn == null)
            {
                return;
            }
            // Only data rows are enumerated, and rows hidden by the filter row are skipped, so
            // marking follows the current filter.
            foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (row.IsFilteredOut)
                {
                    continue;
                }
                row.Cells[mColumn].Value = true;
                // Update commits the cell edit to the bound DataTable row right away.
                row.Update();
            }
        }

        private void UnSelectAll()
        {
            var mColumn = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (mColumn == null)
            {
                return;
            }
            // Mirrors SelectAll with false, again leaving filtered-out rows unchanged.
            foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (row.IsFilteredOut)
                {
                    continue;
                }
                row.Cells[mColumn].Value = false;
                row.Update();
            }
        }

        /// <summary>
        /// Both the title-bar help button and the F1 request open the topic set in the constructor.
        /// </summary>
        private void FormReIndexationDataBase_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            HelpManager.ShowHelp(this);
        }

        private void FormReIndexationDataBase_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpManager.ShowHelp(this);        
        } 
        #endregion
    }
}
