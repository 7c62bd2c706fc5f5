using System;
using System.Collections;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
	/// <summary>
	/// Плагин импорта пользователей БД
	/// </summary>
	[PluginArguments("NAVIGATOR")]
	class ImportUsers : Plugin
	{
		/// <summary>
		/// Контроллер навигатора.
		/// </summary>
		private SqlAdminNavigatorController m_navigatorController;

		/// <summary>
		/// Проверка аргументов на удовлетворение условиям запуска плагина
		/// </summary>
		/// <param name="argumentsList">Список аргументов</param>
		protected override void CheckArguments(ArrayList argumentsList)
		{
			// One argument, the navigator controller, is required; the count is checked before the
			// cast in InternalExec.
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
			// Kept in a field because the completion handler runs later and needs the same
			// controller.
			m_navigatorController = (SqlAdminNavigatorController)argumentsList[0];
            
			// The database name is read from the node selected at launch.
			var view = new ImportUsersView(m_navigatorController.GetNodeDB(m_navigatorController.GetSelectedNode()));
			// Subscribe before Import so a completion raised during the call is still handled.
			view.ImportCompleted += ImportUsersViewOnImportCompleted;
			
			view.Import();
			
			return null;
		}

		/// <summary>
		/// Re-reads the selection when the event fires, so the node refreshed is whatever is
		/// selected at that moment.
		/// </summary>
		private void ImportUsersViewOnImportCompleted(object sender, EventArgs args)
		{
			m_navigatorController.RefreshNode(m_navigatorController.GetSelectedNode());
		}
	}
}
