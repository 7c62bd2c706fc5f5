/*
 * Replaces a user's profile in a database with the base profile when the navigator runs this
 * plugin on a node. Execute works out the database from the node, checks that the profile exists,
 * copies it from the base and confirms with a message box.
 */
using Allabex.Core.Plugins;
using Allabex.SQLAdmin.Share;
using System.Windows.Forms;
namespace Allabex.SQLAdmin.Plugins
{
	[PluginArguments("NODE,NAVIGATOR")]
	internal class ProfileCloneBase : IPlugin
	{
		#region IPlugin Members

		private PluginCallBack m_pluginCallBack;
		public object Execute(System.Collections.ArrayList argumentsList)
		{
			NavigatorItem item= (NavigatorItem) argumentsList[0];
			NavigatorManager nManager = (NavigatorManager)argumentsList[1];
			string sDatabaseName = nManager.GetDatabaseNameForNode(item);
			// The node's name is used as the login whose profile is replaced.
			string sLogin = item.Name;
			// If the check fails, nothing is copied and false is returned. Success returns null.
			if(!DbServerService.ProfileCheckMoveProfile(sDatabaseName,sLogin))
			{
				MessageBox.Show("Перемещаемый профиль не существует","Ошибка",MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
			
			DbServerService.ProfileCopyFromBase(sDatabaseName,sLogin);
			MessageBox.Show("Профиль пользователя заменён базовым","Внимание",MessageBoxButtons.OK,
				MessageBoxIcon.Information);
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
