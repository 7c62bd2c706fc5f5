/*
 * Service command that logs out by running ExitApp with the same arguments and returning its
 * result; it accepts any argument list.
 */
using System.Collections;

using Allabex.Core.Plugins;

namespace Allabex.SqlAdministrator.Plugins.Menu.Service
{
    class Logout : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {

        }

        protected override object InternalExec(ArrayList argumentsList)
        {
            ExitApp eApp = new ExitApp();
            return eApp.Execute(argumentsList);
        }

    }
}
