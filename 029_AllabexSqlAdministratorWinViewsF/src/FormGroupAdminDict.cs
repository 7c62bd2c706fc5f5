/*
 * Lets the user pick either one access group or a set of dictionary entries for a database from a
 * grid dialog. On load, the form disables its child controls and fetches a DataTable in the
 * background through BackgroundHandler. The completion callback re-enables the controls, binds the
 * table and shows only the columns for the chosen mode; a failure logs, warns and closes the form.
 * The toolbar commands write true or false into the first grid column on rows not hidden by the
 * filter. OK copies the choice into Uid, Cgroup and GroupName for groups, or into SelectedData for
 * the dictionary, then closes with DialogResult.OK.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using log4net;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Logging;
using Allabex.Core.Multithreading;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.Core.WinViews.Threading;
using Allabex.Core.Utils;

#endregion

namespace Allabex.SqlAdministrator.WinViews.Forms
{
    /// <summary>
    /// Форма выбора группы доступа или элементов справочника
    /// </summary>
    public partial class FormGroupAdminDict : System.Windows.Forms.Form
    {
        #region Fields

        /// <summary>
        /// Database name handed to both controller queries in CreatingGroup.
        /// </summary>
        private readonly string m_dataBaseName;
        /// <summary>
        /// Fixed at construction; selects groups or dictionary in CreatingGroup,
        /// CreatingGroupCompleted and ubOK_Click alike, so the fetch, the column setup and the
        /// result reading always agree.
        /// </summary>
        private readonly bool m_showGroups;
        /// <summary>
        /// Passed only to the dictionary query; group mode ignores it.
        /// </summary>
        private readonly ExtraParams m_exPar;

        /// <summary>
        /// Filled by CreatingGroup in the background and read by CreatingGroupCompleted, which
        /// binds this table instead of the handler's result object.
        /// </summary>
        DataTable m_dataTable;
        /// <summary>
        /// Null when GetBGHandler returns null, in which case no fetch starts and the grid stays
        /// empty.
        /// </summary>
        BackgroundHandler m_initBgHandler;
        /// <summary>
        /// Controls returned by SetChildsEnabled when disabling; passed back when re-enabling so
        /// they are treated differently from the rest.
        /// </summary>
        string[] m_skipControls;

        #endregion

        #region Public Fields

        /// <summary>
        /// Set only by ReadGroupSelection; stays null if the dialog is cancelled, a required column
        /// is missing or no row is active.
        /// </summary>
        private string m_uid;
        public string Uid { get { return m_uid; }}

        /// <summary>
        /// Taken from the "name" cell of the active row.
        /// </summary>
        private string m_cgroup;
        public string Cgroup { get { return m_cgroup; } }

        /// <summary>
        /// Taken from the "note_id" cell of the active row.
        /// </summary>
        private string m_groupName;
        public string GroupName { get { return m_groupName; } }

        /// <summary>
        /// Set only by ReadDictionarySelection; each entry is a pair of link text and a "(code)
        /// name" label.
        /// </summary>
        private string[][] m_selectedData;
        public string[][] SelectedData { get { return m_selectedData; } }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Форма выбора группы доступа или элементов справочника
        /// </summary>
        public FormGroupAdminDict(string dataBaseName, bool showGroups, ExtraParams exPar)
        {
            // Must run before the form's controls are used.
            InitializeComponent();
            m_dataBaseName = dataBaseName;
            m_showGroups = showGroups;

            // Сначала настроим правильную локализацию фильтров
            Infragistics.Shared.ResourceCustomizer resources = Infragistics.Win.UltraWinGrid.Resources.Customizer;

            // The customizer is reached through a static property rather than through this grid,
            // so these strings are not tied to this form instance.
            resources.SetCustomizedString("FilterClearButtonToolTip_RowSelector", "Нажмите, чтобы очистить все критерии фильтра");
            resources.SetCustomizedString("RowFilterDropDown_Operator_Contains", "Содержит");
            resources.SetCustomizedString("RowFilterDropDown_Operator_DoesNotContain", "Не содержит");
            resources.SetCustomizedString("RowFilterDropDown_Operator_DoesNotEndWith", "Не заканчивается");
            resources.SetCustomizedString("RowFilterDropDown_Operator_DoesNotMatch", "Не соответствует");
            resources.SetCustomizedString("RowFilterDropDown_Operator_DoesNotStartWith", "Не начинается");
            resources.SetCustomizedString("RowFilterDropDown_Operator_EndsWith", "Заканчивается");
            resources.SetCustomizedString("RowFilterDropDown_Operator_Like", "Равный");
            resources.SetCustomizedString("RowFilterDropDown_Operator_Match", "Соответствует");
            resources.SetCustomizedString("RowFilterDropDown_Operator_NotLike", "Не равный");
            resources.SetCustomizedString("RowFilterDropDown_Operator_StartsWith", "Начинается");
            resources.SetCustomizedString("RowFilterDropDownEquals", "Равно");
            resources.SetCustomizedString("RowFilterDropDownGreaterThan", "Больше");
            resources.SetCustomizedString("RowFilterDropDownGreaterThanOrEqualTo", "Больше или равно");
            resources.SetCustomizedString("RowFilterDropDownLessThan", "Меньше");
            resources.SetCustomizedString("RowFilterDropDownLessThanOrEqualTo", "Меньше или равно");
            resources.SetCustomizedString("RowFilterDropDownLike", "Равный");
            resources.SetCustomizedString("RowFilterDropDownNotEquals", "Не равно");
            resources.SetCustomizedString("RowFilterDropDownMatch", "Соответствует регулярному выражению");

            // Kept for CreatingGroup, which runs after Load.
            m_exPar = exPar;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Инициализация.
        /// </summary>
        private void FormRepairTable_Load(object sender, EventArgs e)
        {
            // CreatingGroup does the work, CreatingGroupCompleted handles success and
            // OnFailedCommand handles errors.
            m_initBgHandler = BackgroundHandler.GetBGHandler(new BackgroundHelper(CreatingGroup),
                                                             new OnCompletedCommand(CreatingGroupCompleted),
                                                             new OnFailedCommand(OnFailedCommand));
            if (m_initBgHandler == null) return;

            // Children are disabled before the operation starts, so the user cannot press OK on an
            // empty grid while data loads.
            m_skipControls = Utils.SetChildsEnabled(this, false);
            m_initBgHandler.ExecuteOperation("Пожалуйста подождите, идет получение параметров задания...");

        }

        /// <summary>
        /// Фоновое получение списка групп или справочника.
        /// </summary>
        private bool CreatingGroup(IBackgroundHandler bghandler, out object result, object[] arguments)
        {
            // Group mode and dictionary mode use different controller queries; the table shape
            // differs, which is why InitGroups and InitDictionary configure columns separately.
            if (m_showGroups)
            {
                m_dataTable = DBServerOperationsController.GetIxterenAccessGroups(m_dataBaseName);
            }
            else
            {
                m_dataTable = DBServerOperationsController.GetIxterenDictionary(m_dataBaseName, m_exPar);
            }
            // A null table is reported by throwing rather than by returning false; result is left
            // null because the completion handler reads m_dataTable directly.
            if (m_dataTable == null)
                throw new Exception("Не инициализированы данные.");
            result = null;
            return true;
        }

        /// <summary>
        /// Завершение фонового получения данных.
        /// </summary>
        private void CreatingGroupCompleted(object sender, CompleteState completestate)
        {
            // Re-enabling comes first, with the list saved at load.
            Utils.SetChildsEnabled(this, true, m_skipControls);

            ugDataBaseTables.DataSource = m_dataTable;
            // Every column is hidden and made read-only here; InitGroups or InitDictionary then
            // unhides and, for "checked", re-enables only the columns wanted.
            foreach (UltraGridColumn column in ugDataBaseTables.DisplayLayout.Bands[0].Columns)
            {
                column.Hidden = true;
                column.CellActivation = Activation.ActivateOnly;
                column.CellClickAction = CellClickAction.CellSelect;
            }
            if (m_showGroups)
                InitGroups();
            else
                InitDictionary();
        }

        private void OnFailedCommand(object sender, Exception exception)
        {
            // Logs the exception, warns the user, then closes the dialog without a result.
            Loggers.Main.Error("Ошибка получения списка", exception);
            ChooseBox.Show("Ошибка получения списка", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Warning);
            Close();
        }

        /// <summary>
        /// Инициализация колонок группы.
        /// </summary>
        private void InitGroups()
        {
            // Group tables are expected to carry NAME and NOTE_ID columns; only these two become
            // visible.
            UltraGridColumn column = ugDataBaseTables.DisplayLayout.Bands[0].Columns["NAME"];
            column.Width = 200;
            column.Header.Caption = "Наименование";
            column.Hidden = false;

            column = ugDataBaseTables.DisplayLayout.Bands[0].Columns["NOTE_ID"];
            column.Width = 500;
            column.Header.Caption = "Примечание";
            column.Hidden = false;
        }

        /// <summary>
        /// Инициализация колонок справочника
        /// </summary>
        private void InitDictionary()
        {
            // Counts how many of the known columns were found; that count becomes the number of
            // leading visible columns.
            int i = 0;
            foreach (var d in new[]
            {
                new[]{"checked", "М"},
                new[]{"code", "Код"},
                new[]{"name", "Наименование"},
                new[]{"ccorr", "ИНН"}
            })
            {
                // Source names are mapped onto the common "code" and "name" before ordering; the
                // first pass renames them, so later passes and the Contains check below see the
                // new names.
                if (m_dataTable.Columns.Contains("corr_name"))
                {
                    m_dataTable.Columns["corr_name"].ColumnName = "name";
                }
                if (m_dataTable.Columns.Contains("cate"))
                {
                    m_dataTable.Columns["cate"].ColumnName = "code";
                }
                if (m_dataTable.Columns.Contains("ate_name"))
                {
                    m_dataTable.Columns["ate_name"].ColumnName = "name";
                }
                // Each found column moves to position i, so found columns keep the list order.
                // Example: a table with link, checked, cate, ate_name becomes checked, code, name,
                // link with i = 3.
                if (m_dataTable.Columns.Contains(d[0]))
                {
                    m_dataTable.Columns[d[0]].SetOrdinal(i);
                    m_dataTable.Columns[d[0]].Caption = d[1];
                    i++;
                }
            }
            // Commits pending row changes, so the table starts with no pending edits.
            m_dataTable.AcceptChanges();

            // Rebinding through null makes the grid rebuild its columns in the new ordinal order.
            ugDataBaseTables.DataSource = null;
            ugDataBaseTables.DataSource = m_dataTable;
            for (int j = 0; j < ugDataBaseTables.DisplayLayout.Bands[0].Columns.Count; j++)
            {
                // Continuing the example, columns 0 to 2 are shown and link, at index 3, is hidden
                // while still available for ReadDictionarySelection.
                ugDataBaseTables.DisplayLayout.Bands[0].Columns[j].Hidden = j >= i;
            }

            if (ugDataBaseTables.DisplayLayout.Bands[0].Columns.IndexOf("name") > -1)
            {
                ugDataBaseTables.DisplayLayout.Bands[0].Columns["name"].Width = 500;
            }

            // Runs after rebinding, because rebinding rebuilt the column objects.
            SetCheckedColumn();
        }

        /// <summary>
        /// Настраиваем отображение колонки "M".
        /// </summary>
        private void SetCheckedColumn()
        {
            // Group tables have no "checked" column, so nothing is configured in group mode.
            var column = ugDataBaseTables.DisplayLayout.Bands[0].Columns["checked"];
            if (column == null) return;
            column.Style = ColumnStyle.CheckBox;
            column.Width = 20;
            // Only this column is made editable; CreatingGroupCompleted left all others
            // activate-only.
            column.CellClickAction = CellClickAction.Edit;
            column.CellActivation = Activation.AllowEdit;
            column.Header.Caption = "M";           
        }

        private void ultraToolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            UltraToolbarsManager toolbars = (UltraToolbarsManager) sender;
            var key = e.Tool.Key;
            // Both the popup menu key and btSelectAll lead to SelectAll.
            switch (key)
            {
                case "mtSelectAll":
                    SelectAll();
                    break;
                case "btUnSelectAll":
                    UnSelectAll();
                    break;
                case "btSelectInverse":
                    SelectInverse();
                    break;
                case "btSelectAll":
                    SelectAll();
                    break;
                case "btSelectFromBeginToCurrent":
                    SelectFromBeginToCurrent();
                    break;
                case "btSelectFromCurrentToEnd":
                    SelectFromCurrentToEnd();
                    break;
                case "btSelectBetweenSelected":
                    SelectBetweenSelected();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Выделить все
        /// </summary>
        private void SelectAll()
        {
            // The mark commands act on column 0, which InitDictionary makes the "checked" column
            // whenever the table has one.
            var column = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (column == null) return;
            foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                // Rows hidden by the filter row keep their marks.
                if (row.IsFilteredOut) continue;
                row.Cells[column].Value = true;
                // Pushes the cell value into the bound DataRow at once.
                row.Update();
            }
        }

        /// <summary>
        /// Снять выделения
        /// </summary>
        private void UnSelectAll()
        {
            var column = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (column == null) return;
            foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (row.IsFilteredOut) continue;
                row.Cells[column].Value = false;
                row.Update();
            }
        }

        /// <summary>
        /// Инверсия
        /// </summary>
        private void SelectInverse()
        {
            var column = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (column == null) return;
            foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (row.IsFilteredOut) continue;
                // Flips the mark by comparing the stored value with 0, so a 0 becomes true and
                // anything else false.
                row.Cells[column].Value = (int)row.Cells[column].Value == 0;
                row.Update();
            }
        }

        /// <summary>
        /// С начала до текущей строки
        /// </summary>
        private void SelectFromBeginToCurrent()
        {
            var column = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (column == null) return;

            // Without an active row there is no boundary, so nothing changes.
            UltraGridRow lastActiveRow = ugDataBaseTables.ActiveRow;
            if (lastActiveRow == null) return;

            foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (!row.IsFilteredOut)
                {
                    row.Cells[column].Value = true;
                    row.Update();
                }
                // The active row is included. The loop stops right after it, also when it is
                // filtered out.
                if (row == lastActiveRow) break;
            }
        }

        /// <summary>
        /// От текущей до конца
        /// </summary>
        private void SelectFromCurrentToEnd()
        {
            var column = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (column == null) return;

            // Without an active row nothing is marked.
            UltraGridRow lastActiveRow = ugDataBaseTables.ActiveRow;
            if (lastActiveRow == null) return;

            foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                // Marks rows whose Index is at or after the active row's. Example: active index 3
                // marks rows 3, 4 and onward that are not filtered out.
                if (row.IsFilteredOut || row.Index < lastActiveRow.Index) continue;
                row.Cells[column].Value = true;
                row.Update();
            }
        }

        /// <summary>
        /// Между отмеченными
        /// </summary>
        private void SelectBetweenSelected()
        {
            var column = ugDataBaseTables.DisplayLayout.Bands[0].Columns[0];
            if (column == null) return;

            Selected selected = ugDataBaseTables.Selected;
            // Exactly two selected rows are required, and any other count does nothing. Visible
            // rows are marked from the lower selected row's index to the higher's, inclusive.
            if (selected.Rows.Count != 2) return;

            // Orders the two selected rows by Index. Example: indices 7 and 2 give row1 = 2 and
            // row2 = 7, so rows 2 through 7 are marked.
            UltraGridRow row1 = selected.Rows[0].Index <= selected.Rows[1].Index ? selected.Rows[0] : selected.Rows[1];
            UltraGridRow row2 = selected.Rows[0].Index <= selected.Rows[1].Index ? selected.Rows[1] : selected.Rows[0];
            foreach (UltraGridRow row in ugDataBaseTables.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                if (row1.Index > row.Index || row.Index > row2.Index) continue;
                if (row.IsFilteredOut) continue;

                row.Cells[column].Value = true;
                row.Update();
            }
        }

        /// <summary>
        /// Обработчик нажатия кнопки OK на панели кнопок формы.
        /// </summary>
        private void ubOK_Click(object sender, EventArgs e)
        {
            // Reads the choice for the current mode into the public properties before closing.
            if (m_showGroups)
                ReadGroupSelection();
            else
                ReadDictionarySelection();

            Close();
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void ReadGroupSelection()
        {
            // Requires uid, name and note_id; if any is missing, the user is told and Uid, Cgroup
            // and GroupName stay unset.
            if (ugDataBaseTables.DisplayLayout.Bands[0].Columns.IndexOf("uid") < 0 ||
                ugDataBaseTables.DisplayLayout.Bands[0].Columns.IndexOf("name") < 0 ||
                ugDataBaseTables.DisplayLayout.Bands[0].Columns.IndexOf("note_id") < 0)
            {
                Loggers.Main.Error("Отсутствует одна из необходимых колонок");
                ChooseBox.Show("Отсутствует одна из необходимых колонок");
                return;
            }

            UltraGridRow activeRow = ugDataBaseTables.ActiveRow;
            if (activeRow == null) return;

            // The group result comes from the active row only, not from the checkbox marks.
            m_uid = activeRow.Cells["uid"].Text;
            m_cgroup = activeRow.Cells["name"].Text;
            m_groupName = activeRow.Cells["note_id"].Text;
        }

        private void ReadDictionarySelection()
        {
            // ccorr is preferred for the label; code is the fallback when ccorr is absent.
            var fieldName = "ccorr";
            // Each early return leaves SelectedData unset.
            if (ugDataBaseTables.DisplayLayout.Bands[0].Columns.IndexOf("link") < 0)
            {
                Loggers.Main.Error("Отсутствует поле link");
                ChooseBox.Show("Отсутствует поле link", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Warning);
                return;
            }

            if (ugDataBaseTables.DisplayLayout.Bands[0].Columns.IndexOf(fieldName) < 0)
            {
                Loggers.Main.Error(string.Format("Отсутствует поле {0}. Попробуем использовать code", fieldName));
                if (ugDataBaseTables.DisplayLayout.Bands[0].Columns.IndexOf("code") < 0)
                {
                    ChooseBox.Show(string.Format("Отсутствуют поля {0} и code", fieldName), "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Warning);
                    return;
                }
                fieldName = "code";

            }

            if (ugDataBaseTables.DisplayLayout.Bands[0].Columns.IndexOf("name") < 0)
            {
                Loggers.Main.Error("Отсутствует поле name");
                ChooseBox.Show("Отсутствует поле name", "Ошибка", ChooseBoxButtons.OK, ChooseIcons.Warning);
                return;
            }

            var res = new List<string[]>();

            foreach (UltraGridRow row in ugDataBaseTables.DisplayLayout.Rows)
            {
                // Reads a mark as set only when the cell text is exactly "1".
                if (row.Cells["checked"].Text == "1")
                {
                    // Example: link "15", ccorr "7701" and name "Alpha" give the pair ["15",
                    // "(7701) Alpha"].
                    res.Add(new[] { row.Cells["link"].Text, string.Format("({0}) {1}", row.Cells[fieldName].Text, row.Cells["name"].Text)});
                }
            }
            // Zero marked rows yield an empty array rather than null.
            m_selectedData = res.ToArray();
        }

        #endregion
    }
}
