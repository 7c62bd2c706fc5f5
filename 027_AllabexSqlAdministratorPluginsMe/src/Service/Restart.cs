/*
 * Restarts under another user by handing the whole argument list to a new SwitchUser plugin and
 * returning its result. No arguments are checked here.
 */
using System.Collections;
using Allabex.Core.Plugins;

namespace Allabex.SqlAdministrator.Plugins.Menu.Service
{
	/// <summary>
	/// Плагин перезапуска со сменой пользователя.
	/// </summary>
	[PluginArguments("MAINFORM")]
	class Restart : Plugin
	{
		public Restart()
		{
		}

		protected override void CheckArguments(ArrayList argumentsList)
		{
		}

		protected override object InternalExec(ArrayList argumentsList)
		{
			var switchUserPlugin = new SwitchUser();
			return switchUserPlugin.Execute(argumentsList);
		}
	}
}
