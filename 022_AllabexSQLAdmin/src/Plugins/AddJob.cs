/*
 * Plugin that opens the job dialog and, only if the user confirms with OK, refreshes the SQLTasks
 * parent of the clicked navigator node, passing the new job's name.
 */
using System.Collections;
using System.Windows.Forms;

using Allabex.SQLAdmin.Share;
using Allabex.SQLAdmin.Forms;
using Allabex.Core.Plugins;

namespace Allabex.SQLAdmin.Plugins
{
	[PluginArguments("NODE,NAVIGATOR")]
	internal class AddJob : IPlugin
	{
		#region IPlugin Members
		PluginCallBack m_pluginCallBack;

		public object Execute(ArrayList argumentsList)
		{
			// The list order follows the attribute, node then navigator; other types in these
			// slots make the casts throw.
			NavigatorItem Node = (NavigatorItem) argumentsList[0];
			NavigatorManager NavManager = (NavigatorManager) argumentsList[1];
			FormAddEditJob frmAddJob = new FormAddEditJob();
			if(frmAddJob.ShowDialog() == DialogResult.OK)
			{
				NavManager.RefreshNode( NavManager.GetParentNodeByType(Node, "SQLTasks"), frmAddJob.GetJobName());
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
