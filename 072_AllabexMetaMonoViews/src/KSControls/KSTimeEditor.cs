/*
 * Time-of-day editor built on the date-time editor that keeps its value in a data row as a decimal
 * hours.minutes number. BindData attaches the data binding and a Format handler that turns the
 * stored decimal into today's date at that time. OnValidating does the reverse and writes the
 * edited time back into the bound row's cell. AdditionalTune sets the time mask and button styles.
 * Pressing Enter, and MoveNextControl on an invalid or empty state, move focus down to the next
 * control in the enclosing container.
 */
using System;
using System.ComponentModel;
using System.Data;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Core.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.Utils;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.KSControls
{
	/// <summary>
    /// Контрол ввода времени.
    /// </summary>
    public class KSTimeEditor : MonoDateTimeEditor, IKSControl, IValidateControl, IProfileControl
    {
       
        #region Fields

        private string _profileKey;
        private ControlSchema2 _schema;
        private DocumentEditOutcomeInfo _outcomeInfo;
        private KSControlsCollection _KSControls;
        private IKSControl _labelControl;
        /// <summary>
        /// Name of this control's property that the data binding targets; the constructor sets it
        /// to "Value", so the bound cell feeds the editor's Value.
        /// </summary>
        private string _bindingPropertyName;
        private bool _allowEmpty;
        private bool _isClassicStyle;
        private bool _altVisible;
        private bool _dictionaryEnabled;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="KSTimeEditor"/>.
        /// </summary>
        public KSTimeEditor()
        {
            // Установка платформоспецифичного шрифта
            Allabex.Core.MonoViews.Utils.FormUtils.SetPlatformSpecificFont(this);
            // Binds the editor's Value, which is a DateTime here, while the cell holds a decimal;
            // BindData and OnValidating convert between the two.
            BindingPropertyName = "Value";
        }

        #endregion Constructors

        #region Properties

        [Browsable(false)]
        public string ProfileKey
        {
            get { return _profileKey; }
            set { _profileKey = value; }
        }

        /// <summary>
        /// Схема контрола.
        /// </summary>
        [Browsable(false)]
        public ControlSchema2 Schema
        {
            get { return _schema; }
            set { _schema = value; }
        }

        /// <summary>
        /// Информация о документе.
        /// </summary>
        [Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo
        {
            get { return _outcomeInfo; }
            set { _outcomeInfo = value; }
        }

        /// <summary>
        /// Группа контролов.
        /// </summary>
        [Browsable(false)]
        public KSControlsCollection KSControls
        {
            get { return _KSControls; }
            set { _KSControls = value; }
        }

        /// <summary>
        /// Метка.
        /// </summary>
        [Browsable(false)]
        public IKSControl LabelControl
        {
            get { return _labelControl; }
            set { _labelControl = value; }
        }

        /// <summary>
        /// Признак того, что контрол можно привязать к БД.
        /// </summary>
        public bool IsBindable
        {
            // Reports that the control can always be bound; the setter ignores whatever is
            // assigned.
            get { return true; }
            set { }
        }

        /// <summary>
        /// Поле привязки элемента.
        /// </summary>
        [Browsable(false)]
        public string BindingPropertyName
        {
            get { return _bindingPropertyName; }
            set { _bindingPropertyName = value; }
        }

        /// <summary>
        /// Признак необязательного заполнения.
        /// </summary>
        [Browsable(false)]
        public bool AllowEmpty
        {
            get { return _allowEmpty; }
            set { _allowEmpty = value; }
        }

        /// <summary>
        /// Признак того, что контрол является пустым.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            // Emptiness is judged from the displayed text, not from Value.
            get { return string.IsNullOrEmpty(Text); }
        }

        /// <summary>
        /// Код документа.
        /// </summary>
        [Browsable(false)]
        public string ObjectCode
        {
            // Null when no schema is assigned; otherwise the schema's object code.
            get { return Schema == null ? null : Schema.ObjectCode; }
        }

        /// <summary>
        /// Признак отображения контрола в классическом стиле.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsClassicStyle
        {
            get { return _isClassicStyle; }
            set { _isClassicStyle = value; }
        }

        /// <summary>
        /// Флаг отображения иконки альтернативного кода.
        /// </summary>
        public bool AltVisible
        {
            get { return _altVisible; }
            set { _altVisible = value; }
        }

        /// <summary>
        /// Флаг отображения иконки раскрытия фильтра словаря.
        /// </summary>
        public bool DictionaryEnabled
        {
            get { return _dictionaryEnabled; }
            set { _dictionaryEnabled = value; }
        }

        /// <summary>
        /// Флаг отображения иконки раскрытия профиля.
        /// </summary>
        public bool ProfileEnabled
        {
            // Always false, and assignments are ignored, so the profile icon is never offered by
            // this control.
            get { return false; }
            set {  }
        }

        #endregion Properties

        #region Methods

        public void Initialize()
        {
        }

        /// <summary>
        /// Метод дополнительной обработки функции <see cref="AdditionalTune()"/>.
        /// </summary>
        public void AdditionalTune(SerializableDictionary<string, string> attributes)
        {
			// Font comes from the platform section of the system settings; the attributes argument
			// is not read here.
			Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            // Time mask, with the drop-down calendar button hidden and the spin buttons always
            // shown, so the value is edited as a time only.
            MaskInput = "{time}";
			DropDownButtonDisplayStyle = MonoButtonDisplayStyle.Never;
            SpinButtonDisplayStyle = MonoButtonDisplayStyle.Always;
        }

        public void AdditionalTune()
        {
            // Passes the schema attributes, or null when no schema is set.
            AdditionalTune(Schema == null ? null : Schema.Attributes);
        }
        

        public void BindData()
        {
            // Without a schema there is nothing to bind, so existing bindings are left untouched.
            if (Schema == null) return;

            // сначала очистим контрол
            DataBindings.Clear();

            // привязка данных к таблице
            KSControlMixin.BindData(this);

            // Formatting is turned on only when a binding context exists; the Format handler below
            // relies on it to convert the cell value.
            if (DataBindings.Count > 0 && BindingContext != null) DataBindings[0].FormattingEnabled = true;

            // The cell keeps the time as hours.minutes (see OnValidating); it is shown as that time, not as now.
            if (DataBindings.Count == 0) return;
            // Example: a cell value of 9.30 truncates to 9 hours, and 9.30 % 1 * 100 gives 30
            // minutes, so the editor shows today at 09:30. Values that are not decimal pass
            // through unchanged.
            DataBindings[0].Format += (sender, e) =>
            {
                if (e.Value is decimal)
                    e.Value = DateTime.Today.AddHours((double)decimal.Truncate((decimal)e.Value)).AddMinutes((double)((decimal)e.Value % 1 * 100));
            };
            // Re-reads the cell now that the handler is attached, so the current value is shown
            // converted.
            DataBindings[0].ReadValue();
        }

        public void LoadProfile()
        {
         
        }

        public void SaveProfile()
        {
           
        }

        public void ClearProfile()
        {
          
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // With no binding or binding context, the method returns before base.OnValidating, so
            // neither the base handling nor the Cancel reset below runs.
            if (DataBindings.Count == 0 || BindingContext == null) return;
            MonoBinding binding = DataBindings[0];
           
                // The bound column name, used to address the cell in the current row.
                string id = binding.BindingMemberInfo.BindingField;
                DataRowView boundRow = binding.BindingManagerBase.Current as DataRowView;
                if (boundRow != null)
                {
                    DateTime time = (DateTime) Value;
                    // Encodes the time as hours plus minutes/100, e.g. 14:05 becomes 14 + 5 * 0.01
                    // = 14.05, the form the Format handler in BindData decodes.
                    decimal times = time.Hour+ time.Minute*0.01M;
                    // Writes straight into the DataRow instead of letting the binding push a
                    // DateTime into the decimal column.
                    MacroUtils.SetCellValue(boundRow.Row, id, times);

                }
                  
            base.OnValidating(e);
            // Forces validation to pass even if the base handler set Cancel, so focus can always
            // leave the editor.
            e.Cancel = false;
        }

        protected override void OnKeyPress(MonoKeyPressEventArgs e)
        {
          
            // Enter moves focus to the next control below instead of staying in the editor.
            if (e.KeyChar == '\r')
            {
                // When the parent is itself an editor of this same type, the container one level
                // higher is used as the form to search.
                MonoControl frm = Parent.GetType() == GetType() ? (MonoControl)((MonoControl)Parent).Parent : (MonoControl)Parent;
                if (frm != null) Utils.FormUtils.GetNextControl(frm, this, MonoKeys.Down);
            }
             base.OnKeyPress(e);
        }

        public ControlStatus GetControlStatus(bool setFocus)
        {
            // The status is always Valid, so focus is never moved here.
            return ControlStatus.Valid;
        }

        public void SetControlStatus(ControlStateInfo controlStateInfo, MonoToolTipManager ultraToolTipManager)
        {
           
        }

        public void MoveNextControl(ControlStateInfo controlStateInfo)
        {
            // GetControlStatus returns Valid, so this branch is always entered and only the passed
            // state decides.
            if (GetControlStatus(false) == ControlStatus.Valid)
            {
                // Focus moves down only when the given state is Invalid or Empty; the form is
                // activated first so the move happens in the visible window.
                if (controlStateInfo.State == ControlState.Invalid || controlStateInfo.State == ControlState.Empty)
                {
                    MonoControl frm = Parent.GetType() == GetType() ? (MonoControl)((MonoControl)Parent).Parent : (MonoControl)Parent;
                    ControlUtils.ActivateMdiForm(frm);
                    if (frm != null) Utils.FormUtils.GetNextControl(frm, this, MonoKeys.Down);
                }
            }
        }

        public string GetControlStatusDescription()
        {
            // No status text is ever reported.
            return string.Empty;
        }

        #endregion Methods

        #region IKSControl Members

        /// <summary>
        /// Explicit interface members forward to the control's own Name and ReadOnly.
        /// </summary>
        string IKSControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        bool IKSControl.ReadOnly
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        #endregion IKSControl Members
      
    }
}
