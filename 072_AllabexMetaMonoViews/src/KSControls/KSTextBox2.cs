/*
 * Implements a schema-driven text box that hands value lookups to a dictionary through
 * DictionaryCallEvent and keeps a small per-control auto-complete history. Schema attributes set
 * read-only mode, multiline, password masking, font, colour and maximum length in AdditionalTune,
 * and BindData adds the dictionary and clear buttons. Editing sets two flags, m_needDictionaryCall
 * and m_textChanged. Leaving the field, the buttons, a double-click, Enter and Ctrl+E all turn
 * these flags and the text into DictionaryArguments in DictionarySelect and raise the event.
 * Validation comes back through SetControlStatus: an "error" left button marks a failed value, and
 * an Ok status clears the flags and records the trimmed text in a frequency stack that feeds
 * GetFilterData and is persisted by the profile methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;

using Allabex.Core;
using Allabex.Core.Configuration;
using Allabex.Core.Collections;
using Allabex.Core.DomainControllers.Macro;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;

using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Utils;

using Allabex.Meta.DomainObjects;
using Allabex.Meta.MonoViews.UI;
using Allabex.Meta.Views;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.Views.AutoCalculation;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Meta.MonoViews.KSControls
{
  public class KSTextBox2 : MonoTextEditor, IDictionaryControl, IValidateControl, IAutoCompleteControl, IKSControl, Allabex.Core.Views.Controls.IProfileControl
  {
    #region Constants

    /// <summary>
    /// Capacity of the auto-complete frequency stack. When this many keys are held and a new key
    /// arrives, AddRecord drops one least-used entry first.
    /// </summary>
    private const int ACSTACK_DEPTH = 10;

    #endregion


    #region Availability properties

    /// <summary>
    /// When set, LoadProfile and SaveProfile also restore and store the current text, not only the
    /// auto-complete stack.
    /// </summary>
    public bool SaveTextInProfile { get; set; } = false;

    /// <summary>
    /// True whenever the schema has an "enableclear" attribute, whatever its value, even an empty
    /// one. AddButtonDict, AdditionalTune and the read-only key handling all depend on this.
    /// </summary>
    public bool EnableButtonClean
    {
      get
      {
        return Schema != null && Schema.Attributes != null && Schema.Attributes.ContainsKey("enableclear");
      }
    }

    /// <summary>
    /// Returns a new list of the extra buttons in insertion order, so changing the list does not
    /// change the collection.
    /// </summary>
    public List<MonoButton> ControlButtons
    {
      get
      {
        return m_buttonCollection.Keys.ToList();
      }
    }

    /// <summary>
    /// Gate for DictionarySelect. AddButtonDict sets it, RemoveButtonDict clears it and
    /// DisableButtonDict toggles it. While it is false, every request except the XML editor returns
    /// false without raising DictionaryCallEvent, and read-only key presses no longer clear the
    /// text.
    /// </summary>
    private bool m_allowDictionaryCall = true;

    [Browsable(false)]
    [Description("Профиль разрешен")]
    [DefaultValue(false)]
    public bool ProfileEnabled { get; set; } = false;

    [Browsable(false)]
    [Description("Ключ профиля")]
    [DefaultValue("")]
    public string ProfileKey { get; set; }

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
    public bool IsBindable { get; set; } = true;

    [Description("Привязываемое свойство")]
    [DefaultValue("Text")]
    public string BindingPropertyName { get; set; } = "Text";

    [Description("Разрешено пустое значение")]
    [DefaultValue(true)]
    public bool AllowEmpty
    {
      get; set;
    }

    [Browsable(false)]
    public bool IsEmpty
    {
      get
      {
        // Null and empty text count as empty. Text made only of spaces does not.
        return string.IsNullOrEmpty(Text);
      }
    }

    [Browsable(false)]
    public string ObjectCode
    {
      get
      {
        // Null when no schema is attached.
        return Schema == null ? null : Schema.ObjectCode;
      }
    }

    /// <summary>
    /// Description shown in the tooltip and in GetControlStatusDescription while the control is in
    /// TextLengthError. It is reset to empty on an Ok status.
    /// </summary>
    private string m_controlStatusDescription = string.Empty;

    #endregion


    #region Customization

    public bool IsClassicStyle { get; set; }

    [Browsable(false)]
    public Dictionary<string, string> VisibleFields { get; set; }

    [Browsable(false)]
    public string DictionaryName { get; set; }

    [Browsable(false)]
    public bool DisableChangeBackColor { get; set; } = false;

    /// <summary>
    /// Включение альтернативного вида GUI (например, с измененным макетом)
    /// </summary>
    public bool AltVisible { get; set; } = false;

    /// <summary>
    /// Поддержка вызова диалога для селекции 
    /// </summary>
    public bool DictionaryEnabled { get; set; } = false;

    #endregion


    #region Diseased part

    /// <summary>
    /// Не показывать диалог селекции при вызове
    /// </summary>
    public bool DoNotShowSelectForm { get; set; } = false;

    /// <summary>
    /// Set by OnTextChanged, the clear button and SetTextChanged. Cleared by a new binding context
    /// and by an Ok status. DictionarySelect uses it for ClearFlag and NeedValidate, and
    /// SetControlStatus forces Ok while it is false.
    /// </summary>
    private bool m_textChanged = false;

    #endregion


    #region Auto completion support

    public int RealSelectionStart { get; set; } = 0;

    /// <summary>
    /// Установка текста без изменения флагов, выставляемых в OnTextChanged.
    /// </summary>
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        // Both flags are captured before the base setter and written back afterwards. As a result,
        // the XML editor result, TrimText and the read-only clear do not by themselves schedule a
        // lookup on leave.
        bool needDictionaryCall = m_needDictionaryCall;
        bool textChanged = m_textChanged;

        base.Text = value;

        m_needDictionaryCall = needDictionaryCall;
        m_textChanged = textChanged;
      }
    }

    /// <summary>
    /// Maps trimmed text to the number of times it reached an Ok status. AddRecord fills it,
    /// DeleteRecord prunes it, LoadProfile replaces it and SaveProfile stores it.
    /// </summary>
    private SerializableDictionary<string, int> m_autoCompleteStack = new SerializableDictionary<string, int>();

    #endregion


    #region Constructors

    /// <summary>
    /// Конструктор
    /// </summary>
    public KSTextBox2()
    {
      // Sets the platform font at construction. AdditionalTune later overwrites Font from the
      // system configuration.
      Allabex.Core.MonoViews.Utils.FormUtils.SetPlatformSpecificFont(this);

      IsBindable = true;
      BindingPropertyName = "Text";
    }

    #endregion


    #region Data

    /// <summary>
    /// Коллекция кнопок
    /// </summary>
    private OrderedDictionary<MonoButton, int> m_buttonCollection = new OrderedDictionary<MonoButton, int>();

    /// <summary>
    /// Поле редактируется в диалоге XML-редактора
    /// </summary>
    public bool m_bIsXMLEditor;

    #endregion


    #region View

    /// <summary>
    /// Корректировка настроек после присоединения контрола
    /// </summary>
    public virtual void Initialize()
    {
      // Auto-complete schemas get their data from UpdateAutoCompleteData rather than a selection
      // dialog, so dictionary support is switched off. BindData also skips the dictionary button
      // for them.
      if (Schema != null)
      {
        if (Schema.IsAutoCompleteType)
        {
          DictionaryEnabled = false;
        }
      }

      // Only child controls added after this call get the double-click handler. Dispose removes
      // these subscriptions again.
      ControlAdded += KSTextBox2_ControlAdded;
      ControlRemoved += KSTextBox2_ControlRemoved;
    }

    protected override void Dispose(bool disposing)
    {
      ControlAdded -= KSTextBox2_ControlAdded;
      ControlRemoved -= KSTextBox2_ControlRemoved;

      base.Dispose(disposing); 
    }

    private void KSTextBox2_ControlRemoved(object sender, MonoControlEventArgs e)
    {
      // Unhooks the handler so a removed child no longer opens the dictionary.
      e.Control.DoubleClick -= Control_DoubleClick;
    }

    private void KSTextBox2_ControlAdded(object sender, MonoControlEventArgs e)
    {
      e.Control.DoubleClick += Control_DoubleClick;
    }

    private void Control_DoubleClick(object sender, EventArgs e)
    {
      // A double-click on a child works like the dictionary button: it passes the current text and
      // Modify state, and shows the form unless DoNotShowSelectForm is set.
      DictionarySelect(Text, !DoNotShowSelectForm, ControlState.Modify);
    }

    /// <summary>
    /// Дополнительная настройка после инициализации
    /// </summary>
    public virtual void AdditionalTune()
    {
      // Keeps normal text colour when the control is disabled, so read-only values stay legible.
      Appearance.ForeColorDisabled = Color.FromKnownColor(KnownColor.ControlText);
      Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

      if (Schema == null)
        return;

      // For "editable", Readonly makes the box read-only and disables one right-hand button, while
      // AlwaysHide only makes it read-only.
      if (Schema.Attributes.ContainsKey(@"editable"))
      {
        var editableAttr = Schema.Attributes[@"editable"];
        if (ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.Readonly, editableAttr))
        {
          ReadOnly = true;

          // The button that is disabled depends on whether the clear button is configured: index 1
          // with the clear attribute, index 0 without it. DictionaryEnabled is cleared only when
          // right-hand buttons exist.
          if (ButtonsRight.Count > 0)
          {
            if (EnableButtonClean)
            {
              ButtonsRight[1].Enabled = false;
            }
            else
            {
              ButtonsRight[0].Enabled = false;
            }
            DictionaryEnabled = false;
          }
        }
        else if (ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.AlwaysHide, editableAttr))
        {
          ReadOnly = true;
        }
      }

      if (Schema.Attributes.ContainsKey(@"textmode"))
      {
        // Only "MultiLine" in any letter case switches multiline on. Any other value leaves the
        // current setting.
        if (Schema.Attributes[@"textmode"].Equals(@"MultiLine", StringComparison.OrdinalIgnoreCase))
        {
          Multiline = true;
        }
      }

      if (Schema.Attributes.ContainsKey(@"password"))
      {
        // The attribute only has to be present; its value is not read.
        PasswordChar = '*';
      }

      if (Schema.Attributes.ContainsKey(@"xmleditor"))
      {
        m_bIsXMLEditor = true;
      }

      if (Schema.Attributes.ContainsKey(@"font-size"))
      {
        if (Schema.Attributes[@"font-size"] != string.Empty)
        {
          float fontSize;
          // An empty or unparsable value leaves the font size unchanged.
          if (float.TryParse(Schema.Attributes[@"font-size"], out fontSize))
          {
            Appearance.FontData.SizeInPoints = fontSize;
          }
        }
      }

      if (Schema.Attributes.ContainsKey(@"backcolor"))
      {
        if (Schema.Attributes[@"backcolor"] != string.Empty)
        {
          // The value is resolved as a colour name, e.g. "Yellow".
          Appearance.BackColor = Color.FromName(Schema.Attributes[@"backcolor"]);
        }
      }

      if (Schema.Attributes.ContainsKey(@"font-weight"))
      {
        // Compares ignoring case; only "bold" sets bold.
        if (string.Compare(Schema.Attributes[@"font-weight"], @"bold", true) == 0)
        {
          Appearance.FontData.Bold = MonoDefaultableBoolean.True;
        }
      }

      // A positive field length from the outcome info becomes the limit, e.g. 50 caps input at 50
      // characters. Zero or a negative result keeps the current MaxLength.
      int t = DocumentEditOutcomeInfo.GetFieldLength(OutcomeInfo, Schema.TableName, Schema, Schema.ColumnName);
      if (t > 0) {
        MaxLength = t;
      }

      // Runs after all attributes, so read-only set by "editable" also gets the style background.
      if (ReadOnly)
      {
        BackColor = StyleManager.BackColor;
      }
    }

    #endregion 


    #region Binding

    public virtual void BindData()
    {
      if (Schema == null)
        return;

      // Existing bindings are removed before the shared binding helper runs.
      DataBindings.Clear();
      KSControlMixin.BindData(this);

      // Adds the dictionary button only when the schema has at least one dictionary method item
      // and is not auto-complete. Removing before adding keeps a single set of buttons if BindData
      // runs more than once.
      if (Schema.ControlDictionaryMethod != null)
      {
        if (Schema.ControlDictionaryMethod.Items != null)
        {
          if (Schema.ControlDictionaryMethod.Items.Length > 0)
          {
            if (!Schema.IsAutoCompleteType)
            {
              RemoveButtonDict();
              AddButtonDict();
              DictionaryEnabled = true;
            }
          }
        }
      }

      // XML editor fields always get the button and become read-only. Their text then changes only
      // through the XML dialog that DictionarySelect opens.
      if (m_bIsXMLEditor)
      {
        RemoveButtonDict();
        AddButtonDict();
        DictionaryEnabled = true;
        ReadOnly = true;
      }

      if (Schema.Attributes != null)
      {
        // Any attribute key equal to "autostrcalculation", ignoring case, constructs an
        // AutoStrCalculation2 for this table and column with the attribute value. This control
        // does not store the instance.
        foreach (string key in Schema.Attributes.Keys)
        {
          if (string.Compare(key, @"autostrcalculation", true) == 0)
          {
            AutoStrCalculation2 asc = new AutoStrCalculation2(OutcomeInfo, Schema.TableName, Schema.ColumnName, Schema.Attributes[key]);
          }
        }
      }
    }

    #endregion


    #region Events

    /// <summary>
    /// Переопределение размещения элементов вне контрола 
    /// </summary>
    /// <param name="e"></param>
    protected override void OnSizeChanged(EventArgs e)
    {
      // Button sizes are set after the base resize has updated Height.
      base.OnSizeChanged(e);

      if (Schema != null)
      {
        if (Schema.ControlDictionaryMethod != null)
        {
          if (Schema.ControlDictionaryMethod.Items != null)
          {
            if (Schema.ControlDictionaryMethod.Items.Length > 0)
            {
              if (!Schema.IsAutoCompleteType)
              {
                foreach (MonoButton button in m_buttonCollection.Keys)
                {
                  // Each button is 20 wide. A single-line control taller than 20 gives buttons its
                  // height, e.g. Height 24 gives 20x24. Multiline, or Height 18, gives 20x20.
                  button.Size = new Size(20, !Multiline && Height > 20 ? Height : 20);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Переопределение видимости элементов вне контрола 
    /// </summary>
    /// <param name="e"></param>
    protected override void OnVisibleChanged(EventArgs e)
    {
      // The extra buttons sit outside the control, so they follow its visibility by hand. This
      // happens before base raises VisibleChanged.
      foreach (MonoButton button in m_buttonCollection.Keys)
      {
        button.Visible = Visible;
      }

      base.OnVisibleChanged(e);
    }

    /// <summary>
    /// Переопределение разрешения элементов вне контрола 
    /// </summary>
    /// <param name="e"></param>
    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);

      // Mirrors Enabled onto the extra buttons after the base handler has run.
      foreach (MonoButton button in m_buttonCollection.Keys)
      {
        button.Enabled = Enabled;
      }
    }

    /// <summary>
    /// Добавить кнопку вызова диалога селекции
    /// </summary>
    public void AddButtonDict(EventHandler onDictButtonClick, EventHandler onCleanButtonClick)
    {
      if (Schema != null)
      {
        if (Schema.Attributes != null)
        {
          // Ищем кнопки, которые переданы в атрибутах 
          if (Schema.Attributes.ContainsKey(@"buttons"))
          {
            if (!string.IsNullOrEmpty(Schema.Attributes[@"buttons"]))
            {
              // Named buttons are found only when the control already has a parent. Otherwise this
              // step is skipped without notice.
              if (Parent != null)
              {
                // Names are split on commas without trimming, so "a, b" searches for " b".
                IEnumerable<string> buttonNames = Schema.Attributes[@"buttons"].Split(',');

                foreach (string buttonName in buttonNames)
                {
                  MonoControl[] buttons = Parent.Controls.Find(buttonName, true);
                  // A name is used only when exactly one control matches and that control is a
                  // MonoButton.
                  if (buttons.Length == 1 && buttons[0] is MonoButton)
                  {
                    this.AddControlButton(Multiline, this.m_buttonCollection, (MonoButton)buttons[0], IsClassicStyle);
                  }
                }
              }
            }
          }
        }
      }

      if (EnableButtonClean)
      {
        // The clear button is added before the dictionary button. Both are tracked in
        // m_buttonCollection and then laid out by ReorderButtons.
        this.AddControlButton(@"clean", @"clean", onCleanButtonClick, Multiline, this.m_buttonCollection, IsClassicStyle);
      }

      this.AddControlButton(@"newdict", @"dictionary", onDictButtonClick, Multiline, this.m_buttonCollection, IsClassicStyle);
      this.ReorderButtons(false, this.m_buttonCollection);

      // Re-opens the dictionary gate. Only editable controls also get auto-complete and profile
      // storage switched on; read-only ones keep their previous values.
      m_allowDictionaryCall = true;

      if (!this.ReadOnly)
      {
        m_autoCompleteEnabled = true;
        ProfileEnabled = true;
      }
    }

    /// <summary>
    /// Добавить кнопку вызова диалога селекции (внезапно)
    /// </summary>
    public void AddButtonDict()
    {
      // Uses the default dictionary and clear handlers.
      AddButtonDict(OnDicButtonOnClick, OnCleanButtonOnClick);
    }

    /// <summary>
    /// Добавить кнопку вызова диалога селекции (внезапно)
    /// </summary> 
    public void AddButtonDict(EventHandler onCleanButtonClick)
    {
      // Keeps the default dictionary handler and takes a custom clear handler.
      AddButtonDict(OnDicButtonOnClick, onCleanButtonClick);
    }

    /// <summary>
    /// Действия на кнопке выбора
    /// </summary>
    private void OnDicButtonOnClick(object o, EventArgs args)
    {
      DictionarySelect(this.Text, !DoNotShowSelectForm, ControlState.Modify);
    }

    /// <summary>
    /// Действия на кнопке очистки
    /// </summary>
    private void OnCleanButtonOnClick(object o, EventArgs args)
    {
      // Marks the text changed so the empty-text request carries ClearFlag true. No form is shown
      // and the state is Empty.
      m_textChanged = true;
      DictionarySelect(string.Empty, false, ControlState.Empty);
    }

    /// <summary>
    /// Удалить кнопку вызова диалога селекции
    /// </summary>
    public void RemoveButtonDict()
    {
      // Button names are a prefix plus this control's Name, which DisableButtonDict and
      // DisableButtonClean also expect. The clear button goes first, then the dictionary button,
      // and the rest are reordered.
      RemoveButtonClean();
      this.RemoveButton(@"dictionary" + this.Name, m_buttonCollection);
      this.ReorderButtons(true, this.m_buttonCollection);

      m_allowDictionaryCall = false;
    }

    /// <summary>
    /// Удалить кнопку очистки
    /// </summary>
    public void RemoveButtonClean()
    {
      this.RemoveButton(@"clean" + this.Name, m_buttonCollection);
    }

    /// <summary>
    /// Запрещение кнопки вызова диалога
    /// </summary>
    /// <param name="disabled"></param>
    public void DisableButtonDict(bool disabled)
    {
      // Needs a parent and searches recursively. With zero or several matches no button changes,
      // but the gate is still updated.
      MonoControl[] buttons = this.Parent.Controls.Find("dictionary" + this.Name, true);
      if (buttons.Length == 1)
      {
        buttons[0].Enabled = !disabled;
      }
      m_allowDictionaryCall = !disabled;
    }

    /// <summary>
    /// Запрещение кнопки очистки
    /// </summary>
    /// <param name="disabled"></param>
    public void DisableButtonClean(bool disabled)
    {
      // Same lookup as DisableButtonDict. It changes only the button and leaves the dictionary
      // gate alone.
      MonoControl[] buttons = this.Parent.Controls.Find("clean" + this.Name, true);
      if (buttons.Length == 1)
      {
        buttons[0].Enabled = !disabled;
      }
    }

    private bool DictionarySelect(string controlText, bool showForm, ControlState controlState, string link)
    {
      // Forwards with feelAutoCompleteData false, so a normal lookup is requested rather than data
      // only.
      var result = DictionarySelect(controlText, showForm, controlState, link, false);
      return result; 
    }
    
    private bool DictionarySelect(string controlText, bool showForm, ControlState controlState, string link, bool feelAutoCompleteData)
    {
      // The XML editor ignores the gate, schema and arguments. Text is replaced only on OK, and
      // the method returns true even when the dialog is cancelled.
      if (m_bIsXMLEditor)
      {
        using (var frm = new UI.XMLEditView(this.Text))
        {
          frm.StartPosition = MonoFormStartPosition.CenterParent;
          frm.ShowDialog();
          if (frm.DialogResult == MonoDialogResult.OK)
          {
            Text = frm.XMLText;
          }
        }

        return true;
      }

      // Returns false when the gate is closed, when there is no schema, or when the schema has
      // neither a dictionary method nor a lost-focus method.
      if (!m_allowDictionaryCall)
        return false;

      if (Schema == null)
        return false;

      if (Schema.ControlDictionaryMethod == null && Schema.ControlLostFocusMethod == null)
        return false; 

      // RowIndex is the first binding's position, or 0 when unbound. ClearFlag needs an edit plus
      // empty text. NeedValidate is true while an error button is present, or for edited text in
      // Modify state. For example, the clear button gives Empty state, empty text and the flag
      // set, so ClearFlag is true and NeedValidate is false unless the error button shows.
      DictionaryArguments controlInfo = new DictionaryArguments
      {
        ControlSchema = Schema,
        ControlStateInfo =
        {
          RowIndex = this.DataBindings.Count > 0 ? this.DataBindings[0].BindingManagerBase.Position : 0,
          State = controlState
        },
        ControlText = controlText,
        ShowSelectForm = showForm,
        ClearFlag = m_textChanged && string.IsNullOrEmpty(controlText),
        NeedValidate = GetControlStatus(false) == ControlStatus.TextLengthError ||
                       m_textChanged && controlState == ControlState.Modify,
        VisibleFields = VisibleFields,
        DictionaryName = DictionaryName,
        Link = link,
        GetDataOnly2 = feelAutoCompleteData
      };

      bool cmdButtonSearchExists = false;

      // запрос диалога можно модифицировать - для этого передается аргумент PROMPT
      if (Schema.ControlDictionaryMethod != null && Schema.ControlDictionaryMethod.Items != null &&
          Schema.ControlDictionaryMethod.Items.Length >= 1)
      {
        FunctionsFunction func = Schema.ControlDictionaryMethod.Items[0];
        if (func != null && func.Param != null)
        {
          // Only the first dictionary function is checked, and its parameter names are compared
          // ignoring case.
          if (func.Param.Any(parameter => string.Compare(parameter.Name, "prompt", true) == 0))
          {
            cmdButtonSearchExists = true;
          }
        }
      }

      // The search form is used only for Modify state on a read-only control with a prompt
      // parameter and the configuration option on. The form is modeless, so the method returns
      // true at once. The event is raised later, on OK only, with the filter text and Empty state.
      if (controlState == ControlState.Modify &&   
        ReadOnly && cmdButtonSearchExists && 
        CustomSettings<SystemSettings, PlatformConfigSection>.Config.UseAdditionalDictionaryFilter)
      {
        SearchView frm = new SearchView
        {
          StartPosition = MonoFormStartPosition.Manual,
          // The form is placed on the screen just below the control, with a 2-pixel gap.
          Location = PointToScreen(new Point(0, Height + 2)),
        };

        frm.Show();
        frm.FormClosed += ((s, e) =>
        {
          if (frm.DialogResult == MonoDialogResult.OK)
          {
            controlInfo.ControlText = frm.GetFilterText();
            controlInfo.ControlStateInfo.State = ControlState.Empty;

            m_needDictionaryCall = false;

            DictionaryCallEvent?.Invoke(this, controlInfo);
          }
        });

        return true;
      }

      // The need flag is cleared before the event is raised so that leaving the field does not
      // repeat the lookup. m_textChanged stays set until SetControlStatus reports Ok.
      m_needDictionaryCall = false;
      DictionaryCallEvent?.Invoke(this, controlInfo);

      return true;
    }
  
    public bool DictionarySelect(string controlText, bool showForm, ControlState controlState)
    {
      // Public entry that passes an empty link.
      bool result = DictionarySelect(controlText, showForm, controlState, string.Empty);
      return result;
    }

    protected override void OnTextChanged(EventArgs e)
    {
      // Every text change schedules a lookup and marks an edit. The Text setter undoes this for
      // assignments made in code.
      m_needDictionaryCall = true;
      m_textChanged = true;

      base.OnTextChanged(e);
    }

    protected override void OnKeyDown(MonoKeyEventArgs e)
    {
      // Auto-complete data is fetched on the first key down: a data-only request in Auto state
      // with no form. The flag is cleared even if DictionarySelect returned false, and only
      // UpdateAutoCompleteData(null) sets it again. BeginUpdate is raised with null arguments.
      if (m_autoCompleteDataNeedToBeUpdate)
      {
        if (Schema != null && Schema.IsAutoCompleteType)
        {
          DictionarySelect(string.Empty, false, ControlState.Auto, string.Empty, true);
          m_autoCompleteDataNeedToBeUpdate = false;
          AutoCompleteDataBeginUpdate?.Invoke(this, null);
        }
      }

      base.OnKeyDown(e);
    }

    protected override void OnKeyPress(MonoKeyPressEventArgs e)
    {
      // Enter in a single-line box with empty text requests an Auto-state lookup without a form,
      // then moves focus downward. If the parent is another KSTextBox2, the grandparent is used as
      // the container. Parent is dereferenced here.
      if (e.KeyChar == '\r' && !this.Multiline)
      {
        if (string.IsNullOrEmpty(Text))
        {
          DictionarySelect(Text, false, ControlState.Auto);
        }

        MonoControl parentContol = (Parent.GetType() == this.GetType()) ? Parent.Parent : Parent;

        if (parentContol != null)
        {
          Utils.FormUtils.GetNextControl(parentContol, this, MonoKeys.Down);
        }
      }

      // On a read-only box with the dictionary allowed and "enableclear" present, any key press
      // clears the text. Because the setter keeps the flags, this alone does not schedule a
      // lookup.
      if (ReadOnly && m_allowDictionaryCall)
      {
        if (Schema != null && Schema.Attributes != null)
        {
          if (Schema.Attributes.ContainsKey("enableclear"))
          {
            if (!string.IsNullOrEmpty(Text)) 
            {
              Text = string.Empty;
            }
          }
        }
      }

      if (e.KeyChar == 5) // Ctrl + E - редактирование
      {
        if (Schema != null)
        {
          // The linked record id is read from the outcome data at the schema's binding position,
          // from column "TableOrder.KeyColumnName". This path needs OutcomeInfo to be set.
          int dictLink = MacroUtils.GetIntValue(OutcomeInfo.Outcome.Data, Schema.DefaultBindingPosition, string.Format("{0}.{1}", Schema.TableOrder, Schema.KeyColumnName));

          string dictCode = Schema.GetDictCodeFromCDM();
          if (dictLink > 0 && !string.IsNullOrEmpty(dictCode))
          {
            // With a positive link and a dictionary code, the linked record is opened as a dialog
            // through the macro, with the current text as search code.
            FunctionsFunction functionCall = MacroFunctionsManager2.PrepareFunction(
              @"Meta.Document.Edit2",
              new Dictionary<string, object> {
                { @"link", dictLink.ToString() },
                { @"code", dictCode },
                { @"dialog", @"true" }
              }
            );

            MacroSequence macroSequence = new MacroSequence(functionCall)
            {
              DataSource = OutcomeInfo.DataSource
            };

            DictionaryArguments dictArguments = new DictionaryArguments();
            macroSequence.Arguments.Add(MacroSequenceArguments.OutcomeInfo, dictArguments);
            macroSequence.Arguments.Add(@"SearchCode", this.Text);
            MacroFunctionsManager2.ExecuteNextStep(null, macroSequence);

            e.Handled = true;
            // This check reads dictArguments right after ExecuteNextStep returns. If the record
            // may have changed, the value is requested again in Auto state with the link.
            if (!dictArguments.ChildFormClosedUnchanged)
            {
              DictionarySelect(string.Empty, false, ControlState.Auto, dictLink.ToString());
            }
          } 
          else if (Schema.ControlLabelDictionaryMethod != null)
          {
            // Without a link, a label dictionary method gets an Information-state request for row
            // 0.
            DictionaryArguments controlInfo = new DictionaryArguments
            {
              ControlSchema = Schema,
              ControlStateInfo = { RowIndex = 0, State = ControlState.Information },
              ClearFlag = false
            };

            DictionaryCallEvent?.Invoke(this, controlInfo);
          }
        }
      }

      base.OnKeyPress(e);
    }

    protected override void OnBindingContextChanged(EventArgs e)
    {
      // A new binding context brings in a fresh value, so neither flag may treat it as a user
      // edit.
      base.OnBindingContextChanged(e);

      m_needDictionaryCall = false;
      m_textChanged = false;
    }

    /// <summary>
    /// Raised with the arguments built by DictionarySelect or by the Ctrl+E path.
    /// </summary>
    public event EventHandler<DictionaryArguments> DictionaryCallEvent;

    /// <summary>
    /// Изменилось значение - нужно будет вызвать диалог при смене фокуса ввода
    /// </summary>
    protected bool m_needDictionaryCall;

    /// <summary>
    /// Выравнивание текста (trim только с конца)
    /// </summary>
    private void TrimText()
    {
      // Only trailing spaces are removed. The setter keeps the flags.
      Text = Text.TrimEnd();
    }

    /// <summary>
    /// Переопределение действий при потере фокуса ввода
    /// </summary>
    /// <param name="e"></param>
    protected override void OnLeave(EventArgs e)
    {
      // Text is trimmed before the check. A lookup runs only when both flags are set: empty text
      // sends null, other text sends itself, always in Empty state with no form.
      TrimText();

      if (m_needDictionaryCall && m_textChanged)
      {
        if (string.IsNullOrEmpty(Text))
        {
          DictionarySelect(null, false, ControlState.Empty);
          m_needDictionaryCall = false;
          base.OnLeave(e);
          return;
        }

        DictionarySelect(this.Text, false, ControlState.Empty);
        // Cleared here as well, because DictionarySelect leaves the flag set when it returns
        // false.
        m_needDictionaryCall = false;
      }
      base.OnLeave(e);
    }

    #endregion


    #region Validation

    public void SetControlStatus(ControlStateInfo controlStateInfo, MonoToolTipManager ultraToolTipManager)
    {
      // If nothing was edited since the last Ok or binding, the status is forced to Ok, so
      // unchanged values always pass.
      if (!m_textChanged)
      {
        controlStateInfo.Status = ControlStatus.Ok;
      }

      // TextLengthError adds the left "error" button, which GetControlStatus reads as the error
      // marker. It also schedules a new lookup on leave and keeps the description and edit flag.
      if (controlStateInfo.Status == ControlStatus.TextLengthError)
      {
        if (!DisableChangeBackColor)
          BackColor = Color.White;

        if (ButtonsLeft.Count == 0)
        {
          ButtonsLeft.Add(new MonoEditorButton("error"));
        }

        m_needDictionaryCall = true;

        m_controlStatusDescription = controlStateInfo.ControlStatusDescription;
        m_textChanged = true;
      }
      else if (controlStateInfo.Status == ControlStatus.Ok)
      {
        if (!DisableChangeBackColor)
        {
          // Read-only controls get the style background, optional editable ones the default
          // colour, and required ones the required-field colour.
          BackColor = ReadOnly ?
            StyleManager.BackColor :
            AllowEmpty ?
              Color.Empty :
              Allabex.Core.Views.SystemColors.KSColors.IsRequiredFieldColor;
        }

        if (ButtonsLeft.Exists("error"))
        {
          ButtonsLeft.Remove("error");
        }

        m_controlStatusDescription = string.Empty;
        m_textChanged = false;

        // Every Ok is recorded, empty text included. GetFilterData skips the empty key.
        AddRecord();
      }


      // Any other status, such as Empty, changes only the tooltip.
      if (ultraToolTipManager != null)
      {
        this.SetTooltipText(controlStateInfo.Status, m_controlStatusDescription, ultraToolTipManager, string.Empty);
      }
    }

    public void MoveNextControl(ControlStateInfo controlStateInfo)
    {
      // Focus moves down only when the status is Ok. The MDI form is activated first, and the need
      // flag is cleared so leaving does not look up again.
      if (GetControlStatus(false) == ControlStatus.Ok)
      {
        MonoControl parentContol = (Parent.GetType() == this.GetType()) ? Parent.Parent : Parent;
        ControlUtils.ActivateMdiForm(parentContol);

        if (parentContol != null)
        {
          m_needDictionaryCall = false;
          Utils.FormUtils.GetNextControl(parentContol, this, MonoKeys.Down);
        }
      }
    }

    /// <summary>
    /// Получение аргументов вызова справочника для текущего значения.
    /// </summary>
    /// <returns></returns>
    public DictionaryArguments GetControlInfo()
    {
      // Returns null when no lookup is pending. Otherwise it asks for the form in Empty state,
      // with ClearFlag set for empty text.
      if (!m_needDictionaryCall)
        return null;

      DictionaryArguments controlInfo = new DictionaryArguments
      {
        ControlSchema = Schema,
        ControlStateInfo =
        {
          RowIndex = this.DataBindings.Count > 0 ? this.DataBindings[0].BindingManagerBase.Position : 0,
          State = ControlState.Empty
        },
        ControlText = Text,
        ShowSelectForm = true,
        ClearFlag = string.IsNullOrEmpty(Text)
      };

      return controlInfo;
    }

    public ControlStatus GetControlStatus(bool setFocus)
    {
      // Any left button means TextLengthError, whatever the text. With none, GetEmptyStatus
      // returning false gives Empty. Focus is set only on failure and only when requested.
      if (ButtonsLeft.Count == 0)
      {
        if (!this.GetEmptyStatus())
        { 
          if (setFocus)
          {
            ControlUtils.SetFocus(this);
          }

          return ControlStatus.Empty;
        }
        else
        {
          return ControlStatus.Ok;
        }
      }
      else
      {
        if (setFocus)
        {
          ControlUtils.SetFocus(this);
        }

        return ControlStatus.TextLengthError;
      }
    }

    public string GetControlStatusDescription()
    {
      // Builds an HTML table row using the same decision as GetControlStatus. When no description
      // is stored, a default message is used.
      if (ButtonsLeft.Count == 0)
      {
        if (!this.GetEmptyStatus())
        {
          return string.Format(@"<tr><td>{0}</td><td>не может быть пустым</td></tr>", this.GetControlName());
        }
        else
        {
          return string.Empty;
        }
      }
      else
      {
        string toolTip = string.Format(@"<tr><td>{0}</td><td>{1}</td></tr>", this.GetControlName(), string.IsNullOrEmpty(m_controlStatusDescription) ? "значение не определено в справочнике" : m_controlStatusDescription);
        return toolTip;
      }
    }

    #endregion


    #region Auto completion support

    /// <summary>
    /// Lets other code force a pending lookup, as if the user had edited the value.
    /// </summary>
    public void SetTextChanged()
    {
      m_textChanged = true;
      m_needDictionaryCall = true;
    }

    public DataView GetFilterData()
    {
      // Auto-complete schemas return the view from UpdateAutoCompleteData, which is null until the
      // first update.
      if (Schema != null && Schema.IsAutoCompleteType)
      {
        return m_autoCompleteDataView;
      }

      if (m_autoCompleteTable == null)
      {
        // The table is created once, so its name and column come from GetCloseCode at the first
        // call.
        m_autoCompleteTable = new DataTable(GetCloseCode());

        m_autoCompleteTable.Columns.Add(GetCloseCode());
      }
      m_autoCompleteTable.Clear();

      if (m_autoCompleteStack.Count != 0)
      {
        List<int> frequencies = new List<int>();
        frequencies.AddRange(m_autoCompleteStack.Values);
        frequencies.Sort();
        // Rows are ordered by descending count, e.g. {x:3, y:5} gives y, then x. The sort is
        // stable, so ties keep the dictionary's enumeration order.
        IOrderedEnumerable<KeyValuePair<string, int>> sortedAutoCompleteStack = m_autoCompleteStack.OrderByDescending(
          delegate(KeyValuePair<string, int> pair)
          {
            return pair.Value;
          }
        );

        foreach (KeyValuePair<string, int> pair in sortedAutoCompleteStack)
        {
          if (!string.IsNullOrEmpty(pair.Key))
          {
            m_autoCompleteTable.Rows.Add(pair.Key);
          }
        }
      }

      return m_autoCompleteTable.DefaultView;
    }

    public void AddRecord()
    {
      // Trims both ends, unlike TrimText, so " a" and "a " share one key.
      string keyedText = this.Text.Trim();

      // Eviction happens only when the stack is full and the key is new, before the insert. With
      // ACSTACK_DEPTH 10 and counts {a:3, b:1, c:1, …}, one of the entries with count 1 is dropped.
      // The new key is then added with count 1, so the stack never grows past ten entries; a key
      // already there only has its count raised.
      if (m_autoCompleteStack.Count == ACSTACK_DEPTH && !m_autoCompleteStack.ContainsKey(keyedText))
      {
        List<int> frequencyList = m_autoCompleteStack.Values.ToList();
        frequencyList.Sort();
        int minFrequency = frequencyList.FirstOrDefault();

        // Among entries tied at the lowest count, the first in key enumeration order is removed.
        // The break stops after one removal.
        IEnumerable<string> freqedText = m_autoCompleteStack.Keys.ToList().Where(key => m_autoCompleteStack[key] == minFrequency);
        foreach (string txt in freqedText)
        {
          m_autoCompleteStack.Remove(txt);
          break;
        }
      }

      if (m_autoCompleteStack.ContainsKey(keyedText))
      {
        m_autoCompleteStack[keyedText]++;
      }
      else
      {
        m_autoCompleteStack.Add(keyedText, 1);
      }
    }

    public void DeleteRecord(string record)
    {
      // Missing keys are ignored. The key is matched as given, without trimming.
      if (m_autoCompleteStack.ContainsKey(record))
      {
        m_autoCompleteStack.Remove(record);
      }
    }

    public string GetCloseCode()
    {
      if (Schema != null)
      {
        // An auto-complete schema with a close code uses that code. Otherwise KeyColumnName is
        // used, falling back to ColumnName, and the result is empty without a schema.
        if (Schema.IsAutoCompleteType && !string.IsNullOrEmpty(Schema.AutoCompleteCloseCode))
        {
          return Schema.AutoCompleteCloseCode;
        }
        else
        {
          return string.IsNullOrEmpty(Schema.KeyColumnName) ? Schema.ColumnName : Schema.KeyColumnName;
        }
      }
      else
      {
        return string.Empty;
      }
    }

    private bool m_autoCompleteEnabled = false;

    public bool IsAutoCompleteEnabled()
    {
      return m_autoCompleteEnabled;
    }

    public void UpdateAutoCompleteData(DataTable dataTable)
    {
      if (Schema != null && Schema.IsAutoCompleteType)
      {
        // Null marks the data stale, so the next key down fetches it again.
        if (dataTable == null)
        {
          m_autoCompleteDataNeedToBeUpdate = true;
        }
        else
        {
          DataTable autoCompleteData = new DataTable();

          // Columns come from the comma-separated visible fields, trimmed. ImportRow copies values
          // only into columns whose names match.
          string[] fields = Schema.AutoCompleteVisibleFields.Split(',');
          foreach (string field in fields)
          {
            autoCompleteData.Columns.Add(field.Trim());
          }

          foreach (DataRow row in dataTable.Rows)
          {
            autoCompleteData.ImportRow(row);
          }
          m_autoCompleteDataView = autoCompleteData.DefaultView;

          // Paired with BeginUpdate from OnKeyDown.
          AutoCompleteDataEndUpdate?.Invoke(this, null);
        }
      }
    }

    /// <summary>
    /// Starts true so that the first key down fetches data.
    /// </summary>
    private bool m_autoCompleteDataNeedToBeUpdate = true;

    private DataTable m_autoCompleteTable;

    private DataView m_autoCompleteDataView;

    public event EventHandler AutoCompleteDataBeginUpdate;
    public event EventHandler AutoCompleteDataEndUpdate;

    #endregion


    #region Profile

    public void LoadProfile()
    {
      // The key is ProfileKey followed by Name. The loaded stack replaces the current one.
      m_autoCompleteStack = TextEditorUtils.LoadProfile(this, ProfileKey + Name);
      if (SaveTextInProfile)
      {
        TextEditorUtils.LoadText(this, ProfileKey + Name);
      }
    }

    public void SaveProfile()
    {
      // Stores the stack under the same key that LoadProfile reads.
      TextEditorUtils.SaveProfile(this, ProfileKey + Name, m_autoCompleteStack);
      if (SaveTextInProfile)
      {
        TextEditorUtils.SaveText(this, ProfileKey + Name);
      }
    }

    /// <summary>
    /// Does nothing; stored profile entries stay in place.
    /// </summary>
    public void ClearProfile()
    {
    }

    #endregion


    /// <summary>
    /// Forwards to the control's Name, which also forms the button names and the profile key.
    /// </summary>
    string IKSControl.Name
    {
      get
      {
        return Name;
      }
      set
      {
        Name = value;
      }
    }
  }
}
