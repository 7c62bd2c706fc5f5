using Infragistics.Win.UltraWinTabControl;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.WinViews.KSControls
{
    /// <summary>
    /// Tab control of a document form: its pages hold the controls of the schema's child controls
    /// (<see cref="KSControls"/>).
    /// </summary>
    public class KSTabControl : UltraTabControl, IKSControl
    {
        public KSTabControl()
        {
            KSControls = new KSControlsCollection();
        }

        public ControlSchema2 Schema { get; set; }

        public DocumentEditOutcomeInfo OutcomeInfo { get; set; }

        public KSControlsCollection KSControls { get; set; }

        public IKSControl LabelControl { get; set; }

        public bool ProfileEnabled { get; set; }

        public string ProfileKey { get; set; }

        public bool IsBindable { get; set; }

        public string BindingPropertyName { get; set; }

        public bool AllowEmpty { get; set; }

        /// <summary>A tab control has no value of its own.</summary>
        public bool IsEmpty
        {
            get { return false; }
        }

        public bool ReadOnly { get; set; }

        public string ObjectCode
        {
            get { return Schema != null ? Schema.ObjectCode : Name; }
        }

        public bool IsClassicStyle { get; set; }

        public bool AltVisible { get; set; }

        public bool DictionaryEnabled { get; set; }

        /// <summary>Takes the name, place and size the schema gives.</summary>
        public void Initialize()
        {
            if (Schema == null)
                return;
            Name = Schema.ObjectCode;
            Location = Schema.Location;
            Size = Schema.Size;
            TabIndex = Schema.TabIndex;
        }

        public void AdditionalTune()
        {
        }

        /// <summary>The child controls bind their own data; the tab control has none.</summary>
        public void BindData()
        {
        }

        /// <summary>The tab control keeps no profile (its active tab is set by the form's macros).</summary>
        public void LoadProfile()
        {
        }

        public void SaveProfile()
        {
        }

        public void ClearProfile()
        {
        }
    }
}
