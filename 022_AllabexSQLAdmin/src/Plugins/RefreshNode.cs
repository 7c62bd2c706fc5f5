/*
 * Refreshes the selected navigator node by handing it to the navigator manager passed as the
 * second argument, and always returns null.
 */
using Allabex.Core.Plugins;
using Allabex.SQLAdmin.Share;
using Allabex.SQLAdmin.Forms;
using System.Windows.Forms;

namespace Allabex.SQLAdmin.Plugins
{
	[PluginArguments("NODE,NAVIGATOR")]
	class RefreshNode: IPlugin
	{
		#region IPlugin Members

		private PluginCallBack m_pluginCallBack;
		public object Execute(System.Collections.ArrayList argumentsList)
		{
			NavigatorItem item = (NavigatorItem)argumentsList[0];
			NavigatorManager navManager = (NavigatorManager)argumentsList[1];
			navManager.RefreshNode(item);
			return null;
		}

		/// <summary>
		/// This is always true, so offline use is declared as supported.
		/// </summary>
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
