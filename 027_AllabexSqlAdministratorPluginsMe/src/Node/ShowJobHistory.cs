/*
 * Menu plugin that opens the history window for the job whose job_id is in the property table.
 */
using System;
using System.Collections;
using Allabex.Core.DomainObjects.Nodes;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.SqlAdministrator.DomainObjects;
using Allabex.SqlAdministrator.WinViews.Forms;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("NAVIGATOR", "PROPERTIES")]
    class ShowJobHistory : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

            if (argumentsList.Count != 2)
                throw new Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            // Only the property table at index 1 is read here; a missing job_id entry makes
            // ToString throw before the window opens.
            Hashtable properties = (Hashtable)argumentsList[1];
            string job_id = properties["job_id"].ToString();

            FormJobHistory nodeProperties = new FormJobHistory(job_id);
            nodeProperties.ShowDialog();

            return null;
        }
    }
}
