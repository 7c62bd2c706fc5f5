/*
 * Asks a Yes/No question that defaults to No, then opens the user restoration form for the
 * database of the selected node and refreshes that node afterwards.
 */
using System.Collections;
using System.Windows.Forms;
using Allabex.Core.Plugins;
using Allabex.SQLAdmin.Forms;
using Allabex.SQLAdmin.Share;

namespace Allabex.SQLAdmin.Plugins
{
    [PluginArgumentsAttribute("NODE,NAVIGATOR")]
    internal class RestoreUsers : IPlugin
    {
        private PluginCallBack m_pluginCallBack;

        #region IPlugin Members

        public object Execute(ArrayList argumentsList)
        {
            DialogResult yesNo = MessageBox.Show("Вы уверены, что хотите запустить восстановление пользователей?",
                                                 "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Information,
                                                 MessageBoxDefaultButton.Button2);
            // The prompt comes before the arguments are read, so declining returns null without
            // touching them.
            if (yesNo != DialogResult.Yes)
                return null;

            var node = (NavigatorItem)argumentsList[0];
            var navMngr = (NavigatorManager)argumentsList[1];

            var form = new FormRestoreUsers(navMngr.GetDatabaseNameForNode(node));
            form.ShowDialog();
            // The node itself is refreshed, not its parent, and this happens however the form was
            // closed.
            navMngr.RefreshNode(node);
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
