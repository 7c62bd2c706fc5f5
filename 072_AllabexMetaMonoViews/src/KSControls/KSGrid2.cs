/*
 * Binds a grid to one table of a document outcome and drives it from per-column control schemas.
 * Initialize reads the grid's attributes, builds the optional toolbar and hooks grid events.
 * BindData then binds the data, extends the copy-field list, formats columns once and applies
 * document attributes. Per-cell work such as tooltips, editor buttons and dictionary calls first
 * swaps the Schema property to the schema of the touched column through GridColumnFields, while
 * GridSchema keeps the grid's own schema. Validation state lives in m_cellsNotValid and in
 * NOT_EMPTY column tags; GetControlStatus and GetControlStatusDescription read both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using Allabex.Core.Collections;
using Allabex.Core.DomainObjects.Settings;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Grid;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.UIBuilders;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Tasks;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.KSControls;
using Allabex.Meta.Views.AutoCalculation;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Events;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Utils;
using System.Diagnostics;

namespace Allabex.Meta.MonoViews.KSControls {

    /// <summary>
    /// Initialize must run before BindData, because FillCopyFields and Format read GridSchema,
    /// which only Initialize assigns.
    /// </summary>
    public class KSGrid2 : KSCtrlGrid2, IToolbarControl, IDictionaryControl, IValidateControl, IGridControl, IKSControl, Allabex.Core.Views.Controls.IProfileControl {

        /// <summary>
        /// Stored in a column's Tag when its allowempty attribute is "false"; the status and
        /// description methods scan every row of such columns for empty values.
        /// </summary>
        public const string NOT_EMPTY = "cannotbeempty";
        const string MULTIBAND_COLUMN_KEY = "{0}.{1}";

        /// <summary>
        /// Holds the grid's own schema from Initialize onward, while Schema is replaced by a column
        /// schema whenever GetControlSchema runs.
        /// </summary>
        public ControlSchema2 GridSchema { get; set; }
        bool m_initialized;
        /// <summary>
        /// Lazily built cache behind GridColumnFields, keyed case-insensitively by grid column key.
        /// </summary>
        Dictionary<string, ControlSchema2> m_gridColumnFields;
        /// <summary>
        /// Gate checked first by DictionarySelect; the editor button sets it, and it is cleared
        /// just before DictionaryCallEvent is raised.
        /// </summary>
        public bool NeedDictionaryCall;
        /// <summary>
        /// AddNewRow adds a row only while this and EnableAddRow are both true, and resets it to
        /// false on every call.
        /// </summary>
        bool m_addNewRow;
        bool m_enterWasProcessedAsLostFocus;
        /// <summary>
        /// Set to true when the first SetControlStatus overload marks a cell invalid and to false
        /// when it marks one valid; while false, that overload forces the incoming status to Valid.
        /// </summary>
        bool m_textChanged = false;
        /// <summary>
        /// Maps a row's position in MonoGrid.Rows to column keys; DictionarySelect returns false
        /// for any cell listed here. Positions are taken when recorded, so reordering rows does not
        /// move the entries.
        /// </summary>
        Dictionary<int, List<String>> m_prohibitedCellsForDictionaryCall = new Dictionary<int, List<String>>();
        /// <summary>
        /// Filled by PaintRowSelector, each row at most once.
        /// </summary>
        List<MonoGridRow> m_changedRows = new List<MonoGridRow>(); //Строки для перерисовки
        /// <summary>
        /// Invalid cell to error description; an empty description is reported as "value not
        /// defined in the dictionary" by GetControlStatusDescription.
        /// </summary>
        Dictionary<MonoGridCell, string> m_cellsNotValid = new Dictionary<MonoGridCell, string>();

        /// <summary>
        /// Событие "Щелчок по кнопке на панели инструментов"
        /// </summary>
        public event EventHandler<ControlToolbarEventArgs> ToolClick;

        public int ActiveRowIndex {
            get {
                // -1 when no row is active.
                return MonoGrid.ActiveRow != null ? MonoGrid.Rows.IndexOf(MonoGrid.ActiveRow) : -1;
            }
        }

        public string TableAlias {
            get {
                // Needs GridSchema, so it is only usable after Initialize.
                return GridSchema.TableOrder.ToString();
            }//get
        }

        [Browsable(false)]
        public ControlSchema2 Schema { get; set; }

        [Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo { get; set; }

        [Browsable(false)]
        public KSControlsCollection KSControls { get; set; }

        [Browsable(false)]
        public IKSControl LabelControl { get; set; }

        [Description("Разрешена привязка к данным")]
        [DefaultValue(true)]
        public bool IsBindable { get; set; }

        [Browsable(false)]
        public string BindingPropertyName { get; set; }

        [Browsable(false)]
        public bool AllowEmpty { get; set; }

        [Browsable(false)]
        public bool IsEmpty {
            // Always false for the grid as a whole; emptiness is checked per NOT_EMPTY column
            // instead.
            get { return false; }
        }

        [Description("Только для чтения")]
        [DefaultValue(false)]
        public bool ReadOnly { get; set; }

        [Browsable(false)]
        public string ObjectCode {
            // Null until Initialize has copied Schema into GridSchema.
            get { return GridSchema == null ? null : GridSchema.ObjectCode; }
        }

        public bool IsClassicStyle { get; set; }

        public Dictionary<MonoGridCell, string> CellsNotValid {
            get { return m_cellsNotValid; }
        }

        public Dictionary<string, ControlSchema2> GridColumnFields {
            get {
                // Built from whatever Schema holds at the first read and reused afterwards, even
                // when Schema is later swapped to a column schema; stays null while Schema is
                // null.
                if(m_gridColumnFields == null && Schema != null) {
                    m_gridColumnFields = GetGridColumnsSchemas(Schema);
                }
                return m_gridColumnFields;
            }
        }

        public bool AltVisible { get; set; }

        public bool DictionaryEnabled { get; set; }

        public KSGrid2(){
            // Defaults: bindable, with profile saving and filter/group synchronisation enabled.
            IsBindable = true;
            ProfileEnabled = true;
            SyncFilterWithGroup = true;
        }

        public event EventHandler<DictionaryArguments> DictionaryCallEvent;

        public string AddRowPluginName { get; set; }

        public bool EnableAddRow { get; set; }

        #region KSControls2 members
        #region IValidateControl members
        /// <summary>
        /// Resolves a validation result for one cell, located through VisibleRowIndex as a position
        /// in MonoGrid.Rows. It acts only on columns whose schema has a lost-focus method. Invalid
        /// cells are recorded, made active and given a row column error; valid cells are removed
        /// and have the error replaced.
        /// </summary>
        public void SetControlStatus(ControlStateInfo controlStateInfo, MonoToolTipManager ultraToolTipManager) {
            if(MonoGrid == null || MonoGrid.Rows == null)
                return;
            // RowIndex is only checked for being non-negative; the row itself is found by
            // VisibleRowIndex.
            if(controlStateInfo.ColumnIndex >= 0 && controlStateInfo.RowIndex >= 0 && MonoGrid.Rows[controlStateInfo.VisibleRowIndex].Cells != null) {
                MonoGridCell gCell = MonoGrid.Rows[controlStateInfo.VisibleRowIndex].Cells[controlStateInfo.ColumnIndex];

                //Под пустой ячейкой ошибку в грид не выводим
                if(!m_textChanged){
                    controlStateInfo.Status = ControlStatus.Valid;
                }//if
                // Pending is reached only when m_textChanged is true, and it is decided by the
                // cell text: "" becomes Valid, "abc" becomes Invalid.
                if(controlStateInfo.Status == ControlStatus.Pending) {
                    controlStateInfo.Status = string.IsNullOrEmpty(gCell.Text) ? ControlStatus.Valid : ControlStatus.Invalid;
                }

                string key = gCell.Column.Key;
                // Columns without a schema here, or without a lost-focus method, leave
                // CellsNotValid untouched.
                if(!GridColumnFields.ContainsKey(key) || GridColumnFields[key].ControlLostFocusMethod == null) {
                    return;
                }
                switch(controlStateInfo.Status) {
                    //Ошибка
                    case ControlStatus.Invalid:
                        // A cell already listed keeps its first description.
                        if(!m_cellsNotValid.ContainsKey(gCell))
                            CellsNotValid.Add(gCell, controlStateInfo.ControlStatusDescription);
                        MonoGrid.ActiveCell = gCell;
                        PaintHeader(gCell);
                        SetCellError(gCell, controlStateInfo.Status);
                        // Lets the next call for any cell keep its real status instead of being
                        // forced to Valid.
                        m_textChanged = true;
                        break;

                    //Нет ошибки
                    case ControlStatus.Valid:
                        if(m_cellsNotValid.ContainsKey(gCell))
                            CellsNotValid.Remove(gCell);
                        
                        PaintHeader(gCell);
                        SetCellError(gCell, controlStateInfo.Status);
                        m_textChanged = false;
                        break;
                }
            }//if визибла
        }


        public bool IsColumnTypeCurrency(string columnName) {
            return false;
        }

        public string GetValue(string columnName) {
            // Ignores columnName and returns the active cell's text, so an active cell must exist.
            return MonoGrid.ActiveCell.Text;
        }
        #endregion

        #region IGridControl members

        /// <summary>
        /// Инициализация грида
        /// </summary>
        public void Initialize() {
            // Pins the grid schema before any per-cell code swaps Schema.
            GridSchema = Schema;
            if(Schema.Attributes != null) {
                // Each attribute is read only when its key is present; absent keys leave
                // EnableAddRow, MultiBand and SyncFilterWithGroup as they were.
                if(Schema.Attributes.ContainsKey("allowaddrow")) {
                    EnableAddRow = StringHelper.ParseBoolean(Schema.Attributes["allowaddrow"], EnableAddRow);
                }
                if(Schema.Attributes.ContainsKey("multiband")) {
                    MultiBand = StringHelper.ParseBoolean(Schema.Attributes["multiband"], MultiBand);
                }
                if(Schema.Attributes.ContainsKey("allowfilter")) {
                    // Если нельзя, то не отображаем иконку +фильтра
                    SyncFilterWithGroup = !StringHelper.IsTrueString(Schema.Attributes["allowfilter"]);
                }
            }//if
             //настройки для всех гридов
            Configure(GridSettingsMask.CommonMask);
            
            //אBUG:19883 -  группировка скрытие фильтров
            EnabledGroup = false;

            
            //Формируем панель
            if (Schema.ToolbarOutcome != null) {
                // The toolbar is built only when the schema carries a toolbar outcome; tool clicks
                // are routed to toolbarsManager_ToolClick, which raises ToolClick.
                ShowToolbar();

                ToolbarUtils.Configure(ToolbarsManager);
                ToolbarsManager.ToolClick += toolbarsManager_ToolClick;

                MonoToolbarsBuilder.AddToolbar(ToolbarsManager, Schema.ToolbarOutcome.TreeOutcome.Tree, Schema.ObjectCode);
            }

            // Every call adds the three grid handlers again.
            SubscribeToGridEvents();
        }

        void SubscribeToGridEvents() {
            // Edit-mode entry, row double-click and cell hover all look up column schemas through
            // GetControlSchema or GridSchema.
            MonoGrid.AfterEnterEditMode += OnGridAfterEnterEditMode;
            MonoGrid.DoubleClickRow += OnGridDoubleClickRow;
            MonoGrid.MouseEnterCell += UltraGrid_MouseEnterCell;
        }

        /// <summary>
        /// Replaces Schema with the schema of the cell's column, so later code in the same handler
        /// works on the column schema. When the key is unknown, an assertion fires in debug builds
        /// and an exception is thrown; a null Schema skips the lookup.
        /// </summary>
        void GetControlSchema(MonoGridCell cell) {
            if(Schema == null)
                return;
            string msg = string.Format("Схема документа не содержит схемы контрола - колонка грида с координатами данных [TableName: {0}, ColumnName: {1}]", Schema.TableName, cell.Column.Key);
            Debug.Assert(GridColumnFields.ContainsKey(cell.Column.Key), msg);
            if(!GridColumnFields.ContainsKey(cell.Column.Key))
                throw new Exception(msg);
            Schema = GridColumnFields[cell.Column.Key];
        }

        /// <summary>
        /// Collects schemas of the grid's table (case-insensitive name match). A MapForeign schema
        /// with a key column is keyed by KeyColumnName; any other schema with the MapSimple bits is
        /// keyed by ColumnName. The first schema for a key wins.
        /// </summary>
        public Dictionary<string, ControlSchema2> GetGridColumnsSchemas(ControlSchema2 gridSchema){
            Dictionary<string, ControlSchema2> columnSchemas = new Dictionary<string, ControlSchema2>(StringComparer.InvariantCultureIgnoreCase);
            foreach(ControlSchema2 controlSchemaLocal in this.GetControlSchemas().Values) {
                 //подходит только для таблицы грида 
                if(string.Compare(controlSchemaLocal.TableName, gridSchema.TableName, true) != 0)
                    continue;
                // Matching schemas are modified in place: they get the grid's object code for
                // validation, and simple ones also get the grid's current CopyFields.
                if((controlSchemaLocal.Type == ControlType.MapForeign && !String.IsNullOrEmpty(controlSchemaLocal.KeyColumnName) && !columnSchemas.ContainsKey(controlSchemaLocal.KeyColumnName))) {
                    controlSchemaLocal.ObjectCodeForValidation = gridSchema.ObjectCode;
                    columnSchemas.Add(controlSchemaLocal.KeyColumnName, controlSchemaLocal);
                } else if((controlSchemaLocal.Type & ControlType.MapSimple) == ControlType.MapSimple && !columnSchemas.ContainsKey(controlSchemaLocal.ColumnName)) {
                    controlSchemaLocal.ObjectCodeForValidation = gridSchema.ObjectCode;
                    controlSchemaLocal.CopyFields = gridSchema.CopyFields;
                    columnSchemas.Add(controlSchemaLocal.ColumnName, controlSchemaLocal);
                }
            }
            return columnSchemas;
        }

        public void AdditionalTune() {}

        /// <summary>
        /// Rebinds the grid to the outcome table and reformats it; does nothing without a Schema.
        /// </summary>
        public void BindData() {
            if(Schema == null)
                return;
            // The profile is saved only on rebinds; m_initialized turns true after the first
            // Format run.
            if(m_initialized)
                base.SaveProfile();

            //Сохраняем состояние OutcomeInfo - Добавленные строки становятся непомеченными (Unchanged) таким образом количество связанных документов сбрасывается в 0 - bugID:4058
            bool hasChanges = OutcomeInfo.HasChanges;
            // A grid already bound to a DataView is bound to the table's DefaultView again;
            // otherwise the DataSet is bound with the table name as data member.
            try {
                if(MonoGrid.DataSource is DataView) {
                    MonoGrid.SetDataBinding(OutcomeInfo.Outcome.Data.Tables[this.GetTableName()].DefaultView, null);
                } else {
                    MonoGrid.SetDataBinding(OutcomeInfo.Outcome.Data, this.GetTableName());
                }
            } finally {
                //восстанавливаем состояние OutcomeInfo - bugID:4058
                if (!hasChanges && OutcomeInfo.HasChanges) {
                    // Runs in finally so it also happens when binding throws; changes are accepted
                    // only if binding alone turned an unchanged document into a changed one, and
                    // existing user changes are kept.
                    OutcomeInfo.AcceptChanges();
                }
            }
            // Must run before UpdateGrid, so that columns marked for auto-fill are already in
            // GridSchema.CopyFields.
            FillCopyFields();
            // Formats the columns only on the first bind.
            UpdateGrid();

            // Проверка, чтобы атрибуты не проставлялись для шапки
            if(OutcomeInfo.DocumentSchema != null && OutcomeInfo.DocumentSettings != null && GridSchema != null) {
                var docAttributes = ControlSchema2.GetAttributes(OutcomeInfo.DocumentSchema.ControlSchemas, OutcomeInfo.DocumentSettings.ObjectAliases, false);
                // The outcome's data schema is passed only when the outcome is an
                // ISchemableRelationalOutcome, otherwise null.
                ConfigureColumns(OutcomeInfo.Outcome is Core.Data.DataSchema.ISchemableRelationalOutcome ? ((Core.Data.DataSchema.ISchemableRelationalOutcome)OutcomeInfo.Outcome).DataSchema : null, GridSchema.Attributes, docAttributes);
            }    
        }

        /// <summary>
        /// Заполнение колонок, в которые добавляются поля для мэплинга
        /// из связанных документов
        /// </summary>
        private void FillCopyFields() {
            
            // Merges the schema's comma-separated CopyFields with the auto-fill columns of the
            // grid.
            List<string> copyFields = new List<string>();
            if(!string.IsNullOrEmpty(GridSchema.CopyFields)) {
                copyFields.AddRange(GridSchema.CopyFields.Split(new []{','}));
            }
            // Computed fresh instead of through the cached GridColumnFields, so it always reflects
            // GridSchema's table.
            var gridColumnFields = GetGridColumnsSchemas(GridSchema);
            foreach(var key in gridColumnFields.Keys){
                if(gridColumnFields[key].AutoFill){
                    // In multiband mode the part after the first dot is used: with CopyFields
                    // "A,B" and auto-fill keys "Doc.B" and "Doc.C" the result is "A,B,C". Each
                    // such key must then contain a dot, or index 1 is out of range.
                    string copyField = MultiBand ? key.Split(new[] {'.'})[1] : key;
                    if(!copyFields.Contains(copyField))
                        copyFields.Add(copyField);     
                }
            }
            if(copyFields.Count > 0){
                // CopyFields is written back with new entries appended to the old list; a name
                // already present is not added again.
                GridSchema.CopyFields = string.Join(",", copyFields.ToArray());
            }
        }

        // BugID: 19146 - параметрам невидимых колонок не задаются атрибуты visible и наоборот
        public void SetAttributes(ControlSchema2 controlSchema, SerializableDictionary<string, string> attributes) {
            // Applies one column schema's attribute set to its grid column; a null set or a
            // missing column changes nothing.
            if(attributes != null) {
                //Устанавливаем параметры для колонки обычного грида
                string key = controlSchema.ColumnName;
                // Same key rule as GetGridColumnsSchemas: MapForeign columns with a key column are
                // addressed by KeyColumnName.
                if(controlSchema.Type == ControlType.MapForeign && !String.IsNullOrEmpty(controlSchema.KeyColumnName))
                    key = controlSchema.KeyColumnName;
                // Checked first because the Columns indexer is only used once the key is known to
                // exist.
                if(!MonoGrid.Columns.OfType<MonoGridColumn>().Where(c => c.Key == key).Any())
                    return;
                MonoGridColumn column = MonoGrid.Columns[key];
                
                //Дополнительные атрибуты
                if(attributes.ContainsKey("visible")) {
                    // Only "false", in any case, hides the column; any other value shows it and
                    // puts it back in the column chooser.
                    if(attributes["visible"].Equals("false", StringComparison.OrdinalIgnoreCase)) {
                        column.Hidden = true;
                        column.ExcludeFromColumnChooser = true;
                    }else{
                        column.Hidden = false;
                        column.ExcludeFromColumnChooser = false;
                    }
                }
                if(attributes.ContainsKey("editable")) {
                    object editableAttr = attributes["editable"];
                    // RowAdd and True both allow editing, and Default depends on the type, with
                    // MapForeign becoming read-only. Any other value leaves the activation as it
                    // was.
                    if(ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.RowAdd, editableAttr) ||
                        ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.True, editableAttr)) {
                        column.CellActivation = MonoActivation.AllowEdit;
                    } else if(ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.False, editableAttr)) {
                        column.CellActivation = MonoActivation.NoEdit;
                    }else if (ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.Default, editableAttr)) {
                    	column.CellActivation = controlSchema.Type == ControlType.MapForeign ? MonoActivation.NoEdit : MonoActivation.AllowEdit;
                    }
                }
                if(attributes.ContainsKey("allowempty")) {
                    // Only "false" sets the tag; other values do not clear a tag set earlier.
                    if(attributes["allowempty"].ToString().Equals("false", StringComparison.OrdinalIgnoreCase)) {
                        column.Tag = NOT_EMPTY;
                    }
                }

                if(attributes.ContainsKey("show_disable")) {
                    if(attributes["show_disable"].ToString() == "1") {
                        // The prefix is added once, so repeated calls do not stack it.
                        if(!column.Header.Caption.StartsWith("~H_")) {
                            column.Header.Caption = "~H_" + column.Header.Caption;
                        }
                    }
                }

                // Runs after the specific attributes above, leaving the remaining ones to the
                // shared utility.
                Allabex.Meta.MonoViews.Utils.GridUtils.SetColumnsPropertiesByAttributes(column, attributes);
            }
        }

        public void SetFormat(string tableName, string columnName, SerializableDictionary<string, string> attributes) {
            string format = "";
            if(attributes.ContainsKey("format")) {
                string formatAttribute = attributes["format"];
                if(!string.IsNullOrEmpty(formatAttribute)) {
                    // A value with one dot is used as given. A single integer n gives "-" followed
                    // by n letters 'n', so "3" becomes "-nnn". Any other single word is used as
                    // given.
                    if(formatAttribute.Split('.').Length == 2) {
                        format = formatAttribute;
                    } else if(formatAttribute.Split('.').Length == 1) {
                        int i;
                        if(int.TryParse(formatAttribute, out i)) {
                            format = "-" + new string('n', i);
                        } else {
                            format = formatAttribute;
                        }
                    }
                }
            }
        }

        public void SetRowActivation(MonoGridRow row, MonoActivation activation) {
            // Any earlier entry for the row is dropped, so a non-AllowEdit activation clears all
            // of its cells.
            int rowIndex = row.Control.Rows.IndexOf(row);
            if(m_prohibitedCellsForDictionaryCall.ContainsKey(rowIndex)) {
                m_prohibitedCellsForDictionaryCall.Remove(rowIndex);
            }
            if(activation == MonoActivation.AllowEdit) {
                // AllowEdit lists every column key of the row, which makes DictionarySelect return
                // false for all of its cells.
                m_prohibitedCellsForDictionaryCall.Add(rowIndex, row.Cells.Cast<MonoGridCell>().Select((cell) => cell.Column.Key).ToList());
            }
        }

        public void SetCellActivation(MonoGridCell cell, MonoActivation activation) {
            int rowIndex = cell.Row.Control.Rows.IndexOf(cell.Row);
            // AllowEdit adds the cell's key to its row entry and creates the entry if needed;
            // other activations remove it.
            if(activation == MonoActivation.AllowEdit) {
                if(!m_prohibitedCellsForDictionaryCall.ContainsKey(rowIndex)) {
                    m_prohibitedCellsForDictionaryCall.Add(rowIndex, new List<string>() {cell.Column.Key});
                }else{
                    m_prohibitedCellsForDictionaryCall[rowIndex].Add(cell.Column.Key);
                }
            } else {
                if(m_prohibitedCellsForDictionaryCall.ContainsKey(rowIndex) &&
                   m_prohibitedCellsForDictionaryCall[rowIndex].Contains(cell.Column.Key)) {
                       m_prohibitedCellsForDictionaryCall[rowIndex].Remove(cell.Column.Key);
                       // Empty entries are removed so that ContainsKey holds only for rows that
                       // still list cells.
                       if(m_prohibitedCellsForDictionaryCall[rowIndex].Count == 0) {
                           m_prohibitedCellsForDictionaryCall.Remove(rowIndex);
                       }
                }
            }
        }

        public void PaintRowSelector(MonoGridRow row, bool isRowAdded) {
            // Rows are collected without duplicates.
            if(!m_changedRows.Contains(row)) {
                m_changedRows.Add(row);
            }
        }

        public void Configure(GridSettingsMask invMask) {
            GridUtils.Configure(MonoGrid, invMask);
        }

        protected void UpdateGrid() {
            // Repaints on every call, but formats only before the first successful run.
            MonoGrid.Invalidate();
            if(!m_initialized) {
                Format();
                // Setting this makes later BindData calls save the profile before rebinding.
                m_initialized = true;
            }
        }

        /// <summary>
        /// Hides every grid column, then shows only those described by a MapSimple-type schema of
        /// the grid's table. Shown columns get titles, calculations, not-empty tags, checkbox
        /// captions, combo styles and currency formats. Returns early without a document schema.
        /// </summary>
        protected void Format() {

            if(Schema == null || Schema.DocumentSchema == null)
                return;

            #region Скрываем все колонки

            foreach(MonoGridColumn gridColumn in MonoGrid.Columns) {
                gridColumn.Hidden = true;
                gridColumn.ExcludeFromColumnChooser = true;
            }

            #endregion


            // Iterates all control schemas of the document, not the cached GridColumnFields.
            foreach (var schema in this.GetControlSchemas().Values) {
                //Колонки таблицы грида
                if(String.Compare(schema.TableName, Schema.TableName, true) != 0 ||
                    (schema.Type & ControlType.MapSimple) != ControlType.MapSimple)
                    continue;
                
                string key = schema.ColumnName;
                if(schema.Type == ControlType.MapForeign && !String.IsNullOrEmpty(schema.KeyColumnName))
                    key = schema.KeyColumnName;

                // Schemas with no matching grid column are skipped.
                if(MonoGrid.Columns.IndexOf(key) < 0)
                    continue;
                
                //Настройки колонки
                MonoGrid.Columns[key].Header.Caption = schema.Title;

                MonoGrid.Columns[key].Hidden = false;
                MonoGrid.Columns[key].ExcludeFromColumnChooser = false;


                //Вычислимые колонки
                if(schema.Attributes != null) {
                    if(schema.Attributes.ContainsKey("autonumcalculation")) {
                        // Calculation objects are built with the outcome, table, column key and
                        // expression text; this method keeps no reference to them.
                        new AutoNumCalculation2(OutcomeInfo, schema.TableName, key, schema.Attributes["autonumcalculation"].ToString());
                    }
                    if(schema.Attributes.ContainsKey("autostrcalculation")) {
                        new AutoStrCalculation2(OutcomeInfo, schema.TableName, key, schema.Attributes["autostrcalculation"].ToString());
                    }
                    
                    if(schema.Attributes.ContainsKey("allowempty")) {
                        if(schema.Attributes["allowempty"].ToString().Equals("false", StringComparison.OrdinalIgnoreCase)) {
                            MonoGrid.Columns[key].Tag = NOT_EMPTY;
                        }
                    }
                }


                //чекбоксы
                if(schema.Type == ControlType.MapBool){
                    MonoGrid.Columns[key].Header.Caption = "~CHK_" + schema.Title;
                }   

                //выпадающие списки
                if(schema.Type == ControlType.MapForeign){
                    // Without a key column the column becomes a drop-down list filled with the
                    // ComboValues keys. With a key column it becomes a drop-down, and the loop
                    // below adds nothing, giving an empty list, unlike SetComboSource.
                    if(String.IsNullOrEmpty(schema.KeyColumnName)){
                        MonoGrid.Columns[schema.ColumnName].Style = MonoGridColumnStyle.DropDownList;
                    }else{
                        MonoGrid.Columns[schema.KeyColumnName].Style = MonoGridColumnStyle.DropDown;
                    }

                    List<String> list = new List<string>();
                    foreach(string s in schema.ComboValues.Keys){
                        if(string.IsNullOrEmpty(schema.KeyColumnName)){
                            list.Add(s);
                        }
                    }
                    MonoGrid.Columns[key].ValueList = list;
                }


                if(schema.Type == ControlType.MapSCurrency) {
                    // For example 1234567.5 is displayed as "1,234,567.50".
                    MonoGrid.Columns[schema.ColumnName].Style = MonoGridColumnStyle.Currency;
                    MonoGrid.Columns[schema.ColumnName].Format = "##,###,##0.00";
                }

            }//foreach

            #region BugId: 13665 "Установка свойств для набора колонок"

            // Set-level properties are applied after all per-column settings, using the grid's
            // ReadOnly flag.
            GridUtils.SetColumnProperties(MonoGrid,/*allowUpdate*/false, ReadOnly, /*invMask*/false);
            #endregion
        }

        /// <summary>
        /// Метод предназначен для вызова метода 
        /// схемы контрола, вызываемого при проверке контрола (потере фокуса)
        /// </summary>
        /// <param name="controlStateInfo"></param>
        public void SetControlStatus(ControlStateInfo controlStateInfo) {
            if(MonoGrid == null || MonoGrid.Rows == null)
                return;
                if(controlStateInfo.ColumnIndex >= 0 && controlStateInfo.RowIndex >= 0) {
                    // Unlike the other overload, RowIndex is treated as a position in
                    // MonoGrid.Rows.
                    MonoGridCell gCell = MonoGrid.Rows[controlStateInfo.RowIndex].Cells[controlStateInfo.ColumnIndex];

                    if(controlStateInfo.Status == ControlStatus.Pending) {
                        controlStateInfo.Status = string.IsNullOrEmpty(gCell.Text) ? ControlStatus.Valid : ControlStatus.Invalid;
                    }
                    string key = gCell.Column.Key;
                    if(!GridColumnFields.ContainsKey(key) || GridColumnFields[key].ControlLostFocusMethod == null) {
                        return;
                    }
                    switch(controlStateInfo.Status) {
                        //Ошибка
                        case ControlStatus.Invalid:
                            if(!m_cellsNotValid.ContainsKey(gCell))
                                CellsNotValid.Add(gCell, controlStateInfo.ControlStatusDescription);
                            PaintHeader(gCell);
                            break;

                        //Нет ошибки
                        case ControlStatus.Valid:
                            if(m_cellsNotValid.ContainsKey(gCell))
                                CellsNotValid.Remove(gCell);
                            PaintHeader(gCell);
                            break;
                    }//switch
                }//if визибла
        }

        /// <summary>
        ///  Метод предназначен для получения атрибутов контрола, используемых при обращении 
        ///  к справочному окну
        /// </summary>
        /// <returns></returns>
        public DictionaryArguments GetControlInfo() {
            // Returns null when no cell is active; otherwise indices are grid positions, the state
            // is Toggle, and ClearFlag is set when the active cell's text is empty.
            DictionaryArguments o;
            if(MonoGrid.ActiveCell == null) {
                o = null;
            } else {
                o = new DictionaryArguments {
                    ControlSchema = Schema,
                    ControlStateInfo = {
                        ColumnIndex = MonoGrid.Columns.IndexOf(MonoGrid.ActiveCell.Column),
                        RowIndex = MonoGrid.Rows.IndexOf(MonoGrid.ActiveCell.Row),
                        State = ControlState.Toggle,
                        RowsCount = MonoGrid.Rows.Count
                    },
                    ClearFlag = String.IsNullOrEmpty(MonoGrid.ActiveCell.Text),
                    ControlText = MonoGrid.ActiveCell.Text,
                    ShowSelectForm = true // для гридов по умолчанию true, т.к. пристутствует кнопка, вызывающая .sформу
                };
            }//else
            return o;
        }
        /// <summary>
        /// Получить статус грида
        /// </summary>
        /// <param name="setFocus">Устанавливать ли фокус на грид</param>
        /// <returns></returns>
        public ControlStatus GetControlStatus(bool setFocus){
            // Recorded invalid cells take priority and give Invalid; only when none exist are the
            // NOT_EMPTY columns scanned. The first empty cell found returns NotEmpty at once.
            ControlStatus status;
            //Есть информация об ошибках
            if (CellsNotValid.Count > 0) {
                // Cделаем активной ячейку с первым значением из информации об ошибках
                if (setFocus)
                    MonoGrid.ActiveCell = CellsNotValid.Keys.First();
                // With setFocus, the first key enumerated from CellsNotValid becomes the active
                // cell.
                status = ControlStatus.Invalid;
            } else {
                foreach(MonoGridColumn column in MonoGrid.Columns) {
                    if((string)column.Tag == NOT_EMPTY) {
                        foreach(MonoGridRow row in MonoGrid.Rows) {
                            // DBNull.Value converts to an empty string, so database nulls count as
                            // empty.
                            if (string.IsNullOrEmpty(row.Cells[column.Key].Value.ToString())) {
                                if(setFocus)
                                    MonoGrid.ActiveCell = row.Cells[column];
                                return ControlStatus.NotEmpty;
                            }//if
                        }//foreach
                    }//if
                }//foreach
                status = ControlStatus.Valid;
            }//else
            return status;
        }

        /// <summary>
        /// Осуществляет переход на следующий контрол,
        /// передавая при этом необходимую информацию о последней вводимой ячейке
        /// </summary>
        /// <param name="controlStateInfo"></param>
        public void MoveNextControl(ControlStateInfo controlStateInfo) {
            // Acts only when the grid has focus and a row is active.
            if (!MonoGrid.Focused || MonoGrid.ActiveRow == null)
                return;
            // Finds the highest index among visible columns of the active row; with visible
            // indices 0, 2 and 5, controlIndex becomes 5.
            int controlIndex = 0, columnIndex = 0;
            foreach(MonoGridCell cell in MonoGrid.ActiveRow.Cells) {
                if(!cell.Column.Hidden) {
                    if(cell.Column.Index > columnIndex) {
                        columnIndex = cell.Column.Index;
                        controlIndex = cell.Column.Index;
                    }
                }
            }
            #region переход в случае вывода окна об ошибке по нажатию Tab, без изменения строки
            // In multiband mode with no active cell, the cell is restored from controlStateInfo:
            // the data row whose DataRow sits at RowIndex in its table gets the cell at
            // ColumnIndex activated, if that many cells exist.
            if(MonoGrid.ActiveCell == null && MultiBand) {
                    foreach(MonoGridRow row in MonoGrid.Rows.Where(r => r.RowType == MonoRowType.Data)) {
                        DataRow dr = row.GetDataRow();
                        if((dr.Table.Rows.IndexOf(dr) == controlStateInfo.RowIndex) && row.Cells.Count > controlStateInfo.ColumnIndex) {
                            MonoGrid.ActiveCell = row.Cells[controlStateInfo.ColumnIndex];
                            break;
                        }
                    }
            }
            #endregion
            // Leaving the rightmost visible cell of the last row first tries to append a row
            // through AddNewRow.
            if(MonoGrid.ActiveCell != null) {
                //находимся на последней ячейке (крайней правой)
                if (controlIndex == MonoGrid.ActiveCell.Column.Index) {
                    //Если ActiveRow последняя (т.е. после нее уже нет строк)
                    if (MonoGrid.Rows.Count == MonoGrid.ActiveRow.Index + 1) {
                        AddNewRow();
                    }
                    SelectNextEditableCell();
                } else {
                    m_enterWasProcessedAsLostFocus = false;
                }//else
            }
        }

        /// <summary>
        /// Builds HTML table-row fragments without the enclosing table. Each invalid cell gives one
        /// row, followed by one row for each empty cell of a NOT_EMPTY column. Row numbers are
        /// one-based, so the third grid row is reported as 3.
        /// </summary>
        public string GetControlStatusDescription() {
            StringBuilder sb = new StringBuilder();
            if(CellsNotValid.Count() > 0) {
                sb.AppendLine(String.Join(String.Empty, CellsNotValid.Select(cell => String.Format("<tr><td>Колонка \"{0}\", строка {1}</td><td>{2}</td></tr>",
                                                                                                   cell.Key.Column.Header.Caption,
                                                                                                   cell.Key.Row.Control.Rows.IndexOf(cell.Key.Row) + 1,
                                                                                                   String.IsNullOrEmpty(cell.Value)? "значение не определено в справочнике" : cell.Value)).ToArray()));
            }
            foreach(MonoGridColumn column in MonoGrid.Columns) {
                if((string)column.Tag == NOT_EMPTY) {
                    foreach(MonoGridRow row in MonoGrid.Rows) {
                        if(!string.IsNullOrEmpty(row.Cells[column.Key].Value.ToString()))
                            continue;
                            sb.AppendLine(string.Format("<tr><td>Колонка \"{0}\", строка {1}</td><td>значение не может быть пустым</td></tr>",
                                                        column.Header.Caption, row.Control.Rows.IndexOf(row) + 1));
                    }
                }
            }
            return sb.ToString();
        }

        #endregion

        #endregion KSControls2 members

        #region  Handlers
        void SetCellError(MonoGridCell gCell, ControlStatus status) {
            // Cells of rows without a bound DataRow are skipped; otherwise the status tooltip text
            // becomes the DataRow's column error.
            DataRow dataRow = gCell.Row.GetDataRow();
            if(dataRow == null)
                return;
            dataRow.SetColumnError(gCell.Column.Key, KSControlMixin.GetTooltipText(status, null));
        }
        #endregion

        #region ToolbarsManager event handlers

        void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e) {
            // Only tools whose Tag is a navigation node raise ToolClick; the current Schema is
            // passed, which may be a column schema if a per-cell handler swapped it.
            var item = ToolbarsManager.Tools[e.Tool.Key].Tag as Allabex.Core.Tree.INode<Allabex.Core.DomainObjects.Nodes.INavigationItem>;
            if(item == null)
                return;
            if ((ToolClick != null)) {
                ToolClick(this, new ControlToolbarEventArgs(null, item.Data, Schema));
            }
        }

        #endregion

        #region IKSControls2 members

        public void PaintHeader(MonoGridCell gCell) {
        }
        #endregion

        #region =================doScript================

        /// <summary>
        /// Raises DictionaryCallEvent for the active cell once every gate passes: the
        /// NeedDictionaryCall flag, the cell not being listed in
        /// m_prohibitedCellsForDictionaryCall, a known column schema, and a dictionary or
        /// lost-focus method. Returns true when it got that far, even without subscribers.
        /// </summary>
        protected bool DictionarySelect(string controlText, bool clearFlag, bool showForm, ControlState controlState){
            if(!NeedDictionaryCall)
                return false;
            //Если операция вставки и данная ячейка/строка имеет запрет на изменение - не вызываем плагины
            int rowIndex = MonoGrid.Rows.IndexOf(MonoGrid.ActiveRow);
            if(m_prohibitedCellsForDictionaryCall.ContainsKey(rowIndex) &&
                m_prohibitedCellsForDictionaryCall[rowIndex].Contains(MonoGrid.ActiveCell.Column.Key)) {
                    return false;
            }
            // Swaps Schema to the active column's schema and throws for an unknown column key.
            GetControlSchema(MonoGrid.ActiveCell);

            if(Schema == null)
                return false;
            if(Schema.ControlDictionaryMethod == null && Schema.ControlLostFocusMethod == null)
                return false;

            DataRow dataRow = MonoGrid.ActiveCell.Row.GetDataRow();
            int visibleRowIndex = dataRow.Table.Rows.IndexOf(dataRow);
            // The DataTable position goes into RowIndex and the grid position into
            // VisibleRowIndex. A row stored at table position 4 but shown third in a sorted grid
            // gives RowIndex 4 and VisibleRowIndex 2.
            DictionaryArguments dictionaryArgs =  PrepareDictionaryArguments(Schema, MonoGrid.ActiveCell.Column.Index, visibleRowIndex, MonoGrid.Rows.IndexOf(MonoGrid.ActiveCell.Row), MonoGrid.Rows.Count, controlText, showForm, controlState, CellsNotValid.Keys.Contains(MonoGrid.ActiveCell));
            if (DictionaryCallEvent != null) {
                // Cleared before raising, so a DictionarySelect call made from inside the handler
                // returns false.
                NeedDictionaryCall = false;
                DictionaryCallEvent(this, dictionaryArgs);
            }
            return true;
        }

        /// <summary>
        /// Here ClearFlag is true only for a Toggle state with empty text; the overload with a link
        /// sets it for any empty text.
        /// </summary>
        DictionaryArguments PrepareDictionaryArguments(ControlSchema2 schema, int columnIndex, int rowIndex, int visibleRowIndex, int rowsCount, string controlText, bool showForm, ControlState controlState, bool needValidate){
            DictionaryArguments o = new DictionaryArguments {
                                        ControlSchema = schema,
                                        ControlStateInfo = {
                                                               ColumnIndex = columnIndex,
                                                               RowIndex = rowIndex,
                                                               VisibleRowIndex = visibleRowIndex,
                                                               State = controlState,
                                                               RowsCount = rowsCount
                                                           },
                                        ClearFlag = ((controlState == ControlState.Toggle) && (String.IsNullOrEmpty(controlText))),
                                        ControlText = controlText,
                                        ShowSelectForm = showForm,
                                        NeedValidate = needValidate
                                    };
            return o;
        }
        public void SetComboSource(ControlSchema2 controlSchema, string columnName) {
            // Same style rule as Format. With a key column, though, the list is filled with the
            // ComboValues values rather than left empty, and it goes to the column named by
            // columnName.
            if(String.IsNullOrEmpty(controlSchema.KeyColumnName)){
                MonoGrid.Columns[controlSchema.ColumnName].Style = MonoGridColumnStyle.DropDownList;
            }else{
                MonoGrid.Columns[controlSchema.KeyColumnName].Style = MonoGridColumnStyle.DropDown;
            }

            List<String> list = new List<string>();
            foreach(string s in controlSchema.ComboValues.Keys){
                if(String.IsNullOrEmpty(controlSchema.KeyColumnName)){
                    list.Add(s);
                }else{
                    list.Add(controlSchema.ComboValues[s].ToString());
                }
            }
            MonoGrid.Columns[columnName].ValueList = list;
        }

        private DictionaryArguments PrepareDictionaryArguments(ControlSchema2 schema, int columnIndex, int rowIndex, int parentVisibleRowIndex, int visibleRowIndex, 
            int rowsCount, string controlText, bool showForm, ControlState controlState, bool needValidate, string link) {

            DictionaryArguments o = new DictionaryArguments {
                ControlSchema = schema,
                ControlStateInfo = {
                    ColumnIndex = columnIndex,
                    ParentVisibleRowIndex = parentVisibleRowIndex,
                    RowIndex = rowIndex,
                    VisibleRowIndex = visibleRowIndex,
                    State = controlState,
                    RowsCount = rowsCount
                },
                ClearFlag = string.IsNullOrEmpty(controlText),
                ControlText = controlText,
                ShowSelectForm = showForm,
                NeedValidate = needValidate,
                Link = link
            };
            return o;
        }
        #endregion

        void OnGridDoubleClickRow(object sender, MonoDoubleClickRowEventArgs e) {
            // Only data rows with a grid-level dictionary method open a linked document;
            // NeedDictionaryCall is not consulted here.
            if(!e.Row.IsDataRow)
                return;
            // Если не задан метод вызова документа по перкрёстной ссылке, то открытие по двойному щелчку не предусмотрено
            if(GridSchema.ControlDictionaryMethod == null)
                return;

            // Column 0, row index as both row and visible index, parent index -1 and an empty
            // link.
            DictionaryArguments dictionaryArgs = PrepareDictionaryArguments(GridSchema, 0, e.Row.Index, -1, e.Row.Index, MonoGrid.Rows.Count, null, false, ControlState.KeyEnter, false, String.Empty);

            string closeCode = OutcomeInfo.DocumentSettings.CloseCode;
            string closeCodeUnique = OutcomeInfo.DocumentSettings.CloseCodeUnique;
            // The active and checked document links are stored on OutcomeInfo before the event is
            // raised, so handlers can read them.
            OutcomeInfo.ActiveLink = MonoGrid.GetActiveDocumentLink(closeCode, closeCodeUnique);
            OutcomeInfo.CheckedLinks = MonoGrid.GetCheckedDocumentLinks(closeCode, closeCodeUnique, true);
            
            if(DictionaryCallEvent != null) {
                DictionaryCallEvent(this, dictionaryArgs);
            }
        }

        void UltraGrid_MouseEnterCell(object sender, MouseEnterCellEventArgs e){
            MonoGridCell gCell = e.Cell;
            string toolTipText = string.Empty;
            // Cells listed as invalid get an empty tooltip here, and each hover over another cell
            // swaps Schema through GetControlSchema.
            if((gCell != null) && (!CellsNotValid.Keys.Contains(gCell))) {
                GetControlSchema(gCell);
                //BugID:39607
                if(Schema.Attributes != null && Schema.Attributes.Keys.Contains("tooltip")) {
                    toolTipText = Schema.Attributes["tooltip"];
                }
                if(Schema.Attributes != null && Schema.Attributes.Keys.Contains("calctooltip")) {
                    string calcTooltip = Schema.Attributes["calctooltip"];
                    // Split keeps captured names. "Code {Num} of {Date}" yields "Code ", "Num", "
                    // of ", "Date" and "", and only tokens still present as "{token}" count as
                    // placeholders.
                    Regex regEx = new Regex(@"{([\w]+)}", RegexOptions.IgnoreCase);
                    //BugID: 28355
                    string[] tokens = regEx.Split(calcTooltip.Trim());
                    int kCount = 0;
                    int kCurrent = 0;
                    foreach(string key in tokens) {
                        if(String.IsNullOrEmpty(key))
                            continue;
                        if(calcTooltip.Contains(string.Format("{{{0}}}", key))) {
                            kCount++;
                            // Placeholders naming no table column are counted but never resolved;
                            // values are XML-escaped before substitution.
                            if(gCell.Row.GetDataRow().Table.Columns.IndexOf(key.Trim()) >=0) {
                                string s = SecurityElement.Escape(gCell.Row.GetDataRow()[key.Trim()].ToString());
                                if(!String.IsNullOrEmpty(s))
                                    kCurrent++;
                                calcTooltip = calcTooltip.Replace(string.Format("{{{0}}}", key), s);
                            }
                        }
                    }
                    // The computed text is used only when every placeholder resolved to a
                    // non-empty value. With Num=12 and Date empty, kCount is 2 and kCurrent is 1,
                    // so only the plain tooltip remains. When both exist they are joined with ":
                    // ".
                    if(kCount == kCurrent)
                        toolTipText = !String.IsNullOrEmpty(toolTipText) ? toolTipText + ": " + calcTooltip : calcTooltip;
                }
            }//if
            e.TooltipText = toolTipText;
        }
        void OnGridAfterEnterEditMode(object sender, EventArgs e) {
            // Swaps Schema to the edited column's schema before the checks below.
            GetControlSchema(MonoGrid.ActiveCell);


            if(Schema == null || !MonoGrid.ActiveCell.Row.IsDataRow) {
                return;
            }

            //Кнопка вызова формы
            if(Schema.ControlDictionaryMethod != null && Schema.Type != ControlType.MapForeign) {
                // Removing before adding keeps the handler attached once per cell however often
                // edit mode is entered.
                MonoGrid.ActiveCell.EditorButtonClicked -= OnEditorButtonClicked;
                MonoGrid.ActiveCell.EditorButtonClicked += OnEditorButtonClicked;
                MonoGrid.ActiveCell.ShowEditorButton();
                AddDictImage();
            } else {
                MonoGrid.ActiveCell.HideEditorButton();
            }
            
        }
        void OnEditorButtonClicked(object sender, EventArgs e) {
            // Requires an editable attribute. MapForeign columns and RowAdd or True values return
            // without a call, so only other editable values open the dictionary.
            if(!Schema.Attributes.ContainsKey("editable"))
                return;

            object editableAttr = Schema.Attributes["editable"];

            if(Schema.Type == ControlType.MapForeign || ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.RowAdd, editableAttr) ||
                ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.True, editableAttr))
                return;
            NeedDictionaryCall = true;
            // Arms the gate so DictionarySelect passes its first check, without showing the select
            // form.
            DictionarySelect(MonoGrid.ActiveCell.Text, false, false, ControlState.KeyEnter);
        }

        void AddNewRow(){
            if(m_addNewRow && EnableAddRow){
                MonoGridCell savedActiveCell = MonoGrid.ActiveCell;
                // Adds the row through the shared task with the outcome and grid schema, then
                // restores the previously active cell.
                TaskProvider.Tasks["Meta.Document.AddRow"].Execute(new Dictionary<string, object> {
                    {"OutcomeInfo", OutcomeInfo},
                    {"ControlSchema", GridSchema}
                });
                MonoGrid.ActiveCell = savedActiveCell;
            }
            m_addNewRow = false;
        }

        void SelectNextEditableCell(){
        }

        void SelectPrevEditableCell() {
        }
        /// <summary>
        /// Вывод картинки справочника в ячейку, т.к. после вызова окна с выбором ячейки она затирается 
        /// </summary>
        public void AddDictImage(){
            if(MonoGrid.ActiveCell != null) {
                // Reloads the dictionary image because the editor button image is lost after the
                // selection window.
                MonoGrid.ActiveCell.EditorButtonImage = ResourceProvider.LoadImage("dict");
            }
        }
        public void SetFormat(string columnName, SerializableDictionary<string, string> attributes) {
        }

        string IKSControl.ProfileKey {
            // Explicit interface members forward to the base control's ProfileKey and Name.
            get { return base.ProfileKey; }
            set { base.ProfileKey = value; }
        }

        string IKSControl.Name {
            get { return base.Name; }
            set { base.Name = value; }
        }
    }//class
}//namespace
