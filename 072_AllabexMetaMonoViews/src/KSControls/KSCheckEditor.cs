/*
 * Two schema-driven editor controls for document forms: a check box and a combo box. Each binds to
 * one column of the DataSet held by OutcomeInfo.Outcome, which must be a RelationalOutcome, at the
 * row given by Schema.DefaultBindingPosition. Each reports an empty or OK status for validation
 * and raises DictionaryCallEvent so handlers can react to a changed value. The check box raises
 * the event only after it has been entered, so values pushed in by binding stay quiet. The combo
 * box queues a call when its text changes after BindData and raises it on Validating. Initialize
 * and AdditionalTune read Schema, so it must be set first.
 */
using System;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.Utils;
using Allabex.Core.MonoViews.Utils;
using DomainObjects = Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using System.Drawing;
using MonoControls = Allabex.Core.MonoControls;

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary>
    /// Check-box editor whose value counts as empty when unchecked, and whose changes are reported
    /// through DictionaryCallEvent with the text "1" or "0".
    /// </summary>
    public class KSCheckEditor2 : MonoControls.MonoGtkEditors.MonoCheckEditor, IDictionaryControl, IValidateControl, IKSControl, Allabex.Core.Views.Controls.IProfileControl
    {
        /// <summary>
        /// Set true in OnEnter and cleared by BindData when the box is not focused.
        /// OnCheckedValueChanged raises DictionaryCallEvent only while it is true, so changes made
        /// by data binding before the user enters the box are not reported.
        /// </summary>
        protected Boolean m_allowDictionaryCall;

        //Ignore profile properties
        [System.ComponentModel.Browsable(false)]
        public Boolean ProfileEnabled { 
            // Always reports false, and the setter discards any value, so profile handling stays
            // off for this control.
            get {
                return false;
            }
            set{

            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Description("Ключ профиля")]
        [System.ComponentModel.DefaultValue("")]
        public String ProfileKey { get; set; }

        [System.ComponentModel.Browsable(false)]
        public DomainObjects.ControlSchema2 Schema { get; set; }

        [System.ComponentModel.Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo { get; set; }
        [System.ComponentModel.Browsable(false)]
        public KSControlsCollection KSControls { get; set; }
        [System.ComponentModel.Browsable(false)]
        public IKSControl LabelControl { get; set; }

        [System.ComponentModel.Description("Разрешена привязка к данным")]
        [System.ComponentModel.DefaultValue(true)]
        public Boolean IsBindable { get; set; }

        [System.ComponentModel.Description("Привязываемое свойство")]
        [System.ComponentModel.DefaultValue("Checked")]
        public String BindingPropertyName { get; set; }

        [System.ComponentModel.Description("Разрешено пустое значение")]
        [System.ComponentModel.DefaultValue(true)]
        public Boolean AllowEmpty { get; set; }

        /// <summary>
        /// Empty means not checked; a box bound to false reads as empty.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Boolean IsEmpty { get { return !this.Checked; } }

        [System.ComponentModel.Description("Только для чтения")]
        [System.ComponentModel.DefaultValue(false)]
        public Boolean ReadOnly { get; set; }

        [System.ComponentModel.Browsable(false)]
        public String ObjectCode { get { return Schema == null ? null : Schema.ObjectCode; } }

        public Boolean IsClassicStyle { get; set; }
        public Boolean AltVisible { get; set; }
        public Boolean DictionaryEnabled { get; set; }

        public KSCheckEditor2()
            : base()
        {
            // Applies the platform font first; AdditionalTune later replaces it with the
            // configured or label font.
            Core.MonoViews.Utils.FormUtils.SetPlatformSpecificFont(this);
            // BindData passes this property name to ControlUtils.BindData, so the box binds
            // through CheckedValue.
            this.BindingPropertyName = "CheckedValue";
            this.IsBindable = true;
        }

        public KSCheckEditor2(Boolean useIntermediateState)
            : this()
        {
            if (useIntermediateState)
            {
            }
        }

        public KSCheckEditor2(Boolean useIntermediateState, Boolean cellDataTypeIsString)
            : this()
        {
            // Both flags must be true for a three-state box; for example (true, false) leaves an
            // ordinary two-state box.
            if (useIntermediateState && cellDataTypeIsString)
            {
                this.ThreeState = true;
            }
        }

        #region IDictionaryControl Members

        public event EventHandler<DictionaryArguments> DictionaryCallEvent;

        #endregion

        #region IProfileControl Members

        public void LoadProfile()
        {
        }

        public void SaveProfile()
        {
        }

        public void ClearProfile()
        {
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// Sets the configured font first, then lets a label override it. With a label, the label
        /// is hidden and its text, colour and font move onto the check box, so the caption appears
        /// beside the box itself. With no label, the schema title is used. With neither, Text is
        /// left as it was.
        /// </summary>
        public void AdditionalTune()
        {
            this.Font = Core.Configuration.CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.Font;

            if (this.LabelControl == null && this.Schema != null)
            {
                this.Text = this.Schema.Title;
            }
            if (this.LabelControl != null)
            {
                MonoControl label = (MonoControl)this.LabelControl;
                label.Visible = false;
                this.Text = label.Text;
                this.ForeColor = label.ForeColor;
                this.Font = label.Font;
            }
            // The size is fixed at 13 by 13 after the caption is set, whatever text was assigned.
            this.Width = 13;
            this.Height = 13;
        }

        #endregion

        #region IBindable Members

        /// <summary>
        /// Rebinds the box to tableName.colName at the schema's default row. Before binding, a null
        /// or DBNull cell is written back as false, so the source always holds a boolean for this
        /// row.
        /// </summary>
        public void BindData()
        {
            // While the user is in the box, the flag set by OnEnter is kept, so rebinding during
            // editing does not stop change reports.
            if (!this.Focused)
            {
                m_allowDictionaryCall = false;
            }
            // Removes earlier bindings so that repeated calls do not add a second binding to the
            // same property.
            this.DataBindings.Clear();

            var tableName = KSControlMixin.GetTableName(this);
            var colName = KSControlMixin.GetColumnName(this);
            // The cast runs before the name check, so OutcomeInfo must be set even when there is
            // nothing to bind.
            var dataSet = ((Core.Data.RelationalOutcome)this.OutcomeInfo.Outcome).Data;

            if (String.IsNullOrEmpty(tableName) || String.IsNullOrEmpty(colName))
            {
                return;
            }
            try
            {
                // A table name not found in the DataSet makes the later access throw, and the
                // catch below reports it.
                var table = dataSet.Tables[tableName];
                if (table.Columns.IndexOf(colName) < 0)
                {
                    return;
                }
                // Replacing null with false in the row itself, for example DBNull becoming false,
                // means the bound property never receives a missing value.
                if (Core.Utils.Utils.IsNullOrDBNull(table.Rows[this.Schema.DefaultBindingPosition][colName]))
                {
                    table.Rows[this.Schema.DefaultBindingPosition][colName] = false;
                }
                var sourceDataMember = string.Format("{0}.{1}", tableName, colName);
                ControlUtils.BindData(this, this.BindingPropertyName, dataSet, sourceDataMember, this.Schema.DefaultBindingPosition);
                // The collection was cleared above, so index 0 is the binding just added; a null
                // arriving later is shown as unchecked.
                this.DataBindings[0].NullValue = false;
            }
            catch (Exception ex)
            {
                // Shows and logs the error, naming table and column; the control stays without a
                // binding.
                Core.Utils.ErrorHelper.ShowAndLogError(string.Format("Ошибка построения документа. Не удалось привязать данные к элементу управления [{0}.{1}]", tableName, colName), ex);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The base handler runs first, then the event is raised only when a schema with a
        /// lost-focus method exists and the user has entered the box.
        /// </summary>
        protected override void OnCheckedValueChanged()
        {
            base.OnCheckedValueChanged();
            if (this.Schema == null || this.Schema.ControlLostFocusMethod == null || !m_allowDictionaryCall)
            {
                return;
            }

            // The checked state is sent as "1" or "0" with state AfterTextChanged; DoNotAnimate is
            // set on the arguments.
            var controlInfo = new DictionaryArguments
            {
                ControlSchema = this.Schema,
                ControlStateInfo = { State = ControlState.AfterTextChanged },
                ControlText = this.Checked ? "1" : "0",
                DoNotAnimate = true
            };
            this.DictionaryCallEvent(this, controlInfo);
        }

        protected override void OnEnter(EventArgs e)
        {
            // The flag is set before the base handler runs, so any value change made while
            // entering is already reported.
            m_allowDictionaryCall = true;
            base.OnEnter(e);
        }

        #endregion

        #region Methods

        public DictionaryArguments GetControlInfo()
        {
            return null;
        }

        #endregion

        #region IValidate Members

        /// <summary>
        /// Returns NullValueException when KSControlMixin.GetEmptyStatus returns false, optionally
        /// moving focus to the box first; otherwise returns Ok.
        /// </summary>
        public ControlStatus GetControlStatus(Boolean setFocus)
        {
            if (!KSControlMixin.GetEmptyStatus(this))
            {
                if (setFocus)
                {
                    ControlUtils.SetFocus(this);
                }
                return ControlStatus.NullValueException;
            }
            return ControlStatus.Ok;
        }

        public void SetControlStatus(ControlStateInfo controlStateInfo, MonoToolTipManager ultraToolTipManager)
        {
        }

        #endregion

        #region IKSControl Members

        /// <summary>
        /// Acts only for a Keydown state and only when the box passes validation; it then activates
        /// the enclosing form and asks FormUtils to move on in the down direction.
        /// </summary>
        public void MoveNextControl(ControlStateInfo controlStateInfo)
        {
            if (controlStateInfo.State == ControlState.Keydown)
            {
                if (this.GetControlStatus(false) == ControlStatus.Ok)
                {
                    // When the direct parent is another check editor, its parent is used as the
                    // form instead.
                    MonoControl mdiForm = (Parent.GetType() == GetType()) ? Parent.Parent : Parent;
                    ControlUtils.ActivateMdiForm(mdiForm);
                    if (mdiForm != null)
                    {
                        //moving to the next control.
                        Utils.FormUtils.GetNextControl(mdiForm, this, MonoKeys.MonoDown);
                    }
                }
            }
        }

        /// <summary>
        /// Returns one HTML table row naming the control when it fails the empty check, and an
        /// empty string when it passes, so callers can join rows from many controls.
        /// </summary>
        public string GetControlStatusDescription()
        {
            if (!KSControlMixin.GetEmptyStatus(this))
            {
                return string.Format("<tr><td>{0}</td><td>не может быть пустым</td></tr>", KSControlMixin.GetControlName(this));
            }
            return string.Empty;
        }

        /// <summary>
        /// Explicit interface member that reads and writes the control's own Name.
        /// </summary>
        String IKSControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        #endregion
    }
    /// <summary>
    /// Combo-box editor that binds its Text to the schema's column and its Value to the key column,
    /// and raises DictionaryCallEvent on validation after the text has changed.
    /// </summary>
    public class KSComboEditor2 : MonoControls.MonoGtkEditors.MonoComboEditor, IDictionaryControl, IComboControl, IValidateControl, IKSControl, Allabex.Core.Views.Controls.IProfileControl
    {
        /// <summary>
        /// The first flag is set at the end of BindData; after that every text change sets the
        /// second, which OnValidating, DictionarySelect or MoveNextControl clears again.
        /// </summary>
        private Boolean m_isBindingContextChanged, m_needDictionaryCall;

        //Ignore profile properties
        [System.ComponentModel.Browsable(false)]
        public Boolean ProfileEnabled
        {
            // Always false; the setter ignores its value, so the assignment in the constructor has
            // no effect.
            get
            {
                return false;
            }
            set
            {

            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Description("Ключ профиля")]
        [System.ComponentModel.DefaultValue("")]
        public String ProfileKey { get; set; }

        [System.ComponentModel.Browsable(false)]
        public DomainObjects.ControlSchema2 Schema { get; set; }

        [System.ComponentModel.Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo { get; set; }
        [System.ComponentModel.Browsable(false)]
        public KSControlsCollection KSControls { get; set; }
        [System.ComponentModel.Browsable(false)]
        public IKSControl LabelControl { get; set; }

        [System.ComponentModel.Description("Разрешена привязка к данным")]
        [System.ComponentModel.DefaultValue(true)]
        public Boolean IsBindable { get; set; }

        [System.ComponentModel.Description("Привязываемое свойство")]
        [System.ComponentModel.DefaultValue("Value")]
        public String BindingPropertyName { get; set; }

        [System.ComponentModel.Description("Разрешено пустое значение")]
        [System.ComponentModel.DefaultValue(true)]
        public Boolean AllowEmpty { get; set; }

        [System.ComponentModel.Browsable(false)]
        public Boolean IsEmpty { get { return String.IsNullOrEmpty(this.Text); } }

        [System.ComponentModel.Browsable(false)]
        public String ObjectCode { get { return Schema == null ? null : Schema.ObjectCode; } }

        public Boolean IsClassicStyle { get; set; }
        public Boolean AltVisible { get; set; }
        public Boolean DictionaryEnabled { get; set; }

        #region Constructors
        public KSComboEditor2()
            : base()
        {
            Core.MonoViews.Utils.FormUtils.SetPlatformSpecificFont(this);
            this.IsBindable = true;
            this.ProfileEnabled = false;
        }
        #endregion


        #region IDictionaryControl Members

        public event EventHandler<DictionaryArguments> DictionaryCallEvent;

        #endregion

        #region IProfileControl Members

        public void LoadProfile()
        {
        }

        public void SaveProfile()
        {
        }

        public void ClearProfile()
        {
        }

        /// <summary>
        /// Requires Schema. Forces the dictionary method type to ClickButton and chooses the
        /// drop-down style: list-only when the schema has no key column, editable when it has one.
        /// It then fills the items without auto-selecting a single entry.
        /// </summary>
        public void Initialize()
        {
            this.Schema.ControlDictionaryMethodType = Core.DomainObjects.ControlMethodType.ClickButton;
            this.DropDownStyle = (String.IsNullOrEmpty(this.Schema.KeyColumnName)) ? MonoControls.MonoDropDownStyle.DropDownList : MonoControls.MonoDropDownStyle.DropDown;
            SetComboSource(false);
        }

        /// <summary>
        /// Keeps disabled text in the normal control text colour and applies the configured font.
        /// It also reads the editable attribute: Disabled or Read make the combo read-only, and
        /// EditableList makes it editable. If Initialize runs after this, it resets the drop-down
        /// style.
        /// </summary>
        public void AdditionalTune()
        {
            this.Appearance.ForeColorDisabled = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ControlText);
            this.Font = Core.Configuration.CustomSettings<Core.Configuration.SystemSettings, Core.Configuration.PlatformConfigSection>.Config.Font;

            if (this.Schema.Attributes.ContainsKey("editable"))
            {
                Object editableValue = this.Schema.Attributes["editable"];
                if (DomainObjects.ControlAttributes.EqualsEditableAttr(DomainObjects.ControlAttributes.Editable.Disabled, editableValue) || DomainObjects.ControlAttributes.EqualsEditableAttr(DomainObjects.ControlAttributes.Editable.Read, editableValue))
                {
                    this.ReadOnly = true;
                }
                else if (DomainObjects.ControlAttributes.EqualsEditableAttr(DomainObjects.ControlAttributes.Editable.EditableList, editableValue))
                {
                    this.DropDownStyle = MonoControls.MonoDropDownStyle.DropDown;
                }
            }
        }

        #endregion

        #region IBindable Members

        /// <summary>
        /// Adds up to two bindings, Text to the display column and Value to the key column, each
        /// through its own BindingSource over the whole DataSet. Each binding is positioned at the
        /// schema's default row. A missing table or column skips that binding without an error.
        /// </summary>
        public void BindData()
        {
            this.DataBindings.Clear();

            var dataSet = ((Core.Data.RelationalOutcome)this.OutcomeInfo.Outcome).Data;
            var tableName = this.GetTableName();
            var colName = this.GetColumnName();
            var keyColName = this.GetKeyColumnName();

            if (dataSet.Tables.Contains(tableName))
            {
                if (!this.IsColumnNameEmpty() && dataSet.Tables[tableName].Columns.Contains(colName))
                {
                    var sourceDataMember = string.Format("{0}.{1}", tableName, colName);
                    var bindingSource = new System.Windows.Forms.BindingSource { DataSource = dataSet };
                    var binding = this.DataBindings.Add("Text", bindingSource, sourceDataMember);
                    // The control's value is written back to the data source when the control
                    // validates.
                    binding.DataSourceUpdateMode = MonoDataSourceUpdateMode.OnValidation;

                    if (binding.BindingManagerBase != null)
                    {
                        // The position is moved only when the binding has a manager, so that both
                        // bindings point at the same schema row.
                        binding.BindingManagerBase.Position = this.Schema.DefaultBindingPosition;
                    }
                }
                if (!this.IsKeyColumnNameEmpty() && dataSet.Tables[tableName].Columns.Contains(keyColName))
                {
                    var sourceDataMember = string.Format("{0}.{1}", tableName, keyColName);
                    var bindingSource = new System.Windows.Forms.BindingSource { DataSource = dataSet };
                    var binding = this.DataBindings.Add("Value", bindingSource, sourceDataMember);
                    binding.DataSourceUpdateMode = MonoDataSourceUpdateMode.OnValidation;

                    if (binding.BindingManagerBase != null)
                    {
                        binding.BindingManagerBase.Position = this.Schema.DefaultBindingPosition;
                    }
                }
            }
            // Set whether or not anything was bound, so later text changes queue a dictionary call
            // from here on.
            m_isBindingContextChanged = true;
        }
        #endregion

        #region Events

        /// <summary>
        /// The base validation runs first, then a queued dictionary call is made with the current
        /// text and the queue is cleared.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            base.OnValidating(e);
            if (m_needDictionaryCall)
            {
                DictionarySelect(this.Text);
                m_needDictionaryCall = false;
            }
        }
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Text changes made before the first BindData, such as filling items, do not queue a
            // dictionary call.
            if (m_isBindingContextChanged)
            {
                m_needDictionaryCall = true;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false without raising anything when there is no schema, or when the schema has
        /// neither a dictionary method nor a lost-focus method. Otherwise it raises
        /// DictionaryCallEvent for row 0 with the control's current Text, clears the pending flag
        /// and returns true, even when no handler is attached.
        /// </summary>
        protected Boolean DictionarySelect(String controlText)
        {
            if (this.Schema == null)
            {
                return false;
            } 
            else if (this.Schema.ControlDictionaryMethod == null && this.Schema.ControlLostFocusMethod == null)
            {
                return false;
            }

            var controlInfo = new DictionaryArguments
            {
                ControlSchema = this.Schema,
                ControlStateInfo = { RowIndex = 0, State = ControlState.AfterTextChanged },
                ControlText = this.Text,
                ClearFlag = false
            };
            if (DictionaryCallEvent != null)
            {
                this.DictionaryCallEvent(this, controlInfo);
            }
            m_needDictionaryCall = false;
            return true;
        }

        #endregion

        #region IComboControl Members

        /// <summary>
        /// Rebuilds the item list from the keys of Schema.ComboValues. With no key column, each key
        /// is passed twice; with a key column, the mapped value comes first and the key second. For
        /// example {"1": "Yes"} adds ("Yes", "1"). When setAlone is true and there is exactly one
        /// entry, that entry is selected.
        /// </summary>
        public void SetComboSource(Boolean setAlone)
        {
            this.Items.Clear();
            foreach (var comboKey in this.Schema.ComboValues.Keys)
            {
                if (string.IsNullOrEmpty(this.Schema.KeyColumnName))
                {
                    this.Items.Add(comboKey, comboKey);
                }
                else
                {
                    this.Items.Add(this.Schema.ComboValues[comboKey], comboKey);
                }
            }
            if (setAlone && this.Schema.ComboValues.Count == 1)
            {
                this.SelectedIndex = 0;
            }
        }

        public void SelectValue(String comboValue)
        {
        }

        /// <summary>
        /// Builds arguments for row 0 from the current text, with ShowSelectForm set so that the
        /// handler can offer a selection form.
        /// </summary>
        public DictionaryArguments GetControlInfo()
        {
            DictionaryArguments controlInfo = new DictionaryArguments
            {
                ControlSchema = this.Schema,
                ControlStateInfo = { RowIndex = 0, State = ControlState.AfterTextChanged },
                ControlText = this.Text,
                ShowSelectForm = true
            };
            return controlInfo;
        }
        #endregion

        #region IValidate Members

        /// <summary>
        /// Returns NullValueException when the empty check fails, focusing the combo first if
        /// asked; otherwise returns Ok.
        /// </summary>
        public ControlStatus GetControlStatus(Boolean setFocus)
        {
            if (!KSControlMixin.GetEmptyStatus(this))
            {
                if (setFocus)
                {
                    ControlUtils.SetFocus(this);
                }
                return ControlStatus.NullValueException;
            }
            return ControlStatus.Ok;
        }

        public void SetControlStatus(ControlStateInfo controlStateInfo, MonoToolTipManager ultraToolTipManager)
        {
        }

        #endregion

        #region IKSControl Members

        /// <summary>
        /// On Keydown, when the combo passes validation, activates the enclosing form (the
        /// grandparent if the parent is another combo editor). It then drops any queued dictionary
        /// call, so the next validation raises no event for this value.
        /// </summary>
        public void MoveNextControl(ControlStateInfo controlStateInfo)
        {
            if (controlStateInfo.State == ControlState.Keydown)
            {
                if (this.GetControlStatus(false) == ControlStatus.Ok)
                {
                    MonoControl mdiForm = (Parent.GetType() == GetType()) ? Parent.Parent : Parent;
                    ControlUtils.ActivateMdiForm(mdiForm);
                    if (mdiForm != null)
                    {
                        this.m_needDictionaryCall = false; //Do not need to dictionary call, dictionary check - value is entered by selection from combo    
                    }
                }
            }
        }

        /// <summary>
        /// Returns an HTML table row naming the control when the empty check fails, and an empty
        /// string when it passes.
        /// </summary>
        public string GetControlStatusDescription()
        {
            if (!KSControlMixin.GetEmptyStatus(this))
            {
                return string.Format("<tr><td>{0}</td><td>не может быть пустым</td></tr>", KSControlMixin.GetControlName(this));
            }
            return string.Empty;
        }

        /// <summary>
        /// Explicit interface member that reads and writes the control's own Name.
        /// </summary>
        String IKSControl.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        #endregion
    }
}
