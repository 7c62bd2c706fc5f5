/*
 * Replaces a user's profile with the base profile in the selected node's database. The arguments
 * are the navigator controller and the user's property table, whose NAME key gives the user.
 * ProfileCheckMove must first report a movable profile. If it does not, an error is shown and
 * false is returned. Otherwise ProfileCopyFromBase runs and a confirmation is shown.
 */
using System;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин перезаписи базового профиля в пользовательский
	/// </summary>
	[PluginArguments("NAVIGATOR", "PROPERTIES")]
	class ProfileCloneBase : Plugin
	{
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

			if (argumentsList.Count != 2)
				throw new Exception("Неверное число аргументов вызова");
		}


		/// <summary>
		/// Основная часть плагина
		/// </summary>
		/// <param name="argumentsList">Список аргументов</param>
		protected override Object InternalExec(ArrayList argumentsList)
		{
			SqlAdminNavigatorController navigatorController = (SqlAdminNavigatorController)argumentsList[0];
			Hashtable properties = (Hashtable)argumentsList[1];

			object node = navigatorController.GetSelectedNode();
			string user = properties["NAME"].ToString();
			string baseName = navigatorController.GetNodeDB(node);
			
			bool profileExists =
				DBServerOperationsController.ProfileCheckMove(baseName, user);

			if (!profileExists)
			{
				ChooseBox.Show("У пользователя отсутствует перемещаемый профиль.", "Ошибка", ChooseBoxButtons.Ok, ChooseIcons.Error);
				return false;
			}

            // The success message follows as soon as ProfileCopyFromBase returns without throwing.
            DBServerOperationsController.ProfileCopyFromBase(baseName, user);
			
			ChooseBox.Show("Профиль пользователя заменён базовым", "Внимание", ChooseBoxButtons.Ok, ChooseIcons.Info);
			
			return null;
		}
	}
}
