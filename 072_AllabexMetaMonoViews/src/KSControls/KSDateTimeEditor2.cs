#region Using
using System;
using Allabex.Core.MonoControls;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Objects;
using Allabex.Core.Views.SystemColors;
using Allabex.Core.Configuration;
using Allabex.Core.Views.Controls;
using Allabex.Meta.MonoViews;
using Allabex.Core.MonoViews.Utils;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.ResourceProvider;
#endregion

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary>
    /// Элемент управления на метасхеме.
    /// Отображает текстовую информацию типа "Дата".
    /// </summary>
    public class KSDateTimeEditor2 : KSCalendar2, IDictionaryControl, IValidateControl, IKSControl, IProfileControl
    {
        #region Member variables
        /// <summary>
        /// Set only after binding is live, so text set during binding never starts a lookup.
        /// </summary>
        private bool m_needDictionaryCall;
        private bool m_isBindingContextChanged;
        /// <summary>
        /// Together with m_needDictionaryCall this must be true for a lookup to run when focus
        /// leaves.
        /// </summary>
        private bool m_textChanged = false;
        private string m_profileKey;
		private ControlSchema2 m_schema;
        private DocumentEditOutcomeInfo m_outcomeInfo;
        private KSControlsCollection m_ksControls;
        private IKSControl m_labelControl;
        private bool m_allowEmpty;
        private bool m_isReadOnly;
        private bool m_isClassicStyle;
        private bool m_altVisible;
        private bool m_dictionaryEnabled;
        #endregion

        #region Properties
        /// <summary>
        /// Признак использования профиля (для контрола всегда false).
        /// </summary>
        public bool ProfileEnabled
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

		/// <summary>
        /// Ключ профиля (полный путь до панели).
        /// </summary>
        [Browsable(false)]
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

		/// <summary>
        /// Схема контрола.
        /// </summary>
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

		/// <summary>
        /// Информация о результатах операции, производимой со схемой.
        /// </summary>
        [Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo
        {
            get
            {
                return m_outcomeInfo;
            }
            set
            {
                m_outcomeInfo = value;
            }
        }
        /// <summary>
        /// Коллекция контролов.
        /// </summary>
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

        /// <summary>
        /// Контрол, отвечающий за header.
        /// </summary>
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

        /// <summary>
        /// Разрешена привязка к данным.
        /// </summary>
        [Description("Разрешена привязка к данным")]
        [DefaultValue(true)]
        public bool IsBindable { get; set; }

        /// <summary>
        /// Привязываемое свойство.
        /// </summary>
        [Description("Привязываемое свойство")]
        [DefaultValue("Value")]
        public string BindingPropertyName
        {
            get
            {
                // Always "Value"; the setter ignores input so the binding target cannot be
                // redirected.
                return "Value";
            }
            set
            {
            }
        }

        /// <summary>
        /// Если true - при проверке контрола наличие значения не обязательно.
        /// </summary>
        [Browsable(false)]
        [Description("Разрешено пустое значение")]
        [DefaultValue(true)]
        public bool AllowEmpty
        {
            get
            {
                return m_allowEmpty;
            }
            set
            {
                m_allowEmpty = value;
            }
        }

        /// <summary>
        /// Если true - значение контрола пустое.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // Empty is judged by the text, not by the bound date value.
                return string.IsNullOrEmpty(Text);
            }
        }

        /// <summary>
        /// Режим только для чтения.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return m_isReadOnly;
            }
            set
            {
                m_isReadOnly = value;
            }
        }

        /// <summary>
        /// Код объекта.
        /// </summary>
        [Browsable(false)]
        public string ObjectCode
        {
            get
            {
				return Schema == null ? null : Schema.ObjectCode;
            }
        }

        /// <summary>
        /// Классический вид.
        /// </summary>
        public bool IsClassicStyle
        {
            get
            {
                return m_isClassicStyle;
            }
            set
            {
                m_isClassicStyle = value;
            }
        }

        public bool AltVisible
        {
            get
            {
                return m_altVisible;
            }
            set
            {
                m_altVisible = value;
            }
        }

        /// <summary>
        /// Разрешен вызов справочника.
        /// </summary>
        public bool DictionaryEnabled
        {
            get
            {
                return m_dictionaryEnabled;
            }
            set
            {
                m_dictionaryEnabled = value;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Событие, которое происходит при вызове справочника.
        /// </summary>
        public event EventHandler<DictionaryArguments> DictionaryCallEvent;
        #endregion

        /// <summary>
        /// Конструктор.
        /// </summary>
        public KSDateTimeEditor2()
            : base()
        {
            FormUtils.SetPlatformSpecificFont(this);

            // Настройка кнопки с календарем
			DropDownImage = ResourceProvider.LoadImage("calendar");
			// Assigned here because the auto-property would otherwise start as false despite its
			// DefaultValue attribute.
			IsBindable = true;
			// This assignment has no effect since the setter is empty; the getter always returns
			// "Value".
			BindingPropertyName = "Value";
        }

		/// <summary>
        /// Загрузка профиля.
        /// </summary>
        public void LoadProfile()
        {
        }

        /// <summary>
        /// Сохранение профиля.
        /// </summary>
        public void SaveProfile()
        {
        }

        /// <summary>
        /// Очистка профиля.
        /// </summary>
        public void ClearProfile()
        {
        }

        /// <summary>
        /// Дополнительная настройка: шрифт, режим только для чтения по атрибутам схемы и цвет фона.
        /// </summary>
        public void AdditionalTune()
        {
            Appearance.ForeColorDisabled = Color.FromKnownColor(KnownColor.ControlText);
			this.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

			// Настройки атрибутов
			if (Schema != null && Schema.Attributes.ContainsKey("editable"))
			{
				object value = Schema.Attributes["editable"];
				// Either read-only or none in the schema locks the editor; any other value leaves
				// ReadOnly as it was.
				if (ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.ReadOnly, value) ||
					ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.None, value))
				{
					ReadOnly = true;
				}
			}

			// Read-only wins over required: a read-only required field gets the style background,
			// not the required color.
			Appearance.BackColor = ReadOnly ?
				StyleManager.BackColor : !AllowEmpty ?
					KSColors.IsRequiredFieldColor : Color.Empty;
        }

        /// <summary>
        /// Привязка контролов.
        /// </summary>
        public virtual void BindData()
        {
            if (Schema == null)
            {
                return;
            }
            // Cleared first so repeated calls do not stack bindings on the same property.
            DataBindings.Clear();
            KSControlMixin.BindData(this);
            if (DataBindings.Count > 0 && (BindingContext != null))
            {
                // Only the first binding gets formatting, as the control binds one property.
                DataBindings[0].FormattingEnabled = true;
                // From here on, text edits count as user changes that may trigger a lookup.
                m_isBindingContextChanged = true;
            }
        }

        /// <summary>
        /// Обработчик события, происходящий когда контрол теряет фокус.
        /// </summary>
        /// <param name="e">Параметры события потери фокуса.</param>
        protected override void OnLeave(EventArgs e)
        {
            // A lookup runs on leave only if text changed after binding; the flag is then reset so
            // leaving again does not repeat it.
            if (m_needDictionaryCall && m_textChanged)
            {
                DictionarySelect(Text);
                m_needDictionaryCall = false;
            }
            base.OnLeave(e);
        }

		protected override void OnTextChanged(EventArgs e)
		{
			if (m_isBindingContextChanged)
            {
                m_needDictionaryCall = true;
				m_textChanged = true;
            }

			base.OnTextChanged(e);
		}

		protected override void OnBindingContextChanged(EventArgs e)
        {
            // The base runs first so that text set while rebinding has already fired OnTextChanged
            // before the flags are cleared.
            base.OnBindingContextChanged(e);

			m_needDictionaryCall = false;
			m_textChanged = false;
        }

        /// <summary>
        /// Вызов справочника.
        /// </summary>
        /// <param name="controlText">Текст контрола.</param>
        /// <returns>True - справочник вызван, False - нет или не вызван.</returns>
        protected bool DictionarySelect(string controlText)
        {
            // Если схема не задана - выходим
            if (Schema == null)
            {
                return false;
            }
            // Проверка необходимости вызова справочника
            var needDictionary = m_needDictionaryCall;

            if (!needDictionary)
            {
                return false;
            }

            // Если в схеме не задан метод вызова справочника - выходим
            if (Schema.ControlDictionaryMethod == null && Schema.ControlLostFocusMethod == null)
            {
                return false;
            }

            // Вызываем события
            var args = GetControlInfo();
            // Lookups from typing or Enter run silently, without showing the selection form.
            args.ShowSelectForm = false;

            if (DictionaryCallEvent != null)
            {
                DictionaryCallEvent(this, args);
            }
            // Reset even when no handler is attached, so the same edit never starts a second
            // lookup.
            m_needDictionaryCall = false;
            return true;
        }

        /// <summary>
        /// Обработчик события, происходящий когда клавиша была нажата и отпущена.
        /// </summary>
        /// <param name="e">Параметры события, происходящего когда клавиша была нажата и отпущена.</param>
        protected override void OnKeyPress(MonoKeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			// Обработка события нажатия ENTER
			if (e.KeyChar == '\r')
			{
				// Enter triggers the lookup immediately; it does nothing unless text changed since
				// binding.
				DictionarySelect(Text);

				// нам надо получить родителя, как минимум на один наверх, потому что текущий добавлен
				// в какую-то таблицу и чтоб ее увидать, у родителя таблицы нужно узнать детей
				MonoControl parentControl = (Parent.GetType() == GetType()) ? Parent.Parent : Parent;
				if (parentControl != null)
				{
					Allabex.Meta.MonoViews.Utils.FormUtils.GetNextControl(parentControl, this, MonoKeys.Down);
				}
			}
		}

        /// <summary>
        /// Обработчик события, происходящего когда клавиша нажата.
        /// </summary>
        /// <param name="e">Параметры события, происходящего когда клавиша нажата.</param>
        protected override void OnKeyDown(MonoKeyEventArgs e)
        {
            // Saved before the try so the finally block can restore the real range.
            var oldMinDate = CalendarInfo.MinDate;
            var oldMaxDate = CalendarInfo.MaxDate;
            bool MustRestoreDate = false;
            try
            {
                // без модификаторов!
                if (e.Modifiers == MonoKeys.None)
                {
                    switch (e.KeyCode)
                    {
                        case MonoKeys.Up:
                            // Up is clamped so the date cannot go below today while the base
                            // handles the key; Down mirrors this with an upper bound.
                            CalendarInfo.MinDate = DateTime.Today;
                            MustRestoreDate = true;
                            break;
                        case MonoKeys.Down:
                            CalendarInfo.MaxDate = DateTime.Today;
                            MustRestoreDate = true;
                            break;
                    }
                }
            }
            finally
            {
                // Runs in finally so the temporary bounds are always restored even if the base
                // handler throws.
                base.OnKeyDown(e);
                if (MustRestoreDate)
                {
                    CalendarInfo.MinDate = oldMinDate;
                    CalendarInfo.MaxDate = oldMaxDate;
                }
            }
        }

        /// <summary>
        /// Информация о текущем состоянии контрола.
        /// </summary>
        /// <returns>Информация о текущем состоянии контрола.</returns>
        public DictionaryArguments GetControlInfo()
        {
            return new DictionaryArguments
            {
                ControlSchema = Schema,
                ControlStateInfo =
                    {
                       RowIndex = 0, State = ControlState.Search
                    },
                ControlText = Text,
                ShowSelectForm = true
            };
        }

        #region IValidateControl Members
        public void SetControlStatus(ControlStateInfo controlStateInfo, MonoToolTipManager ultraToolTipManager)
        {
        }

        public void MoveNextControl(ControlStateInfo controlStateInfo)
        {
            // Moves on only while editing a row and when the required-value check passes.
            if (controlStateInfo.State == ControlState.RowEdit && GetControlStatus(false) == ControlStatus.Ok)
            {
				MonoControl parentControl = (Parent.GetType() == GetType()) ? Parent.Parent : Parent;
                ControlUtils.ActivateMdiForm(parentControl);
                if (parentControl != null)
                {
                    // Cleared before moving so leaving this control does not fire a second lookup.
                    m_needDictionaryCall = false;
                    Allabex.Meta.MonoViews.Utils.FormUtils.GetNextControl(parentControl, this, MonoKeys.Down);
                }
            }
        }

        /// <summary>
        /// Проверка незаполненных значений контрола.
        /// </summary>
        public ControlStatus GetControlStatus(bool setFocus)
        {
			// False means a required value is missing.
			if (!KSControlMixin.GetEmptyStatus(this))
			{
				if (setFocus)
				{
					ControlUtils.SetFocus(this);
				}

				return ControlStatus.FirstRequiredFieldEmpty;
			}

			return ControlStatus.Ok;
		}

        public string GetControlStatusDescription()
        {
            if (!KSControlMixin.GetEmptyStatus(this))
			{
				// Returns an HTML table row meant to be combined with other controls' rows; empty
				// string means no problem.
				return string.Format("<tr><td>{0}</td><td>не может быть пустым</td></tr>",
					KSControlMixin.GetControlName(this));
			}

			return string.Empty;
        }
        #endregion
    }
}
