/*
 * Gives static access to the application's main window and to the dock, MDI, toolbar and
 * status-bar managers that it owns. Each manager getter returns null when the main form is missing
 * or is not of type MainForm.
 */
using System.Linq;

using Allabex.Core.MonoControls;
using Allabex.Core.MonoViews.UI;
using Allabex.Core.MonoViews.Controls;
using Allabex.Core.MonoViews.Forms;
using Allabex.Core.DomainControllers;

namespace Allabex.Core.MonoViews
{
    public static class CommonUI
    {
        public static MonoForm MainForm
        {
            get { return (MonoForm)SmartApplication.Instance.MainForm; }
        }

        public static MonoForm ActiveForm
        {
            get
            {
                // The main form wins whenever it is visible. Otherwise the first visible open form
                // is returned, or null if none is visible.
                if(MainForm != null && MainForm.Visible)
                    return MainForm;

                return Application.OpenForms.Cast<MonoForm>().FirstOrDefault(form => form.Visible);
            }
        }

        public static KSDockManager DockManager
        {
            get { return ((MainForm) as MainForm)?.DockManager; }
        }

        public static KSMdiClientManger MdiClientManger
        {
            get
            {
                return ((MainForm) as MainForm)?.MdiClientManager;
            }
        }

        public static MonoControls.ToolBar.ToolbarsManager ToolbarsManager
        {
            get
            {
                return ((MainForm) as MainForm)?.ToolbarsManager;
            }
        }

        public static MonoViews.Utils.MonoStatusBarManager StatusBarManager
        {
            get
            {
                return ((MainForm) as MainForm)?.StatusBarManager;
            }
        }
    }
}
