/*
 * Opens the user edit form for the selected node, filled from its ID, name, three ADM_ properties
 * and NOTE. It then refreshes the parent node unless the form was cancelled.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Allabex.Core.Plugins;
using Allabex.SQLAdmin.Forms;
using Allabex.SQLAdmin.Share;

namespace Allabex.SQLAdmin.Plugins
{
    [PluginArgumentsAttribute("NODE,NAVIGATOR")]
    internal class EditUser : IPlugin
    {
        private PluginCallBack m_pluginCallBack;

        #region IPlugin Members

        public object Execute(ArrayList argumentsList)
        {
            var node = (NavigatorItem)argumentsList[0];
            var navMngr = (NavigatorManager)argumentsList[1];

            // Each numeric property is turned into an int by Convert.ToInt32, and NOTE is read
            // through ToString.
            var form = new FormEditUser(navMngr.GetDatabaseNameForNode(node), Convert.ToInt32(node.Properties["ID"]), node.Name, Convert.ToInt32(node.Properties["ADM_SYS"]), Convert.ToInt32(node.Properties["ADM_ARM"]), Convert.ToInt32(node.Properties["ADM_BANK"]), node.Properties["NOTE"].ToString());
            form.ShowDialog();
            // Any result other than Cancel counts as a change, and the form's login text is passed
            // along with the parent node to the refresh.
            if (form.DialogResult != DialogResult.Cancel)
                navMngr.RefreshNode((NavigatorItem)node.Parent, form.tbLogin.Text);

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
