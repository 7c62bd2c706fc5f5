/*
 * Dialog that shows a property grid for either a DesktopProperty wrapping a bookmark or a
 * WidgetProperty built from a period and a header flag. Desktop edits go straight into the
 * bookmark. Widget edits are copied into Param when OK or Apply is pressed, so callers read Param
 * after the dialog closes or inside their Apply handler.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using System.Drawing;
using Allabex.Core.Configuration;
using Allabex.Core.DomainObjects.Bookmark;
using Allabex.Core.DomainObjects.Desktop;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.PropertyGrid;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.ResourceProvider;
using Allabex.Core.Utils.TypeConverters;

namespace Allabex.Core.MonoViews.UI
{
    public class DesktopPropertyView : BaseForm
    {
        /// <summary>
        /// Filled only by GetParams and only for widget settings: element 0 is the period and
        /// element 1 the header flag.
        /// </summary>
        private object[] _param;
        private MonoPropertyGrid propertyGrid;
        private MonoButton ubCancel;
        private MonoButton ubOK;
        private MonoButton ubApply;

        public DesktopPropertyView()
        {
            InitializeComponent();
        }

        public DesktopPropertyView(DesktopBookmark desktopBookmark)
        {
            InitializeComponent();

            propertyGrid.SelectedObject = new DesktopProperty(desktopBookmark);
        }

        public DesktopPropertyView(DesktopTreeOutcome outcome)
        {
            InitializeComponent();
        }

        public DesktopPropertyView(int period, bool hideHeader)
        {
            InitializeComponent();

            propertyGrid.SelectedObject = new WidgetProperty(period, hideHeader);
        }

        public event EventHandler Apply;

        public object[] Param
        {
            get
            {
                return _param;
            }
            set
            {
                _param = value;
            }
        }

        private void ubApply_Click(object sender, EventArgs e)
        {
            // Param is refreshed before Apply is raised, so handlers see the current grid values.
            GetParams();
            if (Apply != null)
                Apply(this, e);
        }

        private void ubCancel_Click(object sender, EventArgs e)
        {
            DialogResult = MonoDialogResult.Cancel;
        }

        private void ubOK_Click(object sender, EventArgs e)
        {
            // Param is filled before the dialog result is set and the form closes, so it is ready
            // when the caller resumes.
            GetParams();
            DialogResult = MonoDialogResult.OK;

            Close();
        }

        private void GetParams()
        {
            // Desktop settings need no copy, because the grid has already written them into the
            // shared bookmark.
            if (propertyGrid.SelectedObject is WidgetProperty)
                _param = new object[] { ((WidgetProperty)propertyGrid.SelectedObject).Period, ((WidgetProperty)propertyGrid.SelectedObject).ShowHeader };
        }

        private void DesktopPropertyView_Load(object sender, EventArgs e)
        {
            this.Icon = ResourceProvider.ResourceProvider.LoadIcon("settings");
            // The form takes its font from the platform configuration, the same source
            // DesktopProperty uses for its default font.
            Font = Allabex.Core.Configuration.CustomSettings<SystemSettings, PlatformConfigSection>.Config.Font;
            Text = "Параметры";
            ubOK.Focus();
        }

        private void HideApply()
        {
            // Order matters: OK moves to Cancel's spot before Cancel moves to Apply's. With the
            // designer positions, OK ends at x 231 and Cancel at x 312, closing the gap on the
            // right.
            ubApply.Visible = false;
            ubOK.Location = ubCancel.Location;
            ubCancel.Location = ubApply.Location;
        }

/// <summary>
/// Clean up any resources being used.
/// </summary>
protected override void Dispose( bool disposing )
{
    if( disposing && components != null ){
        components.Dispose();
    }
    base.Dispose( disposing );
}

private System.ComponentModel.IContainer components = null;/// <summary>
/// Required method for Designer support - do not modify
/// the contents of this method with the code editor.
/// </summary>
private void InitializeComponent()
{
    ubCancel = new Allabex.Core.MonoControls.Misc.MonoButton();
    ubOK = new Allabex.Core.MonoControls.Misc.MonoButton();
    ubApply = new Allabex.Core.MonoControls.Misc.MonoButton();
    propertyGrid = new Allabex.Core.MonoControls.PropertyGrid.MonoPropertyGrid();
    SuspendLayout();
    // 
    // ubCancel
    // 
    ubCancel.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
    ubCancel.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.Cancel;
    ubCancel.Location = new System.Drawing.Point(231, 389);
    ubCancel.Name = "ubCancel";
    ubCancel.Size = new System.Drawing.Size(75, 23);
    ubCancel.TabIndex = 10;
    ubCancel.Text = "Отмена";
    ubCancel.Click += new System.EventHandler(ubCancel_Click);
    // 
    // ubOK
    // 
    ubOK.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
    ubOK.DialogResult = Allabex.Core.MonoControls.MonoDialogResult.OK;
    ubOK.Location = new System.Drawing.Point(150, 389);
    ubOK.Name = "ubOK";
    ubOK.Size = new System.Drawing.Size(75, 23);
    ubOK.TabIndex = 9;
    ubOK.Text = "ОК";
    ubOK.Click += new System.EventHandler(ubOK_Click);
    // 
    // ubApply
    // 
    ubApply.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((Allabex.Core.MonoControls.MonoAnchorStyles.Bottom | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
    ubApply.Location = new System.Drawing.Point(312, 389);
    ubApply.Name = "ubApply";
    ubApply.Size = new System.Drawing.Size(75, 23);
    ubApply.TabIndex = 11;
    ubApply.Text = "Применить";
    ubApply.Click += new System.EventHandler(ubApply_Click);
    // 
    // propertyGrid
    // 
    propertyGrid.Anchor = ((Allabex.Core.MonoControls.MonoAnchorStyles)((((Allabex.Core.MonoControls.MonoAnchorStyles.Top | Allabex.Core.MonoControls.MonoAnchorStyles.Bottom) 
                | Allabex.Core.MonoControls.MonoAnchorStyles.Left) 
                | Allabex.Core.MonoControls.MonoAnchorStyles.Right)));
    propertyGrid.Location = new System.Drawing.Point(8, 10);
    propertyGrid.Name = "propertyGrid";
    propertyGrid.Size = new System.Drawing.Size(379, 373);
    propertyGrid.TabIndex = 8;
    // 
    // DesktopPropertyView
    // 
    AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    AutoScaleMode = Allabex.Core.MonoControls.AutoScaleMode.Font;
    Size = new System.Drawing.Size(394, 422);
    Controls.Add(ubCancel);
    Controls.Add(ubOK);
    Controls.Add(ubApply);
    Controls.Add(propertyGrid);
    Name = "DesktopPropertyView";
    Text = "DesktopPropertyView";
    Load += new System.EventHandler(DesktopPropertyView_Load);
    ResumeLayout(false);
}}}
