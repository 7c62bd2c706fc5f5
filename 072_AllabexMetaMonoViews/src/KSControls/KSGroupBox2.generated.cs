namespace Allabex.Meta.MonoViews.KSControls
{
   /// <summary>
   /// Group box for schema-driven document forms. Most IKSControl members are plain storage, and
   /// the profile, binding and emptiness members are fixed so the box acts only as a container.
   /// </summary>
   public class KSGroupBox2: Allabex.Core.MonoControls.Misc.MonoGroupBox, Allabex.Meta.Views.Controls.IKSControl, Allabex.Core.Views.Controls.IProfileControl, System.IDisposable
   {
      /// <summary>
      /// Ключ для профиля
      /// </summary>
      private System.String _profileKey;
      /// <summary>
      /// Схема
      /// </summary>
      private Allabex.Meta.DomainObjects.ControlSchema2 _schema;
      /// <summary>
      /// Состояние редактируемого документа
      /// </summary>
      private Allabex.Meta.Views.Objects.DocumentEditOutcomeInfo _outcomeInfo;
      /// <summary>
      /// Коллекция контролов
      /// </summary>
      private Allabex.Meta.Views.Controls.KSControlsCollection _kSControls;
      /// <summary>
      /// Контрол текстовой метки
      /// </summary>
      private Allabex.Meta.Views.Controls.IKSControl _labelControl;
      /// <summary>
      /// Имя биндингового свойства
      /// </summary>
      private System.String _bindingPropertyName;
      /// <summary>
      /// Признак: контроль может быть пустым
      /// </summary>
      private System.Boolean _allowEmpty;
      /// <summary>
      /// Признак: контроль только для чтения
      /// </summary>
      private System.Boolean _readOnly;
      /// <summary>
      /// Признак: Классический стиль контрола (для отключения темы)
      /// </summary>
      private System.Boolean _isClassicStyle;
      /// <summary>
      /// Признак: альтернативная видимость
      /// </summary>
      private System.Boolean _altVisible;
      /// <summary>
      /// Признак: словарь доступен
      /// </summary>
      private System.Boolean _dictionaryEnabled;
      /// <summary>
      /// Конструктор
      /// </summary>
      public KSGroupBox2()
      {
         // Applies the platform font at construction; AdditionalTune later replaces Font with the
         // configured system font when it runs.
         Allabex.Core.MonoViews.Utils.FormUtils.SetPlatformSpecificFont(this);
      }
      /// <summary>
      /// Признак: профиль включен
      /// </summary>
      public System.Boolean ProfileEnabled
      {
         // Always reports false and ignores assignment, so profile handling stays off for this
         // control whatever a form sets.
         get { return false; }
         set { }
      }
      /// <summary>
      /// Ключ для профиля
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public System.String ProfileKey
      {
         get { return _profileKey; }
         set { _profileKey = value; }
      }
      /// <summary>
      /// Схема
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public Allabex.Meta.DomainObjects.ControlSchema2 Schema
      {
         get { return _schema; }
         set { _schema = value; }
      }
      /// <summary>
      /// Состояние редактируемого документа
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public Allabex.Meta.Views.Objects.DocumentEditOutcomeInfo OutcomeInfo
      {
         get { return _outcomeInfo; }
         set { _outcomeInfo = value; }
      }
      /// <summary>
      /// Коллекция контролов
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public Allabex.Meta.Views.Controls.KSControlsCollection KSControls
      {
         get { return _kSControls; }
         set { _kSControls = value; }
      }
      /// <summary>
      /// Контрол текстовой метки
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public Allabex.Meta.Views.Controls.IKSControl LabelControl
      {
         get { return _labelControl; }
         set { _labelControl = value; }
      }
      /// <summary>
      /// Признак: контрол привязываемый
      /// </summary>
      public System.Boolean IsBindable
      {
         // Always false with a no-op setter, so binding code never treats this group box as bound
         // to a data property, even when BindingPropertyName holds a value.
         get { return false; }
         set { }
      }
      /// <summary>
      /// Имя биндингового свойства
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public System.String BindingPropertyName
      {
         get { return _bindingPropertyName; }
         set { _bindingPropertyName = value; }
      }
      /// <summary>
      /// Признак: контроль может быть пустым
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public System.Boolean AllowEmpty
      {
         get { return _allowEmpty; }
         set { _allowEmpty = value; }
      }
      /// <summary>
      /// Признак: контрол пустой
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public System.Boolean IsEmpty
      {
         // Always false, so an empty-value check never flags this control, regardless of
         // AllowEmpty.
         get { return false; }
      }
      /// <summary>
      /// Признак: контроль только для чтения
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public System.Boolean ReadOnly
      {
         get { return _readOnly; }
         set { _readOnly = value; }
      }
      /// <summary>
      /// Код объекта схемы
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      public System.String ObjectCode
      {
         // Yields null rather than throwing when no schema has been assigned.
         get { return Schema == null ? null : Schema.ObjectCode; }
      }
      /// <summary>
      /// Признак: Классический стиль контрола (для отключения темы)
      /// </summary>
      public System.Boolean IsClassicStyle
      {
         get { return _isClassicStyle; }
         set { _isClassicStyle = value; }
      }
      /// <summary>
      /// Признак: альтернативная видимость
      /// </summary>
      public System.Boolean AltVisible
      {
         get { return _altVisible; }
         set { _altVisible = value; }
      }
      /// <summary>
      /// Признак: словарь доступен
      /// </summary>
      public System.Boolean DictionaryEnabled
      {
         get { return _dictionaryEnabled; }
         set { _dictionaryEnabled = value; }
      }
      /// <summary>
      /// Загрузить сохраненное состояние
      /// </summary>
      public void LoadProfile()
      {
      }
      /// <summary>
      /// Сохранить состояние
      /// </summary>
      public void SaveProfile()
      {
      }
      /// <summary>
      /// Очистить профиль
      /// </summary>
      public void ClearProfile()
      {
      }
      /// <summary>
      /// Инициализировать внешний вид
      /// </summary>
      public void Initialize()
      {
         // 771F05B7-30C6-466C-B7AF-E87763D74D4F.after.begin

         if (Schema != null && !System.String.IsNullOrEmpty(Schema.Title))
         {
            // The caption is replaced only when the schema carries a non-empty title; with no
            // schema or a null or empty title, the existing Text stays.
            Text = Schema.Title;
         }
         // 771F05B7-30C6-466C-B7AF-E87763D74D4F.after.end
      }
      /// <summary>
      /// Дополнительные манипуляции с формой
      /// </summary>
      public void AdditionalTune()
      {
         /* 4572ACA8-13FE-4ED0-A52A-DBC63CC9E041.06a2e015-7780-481f-b236-7b6ba8d0f390.begin */
         Font = Allabex.Core.Configuration.SystemSettings.Config.Font;
         // A transparent back colour lets the parent form's background show through the group box.
         Appearance.BackColorAlpha = Allabex.Core.MonoControls.MonoAlpha.Transparent;
         // Only the header font is made bold; the body keeps the configured system font set just
         // above.
         HeaderAppearance.FontData.Bold = Allabex.Core.MonoControls.MonoDefaultableBoolean.True;
         /* 4572ACA8-13FE-4ED0-A52A-DBC63CC9E041.06a2e015-7780-481f-b236-7b6ba8d0f390.end */
      }
      /// <summary>
      /// Привязать данные
      /// </summary>
      public void BindData()
      {
      }
      /// <summary>
      /// Имя контрола
      /// </summary>
      System.String Allabex.Meta.Views.Controls.IKSControl.Name
      {
         // The explicit interface implementation forwards to the Windows Forms control name, so
         // the name set through IKSControl and the one seen by the designer and by child lookup
         // are the same value.
         get { return base.Name; }
         set { base.Name = value; }
      }
   }
}
