/*
 * Shows a dictionary as a grid where the user picks one row or ticks several, and returns the
 * choice through the dictionary arguments when the form closes. Draw stores the view state and
 * copies the open and close codes from the document settings into the arguments. ConfigureGrid
 * binds the data, sets the buttons for empty data, sets up the columns, restores saved ticks and
 * subscribes the grid handlers. The tick and double-click handlers keep the m_checkedRows counter,
 * the OK button, the status panels and the on-check task in step. On closing, handlers are removed
 * and PrepareDictionaryArgumentsForCallback writes the selection back. The grid, grid control and
 * buttons return null here and are supplied by subclasses through overrides.
 */
namespace Allabex.Meta.MonoViews.UI
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Text;

    using Allabex.Core.Data;
    using Allabex.Core.DomainObjects;
    using Allabex.Core.DomainObjects.OutcomeIdentifiers;
    using Allabex.Core.DomainObjects.Settings;
    using Allabex.Core.Identifiers;
    using Allabex.Core.MonoControls;
    using Allabex.Core.MonoControls.Grid;
    using Allabex.Core.MonoControls.Misc;
    using Allabex.Core.MonoControls.MonoGtkStatusBar;
    using Allabex.Core.MonoViews.Controls;
    using Allabex.Core.MonoViews.Utils;
    using Allabex.Core.ResourceProvider;
    using Allabex.Core.Tasks;
    using Allabex.Core.Utils;
    using Allabex.Core.Views;
    using Allabex.Core.Views.Events;
    using Allabex.Core.Views.ViewStates;
    using Allabex.Meta.DomainObjects;
    using Allabex.Meta.DomainObjects.OutcomeIdentifiers;
    using Allabex.Meta.Views;
    using Allabex.Meta.Views.Objects;
    using Allabex.Meta.Views.ViewStates;

    using MetaGridUtils = Allabex.Meta.MonoViews.Utils.GridUtils;


    /// <summary>
    /// Базовый класс для представления справочника.
    /// </summary>
    public class BaseDictionaryView : BaseDocumentEditView, IGridForm
    {
        #region Fields & Properties
        /// <summary>
        /// Имя основной панели статуса.
        /// </summary>
        protected const string STATUS_PANEL = "MainStatusPanel";

        /// <summary>
        /// Панель статуса балкера отмеченных записей.
        /// </summary>
        protected const string CHECKED_RECORDS_STATUS_PANEL = "CheckedRecords";

        /// <summary>
        /// Панель статуса - предупреждения(картинка).
        /// </summary>
        protected const string CAUTION_STATUS_PANEL_1 = "WarningPanel_1";

        /// <summary>
        /// Панель статуса - предупреждения(текст сообщения).
        /// </summary>
        protected const string CAUTION_STATUS_PANEL_2 = "WarningPanel_2";

        /// <summary>
        /// Требуется ли загружать грид на отображение.
        /// </summary>
        protected bool m_showForm;

        /// <summary>
        /// Скрыть сообщение.
        /// </summary>
        protected bool m_hideAlertMessage;

        /// <summary>
        /// Количество записей в гриде.
        /// </summary>
        protected int m_rowsCount;

        /// <summary>
        /// Колонка, отвечающая за "CHECKED" выбор в гриде.
        /// </summary>
        protected string m_checkedColumn;

        /// <summary>
        /// Количество отмеченных записей.
        /// </summary>
        protected int m_checkedRows;

        /// <summary>
        /// Параметры справочника.
        /// </summary>
        protected DictionaryArguments m_dictionaryArguments;

        /// <summary>
        /// Состояние окна справочника.
        /// </summary>
        protected MacrosViewState m_viewState;

        /// <summary>
        /// "Предупреждающая"(указывает, что данные пришли из кеша, например) иконка.
        /// </summary>
        private MonoPictureBox m_warningPic;

        /// <summary>
        /// Фильтр данных.
        /// </summary>
        protected string m_dataFilter = string.Empty;

        /// <summary>
        /// Возвращает "виртуальный" контрол грида.
        /// </summary>
        protected virtual MonoGridControl UltraGrid {
            // Returns null here, so a subclass must override it: SubscribeUIEvents,
            // UnsubscribeUIEvents and the double-click handler throw while it is null, and the
            // grid methods dereference it.
            get { return null; }
        }

        /// <summary>
        /// Возвращает "виртуальный" контрол KSCtrlGrid.
        /// </summary>
        public virtual KSCtrlGrid2 KSCtrlGrid {
            // Returns null here; LoadProfile and SaveProfile throw while it stays null, and
            // BindData and the tick handlers read its MonoGrid.
            get { return null; }
        }

        /// <summary>
        /// Возвращает кнопку OK.
        /// </summary>
        protected virtual MonoButton ButtonOK {
            // Returns null here; SetOKButtonState throws while it is null, and ConfigureGrid and
            // PrepareButtons set its text, state and dialog result.
            get { return null; }
        }

        /// <summary>
        /// Возвращает кнопку Отмена.
        /// </summary>
        protected virtual MonoButton ButtonCancel {
            // Returns null here; ConfigureGrid and PrepareButtons relabel or hide it without a
            // null check.
            get { return null; }
        }

        /// <summary>
        /// Информация о справочнике (схема и настройки документа).
        /// </summary>
        public new DocumentOutcomeInfo OutcomeInfo {
            // The getter casts the base value, so it throws if the base holds a non-null info of
            // another type.
            get { return (DocumentOutcomeInfo)base.OutcomeInfo; }
            set { base.OutcomeInfo = value; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Отметка строк грида.
        /// </summary>
        /// <param name="mode">Отметить все | очистить все.</param>
        public void CheckGrid(CheckingMode mode)
        {
            // Passes the subclass grid to GridUtils; ConfigureGrid uses ClearAll here before it
            // ticks the saved links again.
            GridUtils.CheckGrid(UltraGrid, mode);
        }

        /// <summary>
        /// Установка заголовка справочника.
        /// </summary>
        /// <param name="caption">Заголовок.</param>
        public override void SetCaption(string caption)
        {
            // Routes the call through Invoke, which then runs SetCaptionInvoke with the caption.
            Invoke(new Action<string>(SetCaptionInvoke), caption);
        }

        /// <summary>
        /// Установка заголовка справочника.
        /// </summary>
        /// <param name="caption">Заголовок.</param>
        public void SetCaptionInvoke(string caption)
        {
            this.Caption = caption;
        }

        /// <summary>
        /// Метод, отображающий справочник.
        /// </summary>
        /// <param name="viewState">Состояние.</param>
        public override void Draw(IViewState viewState)
        {
            // The cast throws if the state is not a MacrosViewState. The state and its arguments
            // are kept in fields that the later grid, profile and closing methods read.
            m_viewState = (MacrosViewState)viewState;
            m_dictionaryArguments = m_viewState.DictionaryArguments;

            // The codes are copied only when both the settings and the arguments exist; otherwise
            // the arguments keep the codes they already had.
            if (this.OutcomeInfo.DocumentSettings != null && m_dictionaryArguments != null) {
                m_dictionaryArguments.DictionaryOpenCode = this.OutcomeInfo.DocumentSettings.OpenCode;
                m_dictionaryArguments.DictionaryCloseCode = this.OutcomeInfo.DocumentSettings.CloseCode;
                m_dictionaryArguments.DictionaryCloseCodeUnique = this.OutcomeInfo.DocumentSettings.CloseCodeUnique;
            }

            // The codes are set before base.Draw runs, so any code it reaches reads the updated
            // arguments.
            base.Draw(viewState);
        }
        #endregion

        #region Grid
        /// <summary>
        /// Настраивает грид.
        /// </summary>
        protected virtual void ConfigureGrid()
        {
            GridUtils.Configure(UltraGrid);

            // BindData sets m_rowsCount, which the empty-data check below reads, so it must run
            // before that check.
            BindData();

            // Records the ticks present in the freshly bound data before any saved ticks are
            // restored. The key column is the unique close code when one is set and UseCloseCode
            // is false, otherwise the close code: unique "ID" with UseCloseCode false gives "ID";
            // with UseCloseCode true it gives DictionaryCloseCode.
            m_dictionaryArguments.OriginallyCheckedLinks = GridUtils.GetCheckedLinks(
                UltraGrid,
                (!string.IsNullOrEmpty(m_dictionaryArguments.DictionaryCloseCodeUnique) && !m_dictionaryArguments.UseCloseCode) ?
                    m_dictionaryArguments.DictionaryCloseCodeUnique :
                    m_dictionaryArguments.DictionaryCloseCode,
                false
                );

            // With no rows the method shows the empty-data text, sets the buttons and returns
            // early. It skips subscribing handlers, setting up columns, restoring ticks and
            // counting them.
            if (m_rowsCount == 0) {
                KSCtrlGrid.ShowNullText(m_viewState.DictionaryArguments.AlternativeEmptyDataMessage);
                // With an alternative message, OK is labelled "Да" and gets no dialog result, so
                // clicking it runs InitRefresh instead of closing the form; Cancel becomes "Нет".
                if (!string.IsNullOrEmpty(m_viewState.DictionaryArguments.AlternativeEmptyDataMessage)) {
                    ButtonOK.Text = "Да";
                    ButtonOK.DialogResult = MonoDialogResult.None;
                    ButtonOK.Click += this.InitRefresh;

                    ButtonCancel.Text = "Нет";
                }
                else {
                    // Without a message, OK keeps its usual label but is disabled, and the refresh
                    // handler is removed.
                    ButtonOK.Text = "OK";
                    ButtonOK.Enabled = false;
                    ButtonOK.DialogResult = MonoDialogResult.OK;
                    ButtonOK.Click -= this.InitRefresh;

                    ButtonCancel.Text = "Отмена";
                }

                // The message is used once: clearing it means the next pass after a reload falls
                // into the plain branch unless the message is set again.
                m_viewState.DictionaryArguments.AlternativeEmptyDataMessage = string.Empty;

                return;
            }
            else {
                // When rows exist, the buttons return to OK/Отмена only if no alternative message
                // is pending. Because the empty branch clears the message, a reload that now
                // returns rows restores the normal buttons and removes the InitRefresh handler.
                KSCtrlGrid.HideNullText();

                if (string.IsNullOrEmpty(m_viewState.DictionaryArguments.AlternativeEmptyDataMessage)) {
                    ButtonOK.Text = "OK";
                    ButtonOK.Enabled = true;
                    ButtonOK.DialogResult = MonoDialogResult.OK;
                    ButtonOK.Click -= this.InitRefresh;

                    ButtonCancel.Text = "Отмена";
                }
            }

            // Handlers are subscribed only on this non-empty path; repeated calls keep a single
            // subscription.
            SubscribeUIEvents();

            // A schema drives the column setup. SetColumnProperties returns the key of the tick
            // column and receives whether selection is single.
            if (this.OutcomeInfo.DocumentSchema != null) {
                MetaGridUtils.SetColumnsPropertiesBySchema(UltraGrid, this.OutcomeInfo.DocumentSchema);
                m_checkedColumn = GridUtils.SetColumnProperties(UltraGrid, m_viewState.Selection == Selection.Single, true);
            }
            else if (m_viewState.VisibleFields != null || m_viewState.ColumnsScheme != null) {
                // Without a schema, a column whose caption is "CHECKED" in any letter case becomes
                // the tick column and its caption gets the "~CHK_" prefix. If several columns
                // match, the last one wins.
                foreach (MonoGridColumn column in UltraGrid.Columns) {
                    if ("CHECKED".Equals(column.Header.Caption, StringComparison.OrdinalIgnoreCase)) {
                        m_checkedColumn = column.Key;
                        column.Header.Caption = "~CHK_" + column.Header.Caption;
                    }
                }

                // The multi-band column scheme is applied only when no visible fields are listed
                // and the scheme has at least one entry.
                if ((m_viewState.VisibleFields == null || m_viewState.VisibleFields.Count == 0) && m_viewState.ColumnsScheme != null && m_viewState.ColumnsScheme.Count > 0) {
                    MetaGridUtils.SetColumnPropertiesMultiBand(UltraGrid, false, true, m_viewState.ColumnsScheme);
                }
            }

            // Ticks are restored only for multiple selection and only after a tick column was
            // found.
            if (m_viewState.Selection != Selection.Single) {
                if (!string.IsNullOrEmpty(m_checkedColumn)) {
                    // Saved links clear the grid first, then tick the rows whose key matches.
                    // CloseCodeUser takes priority; otherwise the same unique-or-close choice as
                    // above is made, with the condition written in the opposite order.
                    if (m_viewState.CheckedLinks != null) {
                        CheckGrid(CheckingMode.ClearAll);
                        if (!string.IsNullOrEmpty(m_dictionaryArguments.CloseCodeUser)) {
                            GridUtils.SetCheckedRows(UltraGrid, m_checkedColumn, m_dictionaryArguments.CloseCodeUser, m_viewState.CheckedLinks.ToArray());
                        }
                        else {
                            GridUtils.SetCheckedRows(UltraGrid, m_checkedColumn, (!m_dictionaryArguments.UseCloseCode && !string.IsNullOrEmpty(m_dictionaryArguments.DictionaryCloseCodeUnique)) ? m_dictionaryArguments.DictionaryCloseCodeUnique : m_dictionaryArguments.DictionaryCloseCode, m_viewState.CheckedLinks.ToArray());
                        }
                    }
                    else if (this.OutcomeInfo.DocumentSchema != null && !string.IsNullOrEmpty(m_dictionaryArguments.DictionaryCloseCode) && !m_dictionaryArguments.IsReportMode) {
                        // Without saved links, with a schema and a close code and outside report
                        // mode, the arguments take the links that are ticked in the data, keyed by
                        // the settings' close code.
                        m_dictionaryArguments.CheckedLinks = GridUtils.GetCheckedLinks(UltraGrid, this.OutcomeInfo.DocumentSettings.CloseCode);
                    }

                    GridUtils.CorrectGridData(UltraGrid, m_checkedColumn);
                }
            }

            // The tick count is rebuilt from the grid here; after this the handlers only change it
            // by one per change.
            m_checkedRows = GridUtils.GetCheckedRows(UltraGrid, m_checkedColumn, false).Count;

            // The OK state uses the fresh count before the grid is painted.
            SetOKButtonState();
            GridUtils.PaintGrid(UltraGrid);
        }

        /// <summary>
        /// Заново загружает данные в грид.
        /// </summary>
        /// <param name="sender">Инициатор события.</param>
        /// <param name="e">Аргементы события.</param>
        private void InitRefresh(object sender, EventArgs e)
        {
            // Обновление кеша справочника
            var merger = new IdentifierMerger(
                (i1, i2) => {
                    ((DictionaryIdentifier)i1).ObjectCode = m_viewState.DictionaryArguments.AlternativeDictionaryCode;
                });

            // Asks for a reload of the same outcome. The merger writes AlternativeDictionaryCode
            // into the first identifier, which it casts to DictionaryIdentifier, and it ignores
            // the second identifier.
            FireViewEvent(new ReloadingViewEventArgs(OutcomeInfo, null, merger));
        }

        /// <summary>
        /// Привязать данные к гриду.
        /// </summary>
        protected void BindData()
        {
            // Times the binding for the debug line at the end.
            Stopwatch sw = Stopwatch.StartNew();
            DataView view;
            // Prefers the filtered view that a DocumentSelectOutcomeInfo already holds. Otherwise
            // the full table of the outcome is wrapped in a new DataView, and that cast throws if
            // the outcome is not relational.
            if (this.OutcomeInfo is DocumentSelectOutcomeInfo && ((DocumentSelectOutcomeInfo)this.OutcomeInfo).FilteredDataView != null) {
                view = ((DocumentSelectOutcomeInfo)this.OutcomeInfo).FilteredDataView;
            }
            else {
                view = new DataView(((RelationalOutcome)this.OutcomeInfo.Outcome).ToDataTable());
            }

            // The old data source is cleared before the new view is bound.
            KSCtrlGrid.MonoGrid.DataSource = null;
            KSCtrlGrid.DataBind(view);
            // The count is taken from the view, so a filtered view gives the filtered row count
            // shown in the status bar.
            m_rowsCount = view.Count;

            Debug.WriteLine("Биндинг данных: " + sw.ElapsedMilliseconds + " мс");
        }

        /// <summary>
        /// Загрузка профиля.
        /// </summary>
        protected override void LoadProfile()
        {
            if (KSCtrlGrid == null) {
                throw new Exception("Необходимо указать KSCtrlGrid");
            }

            // The key is the schema code, or the dictionary name when there is no schema, plus "s"
            // for single or "m" for multiple selection. For example schema code "CUR" with
            // multiple selection gives "CUR_m", and name "Banks" with single selection gives
            // "Banks_s".
            KSCtrlGrid.ProfileKey = string.Format("{0}_{1}", (this.OutcomeInfo.DocumentSchema != null) ? this.OutcomeInfo.DocumentSchema.ObjectCode : m_dictionaryArguments.DictionaryName, (m_viewState.Selection == Selection.Single) ? "s" : "m");

            // Only the hidden-column settings are restored from the grid profile.
            KSCtrlGrid.LoadProfile(GridSettingsMask.ColumnHidden);

            // Single selection adds a second profile tied to the calling control: the key gets the
            // control schema code and its document schema code appended. For example "CUR_s" +
            // "Ctl" + "Doc" gives "CUR_sCtlDoc".
            if (m_viewState.Selection == Selection.Single && m_dictionaryArguments != null) {
                StringBuilder sb = new StringBuilder(KSCtrlGrid.ProfileKey);
                if (m_dictionaryArguments.ControlSchema != null) {
                    sb.Append(m_dictionaryArguments.ControlSchema.ObjectCode);

                    if (m_dictionaryArguments.ControlSchema.DocumentSchema != null) {
                        sb.Append(((DocumentSchemaOutcome2)m_dictionaryArguments.ControlSchema.DocumentSchema).ObjectCode);
                    }
                }

                if (this.OutcomeInfo.Outcome is RelationalOutcome && ((RelationalOutcome)this.OutcomeInfo.Outcome).Data != null && ((RelationalOutcome)this.OutcomeInfo.Outcome).Data.Tables.Count > 0) {
                    // The unique close code is used only when it is set, exists as a column in the
                    // outcome table and UseCloseCode is false. Otherwise the close code is used.
                    // Unlike ConfigureGrid, this also checks that the column exists.
                    string closeCode = (!string.IsNullOrEmpty(m_dictionaryArguments.DictionaryCloseCodeUnique) && (/*DO NOT USE m_dictionaryArguments.DictionaryData*/((RelationalOutcome)this.OutcomeInfo.Outcome).ToDataTable().Columns.IndexOf(m_dictionaryArguments.DictionaryCloseCodeUnique) >= 0) && (!m_dictionaryArguments.UseCloseCode))
                        ? m_dictionaryArguments.DictionaryCloseCodeUnique
                        : m_dictionaryArguments.DictionaryCloseCode;

                    // Runs only when the outcome is relational and holds at least one table.
                    DictionaryUtils.LoadProfile(KSCtrlGrid.MonoGrid, sb.ToString(), closeCode);
                }
            }

            // The base profile loads after the grid profiles.
            base.LoadProfile();
        }

        /// <summary>
        /// Сохранение профиля.
        /// </summary>
        protected override void SaveProfile()
        {
            if (KSCtrlGrid == null) {
                throw new Exception("Необходимо указать KSCtrlGrid");
            }

            // Saving mirrors LoadProfile with the same key and close code, so what is saved here
            // is read back there; a change to either method must be made in both.
            KSCtrlGrid.SaveProfile();

            if (m_viewState.Selection == Selection.Single && m_dictionaryArguments != null) {
                StringBuilder sb = new StringBuilder(KSCtrlGrid.ProfileKey);
                if (m_dictionaryArguments.ControlSchema != null) {
                    sb.Append(m_dictionaryArguments.ControlSchema.ObjectCode);

                    if (m_dictionaryArguments.ControlSchema.DocumentSchema != null) {
                        sb.Append(((DocumentSchemaOutcome2)m_dictionaryArguments.ControlSchema.DocumentSchema).ObjectCode);
                    }
                }

                if (this.OutcomeInfo.Outcome is RelationalOutcome && ((RelationalOutcome)this.OutcomeInfo.Outcome).Data != null && ((RelationalOutcome)this.OutcomeInfo.Outcome).Data.Tables.Count > 0) {
                    string closeCode = (!string.IsNullOrEmpty(m_dictionaryArguments.DictionaryCloseCodeUnique) && (/*DO NOT USE m_dictionaryArguments.DictionaryData*/((RelationalOutcome)this.OutcomeInfo.Outcome).ToDataTable().Columns.IndexOf(m_dictionaryArguments.DictionaryCloseCodeUnique) >= 0) && (!m_dictionaryArguments.UseCloseCode))
                        ? m_dictionaryArguments.DictionaryCloseCodeUnique
                        : m_dictionaryArguments.DictionaryCloseCode;

                    DictionaryUtils.SaveProfile(KSCtrlGrid.MonoGrid, sb.ToString(), closeCode);
                }
            }

            base.SaveProfile();
        }

        /// <summary>
        /// Подписка обработчиков событий ui-плагинов.
        /// </summary>
        protected void SubscribeUIEvents()
        {
            if (UltraGrid == null) {
                throw new Exception("Необходимо указать грид");
            }

            // Tick handlers are attached only for multiple selection. Removing each one before
            // adding it keeps a single subscription across repeated ConfigureGrid calls. The
            // GridUtils events are reached through the type, so they can fire for other grids too,
            // which is why the handlers compare sender with KSCtrlGrid.MonoGrid.
            if (m_viewState.Selection != Selection.Single) {
                GridUtils.CellChecked -= this.UltraGrid_CellChange;
                GridUtils.CellChecked += this.UltraGrid_CellChange;

                GridUtils.BatchCellCheckFinished -= this.BatchCellCheckFinished;
                GridUtils.BatchCellCheckFinished += this.BatchCellCheckFinished;

                // A box ticked by the user changes the cell through the grid, not through GridUtils.
                UltraGrid.CellChange -= this.UltraGrid_CellChange;
                UltraGrid.CellChange += this.UltraGrid_CellChange;
            }

            // The double-click and key handlers are attached in every selection mode.
            UltraGrid.DoubleClickRow -= this.Grid_DoubleClickRow;
            UltraGrid.DoubleClickRow += this.Grid_DoubleClickRow;
            UltraGrid.KeyDown -= UltraGrid_KeyDown;
            UltraGrid.KeyDown += UltraGrid_KeyDown;
        }

        /// <summary>
        /// Обработчик нажатия Ctrl+Home / Ctrl+End в гриде.
        /// </summary>
        /// <param name="sender">Инициатор события.</param>
        /// <param name="e">Аргементы события.</param>
        private void UltraGrid_KeyDown(object sender, MonoKeyEventArgs e)
        {
            // Keys other than Home and End are not handled and pass through to the grid.
            if ((e.KeyCode == MonoKeys.End) || (e.KeyCode == MonoKeys.Home))
            {
                // Ctrl+End moves to the last row and Ctrl+Home moves to row 0. The active column
                // is kept so the cell cursor stays in the same column.
                if (e.Control && UltraGrid.Rows.Count != 0)
                {
                    string colKey = string.Empty;
                    if (UltraGrid.ActiveCell != null)
                    {
                        colKey = UltraGrid.ActiveCell.Column.Key;
                    }

                    if (e.KeyCode == MonoKeys.Home && e.Control)
                    {
                        UltraGrid.ActiveRow = UltraGrid.Rows[0];
                    }
                    else if (e.KeyCode == MonoKeys.End && e.Control)
                    {
                        UltraGrid.ActiveRow = UltraGrid.Rows[UltraGrid.Rows.Count - 1];
                    }

                    if (!string.IsNullOrEmpty(colKey))
                    {
                        // The cell in the remembered column of the new row becomes active; when no
                        // cell was active, only the row moves.
                        UltraGrid.ActiveCell = UltraGrid.ActiveRow.Cells[colKey];
                    }

                    // Marks the key as handled so the grid does not process Ctrl+Home or Ctrl+End
                    // itself.
                    e.Handled = true;
                }

            }
        }

        /// <summary>
        /// Отмена подписки обработчиков событий ui-плагинов.
        /// </summary>
        protected virtual void UnsubscribeUIEvents()
        {
            if (UltraGrid == null) {
                throw new Exception("Необходимо указать грид");
            }

            // All five handlers are removed, including the tick handlers that were attached only
            // for multiple selection.
            GridUtils.CellChecked -= this.UltraGrid_CellChange;
            GridUtils.BatchCellCheckFinished -= this.BatchCellCheckFinished;
            UltraGrid.CellChange -= this.UltraGrid_CellChange;
            UltraGrid.DoubleClickRow -= this.Grid_DoubleClickRow;
            UltraGrid.KeyDown -= UltraGrid_KeyDown;
        }

        /// <summary>
        /// Подготовить аргументы справочника для колбэка.
        /// </summary>
        protected virtual void PrepareDictionaryArgumentsForCallback()
        {
            // Any result other than OK cancels the next plugins and leaves both selection lists
            // null.
            m_dictionaryArguments.CancelNextPlugins = !(DialogResult == MonoDialogResult.OK);

            m_dictionaryArguments.SelectedRecords = m_dictionaryArguments.CancelNextPlugins ? null : GetSelectedRecords();
            m_dictionaryArguments.SelectedRows = m_dictionaryArguments.CancelNextPlugins ? null : GetSelectedRows();

            if (this.OutcomeInfo != null && this.OutcomeInfo.Outcome is RelationalOutcome) {
                // The full outcome data is handed back. The active row index is stored only when a
                // row is active; otherwise PriorSelectedRecordIndex keeps its previous value.
                m_dictionaryArguments.DictionaryData = ((RelationalOutcome)this.OutcomeInfo.Outcome).Data;
                if ((UltraGrid.ActiveRow != null) && (UltraGrid.ActiveRow.Index >= 0)) {
                    m_dictionaryArguments.PriorSelectedRecordIndex = UltraGrid.ActiveRow.Index;
                }
            }
        }

        /// <summary>
        /// Получить выделенные записи (изменяющихся значений) до закрытия
        /// </summary>
        /// <returns>Выделенные записи (изменяющихся значений</returns>
        private List<DataRow> GetSelectedRows()
        {
            List<DataRow> result = new List<DataRow>();
            // Single selection returns the active row, or the first row when none is active; an
            // empty grid gives an empty list.
            if (m_viewState.Selection == Selection.Single) {
                if (UltraGrid.ActiveRow != null && UltraGrid.ActiveRow.Index >= 0) {
                    result.Add(GridUtils.GetDataRow(UltraGrid.ActiveRow));
                }
                else if (UltraGrid.Rows.Count != 0) {
                    result.Add(GridUtils.GetDataRow(UltraGrid.Rows[0]));
                }

                return result;
            }

            // Multiple selection returns the ticked data rows, walking child rows recursively only
            // for MultiRecurse.
            result.AddRange(GridUtils.GetCheckedDataRows(UltraGrid, m_checkedColumn, (m_viewState.Selection == Selection.MultiRecurse)));
            return result;
        }

        /// <summary>
        /// Обработчик события - двойной клик строки.
        /// </summary>
        /// <param name="sender">Инициатор события.</param>
        /// <param name="e">Аргементы события.</param>
        private void Grid_DoubleClickRow(object sender, MonoDoubleClickRowEventArgs e)
        {
            if (UltraGrid == null) {
                throw new Exception("Необходимо указать грид");
            }

            MonoGridRow row = e.Row;
            // The clicked row becomes active before the data-row check, so a non-data row is still
            // activated.
            UltraGrid.ActiveRow = row;

            if (!row.IsDataRow) {
                return;
            }

            // In single selection a double click confirms the choice: the form closes with OK, and
            // closing builds the result from the active row.
            if (m_viewState.Selection == Selection.Single) {
                DialogResult = MonoDialogResult.OK;
                Close();
                return;
            }

            // In multiple selection an empty cell becomes 1. Otherwise the value is replaced by
            // the result of comparing it with 1: 1 becomes false and 0 becomes true, which
            // Convert.ToInt32 then reads as 0 and 1. The counter follows the new value. Without a
            // tick column the click does nothing more.
            if (!string.IsNullOrEmpty(m_checkedColumn)) {
                if (string.IsNullOrEmpty(row.Cells[m_checkedColumn].Value.ToString())) {
                    row.Cells[m_checkedColumn].Value = 1;
                }
                else {
                    row.Cells[m_checkedColumn].Value = Convert.ToInt32(row.Cells[m_checkedColumn].Value) != 1;
                }
                if(Convert.ToInt32(row.Cells[m_checkedColumn].Value) == 1) {
                    m_checkedRows++;
                }
                else {
                    m_checkedRows--;
                }
            }
            else {
                return;
            }

            // A double click refreshes only the ticked-count panel, not the row count or the
            // warning panels.
            SetOKButtonState();
            SetCheckedStatusBar();
            ExecuteOnCheckTask();            
        }

        /// <summary>
        /// Выполняет задачу, назначенную на отметку записи.
        /// </summary>
        private void ExecuteOnCheckTask()
        {
            // Runs the task named in the arguments with the active row's link keyed by the close
            // code, the selected records and the view key; with no task name nothing runs.
            if (m_viewState != null && m_dictionaryArguments != null && !string.IsNullOrEmpty(m_dictionaryArguments.OnCheckTaskName)) {
                TaskProvider.Tasks[m_dictionaryArguments.OnCheckTaskName].Execute(GridUtils.GetActiveLink(UltraGrid, m_dictionaryArguments.DictionaryCloseCode), GetSelectedRecords(), m_viewState.Key);
            }
        }

        /// <summary>
        /// Событие окончания массового отмечания записей.
        /// </summary>
        /// <param name="sender">Грид.</param>
        private void BatchCellCheckFinished(object sender)
        {
            // Batch ends reported for other grids are ignored.
            if (sender != KSCtrlGrid.MonoGrid) {
                return;
            }

            SetOKButtonState();
            // The counter is not recomputed here; the panels show the value the per-cell handler
            // has built up.
            SetStatusbar();

            // Выполнение задачи
            ExecuteOnCheckTask();
        }

        /// <summary>
        /// Обработчик события - Отметка записи грида.
        /// </summary>
        /// <param name="sender">Инициатор события.</param>
        /// <param name="e">Аргементы события.</param>
        private void UltraGrid_CellChange(object sender, MonoCellEventArgs e)
        {
            // The grid reports the change of any of its cells; only its box column is counted.
            if (sender != KSCtrlGrid.MonoGrid || e.Cell.Column.Key != m_checkedColumn) {
                return;
            }

            // Values of 1 add to the counter and 0 subtracts; any other value leaves it unchanged
            // but still refreshes the button, panels and task.
            if (Convert.ToInt32(e.Cell.Value) == 1) {
                m_checkedRows++;
            }
            else if (Convert.ToInt32(e.Cell.Value) == 0) {
                m_checkedRows--;
            }

            SetOKButtonState();
            SetStatusbar();

            // Выполнение задачи
            ExecuteOnCheckTask();
        }

        /// <summary>
        /// Заполняет панели статуса: количество записей, отобранные записи, предупреждения.
        /// </summary>
        protected void SetStatusbar()
        {
            // The main panel is created on first use and reused afterwards.
            MonoStatusPanel panel = GetStatusPanel(STATUS_PANEL);

            if (panel == null) {
                panel = AddStatusPanel(STATUS_PANEL, MonoPanelStyle.Text);
                panel.WrapText = MonoDefaultableBoolean.True;
                panel.SizingMode = MonoPanelSizingMode.Grow;
            }

            // Shows the row count from the last BindData.
            panel.Text = string.Format("Количество записей: {0}", m_rowsCount);

            SetCheckedStatusBar();
            SetWarningStatusPanel();
        }

        /// <summary>
        /// Заполняет данными панель с информацией об активных записях грида.
        /// </summary>
        protected void SetCheckedStatusBar()
        {
            // The ticked-count panel exists only for multiple selection with a tick column. On
            // creation the main panel switches to automatic sizing so that both panels share the
            // bar.
            if ((m_viewState != null) && (m_viewState.Selection != Selection.Single) && (!string.IsNullOrEmpty(m_checkedColumn))) {
                MonoStatusPanel panel = GetStatusPanel(CHECKED_RECORDS_STATUS_PANEL);

                if (panel == null) {
                    panel = AddStatusPanel(CHECKED_RECORDS_STATUS_PANEL, MonoPanelStyle.Text);
                    panel.WrapText = MonoDefaultableBoolean.True;
                    panel.SizingMode = MonoPanelSizingMode.Grow;

                    MonoStatusPanel mainPanel = GetStatusPanel(STATUS_PANEL);
                    if (mainPanel != null) {
                        mainPanel.SizingMode = MonoPanelSizingMode.Automatic;
                    }
                }

                panel.Text = string.Format("Отобрано: {0}", m_checkedRows);
            }
        }

        /// <summary>
        /// Заполняет данными панель с информацией о состоянии данных.
        /// </summary>
        private void SetWarningStatusPanel()
        {
            // Only DocumentSelectOutcomeInfo carries the server-update flag, so other infos get no
            // warning panels.
            if (!(this.OutcomeInfo is DocumentSelectOutcomeInfo)) {
                return;
            }

            // Data not updated from the server adds the picture and message panels once; if the
            // picture panel already exists nothing is redone. The picture box is created once and
            // reused after the panels are removed.
            if (!((DocumentSelectOutcomeInfo)this.OutcomeInfo).DataIsUpdatedFromServer) {
                MonoStatusPanel panelPic = GetStatusPanel(CAUTION_STATUS_PANEL_1);
                if (panelPic == null) {
                    panelPic = AddStatusPanel(CAUTION_STATUS_PANEL_1, MonoPanelStyle.Picture);
                    if (m_warningPic == null) {
                        m_warningPic = new MonoPictureBox()
                            {
                                Image = ResourceProvider.LoadImage("about"),
                                AutoSize = true,
                                BackColor = Color.Transparent
                            };
                    }

                    // Sizes the picture and its panel to the image.
                    m_warningPic.Size = m_warningPic.Image.Size;
                    panelPic.Width = m_warningPic.Width;
                    panelPic.Control = m_warningPic;

                    MonoToolTipInfo info = new MonoToolTipInfo() { ToolTipText = "Записи получены из кэша и могут быть устаревшими. Для обновления нажмите F5" };
                    ToolTipManager.SetUltraToolTip(panelPic.Control, info);
                    m_warningPic.Visible = true;

                    MonoStatusPanel panelMessage = AddStatusPanel(CAUTION_STATUS_PANEL_2, MonoPanelStyle.Text);
                    panelMessage.WrapText = MonoDefaultableBoolean.True;
                    panelMessage.SizingMode = MonoPanelSizingMode.Automatic;

                    panelMessage.Text = "Справочник получен из кэша.";
                    // The message panel's minimum width is the measured text width in the status
                    // font plus 5 pixels.
                    using (Graphics gr = StatusBar.CreateGraphics()) {
                        panelMessage.MinWidth = (int)(gr.MeasureString(panelMessage.Text, SystemFonts.StatusFont).Width + 5);
                    }
                }
            }
            else {
                // Fresh data hides the picture and removes both warning panels.
                if (m_warningPic != null) {
                    m_warningPic.Visible = false;
                }

                MonoStatusPanel panel = GetStatusPanel(CAUTION_STATUS_PANEL_1);
                RemoveStatusPanel(panel);

                panel = GetStatusPanel(CAUTION_STATUS_PANEL_2);
                RemoveStatusPanel(panel);
            }
        }        

        /// <summary>
        /// Установка состояния кнопки "ОК".
        /// </summary>
        private void SetOKButtonState()
        {
            if (ButtonOK == null) {
                throw new Exception("Необходимо указать кнопку \"ОК\"");
            }

            // OK is disabled only in MultiLimited mode with nothing ticked; every other case
            // enables it.
            if (m_viewState.Selection == Selection.MultiLimited && (m_checkedRows == 0)) {
                ButtonOK.Enabled = false;
            }
            else {
                ButtonOK.Enabled = true;
            }
        }

        /// <summary>
        /// Обработчик события - закрытие формы справочника.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="e">Аргументы события.</param>
        protected override void OnFormViewClosing(object sender, MonoFormClosingEventArgs e)
        {
            // Особый случай - закрытие формы справочника кнопкой X, при этом грид находится в режиме редактирвания ячейки
            if (e.CloseReason == MonoCloseReason.UserClosing && UltraGrid != null && UltraGrid.ActiveCell != null && UltraGrid.ActiveCell.Column.CellActivation == MonoActivation.AllowEdit) {
                // Setting Cancel before calling the base lets the base see the cancellation. The
                // early return after it then skips unsubscribing and building the result.
                e.Cancel = true;
            }

            base.OnFormViewClosing(sender, e);
            if (e.Cancel) {
                return;
            }

            // Handlers are removed before the result is built, so no tick event changes the
            // counter during closing.
            UnsubscribeUIEvents();

            try {
                // Failures while building the result are logged and not rethrown, so the form
                // still closes, possibly with partly filled arguments.
                PrepareDictionaryArgumentsForCallback();
            }
            catch (Exception ex) {
                ErrorHelper.LogError("Ошибка при закрытии справочника.", ex);
            }
        }
        #endregion

        #region Методы для передачи результатов макросов

        /// <summary>
        /// Получение выбранных строки (выделенная или отмеченные) в виде dictionary: string-object.
        /// </summary>
        /// <returns>Выбранные строки.</returns>
        public virtual List<Dictionary<string, object>> GetSelectedRecords()
        {
            List<Dictionary<string, object>> result = new List<Dictionary<string, object>>();
            // Unlike GetSelectedRows, single selection here falls back to nothing when no row is
            // active.
            if (m_viewState.Selection == Selection.Single) {
                // Для одиночного выбора возвращается вся выделенная строка
                if ((UltraGrid.ActiveRow != null) && (UltraGrid.ActiveRow.Index >= 0)) {
                    result.Add(MacroUtils.BuildDictionaryRecordResult(GridUtils.GetDataRow(UltraGrid.ActiveRow)));
                }

                return result;
            }

            // Each ticked row, walked recursively only for MultiRecurse, is turned into a
            // name-to-value record.
            result.AddRange(GridUtils.GetCheckedDataRows(UltraGrid, m_checkedColumn, (m_viewState.Selection == Selection.MultiRecurse)).Select(row => {
                Dictionary<string, object> dict = MacroUtils.BuildDictionaryRecordResult(row);
                return dict;
            }));

            return result;
        }

        /// <summary>
        /// Подготовка кнопок для работы в режиме контрола документа.
        /// </summary>
        protected void PrepareButtons()
        {
            // Without arguments the buttons keep their current setup.
            if (m_dictionaryArguments == null) {
                return;
            }

            // When hosted in a container with the buttons turned off, the result is preset to OK
            // so that closing counts as confirmation. Both buttons are hidden and the
            // IncrementGridHeight hook lets a subclass enlarge the grid.
            if (m_dictionaryArguments.HostContainer != null && m_dictionaryArguments.ShowButtonsOkAndCancel == false) {
                DialogResult = MonoDialogResult.OK;

                ButtonOK.Visible = false;
                ButtonCancel.Visible = false;

                IncrementGridHeight();
                return;
            }

            // Alternative names replace the button texts only when they are set.
            if (!string.IsNullOrEmpty(m_dictionaryArguments.ButtonOkAltName)) {
                ButtonOK.Text = m_dictionaryArguments.ButtonOkAltName;
            }

            if (!string.IsNullOrEmpty(m_dictionaryArguments.ButtonCancelAltName)) {
                ButtonCancel.Text = m_dictionaryArguments.ButtonCancelAltName;
            }
        }

        /// <summary>
        /// Увеличивает высоту грида при скрытых кнопках.
        /// </summary>
        protected virtual void IncrementGridHeight()
        {            
        }

        #endregion
    }
}
