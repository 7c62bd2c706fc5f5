/*
 * A masked text editor that binds its Text to a document field, applies display rules read from a
 * control schema, and can offer a dictionary lookup through a side button. AdditionalTune applies
 * schema attributes and the input mask. Initialize or BindData adds the lookup button once the
 * editor has a parent, and m_buttonCollectionSettled ensures this happens once. User edits set
 * m_needDictionaryCall and m_textChanged. Validation, Enter or the button then calls
 * DictionarySelect, which raises DictionaryCallEvent. The handler reports back through
 * SetControlStatus, which adds or removes the left "error" button that GetControlStatus reads as
 * the error state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.MonoWinMaskedEdit;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.AutoCalculation;

namespace Allabex.Meta.MonoViews.KSControls
{
    #region << KSMaskedEditor >>
    /// <summary>
    /// Редактор для ввода текста или чисел с поддержкой масок.
    /// Располагается на панели KSMetaDataPanel и, при заполнении схемы метаописания ControlSchema, автоматически заполняется значением из документа DataDocument.
    /// </summary>
    public class KSMaskedEditor : MonoMaskedEdit, IDictionaryControl, IValidateControl, IKSControl, IProfileControl
    {
        #region Данные

        /// <summary>
        /// Gate checked first in DictionarySelect, which returns false while it is false.
        /// AddButtonDict sets it, RemoveButtonDict clears it, and DisableButtonDict sets it to the
        /// opposite of its argument. It starts true, so a schema with only a lost-focus method can
        /// still raise the event without a button.
        /// </summary>
        private bool m_allowDictionaryCall = true;
        /// <summary>
        /// Флаг необходимости вызова обработчика события Dictionary
        /// </summary>
        protected bool m_needDictionaryCall = false;
        /// <summary>
        /// Строка текущего статуса контрола (для тултипа)
        /// </summary>
        private string m_controlStatusDescription = string.Empty;
        /// <summary>
        /// Флаг изменения текста
        /// </summary>
        private bool m_textChanged = false;
        /// <summary>
        /// Коллекция необходимых кнопок и их индексов
        /// </summary>
        private OrderedDictionary<MonoButton, int> m_buttonCollection = new OrderedDictionary<MonoButton, int>();

        /// <summary>
        /// Была ли выполнена инициализация кнопок справочника
        /// </summary>
        private bool m_buttonCollectionSettled = false;

        #endregion

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        public KSMaskedEditor()
        {
            // Both binding settings are assigned here, matching their DefaultValue attributes;
            // otherwise the backing fields would start as false and null.
            FormUtils.SetPlatformSpecificFont(this);
            this.IsBindable = true;
            this.BindingPropertyName = "Text";
        }
        #endregion

        #region IKSControl Members

        private string m_profileKey;
        private ControlSchema2 m_schema;
        private KSControlsCollection m_ksControls;
        private IKSControl m_labelControl;
        private bool m_isBindable;
        private string m_bindingPropertyName;
        private bool m_allowEmtpy;
        /// <summary>
        /// Null means the style has not been resolved yet; the IsClassicStyle getter fills it on
        /// first read.
        /// </summary>
        private bool? m_isClassicStyle = null;
        private Dictionary<string, string> m_visibleFields;
        private string m_dictionaryName;
        private bool m_disableChangeBackColor;
        private bool m_altVisible;
        private bool m_dictionaryEnabled;
        [Browsable(false)]
        [Description("Профиль разрешен")]
        [DefaultValue(false)]
        public bool ProfileEnabled
        {
            // Always false, and the setter discards the value, matching the empty LoadProfile,
            // SaveProfile and ClearProfile methods.
            get
            {
                return false;
            }
            set
            {
            }
        }
        [Browsable(false)]
        [Description("Ключ профиля")]
        [DefaultValue("")]
        public string ProfileKey
        {
            get
            {
                return m_profileKey;
            }
            set
            {
                m_profileKey = value;
            }
        }
        [Browsable(false)]
        public ControlSchema2 Schema
        {
            get
            {
                return m_schema;
            }
            set
            {
                m_schema = value;
            }
        }
        [Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo { get; set; }
        [Browsable(false)]
        public KSControlsCollection KSControls
        {
            get
            {
                return m_ksControls;
            }
            set
            {
                m_ksControls = value;
            }
        }
        [Browsable(false)]
        public IKSControl LabelControl
        {
            get
            {
                return m_labelControl;
            }
            set
            {
                m_labelControl = value;
            }
        }
        [Description("Разрешена привязка к данным")]
        [DefaultValue(true)]
        public bool IsBindable
        {
            get
            {
                return m_isBindable;
            }
            set
            {
                m_isBindable = value;
            }
        }
        [Description("Привязываемое свойство")]
        [DefaultValue("Text")]
        public string BindingPropertyName
        {
            get
            {
                return m_bindingPropertyName;
            }
            set
            {
                m_bindingPropertyName = value;
            }
        }
        /// <summary>
        /// Forwards to the base Name, so the interface and the control share one name;
        /// RemoveButtonDict and DisableButtonDict build the button's lookup name as "dictionary"
        /// plus this value.
        /// </summary>
        string IKSControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        bool IKSControl.ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                base.ReadOnly = value;
            }
        }
        [Description("Разрешено пустое значение")]
        [DefaultValue(true)]
        public bool AllowEmpty
        {
            get
            {
                return m_allowEmtpy;
            }
            set
            {
                m_allowEmtpy = value;
            }
        }
        [Browsable(false)]
        public bool IsEmpty
        {
            // Only null or "" counts as empty; a run of spaces is not empty until OnValidating
            // trims trailing whitespace.
            get { return string.IsNullOrEmpty(base.Text); }
        }
        [Browsable(false)]
        public string ObjectCode
        {
            // Null when no schema has been assigned.
            get { return (this.Schema == null ? null : this.Schema.ObjectCode); }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsClassicStyle
        {
            get
            {
                // Resolved once from the current application context: an active OS theme gives
                // false, no theme gives true. The result is cached, so later theme changes are
                // ignored unless the setter is used.
                if (m_isClassicStyle == null)
                    m_isClassicStyle = !ApplicationContext.Current.IsOSThemeActive;
                return m_isClassicStyle.Value;
            }
            set { m_isClassicStyle = value; }
        }
        /// <summary>
        /// Словарь, содержащий видимые поля в справочнике
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, string> VisibleFields
        {
            get
            {
                return this.m_visibleFields;
            }
            set
            {
                this.m_visibleFields = value;
            }
        }

        [Browsable(false)]
        public string DictionaryName
        {
            get
            {
                return this.m_dictionaryName;
            }
            set
            {
                this.m_dictionaryName = value;
            }
        }

        [Browsable(false)]
        public bool DisableChangeBackColor
        {
            get
            {
                return this.m_disableChangeBackColor;
            }
            set
            {
                this.m_disableChangeBackColor = value;
            }
        }

        public bool AltVisible
        {
            get
            {
                return this.m_altVisible;
            }
            set
            {
                this.m_altVisible = value;
            }
        }

        public bool DictionaryEnabled
        {
            get
            {
                return this.m_dictionaryEnabled;
            }

            set
            {
                this.m_dictionaryEnabled = value;
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Текст контрола. Присвоение значения не меняет флагов вызова обработчика события Dictionary
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            // Assigning base.Text can run OnTextChanged, which sets both flags to true. Saving and
            // restoring them means programmatic assignments through this property, such as
            // TrimText, are not treated as user edits that need a dictionary lookup.
            set
            {
                bool savedNeedDictionaryCall = m_needDictionaryCall;
                bool savedTextChanged = m_textChanged;
                base.Text = value;
                m_needDictionaryCall = savedNeedDictionaryCall;
                m_textChanged = savedTextChanged;
            }
        }
        /// <summary>
        /// обработка события изменения текста
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(EventArgs e)
        {
            // Marks a user edit. OnValidating needs both flags to start a lookup, and
            // SetControlStatus only keeps an ERROR status while m_textChanged is true.
            m_needDictionaryCall = true;
            m_textChanged = true;
            base.OnTextChanged(e);
        }
        /// <summary>
        /// The profile methods do nothing, consistent with ProfileEnabled always being false.
        /// </summary>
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
        /// Инициализация элемента
        /// </summary>
        public virtual void Initialize()
        {
            //далее действия после задания схемы в форме -----------
            if (this.Schema != null)
            {
                // DisableButtonDict finds the lookup button among Parent.Controls, so the button
                // is only set up once a parent exists. With no parent nothing is settled, and
                // BindData tries again later.
                if (this.Parent != null)
                {
                    if (this.Schema.ControlDictionaryMethod != null && this.Schema.ControlDictionaryMethod.Items != null && this.Schema.ControlDictionaryMethod.Items.Length > 0)
                    {
                        // Removing first keeps repeated calls from adding a second button. Remove
                        // clears m_allowDictionaryCall and Add sets it again, so the net result is
                        // that calls are allowed.
                        this.RemoveButtonDict();
                        this.AddButtonDict();
                        this.DictionaryEnabled = true;
                    }
                    m_buttonCollectionSettled = true;
                }
            }
        }

        /// <summary>
        /// Дополнительная настройка оформления контрола
        /// </summary>
        public virtual void AdditionalTune()
        {
            // Keeps the text in the normal text color when the editor is disabled, instead of the
            // grayed default.
            this.Appearance.ForeColorDisabled = Color.FromKnownColor(KnownColor.ControlText);
            this.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

            // Without a schema only the disabled text color and the font from configuration are
            // applied.
            if (this.Schema == null)
                return;

            if (this.Schema.Attributes.ContainsKey("editable"))
            {
                object attr = this.Schema.Attributes["editable"];
                // READ_ONLY makes the editor read-only and also disables the first right-side
                // button and the dictionary flag. SECURE only makes the editor read-only, leaving
                // any button enabled.
                if (ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.READ_ONLY, attr))
                {
                    this.ReadOnly = true;
                    if (this.ButtonsRight.Count > 0)
                    {
                        this.ButtonsRight[0].Enabled = false;
                        this.DictionaryEnabled = false;
                    }
                }
                else if (ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.SECURE, attr))
                {
                    this.ReadOnly = true;
                }
            }

            //размер шрифта
            if (this.Schema.Attributes.ContainsKey("font-size"))
            {
                // Empty values are skipped. float.TryParse uses the current culture's number
                // format, and a value it cannot parse leaves the font size unchanged.
                if (this.Schema.Attributes["font-size"] != "")
                {
                    //получаем размер шрифта
                    float fontSize;
                    if (float.TryParse(this.Schema.Attributes["font-size"], out fontSize))
                    {
                        //задаем размер шрифта контрола
                        this.Appearance.FontData.SizeInPoints = fontSize;
                    }
                }
            }
            //цвет фона
            if (this.Schema.Attributes.ContainsKey("backcolor"))
            {
                if (this.Schema.Attributes["backcolor"] != "")
                {
                    // The attribute is taken as a color name passed to Color.FromName, for example
                    // "Yellow".
                    this.Appearance.BackColor = Color.FromName(this.Schema.Attributes["backcolor"]);
                }
            }
            //начертание шрифта
            if (this.Schema.Attributes.ContainsKey("font-weight") && String.Compare(this.Schema.Attributes["font-weight"], "bold", true) == 0)
            {
                this.Appearance.FontData.Bold = MonoDefaultableBoolean.True;
            }

            //инициализация маски
            if (this.Schema.InputMask != null)
            {
                // Schema masks are translated before use: X or x becomes '&', and '/' and '.' are
                // escaped with a backslash so they stay literal characters. For example, "XX.X/X"
                // becomes "&&\.&\/&".
                this.InputMask = this.Schema.InputMask
                    .Replace('X', '&')
                    .Replace('x', '&')
                    .Replace("/", "\\/")
                    .Replace(".", "\\.");
                // The bound value uses Raw mode, while display and clipboard include literals. A
                // space prompt character shows unfilled positions as blanks, which TrimText later
                // strips from the end.
                this.DataMode = MonoMaskMode.Raw;
                this.DisplayMode = MonoMaskMode.IncludeLiterals;
                this.ClipMode = MonoMaskMode.IncludeLiterals;
                this.PromptChar = ' ';
            }

            // When the schema gives no mask but the field has a positive length, a mask of that
            // many '&' positions caps the input. A length of 5 gives "&&&&&"; a length of 0 or
            // less adds no mask.
            int length = DocumentEditOutcomeInfo.GetFieldLength(this.OutcomeInfo, this.Schema.TableName, this.Schema, this.Schema.ColumnName);
            if (length > 0 && string.IsNullOrEmpty(this.Schema.InputMask))
            {
                this.InputMask = new String('&', length);
            }

            // Read-only editors take the style manager's back color; SetControlStatus chooses the
            // same color for read-only editors when the status is OK.
            if (this.ReadOnly)
                this.BackColor = StyleManager.BackColor;
        }
        /// <summary>
        /// Привязка данных
        /// </summary>
        public virtual void BindData()
        {
            // Without a schema the existing bindings are left untouched.
            if (this.Schema == null)
                return;

            // Clearing first means repeated BindData calls start from no bindings before
            // KSControlMixin.BindData binds again.
            this.DataBindings.Clear();
            KSControlMixin.BindData(this);

            if (this.Schema != null)
            {
                if (this.Parent != null)
                {
                    // Fallback for when Initialize ran before the editor had a parent: the button
                    // is set up here once, and the flag then blocks any later repeat.
                    if (!m_buttonCollectionSettled)
                    {
                        if (this.Schema.ControlDictionaryMethod != null && this.Schema.ControlDictionaryMethod.Items != null && this.Schema.ControlDictionaryMethod.Items.Length > 0)
                        {
                            this.RemoveButtonDict();
                            this.AddButtonDict();
                            this.DictionaryEnabled = true;
                        }
                        m_buttonCollectionSettled = true;
                    }
                }
            }

            #region << Авторасчет >>
            // Attributes can be null here, which ends BindData before the auto-calculation step.
            if (this.Schema.Attributes == null)
                return;
            foreach (string key in this.Schema.Attributes.Keys)
            {
                // Each key equal to "autostrcalculation", ignoring case, gets a new
                // AutoStrCalculation2 built from the outcome info, table, column and attribute
                // value. The instance is not kept here, so anything it does starts in its
                // constructor.
                if (String.Compare(key, "autostrcalculation", true) == 0)
                    new AutoStrCalculation2(this.OutcomeInfo, this.Schema.TableName, this.Schema.ColumnName, this.Schema.Attributes[key]);
            }
            #endregion
        }

        /// <summary>
        /// Lookup buttons are resized only when the editor has a parent and the schema has
        /// dictionary items. Each button is 20 wide and as tall as the editor, but never less than
        /// 20: a height of 24 gives 20×24, a height of 16 gives 20×20.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (this.Parent == null)
                return;
            if (this.Schema != null)
                if (this.Schema.ControlDictionaryMethod != null)
                    if (this.Schema.ControlDictionaryMethod.Items != null)
                        if (this.Schema.ControlDictionaryMethod.Items.Length > 0)
                        {
                            foreach (MonoButton editorButton in this.m_buttonCollection.Keys)
                            {
                                editorButton.Size = new Size(20, this.Height > 20 ? this.Height : 20);
                            }
                        }
        }

        /// <summary>
        /// Each collected button follows the editor's visibility; this happens before the base
        /// handler raises VisibleChanged.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            foreach (MonoButton editorButton in this.m_buttonCollection.Keys)
            {
                editorButton.Visible = this.Visible;
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Each collected button follows the editor's Enabled state after the base handler has run.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            foreach (MonoButton editorButton in this.m_buttonCollection.Keys)
            {
                editorButton.Enabled = this.Enabled;
            }
        }

        /// <summary>
        /// Добавить кнопку вызова справочника
        /// </summary>
        public void AddButtonDict()
        {
            // The button is added, the right-side buttons are reordered, and dictionary calls are
            // then allowed again.
            KSControlMixin.AddControlButton(this, "newdict", "dictionary", OnDicButtonOnClick, false, m_buttonCollection, this.IsClassicStyle);
            KSControlMixin.ReorderButtons(this, false, m_buttonCollection);
            m_allowDictionaryCall = true;
        }
        /// <summary>
        /// Удалить кнопку вызова справочника
        /// </summary>
        public void RemoveButtonDict()
        {
            // After removal, DictionarySelect refuses to run until AddButtonDict or
            // DisableButtonDict(false) allows calls again.
            KSControlMixin.RemoveButton(this, "dictionary" + this.Name, m_buttonCollection);
            KSControlMixin.ReorderButtons(this, true, m_buttonCollection);
            m_allowDictionaryCall = false;
        }

        /// <summary>
        /// Заблокировать/разблокировать кнопку "dictionary"
        /// </summary>
        /// <param name="disabled"></param>
        public void DisableButtonDict(bool disabled)
        {
            // Searches the parent's whole control tree for the button named "dictionary" plus
            // Name. The button's Enabled state changes only when exactly one match is found, but
            // the call permission changes in every case.
            MonoControl[] ctl = this.Parent.Controls.Find("dictionary" + this.Name, true);
            if (ctl.Length == 1)
            {
                ctl[0].Enabled = !disabled;
            }
            m_allowDictionaryCall = !disabled;
        }
        /// <summary>
        /// Обработчик события нажатия кнопки справочника
        /// </summary>
        /// <param name="o"></param>
        /// <param name="args"></param>
        private void OnDicButtonOnClick(object o, EventArgs args)
        {
            // A button click passes the current text, asks for the selection form, and marks the
            // state as BUTTON.
            this.DictionarySelect(this.Text, false, true, ControlState.BUTTON);
        }
        /// <summary>
        /// Подготовка данных и вызов DictionaryCallEvent
        /// </summary>
        /// <param name="controlText">текст контрола</param>
        /// <param name="clearFlag">флаг очистки поля и привязанных полей</param>
        /// <param name="showForm">флаг отображения формы выбора из справочника</param>
        public bool DictionarySelect(string controlText, bool clearFlag, bool showForm, ControlState controlState)
        {
            // Returns false without raising the event if calls are blocked, there is no schema, or
            // the schema has neither a dictionary method nor a lost-focus method.
            if (!m_allowDictionaryCall)
                return false;
            if (this.Schema == null)
                return false;
            if ((this.Schema.ControlDictionaryMethod == null) && (this.Schema.ControlLostFocusMethod == null))
            {
                return false;
            }

            // RowIndex is the current position of the first binding's manager, or 0 when unbound.
            // ClearFlag is true exactly when controlText is null or empty. NeedValidate is true
            // while the left error button is present, since that is what makes GetControlStatus
            // return ERROR.
            DictionaryArguments args = new DictionaryArguments()
            {
                ControlSchema = this.Schema,
                ControlStateInfo =
                {
                    RowIndex = this.DataBindings.Count > 0 ? this.DataBindings[0].BindingManagerBase.Position : 0,
                    State = controlState
                },
                ControlText = controlText,
                ShowSelectForm = showForm,
                ClearFlag = string.IsNullOrEmpty(controlText),
                NeedValidate = GetControlStatus(false) == ControlStatus.ERROR,
                VisibleFields = this.VisibleFields,
                DictionaryName = this.DictionaryName
            };
            // The result is true even when nothing subscribes, and the pending-lookup flag is
            // cleared either way. m_textChanged is left set, so a following SetControlStatus can
            // still keep an ERROR status.
            if (DictionaryCallEvent != null)
                DictionaryCallEvent(this, args);

            m_needDictionaryCall = false;
            return true;
        }

        /// <summary>
        /// Событие вызова справочника
        /// </summary>
        public event EventHandler<DictionaryArguments> DictionaryCallEvent;

        /// <summary>
        /// Обработка нажатия клавиш
        /// </summary>
        /// <param name="e">аргументы собыия</param>
        protected override void OnKeyPress(MonoKeyPressEventArgs e)
        {
            // On Enter, an empty editor first raises a lookup with state LOST_FOCUS and no form,
            // then focus moves to the next control as Tab would. An editor nested in a parent of
            // its own type navigates within the grandparent instead.
            if (e.KeyChar == '\r')
            {
                if (String.IsNullOrEmpty(this.Text))
                    this.DictionarySelect(this.Text, false, false, ControlState.LOST_FOCUS);

                MonoControl parent = this.Parent.GetType() == this.GetType() ? this.Parent.Parent as MonoControl : this.Parent;
                if (parent != null)
                    Allabex.Meta.MonoViews.Utils.FormUtils.GetNextControl(parent, this, MonoKeys.Tab);
            }
            // A comma becomes a dot before the base handler sees the key, so decimals are typed
            // with '.' whatever the keyboard layout.
            if (e.KeyChar == ',') e.KeyChar = '.';
            base.OnKeyPress(e);
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            // A new binding context brings in a freshly bound value, so both flags are reset to
            // keep it from being treated as a user edit.
            base.OnBindingContextChanged(e);
            m_needDictionaryCall = false;
            m_textChanged = false;
        }

        private void TrimText()
        {
            // Goes through the overridden Text setter, so trimming keeps the edit flags; for
            // example "12  " left by prompt blanks becomes "12".
            this.Text = this.Text.TrimEnd();
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // Trimming comes first, so input of only spaces becomes "" and is handled as a clear.
            this.TrimText();
            if (m_needDictionaryCall && m_textChanged)
            {
                // Empty text raises a clearing lookup with null text, which gives ClearFlag true,
                // and returns without calling base.OnValidating. Non-empty text raises a lookup
                // with its value and then continues into base validation.
                if (String.IsNullOrEmpty(this.Text))
                {
                    this.DictionarySelect(null, true, false, ControlState.NONE);
                    m_needDictionaryCall = false;
                    return;
                }
                else
                {
                    this.DictionarySelect(this.Text, false, false, ControlState.NONE);
                    m_needDictionaryCall = false;
                }
            }
            base.OnValidating(e);
        }

        /// <summary>
        /// Установка нового состояния контрола
        /// </summary>
        /// <param name="controlStateInfo"></param>
        /// <param name="ultraToolTipManager"></param>
        public void SetControlStatus(ControlStateInfo controlStateInfo, MonoToolTipManager ultraToolTipManager)
        {
            // If the user has not edited since the last OK, any incoming status is overwritten to
            // OK in the caller's object. For example, ERROR with m_textChanged false is handled as
            // OK.
            if (!m_textChanged)
                controlStateInfo.Status = ControlStatus.OK;

            // ERROR adds a single left "error" button, which is the marker GetControlStatus reads.
            // It also sets both flags so the next validation asks the dictionary again, and stores
            // the description for the tooltip.
            if (controlStateInfo.Status == ControlStatus.ERROR)
            {
                if (!this.DisableChangeBackColor)
                    this.BackColor = Color.White;
                // Добавляем кнопку ошибки
                if (this.ButtonsLeft.Count == 0)
                    this.ButtonsLeft.Add(new MonoEditorButton("error"));

                m_needDictionaryCall = true;
                m_controlStatusDescription = controlStateInfo.ControlStatusDescription;
                m_textChanged = true;
            }
            else if (controlStateInfo.Status == ControlStatus.OK)
            {
                // OK picks the read-only color, then the required-field color when empty is not
                // allowed, and otherwise Color.Empty. It also removes the error marker and clears
                // the edit flag; other statuses change only the tooltip.
                if (!this.DisableChangeBackColor)
                    this.BackColor = this.ReadOnly ? StyleManager.BackColor
                        : (!this.AllowEmpty ? Allabex.Core.Views.SystemColors.KSColors.IsRequiredFieldColor
                        : Color.Empty);
                // Убираем кнопку ошибки
                if (this.ButtonsLeft.Exists("error"))
                    this.ButtonsLeft.Remove("error");
                m_controlStatusDescription = string.Empty;
                m_textChanged = false;
            }
            if (ultraToolTipManager != null)
            {
                KSControlMixin.SetTooltipText(this, controlStateInfo.Status, m_controlStatusDescription, ultraToolTipManager, string.Empty);
            }
        }
        /// <summary>
        /// Передаем управление следующему контролу
        /// </summary>
        public void MoveNextControl(ControlStateInfo controlStateInfo)
        {
            // Focus moves on only when the status is OK and the lookup came from losing focus or
            // validation. Button-driven lookups keep focus so the user stays on the editor.
            if (this.GetControlStatus(false) == ControlStatus.OK)
            {
                if (controlStateInfo.State == ControlState.LOST_FOCUS || controlStateInfo.State == ControlState.NONE)
                {
                    // For an editor nested in a parent of its own type, navigation uses the
                    // grandparent. The pending-lookup flag is cleared first so leaving the editor
                    // does not trigger another lookup.
                    MonoControl parentControl = this.Parent.GetType() == this.GetType() ? this.Parent.Parent : this.Parent;
                    ControlUtils.ActivateMdiForm(parentControl);
                    if (parentControl != null)
                    {
                        m_needDictionaryCall = false;
                        Allabex.Meta.MonoViews.Utils.FormUtils.GetNextControl(parentControl, this, MonoKeys.Tab);
                    }
                }
            }
        }
        /// <summary>
        /// Подготовка необходимой информации о контроле для вызова обработчика события Dictionary
        /// </summary>
        /// <returns>данные, необходимые для вызова обработчика события Dictionary</returns>
        public DictionaryArguments GetControlInfo()
        {
            // Returns null when no lookup is pending. Otherwise it builds arguments like
            // DictionarySelect, but always asks for the form, uses state NONE, leaves out
            // NeedValidate, VisibleFields and DictionaryName, and does not clear the pending flag.
            if (!m_needDictionaryCall)
                return null;
            return new DictionaryArguments()
            {
                ControlSchema = this.Schema,
                ControlStateInfo =
                {
                    RowIndex = this.DataBindings.Count > 0 ? this.DataBindings[0].BindingManagerBase.Position : 0,
                    State = ControlState.NONE
                },
                ControlText = this.Text,
                ShowSelectForm = true,
                ClearFlag = string.IsNullOrEmpty(this.Text)
            };
        }
        /// <summary>
        /// Получить текущий статус контрола
        /// </summary>
        /// <param name="setFocus">Выставить фокус на контрол</param>
        /// <returns>статус контрола</returns>
        public ControlStatus GetControlStatus(bool setFocus)
        {
            // Any left-side button means ERROR, which SetControlStatus adds as "error". Without
            // one, the status is REQUIRED when KSControlMixin.GetEmptyStatus returns false, and OK
            // otherwise. Focus is moved only for the two non-OK results, and only when asked.
            if (this.ButtonsLeft.Count == 0)
            {
                if (!KSControlMixin.GetEmptyStatus(this))
                {
                    if (setFocus)
                        ControlUtils.SetFocus(this);
                    return ControlStatus.REQUIRED;
                }
                else
                {
                    return ControlStatus.OK;
                }
            }
            else
            {
                if (setFocus)
                    ControlUtils.SetFocus(this);
                return ControlStatus.ERROR;
            }
        }

        /// <summary>
        /// Получить описание статуса контрола
        /// </summary>
        /// <returns></returns>
        public string GetControlStatusDescription()
        {
            // Returns one HTML table row naming the control and its problem, or "" when there is
            // nothing to report. An error with no stored description falls back to the
            // not-in-dictionary message.
            if (this.ButtonsLeft.Count == 0)
            {
                if (!KSControlMixin.GetEmptyStatus(this))
                    return String.Format(@"<tr><td>{0}</td><td>не может быть пустым</td></tr>", KSControlMixin.GetControlName(this));
                else
                    return string.Empty;
            }
            else
            {
                return String.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", KSControlMixin.GetControlName(this), String.IsNullOrEmpty(m_controlStatusDescription) ? "значение не определено в справочнике" : m_controlStatusDescription);
            }
        }
        /// <summary>
        /// Зафиксировать наличие изменений
        /// </summary>
        public void SetTextChanged()
        {
            // Marks the editor as edited after a value was set through the Text setter, which
            // keeps the flags, so the next validation or GetControlInfo call still starts a
            // lookup.
            m_textChanged = true;
            m_needDictionaryCall = true;
        }
        #endregion
    }

    #endregion
}
