/*
 * Acts as a button that, when clicked, asks the listeners of DictionaryCallEvent to open a
 * dictionary selection described by its ControlSchema2. It implements the profile and KS control
 * interfaces mostly with empty or constant members: profiles are never loaded or saved, the status
 * is always Ok and IsEmpty is always false. Clicks have an effect only once Schema is assigned.
 * Initialize applies the schema title as the button text.
 */
using System;
using System.ComponentModel;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Core.Views.Controls;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;
using Allabex.Core.Views;
using System.Collections.Generic;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls;

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary> Кнопка с редактором </summary>
    public class KSButton2 : MonoButton, IDictionaryControl, IKSControl, IProfileControl, IDisposable
    {        
        private string _ProfileKey;

        private IContainer components = null;

        /// <summary>РАЗРЕШЕН ЛИ ПРОФИЛЬ</summary>
        [Browsable(false)]
        [Description("Профиль разрешен")]
        [DefaultValue(false)]
        public bool ProfileEnabled
        {
            // Always reports false, and the setter discards the value, so profile support cannot
            // be turned on for this button.
            get { return false; }
            set { }
        }

        /// <summary>Ключ профиля</summary>
        [Browsable(false)]
        [Description("Ключ профиля")]
        [DefaultValue("")]
        public string ProfileKey
        {
            get { return _ProfileKey; }
            set { _ProfileKey = value; }
        }	

        private ControlSchema2 _Schema;
        [Browsable(false)]
        public ControlSchema2 Schema
        {
            get { return _Schema; }
            set { _Schema = value; }
        }

        private DocumentEditOutcomeInfo _OutcomeInfo;
        [Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo
        {
            get { return _OutcomeInfo; }
            set { _OutcomeInfo = value; }
        }

        private KSControlsCollection _KSControls;
        [Browsable(false)]
        public KSControlsCollection KSControls
        {
            get { return _KSControls; }
            set { _KSControls = value; }
        }

        private IKSControl _LabelControl;
        /// <summary>Список объектов - label для данного объекта</summary>
        [Browsable(false)]
        public IKSControl LabelControl
        {
            get { return _LabelControl; }
            set { _LabelControl = value; }
        }

        private bool _IsBindable;
        /// <summary>Является ли объект привязываемым</summary>
        [Description("Разрешена привязка к данным")]
        [DefaultValue(false)]
        public bool IsBindable
        {
            get { return _IsBindable; }
            set { _IsBindable = value; }	
        }

        /// <summary>Привязываемые свойства</summary>
        private string _BindingPropertyName;
        /// <summary>Имя свойства, с которым привязанно поле</summary>
        [Description("Привязываемое свойство")]
        [DefaultValue("")]
        public string BindingPropertyName
        {
            get { return _BindingPropertyName; }
            // Assigns only when the new name differs from the current one.
            set { if (_BindingPropertyName != value) { _BindingPropertyName = value; } }
        }

        /// <summary>Разрешено ли пустое значение</summary>
        private bool _AllowEmpty;
        /// <summary>Разрешено ли пустое значение</summary>
        [Description("Разрешено пустое значение")]
        [DefaultValue(true)]
        public bool AllowEmpty
        {
            set { _AllowEmpty = value; }
            get { return _AllowEmpty; }
        }

        /// <summary>Признак того, что атрибут IsEmpty неактивен</summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            // Constant false whatever Text holds, so emptiness checks never flag this control.
            get { return false; }
        }

        /// <summary>Только для чтения</summary>
        private bool _ReadOnly;
        /// <summary>Только для чтения</summary>
        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; }
        }

        /// <summary>Режим работы «Классический»
        /// Если установлено «true», то режим работы поля ввода классический, 
        /// т.е. без рамки и в режиме «только для чтения»
        /// </summary>
        public bool IsClassicStyle { get; set; }

        [Browsable(false)]
        public string ObjectCode
        {
            // Lets callers read the object code without checking Schema for null first.
            get { return Schema == null ? null : Schema.ObjectCode; }
        }

        public KSButton2()
        {            
            InitializeComponent();
            // Only this constructor applies the platform font; the container overload does not
            // call it.
            FormUtils.SetPlatformSpecificFont(this);
        }

        public KSButton2(IContainer container)
        {
            // Adds the button to the supplied container before building its own components
            // container; the platform font is not applied here.
            container.Add(this);
            InitializeComponent();
        }

        public event EventHandler<DictionaryArguments> DictionaryCallEvent;

        protected override void OnClick(EventArgs e)
        {
            // The base handler runs first, so ordinary Click subscribers are notified before the
            // dictionary request is raised. Text is passed as the search text, and the selection
            // form is requested.
            base.OnClick(e);

            DictionarySelect(Text, false, true, ControlState.Click);
        }

        protected bool DictionarySelect(string controlText, bool clearFlag, bool showForm, ControlState controlState)
        {
            // Returns false without raising the event when there is no schema, or when the schema
            // names neither a dictionary method nor a lost-focus method.
            if (Schema == null)
                return false;

            if (Schema.ControlDictionaryMethod == null && Schema.ControlLostFocusMethod == null)
                return false;

            // RowIndex is the position of the first data binding's manager, or 0 when the button
            // is unbound. ClearFlag is true when controlText is null or empty. Because
            // GetControlStatus always returns Ok, NeedValidate is always true.
            var args = new DictionaryArguments
            {
                ControlSchema = Schema,
                ControlStateInfo =
                {
                    RowIndex = DataBindings.Count > 0 ? DataBindings[0].BindingManagerBase.Position : 0,
                    State = controlState
                },
                ControlText = controlText,
                ShowSelectForm = showForm,
                ClearFlag = string.IsNullOrEmpty(controlText),
                NeedValidate = GetControlStatus(false) == ControlStatus.Ok,
                VisibleFields = VisibleFields,
                DictionaryName = DictionaryName
            };
            // The method reports true once the arguments are built, whether or not anyone is
            // subscribed.
            if (DictionaryCallEvent != null)
                DictionaryCallEvent(this, args);
            return true;
        }

        #region IProfiledControl Members
        /// <summary>
        /// Loading, saving and clearing a profile do nothing for this control.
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
        #endregion
        #region IKSControl Members
        /// <summary> Инициализация </summary>
        public void Initialize()
        {
            // When Schema is null or its title is empty, the button keeps the text it already has.
            if (Schema != null && !string.IsNullOrEmpty(Schema.Title))
            {
                // в случае если задан атрибут TITLE для этого поля, то заменяем им его текст
                Text = Schema.Title;
            }
        }

        /// <summary> Дополнительная настройка </summary>
        public void AdditionalTune()
        {
        }

        /// <summary> Восстановление формы из ApplicationStore'а </summary>
        public virtual void BindData()
        {
        }

        /// <summary> Перемещение на следующий элемент (с возможной сменой формы) </summary>
        public void MoveNextControl(ControlStateInfo controlStateInfo)
        {
            // Acts only when focus was lost. Since GetControlStatus always returns Ok, the state
            // check alone decides.
            if (controlStateInfo.State == ControlState.LoseFocus && GetControlStatus(false) == ControlStatus.Ok)
            {
                // When the parent is of exactly the same type as this button, the parent's parent
                // is used instead as the target for MDI form activation.
                var parent = Parent.GetType() == GetType() ? Parent.Parent : Parent;
                ControlUtils.ActivateMdiForm(parent);
            }
        }

        public DictionaryArguments GetControlInfo()
        {
            // Unlike DictionarySelect, this always uses the Human state and requests the selection
            // form. VisibleFields, DictionaryName and NeedValidate stay at their defaults.
            return new DictionaryArguments
            {
                ControlSchema = Schema,
                ControlStateInfo =
                {
                    RowIndex = DataBindings.Count > 0 ? DataBindings[0].BindingManagerBase.Position : 0,
                    State = ControlState.Human
                },
                ControlText = Text,
                ShowSelectForm = true,
                ClearFlag = string.IsNullOrEmpty(Text)
            };
        }

        /// <summary>Получить код контрола</summary>
        public ControlStatus GetControlStatus(bool setFocus)
        {
            // Constant Ok, which makes NeedValidate true in DictionarySelect and lets
            // MoveNextControl act on every lost-focus state.
            return ControlStatus.Ok;
        }

        /// <summary>Получается описание ошибки, относящейся к объекту</summary>
        public string GetControlStatusDescription()
        {
            return "";
        }

        /// <summary>
        /// Список видимых полей
        /// Ключ - название поля для отображения в форме, Значение - выражение SQL
        /// для показа такого поля
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, string> VisibleFields { get; set; }

        /// <summary>
        /// Имя справочника для выбора
        /// </summary>
        [Browsable(false)]
        public string DictionaryName { get; set; }

        /// <summary>
        /// Отключает перекрашивание фона
        /// </summary>
        [Browsable(false)]
        public bool DisableChangeBackColor { get; set; }

        /// <summary>
        /// Explicit implementation that forwards to the base control's Name, so the interface and
        /// the control share one name.
        /// </summary>
        string IKSControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        #endregion

        /// <summary>
        /// Показывать alt-часть в случае сжатого поля
        /// </summary>
        public bool AltVisible { get; set; }

        /// <summary>
        /// Включено ли меню справочника
        /// </summary>
        public bool DictionaryEnabled { get; set; }

        protected override void Dispose(bool disposing)
        {
            // Only the components container created in InitializeComponent is disposed here; the
            // base call then releases the button itself.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
