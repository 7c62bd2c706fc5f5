/*
 * Plugin that opens the group editor filled from the selected node's database, ID, name and NOTE
 * properties, then refreshes the node's parent with the name typed in the dialog unless the dialog
 * was cancelled.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Allabex.Core.Plugins;
using Allabex.SQLAdmin.Share;
using Allabex.SQLAdmin.Forms;

namespace Allabex.SQLAdmin.Plugins
{
	[PluginArguments("NODE,NAVIGATOR")]
	internal class EditGroup : IPlugin
	{
		#region IPlugin Members
		PluginCallBack m_pluginCallBack;

		public object Execute(ArrayList argumentsList)
		{
			NavigatorItem Node = (NavigatorItem)argumentsList[0];
			NavigatorManager NavManager = (NavigatorManager)argumentsList[1];
			// A node without a NOTE property value makes ToString throw here.
			FormEditGroup frmEditGroup = new FormEditGroup(NavManager.GetDatabaseNameForNode(Node), Convert.ToInt32(Node.Properties["ID"]), Node.Name, Node.Properties["NOTE"].ToString());
			frmEditGroup.ShowDialog();
			// Any result other than Cancel triggers the refresh, not just OK.
			if (frmEditGroup.DialogResult != DialogResult.Cancel)
			{
				NavManager.RefreshNode((NavigatorItem)Node.Parent, frmEditGroup.tbGroupName.Text);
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
