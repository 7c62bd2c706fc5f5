/*
 * Adapts a tab page to the KS control framework and pairs it with a MonoTab whose TabPage points
 * back at this page. The constructor applies the platform font and creates that tab. Initialize
 * later sets the tab's caption from the ControlSchema2 held in Schema, so Schema must be assigned
 * before Initialize for the caption to change. The other members match the tab grid control:
 * stored values for the interfaces, fixed false answers for ProfileEnabled, IsBindable and
 * IsEmpty, and a Name forwarded to the control's own.
 */
using System.ComponentModel;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.MonoWinTabControl;
using Allabex.Core.MonoViews.Utils;
using Allabex.Core.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.MonoViews.KSControls
{
    /// <summary>
    /// Класс формы табуляции для наследников компоненты MonoTabPageControl
    /// </summary>
    public class KSTabPageControl2 : MonoTabPageControl, IKSControl, IProfileControl
    {
        /// <summary>
        /// Tab header paired with this page. The constructor creates it, so it is non-null unless a
        /// caller assigns null through the setter.
        /// </summary>
        private MonoTab monoTab;

        public MonoTab MonoTab
        {
            get { return monoTab; }
            set { monoTab = value; }
        }

        public KSTabPageControl2()
        {
            FormUtils.SetPlatformSpecificFont(this);
            // Links the new tab to this page before any Initialize call, so Initialize can write
            // the caption without creating the tab.
            MonoTab = new MonoTab { TabPage = this };
        }

        #region Реализация интерфейса IKSControl и IProfileControl

        private string profileKey;

        [Browsable(false)]
        public bool ProfileEnabled
        {
            // Always reports false and ignores assignments, so profile support stays off.
            get { return false; }
            set { }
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

        /// <summary>
        /// Not created by this class, unlike the tab grid control's Initialize; it stays null until
        /// a caller assigns it.
        /// </summary>
        private KSControlsCollection _ksControls;

        [Browsable(false)]
        public KSControlsCollection KSControls
        {
            get { return _ksControls; }
            set { _ksControls = value; }
        }

        private IKSControl labelControl;

        [Browsable(false)]
        public IKSControl LabelControl
        {
            get { return labelControl; }
            set { labelControl = value; }
        }

        public bool IsBindable
        {
            // Fixed at false; the setter discards the value even though the property shows in the
            // designer's property grid.
            get { return false; }
            set { }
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
                // Returns null while Schema is unset instead of throwing.
                return (Schema == null) ? null : Schema.ObjectCode;
            }
        }

        private bool isClassicStyle = false;
        /// <summary>
        /// Hidden from designer serialization, so design-time values are not written to generated
        /// code and each instance starts as false.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsClassicStyle
        {
            get { return isClassicStyle; }
            set { isClassicStyle = value; }
        }

        private bool altVisible = false;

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

        string IKSControl.Name
        {
            // The interface name and the control's Name are one value, since both read and write
            // base.Name.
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
            // Without a schema there is no title source, so the tab keeps whatever text it already
            // has.
            if (Schema == null)
                return;
            // The tabbuttontitle attribute takes precedence over the schema title: with that
            // attribute set to "Main" and Title "Main settings", the tab shows "Main"; without the
            // attribute it shows "Main settings".
            MonoTab.Text = Schema.Attributes.ContainsKey("tabbuttontitle") ? Schema.Attributes["tabbuttontitle"].ToString() : Schema.Title;
        }

        public void AdditionalTune()
        {

        }

        public void BindData()
        {

        }

        #endregion 
    }
}
