/*
 * Opens a restore dialog for the database behind the selected node, filled from the node's
 * FilesTable property, and refreshes the navigator when the dialog is confirmed.
 */
using Allabex.Core.Plugins;
using Allabex.SQLAdmin.Share;
using Allabex.SQLAdmin.Forms;
using System.Windows.Forms;

namespace Allabex.SQLAdmin.Plugins
{
	[PluginArguments("NODE,NAVIGATOR")]
	class RestoreDataBase : IPlugin
	{
		#region IPlugin Members

		private PluginCallBack m_pluginCallBack;
		public object Execute(System.Collections.ArrayList argumentsList)
		{
			NavigatorItem item =(NavigatorItem) argumentsList[0];
			NavigatorManager navManager = (NavigatorManager)argumentsList[1];
			// FilesTable must hold a DataTable, or the cast throws before the form opens.
			FormRestoreDataBase form = new FormRestoreDataBase((System.Data.DataTable)item.Properties["FilesTable"],navManager.GetDatabaseNameForNode(item));
			if(form.ShowDialog()==DialogResult.OK)
			{
				// Only an OK result triggers a refresh, and it refreshes the enclosing
				// SQLDatabases node rather than the selected one.
				navManager.RefreshNode(navManager.GetParentNodeByType(item,"SQLDatabases"));
			}
			return null;
		}

		public bool SupportsOffline
		{
			get
			{
				return true;
			}
		}

		public PluginCallBack PluginCallBack
		{
			set
			{
				m_pluginCallBack = value;
			}
		}

		#endregion
	}
}
