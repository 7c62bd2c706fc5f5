/*
 * Menu plugin that runs the object-list plugin of another assembly in the context of the selected
 * database. It writes the selected node's database into the shared SystemSettings instance. It
 * calls RegistrationManager.GetUserType for the current user name. It then runs the other plugin
 * by its type and assembly string, passing ArgValueGetter so that plugin can resolve its
 * arguments.
 */
using System;
using System.Collections;
using Allabex.Core.Configuration;
using Allabex.Core.DomainControllers;
using Allabex.Core.DomainControllers.Data;
using Allabex.Core.Plugins;
using Allabex.SqlAdministrator.DomainControllers;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.SqlAdministrator.Plugins.Menu.Node
{
    [PluginArguments("CONTROLLER", "NAVIGATOR")]
    class ComplexSettings : Plugin
    {
        /// <summary>
        /// Carries the CONTROLLER argument from InternalExec to ArgValueGetter; it is set before
        /// PluginHandler.Execute, which queries the getter.
        /// </summary>
        private object m_controller;

        protected override void CheckArguments(ArrayList argumentsList)
        {
            if (argumentsList == null)
                throw new ArgumentNullException("argumentsList", "Не инициализированы аргументы вызова");

            if (argumentsList.Count != 2)
                throw new Exception("Неверное число аргументов вызова");
        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            m_controller = argumentsList[0];
            var nc = (SqlAdminNavigatorController)argumentsList[1];
            object node = nc.GetSelectedNode();

            // This changes the database held by the shared settings instance, so it stays in
            // effect after this call returns.
            SystemSettings.Instance.DataBase = nc.GetNodeDB(node);
            RegistrationManager.Instance.GetUserType(SystemSettings.Instance.UserName);
            PluginHandler.Execute("Allabex.Meta.Plugins.GetObjList@Allabex.Meta.Plugins.dll", ArgValueGetter, null);

            return null;
        }

        /// <summary>
        /// Argument resolver for the executed plugin: only the CONTROLLER key yields a value, the
        /// stored controller, and every other key gives null.
        /// </summary>
        private object ArgValueGetter(string argumentkey)
        {
            switch (argumentkey)
            {
                case ("CONTROLLER"):
                    {
                        return m_controller;
                    }
            }
            return null;
        }
    }
}
