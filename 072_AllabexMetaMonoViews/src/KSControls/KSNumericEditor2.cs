/*
 * A numeric edit control for one column described by a ControlSchema2. It adds dictionary lookup
 * buttons, writes edited values back into the outcome's DataSet and reports validation state. The
 * constructor sets double-typed defaults, and AdditionalTune and SetFormat narrow them from schema
 * attributes. Initialize or BindData adds the dictionary button once. BindData must run before
 * OnValidating will write anything. Edits set a changed flag that gates both the write-back and
 * the status logic. A left-side "error" editor button doubles as the stored invalid marker that
 * GetControlStatus reads back.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Allabex.Core;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoWinMaskedEdit;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views;
using Allabex.Core.Views.Controls;
using Allabex.Core.Utils;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.MonoViews.Utils;
using Allabex.Core.Collections;
using Allabex.Core.Configuration;
using Allabex.Meta.Views.AutoCalculation;
using SystemColors = Allabex.Core.Views.SystemColors;
using RelationalOutcome = Allabex.Core.Data.RelationalOutcome;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;
using KeyboardKeys = Allabex.Core.MonoControls.MonoKeys;

namespace Allabex.Meta.MonoViews.KSControls
{
	public class KSNumericEditor2 : MonoNumericEditor, IKSControl, IValidateControl, INumericControl, IDictionaryControl, IProfileControl
	{
		/// <summary>
		/// Set only by BindData; OnValidating writes nothing back until this is true.
		/// </summary>
		private bool m_isBindingContextChanged = false;
		/// <summary>
		/// Marks a pending dictionary call. Enter and a NotValid status set it, OnLeave runs it,
		/// and DictionarySelect clears it.
		/// </summary>
		private bool m_needDictionaryCall = false;
		/// <summary>
		/// Shown in the tooltip and the status row; when empty, GetControlStatusDescription uses
		/// its fallback text.
		/// </summary>
		private string m_controlStatusDescription = string.Empty;
		/// <summary>
		/// Set by any value change and cleared by BindData. While false, SetControlStatus forces
		/// the status to Valid.
		/// </summary>
		private bool m_textChanged = false;
		private OrderedDictionary<MonoButton, int> m_buttonCollection;
		/// <summary>
		/// Keeps Initialize and BindData from both building the dictionary buttons.
		/// </summary>
		private bool m_buttonCollectionSettled = false;
		/// <summary>
		/// When false, DictionarySelect returns false without raising DictionaryCallEvent.
		/// </summary>
		private bool m_allowDictionaryCall = true;
		
		/// <summary>
		/// The minimum and maximum start at the full double range; AdditionalTune narrows them only
		/// from integer attributes.
		/// </summary>
		public KSNumericEditor2()
			: base()
		{
			m_buttonCollection = new OrderedDictionary<MonoButton, int>();
			Allabex.Core.MonoViews.Utils.FormUtils.SetPlatformSpecificFont(this);
			this.IsBindable = true;
			this.BindingPropertyName = "Value";
			this.Nullable = true;
			this.PromptChar = ' ';
			this.NumericType = NumericType.Double;
			this.MaskInput = "{double:-14.2}";
			this.MinValue = Double.MinValue;
			this.MaxValue = Double.MaxValue;
			this.MaskDisplayMode = MonoMaskMode.UserActive;
		}
		
		#region IProfileControl
		
		/// <summary>
		/// Always reads false, and assignments are ignored.
		/// </summary>
		[Browsable(false)]
		[Description("Профиль разрешен")]
		[DefaultValue(false)]
		public bool ProfileEnabled { get { return false; } set {} }
		
		[Browsable(false)]
		[Description("Ключ профиля")]
		[DefaultValue("")]
		public string ProfileKey { get; set; }
		
		#endregion
		
		#region IKSControl members		
		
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
		
		[Description("Привязываемое свойство")]
		[DefaultValue("Text")]
		public string BindingPropertyName { get; set; }
		public event EventHandler<DictionaryArguments> DictionaryCallEvent;
		
		[Description("Разрешено пустое значение")]
		[DefaultValue(true)]
		public bool AllowEmpty { get; set; }
		
		[Browsable(false)]
		public bool IsEmpty { get { return string.IsNullOrEmpty(this.Text) || (double.TryParse(this.Text.Trim(), out double value) && value.Equals(0D)); } }

	    [Browsable(false)]
	    public string ObjectCode => Schema?.ObjectCode;

	    [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsClassicStyle
		{
			// The value is computed lazily from the OS theme on first read; an explicit set
			// overrides it.
			get
			{
				if (!m_isClassicStyle.HasValue)
					m_isClassicStyle = !ApplicationContext.Current.IsOSThemeActive;
				return m_isClassicStyle.Value;
			}
			set { m_isClassicStyle = value; }
		}
		
		private bool? m_isClassicStyle;
		
		public bool AltVisible { get; set; }
		
		public bool DictionaryEnabled { get; set; }

		
		#endregion

		#region needed realizations
		
		public void LoadProfile() { }
		
		public void SaveProfile() { }
		
		public void ClearProfile() { }
						
		/// <summary>
		/// This needs both Schema and Parent. Removing before adding keeps repeated calls from
		/// stacking buttons. The settled flag is set even when there is no dictionary method, so
		/// BindData will not add buttons later.
		/// </summary>
		public void Initialize()
		{
			if (Schema == null) { return; }
			if (Parent == null) { return; }
			if ((Schema.ControlDictionaryMethod != null) && (Schema.ControlDictionaryMethod.Items.Length > 0))
			{
				/* добавляем кнопки */
				RemoveButtonDict();
				AddButtonDict();
			}
			m_buttonCollectionSettled = true;
		}
		
		#endregion
		
		#region buttons handle
		
		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
			if (Parent == null) { return; }
			if (Schema != null)
			{
				if ((Schema.ControlDictionaryMethod != null) && (Schema.ControlDictionaryMethod.Items != null) && (Schema.ControlDictionaryMethod.Items.Length > 0))
				{
					foreach (MonoButton button in m_buttonCollection.Keys)
					{
						// Buttons stay 20 wide and match the editor's height with a floor of 20:
						// height 16 gives 20, height 25 gives 25.
						button.Size = new System.Drawing.Size(20, (this.Height > 20) ? this.Height : 20);
					}
				}
			}
		}
		
	    protected override void OnVisibleChanged(System.EventArgs e)
		{
			/* ставим правильную видимость кнопок */
			foreach (MonoButton button in m_buttonCollection.Keys) { button.Visible = this.Visible; }
			base.OnVisibleChanged(e);
		}
		
		protected override void OnEnabledChanged(System.EventArgs e)
		{
			/* ставим правильную активность кнопок */
			base.OnEnabledChanged(e);
			foreach (MonoButton button in m_buttonCollection.Keys) { button.Enabled = this.Enabled; }
		}
		
		/// <summary>
		/// The button's click runs DictionarySelect with DicButtonOnClick, and adding it re-enables
		/// dictionary calls.
		/// </summary>
		public void AddButtonDict()
		{
			KSControlMixin.AddControlButton(this, "newdict", "dictionary", this.OnDicButtonOnClick, false, m_buttonCollection, IsClassicStyle);
			KSControlMixin.ReorderButtons(this, false, m_buttonCollection);
			m_allowDictionaryCall = true;
		}
		
		public void RemoveButtonDict()
		{
			// The name "dictionary" + Name is the same one DisableButtonDict searches for.
			KSControlMixin.RemoveButton(this, ("dictionary" + this.Name), m_buttonCollection);
			KSControlMixin.ReorderButtons(this, true, m_buttonCollection);
			m_allowDictionaryCall = false;
		}
		
		public void DisableButtonDict(bool disabled)
		{
			// This searches the parent's controls recursively and toggles the button only when
			// exactly one match is found. The allow flag below is updated either way.
			MonoControl[] buttons = this.Parent.Controls.Find("dictionary" + this.Name, true);
			if (buttons.Length == 1)
			{
				// только одна найденная кнопка должна быть
				buttons[0].Enabled = !disabled;
			}
			m_allowDictionaryCall = !disabled;
		}
		
		private void OnDicButtonOnClick(object o, System.EventArgs args) { DictionarySelect(this.Text, ControlState.DicButtonOnClick); }
		#endregion

		#region tunings after BindData

		/// <summary>
		/// Appearance and font are applied before the schema check, so they take effect even
		/// without a schema.
		/// </summary>
		public void AdditionalTune()
		{
			this.Appearance.ForeColorDisabled = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ControlText);
		    this.Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

            if (Schema == null) { return; }
			
			SetFormat(Schema.Attributes);
			
			if (Schema.Attributes.ContainsKey("spinbutton") && Schema.Attributes["spinbutton"].Equals("True", StringComparison.OrdinalIgnoreCase))
			{
				this.SpinButtonDisplayStyle = MonoButtonDisplayStyle.Always;
			}
			if (Schema.Attributes.ContainsKey("maxvalue"))
			{
				int v;
				// Bounds are parsed as int, so a value such as "10.5" is ignored and the previous
				// bound stays.
				if (int.TryParse(Schema.Attributes["maxvalue"], out v))
					this.MaxValue = v;
			}
			if (Schema.Attributes.ContainsKey("minvalue"))
			{
				int v;
				if (int.TryParse(Schema.Attributes["minvalue"], out v))
					this.MinValue = v;
			}
		}
		
		/// <summary>
		/// With format "14.2", the split gives two parts and the mask becomes "{double:14.2}". With
		/// "5", the mask becomes "nnnnn" and the type becomes Int, since 5 is under the 10 digits
		/// of int.MaxValue. With "12", the mask gets twelve 'n' and the type is left as it was. A
		/// non-numeric single part is used as the mask verbatim. Formats with three or more parts
		/// change nothing.
		/// </summary>
		public void SetFormat(SerializableDictionary<string, string> attributes)
		{
			if (!attributes.ContainsKey("format")) { return; }
			
			var format = attributes["format"];
			if (!string.IsNullOrEmpty(format))
			{
				if (format.Split('.').Length == 2)
				{
					/* число с количелством знаков после запятой */
					this.NumericType = NumericType.Double;
					this.MaskInput = "{" + string.Format("double:{0}", format) + "}";
					return;
				}
				else
					if (format.Split('.').Length == 1)
					{
						/* целое число */
						int result;
						if (int.TryParse(format, out result))
						{
							/* формат определен в целых цифрах */
							this.MaskInput = new string('n', result);
							if (result < int.MaxValue.ToString().Length)
								this.NumericType = NumericType.Int;
						}
						else
						{
							/* формат определен */
							this.MaskInput = format;
						}
					}
			}
		}
		
		#endregion

		#region BindData

		public void BindData()
		{
			if (Schema == null) { return; }
			// Existing bindings are cleared first so that rebinding does not stack a second
			// binding.
			this.DataBindings.Clear();
			KSControlMixin.BindData(this);
			if (Schema != null)
			{
				if (Parent != null)
				{
					if (!m_buttonCollectionSettled)
					{
						/* кнопки должны решаться отдельно от других атрибутов */
						if ((Schema.ControlDictionaryMethod != null) && (Schema.ControlDictionaryMethod.Items.Length > 0))
						{
							RemoveButtonDict();
							AddButtonDict();
						}
						m_buttonCollectionSettled = true;
					}
				}
			}
			foreach (string key in Schema.Attributes.Keys)
			{
				// The key match ignores case. The AutoNumCalculation2 is constructed for its side
				// effects and is not stored.
				if (string.Compare(key, "autonumcalculation", true) == 0) { new AutoNumCalculation2(OutcomeInfo, Schema.TableName, Schema.ColumnName, Schema.Attributes[key]); }
			}
			// This marks binding as complete and discards any change flag left from loading the
			// value.
			m_isBindingContextChanged = true;
			m_textChanged = false;
		}
		
		#endregion
		
		#region handlers
		
		protected override void OnKeyPress(MonoKeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (e.KeyChar == '\r')
			{
				m_needDictionaryCall = true;
				// DictionarySelect returns false when no dictionary call was raised. In that case
				// Enter acts like Tab and moves focus on.
				if (!DictionarySelect(this.Text, ControlState.KeyDownEnter))
				{
					/* переходим к следующему, если не было диалога */
					Parent.SelectNextControl(this, true, true, true, true);
				}
			}
		}
		
		protected override void OnLeave(System.EventArgs e)
		{
			// A call left pending by Enter or a NotValid status runs in the Idle state before the
			// control loses focus.
			if (m_needDictionaryCall) { DictionarySelect(this.Text, ControlState.Idle); m_needDictionaryCall = false; }
			base.OnLeave(e);
		}
		
		protected override void OnValueChanged(System.EventArgs args)
		{
			base.OnValueChanged(args);
			m_textChanged = true;
		}
		
		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			base.OnValidating(e);
			// The write-back happens only after BindData and a user change. The changed flag is
			// not cleared here, so later validations write again.
			if ((this.m_isBindingContextChanged) && (this.m_textChanged))
			{
				if ((this.Value != null) && !(this.Value is DBNull))
				{
					DataSet dataSet = ((RelationalOutcome)OutcomeInfo.Outcome).Data;
					// The value goes into the row at DefaultBindingPosition of the schema's table
					// in the outcome DataSet, but only if that column exists.
					if ((!string.IsNullOrEmpty(this.Schema.ColumnName)) && dataSet.Tables[this.Schema.TableName].Columns.Contains(this.Schema.ColumnName)) { MacroUtils.SetCellValue(dataSet.Tables[this.Schema.TableName].Rows[this.Schema.DefaultBindingPosition], this.Schema.ColumnName, this.Value); }
					DictionarySelect(this.Text, ControlState.Idle);
                }
			}
		}
		
		#endregion
		
		#region methods
		
		/// <summary>Вызов диалога значения справочника. </summary>
		protected bool DictionarySelect(string controlText, ControlState controlState)
		{
			// It returns false without raising the event when calls are disallowed, there is no
			// schema, or neither a dictionary nor a lost-focus method exists. Otherwise it returns
			// true, even if nothing subscribes to the event.
			if (!m_allowDictionaryCall) { return false; }
			if (Schema == null) { return false; }
			if ((Schema.ControlDictionaryMethod == null) && (Schema.ControlLostFocusMethod == null)) { return false; }
			
			DictionaryArguments dictionaryArgs = new DictionaryArguments
			{
				ControlSchema = Schema,
				ControlStateInfo = { RowIndex = 0, State = controlState },
				ControlText = this.Text,
				ClearFlag = false,
			};
			
			if (DictionaryCallEvent != null) { DictionaryCallEvent(this, dictionaryArgs); }
			
			m_needDictionaryCall = false;
			
			return true;
		}
		
		/// <summary>
		/// Builds the same argument shape as DictionarySelect, in the Idle state and with the
		/// select form requested, without raising the event.
		/// </summary>
		public DictionaryArguments GetControlInfo()
		{
			return new DictionaryArguments
			{
				ControlSchema = Schema,
				ControlStateInfo =
				{
					RowIndex = 0,
					State = ControlState.Idle,
				},
				ControlText = this.Text,
				ShowSelectForm = true,
			};
        }
		
		public ControlStatus GetControlStatus(bool setFocus)
		{
			// Any button on the left counts as the error marker, so a status of NotValid is
			// returned whenever one is present.
			if (ButtonsLeft.Count == 0)
			{
				/* нет кнопки ошибки - оцениваем поле как пустое */
				if (!KSControlMixin.GetEmptyStatus(this))
				{
					/* поле не пустое - оцениваем как смущающее - сразу не выпускаем !!! */
					if (setFocus) { ControlUtils.SetFocus(this); }
					// When setFocus is true, focus is pulled back here for both non-Valid
					// outcomes.
					return ControlStatus.Undefined;
				}
				else
					return ControlStatus.Valid;
			}
			else
			{
				/* есть кнопка ошибки - оцениваем поле как не валидное - сразу не выпускаем !!! */
				if (setFocus) { ControlUtils.SetFocus(this); }
				return ControlStatus.NotValid;
			}
		}
		
		public void SetControlStatus(ControlStateInfo controlStateInfo, MonoToolTipManager ultraToolTipManager)
		{
			// An unchanged value is always treated as Valid, whatever the caller reported.
			if (!m_textChanged) { controlStateInfo.Status = ControlStatus.Valid; }
			if (controlStateInfo.Status == ControlStatus.NotValid)
			{
				/* есть кнопка ошибки - устанавливаем цвет */
				BackColor = System.Drawing.Color.White;
				// At most one "error" button is added, which GetControlStatus later reads as
				// NotValid.
				if (ButtonsLeft.Count == 0) { ButtonsLeft.Add(new MonoEditorButton("error")); }
				m_needDictionaryCall = true;
				m_controlStatusDescription = controlStateInfo.ControlStatusDescription;
			}
			else
				if (controlStateInfo.Status == ControlStatus.Valid)
				{
					/* нет кнопки ошибки - устанавливаем цвет */
					BackColor = ReadOnly ? StyleManager.BackColor : !AllowEmpty ? SystemColors.KSColors.IsRequiredFieldColor : System.Drawing.Color.Empty;
					if (ButtonsLeft.Exists("error")) { ButtonsLeft.Remove("error"); }
					m_controlStatusDescription = string.Empty;
				}
			// The Undefined status changes no appearance here, but the tooltip is still updated
			// with it.
			if (ultraToolTipManager != null)
				KSControlMixin.SetTooltipText(this, controlStateInfo.Status, m_controlStatusDescription, ultraToolTipManager, string.Empty);
		}
		
		public void MoveNextControl(ControlStateInfo controlStateInfo)
		{
			// The control advances only on Enter with a Valid status.
			if ((controlStateInfo.State == ControlState.KeyDownEnter) && (GetControlStatus(false) == ControlStatus.Valid))
			{
				// When the parent is another control of this same type, the grandparent is used as
				// the navigation container.
				MonoControl parent = (Parent.GetType() != GetType()) ? Parent : Parent.Parent;
				ControlUtils.ActivateMdiForm(parent);
				if (parent != null)
				{
					m_needDictionaryCall = false;
					Allabex.Meta.MonoViews.Utils.FormUtils.GetNextControl(parent, this, MonoKeys.Down);
				}
			}
		}
		
		/// <summary>
		/// Produces one HTML table row holding the control name and the status description.
		/// </summary>
		public string GetControlStatusDescription()
		{
			StringBuilder sb = new StringBuilder();
			sb.Length = 0;
			sb.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>", KSControlMixin.GetControlName(this), string.IsNullOrEmpty(m_controlStatusDescription) ? "значение не определено в справочнике" : m_controlStatusDescription);
			return sb.ToString();
		}

		#endregion

	    /// <summary>
	    /// These explicit interface members forward directly to the base control's Name and
	    /// ReadOnly.
	    /// </summary>
	    string IKSControl.Name { get { return base.Name; } set { base.Name = value; } }
	    bool IKSControl.ReadOnly { get { return base.ReadOnly; } set { base.ReadOnly = value; } }
	}
}
