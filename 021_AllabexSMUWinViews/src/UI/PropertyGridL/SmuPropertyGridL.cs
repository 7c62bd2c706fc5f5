/*
 * A UserControl that hosts a WinForms PropertyGrid and implements IKSControl so it can sit among
 * other KS controls. Apart from the Anchor, Dock and Controls wrappers, its members are
 * auto-properties or empty methods. Profile, initialisation and binding calls therefore leave the
 * grid as it is. Content reaches the grid only through the public propertyGrid field.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Allabex.Core.Views.Controls;
using Allabex.Meta.DomainObjects;
using Allabex.Meta.Views.Controls;
using Allabex.SMU.Utils.Extensions;
using Allabex.Core.WinViews.Utils;
using Allabex.Meta.Views.Objects;
using Allabex.Meta.WinViews.KSControls;
using Allabex.SMU.Views.UI;
using Control = System.Windows.Forms.Control;

namespace Allabex.SMU.WinViews.UI.PropertyGridL
{
    public partial class SmuPropertyGridL : UserControl, IKSControl
    {
        /// <summary>
        /// Hides the base member and returns the same control collection, typed as IList.
        /// </summary>
        public new System.Collections.IList Controls
        {
            get { return base.Controls; }
        }

        public new KSAnchorStyles Anchor
        {
            get { return base.Anchor; }
            set{ base.Anchor = value; }
        }

        /// <summary>
        /// Converts between the KS dock enum and WinForms DockStyle in both directions through
        /// extension methods.
        /// </summary>
        public new KSDockStyle Dock
        {
            get { return base.Dock.ToKSDockStyles(); }
            set { base.Dock = value.ToDockStyles(); }
        }

        public SmuPropertyGridL()
        {
            InitializeComponent();
            // Set after InitializeComponent, because the grid is created there.
            propertyGrid.ToolbarVisible = false;
        }

        public bool ProfileEnabled { get; set; }
        public void LoadProfile()
        {
        }

        public void SaveProfile()
        {
        }

        public void ClearProfile()
        {
        }

        /// <summary>
        /// Always reports non-empty, and is hidden from designer property browsing.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get { return false; }
        }

        public string ProfileKey
        {
            get;set;
        }

        public ControlSchema2 Schema
        {
            get;set;
        }

        public DocumentEditOutcomeInfo OutcomeInfo
        {
            get;set;
        }

        public KSControlsCollection KSControls
        {
            get;set;
        }

        public IKSControl LabelControl
        {
            get;set;
        }

        public bool IsBindable
        {
            get;set;
        }

        public string BindingPropertyName
        {
            get;set;
        }

        public bool AllowEmpty
        {
            get;set;
        }

        public bool ReadOnly
        {
            get;set;
        }

        /// <summary>
        /// Null while no Schema is set.
        /// </summary>
        public string ObjectCode
        {
            get { return Schema?.ObjectCode; }
        }

        public void Initialize()
        {
        }

        public void AdditionalTune()
        {
        }

        public void BindData()
        {
        }

        public bool AltVisible
        {
            get;
            set;
        }

        public bool DictionaryEnabled
        {
            get;
            set;
        }

        public bool IsClassicStyle
        {
            get;
            set;
        }

        /// <summary>
        /// Both binding overloads have empty bodies and do not touch the grid.
        /// </summary>
        public void BindData(string bindingPropertyName, DataSet dataset, string path, int defaultBindingPosition)
        {
        }

        public void BindData2(string bindingPropertyName, DataSet dataset, string path, int defaultBindingPosition)
        {
        }
    }
}
