/*
 * Declares no arguments, accepts any argument list without checks, and does nothing when run,
 * returning null.
 */
using Allabex.Core.Plugins;
using System;
using System.Collections;

namespace Allabex.SqlAdministrator.Plugins
{
    [PluginArgumentsAttribute(new string[] { })]
    class DummyPlugin : Plugin
    {
        protected override void CheckArguments(ArrayList argumentsList)
        {
        }

        protected override Object InternalExec(ArrayList argumentsList)
        {
            return null;
        }
    }
}
