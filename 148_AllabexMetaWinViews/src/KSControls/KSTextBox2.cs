using Infragistics.Win.UltraWinEditors;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.WinViews.KSControls
{
    /// <summary>
    /// Text box of a document form, showing a column of the document's data; the input mask (the schema's
    /// <see cref="ControlSchema2.InputMask"/> unless a macro sets another) tells the format of the text.
    /// </summary>
    public class KSTextBox2 : UltraTextEditor, IKSControl
    {
        public KSTextBox2()
        {
            KSControls = new KSControlsCollection();
        }

        public string InputMask { get; set; }

        public ControlSchema2 Schema { get; set; }

        public DocumentEditOutcomeInfo OutcomeInfo { get; set; }

        public KSControlsCollection KSControls { get; set; }

        public IKSControl LabelControl { get; set; }

        public bool ProfileEnabled { get; set; }

        public string ProfileKey { get; set; }

        public bool IsBindable { get; set; }

        public string BindingPropertyName { get; set; }

        public bool AllowEmpty { get; set; }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(Text); }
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
            InputMask = Schema.InputMask;
        }

        public void AdditionalTune()
        {
        }

        /// <summary>Shows the value of the schema's column in the first row of its table.</summary>
        public void BindData()
        {
            if (OutcomeInfo == null || OutcomeInfo.Outcome == null || OutcomeInfo.Outcome.Data == null || Schema == null)
                return;
            var table = OutcomeInfo.Outcome.Data.Tables[Schema.TableName];
            if (table != null && table.Rows.Count > 0 && table.Columns.Contains(Schema.ColumnName))
                Text = System.Convert.ToString(table.Rows[0][Schema.ColumnName]);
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
    }
}
