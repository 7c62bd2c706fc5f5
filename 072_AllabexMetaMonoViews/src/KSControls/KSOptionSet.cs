using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Binding;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using BindingSource = System.Windows.Forms.BindingSource;
using RelationalOutcome = Allabex.Core.Data.RelationalOutcome;
using ControlSchema2 = Allabex.Meta.DomainObjects.ControlSchema2;

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary>
    /// Radio-button option control for document forms: options come from the control schema, the
    /// chosen text and key are bound to one row of a table in the document's data set, and greyed
    /// options are refused.
    /// </summary>
    public class KSOptionSet : Allabex.Core.MonoControls.MonoGtkEditors.MonoOptionSet, IDictionaryControl, IKSControl, IProfileControl, IDisposable
    {
        #region Реквизиты объекта

        private string m_profileKey;
        private ControlSchema2 m_schema;
        private DocumentEditOutcomeInfo m_outcomeInfo;
        private KSControlsCollection m_ksControls;
        private IKSControl m_labelControl;
        private bool m_isBindable;
        private string m_bindingPropertyName;
        private bool m_allowEmpty;
        private bool m_readOnly;
        private bool m_isClassicStyle;
        private bool m_altVisible;
        private bool m_dictionaryEnabled;
        [Browsable(false)]
        public bool ProfileEnabled
        {
            // Profiles are not used by this control: the flag always reads false and the load,
            // save and clear methods do nothing.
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
        /// Прилинкованный контрол подписи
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
        /// Специальный флаг,
        /// отображающий разрешена ли работа данного элемента управления при привязке к данным или нет
        /// </summary>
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

        /// <summary>
        /// Название свойства привязки
        /// </summary>
        [Description("Привязываемое свойство")]
        [DefaultValue("Value")]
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
        /// Специальный флаг,
        /// отображающий разрешена ли работа данного элемента управления при пустом значении в привязываемом свойстве или нет 
        /// (если элемент управления связан с датасетом)
        /// </summary>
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
        /// Значение в данном элементе управления пустое или нет 
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            // Always reports a value present; an option set is not treated as empty.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Значение для определения работы элемента в режиме чтения 
        /// </summary>
        [Description("Только для чтения")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return m_readOnly;
            }
            set
            {
                m_readOnly = value;
            }
        }

        /// <summary>
        /// Код объекта из схемы элемента управления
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
        /// Существует ли классический(старый включительно) внешний вид элемента или нет  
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
        /// Специальный флаг,
        /// отображающий вызов справочника по нажатию enter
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

        public event EventHandler<DictionaryArguments> DictionaryCallEvent;
        #endregion Реквизиты объекта

        /// <summary>
        /// Index restored when a greyed option is checked; it starts at 1, so a greyed option
        /// checked before any accepted change falls back to the second item.
        /// </summary>
        private int m_oldIndex = 1;
        
        public KSOptionSet()
            : base()
        {
            FormUtils.SetPlatformSpecificFont(this);
            
            BackColor = Color.Transparent;
            ItemSpacingVertical = 4;
            IsBindable = true;
            ProfileEnabled = false;
            // Removing before adding keeps a single subscription even if this code runs twice on
            // the same instance.
            ValueChanged -= OnValueChanged;
            ValueChanged += OnValueChanged;
        }

        /// <summary>
        /// Метод загружает значение текущего объекта из профиля
        /// </summary>
        public void LoadProfile()
        { }

        /// <summary>
        /// Метод сохраняет значние текущего обьекта в профиль
        /// </summary>
        public void SaveProfile()
        { }

        /// <summary>
        /// Метод удаляет значение данного элемента из профиля
        /// </summary>
        public void ClearProfile()
        { }

        /// <summary>
        /// Must run after Schema is set. With no key column each option uses its schema key as both
        /// text and value; otherwise the schema's mapped value is the text and the key is the
        /// stored value.
        /// </summary>
        public void Initialize()
        {
            Schema.ControlDictionaryMethodType = ControlMethodType.Methods;
            foreach (string key in Schema.ComboValues.Keys)
            {
                if (string.IsNullOrEmpty(Schema.KeyColumnName))
                {
                    Items.Add(key, key);
                }
                else
                {
                    Items.Add(Schema.ComboValues[key], key);
                }
            }
        }

        /// <summary>
        /// Все подстройки в элементе управления
        /// </summary>
        public void AdditionalTune()
        {
            Appearance.ForeColorDisabled = Color.FromKnownColor(KnownColor.ControlText);
            Appearance.BackColorDisabled = Color.Transparent;
            Appearance.BackColorDisabled2 = Appearance.BackColor2;

            Font = CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;

            if (Schema.Attributes.ContainsKey(ControlAttributes.TagNames.Editable))
            {
                object obj = Schema.Attributes[ControlAttributes.TagNames.Editable];
                // Both "on dictionary" and "false" editable modes make the control read only.
                if (ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.OnDictionary, obj) ||
                    ControlAttributes.EqualsEditableAttr(ControlAttributes.Editable.False, obj))
                    ReadOnly = true;
            }

            if (Schema.Attributes.ContainsKey(ControlAttributes.TagNames.ItemSpacing))
            {
                int i;
                if (int.TryParse(Schema.Attributes[ControlAttributes.TagNames.ItemSpacing], out i))
                {
                    ItemSpacingVertical = i;
                    // Origin is moved up by half the spacing so the first item keeps the same top
                    // gap as between items; for spacing 10 the origin Y becomes -5. Vertical
                    // spacing takes precedence and horizontal spacing is read only when it is
                    // absent.
                    ItemOrigin = new Point(ItemOrigin.X, -i / 2);
                }
            }
            else if (Schema.Attributes.ContainsKey(ControlAttributes.TagNames.ItemHorizontal))
            {
                int i;
                if (int.TryParse(Schema.Attributes[ControlAttributes.TagNames.ItemHorizontal], out i))
                {
                    ItemSpacingHorizontal = i;
                    // Horizontal counterpart: spacing 8 shifts the origin X to 4.
                    ItemOrigin = new Point(i / 2, ItemOrigin.Y);
                }

            }

        }

        /// <summary>
        /// Метод BindData производит привязку контролов элемента управления к набору данных
        /// на основании схемы: таблицы, ключевой колонки и колонки
        /// </summary>
        public void BindData()
        {
            // Old bindings are cleared first so calling BindData again does not bind the same
            // properties twice.
            DataBindings.Clear();
            // Requires OutcomeInfo.Outcome to be a RelationalOutcome; a missing table or column
            // just leaves that property unbound.
            DataSet ds = ((RelationalOutcome)OutcomeInfo.Outcome).Data;
            string tableName = this.GetTableName();
            string columnName = this.GetColumnName();
            string keyColumnName = this.GetKeyColumnName();
            if (ds.Tables.Contains(tableName))
            {
                if (!this.IsColumnNameEmpty())
                {
                    if (ds.Tables[tableName].Columns.Contains(columnName))
                    {
                        string mp = string.Format("{0}.{1}", tableName, columnName);
                        // Text is bound to the display column and Value to the key column; each
                        // gets its own BindingSource over the data set.
                        MonoBinding dataBinding = DataBindings.Add("Text", new BindingSource()
                        {
                            DataSource = ds
                        }, mp);

                        // OnPropertyChanged pushes a selection into the row at once instead of
                        // waiting for validation.
                        dataBinding.DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;

                        if (dataBinding.BindingManagerBase != null)
                            dataBinding.BindingManagerBase.Position = Schema.DefaultBindingPosition;
                    }
                }
                if (!this.IsKeyColumnNameEmpty())
                {
                    if (ds.Tables[tableName].Columns.Contains(keyColumnName))
                    {
                        string mp = string.Format("{0}.{1}", tableName, keyColumnName);
                        MonoBinding dataBinding = DataBindings.Add("Value", new BindingSource()
                        {
                            DataSource = ds
                        }, mp);

                        dataBinding.DataSourceUpdateMode = MonoDataSourceUpdateMode.OnPropertyChanged;

                        if (dataBinding.BindingManagerBase != null)
                            dataBinding.BindingManagerBase.Position = Schema.DefaultBindingPosition;

                    }
                }
            }
        }


        /// <summary>
        /// По цели входа элемента управления на словарь или кнопке вызова словаря должен получить из элемента управления 
        /// и отправить в DictionaryArguments информацию о схеме, тексте в элементе управления
        /// </summary>
        public DictionaryArguments GetControlInfo()
        {
            DictionaryArguments args = new DictionaryArguments()
            {
                ControlSchema = this.Schema,
                ControlStateInfo =
                {
                    RowIndex = 0,
                    State = ControlState.NotChanged
                },
                ControlText = this.Text,
                ShowSelectForm=true
            };

            return args;
        }

        /// <summary>
        /// Вызвать словарь, если это необходимо
        /// </summary>
        /// <param name="e"></param>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            base.OnValidating(e);
            // Set when a dictionary call is still pending; cleared after the call so one pending
            // request fires once.
            if (m_needDictionaryCall)
            {
                DictionarySelect(this.Text);
                m_needDictionaryCall = false;
            }
        }

        //Флаг необходимости вызова словаря
        private bool m_needDictionaryCall;
        //Флаг того, что значение уже хотя бы раз изменялось
        private bool m_isBindingContextChanged;

        private void OnValueChanged(object sender, EventArgs e)
        {
            // The first ValueChanged is skipped for writing, because it comes from the bindings
            // loading the row's value, not from the user; writing back then would only echo the
            // stored value and raise a needless lookup event. From the second change on, every
            // change to an option that is not greyed is written to the row.
            if (m_isBindingContextChanged && (CheckedItem == null || CheckedItem.Appearance.ForeColor != Color.Gray))
            {
                if (CheckedItem == null)
                    return;

                DataSet dsIn = ((RelationalOutcome)this.OutcomeInfo.Outcome).Data;

                // The key goes first: each write makes the bindings read the row back, and the key
                // binding would otherwise put the old choice back before the key is written.
                if (!string.IsNullOrEmpty(Schema.KeyColumnName))
                {
                    if (dsIn.Tables[Schema.TableName].Columns.Contains(Schema.KeyColumnName))
                        dsIn.Tables[Schema.TableName].Rows[Schema.DefaultBindingPosition][Schema.KeyColumnName] = CheckedItem.DataValue;
                }
                // The display text is written only when the text column is a distinct column; when
                // it names the key column, the key write above already did it, and the
                // column must hold the key, not the label.
                if (!string.IsNullOrEmpty(Schema.ColumnName)
                    && !Schema.ColumnName.Equals(Schema.KeyColumnName, StringComparison.OrdinalIgnoreCase))
                {
                    if (dsIn.Tables[Schema.TableName].Columns.Contains(Schema.ColumnName))
                        dsIn.Tables[Schema.TableName].Rows[Schema.DefaultBindingPosition][Schema.ColumnName] = CheckedItem.DisplayText;
                }
                // After the row is updated, the host form is told through DictionarySelect so
                // lookups driven by this choice see the new values.
                DictionarySelect(this.Text);
            }

            m_isBindingContextChanged = true;

            // A checked item drawn in gray counts as greyed and cannot stay selected: the check
            // goes back to the last accepted index. Assigning CheckedIndex raises ValueChanged
            // again, so the restored index passes through this handler once more and, on that
            // pass, writes its own text and key back to the row.
            if (CheckedItem != null && CheckedItem.Appearance.ForeColor == Color.Gray)
            {
                CheckedIndex = m_oldIndex;
                // Invoke runs SetFocusedIndex on the control's UI thread, so the focus rectangle
                // follows the restored check rather than staying on the greyed option.
                Invoke(new CallBack(SetFocusedIndex));
            }
            else
                m_oldIndex = CheckedIndex;
        }

        private void SetFocusedIndex()
        {
            FocusedIndex = CheckedIndex;
        }

        /// <summary>
        /// Метод вызывает словарь по схеме элемента управления
        /// </summary>
        protected bool DictionarySelect(string controlText)
        {
            if (Schema == null)
                return false;

            // With neither a dictionary nor a lost-focus method in the schema there is nothing to
            // run, so no event is raised and false is returned.
            if (Schema.ControlDictionaryMethod == null && Schema.ControlLostFocusMethod == null)
                return false;

            DictionaryArguments args = new DictionaryArguments()
            {
                ControlSchema = this.Schema,
                ControlStateInfo =
                {
                    RowIndex = 0,
                    State = ControlState.NotChanged
                },
                ControlText = this.Text,
                ClearFlag = false
            };
            // Without subscribers the call still counts as done and returns true.
            if (this.DictionaryCallEvent != null)
                DictionaryCallEvent(this, args);

            m_needDictionaryCall = false;
            return true;
        }

        private delegate void CallBack();

        #region IKSControl Members


        string IKSControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        #endregion
    }
}
