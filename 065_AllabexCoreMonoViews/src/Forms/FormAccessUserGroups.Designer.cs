using Allabex.Core.MonoControls;
using Allabex.Core.MonoControls.Misc;
using Allabex.Core.MonoControls.MonoGtkEditors;
using Allabex.Core.ResourceProvider;
using Allabex.Core.MonoViews.Controls;
namespace Allabex.Core.MonoViews.Forms
{
    public partial class FormAccessUserGroups : BaseForm
    {
        public const string BTOOL_OBJECT = "btoolObjAccess";
        public const string BTOOL_TOOLBAR = "btoolToolbarAccess";
        public const string PTOOL_ACCESS = "ptoolAccess";

        private Allabex.Core.MonoControls.ToolBar.ToolbarsManager ultraToolbarsManager1;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _FormAcsUserGroups_Toolbars_Dock_Area_Left;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _FormAcsUserGroups_Toolbars_Dock_Area_Right;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _FormAcsUserGroups_Toolbars_Dock_Area_Top;
        private Allabex.Core.MonoControls.ToolBar.ToolbarsDockArea _FormAcsUserGroups_Toolbars_Dock_Area_Bottom;

        private MonoButton btnClose;
        private KSPanel ksPanel1;
        private MonoLabel label2;
        private MonoTextEditor uteSearch;
        private MonoLabel label1;
        private MonoTextEditor uteObject;
        private Allabex.Core.MonoControls.MonoWinTree.MonoTree utreeUsers;

        public FormAccessUserGroups() {
            InitializeComponent();
            Initialize();

            UltraToolbarsManager1.Tools[PTOOL_ACCESS].Image = ResourceProvider.ResourceProvider.LoadImage("key");
        }
    
        public Allabex.Core.MonoControls.MonoWinTree.MonoTree UtreeUsers {
            get{ return utreeUsers; }
        }
    
        public Allabex.Core.MonoControls.ToolBar.ToolbarsManager UltraToolbarsManager1 {
            get{ return ultraToolbarsManager1; }
        }

        public MonoTextEditor UteObject {
            get{ return uteObject;}
        }

        public MonoTextEditor UteSearch {
            get{ return uteSearch;}
        }
    }
}
