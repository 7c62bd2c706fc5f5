/*
 * Extends the users-and-groups view with a header strip that shows the current object and a
 * toolbar holding two access buttons. The designer part builds and lays out the controls.
 * Configure then fills the read-only object field from the outcome identifier. It also enables the
 * toolbar-access button only when the model reports that a toolbar exists.
 */
using Allabex.Core.DomainModels;
using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.ToolBar;
using Allabex.Core.Views;
using Allabex.Core.Views.Events;
using System;
using Allabex.Core.Views.UI;
using Allabex.Core.DomainObjects.OutcomeIdentifiers;

namespace Allabex.Core.MonoViews.UI {
    public partial class UserObjAccessView : UsersGroupsView, IUserObjAccessView
    {
        private ToolbarsDockArea _FormAcsUserGroups_Toolbars_Dock_Area_Left;
        private ToolbarsManager ultraToolbarsManager1;
        private ToolbarsDockArea _FormAcsUserGroups_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _FormAcsUserGroups_Toolbars_Dock_Area_Bottom;
        private MonoPanel additionalInfoPanel_Fill_Panel;
        private ToolbarsDockArea ultraToolbarsDockArea3;
        /// <summary>
        /// Owns the two buttons keyed "btoolObjAccess" and "btoolToolbarAccess"; its top dock area
        /// sits inside additionalInfoPanel.
        /// </summary>
        private ToolbarsManager AccessToolbar;
        private ToolbarsDockArea ultraToolbarsDockArea4;
        private ToolbarsDockArea ultraToolbarsDockArea2;
        private ToolbarsDockArea ultraToolbarsDockArea1;
        private MonoLabel label1;
        private Allabex.Core.MonoControls.MonoGtkEditors.MonoTextEditor uteObject;
        private ToolbarsDockArea _FormAcsUserGroups_Toolbars_Dock_Area_Top;
        private ToolbarsManager TreeToolbar;
        private ToolbarsDockArea _ksPanel3_Toolbars_Dock_Area_Left;
        private ToolbarsDockArea _ksPanel3_Toolbars_Dock_Area_Right;
        private ToolbarsDockArea _ksPanel3_Toolbars_Dock_Area_Bottom;
        private ToolbarsDockArea _ksPanel3_Toolbars_Dock_Area_Top;

        private UsersGroupsIdentifier Identifier
        {
            // If OutcomeIdentifier is not a UsersGroupsIdentifier, the cast throws
            // InvalidCastException.
            get { return (UsersGroupsIdentifier)OutcomeInfo.OutcomeIdentifier; }
        }

        /// <summary>
        /// OutcomeInfo itself must be a UserObjAccessModel, or this cast throws.
        /// </summary>
        private UserObjAccessModel ModelData { get { return (UserObjAccessModel)OutcomeInfo; } }

        public event ViewEventHandler<IUserObjAccessView, AccessEventArgs> ObjectAccess
        {
            add { }
            remove { }
        }

        public event ViewEventHandler<IUserObjAccessView, AccessEventArgs> ToolbarAccess
        {
            add { }
            remove { }
        }
        public override void Configure()
        {
            base.Configure();
            additionalInfoPanel.Visible = true;
            // Reads OutcomeInfo through Identifier, so OutcomeInfo must be set before Configure
            // runs.
            uteObject.Text = Identifier.CMode;
            // This key must match the tool key registered on AccessToolbar in InitializeComponent.
            AccessToolbar.Tools["btoolToolbarAccess"].SharedProps.Enabled = ModelData.HasToolbar;
         }

        protected override void OnFormViewClosed(object sender, Allabex.Core.MonoControls.MonoFormClosedEventArgs e)
        {
            base.OnFormViewClosed(sender, e);
        }
        private void toolbar_ToolClick(object sender, EventArgs e) { }
        
    }
}
