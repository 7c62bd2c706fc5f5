/*
 * Opens a modal role-editing dialog for the selected navigator node, then refreshes that node's
 * parent. Execute expects the node at index 0 and the navigator manager at index 1 of its argument
 * list.
 */
using System.Collections;

using Allabex.Core.Plugins;

using Allabex.SQLAdmin.Share;
using Allabex.SQLAdmin.Plugins;
using Allabex.SQLAdmin.Forms;

namespace Allabex.SQLAdmin.Plugins 
{
	[PluginArguments("NODE,NAVIGATOR")]
	internal class SSASEditRole: IPlugin
	{
		private PluginCallBack m_pluginCallBack;
		#region  IPlugin Members

		public object Execute(System.Collections.ArrayList argumentsList)
		{
			NavigatorItem ni = (NavigatorItem)argumentsList[0];
			NavigatorManager navManager = (NavigatorManager)argumentsList[1];
			// Passes the parent node name looked up by type "SSASDatabase", plus the node's code
			// and text.
			FormSSASEditRole frsr = new FormSSASEditRole(navManager.GetParentNodeNameByType(ni,"SSASDatabase"), ni.Code,ni.Text);
			frsr.ShowDialog();
			// Runs after the modal dialog closes, whatever the dialog result.
			navManager.RefreshNode((NavigatorItem)ni.Parent);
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
