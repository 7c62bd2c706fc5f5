/*
 * Starts the group administrator for the selected node's database. The database name is written
 * into the shared SystemSettings instance. RegistrationManager.GetUserType is then called for the
 * current user name and its result is discarded. Only after that is the GroupAdminPlugin launched
 * by type and assembly name, with no argument getter and no callback.
 */
using System;
using System.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин запуска группового администратора
	/// </summary>
	[PluginArguments("NAVIGATOR")]
	class TreeGroups : Plugin
	{
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

			if (argumentsList.Count != 1)
				throw new Exception("Неверное число аргументов вызова");

		}

		/// <summary>
		/// Основная часть плагина
		/// </summary>
		/// <param name="argumentsList">Список аргументов</param>
		protected override Object InternalExec(ArrayList argumentsList)
		{
			SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];

			SystemSettings.Instance.DataBase = navigatorController.GetNodeDB(navigatorController.GetSelectedNode());
			RegistrationManager.Instance.GetUserType(SystemSettings.Instance.UserName);

			// The casts on null select the Execute overload that takes a getter and a callback.
			PluginHandler.Execute("Allabex.Meta.Plugins.GroupAdminPlugin@Allabex.Meta.Plugins.dll", (ArgumentValueGetter)null, (PluginCallBack)null);

			return null;
		}
	}
}
