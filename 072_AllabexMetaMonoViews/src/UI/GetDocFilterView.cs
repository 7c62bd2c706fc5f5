/*
 * Shows a dialog of filter rows taken from table 0 of the outcome's relational data. The user
 * edits each row's "text" column, and the value is copied into value_c, or into value_n as well
 * for numeric rows. OnLoad binds the grid, shows three columns, loads the grid profile and
 * subscribes grid events. Closing accepts the changes, unsubscribes, saves the profile and, when
 * Draw has stored dictionary arguments, sets their CancelNextPlugins from the dialog result. Date
 * and time rows are raised through ChangeDate, and SetDateValue writes the result back. The static
 * tasks route external calls to ResetFilter and BeginSearch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using Allabex.Core.Data;
using Allabex.Core.DomainObjects;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.Logging;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Serialization;
using Allabex.Core.Utils;
using Allabex.Core.Views.Events;
using Allabex.Core.Views.Objects;
using Allabex.Core.Views.ViewStates;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.ViewStates;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace  Allabex.Meta.MonoViews.UI
{
    public class GetDocFilterView : BaseDocumentEditView, IGetDocFilterView
    {
        public GetDocFilterView()
        {
            InitializeComponent();
            // The icon is loaded from the resource key "get_dictionary".
            this.Icon = ResourceProvider.LoadIconFromImage("get_dictionary");
        }

        /// <summary>
        /// Set to false by a grid mouse click and after a text cell leaves edit mode.
        /// </summary>
        private bool m_needDictionaryCall;
        /// <summary>
        /// Captured in Draw from the view state; may stay null, which is why closing checks it
        /// before setting CancelNextPlugins.
        /// </summary>
        private DictionaryArguments m_dictionaryArguments;

        private ToolbarsManager utmSearch;
        private MonoPanel FormGetDocFilter_Fill_Panel;
        private KSPanel ksPanel1;
        private MonoButton btnSearch;
        private MonoButton btnClose;
        private MonoGridControl ugSearch;
        private ToolbarsDockArea _FormGetDocFilter_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _FormGetDocFilter_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _FormGetDocFilter_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _FormGetDocFilter_Toolbars_Dock_Area_Top;
        private IContainer components = null;
		
        /// <summary>
        /// Raised by DictionarySelect for rows of type "D" or "T" that have no function definition.
        /// The args carry the active cell text, the row's value_c and the row index, plus a flag
        /// that is true when the type is not "D".
        /// </summary>
        public event ViewEventHandler<IGetDocFilterView, ChangeDateGetDocFilterEventArgs> ChangeDate;

        /// <summary>
        /// Exposes utmSearch so the base view can reach the form's toolbars.
        /// </summary>
        public override ToolbarsManager ToolbarsManager
        {
            get { return utmSearch; }
        }

        public override void LoadFrameProfile()
        {
            // The caption is read before the base profile load and reapplied afterwards, so the
            // form keeps the caption it had before loading.
            string titleText = this.Text;
            base.LoadFrameProfile();
            SetCaption(titleText);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The cast fails if the outcome is not a RelationalOutcome. Binding must come first
            // because PrepareGrid walks the columns that this data source creates.
            this.ugSearch.DataSource = ((RelationalOutcome)OutcomeInfo.Outcome).Data.Tables[0];
            PrepareGrid();

            foreach (MonoGridRow row in this.ugSearch.Rows)
            {
                // Matches rows whose type is "stat" in any letter case; each match builds a combo
                // whose items carry DBNull, "1" and "0" as data values.
                if (string.Compare(row.Cells["type"].Value.ToString(), "stat", true) == 0)
                {
                    MonoComboEditor combo = new MonoComboEditor();
                    MonoValueListItem itemall = new MonoValueListItem { DataValue = DBNull.Value, DisplayText = "Все" };
                    MonoValueListItem simple = new MonoValueListItem { DataValue = "1", DisplayText = "Только бухгалтерские" };
                    MonoValueListItem complex = new MonoValueListItem { DataValue = "0", DisplayText = "Только небухгалтерские" };

                    combo.Items.AddRange(new MonoValueListItem[] { itemall, simple, complex });
                }
            }

            //настройка гридов
            GridUtils.ConfigureLite(this.ugSearch, GridSettingsMask.Nothing);
            // Uses the same profile key, "DocFilterForm", that OnFormViewClosing saves under.
            GridUtils.LoadProfile(this.ugSearch, "DocFilterForm");
            
            // Handlers are attached only after binding and layout, so setting up the grid raises
            // no edit events.
            SubscribeUIEvents();
        }

        protected override void OnFormViewClosing(object sender, MonoFormClosingEventArgs e)
        {
            ((RelationalOutcome)OutcomeInfo.Outcome).Data.AcceptChanges();
            
            // AcceptChanges runs before the base close logic. If the base cancels the close, the
            // method returns early, so handlers stay attached and the profile is not saved.
            base.OnFormViewClosing(sender, e);

            if (e.Cancel)
                return;
			
            //согласовать диалоговый результат и отмену передачи аргументов на обработку в другие плагины
			if(m_dictionaryArguments != null)
				m_dictionaryArguments.CancelNextPlugins = DialogResult != MonoDialogResult.OK;

            //отписка от подписанных при загрузке данных событий
            UnsubscribeUIEvents();
            
            //сохранение профиля грида
            GridUtils.SaveProfile(this.ugSearch, "DocFilterForm");
        }

        /// <summary>
        /// MouseClick is not attached here; ugSearch_AfterEnterEditMode attaches it per cell.
        /// </summary>
        private void SubscribeUIEvents()
        {
            ugSearch.KeyPress += new MonoKeyPressEventHandler(this.ultraGrid_KeyPress);
            ugSearch.CellChange += new MonoCellEventHandler(ugSearch_CellChange);
            ugSearch.AfterExitEditMode += new EventHandler(ugSearch_AfterExitEditMode);
            ugSearch.AfterEnterEditMode += new EventHandler(ugSearch_AfterEnterEditMode);
        }

        private void UnsubscribeUIEvents()
        {
            ugSearch.KeyPress -= new MonoKeyPressEventHandler(this.ultraGrid_KeyPress);
            ugSearch.AfterExitEditMode -= new EventHandler(ugSearch_AfterExitEditMode);
            ugSearch.AfterEnterEditMode -= new EventHandler(ugSearch_AfterEnterEditMode);
            // Detaches the MouseClick handler in case edit mode left it attached.
            ugSearch.MouseClick -= new MonoMouseEventHandler(ugSearch_MouseClick);
            ugSearch.CellChange -= new MonoCellEventHandler(ugSearch_CellChange);
        }

        void ugSearch_CellChange(object sender, MonoCellEventArgs e)
        {
        }

        void ugSearch_AfterEnterEditMode(object sender, EventArgs e)
        {
            MonoGridControl grid = (MonoGridControl)sender;
            // Only the "text" column matters; other columns, or no active cell, leave MouseClick
            // untouched.
            if (grid.ActiveCell == null || !grid.ActiveCell.Column.Key.Equals("text", StringComparison.OrdinalIgnoreCase))
                return;
            DataRow currentRow = GridUtils.GetDataRow(grid.ActiveCell.Row);
            string funcDef = currentRow["func"].ToString();
            if (!string.IsNullOrEmpty(funcDef))
            {
                // Removing before adding keeps a single subscription when the same cell enters
                // edit mode again.
                grid.MouseClick -= ugSearch_MouseClick;
                grid.MouseClick += ugSearch_MouseClick;
            }
            else
            {
                // Rows without a function definition get the click handler only when their trimmed
                // type is "D" or "T", in any letter case.
                string controlType = currentRow["type"].ToString().Trim();
                if (controlType.Equals("D", StringComparison.OrdinalIgnoreCase) || controlType.Equals("T", StringComparison.OrdinalIgnoreCase))
                {
                    grid.MouseClick -= ugSearch_MouseClick;
                    grid.MouseClick += ugSearch_MouseClick;

                }
            }
        }

        void ugSearch_MouseClick(object sender, MonoMouseEventArgs e)
        {
            m_needDictionaryCall = false;
        }

        void ugSearch_AfterExitEditMode(object sender, System.EventArgs e)
        {
            MonoGridControl grid = (MonoGridControl)sender;
            // Uses the grid's active row; a negative index ends the handler before any cell is
            // read.
            int index = grid.ActiveRow.Index;
            if (index < 0)
                return;

            if (string.Compare(ugSearch.ActiveCell.Column.Key, "text", true) == 0)
            {
                // Drops the click handler that AfterEnterEditMode attached for this edit.
                grid.MouseClick -= ugSearch_MouseClick;

                string controlType = ugSearch.Rows[index].Cells["type"].Text;
                // Date and time rows ("D"/"T") skip the copy below; their values arrive through
                // SetDateValue instead.
                if (string.Compare(((MonoGridControl)sender).ActiveCell.Column.Key, "text", true) == 0 &&
                    string.Compare(controlType.Trim(), "D", true) != 0 && string.Compare(controlType.Trim(), "T", true) != 0)
                {
                    if (string.Compare(controlType.Trim(), "N", true) == 0)
                    {
                        if (!string.IsNullOrEmpty(ugSearch.ActiveCell.Text))
                        {
                            // Dots become commas before parsing, for example "3.5" becomes "3,5".
                            // Whether that text parses depends on the current culture's
                            // separators, because TryParse is called without a culture argument.
                            ugSearch.ActiveCell.Value = ugSearch.ActiveCell.Text.Replace('.', ',');
                            int num;
                            double dum;
                            if (double.TryParse(ugSearch.Rows[index].Cells["text"].Text, out dum) || int.TryParse(ugSearch.Rows[index].Cells["text"].Text, out num))
                                ugSearch.Rows[index].Cells["value_n"].Value = ugSearch.Rows[index].Cells["text"].Value;
                            else
                            {
                                // Invalid input shows a warning and blanks the cell; the copy to
                                // value_c below then carries that empty string.
                                ChooseBox.Show("Введено некорректное значение в числовое поле", "Внимание", ChooseIcons.Warning);
                                ugSearch.ActiveCell.Value = string.Empty;
                            }
                        }
                    }
                    // Every non-date type, numeric rows included, mirrors the edited text into
                    // value_c.
                    ugSearch.Rows[index].Cells["value_c"].Value = ugSearch.Rows[index].Cells["text"].Value;
                    
                    
                    if (m_needDictionaryCall)
                    {
                        m_needDictionaryCall = false;
                    }
                }
            }
        }

        private void ultraGrid_KeyPress(object sender, MonoKeyPressEventArgs e)
        {
            if (e.KeyChar != '\r')
                return;
        }

        public override void Draw(IViewState viewState)
        {
            // The view state must be a MacrosViewState, or the cast throws. Its arguments are kept
            // for the closing handler.
            m_dictionaryArguments = ((MacrosViewState)viewState).DictionaryArguments;
            
            // The search button's caption is replaced only when a non-empty OK caption is
            // supplied.
            if (!string.IsNullOrEmpty(((MacrosViewState)viewState).ButtonOKName))
                btnSearch.Text = ((MacrosViewState)viewState).ButtonOKName;
            
            base.Draw(viewState);
        }

        /// <summary>
        /// Handles a dictionary request for the text cell of one row. A row with a "func" XML
        /// definition opens a document search; a date or time row raises ChangeDate instead. Any
        /// other column or a negative index does nothing.
        /// </summary>
        private void DictionarySelect(string columnKey, int rowIndex, bool clearFlag, bool doubleClick)
        {
            if (rowIndex < 0)
                return;

            if (string.Compare(columnKey, "text", true) == 0)
            {
                string funcDef = ((RelationalOutcome)OutcomeInfo.Outcome).Data.Tables[0].Rows[rowIndex]["func"].ToString();

                if (!string.IsNullOrEmpty(funcDef))
                {
                    // The lookup targets object "DOCUMENT_SEARCH" with close code "record". Its
                    // row filter uses the obj_code of the grid's active row, read through
                    // GetObjectCode.
                    DictionaryArguments dictionaryArgs = new DictionaryArguments
                        {
                            ControlText = ((RelationalOutcome)OutcomeInfo.Outcome).Data.Tables[0].Rows[rowIndex]["text"].ToString(),
                            ShowSelectForm = true,
                            ClearFlag = clearFlag,
                            ControlSchema = new ControlSchema2
                            {
                                ColumnName = "text",
                                DocumentSettings = new DocumentSettingsOutcome
                                {
                                    ObjectCode = "DOCUMENT_SEARCH",
                                    CloseCode = "record",
                                },
                            },
                            ControlStateInfo = new ControlStateInfo { RowIndex = rowIndex },
                            RowFilter = string.Format("obj_code='{0}'", this.GetObjectCode()),
                            AddDataFromLastRow = true,
                        };
                    

                    // The deserialized Functions object serves as both the dictionary method and
                    // the lost-focus method.
                    Functions findDocFunc = Serializer.XmlDeserialize<Functions>(funcDef);
                    dictionaryArgs.ControlSchema.ControlDictionaryMethod = findDocFunc;
                    dictionaryArgs.ControlSchema.ControlLostFocusMethod = findDocFunc;
                    // A double click turns validation off; any other call turns it on.
                    dictionaryArgs.NeedValidate = !doubleClick;

                    DictionaryCallEventHandler(null, dictionaryArgs);
                }
                else
                {
                    string row = ((RelationalOutcome)OutcomeInfo.Outcome).Data.Tables[0].Rows[rowIndex]["type"].ToString();

                    // Here the trimmed type must be exactly "D" or "T", compared with case.
                    if (string.Compare(row.Trim(), "D") != 0 && string.Compare(row.Trim(), "T") != 0)
                        return;

                    // Nothing is raised when ChangeDate has no subscribers.
                    if (this.ChangeDate != null)
                        this.ChangeDate(this, new ChangeDateGetDocFilterEventArgs(new string[]
                        {     
                            this.ugSearch.ActiveCell.Text, 
                            ((RelationalOutcome)this.OutcomeInfo.Outcome).Data.Tables[0].Rows[rowIndex]["value_c"].ToString()
                        }, string.Compare(row.Trim(), "D") != 0, rowIndex, false));
                }
            }
        }

        public string GetObjectCode()
        {
            // The bound table must be a DataTable with an obj_code column; otherwise an exception
            // is thrown.
            if (!((DataTable)this.ugSearch.DataSource).Columns.Contains("obj_code"))
                throw new Exception("FormGetDocFilter: не найдено поле obj_code");

            // Reads from the active row, so a grid with no active row cannot supply a code.
            string objectCode = this.ugSearch.ActiveRow.Cells["obj_code"].Text;
            return objectCode;
        }

        /// <summary>
        /// Sets oper, text, value_c and value_n to DBNull on every grid row, then clears table 1.
        /// Any exception is logged and swallowed, so a failure partway leaves earlier rows already
        /// cleared.
        /// </summary>
        public void ResetFilter()
        {
            try
            {
                for (int i = 0; i < this.ugSearch.Rows.Count; i++)
                {
                    this.ugSearch.Rows[i].Cells["oper"].Value = DBNull.Value;
                    this.ugSearch.Rows[i].Cells["text"].Value = DBNull.Value;
                    this.ugSearch.Rows[i].Cells["value_c"].Value = DBNull.Value;
                    this.ugSearch.Rows[i].Cells["value_n"].Value = DBNull.Value;
                }
                ((RelationalOutcome)this.OutcomeInfo.Outcome).Data.Tables[1].Clear();
            }
            catch (Exception ex)
            {
                Loggers.Main.Error("FormGetDocFilter.ResetData : Ошибка сброса данных. ", ex);
            }
        }

        public void BeginSearch()
        {
            // Setting OK before Close makes the closing handler set CancelNextPlugins to false.
            base.DialogResult = MonoDialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Expects at least two elements: data[0] goes to the active cell, and data[1] goes to
        /// value_c. It is written through the grid cell when insertToGrid is true, otherwise
        /// straight into the table 0 data row.
        /// </summary>
        public void SetDateValue(string[] data, int rowIndex, bool insertToGrid)
        {
            this.ugSearch.ActiveCell.Value = data[0];
            if (insertToGrid)
            {
                this.ugSearch.Rows[rowIndex].Cells["value_c"].Value = data[1];
            }
            else
            {
                ((RelationalOutcome)this.OutcomeInfo.Outcome).Data.Tables[0].Rows[rowIndex]["value_c"] = data[1];
            }
        }

        /// <summary>
        /// Hides every column, then shows only those whose header caption matches "title", "oper"
        /// or "text" in any letter case, and renames them. Title is activate-only, oper is a
        /// drop-down, and text is editable.
        /// </summary>
        private void PrepareGrid()
        {
            foreach (MonoGridColumn column in this.ugSearch.Columns)
            {
                column.Hidden = true;
                if (string.Compare(column.Header.Caption, "title", true) == 0)
                {
                    column.Hidden = false;
                    column.Header.Caption = "Поле";
                    column.CellActivation = MonoActivation.ActivateOnly;
                    continue;
                }
                if (string.Compare(column.Header.Caption, "oper", true) == 0)
                {
                    column.Hidden = false;
                    column.Header.Caption = "Операция";
                    column.Style = MonoGridColumnStyle.DropDownList;
                    column.ValueList = new List<string> { " ", "=", "<>", "Пусто" };
                    continue;
                }
                if (string.Compare(column.Header.Caption, "text", true) == 0)
                {
                    column.Hidden = false;
                    column.Header.Caption = "Значение";
                    column.CellActivation = MonoActivation.AllowEdit;
                    continue;
                }
            }
            try
            {
                // Focus failures here are ignored so the form still loads.
                this.ugSearch.Select();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only defers to the base implementation.
        /// </summary>
        public override void SetControlStatus(ControlSchema2 controlSchema, ControlStateInfo controlStateInfo)
        {
            base.SetControlStatus(controlSchema, controlStateInfo);
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container that owns utmSearch before the base disposal.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. btnSearch returns OK and btnClose returns Cancel, and btnClose is
        /// also the form's CancelButton, so Escape closes with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            Toolbar toolBar = new Toolbar("toolBar");
            ButtonTool btnRemoveFilterTool = new ButtonTool("btnRemoveFilter");
            ButtonTool btnSearchTool = new ButtonTool("btnSearch");
            this.utmSearch = new ToolbarsManager(this.components);
            this._FormGetDocFilter_Toolbars_Dock_Area_Top = new ToolbarsDockArea();
            this._FormGetDocFilter_Toolbars_Dock_Area_Bottom = new ToolbarsDockArea();
            this._FormGetDocFilter_Toolbars_Dock_Area_Left = new ToolbarsDockArea();
            this._FormGetDocFilter_Toolbars_Dock_Area_Right = new ToolbarsDockArea();
            this.btnSearch = new MonoButton();
            this.btnClose = new MonoButton();
            this.ksPanel1 = new KSPanel();
            this.ugSearch = new MonoGridControl();
            this.FormGetDocFilter_Fill_Panel = new MonoPanel();
            // 
            // utmSearch
            // 
            this.utmSearch.Toolbars.AddRange(new Toolbar[] { toolBar });
            btnRemoveFilterTool.SharedProps.Caption = "Отменить фильтрацию";
            btnSearchTool.SharedProps.Caption = "Поиск";
            this.utmSearch.Tools.AddRange(new ToolBase[] { btnRemoveFilterTool, btnSearchTool });
            // 
            // _FormGetDocFilter_Toolbars_Dock_Area_Top
            // 
            this._FormGetDocFilter_Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            this._FormGetDocFilter_Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            this._FormGetDocFilter_Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            this._FormGetDocFilter_Toolbars_Dock_Area_Top.Name = "_FormGetDocFilter_Toolbars_Dock_Area_Top";
            this._FormGetDocFilter_Toolbars_Dock_Area_Top.Size = new Size(655, 0);
            this._FormGetDocFilter_Toolbars_Dock_Area_Top.ToolbarsManager = this.utmSearch;
            // 
            // _FormGetDocFilter_Toolbars_Dock_Area_Bottom
            // 
            this._FormGetDocFilter_Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            this._FormGetDocFilter_Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            this._FormGetDocFilter_Toolbars_Dock_Area_Bottom.Location = new Point(0, 370);
            this._FormGetDocFilter_Toolbars_Dock_Area_Bottom.Name = "_FormGetDocFilter_Toolbars_Dock_Area_Bottom";
            this._FormGetDocFilter_Toolbars_Dock_Area_Bottom.Size = new Size(655, 0);
            this._FormGetDocFilter_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.utmSearch;
            // 
            // _FormGetDocFilter_Toolbars_Dock_Area_Left
            // 
            this._FormGetDocFilter_Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            this._FormGetDocFilter_Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            this._FormGetDocFilter_Toolbars_Dock_Area_Left.Location = new Point(0, 0);
            this._FormGetDocFilter_Toolbars_Dock_Area_Left.Name = "_FormGetDocFilter_Toolbars_Dock_Area_Left";
            this._FormGetDocFilter_Toolbars_Dock_Area_Left.Size = new Size(0, 370);
            this._FormGetDocFilter_Toolbars_Dock_Area_Left.ToolbarsManager = this.utmSearch;
            // 
            // _FormGetDocFilter_Toolbars_Dock_Area_Right
            // 
            this._FormGetDocFilter_Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            this._FormGetDocFilter_Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            this._FormGetDocFilter_Toolbars_Dock_Area_Right.Location = new Point(655, 0);
            this._FormGetDocFilter_Toolbars_Dock_Area_Right.Name = "_FormGetDocFilter_Toolbars_Dock_Area_Right";
            this._FormGetDocFilter_Toolbars_Dock_Area_Right.Size = new Size(0, 370);
            this._FormGetDocFilter_Toolbars_Dock_Area_Right.ToolbarsManager = this.utmSearch;
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnSearch.DialogResult = MonoDialogResult.OK;
            this.btnSearch.Location = new Point(490, 335);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(75, 23);
            this.btnSearch.TabIndex = 6;
            this.btnSearch.Text = "Найти";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = MonoAnchorStyles.Bottom | MonoAnchorStyles.Right;
            this.btnClose.DialogResult = MonoDialogResult.Cancel;
            this.btnClose.Location = new Point(571, 335);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Закрыть";
            // 
            // ksPanel1
            // 
            this.ksPanel1.AutoScroll = false;
            this.ksPanel1.Controls.Add(this.btnSearch);
            this.ksPanel1.Controls.Add(this.btnClose);
            this.ksPanel1.Controls.Add(this.ugSearch);
            this.ksPanel1.Dock = MonoDockStyle.Fill;
            this.ksPanel1.Location = new Point(0, 0);
            this.ksPanel1.Name = "ksPanel1";
            this.ksPanel1.Size = new Size(655, 370);
            this.ksPanel1.TabIndex = 0;
            // 
            // ugSearch
            // 
            this.ugSearch.Anchor = MonoAnchorStyles.Top | MonoAnchorStyles.Bottom | MonoAnchorStyles.Left | MonoAnchorStyles.Right;
            this.ugSearch.Location = new Point(8, 0);
            this.ugSearch.Name = "ugSearch";
            this.ugSearch.Size = new Size(638, 329);
            this.ugSearch.TabIndex = 5;
            this.ugSearch.Text = "ultraGrid1";
            // 
            // FormGetDocFilter_Fill_Panel
            // 
            this.FormGetDocFilter_Fill_Panel.Controls.Add(this.ksPanel1);
            this.FormGetDocFilter_Fill_Panel.Cursor = MonoCursors.Default;
            this.FormGetDocFilter_Fill_Panel.Dock = MonoDockStyle.Fill;
            this.FormGetDocFilter_Fill_Panel.Location = new Point(0, 0);
            this.FormGetDocFilter_Fill_Panel.Name = "FormGetDocFilter_Fill_Panel";
            this.FormGetDocFilter_Fill_Panel.Size = new Size(655, 370);
            this.FormGetDocFilter_Fill_Panel.TabIndex = 4;
            // 
            // GetDocFilterView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Caption = "Поиск документов";
            this.Size = new Size(655, 370);
            this.Controls.Add(this.FormGetDocFilter_Fill_Panel);
            this.Controls.Add(this._FormGetDocFilter_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormGetDocFilter_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormGetDocFilter_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._FormGetDocFilter_Toolbars_Dock_Area_Top);
            this.Name = "GetDocFilterView";
            this.Text = "Поиск документов";
        }
    }
    
    /// <summary>
    /// Exposes task entry points under string keys. Each returns silently when the outcome info is
    /// null or its view is not an IGetDocFilterView.
    /// </summary>
    public static class DocFilterTasks
    {
        /// <summary>
        /// Clears the filter rows and table 1 of the bound view.
        /// </summary>
        [Core.Tasks.Task("Budget.WinViews.DocFilterTasks.ResetData", new string[0])]
        public static void ResetData(BaseViewableOutcomeInfo outcomeInfo)
        {
            if (outcomeInfo == null || !(outcomeInfo.View is IGetDocFilterView))
                return;
            ((IGetDocFilterView) outcomeInfo.View).ResetFilter();
        }

        /// <summary>
        /// Closes the bound view with an OK result.
        /// </summary>
        [Core.Tasks.Task("Budget.WinViews.DocFilterTasks.BeginSearch", new string[0])]
        public static void BeginSearch(BaseViewableOutcomeInfo outcomeInfo)
        {
            if (outcomeInfo == null || !(outcomeInfo.View is IGetDocFilterView))
                return;
            ((IGetDocFilterView) outcomeInfo.View).BeginSearch();
        }
    }
}
