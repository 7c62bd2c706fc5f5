using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.Meta.Views.Objects;

namespace Allabex.Meta.WinViews.KSControls
{
    /// <summary>
    /// Grid of a document form: the rows of one table of the document (<see cref="ControlSchema2.TableName"/>)
    /// under a toolbar of its own, whose tools are keyed "{grid alias}_{tool}" (e.g. "Grid1_do_Refresh").
    /// </summary>
    public class KSGrid2 : UserControl, IKSControl, IGridControl
    {
        public KSGrid2()
        {
            Grid = new UltraGrid { Dock = DockStyle.Fill, DrawFilter = new GridDrawFilter() };
            Controls.Add(Grid);
            ToolbarsManager = new UltraToolbarsManager { DockWithinContainer = this };
            KSControls = new KSControlsCollection();
        }

        public UltraGrid Grid { get; private set; }

        /// <summary>The grid (the same as <see cref="Grid"/>).</summary>
        public UltraGrid UltraGrid
        {
            get { return Grid; }
        }

        /// <summary>The grid's toolbar.</summary>
        public UltraToolbarsManager ToolbarsManager { get; private set; }

        public ControlSchema2 GridSchema
        {
            get { return Schema; }
            set { Schema = value; }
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

        /// <summary>The grid shows no rows.</summary>
        public bool IsEmpty
        {
            get { return Grid.Rows.Count == 0; }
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

        /// <summary>Shows the rows of the schema's table of the document.</summary>
        public void BindData()
        {
            if (OutcomeInfo == null || OutcomeInfo.Outcome == null || OutcomeInfo.Outcome.Data == null || Schema == null)
                return;
            var table = OutcomeInfo.Outcome.Data.Tables[Schema.TableName];
            if (table != null)
                Grid.DataSource = table;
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
