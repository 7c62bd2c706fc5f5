/*
 * A menu command declared with no plugin arguments. CheckArguments rejects a null list or any list
 * with one or more items, and InternalExec then only shows an information message and returns
 * null.
 */
using System;
using System.Collections;
using Allabex.Core;
using Allabex.Core.Plugins;
using Allabex.Core.Views;
using Allabex.Core.Utils;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.WinViews.Forms;


namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments]
    class MigrateUsers : Plugin
    {
		protected override void CheckArguments(ArrayList argumentsList)
		{
			if (argumentsList == null)
				throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");
			if (argumentsList.Count != 0)
				throw new Exception("Неверное число аргументов вызова");
		}

        protected override object InternalExec(ArrayList argumentsList)
        {
            ChooseBox.Show("Режим не реализован.", "Внимание", ChooseBoxButtons.OK, ChooseIcons.Info);
            return null;
        }
    }
}
