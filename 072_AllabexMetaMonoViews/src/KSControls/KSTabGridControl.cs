/*
 * Adapts a tab control to the KS control framework through the IKSControl and IProfileControl
 * interfaces. The constructor applies the platform font. Initialize creates an empty KSControls
 * collection and subscribes to ActiveTabChanged. AdditionalTune moves the tabs to the left edge.
 * KSControls stays null until Initialize runs, so code that reads it needs Initialize called
 * first. Most members only store a value; ProfileEnabled, IsBindable and IsEmpty return fixed
 * false values, so the control neither uses profiles nor binds data.
 */
using System.ComponentModel;
using Allabex.Core.MonoControls.Mdi;
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary>
    /// Класс табулированного грида для наследников компонента табулированного контрола
    /// </summary>
    public class KSTabGridControl : MonoTabControl, IKSControl, IProfileControl
    {
        public const string TAB_GRID_CONTROL_CODE = "TABGRIDCONTROL";

        public KSTabGridControl()
        {
            FormUtils.SetPlatformSpecificFont(this);
        }

        #region Реализация интерфейса IKSControl и IProfileControl

        private string profileKey;

        /// <summary>
        /// Always reports false and discards assignments, so profile support stays off whatever a
        /// caller sets.
        /// </summary>
        [Browsable(false)]
        public bool ProfileEnabled
        {
            get { return false; }
            set {  }
        }

        [Browsable(false)]
        public string ProfileKey
        {
            get { return profileKey; }
            set { profileKey = value; }
        }

        private ControlSchema2 schema;

        [Browsable(false)]
        public ControlSchema2 Schema
        {
            get { return schema; }
            set { schema = value; }
        }

        private DocumentEditOutcomeInfo outcomeInfo;

        [Browsable(false)]
        public DocumentEditOutcomeInfo OutcomeInfo
        {
            get { return outcomeInfo; }
            set { outcomeInfo = value; }
        }

        private KSControlsCollection _KSControls;

        [Browsable(false)]
        public KSControlsCollection KSControls
        {
            get { return _KSControls; }
            set { _KSControls = value; }
        }
    
        private IKSControl labelControl;

        [Browsable(false)]
        public IKSControl LabelControl
        {
            get { return labelControl; }
            set { labelControl = value; }
        }
    
        /// <summary>
        /// Fixed at false with an ignored setter. It lacks Browsable(false), so it still appears in
        /// the designer's property grid, but edits there have no effect.
        /// </summary>
        public bool IsBindable
        {
            get { return false; }
            set {  }
        }

        private string bindingPropertyName;

        [Browsable(false)]
        public string BindingPropertyName
        {
            get { return bindingPropertyName; }
            set { bindingPropertyName = value; }
        }

        private bool allowEmpty;

        [Browsable(false)]
        public bool AllowEmpty
        {
            get { return allowEmpty; }
            set { allowEmpty = value; }
        }

        /// <summary>
        /// Always false whatever tabs or child controls exist, so the control never reports itself
        /// as empty.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get { return false; }
        }

        private bool isReadOnly;

        [Browsable(false)]
        public bool ReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; }
        }

        [Browsable(false)]
        public string ObjectCode
        {
            get
            {
                // Yields null while Schema is unset instead of throwing, so callers can read it
                // before a schema is assigned.
                return (Schema == null) ? null : Schema.ObjectCode;
            }
        }

        private bool isClassicStyle = false;

        /// <summary>
        /// Hidden from designer serialization, so the designer writes no value for it into
        /// generated code and each instance starts as false until code sets it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsClassicStyle
        {
            get { return isClassicStyle; }
            set { isClassicStyle = value; }
        }

        private bool altVisible = false;

        /// <summary>
        /// Unlike most members here it has no Browsable(false), so it appears in the designer's
        /// property grid.
        /// </summary>
        public bool AltVisible
        {
            get { return altVisible; }
            set { altVisible = value; }
        }

        private bool dictionaryEnabled = false;

        public bool DictionaryEnabled
        {
            get { return dictionaryEnabled; }
            set { dictionaryEnabled = value; }
        }

        /// <summary>
        /// Explicit interface member that forwards to the control's own Name, so the name seen
        /// through IKSControl and the control's Name are one value.
        /// </summary>
        string IKSControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }

        /// <summary>
        /// Загрузка профиля контрола
        /// </summary>
        public void LoadProfile()
        {
            
        }

        /// <summary>
        /// Сохранение профиля
        /// </summary>
        public void SaveProfile()
        {
            
        }

        /// <summary>
        /// Очистка профиля
        /// </summary>
        public void ClearProfile()
        {
            
        }

        /// <summary>
        /// Инициализация контрола (например, FontSchema)
        /// </summary>
        public void Initialize()
        {
            // Each call replaces the collection with a new empty one, dropping controls added
            // earlier, and also adds one more ActiveTabChanged subscription.
            KSControls = new KSControlsCollection();

            // tabChanged event
            ActiveTabChanged += KSTabGridControl_ActiveTabChanged;
        }

        public void AdditionalTune()
        {
            // Puts the tab strip along the left edge, overriding any layout style set before this
            // call.
            TabLayoutStyle = MonoTabLayoutStyle.TabsOnLeft;
        }

        public void BindData()
        {
            
        }

        #endregion

        #region Обработчики

        private void KSTabGridControl_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
        }

        #endregion
    }
}
