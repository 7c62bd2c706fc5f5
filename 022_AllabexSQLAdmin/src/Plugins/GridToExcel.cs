/*
 * Exports the main form's properties grid to Excel through the shared helper. The node and
 * navigator arguments are read to match the declared argument list, but the export uses only the
 * grid, so the selected node does not change what is exported.
 */
using System.Collections;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Allabex.Core.Configuration;
using Allabex.Core.Plugins;
using Allabex.SQLAdmin.Forms;
using Allabex.SQLAdmin.Share;
using Excel=Microsoft.Office.Interop.Excel;

namespace Allabex.SQLAdmin.Plugins
{
    [PluginArgumentsAttribute("NODE,NAVIGATOR")]
    internal class GridToExcel : IPlugin
    {
        private PluginCallBack m_pluginCallBack;

        #region IPlugin Members

        public object Execute(ArrayList argumentsList)
        {
            // ReSharper disable NotAccessedVariable
            // ReSharper disable UnusedVariable
            var node = (NavigatorItem) argumentsList[0];
            var navMngr = (NavigatorManager) argumentsList[1];
            // ReSharper restore UnusedVariable
            // ReSharper restore NotAccessedVariable
            UltraGrid ultraPropGrid = Program.formMain.ugProperties;
            Functions.UltraGridToExcel(ultraPropGrid);

            return null;
        }

        public bool SupportsOffline
        {
            get { return true; }
        }

        public PluginCallBack PluginCallBack
        {
            set { m_pluginCallBack = value; }
        }

        #endregion
    }
}
